/*
 * Shows a price list of products by category. Each request loads the config and, when caching is
 * enabled, sets public output caching. The first load fills the category list as an indented tree
 * and binds the chosen category's products to the grid. The Go button redirects with the selected
 * CatID, and GetPrice swaps a row's price for an out-of-stock label when needed.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web.SessionState;

namespace quatetra
{
	/// <summary>
	/// Price 的摘要说明。
	/// </summary>
	public class Price : System.Web.UI.Page
	{
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.DataGrid dgList;
		protected System.Web.UI.WebControls.Button btnGo;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;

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
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{					
			//取得配置
			ConfigDB configDB = new ConfigDB();
			config = configDB.GetSystemConfig();
			//购物类别
			string catID = "0";
			if (Request.QueryString["CatID"] != null)
				catID = Request.QueryString["CatID"];
			if (config.UseCache)
			{
				// Cached copies expire after CacheTime seconds and are kept separately per CatID
				// and per the custom key built from the server name.
				Response.Cache.SetExpires(DateTime.Now.AddSeconds(config.CacheTime));
				Response.Cache.VaryByParams["CatID"] = true;
				Response.Cache.SetVaryByCustom(Request.ServerVariables["SERVER_NAME"]+"Resource");
				Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
			}
			if (!IsPostBack)
			{
				BindCategories();
				// Without CatID the grid shows category 0; a non-numeric CatID makes int.Parse
				// throw.
				BindSubCatList(int.Parse(catID));
			}
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		private void BindCategories()
		{
			ddlCategory.Items.Clear();
			//绑定全部选项
			System.Web.UI.WebControls.ListItem allItem = new System.Web.UI.WebControls.ListItem("全部类别","0");			
			// Value 0 in this first entry matches the default CatID.
			ddlCategory.Items.Add(allItem);
			//循环绑定类别		
			CategoryDB catDB = new CategoryDB();
			DataTable dt = catDB.GetSortCategories(true, false, false, false);	
			for(int i=0;i<dt.Rows.Count;i++)
			{	
				string pre="";
				// One full-width space is added per Depth level, so a depth-2 category shows as
				// two spaces, then ├ and its name.
				for (int n = 0;n<(int)dt.Rows[i]["Depth"];n++)
				{
					pre += "　";
				}
				System.Web.UI.WebControls.ListItem listItem = new System.Web.UI.WebControls.ListItem(pre+"├"+dt.Rows[i]["Name"].ToString(),dt.Rows[i]["CategoryID"].ToString());
				// The entry equal to the trimmed CatID query value becomes selected.
				ddlCategory.Items.Add(listItem);
				//默认状态
				if (Request.QueryString["CatID"] != null && dt.Rows[i]["CategoryID"].ToString()==Request.QueryString["CatID"].Trim())
					listItem.Selected = true;
			}			
			//释放对象
			dt.Clear();
		}
		public void BindSubCatList(int catID)
		{
			ProductDB db = new ProductDB();
			DataTable dt = db.GetCategoryProductsTable(catID);
			dgList.DataSource =dt;
			dgList.DataBind();			
		}	
		//框架公告css设定
		public string GetFrameCss(string cssMember,string defaultCss)
		{
			return (cssMember.Trim()=="")?defaultCss:cssMember;
		}	
		//框架公告图片设定
		public string GetTitlePic(string picMember,string title)
		{
			string str;
			if (picMember.Trim() != "")
			{
				str = "<img src="+picMember+" border=0 alt="+title+">";			
			}
			else
			{
				str ="<span class=tt>"+title+"</span>";
			}
			return str;
		}
		public string GetPrice(string price,string id)
		{
			string strPrice =string.Format("{0:c}", price);
			ProductDB db = new ProductDB();
			// One product lookup per row; the label replaces the price when the product is not for
			// sale, or when StorageAlert is 2 and storage is zero or below.
			ProductDetails product = db.GetProductDetails(int.Parse(id));
			if (!product.IsForSale)
				strPrice="缺货";
			if (config.StorageAlert == 2 && product.Storage<=0)
				strPrice="缺货";
			return strPrice;
		}
		private void btnGo_Click(object sender, System.EventArgs e)
		{
			// The path starts at the site root plus ShopFolder, so "shop/" gives
			// /shop/Price.aspx?CatID=5.
			Response.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Price.aspx?CatID="+ddlCategory.SelectedItem.Value);
		}

	}
}
