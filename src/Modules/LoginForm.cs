using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for LoginForm.
	/// </summary>
	public class LoginForm : System.Web.UI.UserControl
	{
		public ConfigDetails config = new ConfigDetails();
		public bool hasCode = true;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// load config
			ConfigDB conDB = new ConfigDB();
			config = conDB.GetSystemConfig();
			// The fourth '|'-separated field of Settings decides hasCode. For "a|b|c|0" it becomes
			// false; any other value leaves it true. Fewer than four fields throws
			// IndexOutOfRangeException.
			if(config.Settings.Split('|')[3].ToString() == "0")
				hasCode = false;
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

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// A non-blank picMember gives an img tag; blank or whitespace gives the title in a span of
		/// class tt. A null picMember throws on Trim.
		/// </summary>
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
	}
}
