/*
 * Lists every poll in the grid on first load; the public helpers format its columns, including a
 * vote total and a title picture or text.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.SessionState;

namespace quatetra
{
	/// <summary>
	/// PollList 的摘要说明。
	/// </summary>
	public class PollList : System.Web.UI.Page
	{
		public ConfigDetails config = new ConfigDetails();
	
		protected System.Web.UI.WebControls.DataGrid dgList;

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
			if (!IsPostBack)
			{
				ConfigDB configDB = new ConfigDB();
				config = configDB.GetSystemConfig();
				PollDB db = new PollDB();
				OleDbDataReader r = db.GetPolls();
				dgList.DataSource = r;
				dgList.DataBind();
				r.Close();
			}
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		public string GetVote(string strvote)
		{
			int total = 0;
			// Votes are stored as comma-separated counts per item, so "3,5,0" sums to "8"; an
			// empty or non-numeric entry makes int.Parse throw.
			string[] votes = strvote.Split(',');
			for (int i=0;i<votes.Length;i++)
			{
				total += int.Parse(votes[i].ToString());;
			}
			return total.ToString();
		}	
		//框架公告css设定
		public string GetFrameCss(string cssMember,string defaultCss)
		{
			// A blank or whitespace-only member value falls back to the default.
			return (cssMember.Trim()=="")?defaultCss:cssMember;
		}	
		//框架公告图片设定
		public string GetTitlePic(string picMember,string title)
		{
			string str;
			// Uses the picture as an image with the title as alt text when one is set, otherwise
			// the title in a span.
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
