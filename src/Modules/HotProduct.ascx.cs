/*
 * Shows hot-selling products in dlHotProducts when the host page calls BindHotProductList, and
 * gives the templates title and CSS fallbacks, a payment button and the default currency sign.
 * Page_Load loads config, and GetAliPayButton reads it to decide whether to render the button and
 * which image to use.
 */
namespace quatetra.Modules
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		HotProduct 的摘要说明。
	/// </summary>
	public class HotProduct : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlHotProducts;

		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			ConfigDB cfg=new ConfigDB();
			config=cfg.GetSystemConfig();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 绑定热卖商品
		/// </summary>
		/// <param name="topNum">显示数</param>
		public void BindHotProductList(int topNum)
		{
			ProductDB pd=new ProductDB();
			// "Hot" selects the list kind for GetTopList, with "0" as its first argument. Visible
			// is set after binding, so the list shows even if the markup hides it.
			System.Data.OleDb.OleDbDataReader dr=pd.GetTopList("0","Hot",topNum);
			dlHotProducts.DataSource=dr;
			dlHotProducts.DataBind();
			dr.Close();
			dlHotProducts.Visible=true;
		}

		public ConfigDetails config=new ConfigDetails();	
	
		public string GetTitlePic(string picMember,string title)
		{
			string pic;
			// A picture path of only spaces counts as empty, so the title is shown in a span.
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

		public string GetAliPayButton(string pid)
		{
			// Returns an empty string when the option is off, so the template renders no button.
			if(config.AliPayOpen)
			{
				return "<a href='AliPay.aspx?Pid="+pid+"' target=_blank><img src='upload/alipay_buttons/"+config.AliPayButtonImage+"' border=0></a>";
			}
			else
			{
				return "";
			}
		}


		public string GetCurrency()
		{
			CurrencyDB cd=new CurrencyDB();
			// A new CurrencyDB is made on each call, so each template row that evaluates this does
			// its own lookup.
			return cd.GetDefaultCurrencySign();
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
