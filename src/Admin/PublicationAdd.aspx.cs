/*
 * Adds or edits one publication article. The presence of the ArticleID query parameter switches
 * the page into edit mode. Page_Load loads the system config to set the editor's image gallery
 * path, checks the "Publication" power, and prefills the form on the first edit request. Save
 * either adds an article with the current time or updates the existing one. Cancel leaves for the
 * list page or for a fresh add form.
 */
namespace quatetra.Admin
{
	using System;
	using System.Configuration;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using FreeTextBoxControls;

	public class PublicationAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;

		/// <summary>
		/// Replaced on each load by the system config read in Page_Load.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
        private ArticleDB articleDB = new ArticleDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			config = new ConfigDB().GetSystemConfig();
			// The path joins the VirtualDir app setting, the configured Path and
			// "upload/uploadfiles"; for example "/" and "shop/" give "/shop/upload/uploadfiles".
			ftbContent.ImageGalleryPath = ConfigurationSettings.AppSettings.Get("VirtualDir") + config.Path + "upload/uploadfiles";
			AdminDB a=new AdminDB();
			if (a.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Publication")<0)
				{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
				}
			if (!this.IsPostBack)
			{
				// The presence of ArticleID means edit mode, so the title label changes and the
				// stored title and content are loaded once.
				if (Request.QueryString["ArticleID"] != null)
				{
					lbTitle.Text = "会刊编辑";
                    ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
					txtName.Text = article.Title;
					ftbContent.Text = article.Content;
				}
			}
		}

		#region 控件绑定事件
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only an exactly empty title is rejected, because the check uses the untrimmed text.
			if (txtName.Text == "")
				Response.Write(WebUtils.ShowMsg("会刊标题必须填写"));
			else
			{
				if (Request.QueryString["ArticleID"] == null)
				{
					// New articles are stamped with the current server time.
					articleDB.AddArticle(txtName.Text.Trim(), ftbContent.Text, 2, DateTime.Now);
					Response.Write(WebUtils.ShowMsg("添加成功!"));
				}
				else
				{
                    // The stored article is reloaded so its original AddTime is passed back
                    // unchanged on update.
                    ArticleDetails article = articleDB.GetArticleDetails(int.Parse(Request.QueryString["ArticleID"]));
                    articleDB.UpdateArticle(int.Parse(Request.QueryString["ArticleID"]), txtName.Text, ftbContent.Text, 2, article.AddTime);
					Response.Write(WebUtils.ShowMsg("保存成功!"));
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel in edit mode returns to the list, and cancel in add mode reloads an empty add
			// form.
			if (Request.QueryString["ArticleID"] != null)
				Response.Redirect("Publication.aspx");
			else
				Response.Redirect("PublicationAdd.aspx");
		}
	}
}
