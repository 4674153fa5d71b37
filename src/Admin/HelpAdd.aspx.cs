/*
 * Adds a help article or, when ArticleID is in the query string, edits that article through a
 * category drop-down, a title box and a rich-text editor. Page_Load sets the editor's image
 * gallery folder and checks the "Help" right. It then fills the categories and, in edit mode,
 * loads the article into the controls. btnSave_Click checks the title and category, then either
 * adds the article and raises its category's count by one, or updates it. The presence of
 * ArticleID in the query string selects the mode in every handler.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using System.Configuration;
	using FreeTextBoxControls;
	using quatetra;
	using PayPal.Web.Controls;

	/// <summary>
	///		HelpAdd 的摘要说明。
	/// </summary>
	public class HelpAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;

		private ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();	
		private ArticleDB articleDB = new ArticleDB();
		public ConfigDetails config=new ConfigDetails();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB cDB = new ConfigDB();
			config=cDB.GetSystemConfig();
			// This runs on every request, before the right check, so the editor has its gallery
			// path on postbacks too.
			ftbContent.ImageGalleryPath =ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";
			
			AdminDB adminDB = new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Help")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			
			if (!IsPostBack)
			{
				// Categories must be bound before SelectedValue is set; otherwise the stored
				// category's value would not yet be in the list.
				BindCategory();
				if(Request.QueryString["ArticleID"]!=null)
				{
                    lbTitle.Text = "帮助信息编辑";
					ArticleDetails articleDetails=articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					ddlCategory.SelectedValue=articleDetails.ArticleCategoryID.ToString();
					txtName.Text=articleDetails.Title;
					ftbContent.Text=articleDetails.Content;
				}
			}
		}

		private void BindCategory()
		{
			ddlCategory.Items.Clear();
			OleDbDataReader reader = articleCategoryDB.GetArticleCategorysByType(4);
			ListItem item=new ListItem("请选择帮助类别","0");
			ddlCategory.Items.Add(item);
			while (reader.Read())
			{
				item=new ListItem(reader["CategoryName"].ToString(),reader["ArticleCategoryID"].ToString());
				ddlCategory.Items.Add(item);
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
			this.btnCancel.Click+= new EventHandler(btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The title is checked first, then the category. Value "0" is the placeholder item,
			// not a real category.
			if(txtName.Text=="")
			{
                Response.Write(WebUtils.ShowMsg("文章标题必须填写"));
			}
			else
			{	
				if(Request.QueryString["ArticleID"]==null)
				{
					if(ddlCategory.SelectedItem.Value=="0")
					{
						Response.Write(WebUtils.ShowMsg("请先选择帮助类别"));
					}
					else
					{
						articleDB.AddArticle(txtName.Text.Trim(),ftbContent.Text,int.Parse(ddlCategory.SelectedItem.Value),DateTime.Now);
						// The count goes up only when an article is added, matching the -1 that
						// Help.aspx.cs applies on delete.
						articleCategoryDB.UpdateArticleCategoryNumber(int.Parse(ddlCategory.SelectedItem.Value),1);	
						Response.Write(WebUtils.ShowMsg("添加成功!"));
					}
				}
				else	//编辑时
				{
					if(ddlCategory.SelectedItem.Value=="0")
					{
						Response.Write(WebUtils.ShowMsg("请先选择帮助类别"));
					}
					else
					{
						// The stored record is read only to pass its AddTime back, so editing
						// keeps the original creation time.
						ArticleDetails articleDetails=articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
						articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]),txtName.Text,ftbContent.Text,
						int.Parse(ddlCategory.SelectedItem.Value),articleDetails.AddTime);	

						Response.Write(WebUtils.ShowMsg("保存成功!"));
					}	
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Edit mode returns to the article list, and add mode reloads an empty add form.
			if(Request.QueryString["ArticleID"]!=null)
				Response.Redirect("Help.aspx");
			else
				Response.Redirect("HelpAdd.aspx");
		}

	}
}
