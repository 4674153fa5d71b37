using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for News.
	/// </summary>
	public class News : System.Web.UI.UserControl
	{
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.DataList dlNews;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public void BindNews(int categoryID, int topNumber)
		{
			// Pinned articles (IsTop) come first, then higher ArticleID. The string is passed
			// whole as the ordering clause.
			string order = " Order By IsTop DESC,ArticleID DESC";
			NewsDB newsDb = new NewsDB();
			// Only the first table of the returned DataSet is bound.
			DataTable dtNews = newsDb.SearchNews("",categoryID,topNumber,order).Tables[0];
			dlNews.DataSource = dtNews;		
			dlNews.DataBind();
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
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
