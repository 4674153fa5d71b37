/*
 * Shows the visitor's cart and changes it. The first GET loads the shop config and the cart id,
 * adds the ?pid product with quantity 1 and its custom items marked Selected, then binds the cart
 * to the grid. The update button saves each row's quantity and the delete command removes one
 * line, and both rebind afterwards. The public helpers format values for the grid: item names,
 * two-decimal totals and the currency sign.
 */
namespace quatetra
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI.WebControls;

	/// <summary>
	///		购物车：?pid 加入商品（带其默认选中的定制条目），修改数量，移除商品，去结算
	/// </summary>
	public class ShoppingCart : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgShoppingCart;
		protected System.Web.UI.WebControls.Button btnUpdate;
		public ConfigDetails config=new ConfigDetails();
		private ShoppingCartDB cartDB=new ShoppingCartDB();
		private string cartID="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB confDB=new ConfigDB();
			config=confDB.GetSystemConfig();
			// Read on every request, postbacks included, because BindShoppingCart and the delete
			// handler both work on it.
			cartID=cartDB.GetShoppingCartId();
			if (!IsPostBack)
			{
				if (Request.QueryString["pid"]!=null)
				{
					AddProduct(int.Parse(Request.QueryString["pid"]));
				}
				BindShoppingCart();
			}
		}
		private void AddProduct(int productID)
		{
			ProductDB productDB=new ProductDB();
			ProductDetails product=productDB.GetProductDetails(productID);
			// A product with Status -1, or one not for sale, gets only an alert; nothing is added,
			// and the cart is still bound afterwards.
			if (product.Status==-1 || !product.IsForSale)
			{
				Response.Write(WebUtils.ShowMsg("该商品不存在"));
				return;
			}
			string items="";
			OleDbDataReader reader=productDB.GetProductCustomFields(productID.ToString());//商品的定制属性
			while(reader.Read())
			{
				// Column 0 of each custom-field row is passed as the field id; the reader stays
				// open through these lookups and is closed after the loop.
				DataTable fieldItems=productDB.GetFieldItems(reader.GetInt32(0));
				foreach(DataRow row in fieldItems.Rows)
				{
					if (row["Selected"].ToString()=="1")//默认选中的条目
					{
						// Builds a list such as "2001,2005," that TrimEnd turns into "2001,2005";
						// with nothing selected it stays empty.
						items=items+row["CustomFieldItemID"].ToString()+",";
					}
				}
			}
			reader.Close();
			cartDB.AddCartProduct(cartID,1,productID,items.TrimEnd(','),DateTime.Now);
		}
		private void BindShoppingCart()
		{
			OleDbDataReader reader=cartDB.GetItems(cartID);
			dgShoppingCart.DataSource=reader;
			dgShoppingCart.DataBind();
			// Closed only after DataBind, which reads the rows straight from this reader.
			reader.Close();
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		public string GetItemNames(string items)
		{
			string output="";
			if (items.Length>0)
			{
				ProductDB productDB=new ProductDB();
				OleDbDataReader reader=productDB.GetProductFieldItems(items);
				if (reader.HasRows)
				{
					output="<font color=blue>";
					while(reader.Read())
					{
						// Column 4 is the item name and column 5 its extra price; a nonzero price
						// is appended in brackets, and zero appends nothing.
						output=output+reader.GetString(4)+(reader.GetDecimal(5)==0?"":"("+GetResourceString("CheckOut_AddPay")+reader.GetDecimal(5).ToString()+" )")+"<br>";
					}
					output=output+"</font>";
				}
				reader.Close();
			}
			return output;
		}
		public decimal GetFieldItemPrice(string items)
		{
			return cartDB.GetRecordItemPrice(items);
		}
		public string GetTotal()
		{
			return string.Format("{0:f}",cartDB.GetTotalPrice(cartID));
		}
		public string GetTotalQuantity()
		{
			return cartDB.GetTotalQuantity(cartID).ToString();
		}
		public string GetCustomItemTotal()
		{
			return string.Format("{0:f}",cartDB.GetCustomItemsTotalPrice(cartID));
		}
		public string GetCurrency()
		{
			CurrencyDB bll = new CurrencyDB();
			return bll.GetDefaultCurrencySign();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.dgShoppingCart.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShoppingCart_DeleteCommand);
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			foreach(DataGridItem item in dgShoppingCart.Items)
			{
				TextBox txtQuantity=(TextBox)item.FindControl("txtQuantity");
				int recordID=int.Parse(dgShoppingCart.DataKeys[item.ItemIndex].ToString());
				try
				{
					// A quantity that int.Parse rejects, or any exception from UpdateItem, shows
					// the alert for that row only; the later rows are still saved.
					cartDB.UpdateItem(recordID,int.Parse(txtQuantity.Text.Trim()));
				}
				catch
				{
					Response.Write(WebUtils.ShowMsg("数量必须是大于0的整数"));
				}
			}
			BindShoppingCart();
		}

		private void dgShoppingCart_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string[] arr=e.CommandArgument.ToString().Split('|');//商品ID|定制条目
			// The argument carries both the product id and its item list, so the line removed is
			// matched by both.
			cartDB.RemoveItem(cartID,int.Parse(arr[0]),arr[1]);
			BindShoppingCart();
		}
	}
}
