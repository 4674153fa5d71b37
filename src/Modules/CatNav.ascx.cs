/*
 * Renders a two-level category navigation. BindNavList binds the categories under parent 0 to
 * dlNavList. As each of those items binds, dlNavList_ItemDataBound takes that item's key and binds
 * its subcategories to the nested dlChild list. GetTitlePic and GetFrameCss give the templates
 * fallback title markup and CSS, and Page_Load loads config.
 */
namespace quatetra.Modules
{
	using System;
	using System.Data;	
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		CatNav 的摘要说明。
	/// </summary>
	public class CatNav : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlNavList;

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public ConfigDetails config=new ConfigDetails();

		/// <summary>
		/// 绑定导航栏
		/// </summary>
		public void BindNavList()
		{
			CategoryDB cd=new CategoryDB();
			// Parent id 0 selects the top-level categories that form the outer list.
			System.Data.OleDb.OleDbDataReader dr=cd.GetSubCategories(0);      
			dlNavList.DataSource=dr;
			dlNavList.DataBind();
			dr.Close();
		}

		
		public string GetTitlePic(string picMember,string title)
		{
			string pic;
			// Returns an img tag when a picture path is set, otherwise the title in a span with
			// class tt; a path of only spaces counts as empty.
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
			// A blank or whitespace-only CSS member falls back to defaultCss.
			return cssMember.Trim()=="" ? defaultCss : cssMember;
		}
		

		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			ConfigDB cfg=new ConfigDB();
			config=cfg.GetSystemConfig();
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
			this.dlNavList.ItemDataBound += new System.Web.UI.WebControls.DataListItemEventHandler(this.dlNavList_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dlNavList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			DataList dl=(DataList)e.Item.FindControl("dlChild");
			CategoryDB cd=new CategoryDB();
			// DataKeys is indexed by item position, so the nested list gets the children of
			// exactly this item's category; for example, item 2 with key 15 binds the
			// subcategories of 15.
			System.Data.OleDb.OleDbDataReader dr=cd.GetSubCategories(int.Parse(dlNavList.DataKeys[e.Item.ItemIndex].ToString()));
			dl.DataSource=dr;
			dl.DataBind();
			dr.Close();
		}
	}
}
