/*
 * Lets an administrator holding the Article permission create or edit an article with a title, a
 * rich-text body and a category. Page_Load first loads the system config so the editor's image
 * gallery points at the site's upload folder, then checks permission. On the first request it
 * fills the category list and, when ArticleID is in the query string, loads that article into the
 * form. The same ArticleID query value decides whether btnSave_Click adds or updates, and where
 * btnCancel_Click goes.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;


	/// <summary>
	///		ArticleAdd 的摘要说明.
	/// </summary>
	public class ArticleAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnCancel;

		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		ArticleDB articleDB = new ArticleDB();
		public ConfigDetails config = new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB conDB = new ConfigDB();
			config = conDB.GetSystemConfig();
			// The gallery path is the VirtualDir app setting, then config.Path, then
			// "upload/uploadfiles", joined with no separators added.
			ftbContent.ImageGalleryPath =  System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";

			AdminDB ad = new AdminDB();
			// Access is granted when the admin's Power string contains "Article" anywhere.
			// Otherwise a message and a redirect script are written, and Response.End stops the
			// rest of the page.
			if(ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Article") < 0){
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!Page.IsPostBack)
			{
				// The list must be filled before the stored category is selected below, because
				// SelectedValue can only pick an item that already exists.
				BindCategory();
				if (Request.QueryString["ArticleID"] != null)
				{
					lbTitle.Text = "文章编辑";			
					// A non-numeric ArticleID makes int.Parse throw here.
					ArticleDetails articleDetails = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					ddlCategory.SelectedValue = articleDetails.ArticleCategoryID.ToString();
					txtName.Text = articleDetails.Title;
					ftbContent.Text = articleDetails.Content;
				}
			}
		}
		private void BindCategory()    // 绑定文章栏目
		{
			ddlCategory.Items.Clear();
			OleDbDataReader reader = articleCategoryDB.GetArticleCategorysByType(3);    // 读取栏目类别表
			// This placeholder has the value "0", which btnSave_Click rejects, so a real category
			// has to be chosen.
			ListItem listItem = new ListItem("请选择文章类别","0");
			ddlCategory.Items.Add(listItem);
			
			while(reader.Read())
			{
				listItem = new ListItem(reader["CategoryName"].ToString(),reader["ArticleCategoryID"].ToString());
				ddlCategory.Items.Add(listItem);
			}
			reader.Close();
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)   // 保存文章
		{
			// Only an exactly empty title is rejected here.
			if(txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("文章标题必须填写"));
			else if(Request.QueryString["ArticleID"] == null){       // 添加
				if(ddlCategory.SelectedItem.Value == "0")
					Response.Write(WebUtils.ShowMsg("请先选择文章类别"));
				else{
					int articleID = articleDB.AddArticle(txtName.Text.Trim(),ftbContent.Text,int.Parse(ddlCategory.SelectedItem.Value),DateTime.Now);
					// ResetAllCategory runs after each successful add.
					articleDB.ResetAllCategory();
					Response.Write(WebUtils.ShowMsg("添加成功!"));
				}
			}
			else{       // 更新
				if(ddlCategory.SelectedItem.Value == "0")
					Response.Write(WebUtils.ShowMsg("请先选择文章类别"));
				else{
					// The stored article is reloaded so that its original AddTime passes into the
					// update unchanged.
					ArticleDetails articleDetails = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]),txtName.Text,ftbContent.Text,int.Parse(ddlCategory.SelectedItem.Value),articleDetails.AddTime);
					Response.Write(WebUtils.ShowMsg("保存成功!"));
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Edit mode goes back to the article list, while add mode reloads a blank add form.
			if(Request.QueryString["ArticleID"] != null)
				Response.Redirect("Article.aspx");
			else
				Response.Redirect("ArticleAdd.aspx");
		}
	}
}
