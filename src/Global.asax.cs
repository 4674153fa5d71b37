/*
 * Checks each request's client address with FiltrateIPDB and, when it reports a count above zero,
 * answers 403 with a refusal message.
 */
using System;
using System.Web;

namespace quatetra 
{
	/// <summary>
	/// Global 的摘要说明：过滤IP列表中的地址不能访问本站页面。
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
				// Ending here stops the request before any page handler runs.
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
