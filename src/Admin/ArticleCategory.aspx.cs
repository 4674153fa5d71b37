/*
 * Lists article categories of type 3 in a grid for admins with the ArticleCategory permission, and
 * deletes them on request. A delete first removes every article that GetArticlesByCategoryID
 * returns for the category, then removes the category itself, then rebinds the grid.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		ArticleCategory 的摘要说明。
	/// </summary>
	public class ArticleCategory : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;

		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		ArticleDB articleDB = new ArticleDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB ad = new AdminDB();
			if(ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ArticleCategory") < 0){
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!Page.IsPostBack)
				Bind();
		}

		private void Bind()
		{
			OleDbDataReader reader = articleCategoryDB.GetArticleCategorysByType(3);
			dgCategoryList.DataSource = reader;
			dgCategoryList.DataBind();
			// The reader is closed only after DataBind has read every row. The hover colour
			// attributes go on the rows that DataBind created.
			reader.Close();
			for(int i=0;i<dgCategoryList.Items.Count;i++)
			{
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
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
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The category ID comes from DataKeys at the clicked row's index. Its articles are
			// deleted while the reader is still open, and the reader is closed before the category
			// itself is removed.
			OleDbDataReader reader = articleDB.GetArticlesByCategoryID(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			while(reader.Read())
				articleDB.DeleteArticle(int.Parse(reader["ArticleID"].ToString()));
			reader.Close();
			articleCategoryDB.DeleteArticleCategory(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
			Bind();
		}
	}
}
