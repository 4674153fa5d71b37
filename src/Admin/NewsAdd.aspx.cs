/*
 * Adds a news article, or edits one when a NewsID query value is present. Page_Load reads the
 * system config on every request to set the editor's image gallery path. In edit mode it also
 * reloads the article into news on every request, because the category selection and btnSave_Click
 * read from it. Fields and the category list are filled only on the first load. Saving checks the
 * title and any uploaded image, adds or updates the article, calls ResetAllNewsCategories and
 * returns to News.aspx.
 */
namespace quatetra.Admin
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class NewsAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DropDownList ddlNewsCategories;
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.TextBox txtTitle;
		protected System.Web.UI.WebControls.TextBox txtKeys;
		protected System.Web.UI.WebControls.TextBox txtAuthor;
		protected System.Web.UI.WebControls.TextBox txtFrom;
		protected System.Web.UI.WebControls.CheckBox cbxIsTop;
		protected System.Web.UI.WebControls.CheckBox cbxIsBest;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		
		NewsDB newsDB = new NewsDB();
		NewsDetails news = new NewsDetails();
		public  ConfigDetails config=new  ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB ConfigDB = new ConfigDB();

			config=ConfigDB.GetSystemConfig();

			ftbContent.ImageGalleryPath= ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";

			if (Request.QueryString["NewsID"] != null)
			{
				// Loaded on postbacks too, so news.images is available when btnSave_Click keeps
				// the existing image.
				news = newsDB.GetNewsDetails(int.Parse(Request.QueryString["NewsID"])); 
				lblAction.Text = "编辑";
			}

			// Filled only on the first request so that postback edits are not overwritten.
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["NewsID"] != null)
				{
					txtTitle.Text = news.Title;
					txtKeys.Text = news.Keys;
					cbxIsBest.Checked = news.IsBest;
					cbxIsTop.Checked = news.IsTop;
					txtAuthor.Text = news.Writer;
					txtFrom.Text = news.ArticleFrom;
					ftbContent.Text = news.Content;
				}
				BindNewsCategoryList();
			}
		}

	
		private void BindNewsCategoryList()
		{
			NewsCategoryDB category = new NewsCategoryDB();

			ddlNewsCategories.Items.Clear();

			DataTable dt = category.GetSortCategories(true);


			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string strChar = "";
				// Uses the same Depth indentation as the category drop-down on News.aspx.
				for (int j = 0; j < (int) dt.Rows[i]["Depth"]; j++)
				{
					strChar += "　";
				}

				ListItem item = new ListItem(strChar + "├" + dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
				ddlNewsCategories.Items.Add(item);
				
				// In edit mode the article's own category is preselected.
				if (Request.QueryString["NewsID"] != null && dt.Rows[i]["CategoryID"].ToString() == news.CategoryID.ToString())
					item.Selected = true;
			}

			dt.Clear();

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
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string title = txtTitle.Text.Trim() ;
			if(title=="")
			{
				Response.Write(WebUtils.ShowMsg("请输入文章标题"));
				return;
			}
			string keys=txtKeys.Text.Trim();
			int categoryID = int.Parse(ddlNewsCategories.SelectedValue);
			
			NewsCategoryDB newsCategory = new NewsCategoryDB();

			// The category name is looked up so it can be stored alongside the ID.
			string categoryName = newsCategory.GetNewsCategoryDetails(categoryID).CategoryName;
			bool isTop = cbxIsTop.Checked;
			bool isbest=cbxIsBest.Checked;
			string writer = txtAuthor.Text.Trim();
			string from = txtFrom.Text.Trim();
			string content = ftbContent.Text;
			// New articles start with an empty image name; in edit mode the existing one is kept
			// unless a new file replaces it.
			string images = Request.QueryString["NewsID"] != null ? news.images : "";
            
			HttpPostedFile hpf = File1.PostedFile;
			// A ContentLength of 0 means no file was chosen, so images stays as set above.
			if( hpf.ContentLength > 0)
			{
				string ext = System.IO.Path.GetExtension(hpf.FileName).ToLower();
				// Only the lower-cased extension is checked, so ".JPG" passes.
				if (Array.IndexOf(new string[] {".jpg", ".jpeg", ".gif", ".png", ".bmp"}, ext) < 0)
				{
					Response.Write(WebUtils.ShowMsg("请上传图片文件"));
					return;
				}
				// Prefixes the original file name with twelve digits of year through second; hh is
				// the 12-hour clock.
				images=DateTime.Now.ToString("yyMMddhhmmss") + System.IO.Path.GetFileName(hpf.FileName); 
				// The file is saved under the config.Path upload folder, one level above this
				// page's folder.
				File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/uploadfiles/") + images);
			}

			if (Request.QueryString["NewsID"] == null)
				newsDB.AddNews(title,content,categoryID,categoryID,categoryName,images,DateTime.Now,writer,from,1,keys,true,false,isTop,true,WebUtils.CurrentUser.Name,isbest,true,0);
			else
				newsDB.UpdateNews(int.Parse(Request.QueryString["NewsID"]),title,content,categoryID,categoryID,categoryName,images,DateTime.Now,writer,from,1,keys,true,false,isTop,true,WebUtils.CurrentUser.Name,isbest,true,0);

			// Runs after both the add path and the update path.
			newsCategory.ResetAllNewsCategories();

			Response.Write(WebUtils.ShowMsg("操作成功"));
			Response.Write(WebUtils.Redirect("News.aspx"));
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("News.aspx");
		}
	}
}
