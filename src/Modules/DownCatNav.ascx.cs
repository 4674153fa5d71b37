/*
 * Binds the top-level software categories to the rptTopCategory repeater when the host page calls
 * BindDownCatNavTopCategory. Page_Load does no work, so nothing is bound automatically.
 */
namespace quatetra.Modules
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data;

	/// <summary>
	///		DownCatNav 的摘要说明。
	/// </summary>
	public class DownCatNav : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rptTopCategory;
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
			}
		}

		public string GetResourceString(string str)
		{
			// Looks up a localized string by key through WebUtils, for use in templates.
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 绑定导航
		/// </summary>
		public void BindDownCatNavTopCategory()
		{
			SoftCategoryDB sd=new SoftCategoryDB();
			System.Data.OleDb.OleDbDataReader dr=sd.GetTopCategories();
			rptTopCategory.DataSource=dr;
			rptTopCategory.DataBind();
			// The reader is closed once DataBind has copied the rows, so the repeater templates
			// cannot read from it afterwards.
			dr.Close();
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
