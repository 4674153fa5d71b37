/*
 * Lists the most-hit software for the current category in rptSoftHotList when the host page calls
 * BindDownHotList with a count; Page_Load does nothing.
 */
namespace quatetra.Modules
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		DownHotList 的摘要说明。
	/// </summary>
	public class DownHotList : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rptSoftHotList;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 绑定热门下载
		/// </summary>
		/// <param name="count">热门下载数</param>
		public void BindDownHotList(int count)
		{
			// CatID is taken from the query string, with 0 when it is absent; for example,
			// ?CatID=7 gives 7. A non-numeric value makes int.Parse throw.
			int catid=(Request.QueryString["CatID"]!=null)?int.Parse(Request.QueryString["CatID"]):0;
			SoftInfoDB sfd=new SoftInfoDB();
			// An empty keyword, the category, the count and an ORDER BY on AllHits descending go
			// to SearchSoftwares. The first table's view is bound, so there is no reader to close.
			rptSoftHotList.DataSource =sfd.SearchSoftwares("",catid,count,"Order By AllHits DESC").Tables[0].DefaultView;
			rptSoftHotList.DataBind();			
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
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
