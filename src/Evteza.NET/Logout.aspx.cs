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
				Session["CurrentUser"]=null;
				FormsAuthentication.SignOut(); 
				Session.Abandon();
			}
			if(Request.QueryString["ReturnUrl"]!=null)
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
