/*
 * Ends the member's session when one is set, then redirects. It goes to ReturnUrl if IsLocalUrl
 * accepts it, to Admin/Default.aspx when a type query value exists, and to Default.aspx otherwise.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	///		Logout 的摘要说明。
	/// </summary>
	public class Logout : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["CurrentUser"]!=null)
			{
				// Clears the session user, removes the forms-authentication ticket and abandons
				// the session. This runs only when a user is set.
				Session["CurrentUser"]=null;
				FormsAuthentication.SignOut(); 
				Session.Abandon();
			}
			if(Request.QueryString["ReturnUrl"]!=null && IsLocalUrl(Request.QueryString["ReturnUrl"]))
			{
				Response.Redirect(Request.QueryString["ReturnUrl"]);
			}
			else if(Request.QueryString["type"]!=null)
			{
				Response.Redirect("Admin/Default.aspx");
			}
			else
			{
				Response.Redirect("Default.aspx");
			}
		}

		private static bool IsLocalUrl(string url)
		{
			// Rejects an empty value, a leading backslash, and a leading "//" or "/\".
			if(url.Length==0 || url[0]=='\\' || (url.Length>1 && url[0]=='/' && (url[1]=='/' || url[1]=='\\')))
				return false;
			foreach(char c in url)
			{
				if(char.IsControl(c) || char.IsWhiteSpace(c))
					return false;
			}
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			string head=end<0 ? url : url.Substring(0,end);
			return head.IndexOf(':')<0;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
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
	}
}
