/*
 * Supplies the header with a category menu and a per-page logo and head ad. Page_Load loads config
 * and then fills logo and headAd from the category in the CatID query parameter. If PID is also
 * present, it uses the first category of that product, which overrides the CatID values when that
 * category is found. GetCategorys returns the indented menu links from the sorted category table.
 */
namespace quatetra.Modules
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Header 的摘要说明。
	/// </summary>
	public class Header : System.Web.UI.UserControl
	{
		/// <summary>
		/// logo and headAd stay null when neither query parameter is present.
		/// </summary>
		public string logo;
		public string headAd;

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public ConfigDetails config=new ConfigDetails();

		/// <summary>
		/// 取导航栏类别信息
		/// </summary>
		/// <returns>导航栏类</returns>
		public string GetCategorys()
		{
			string navStr="";

			CategoryDB cd=new CategoryDB();

			#region 在主菜单显示商品分类
			System.Data.DataTable dr;
			dr=cd.GetSortCategories(false,false,true,true);
			for(int i=0;i<dr.Rows.Count;i++)
			{
				// Each entry is indented by a spacer image 15 pixels wide per depth level; for
				// example, depth 2 gives a width of 30.
				navStr+="<img src='images/empty.gif' width='"+((int.Parse(dr.Rows[i]["Depth"].ToString()))*15)+"' height=1 align=absmiddle border=0><img src=images/nav_ic01.gif border=0><a href='List.aspx?CatID="+dr.Rows[i]["CategoryID"].ToString()+"'>"+dr.Rows[i]["Name"].ToString()+"</a><br>";
			}
	
			#endregion
			return navStr;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			ConfigDB cfg=new ConfigDB();
			config=cfg.GetSystemConfig();

			//取栏目头部广告
			if(Request.QueryString["CatID"]!=null)
			{
				CategoryDB cd=new CategoryDB();
				// A non-numeric CatID makes int.Parse throw before any lookup.
				CategoryDetails cdd=cd.GetCategoryDetails(int.Parse(Request.QueryString["CatID"]));
				this.headAd=cdd.HeadAd;
				this.logo=cdd.Logo;
			}

			//取商品头部广告
			if(Request.QueryString["PID"]!=null)
			{
				int pid=int.Parse(Request.QueryString["PID"].Trim());
				ProductDB pd=new ProductDB();

				CatProductDB cpb=new CatProductDB();
				CategoryDB cd=new CategoryDB();

				int cid=cpb.GetFirstProductCategoryID(int.Parse(Request.QueryString["PID"].Trim()));
				// A result of 0 means the product has no category; logo and headAd then keep what
				// the CatID step set.
				if(cid!=0)
				{
					CategoryDetails cdd=cd.GetCategoryDetails(cid);
					this.headAd=cdd.HeadAd;
					this.logo=cdd.Logo;
				}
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
