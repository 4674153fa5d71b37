/*
 * Renders a product list for the category in the CatID query value, or for all products when it is
 * absent. Page_Load loads the system config, and when caching is on it sets public cache headers
 * tied to a cache file. It also picks up the logged-in member on first requests. The markup then
 * calls the public helpers, and each helper opens its own DB objects. BindProductList pages the
 * product table from the Page query value and builds the page links, the previous and next links
 * and a summary line. The Go button checks the typed page number against the same page count and
 * redirects.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Data.OleDb;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.Security;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace quatetra
{
	/// <summary>
	/// List 的摘要说明。
	/// </summary>
	public class List : Page
	{
		protected System.Web.UI.WebControls.DataList dlNavList;
		protected System.Web.UI.WebControls.DataList dlSubCatList;
		protected System.Web.UI.WebControls.DataList dlProducts;
        protected System.Web.UI.WebControls.HyperLink hplPrev;
        protected System.Web.UI.WebControls.Label lbPage;
        protected System.Web.UI.WebControls.HyperLink hplNext;
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.Label lblPagerInfo;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txtGOPage;
        protected System.Web.UI.WebControls.Button btnGo;

        /// <summary>
        /// Stays a fresh MemberDetails when nobody is logged in, and also on every postback,
        /// because Page_Load only copies the current user on first requests.
        /// </summary>
        public MemberDetails user = new MemberDetails();
        /// <summary>
        /// Replaced in Page_Load. GetAliPayButton, BindProductList and txtGo_Click read it, so they
        /// rely on Page_Load having run first.
        /// </summary>
        public ConfigDetails config = new ConfigDetails();
        /// <summary>
        /// Set to "none" by BindSubCatList when the category has no subcategories. Otherwise it
        /// stays empty.
        /// </summary>
        public string HasSubCategory = "";
        /// <summary>
        /// Only filled when caching is on and CatID is present, because the lookup sits inside that
        /// branch.
        /// </summary>
        public CategoryDetails category=new CategoryDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            ConfigDB config_db = new ConfigDB();
            config = config_db.GetSystemConfig();
            if (config.UseCache == true)
            {
                string currentCategoryID = "0";
                if (Request.QueryString["CatID"] != null)
                {
                    currentCategoryID = Request.QueryString["CatID"];
                    CategoryDB category_db = new CategoryDB();
                    category = category_db.GetCategoryDetails(int.Parse(currentCategoryID));
                }

                // Any failure here, such as a missing CachePath setting, is swallowed, and the
                // page is then served without these cache headers.
                try
                {
                    // The path is the application base directory, then the CachePath setting, then
                    // allpages.txt. The cached output, its ETag and its Last-Modified all follow
                    // this file, so a change to it invalidates the page.
                    string CacheFileName = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["CachePath"] + "allpages.txt";
                    // Forward slashes in the configured part are turned into backslashes to give a
                    // Windows file path.
                    Response.AddFileDependency(CacheFileName.Replace("/", "\\"));
                    Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(config.CacheTime));
                    Response.Cache.SetCacheability(System.Web.HttpCacheability.Public);
                    Response.Cache.SetETagFromFileDependencies();
                    Response.Cache.SetLastModifiedFromFileDependencies();
                }
                catch
                { }
            }
			
			// Put user code to initialize the page here
			if(IsPostBack==false)
			{
				// Runs only on first requests, so postbacks keep the empty `user`.
				if(WebUtils.CurrentUser!=null)
				{
					user = WebUtils.CurrentUser;
				}
			}
        }

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }
        public string GetFrameCss(string cssMember, string defaultCss)
        {
            // A blank or whitespace-only member value falls back to the default CSS.
            return (cssMember.Trim() == "" ? defaultCss : cssMember);
        }
        public string GetTitlePic(string picMember, string title)
        {
            // A non-blank picture becomes an img tag with the title as alt text. Otherwise the
            // title is wrapped in a span of class tt.
            return (picMember.Trim() != "" ? "<img src=" + picMember + " border=0 alt=" + title + ">" : "<span class=tt>" + title + "</span>");

        }

        public string GetAliPayButton(string pid)
        {
            // Yields an AliPay.aspx link carrying the product id when AliPay is enabled in the
            // config, and an empty string when it is not.
            if (config.AliPayOpen == true)
                return "<a href='AliPay.aspx?Pid=" + (pid) + "' target=_blank><img src='upload/alipay_buttons/" + (config.AliPayButtonImage) + "' border=0></a>";
            else
                return "";
        }
        public void BindSubCatList()
        {
            // With no CatID the subcategories of 0 are bound. A CatID that is not a number throws
            // FormatException.
            int catID = 0;
            if (Request.QueryString["CatID"] != null)
                catID = int.Parse(Request.QueryString["CatID"].Trim());
            CategoryDB cat_db = new CategoryDB();
            OleDbDataReader dr = cat_db.GetSubCategories(catID);
            if (dr.HasRows)
            {
                dlSubCatList.DataSource = dr;
                dlSubCatList.DataBind();
            }
            else
            {
                HasSubCategory = "none";
            }
            // The reader is closed on both branches, and DataBind has already consumed it by then.
            dr.Close();
        }

        public string GetCurrentPosition()
        {
            string CurrentPos = "<a href=Default.aspx>" + GetResourceString("Home") + "</a>";
            int catID = 0;
            if (Request.QueryString["CatID"] != null)
            {
                catID = int.Parse(Request.QueryString["CatID"].Trim());
                CategoryDB cat_db = new CategoryDB();
                string parentPath = cat_db.GetCategoryDetails(catID).ParentPath;
                // ParentPath is split on commas and the loop starts at index 1, so the first entry
                // gets no link. For example, ParentPath "0,3,7" for category 12 gives Home → 3 → 7
                // → 12, each shown by name.
                string[] cols = parentPath.Split(',');
                for (int i = 1; i < cols.Length; i++)
                {
                    CurrentPos += " → <a href='List.aspx?CatID=" + cols[i] + "'>" + cat_db.GetCategoryNameFromID(int.Parse(cols[i])) + "</a>";
                }
                CurrentPos += " → <a href='List.aspx?CatID=" + catID + "'>" + cat_db.GetCategoryNameFromID(catID) + "</a>";
            }
            else
            {
                CurrentPos += " → " + GetResourceString("AllProducts");
            }
            return CurrentPos;
        }

        public void BindProductList()
        {
            // The config page size applies to the all-products list. When CatID is given, the
            // category's own ProductPageSize replaces it.
            int PageSize = config.ProductPageSize;
            int CatID = 0;
            // Stays "0 - 0" when the table has no rows.
            string recordCount = "0 - 0";
            int CurrentPage = 1;

            if (Request.QueryString["CatID"] != null)
            {
                CatID = int.Parse(Request.QueryString["CatID"].Trim());
                CategoryDB cat_db = new CategoryDB();
                PageSize = cat_db.GetCategoryDetails(CatID).ProductPageSize;
            }

            ProductDB proDB = new ProductDB();
            DataTable dt = proDB.GetCategoryProductsTable(CatID);
            if (dt.Rows.Count > 0)
            {
                PagedDataSource objPDS;
                objPDS = new PagedDataSource();
                objPDS.DataSource = dt.DefaultView;
                objPDS.AllowPaging = true;
                objPDS.PageSize = PageSize;
                if (Request.QueryString["Page"] != null)
                {
                    CurrentPage = int.Parse(Request.QueryString["Page"].Trim());
                }
                // PagedDataSource indexes pages from 0, while the Page query value counts from 1.
                objPDS.CurrentPageIndex = CurrentPage - 1;

                if (dt.Rows.Count != 0)
                {
                    // For example, with PageSize 10 and 25 rows, page 2 gives 20 < 25, so "11 -
                    // 20". Page 3 gives 30 ≥ 25, so "21 - 25".
                    if (CurrentPage * PageSize < dt.Rows.Count)
                    {
                        recordCount = ((CurrentPage - 1) * PageSize + 1).ToString() + " - " + (CurrentPage * PageSize).ToString();
                    }
                    else
                    {
                        recordCount = ((CurrentPage - 1) * PageSize + 1).ToString() + " - " + dt.Rows.Count;
                    }
                }

                // Links are built by lowercasing the query string, removing strSplit + "page=" +
                // current value, then appending strSplit + "Page=n". For example, "CatID=5&Page=2"
                // becomes "catid=5" and then "catid=5&Page=3". Other parameter names and values
                // are lowercased too.
                string strSplit = Request.QueryString["CatID"] == null ? "" : "&";
                string strPageNavi = "";
                int pageCount = GetTotalPage(dt.Rows.Count, PageSize);
                for (int i = 0; i < pageCount; i++)
                {
                    if (i + 1 == CurrentPage)
                    {
                        strPageNavi = strPageNavi + "<b>" + (i + 1) + "</b>  ";
                    }
                    else
                    {
                        // From page 5 on, links cover pages CurrentPage-4 to CurrentPage+5. For
                        // example, page 7 links pages 3 to 12, with 7 shown bold. Before page 5,
                        // only the first ten pages get links.
                        if (CurrentPage >= 5)
                        {
                            if (i > CurrentPage - 6 && i < CurrentPage + 5)
                            {
                                // The href is HTML-encoded and single quotes become &#39;, because
                                // the attribute is single-quoted.
                                strPageNavi = strPageNavi + "<a href='" + HttpUtility.HtmlEncode(Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + (i + 1)).Replace("'", "&#39;") + "'>" + (i + 1) + "</a>  ";
                            }
                        }
                        else
                        {
                            if (i < 10)
                            {
                                strPageNavi = strPageNavi + "<a href='" + HttpUtility.HtmlEncode(Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + (i + 1)).Replace("'", "&#39;") + "'>" + (i + 1) + "</a>  ";
                            }
                        }
                    }
                }
                lbPage.Text = strPageNavi;
                // The first page sets only Next, and only when more pages follow. Middle pages set
                // both links. The last page sets only Prev. A single page sets neither link.
                if (objPDS.IsFirstPage == true)
                {
                    if (objPDS.IsLastPage == false)
                    {
                        hplNext.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + Convert.ToString(CurrentPage + 1);
                    }

                }
                else
                {
                    if ((objPDS.IsFirstPage == false) && (objPDS.IsLastPage == false))
                    {
                        hplPrev.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + Convert.ToString(CurrentPage - 1);
                        hplNext.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + Convert.ToString(CurrentPage + 1);
                    }
                    else
                    {
                        hplPrev.NavigateUrl = Request.Path + "?" + Request.QueryString.ToString().ToLower().Replace(strSplit + "page=" + Request.QueryString["Page"], "") + strSplit + "Page=" + Convert.ToString(CurrentPage - 1);
                    }

                }
                dlProducts.DataSource = objPDS;
                dlProducts.DataBind();
            }
            else
            {
                // An empty table is still bound so the DataList renders with no rows, and the
                // pager shows a bold 1.
                dlProducts.DataSource = dt;
                dlProducts.DataBind();
                lbPage.Text = "<b>1</b> ";
            }
            // The format receives the current page, the total pages, the record range and the
            // total rows. With no rows the total pages is 0.
            lblPagerInfo.Text = string.Format(GetResourceString("ProductPagerFormat"), CurrentPage, GetTotalPage(dt.Rows.Count, PageSize), recordCount, dt.Rows.Count.ToString());
        }

        /// <summary>
        /// Ceiling division. For example, 25 rows at 10 per page gives 3, 20 rows gives 2 and 0
        /// rows gives 0. A page size of 0 throws DivideByZeroException.
        /// </summary>
        private int GetTotalPage(int count, int page)
        {
            int totalPage;
            int Count = count;

            if (Count % page == 0)
            {
                totalPage = Count / page;
            }
            else
            {
                totalPage = Count / page + 1;
            }
            return totalPage;
        }

        public string GetTotalQuantity()
        {
            ShoppingCartDB sDB = new ShoppingCartDB();
            string cartID = sDB.GetShoppingCartId();
            return sDB.GetTotalQuantity(cartID).ToString();
        }

        public string GetTotal()
        {
            ShoppingCartDB sDB = new ShoppingCartDB();
            string cartID = sDB.GetShoppingCartId();
            // Formats with two decimals, so 12.5 becomes "12.50".
            return string.Format("{0:f2}", sDB.GetTotalPrice(cartID));
        }

        /// <summary>
        /// Builds a two-level menu. Each category under 0 becomes a bold link followed by " --- "
        /// and links to its direct children, and each group ends with &lt;br&gt;.
        /// </summary>
        public string GetNavList()
        {
            string NavList = "";

            CategoryDB CatDB = new CategoryDB();


            OleDbDataReader dr = CatDB.GetSubCategories(0);
            while (dr.Read())
            {
                NavList += "<a href='List.aspx?CatID=" + dr["CategoryID"].ToString() + "'><b>" + dr["Name"].ToString() + "</b></a> --- ";
                // A second reader is opened for each top-level row while the outer reader is still
                // open. It is closed before the outer reader advances.
                OleDbDataReader drs = CatDB.GetSubCategories(int.Parse(dr["CategoryID"].ToString()));
                while (drs.Read())
                {
                    NavList += "<a href='List.aspx?CatID=" + drs["CategoryID"].ToString() + "'>" + drs["Name"].ToString() + "</a> ";
                }
                drs.Close();
                NavList += "<br>";
            }
            dr.Close();

            return NavList;
        }

        public string GetNews(int categoryID,int topNumber,string picUrl,int titleNumber)
        {
            string str = "";
            ArticleDB art = new ArticleDB();
            OleDbDataReader dr = art.GetNews(categoryID, topNumber);
            while (dr.Read())
            {
                // The full title goes into the title attribute. The visible text is cut to
                // titleNumber characters plus "...", so a 14-character title with titleNumber 10
                // shows 10 characters and "...".
                str += " <img src='" + picUrl + "' border=0><a href='NewsDetail.aspx?nid=" + dr["ArticleID"].ToString() + "' title='" + HttpUtility.HtmlEncode(dr["Title"].ToString()).Replace("'", "&#39;") + "'>"
                    + HttpUtility.HtmlEncode(dr["Title"].ToString().Length > titleNumber ? dr["Title"].ToString().Remove(titleNumber, dr["Title"].ToString().Length - titleNumber) + "..." : dr["Title"].ToString()) + "</a><br>";
            }
            dr.Close();

            return str;
        }

        public string GetCurrency()
        {
            CurrencyDB currency = new CurrencyDB();

            return currency.GetDefaultCurrencySign();
        }
		

		/// <summary>
		/// Returns the width (type 1) or height (any other type) that fits an Upload/ image inside
		/// width×height while keeping its aspect ratio. If the file can't be loaded, the error is
		/// swallowed and the requested size is returned unchanged.
		/// </summary>
		public string GetStyle(string pic,int type,int width,int height)
		{
			string strStyle="";
			int h=height;
			int w=width;
			
			try
			{
				//存放图片的目录的虚拟路径
				string newpic="Upload/";
				//建立图片实例
				System.Drawing.Image image=System.Drawing.Image.FromFile(Server.MapPath(newpic)+pic);


				//获得图片原始的高度和宽度
				int oldh=image.Height;                 
				int oldw=image.Width;
				// Disposing right after reading the size releases the file that Image.FromFile
				// keeps open.
				image.Dispose();

				//如果图象的宽度超过指定宽度则按指定宽度进行缩放
				//如果超出指定高度则按指定高度进行缩放
				if (oldw > width)
				{
					h = oldh * width / oldw;
					w = width;
				}
				else
				{
					w = oldw;
					h = oldh;
				}
                // This uses the original dimensions, so it refits from scratch. For example,
                // 800×600 into 200×100 first gives 200×150, and then 133×100, because integer
                // division truncates.
                if (h > height)
				{
					w = oldw * height / oldh;
					h = height;
				}


			}
			catch
			{ }

			if(type == 1)
				strStyle=w.ToString();
			else
				strStyle=h.ToString();

			return strStyle;
		}



		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches the Load and Click handlers before base.OnInit raises
			// Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.btnGo.Click += new EventHandler(txtGo_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// Recomputes the page size and page count the same way BindProductList does. A typed page
        /// number above the count gets a message and a redirect back to the category's unpaged
        /// list. Any other number is passed on as the Page value.
        /// </summary>
        private void txtGo_Click(object sender, EventArgs e)
        {

            try
            {
                int PageSize = config.ProductPageSize;
                if (Request.QueryString["CatID"] != null)
                {
                    int CatID = int.Parse(Request.QueryString["CatID"].Trim());
                    CategoryDB cat_db = new CategoryDB();
                    PageSize = cat_db.GetCategoryDetails(CatID).ProductPageSize;
                    ProductDB proDB = new ProductDB();
                    DataTable dt = proDB.GetCategoryProductsTable(
                        int.Parse(Request.QueryString["CatID"])
                        );

                    // int.Parse throws on non-numeric input, and the catch below handles that.
                    if (int.Parse(txtGOPage.Text.Trim()) > GetTotalPage(dt.Rows.Count, PageSize))
                    {
                        Response.Write(WebUtils.ShowMsg("输入有误"));
                        Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?CatID=" + Request.QueryString["CatID"]));
                    }
                    else
                    {
                        Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?CatID=" + Request.QueryString["CatID"] + "&Page=" + txtGOPage.Text.Trim());
                    }
                }
                else
                {
                    ProductDB proDB = new ProductDB();
                    DataTable dt = proDB.GetCategoryProductsTable(0);
                    if (int.Parse(txtGOPage.Text.Trim()) > GetTotalPage(dt.Rows.Count, PageSize))
                    {
                        Response.Write(WebUtils.ShowMsg("输入有误"));
                        Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx"));
                    }
                    else
                    {
                        Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?Page=" + txtGOPage.Text.Trim());
                    }
                }
            }
            catch
            {
                // Any exception, including a bad number, ends with the same message and a redirect
                // to the unpaged list for the current category.
                Response.Write(WebUtils.ShowMsg("输入有误"));
                if (Request.QueryString["CatID"] != null)
                {
                	
                    Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx?CatID=" + Request.QueryString["CatID"]));
                }
                else
                {
                    Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "List.aspx"));
                }
            }
        }

	}
}
