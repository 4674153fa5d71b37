/*
 * Shows best-selling products. BindTopSaleProductList takes the sales ranking from
 * OrderDB.GetMaxSaleProduct and looks up each product's details through ProductDB. It then builds
 * an in-memory table with a 1-based TopIndex rank and binds dlTopSaleProductts to it. Page_Load
 * loads the config that GetAliPayButton reads, and the other helpers format pictures, CSS and
 * currency for the template.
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
	///		Summary description for TopSaleProduct.
	/// </summary>
	public class TopSaleProduct : System.Web.UI.UserControl
	{
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.DataList dlTopSaleProductts;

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
		public void BindTopSaleProductList(int topNum)
		{
			OrderDB orderDB = new OrderDB();
			DataSet ds = orderDB.GetMaxSaleProduct(topNum);
			string productIds="";
			// Column 1 of each ranking row is taken as the product id, and the ids are joined with
			// commas. For example, rows with ids 7 and 3 give "7,3,", and the trailing comma is
			// then removed to leave "7,3".
			for(int i=0;i<ds.Tables[0].Rows.Count;i++)
				productIds=productIds+ds.Tables[0].Rows[i][1].ToString()+",";
			// When the ranking returns no rows, nothing is bound.
			if(productIds.Length > 0)
			{
				productIds=productIds.Remove(productIds.Length-1,1);
				DataTable topSaleDT = new DataTable();
				// The template binds by these column names. The rows below are filled by index 0
				// to 5, so this column order must stay in step with those assignments.
				topSaleDT.Columns.Add(new DataColumn("ProductID",typeof(int)));
				topSaleDT.Columns.Add(new DataColumn("ThumbnailImg",typeof(string)));
				topSaleDT.Columns.Add(new DataColumn("Name",typeof(string)));
				topSaleDT.Columns.Add(new DataColumn("MarketPrice",typeof(decimal)));
				topSaleDT.Columns.Add(new DataColumn("MemberPrice",typeof(decimal)));
				topSaleDT.Columns.Add(new DataColumn("TopIndex",typeof(int)));
				int num = productIds.Split(',').Length;
				// This caps the count at topNum in case the ranking returns more rows than were
				// asked for.
				if(num>topNum)
					num = topNum;
				for(int i=0;i<num;i++)
				{						
					ProductDB ProdDb=new ProductDB();
					// Each product costs one ProductDB lookup, and the id list is split again on
					// every pass. An id that does not parse as an int makes int.Parse throw.
					ProductDetails prod = ProdDb.GetProductDetails(int.Parse(productIds.Split(',')[i].ToString()));
					DataRow dr = topSaleDT.NewRow();
					dr[0]=int.Parse(productIds.Split(',')[i].ToString());
					dr[1]=prod.ThumbnailImg;
					dr[2]=prod.Name;
					dr[3]=prod.MarketPrice;
					dr[4]=prod.MemberPrice;
					// The rank follows the order of the ranking rows, so the first row gets
					// TopIndex 1.
					dr[5]=i+1;
					topSaleDT.Rows.Add(dr);
				}
				dlTopSaleProductts.DataSource = topSaleDT;
				dlTopSaleProductts.DataBind();
			}
		}

		public string GetTitlePic(string picMember, string title)
		{
			string picStr;			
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
			// When AliPay is off in the config, this returns an empty string. Otherwise it links
			// to AliPay.aspx with the product id.
			if(config.AliPayOpen)
				return "<a href='AliPay.aspx?Pid=" + pid + "' target=_blank><img src='upload/alipay_buttons/" + config.AliPayButtonImage + "' border=0></a>";
			else
				return "";
		}

		public string GetCurrency()
		{
			CurrencyDB cuDB = new CurrencyDB();
			return  cuDB.GetDefaultCurrencySign();
		}
	}
}
