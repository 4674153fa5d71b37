/*
 * Offers three ways to fill the left navigation, each called by the host page. The full sorted
 * category table, or the table for one category, can go into dlLeftNav. Top-level categories can
 * go into rptTopCategory, with GetSubCategory letting templates fetch the children of each one.
 * Page_Load does nothing.
 */
namespace quatetra.Modules
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		LeftNav 的摘要说明。
	/// </summary>
	public class LeftNav : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rptTopCategory;
		protected System.Web.UI.WebControls.DataList dlLeftNav;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember,string title)
		{
			string pic;
			if(picMember.Trim()!="")
			{
				pic="<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				pic="<span class=tt>"+title+"</span>";
			}
			return pic;
		}
		public string GetFrameCss(string cssMember,string defaultCss)
		{
			return cssMember.Trim()=="" ? defaultCss : cssMember;
		}

		/// <summary>
		/// 绑定导航
		/// </summary>
		public void BindLeftNav()
		{
			CategoryDB cd=new CategoryDB();
			// The four flags match those Header.GetCategorys passes for its menu.
			System.Data.DataTable dr=cd.GetSortCategories(false,false,true,true);
            dlLeftNav.DataSource=dr.DefaultView;
			dlLeftNav.DataBind();
			// Clear empties the table only after DataBind has built the items from its
			// DefaultView, so the rendered list is not affected.
			dr.Clear();
		}

		/// <summary>
		/// 绑定导航
		/// </summary>
		public void BindLeftNav(int catID)
		{
			CategoryDB cd=new CategoryDB();
			// This overload passes catID ahead of the same four flags.
			System.Data.DataTable dr=cd.GetSortCategories(catID,false,false,true,true);
			dlLeftNav.DataSource=dr.DefaultView;
			dlLeftNav.DataBind();
			dr.Clear();
		}


		/// <summary>
		/// 绑定顶级栏目导航
		/// </summary>
		public void BindLeftNavTopCategory()
		{
			//顶级导航栏
			CategoryDB cd=new CategoryDB();
			System.Data.OleDb.OleDbDataReader dr=cd.GetTopCategories();
			rptTopCategory.DataSource=dr;
			rptTopCategory.DataBind();
			// The reader is closed once the repeater has copied the top-level rows.
			dr.Close();
		}
		/// <summary>
		/// 得到某顶级栏目的子栏目
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetSubCategory(string categoryID)
		{
			CategoryDB cd=new CategoryDB();
			// The reader is returned still open, so whoever binds it is responsible for closing
			// it; a non-numeric id makes int.Parse throw.
			System.Data.OleDb.OleDbDataReader dr=cd.GetSubCategoriesOnLeftNav(int.Parse(categoryID));
			return dr;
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
