/*
 * Lets an admin try out shipping prices: pick a top-level area and a sub-area, then enter price,
 * weight and quantity. The top-area list is filled once, and choosing a top area refills the
 * sub-areas. GetShippingPrice evaluates the stored price expression for the chosen area and a
 * shipping method with the entered numbers.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;


	public class PriceTest : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.DropDownList ddlTopAreas;
		protected System.Web.UI.WebControls.DropDownList ddlSubAreas;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtQuantity;
		protected System.Web.UI.WebControls.Button btnTest;
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlTopAreas.SelectedIndexChanged += new System.EventHandler(this.ddlTopAreas_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
				IDataReader reader=shippingAreaDB.GetTopShippingAreas();
				ddlTopAreas.Items.Clear();
				while(reader.Read())
				{
					// Column 0 of each row holds the area ID and column 1 its name; the ID becomes
					// the item value.
					ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
					ddlTopAreas.Items.Add(li);
				}
				reader.Close();
				this.BindShippingArea();
			}
		}

		private void BindShippingArea()
		{
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			int groupID=int.Parse(ddlTopAreas.SelectedItem.Value);
			IDataReader reader=shippingAreaDB.GetSubAreas(groupID);

			ddlSubAreas.Items.Clear();
			while (reader.Read())
			{
				ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
				ddlSubAreas.Items.Add(li);
			}
			reader.Close();
		}

		public string GetShippingPrice(int shippingID)
		{
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
			// The selected sub-area is used when the top area has any; otherwise the top area's
			// own ID is used.
			int shippingAreaID=ddlSubAreas.Items.Count>0?int.Parse(ddlSubAreas.SelectedValue):int.Parse(ddlTopAreas.SelectedValue);
			ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
			string ShippingPriceExpression=shippingPriceDB.GetShippingPriceExpression(shippingAreaID,shippingID);		
			// The text boxes are parsed here, so non-numeric input throws a FormatException before
			// the expression is evaluated.
			return shippingPriceDB.CountExpression(decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtPrice.Text.Trim()),int.Parse(txtQuantity.Text.Trim()),ShippingPriceExpression);
		}

		private void ddlTopAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.BindShippingArea();
		}
	}
}
