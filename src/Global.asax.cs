/*
 * Screens requests in two steps. BeginRequest ends any request from an address that FiltrateIPDB
 * counts with 403. Before a Page handler runs, any path containing /admin/ gets 403 unless a user
 * is signed in whose admin record has a non-null Power.
 */
using System;
using System.Web;

namespace quatetra 
{
	/// <summary>
	/// Global 的摘要说明：过滤IP列表中的地址不能访问本站页面；后台页面只对管理员开放。
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		public Global()
		{
			InitializeComponent();
		}	

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			FiltrateIPDB filtrateIPDB = new FiltrateIPDB();
			if (filtrateIPDB.IPCount(Request.UserHostAddress) > 0)
			{
				Response.StatusCode = 403;
				Response.Write("您的IP已被禁止访问本站");
				Response.End();
			}
		}

		protected void Application_PreRequestHandlerExecute(Object sender, EventArgs e)
		{
			// Lowercasing the path makes /Admin/ match as well.
			if (Context.Handler is System.Web.UI.Page && Request.Path.ToLower().IndexOf("/admin/") >= 0
				&& (WebUtils.CurrentUser == null || new AdminDB().GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power == null))
			{
				Response.StatusCode = 403;
				Response.Write("您没有此权限，请向超级管理员申请");
				Response.End();
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
