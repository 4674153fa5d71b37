/*
 * Creates or edits an article category of type 3, holding a name, a link URL, a new-window flag
 * and rich-text ad content. Page_Load loads the config for the editor's gallery path and checks
 * the ArticleCategory permission. It then sets the editor toolbar on every request and, on the
 * first request with CategoryID, fills the form through BindDetail. btnSave_Click uses the same
 * CategoryID query value to choose between UpdateArticleCategory and AddArticleCategory.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		ArticleCategoryAdd 的摘要说明。
	/// </summary>
	public class ArticleCategoryAdd : System.Web.UI.Page
	{
		ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.DropDownList ynNewWindow;
		protected System.Web.UI.WebControls.Button btnSave;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.Label lbTitle;
		public ConfigDetails config = new ConfigDetails();
		private void Page_Load(object sender, System.EventArgs e)
		{
			config = new ConfigDB().GetSystemConfig();
			ftbAD.ImageGalleryPath =  System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";
			AdminDB ad = new AdminDB();
			if(ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ArticleCategory") < 0){
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			// The toolbar is set on every request, including postbacks, so the editor always shows
			// this reduced set of tools.
			ftbAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertTable";
			if(!Page.IsPostBack&&Request.QueryString["CategoryID"] != null)
				BindDetail();
		}

		private void BindDetail()
		{
			lbTitle.Text = "文章类别编辑";
			int categoryID = int.Parse(Request.QueryString["CategoryID"]);
			ArticleCategoryDetails categoryDetails = articleCategoryDB.GetArticleCategoryDetails(categoryID);
			txtName.Text = categoryDetails.CategoryName;
			txtUrl.Text = categoryDetails.Url;
			ftbAD.Text = categoryDetails.CategoryAD;
			// The dropdown stores the flag as "1" or "0", and saving maps "1" back to true.
			ynNewWindow.SelectedValue = categoryDetails.NewWindow ? "1" : "0";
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

		private void btnSave_Click(object sender, System.EventArgs e)   // 保存文章类别
		{
			if(txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("分类名必须填写"));
			else if(Request.QueryString["CategoryID"] != null){       // 更新
				int categoryID = int.Parse(Request.QueryString["CategoryID"]);
				// The stored record is read so that its Number and Sort values pass through
				// unchanged, while the form fields replace everything else.
				ArticleCategoryDetails cd = articleCategoryDB.GetArticleCategoryDetails(categoryID);
				// Each "<IMG height" in the ad HTML gains align=left. For example, "<IMG height=40
				// src=a.gif>" becomes "<IMG align=left height=40 src=a.gif>". The match is
				// case-sensitive, so "<img height" is left as it is.
				articleCategoryDB.UpdateArticleCategory(categoryID,txtName.Text.Trim(),3,txtUrl.Text.Trim(),ynNewWindow.SelectedItem.Value == "1",
					"",ftbAD.Text.Replace("<IMG height","<IMG align=left height"), cd.Number,cd.Sort,1);
				Response.Write(WebUtils.ShowMsg("保存成功!"));
			}
			else{       // 添加
				articleCategoryDB.AddArticleCategory(txtName.Text.Trim(),3,txtUrl.Text.Trim(),ynNewWindow.SelectedItem.Value == "1",
					"",ftbAD.Text.Replace("<IMG height","<IMG align=left height"),0,1);
				Response.Write(WebUtils.ShowMsg("添加成功!"));
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Edit mode goes back to the category list, while add mode reloads an empty add form.
			if(Request.QueryString["CategoryID"] != null)
				Response.Redirect("ArticleCategory.aspx");
			else
				Response.Redirect("ArticleCategoryAdd.aspx");
		}
	}
}
