/*
 * Single-product checkout page that leads to an Alipay payment. Every request reloads the system
 * config, the template settings and the product named by the pid query value, because the
 * shipping, price and discount helpers read product. On first load it fills the buyer and receiver
 * boxes from the member's last address. It then builds the top-area list, the sub-areas under the
 * chosen top area, the shipping methods priced for that area, and the payment list. On save it
 * checks the form, writes one order through OrderDB.AddOrder and redirects to the URL
 * OnlinePayments.GetAliPayUrl builds for that order.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	/// AliPay 的摘要说明。
	/// </summary>
	public class AliPay : System.Web.UI.Page
	{
		/// <summary>
		/// Receiver inputs: the saved receiver address is built from ddlTopAreas, ddlSubAreas and
		/// txtRAddress.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddlTopAreas;
		protected System.Web.UI.WebControls.DropDownList ddlSubAreas;
		protected System.Web.UI.WebControls.TextBox txtRAddress;
		protected System.Web.UI.WebControls.TextBox txtRName;
		protected System.Web.UI.WebControls.TextBox txtREmail;
		protected System.Web.UI.WebControls.TextBox txtRPhone;
		protected System.Web.UI.WebControls.TextBox txtRPostalcode;
		protected System.Web.UI.WebControls.CheckBox cbxSame;
		/// <summary>
		/// Buyer inputs: btnSave_Click reads these only when cbxSame is unchecked, otherwise the
		/// buyer values copy the receiver ones.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtBAddress;
		protected System.Web.UI.WebControls.TextBox txtBName;
		protected System.Web.UI.WebControls.TextBox txtBEmail;
		protected System.Web.UI.WebControls.TextBox txtBPhone;
		protected System.Web.UI.WebControls.TextBox txtBPostalcode;
		protected System.Web.UI.WebControls.RadioButtonList rblShipping;
		protected System.Web.UI.WebControls.RadioButtonList rblPayment;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Repeater rptShoppingCart;

		private void Page_Load(object sender, System.EventArgs e)
		{	
			//取得模版设置情况
			TemplateSettingDB templateSettingDB=new TemplateSettingDB();
			settings=templateSettingDB.GetTemplateSettings();

			//取得系统设置情况
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();	

			// Without pid the page writes a message and a redirect script and returns, which
			// leaves product as its default instance.
			if (Request.QueryString["pid"]==null)
			{
				Response.Write(WebUtils.ShowMsg("请选择需要购买的商品"));
				Response.Write(WebUtils.Redirect("Default.aspx"));
				return;
			}
	
			//取得该商品信息			
			ProductDB productDB=new ProductDB();
			// int.Parse throws if pid, after trimming, is not an integer.
			product=productDB.GetProductDetails(int.Parse(Request.QueryString["pid"].Trim()));
			// A status of -1 or a product not for sale ends the response after the message, so
			// nothing later on the page runs.
			if (product.Status==-1 || !product.IsForSale)
			{
				Response.Write(WebUtils.ShowMsg("该商品不存在"));
				Response.Write(WebUtils.Redirect("Default.aspx"));
				Response.End();
			}

			// Binding only on first load keeps the user's list choices across postbacks; the
			// change handlers rebind when an area changes.
			if(!Page.IsPostBack)
			{
				//防止顾客二次提交
				btnSave.Attributes.Add("onclick","javascript:PleaseWait('pleaseWaitButtonDiv_PleaseWaitButton1', 'pleaseWaitButtonDiv2_PleaseWaitButton1', '订单处理中,请稍等...');");
				cbxSame.Attributes.Add("onClick","BuyerSame()");
			
				//取得顾客上次购物信息
				string[] arrTemp={"",""};
				if (WebUtils.CurrentUser!=null)
				{
					member=WebUtils.CurrentUser;
					MemberLastAddress lastAddr=memberDB.GetMemberLastAddress(WebUtils.CurrentUser.MemberID);
					txtBName.Text=lastAddr.BuyerName;
					txtBEmail.Text=lastAddr.BuyerEmail;
					txtBPhone.Text=lastAddr.BuyerPhone;
					txtBPostalcode.Text=lastAddr.BuyerPostalcode;
					txtBAddress.Text=lastAddr.BuyerAddress;
					txtRName.Text=lastAddr.ReceiverName;
					txtREmail.Text=lastAddr.ReceiverEmail;
					txtRPhone.Text=lastAddr.ReceiverPhone;
					txtRPostalcode.Text=lastAddr.ReceiverPostalcode;
					string strAddr=lastAddr.ReceiverAddress;
					// Saved addresses use the Top,Sub,Street form that btnSave_Click writes.
					// Example: "A,B,No. 5" splits to {"A","B","No. 5"}, so the street box gets
					// "No. 5", A selects the top area and B the sub-area. An address with no comma
					// gives one part, so the sub-area name passed on is empty.
					arrTemp=strAddr.Split(',');
					txtRAddress.Text=arrTemp[arrTemp.Length-1];
				}
				
				//取得配送地区信息
				ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
				OleDbDataReader reader=shippingAreaDB.GetTopShippingAreas();
				ddlTopAreas.Items.Clear();
				while(reader.Read())
				{
					// The text is column 1 and the value is the integer id in column 0. For
					// members, the item whose trimmed name equals the first address part is
					// selected; otherwise the list's first item stays the default.
					ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
					ddlTopAreas.Items.Add(li);
					if (WebUtils.CurrentUser!=null)
						if (reader.GetString(1).Trim()==arrTemp[0])
							li.Selected=true;
				}
				reader.Close();
				// Must follow the filling of ddlTopAreas, because BindShippingArea reads its
				// selected value; with no top areas SelectedItem is null and the call throws.
				BindShippingArea(arrTemp.Length>1?arrTemp[1]:"");	

				//取得支付方式
				BindPayment();
			}	
		
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		
		private void BindPayment()
		{
			// Each payment from GetAliPayPayments becomes a radio item: text from columns 1 and 6
			// split by a line break and an indent, value the integer id in column 0. Every item is
			// marked selected as it is added.
			PaymentDB paymentDB=new PaymentDB();
			rblPayment.Items.Clear(); 
			//顺序转帐、网上支付、邮局/银行汇款、手机短信支付、电话支付
			OleDbDataReader reader=paymentDB.GetAliPayPayments();
			while (reader.Read()) 
			{
				ListItem li=new ListItem(reader.GetString(1) + "<br>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + reader.GetString(6),reader.GetInt32(0).ToString());
				rblPayment.Items.Add(li);
				li.Selected=true;
			}
			reader.Close();
		}

		private void BindShoppingCart()
		{
			// Binds the repeater to the items of the current cart id; DataBind reads through the
			// reader, so Close must come after it.
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
			OleDbDataReader reader=shoppingCartDB.GetItems(shoppingCartDB.GetShoppingCartId());
			rptShoppingCart.DataSource=reader;
			rptShoppingCart.DataBind();
			reader.Close();
		}
		
		/// <summary>
		/// 根据所选顶级地区取得其下级地区
		/// </summary>
		private void BindShippingArea(string oldAddress)
		{
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			int intAreaID=int.Parse(ddlTopAreas.SelectedItem.Value);
			OleDbDataReader reader=shippingAreaDB.GetSubAreas(intAreaID); 
			ddlSubAreas.Items.Clear();
			while(reader.Read())
			{
				ListItem li=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
				ddlSubAreas.Items.Add(li);
				// Restores the member's previous sub-area by its trimmed name; with no match the
				// first sub-area stays selected.
				if (reader.GetString(1).Trim()==oldAddress)
					li.Selected=true;
			}
			reader.Close();
			// Shipping prices depend on the selected sub-area, so they are rebuilt only after the
			// sub-area list is filled.
			BindShippings();
		}

		private void BindShippingArea()
		{
			// Used when the top area changes. It binds the sub-areas by the Name and
			// ShippingAreaID columns without restoring an earlier choice, then reprices shipping.
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			int intAreaID=int.Parse(ddlTopAreas.SelectedItem.Value);
			OleDbDataReader reader=shippingAreaDB.GetSubAreas(intAreaID); 
			ddlSubAreas.DataSource=reader;
			ddlSubAreas.DataTextField="Name";
			ddlSubAreas.DataValueField="ShippingAreaID";
			ddlSubAreas.DataBind();
			reader.Close();
			BindShippings();
		}

		/// <summary>
		/// 取得配送方式列表及适用于所选地区的配送价格
		/// </summary>
		private void BindShippings()
		{
			ShippingDB shippingDB=new ShippingDB();
			rblShipping.Items.Clear();
			OleDbDataReader reader=shippingDB.GetShippings();
			while (reader.Read())
			{	
				// Each method shows its name, its price for the current area and column 3 on the
				// next line. The value is the shipping id, which btnSave_Click parses back.
				ListItem li=new ListItem(reader.GetString(1)
					+ "[配送价格：￥<b>"
					+ GetShippingPrice(reader.GetInt32(0))
					+ "</b>]<br>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"
					+ reader.GetString(3)
					,reader.GetInt32(0).ToString());
				rblShipping.Items.Add(li);
			}
			reader.Close();
		}

		public string GetShippingPrice(int shippingID)
		{
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();

			//计算配送价格表达式
			//首先，判断是否有子级地区
			int intAreaID;
			// Prices use the sub-area when the top area has any, otherwise the top area itself.
			if (ddlSubAreas.Items.Count>0)
				intAreaID= int.Parse(ddlSubAreas.SelectedValue);
			else
				intAreaID= int.Parse(ddlTopAreas.SelectedValue);

			ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
			string strShippingPriceExpress=shippingPriceDB.GetShippingPriceExpression(intAreaID,shippingID);
			
			//将相应变量代入表达式计算
			return shippingPriceDB.CountExpression(product.Weight/1000,product.MemberPrice,1,strShippingPriceExpress);
		}	
		
		/// <summary>
		/// 取得字段值
		/// </summary>
		/// <param name="items"></param>
		/// <returns>
		/// [字段名]字段值；
		/// [字段名]字段值。
		/// </returns>
		public string GetItemNames(string items)
		{
			// Returns empty for an empty items string or when no rows match. Otherwise each row
			// adds column 4, then "(加收 n 元)" when the surcharge in column 5 is non-zero, then a
			// line break; for example, "Red" with a surcharge of 5 gives "Red(加收 5 元)<br>".
			string strResult="";
			if (items.Length>0)
			{
				ProductDB productDB=new ProductDB();
			
				OleDbDataReader reader=productDB.GetProductFieldItems(items); 
				if (reader.HasRows) 
				{
					strResult="<font color=blue>";
					while (reader.Read()) 
						strResult+=reader.GetString(4)
							+ (reader.GetDecimal(5)==0 ? "":"(加收 " + reader.GetDecimal(5) +" 元)")
							+ "<br>";
				}				
				reader.Close();
			}
			return strResult;
		}

		public decimal GetFieldItemPrice(string items)
		{
			ShoppingCartDB shoppingCartDB=new ShoppingCartDB();
			return shoppingCartDB.GetRecordItemPrice(items);
		}


		public string GetDiscount()
		{
			// Returns the discount percentage as text: "100" for guests and for group "0",
			// otherwise the member group's Discount value, which AddOrder receives unchanged.
			if (WebUtils.CurrentUser!=null)
			{
				if (WebUtils.CurrentUser.GroupId=="0")
					return "100";
				else
				{
					MemberGroupDB memberGroupDB=new MemberGroupDB();
					MemberGroupDetails groupDetails=memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
					return groupDetails.Discount;
				}
			}
			else
				return "100";
		}

		public decimal GetDiscountTotal()
		{
			decimal decTotal=100;
			// Guests and group "0" pay the full member price. Example: a member price of 200 with
			// a group discount of 85 gives 200 * 85 / 100 = 170.
			if ((WebUtils.CurrentUser!=null) && (WebUtils.CurrentUser.GroupId!="0"))
			{
				MemberGroupDB memberGroupDB=new MemberGroupDB();
				MemberGroupDetails groupDetails=memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
				decTotal=decimal.Parse(groupDetails.Discount);
			}
			return product.MemberPrice * decTotal /100;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Handlers are wired before base.OnInit so that Load and the control events reach this
		/// page.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN:该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.ddlTopAreas.SelectedIndexChanged += new System.EventHandler(this.ddlTopAreas_SelectedIndexChanged);
			this.ddlSubAreas.SelectedIndexChanged += new System.EventHandler(this.ddlSubAreas_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ddlTopAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A top-area change rebuilds both the sub-areas and the shipping prices.
			BindShippingArea();
		}

		private void ddlSubAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A sub-area change only affects prices, so only the shipping list is rebuilt.
			BindShippings();
		}

		/// <summary>
		/// These are public so the page markup can read them. Page_Load replaces config, settings
		/// and product on every request, while member is set only on first load for a signed-in
		/// user.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();
		public TemplateSettings settings=new TemplateSettings();
		public MemberDetails member=new MemberDetails();	
		public ProductDetails product=new ProductDetails();
		private MemberDB memberDB=new MemberDB();
	
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//订单生成
			if (! config.ShopStop)
			{
				Response.Write(WebUtils.ShowMsg(config.ShopStopWords));
				return ;
			}

			// The checks run in order and stop at the first failure with a message; the postal
			// code and the buyer boxes are not required.
			if (txtRAddress.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("收货地点必填"));
				return ;
			}

			if (txtRName.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("收货人姓名必填"));
				return ;
			}

			if (txtREmail.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("收货人Email必填"));
				return ;
			}

			if (txtRPhone.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("收货人电话必填"));
				return ;
			}

			if (rblShipping.SelectedIndex <0)
			{
				Response.Write(WebUtils.ShowMsg("请选择配送方式"));
				return ;
			}

			if (rblPayment.SelectedIndex <0)
			{
				Response.Write(WebUtils.ShowMsg("请选择支付方式"));
				return ;
			}

			// With sub-areas the address is Top,Sub,Street, otherwise Top,Street, which is the
			// form Page_Load splits when refilling.
			string subAreaName=ddlSubAreas.Items.Count>0 ? ddlSubAreas.SelectedItem.Text + ",":"";
			//使用最基本的YY,XX,...,LL格式储存
			string receiverAddress=ddlTopAreas.SelectedItem.Text + "," + subAreaName + txtRAddress.Text.Trim();

			string buyerName=txtRName.Text.Trim();
			string buyerEmail=txtREmail.Text.Trim();
			string buyerPhone=txtRPhone.Text.Trim();
			string buyerPostalcode=txtRPostalcode.Text.Trim();
			string buyerAddress=receiverAddress;
			string receiverName=buyerName;
			string receiverEmail=buyerEmail;
			string receiverPhone=buyerPhone;
			string receiverPostalcode=buyerPostalcode;
			// Receiver data always comes from the txtR boxes; the buyer copies it when cbxSame is
			// checked and uses the txtB boxes otherwise.
			if (!cbxSame.Checked)
			{
				buyerAddress=txtBAddress.Text.Trim();
				buyerName=txtBName.Text.Trim();
				buyerEmail=txtBEmail.Text.Trim();
				buyerPhone=txtBPhone.Text.Trim();
				buyerPostalcode=txtBPostalcode.Text.Trim();
			}

			int intAreaID=int.Parse(ddlTopAreas.SelectedValue.Trim());
			if (ddlSubAreas.Items.Count!=0)
				intAreaID=int.Parse(ddlSubAreas.SelectedValue.Trim());
			int intShippingID=int.Parse(rblShipping.SelectedValue);
			// The shipping price is recomputed on the server from the chosen method id.
			decimal decShippingCost=decimal.Parse(GetShippingPrice(intShippingID));
			
			int intPaymentID=int.Parse(rblPayment.SelectedValue);	
			string strRemark=txtRemark.Text.Trim();
			decimal decDisTotal=GetDiscountTotal();
			// Example: a discounted price of 170 plus shipping of 10 gives an order total of 180.
			decimal decOrderTotal=decShippingCost + decDisTotal ;
			decimal decWeight=product.Weight/1000;
			int intItemCount=1;
			// Points are granted only when MarkUnit is 1.
			int intScore=config.MarkUnit==1?product.Score:0;
			
			//取得配送地区编号
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			// The area code comes from the top-level area even when a sub-area is chosen.
			string strAreaCode=shippingAreaDB.GetShippingAreaDetails(int.Parse(ddlTopAreas.SelectedValue.Trim())).Code;

			// Guests are stored with member id 0.
			int memberID=WebUtils.CurrentUser!=null ? WebUtils.CurrentUser.MemberID: 0;
			OrderDB orderDB=new OrderDB();
			int orderID=orderDB.AddOrder(
				memberID,
				"0",
				DateTime.Now,DateTime.Now,
				buyerName,buyerPhone,buyerEmail,buyerAddress,buyerPostalcode,
				receiverName,receiverPhone,receiverEmail,receiverAddress,receiverPostalcode,
				strRemark,
				decOrderTotal,decDisTotal,0,GetDiscount(),
				decShippingCost,0,
				intPaymentID,intShippingID,
				intScore,decWeight,intItemCount,
				false,"",false,false,0,0,false,0,strAreaCode);
		
			//转向在线支付
			PaymentDB paymentDB=new PaymentDB();
			PaymentDetails payDetails=paymentDB.GetPaymentDetails(intPaymentID);

			OnlinePayments online=new OnlinePayments();

			// Amounts are formatted with two decimals. The order number appears in the description
			// and as its own argument, and the order id is passed last.
			string strUrl=online.GetAliPayUrl(
				payDetails.UserID,//user_id是支付宝的用户编号！
				payDetails.PrivateKey,
				"0001",
				product.Name,
				"订单：" + orderDB.GetOrderNo(orderID)+"的费用：" + "<br>商品价格：" + decDisTotal.ToString("0.00") + "<br>配送价格：" + decShippingCost.ToString("0.00") +"<br>订单备注："+strRemark,
				orderDB.GetOrderNo(orderID).ToString(),
				decDisTotal.ToString("0.00"),
				(0).ToString("0.00"),
				decShippingCost.ToString("0.00"),
				orderID
				);
			// Response.Redirect ends the response, so the return after it is not reached.
			Response.Redirect(strUrl);
			return ;
		
		}
	}
}
