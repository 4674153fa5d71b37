/*
 * Quick checkout page that collects receiver and buyer details, a shipping area, a shipping method
 * and a payment method, then records an order. On first load it fills the top-area list, then the
 * sub-areas of the selected top area, then the shipping options, whose prices depend on the chosen
 * area and the current cart. Payment options are filled independently of the areas. Changing an
 * area dropdown posts back and rebuilds the dependent lists in that same order. The save handler
 * checks required fields in sequence, builds the address strings and passes everything to
 * OrderDB.AddOrder.
 */
namespace quatetra
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class QuickCheckout : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlTopAreas;
		protected System.Web.UI.WebControls.DropDownList ddlSubAreas;
		protected System.Web.UI.WebControls.TextBox txtRAddress;
		protected System.Web.UI.WebControls.TextBox txtRName;
		protected System.Web.UI.WebControls.TextBox txtREmail;
		protected System.Web.UI.WebControls.TextBox txtRPhone;
		protected System.Web.UI.WebControls.TextBox txtRPostalcode;
		protected System.Web.UI.WebControls.CheckBox cbxSame;
		protected System.Web.UI.WebControls.TextBox txtBAddress;
		protected System.Web.UI.WebControls.TextBox txtBName;
		protected System.Web.UI.WebControls.TextBox txtBEmail;
		protected System.Web.UI.WebControls.TextBox txtBPhone;
		protected System.Web.UI.WebControls.TextBox txtBPostalcode;
		protected System.Web.UI.WebControls.RadioButtonList rblShipping;
		protected System.Web.UI.WebControls.RadioButtonList rblPayment;
		/// <summary>
		/// Replaced from ConfigDB on every request, postbacks included, so btnSave_Click reads
		/// values loaded for that request.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Button btnSave;

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB cDB = new ConfigDB();
			config = cDB.GetSystemConfig();
			if(!Page.IsPostBack)
			{
				this.btnSave.Attributes.Add("onclick","javascript:PleaseWait('pleaseWaitButtonDiv_PleaseWaitButton1', 'pleaseWaitButtonDiv2_PleaseWaitButton1', '订单处理中,请稍等...');");

				cbxSame.Attributes.Add("onClick","BuyerSame()");
				ShippingAreaDB shipAreaDB=new ShippingAreaDB();
				// Each reader row gives the display name in column 1 and the numeric id in column
				// 0; the id becomes the item value that is later read back with int.Parse.
				System.Data.OleDb.OleDbDataReader topAreasReader=shipAreaDB.GetTopShippingAreas();
				ddlTopAreas.Items.Clear();
				while (topAreasReader.Read())
				{					
					ddlTopAreas.Items.Add(new ListItem(topAreasReader.GetString(1),topAreasReader.GetInt32(0).ToString()));
				}
				topAreasReader.Close();
				// BindShippingArea reads the selected top area, so the top list must be filled
				// before it runs; shippings are priced from the areas, so payments can be bound in
				// any order.
				BindShippingArea();
				BindPayment();
			}
		}

		public string GetResourceString(string str){
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember,string defaultCss){
			// Whitespace-only input counts as empty, so a blank member falls back to the default
			// class.
			if(cssMember.Trim()=="")
				return defaultCss;
			return cssMember;
		}

		public string GetTitlePic(string picMember,string title){
			if(picMember.Trim()=="")
				return "<span class=tt>"+title+"</span>";
			return "<img src="+picMember+" border=0 alt="+title+">";
		}

		/// <summary>
		/// Rebuilds the sub-area list for the selected top area and then the shipping options,
		/// because shipping prices depend on which area is selected.
		/// </summary>
		private void BindShippingArea()
		{
			ShippingAreaDB shipAreaDB=new ShippingAreaDB();
			int topAreaID=int.Parse(ddlTopAreas.SelectedItem.Value);
			System.Data.OleDb.OleDbDataReader subAreasReader=shipAreaDB.GetSubAreas(topAreaID);
			ddlSubAreas.Items.Clear();
			while (subAreasReader.Read())
			{				
				ddlSubAreas.Items.Add(new ListItem(subAreasReader.GetString(1),subAreasReader.GetInt32(0).ToString()));
			}
			subAreasReader.Close();
			BindShippings();			
		}
		
		private void BindPayment()
		{
			PaymentDB payDB=new PaymentDB();
			this.rblPayment.Items.Clear();
			System.Data.OleDb.OleDbDataReader payReader=payDB.GetPublicPayments();
			while (payReader.Read())
			{				
				// Item text is HTML: the payment name from column 1, a line break and indentation,
				// then column 6; the item value is the payment id from column 0.
				this.rblPayment.Items.Add(new ListItem(payReader.GetString(1) + "<br>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + payReader.GetString(6), payReader.GetInt32(0).ToString()));
			}
			payReader.Close();
		}

		private void BindShippings()
		{
			ShippingDB shipDB=new ShippingDB();
			rblShipping.Items.Clear();
			System.Data.OleDb.OleDbDataReader shipReader=shipDB.GetShippings();
			while (shipReader.Read())
			{			
				// Each label embeds the price from GetShippingPrice for that shipping id, so the
				// area lists must already be bound when this runs.
				rblShipping.Items.Add(new ListItem(shipReader.GetString(1) + "[配送价格：￥<b>" + this.GetShippingPrice(shipReader.GetInt32(0)) + "</b>]<br>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + shipReader.GetString(3), shipReader.GetInt32(0).ToString()));
			}
			shipReader.Close();
		}

		/// <summary>
		/// The stored expression for the area and shipping pair is evaluated by CountExpression
		/// against the cart's total weight, price and quantity, and the price comes back as a
		/// string. The area is the selected sub area when the sub list has items, otherwise the top
		/// area: top 3 with no sub areas uses 3, and top 3 with sub 17 selected uses 17.
		/// </summary>
		public string GetShippingPrice(int shippingID)
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string shoppingCartID=cartDB.GetShoppingCartId();
			int areaId=this.ddlSubAreas.Items.Count>0 ? int.Parse(this.ddlSubAreas.SelectedValue) : int.Parse(this.ddlTopAreas.SelectedValue);
			ShippingPriceDB spDB=new ShippingPriceDB();
			string expression=spDB.GetShippingPriceExpression(areaId,shippingID);
			return spDB.CountExpression(cartDB.GetTotalWeight(shoppingCartID),cartDB.GetTotalPrice(shoppingCartID),cartDB.GetTotalQuantity(shoppingCartID),expression);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so that the Load and control handlers
			// are attached before those events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.ddlTopAreas.SelectedIndexChanged += new System.EventHandler(this.ddlTopAreas_SelectedIndexChanged);
			this.ddlSubAreas.SelectedIndexChanged += new System.EventHandler(this.ddlSubAreas_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// A top-area change has to rebuild the sub areas as well, whereas a sub-area change only
		/// reprices the shipping options.
		/// </summary>
		private void ddlTopAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindShippingArea();
		}

		private void ddlSubAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindShippings();
		}

		/// <summary>
		/// The checks run in a fixed order, and only the first one that fails writes its message;
		/// in that case no order is created. Email and phone are checked only for being empty.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(!config.ShopStop)
				Response.Write(WebUtils.ShowMsg(config.ShopStopWords));
			else if(this.txtRAddress.Text=="")
				Response.Write(WebUtils.ShowMsg("收货地点必填"));
			else if(this.txtRName.Text=="")
				Response.Write(WebUtils.ShowMsg("收货人姓名必填"));
			else if(this.txtREmail.Text=="")
				Response.Write(WebUtils.ShowMsg("收货人Email必填"));
			else if(this.txtRPhone.Text=="")
				Response.Write(WebUtils.ShowMsg("收货人电话必填"));
			else if(this.rblShipping.SelectedIndex<0)
				Response.Write(WebUtils.ShowMsg("请选择配送方式"));
			else if(this.rblPayment.SelectedIndex<0)
				Response.Write(WebUtils.ShowMsg("请选择支付方式"));
			else
			{
				// The receiver address joins top area, sub area (when any) and street with commas:
				// top "A", sub "B" and street " Lane 5 " give "A,B,Lane 5"; with no sub areas the
				// result is "A,Lane 5".
				string subAreaText= this.ddlSubAreas.Items.Count>0 ? this.ddlSubAreas.SelectedItem.Text + "," :"";
				string rAddress = this.ddlTopAreas.SelectedItem.Text + "," + subAreaText + this.txtRAddress.Text.Trim(); 
				string rName = this.txtRName.Text.Trim();
				string rEmail=this.txtREmail.Text.Trim();
				string rPhone=this.txtRPhone.Text.Trim();
				string rPostalcode=this.txtRPostalcode.Text.Trim();

				string bAddress = rAddress;
				string bName = rName;
				string bEmail = rEmail;
				string bPhone = rPhone;
				string bPostalcode = rPostalcode;

				// Billing fields default to the receiver's values and are read from the billing
				// boxes only when the same-as checkbox is cleared.
				if(!this.cbxSame.Checked)
				{
					bAddress=this.txtBAddress.Text.Trim();
					bName=this.txtBName.Text.Trim();
					bEmail=this.txtBEmail.Text.Trim();
					bPhone=this.txtBPhone.Text.Trim();
					bPostalcode=this.txtBPostalcode.Text.Trim();
				}
				int areaId=int.Parse(this.ddlTopAreas.SelectedValue.Trim());
				if(this.ddlSubAreas.Items.Count!=0)
					areaId=int.Parse(this.ddlSubAreas.SelectedValue.Trim());


				int shippingID=int.Parse(this.rblShipping.SelectedValue);
				decimal shippingFare=decimal.Parse(this.GetShippingPrice(shippingID));				

				int paymentID=int.Parse(this.rblPayment.SelectedValue);
				// Line breaks in the remark become <br/> so that it can be shown as HTML.
				string remark=this.txtRemark.Text.Trim().Replace("\r\n","<br/>");
				decimal discount=0;				

				decimal tax=0;
				int integral=0;
				int isReturn=0;


				ShippingAreaDB sDB=new ShippingAreaDB();
				// The country is the Code of the top-level area, even when a sub area is chosen.
				string  country=sDB.GetShippingAreaDetails(int.Parse(this.ddlTopAreas.SelectedValue.Trim())).Code;


				OrderDB orderDB=new OrderDB();
				int orderID=orderDB.AddOrder(0,"0",DateTime.Now,DateTime.Now,bName,bPhone,bEmail,bAddress,bPostalcode,rName,rPhone,rEmail,rAddress,rPostalcode,remark,0,discount,0,"0",0,tax,paymentID,shippingID,integral,0M,isReturn,false,"",false,false,0,0,false,0,country);		
				Response.Write(WebUtils.ShowMsg("下单已成功！"));		

			}
		}
	}
}
