/*
 * Shows one poll and records votes for it. On first load with a pollID, Page_Load checks the
 * comma-separated PollID cookie. If this poll is listed, it sets isExist and shows a message.
 * Otherwise AddPoll adds the posted choices to the stored counts, and the cookie gains this id for
 * a month. GetPoll relies on isExist having been set by Page_Load and returns either a results
 * table or the voting form as HTML. A type value in the query skips voting.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.SessionState;

namespace quatetra
{
	/// <summary>
	/// PollView 的摘要说明。
	/// </summary>
	public class PollView : System.Web.UI.Page
	{
		public ConfigDetails config = new ConfigDetails();
		private bool isExist = false;
 		private PollDB pollDB = new PollDB();
	
		protected System.Web.UI.WebControls.Literal ltTitle;
		protected System.Web.UI.WebControls.Literal ltPoll;
		protected System.Web.UI.WebControls.Literal CopyRight;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
			if (!IsPostBack)
			{
				if (Request.QueryString["pollID"]!=null)
				{				
					// A visit without a posted item makes AddPoll throw when it reads the form
					// value; this empty catch then skips the cookie update, so only an actual
					// submission counts a vote and marks the poll.
					try
					{	
						//提交投票
						if (Request.QueryString["type"]==null)
						{						
							if (Request.Cookies["PollID"]!=null)
							{						
								string[] pol = Request.Cookies["PollID"].Value.Split(',');
								for (int i=0;i<pol.Length;i++)
								{
									// Matching is an exact string comparison, so a cookie "3,7"
									// marks pollID "7" as voted but not "07".
									if (Request.QueryString["pollID"]==pol[i].ToString())
									isExist = true;
								}
								if (!isExist)
								{	
									AddPoll();												
									// Appends this poll to the cookie list, so "3,7" becomes
									// "3,7,9".
									Response.Cookies["PollID"].Value = Request.Cookies["PollID"].Value+","+Request.QueryString["pollID"];
									Response.Cookies["PollID"].Expires= System.DateTime.Now.AddMonths(1);
								}
								else
									Response.Write(WebUtils.ShowMsg(GetResourceString("Poll_Voted")));
							}
							else
							{
								AddPoll();	
								Response.Cookies["PollID"].Value = Request.QueryString["pollID"];
								Response.Cookies["PollID"].Expires= System.DateTime.Now.AddMonths(1);
							}
						}
					}
					catch{}
				}
			}
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		private void AddPoll()
		{
			if (Request.QueryString["pollID"] != null)
			{
				PollDetails poll = pollDB.GetPollDetails(int.Parse(Request.QueryString["pollID"]));
				string[] vot = poll.Vote.Split(',');
				string[] item = Request.Form["item"].ToString().Split(',');;
				string str ="";
				// Each stored count i gains one for every posted value equal to i: counts "2,0,5"
				// with posted items "0,2" become "3,0,6".
				for (int i =0;i<vot.Length;i++)
				{
					int vote = int.Parse(vot[i].ToString()); 
					for (int n=0;n<item.Length;n++)
					{
						if (i.ToString()==item[n])
						vote++;
					}
					str += vote.ToString()+",";
				}
				if (str.Length!=0)str=str.Remove(str.Length-1,1);
				// Title, items, the multiple flag and inIndex are written back unchanged; only the
				// counts string differs.
				pollDB.UpdatePoll(int.Parse(Request.QueryString["pollID"]),poll.Title,poll.Items,str,poll.Multiple,poll.inIndex);
			}
			else
				Response.Write(WebUtils.ShowMsg(GetResourceString("Error")));	
		}

		public string GetPoll()
		{
			string str ="";

			if (Request.QueryString["pollID"] !=null)
			{	
				//操作结果
				if (Request.Form["item"] !=null || Request.QueryString["type"] !=null || isExist) 
				{				
					PollDetails poll = pollDB.GetPollDetails(int.Parse(Request.QueryString["pollID"]));	
					str += "<table width=100%>";
					str += "<tr><td colspan=3><b>"+poll.Title.ToString()+"</b></td></tr>";
					//项目名
					string[] its = poll.Items.ToString().Split('\r');
					//选票
					string[] vot =  poll.Vote.Split(',');
					//投票总数
					int tot = 0;
					for (int n=0;n<vot.Length;n++)
						tot = tot + int.Parse(vot[n].ToString());

					// Label i pairs with count i, so the vote list needs at least as many entries
					// as there are labels.
					for (int i=0;i<its.Length;i++)
					{
						str += "<tr><td height=20 width=20%>"+its[i].ToString()+"</td><td align=left width=60%><img src='images/voteBar_l.gif'>";												
						// Bars scale to 200 pixels of the total with integer division: 3 of 8
						// votes gives width 75 and "37.50%".
						if (tot != 0)
							str += "<img src='images/voteBar_m.gif' width="+((200*int.Parse(vot[i].ToString()))/tot).ToString()+" height=20>";
						str += "<img src='images/voteBar_r.gif'></td><td width=20%>";						
						if (tot !=0)
							str = str+string.Format("{0:f2}",(int.Parse(vot[i].ToString())*100.0)/tot)+"%&nbsp;("+vot[i]+")";
						else
							str = str+"0%&nbsp;("+vot[i]+")</td></tr>";
					}					
					str += "<tr><td colspan=3 align=center><br><b>"+GetResourceString("Poll_Total")+":"+tot+"</b></td></tr>";
					// QueryString lookups ignore case, so PollID here reads the same value as
					// pollID.
					str += "<tr><td colspan=3 align=center><br>[　<a href='PollView.aspx?PollID="+Request.QueryString["PollID"]+"'>"+GetResourceString("PollSubmit")+"</a>　|　<a href='#' onclick='window.close()'>"+GetResourceString("CloseWindows")+"</a>　]</td></tr></table>";
				}
				//取得数据
				else
				{ 												
					PollDetails poll = pollDB.GetPollDetails(int.Parse(Request.QueryString["pollID"]));	
					str += "<table width=100%><tr><td>";			
					str += "<form action='PollView.aspx?pollID="+Request.QueryString["pollID"]+"' method=post><b>"+poll.Title.ToString()+"</b><br><br>";
					string[] its = poll.Items.ToString().Split('\r');
					//单选项
					if (!poll.Multiple)
					{	
						for (int i=0;i<its.Length;i++)
						{
						// Choice values are item indices, which AddPoll compares with each count's
						// position.
						str += "<input type=radio value="+i.ToString()+" name=item>"+its[i].ToString()+"<br>";
						}
					}
					else
					{
						//复选项
						for (int i=0;i<its.Length;i++)
						{
						str += "<input type=checkbox value="+i.ToString()+" name=item>"+its[i].ToString()+"<br>";
						}					
					}
					// The result button reloads with type=view, which skips voting and shows the
					// results.
					str += "</td></tr><tr><td align=center><input type=submit value="+GetResourceString("PollSubmit")+">&nbsp; &nbsp;<input type=button value="+GetResourceString("PollResult")+" onclick=javascript:window.location.href='PollView.aspx?type=view&PollID="+Request.QueryString["PollID"]+"'><br><br></form></td></tr></table>";
				}
			}
			return str;
		}
	
		//框架公告css设定
		public string GetFrameCss(string cssMember,string defaultCss)
		{
			// Same CSS and title helpers as on the poll list page.
			return (cssMember.Trim()=="")?defaultCss:cssMember;
		}	
		//框架公告图片设定
		public string GetTitlePic(string picMember,string title)
		{
			string str;
			if (picMember.Trim() != "")
			{
				str = "<img src="+picMember+" border=0 alt="+title+">";			
			}
			else
			{
				str ="<span class=tt>"+title+"</span>";
			}
			return str;
		}
		
	}
}
