/*
 * Shows the newest products in dlNewProducts and gives the list template helper methods to call
 * for each item. Page_Load loads the system config into the config field, and GetAliPayButton
 * later reads that field, so the button depends on Load having run first. BindNewProductList
 * fetches the top rows through ProductDB and binds them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for NewProduct.
	/// </summary>
	public class NewProduct : System.Web.UI.UserControl
	{
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.DataList dlNewProducts;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// load config
			ConfigDB conDB = new ConfigDB();
			config = conDB.GetSystemConfig();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		public void BindNewProductList(int topNum)
		{
			ProductDB productDb = new ProductDB();
			// Asks ProductDB for the topNum rows of the "New" list, with "0" as the first
			// argument. The reader is closed once DataBind has consumed every row, and then the
			// list is made visible.
			OleDbDataReader newProductList = productDb.GetTopList("0","New",topNum);
			dlNewProducts.DataSource = newProductList;
			dlNewProducts.DataBind();
			newProductList.Close();
			dlNewProducts.Visible = true;
		}

		public string GetTitlePic(string picMember, string title)
		{
			string picStr;			
			// Because of Trim, a picture path made only of spaces counts as empty and falls back
			// to a span of class tt that shows the title as text.
			if(picMember.Trim()!="")
			{
				picStr="<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				picStr="<span class=tt>"+title+"</span>";
			}
			return picStr;
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			return (cssMember.Trim()==""?defaultCss:cssMember);
		}

		public string GetAliPayButton(string pid)
		{
			// When AliPay is off in the config, this returns an empty string and the template
			// shows no button. Otherwise it links to AliPay.aspx with the product id and shows the
			// configured button image.
			if(config.AliPayOpen)
				return "<a href='AliPay.aspx?Pid=" + pid + "' target=_blank><img src='upload/alipay_buttons/" + config.AliPayButtonImage + "' border=0></a>";
			else
				return "";
		}

		public string GetCurrency()
		{
			// A new CurrencyDB is queried on every call, so each bound item that calls this reads
			// the default currency sign again.
			CurrencyDB cuDB = new CurrencyDB();
			return  cuDB.GetDefaultCurrencySign();
		}

	}
}
