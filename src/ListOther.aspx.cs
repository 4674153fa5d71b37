/*
 * Lists up to 100 products from one special group chosen by the Type query value: commend, hot,
 * new or special. The breadcrumb matches the same group. Page_Load loads the config and, when
 * caching is on, marks the response publicly cacheable for CacheTime seconds, with a separate copy
 * per Type. The markup then calls BindProductList and GetCurrentPosition.
 */
using System;
using System.Data;
using System.Text;
using System.Data.OleDb;
using System.Drawing.Imaging;
using System.Web.Security;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace quatetra
{
	/// <summary>
	/// ListOther 的摘要说明。
	/// </summary>
	public class ListOther : Page
	{
		protected System.Web.UI.WebControls.DataList dlProducts;
        public ConfigDetails config = new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
            ConfigDB config_db = new ConfigDB();
            config = config_db.GetSystemConfig();
            if (config.UseCache == true)
            {
                Response.Cache.SetExpires(System.DateTime.Now.AddSeconds(config.CacheTime));
                // Each Type value gets its own cached copy of the page.
                Response.Cache.VaryByParams["Type"] = true;
                // The custom vary string is the server name followed by "Resource".
                Response.Cache.SetVaryByCustom(Request.ServerVariables["SERVER_NAME"] + "Resource");
                Response.Cache.SetCacheability(HttpCacheability.Public);
            }
			// 在此处放置用户代码以初始化页面
		}

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }
        public string GetFrameCss(string cssMember, string defaultCss)
        {
            return (cssMember.Trim() == "" ? defaultCss : cssMember);
        }
        public string GetTitlePic(string picMember, string title)
        {
            return (picMember.Trim() != "" ? "<img src=" + picMember + " border=0 alt=" + title + ">" : "<span class=tt>" + title + "</span>");
        }

        public string GetCurrentPosition()
        {
            string CurrentPos = "<a href=Default.aspx>首页</a>";
            if (Request.QueryString["Type"] != null)
            {
                // Matching ignores case. A missing or unknown Type leaves just the home link.
                switch (Request.QueryString["Type"].ToLower())
                {
                    case "commend":
                        CurrentPos += " → 推荐商品";
                        break;
                    case "hot":
                        CurrentPos += " → 热卖商品";
                        break;
                    case "new":
                        CurrentPos += " → 最新商品";
                        break;
                    case "special":
                        CurrentPos += " → 特价商品";
                        break;
                }
            }
            return CurrentPos;
        }

        public void BindProductList()
        {
            // Stays empty for a missing or unknown Type, and the empty value is still passed to
            // GetTopList.
            string SpecType = "";
            if (Request.QueryString["Type"] != null)
            {
                switch (Request.QueryString["Type"].ToLower())
                {
                    case "commend":
                        SpecType = "Commend";
                        break;
                    case "hot":
                        SpecType = "Hot";
                        break;
                    case "new":
                        SpecType = "New";
                        break;
                    case "special":
                        SpecType = "SpecialOffer";
                        break;

                }
            }
            ProductDB proDB = new ProductDB();
            // "0" and a limit of 100 are fixed. The reader is closed once DataBind has consumed
            // it.
            OleDbDataReader dr = proDB.GetTopList("0", SpecType, 100);
            dlProducts.DataSource = dr;
            dlProducts.DataBind();
            dr.Close();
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
