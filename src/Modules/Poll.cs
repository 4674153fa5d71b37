/*
 * Renders the current poll as an HTML form string. GetPoll reads rows from PollDB.GetPolls(1). For
 * each row it emits a form that posts to PollView.aspx in a popup named "poll", with one input per
 * option plus submit and result buttons. Columns are read by position: 0 holds the poll id, 1 the
 * question, 2 the options and 4 the selection mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for Poll.
	/// </summary>
	public class Poll : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember, string title)
		{
			string picStr;			
			if(picMember.Trim()!="")
			{
				picStr="<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				picStr="<span class=tt>"+title+"</span>";
			}
			return picStr;
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			return (cssMember.Trim()==""?defaultCss:cssMember);
		}
		public string GetPoll()
		{
			string mark="";
			PollDB pollDB = new PollDB();
			System.Data.OleDb.OleDbDataReader pollDB_DR = pollDB.GetPolls(1);
			while(pollDB_DR.Read())
			{
				mark+="<form action='PollView.aspx?pollID="+pollDB_DR[0].ToString()+"' method=post target=\"poll\" onsubmit=\"window.open('','poll','resizable=yes,scrollbars=yes,width=500,height=400')\"><table width=100%><tr><td>";
				mark+="<b>"+HttpUtility.HtmlEncode(pollDB_DR[1].ToString())+"</b><br><br>";
				// Options are stored in one field and separated by carriage returns (char 13).
				// Each piece becomes one input whose value is its zero-based index; for example,
				// "Red\rBlue" gives values 0 and 1. A "\r\n" separator would leave a "\n" at the
				// start of every option after the first.
				string[] items=pollDB_DR[2].ToString().Split(Convert.ToChar(13));
				// A value of "0" in column 4 gives radio buttons, so only one choice is possible.
				// Any other value gives checkboxes. In both cases all inputs share the name item.
				if(pollDB_DR[4].ToString() == "0"){
					for(int i=0;i<items.Length;i++){
						mark+="<input type=radio value="+i.ToString()+" name=item>"+ HttpUtility.HtmlEncode(items[i].ToString()) +"<br>";
					}
				}else{
					for(int i=0;i<items.Length;i++){
						mark+="<input type=checkbox value="+i.ToString()+" name=item>"+ HttpUtility.HtmlEncode(items[i].ToString()) +"<br>";
					}
				}
				// The result button calls the script function pophtml with this poll's id, and the
				// "more" link below calls it with 0.
				mark+="</td></tr><tr><td align=center><input type=submit value=" + GetResourceString("PollSubmit") + " class=submit>&nbsp; &nbsp;<input type=button value=" + GetResourceString("PollResult") + " onclick=pophtml("+pollDB_DR[0].ToString()+") class=submit><br><br></td></tr></table></form>";
			}
			pollDB_DR.Close();
			// The "more" link is appended even when GetPolls returns no rows, so the output is
			// never empty.
			mark+="<table><tr><td align=right><a onclick=pophtml(0) style='cursor: hand'>" + GetResourceString("PollMore") + "</a></td></tr></table>";
			return mark;
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
