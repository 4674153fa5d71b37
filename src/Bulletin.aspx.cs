/*
 * Page that shows one article chosen by the id query value, with helpers the markup calls for
 * category navigation, frame styles and title images. Config and article load only on the first
 * request, and a missing or non-integer id makes int.Parse throw.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	/// Bulletin 的摘要说明。
	/// </summary>
	public class Bulletin : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlTopNav;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				//取得系统设置情况
				ConfigDB configDB=new ConfigDB();
				config=configDB.GetSystemConfig();
				ArticleDB articleDB=new ArticleDB();
				article=articleDB.GetArticleDetails(int.Parse(Request.QueryString["id"]));
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 获取顶级导航列表
		/// </summary>
		public void BindTopNav()
		{
			CategoryDB categoryDB=new CategoryDB();
			// Binds the categories shown in the bar to dlTopNav; the reader is closed only after
			// DataBind has read it.
			OleDbDataReader reader=categoryDB.GetCategoriesInBar(); 
			dlTopNav.DataSource=reader;
			dlTopNav.DataBind();
			reader.Close();
		}

		public string GetNavLink(string categoryID,string categoryName,string url)
		{
			// A blank url falls back to the list page for that category id.
			if (url.Trim()=="")
				url="List.aspx?CatID=" + categoryID;
			return "<a href='" + url + "'>" + categoryName + "</a>";
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			// A blank or whitespace-only member style falls back to the default.
			return cssMember.Trim()==""?defaultCss:cssMember;
		}

		public string GetTitlePic(string picMember,string title)
		{
			// A non-blank picture gives an image tag with the title as alt text; otherwise the
			// title goes in a span.
			if (picMember.Trim()!="")
				return  "<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				return "<span class=tt>" + title + "</span>";
		}

		public string GetNavList()
		{
			string strNav="";
			CategoryDB categoryDB=new CategoryDB();
			// Lists the top-level categories (parent 0), each in bold and followed by its direct
			// children and a line break, for example "A --- A1 A2 <br>". Each inner reader is
			// closed before the next outer row is read.
			OleDbDataReader readerCate=categoryDB.GetSubCategories(0);

			while (readerCate.Read())
			{
				strNav+="<a href='List.aspx?CatID=" + readerCate["CategoryID"].ToString() + "'><b>" + readerCate["Name"].ToString() + "</b></a> --- ";
				OleDbDataReader readerSub=categoryDB.GetSubCategories(int.Parse(readerCate["CategoryID"].ToString()));
				while (readerSub.Read())
				{
					strNav+="<a href='List.aspx?CatID=" + readerSub["CategoryID"].ToString() + "'>" + readerSub["Name"].ToString() + "</a> "; 
				}
				readerSub.Close();
				strNav+="<br>";
			}
			readerCate.Close();

			return strNav;
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN:该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// These start as defaults and are filled in Page_Load only on first load.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();	
		public ArticleDetails article=new ArticleDetails();
	}
}
