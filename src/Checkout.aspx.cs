/*
 * Runs the checkout form for a signed-in shopper and, on submit, checks the form and writes the
 * order. It prefills buyer and receiver details from the member's last address and fills cascading
 * top-area and sub-area lists. It lists shipping methods priced for the chosen area and the
 * current cart, and lists payment methods. Area choice drives pricing: changing ddlTopAreas
 * rebinds ddlSubAreas and then the shipping list, and changing ddlSubAreas rebinds the shipping
 * list, because GetShippingPrice reads whichever area list is in use. At submit time, cart totals,
 * discounts and shipping are recomputed from the database rather than read from the page.
 */
namespace quatetra 
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	/// <summary>
	///		Summary description for Checkout.
	/// </summary>
	public class Checkout : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlTopAreas;
		protected System.Web.UI.WebControls.DropDownList ddlSubAreas;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.CheckBox cbxSame;
		protected System.Web.UI.WebControls.TextBox txtRAddress;
		protected System.Web.UI.WebControls.TextBox txtRName;
		protected System.Web.UI.WebControls.TextBox txtREmail;
		protected System.Web.UI.WebControls.TextBox txtRPhone;
		protected System.Web.UI.WebControls.TextBox txtRPostalcode;
		protected System.Web.UI.WebControls.TextBox txtBAddress;
		protected System.Web.UI.WebControls.TextBox txtBName;
		protected System.Web.UI.WebControls.TextBox txtBEmail;
		protected System.Web.UI.WebControls.TextBox txtBPhone;
		protected System.Web.UI.WebControls.TextBox txtBPostalcode;
		protected System.Web.UI.WebControls.Repeater rptShoppingCart;
		protected System.Web.UI.WebControls.RadioButtonList rblShipping;
		protected System.Web.UI.WebControls.RadioButtonList rblPayment;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.CheckBox cbPayment;	
		/// <summary>
		/// Reloaded from ConfigDB in Page_Load on every signed-in request, postbacks included, so
		/// btnSave_Click sees the current settings.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();
	    public TemplateSettings settings=new TemplateSettings();
		/// <summary>
		/// Set from WebUtils.CurrentUser on every signed-in request; btnSave_Click reads its
		/// AdvancePayment balance to cap the prepaid amount.
		/// </summary>
		public MemberDetails member=new MemberDetails();
		private MemberDB memberDB=new MemberDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Requests with no current user are sent to the login page, with a ReturnUrl under the
			// ShopFolder app setting, so everything below can rely on WebUtils.CurrentUser being
			// set.
			if (WebUtils.CurrentUser==null)
			{
				Response.Redirect("Login.aspx?ReturnUrl=/"+System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"]+"Checkout.aspx");
			}
			else
			{
				// These assignments run on postbacks too, which the click handlers depend on; the
				// controls below are filled only on the first request.
				member=WebUtils.CurrentUser;
				ConfigDB confDB=new ConfigDB();
				config=confDB.GetSystemConfig();
				if (!IsPostBack)
				{
					btnSave.Text=GetResourceString("Submit");
					btnSave.Attributes.Add("onclick","javascript:PleaseWait('pleaseWaitButtonDiv_PleaseWaitButton1', 'pleaseWaitButtonDiv2_PleaseWaitButton1', 'Ordering...');");
					cbxSame.Text=GetResourceString("ReceiverSameAsBuyer");
					cbxSame.Attributes.Add("onClick","BuyerSame()");
					BindShoppingCart();
					// ArrayAddress starts as the split of an empty string, which is a single empty
					// element, so index 0 exists for the top-area match below and Length>1 is
					// false when no last address is loaded.
					string Address="";
					string[] ArrayAddress;
					ArrayAddress =Address.Split(',');
					if (WebUtils.CurrentUser.Name!="anonymous")//如果用户不为游客，设置默认上次填写信息
					{
						MemberLastAddress lastAddress=memberDB.GetMemberLastAddress(WebUtils.CurrentUser.MemberID);//获得用户默认订单信息
						txtBName.Text=lastAddress.BuyerName;
						txtBEmail.Text=lastAddress.BuyerEmail;
						txtBPhone.Text=lastAddress.BuyerPhone;
						txtBPostalcode.Text=lastAddress.BuyerPostalcode;
						txtBAddress.Text=lastAddress.BuyerAddress;
						txtRName.Text=lastAddress.ReceiverName;
						txtREmail.Text=lastAddress.ReceiverEmail;
						txtRPhone.Text=lastAddress.ReceiverPhone;
						txtRPostalcode.Text=lastAddress.ReceiverPostalcode;						
						// The last receiver address is split on commas in the Top,Sub,Street
						// layout that btnSave_Click writes; e.g. "A,B,12 Road" gives top "A", sub
						// "B" and street "12 Road", and only the last element goes into
						// txtRAddress.
						ArrayAddress=lastAddress.ReceiverAddress.Split(',');
						txtRAddress.Text=ArrayAddress[ArrayAddress.Length-1];
					}
					ShippingAreaDB sAreaDB=new ShippingAreaDB();
					OleDbDataReader reader=sAreaDB.GetTopShippingAreas();//获得顶级地区列表
					ddlTopAreas.Items.Clear();
					// Each row gives column 1 as the display name and column 0 as the area ID; the
					// item whose trimmed name equals the saved top-area name is preselected,
					// otherwise the list's default selection stands.
					while(reader.Read())
					{
						ListItem item=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
						ddlTopAreas.Items.Add(item);
						if (reader.GetString(1).Trim()==ArrayAddress[0])
						{
							item.Selected=true;
						}
					}
					reader.Close();
					// Must run after ddlTopAreas is filled, because BindShippingArea reads its
					// selected value; the saved sub-area name is passed only when the split
					// produced more than one element.
					BindShippingArea(ArrayAddress.Length>1?ArrayAddress[1]:"");
					BindPayment();//绑定使用预付款的支付方式

				}
			}
			
		}		
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		/// <summary>
		/// Refills ddlSubAreas for the selected top area, preselecting the item whose trimmed name
		/// equals oldAddress, then rebuilds the shipping list; sub areas must be bound first
		/// because shipping prices use the selected sub area when one exists.
		/// </summary>
		private void BindShippingArea(string oldAddress)
		{
			ShippingAreaDB sAreaDB=new ShippingAreaDB();
			int parentAreaId=int.Parse(ddlTopAreas.SelectedItem.Value);
			OleDbDataReader reader=sAreaDB.GetSubAreas(parentAreaId);//获得当前顶级地区下的子地区列表
			ddlSubAreas.Items.Clear();
			while(reader.Read())
			{
				ListItem item=new ListItem(reader.GetString(1),reader.GetInt32(0).ToString());
				ddlSubAreas.Items.Add(item);
				if (reader.GetString(1).Trim()==oldAddress)
				{
					item.Selected=true;
				}
			}
			reader.Close();
			BindShippings();
		}
		/// <summary>
		/// Overload used when the shopper changes the top area: it data-binds sub areas by the Name
		/// and ShippingAreaID columns with no preselection, then refreshes shipping prices for the
		/// new area.
		/// </summary>
		private void BindShippingArea()
		{
			ShippingAreaDB sAreaDB=new ShippingAreaDB();
			int parentAreaId=int.Parse(ddlTopAreas.SelectedItem.Value);
			OleDbDataReader reader=sAreaDB.GetSubAreas(parentAreaId);//获得当前顶级地区下的子地区列表
			ddlSubAreas.DataSource=reader;
			ddlSubAreas.DataTextField="Name";
			ddlSubAreas.DataValueField="ShippingAreaID";
			ddlSubAreas.DataBind();
			reader.Close();
			BindShippings();//选择地区后，列出其下的送货方式
		}
		/// <summary>
		/// Binds the repeater to the items of the current shopping cart ID; the reader is closed
		/// once DataBind has read it through.
		/// </summary>
		private void BindShoppingCart()
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			OleDbDataReader reader=cartDB.GetItems(cartDB.GetShoppingCartId());
			rptShoppingCart.DataSource=reader;
			rptShoppingCart.DataBind();
			reader.Close();
		}
		private void BindShippings()//获得用户送货方式
		{
			ShippingDB shippingDB=new ShippingDB();
			rblShipping.Items.Clear();
			OleDbDataReader reader=shippingDB.GetShippings();			
			while(reader.Read())
			{
				// Item text is HTML made of the method name, the price for the currently selected
				// area in bold after the currency sign, a line break and the indented description
				// from column 3; the value is the shipping ID. GetShippingPrice runs once per
				// method, so prices follow whatever area is selected when this is called.
				ListItem item=new ListItem(reader.GetString(1)+"["+GetResourceString("ShippingPrice")+": "+GetCurrency()+"<b>"+GetShippingPrice(reader.GetInt32(0))+"</b>]<br>"+"&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"+reader.GetString(3),reader.GetInt32(0).ToString());
				rblShipping.Items.Add(item);							
				
			}
			reader.Close();

		}
		/// <summary>
		/// Builds an HTML list of the chosen field items for a cart line, and empty input returns
		/// an empty string. Each row adds its column-4 text, plus an extra-charge note when column
		/// 5 is non-zero; e.g. 2.50 appends "(" + the CheckOut_AddPay text + "2.50 )". With no rows
		/// the result stays empty.
		/// </summary>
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
						output=output+reader.GetString(4)+(reader.GetDecimal(5)==0?"":"("+GetResourceString("CheckOut_AddPay")+reader.GetDecimal(5).ToString()+" )")+"<br>";
					}
				}
				reader.Close();
			}
			return output;
		}
		public decimal GetFieldItemPrice(string items)
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			return cartDB.GetRecordItemPrice(items);
		}
		/// <summary>
		/// Formats the cart total with the fixed-point "f" specifier; e.g. 12.5 becomes "12.50"
		/// under a culture with two decimal digits.
		/// </summary>
		public string GetTotal()
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string cartId=cartDB.GetShoppingCartId();
			return string.Format("{0:f}",cartDB.GetTotalPrice(cartId));	
		}
		public string GetTotalWeight()
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string cartId=cartDB.GetShoppingCartId();
			return cartDB.GetTotalWeight(cartId).ToString();	
		}
		public string GetTotalQuantity()
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string cartId=cartDB.GetShoppingCartId();
			return cartDB.GetTotalQuantity(cartId).ToString();	
		}
		/// <summary>
		/// Uses the sub area when ddlSubAreas has items, else the top area, and fetches that area's
		/// price expression for the shipping method. It then evaluates the expression against the
		/// cart's total weight, price and quantity. The result is a string that btnSave_Click
		/// parses with decimal.Parse, so it must be a decimal in the current culture.
		/// </summary>
		public string GetShippingPrice(int shippingID)
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string cartId=cartDB.GetShoppingCartId();
			int i=ddlSubAreas.Items.Count>0?int.Parse(ddlSubAreas.SelectedValue):int.Parse(ddlTopAreas.SelectedValue);
			ShippingPriceDB priceDB=new ShippingPriceDB();
			string priceExpression=priceDB.GetShippingPriceExpression(i,shippingID);
			return priceDB.CountExpression(cartDB.GetTotalWeight(cartId),cartDB.GetTotalPrice(cartId),cartDB.GetTotalQuantity(cartId),priceExpression);	
		}

		/// <summary>
		/// Lists public payment methods, each with its name and the indented description from
		/// column 6 as HTML text and the payment ID as value; btnSave_Click requires one of them to
		/// be selected.
		/// </summary>
		private void BindPayment()
		{
			PaymentDB paymentDB=new PaymentDB();
			rblPayment.Items.Clear();
			OleDbDataReader reader=paymentDB.GetPublicPayments();			
			while(reader.Read())
			{
				ListItem item=new ListItem(reader.GetString(1)+"<br>"+"&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"+reader.GetString(6),reader.GetInt32(0).ToString());
				rblPayment.Items.Add(item);							
				
			}
			reader.Close();

		}

		public decimal GetCustomItemTotal()
		{
			ShoppingCartDB cartDB=new ShoppingCartDB();
			return cartDB.GetCustomItemsTotalPrice(cartDB.GetShoppingCartId());
		}
		/// <summary>
		/// Returns the discount as a string for the order record: "100" for group "0" without a
		/// lookup, otherwise the group's Discount field.
		/// </summary>
		public string GetDiscount()
		{
			if (WebUtils.CurrentUser.GroupId=="0")
			{
				return "100";
			}
			else
			{
				MemberGroupDB memberGroupDB=new MemberGroupDB();
				MemberGroupDetails details=memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
				return details.Discount;
			}

		}
		/// <summary>
		/// Uses 100 for group "0", otherwise parses the group's Discount with float.Parse, which
		/// throws on non-numeric text. Returns the sum of GetDiscountTotalPrice with that rate and
		/// the single-argument GetDiscountTotalPrice for the same cart.
		/// </summary>
		public decimal GetDiscountTotal()
		{
			float discount=100;
			if (WebUtils.CurrentUser.GroupId!="0")
			{
				MemberGroupDB memberGroupDB=new MemberGroupDB();
				MemberGroupDetails details=memberGroupDB.GetMemberGroupDetails(int.Parse(WebUtils.CurrentUser.GroupId));
				discount=float.Parse(details.Discount);	
			}
			ShoppingCartDB cartDB=new ShoppingCartDB();
			string cartId=cartDB.GetShoppingCartId();
			return cartDB.GetDiscountTotalPrice(cartId,discount) + cartDB.GetDiscountTotalPrice(cartId);	
		}
        public string GetCurrency()
        {
            CurrencyDB bll = new CurrencyDB();
            return bll.GetDefaultCurrencySign();
        }
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and control event handlers are
		/// attached before the page raises those events.
		/// </summary>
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
			this.ddlTopAreas.SelectedIndexChanged += new System.EventHandler(this.ddlTopAreas_SelectedIndexChanged);
			this.ddlSubAreas.SelectedIndexChanged += new System.EventHandler(this.ddlSubAreas_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// After the shop-stop setting, the checks run in this order: the four required receiver
		/// fields, all with the same alert; a non-empty cart; then a shipping and a payment choice.
		/// Each failure writes a message and leaves the form for another try.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (!config.ShopStop)
			{
				Response.Write(WebUtils.ShowMsg(config.ShopStopWords));	
			}
			else
			{
				if (txtRAddress.Text=="")
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert1")));
				}
				else if (txtRName.Text=="")
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert1")));
				}
				else if (txtREmail.Text=="")
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert1")));
				}
				else if (txtRPhone.Text=="")
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert1")));
				}
				else
				{
					ShoppingCartDB cartDB=new ShoppingCartDB();
					string cartID=cartDB.GetShoppingCartId();
					if (cartDB.GetItemCount(cartID) !=0)
					{
						if (rblShipping.SelectedIndex <0)
						{
							Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert2")));
						}
						else if (rblPayment.SelectedIndex <0)
						{
							Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert3")));
						}
						else
						{
							// Builds the receiver address as Top,Sub,Street, or Top,Street when
							// the top area has no sub areas; e.g. top "A", sub "B" and street "12
							// Road" give "A,B,12 Road", the layout Page_Load splits when
							// prefilling.
							string subAreaName=ddlSubAreas.Items.Count>0?ddlSubAreas.SelectedItem.Text+",":"";
							string receiverAddress=ddlTopAreas.SelectedItem.Text+","+subAreaName+txtRAddress.Text.Trim();
							string receiverName=txtRName.Text.Trim();
							string receiverEmail=txtREmail.Text.Trim();
							string receiverPhone=txtRPhone.Text.Trim();
							string receiverPostalcode=txtRPostalcode.Text.Trim();
							// Buyer fields default to the receiver values and are replaced by the
							// buyer text boxes only when cbxSame is unchecked.
							string buyerAddress=receiverAddress;
							string buyerName=receiverName;
							string buyerEmail=receiverEmail;
							string buyerPhone=receiverPhone;
							string buyerPostalcode=receiverPostalcode;
							if (!cbxSame.Checked)
							{
								buyerAddress=txtBAddress.Text.Trim();
								buyerName=txtBName.Text.Trim();
								buyerEmail=txtBEmail.Text.Trim();
								buyerPhone=txtBPhone.Text.Trim();
								buyerPostalcode=txtBPostalcode.Text.Trim();
							}
							int areaId=int.Parse(ddlTopAreas.SelectedValue.Trim());//所属地区
							if (ddlSubAreas.Items.Count!=0)
							{
								areaId=int.Parse(ddlSubAreas.SelectedValue.Trim());
							}
							int shippingId=int.Parse(rblShipping.SelectedValue);
							// Shipping is priced again here from the current area and cart rather
							// than read from the list text.
							decimal shippingPrice=decimal.Parse(GetShippingPrice(shippingId));
							int paymentId=int.Parse(rblPayment.SelectedValue);
							string remark=txtRemark.Text.Trim();
							ShoppingCartDB oCartDB=new ShoppingCartDB();
							string orderCartID=oCartDB.GetShoppingCartId();//获取订单对应的购物车号
							decimal customItemTotal=GetCustomItemTotal();//自定义项价格
							decimal discountTotal=GetDiscountTotal();	//用户组打折价
							// e.g. shipping 10, discounted goods 90 and custom items 5 give a
							// total of 105.
							decimal totalPrice=shippingPrice+discountTotal+customItemTotal;//总价格
							decimal advancedPrice=0;
							// The prepaid amount is the member's balance capped at the order
							// total: with a total of 150, a balance of 100 pays 100 and a balance
							// of 200 pays 150. A balance of zero or less stops checkout with an
							// alert before any order is written.
							if (cbPayment.Checked)
							{
								if (member.AdvancePayment<=0)
								{
									Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert4")));
									return;
								}
								else if (member.AdvancePayment>=totalPrice)
								{
									advancedPrice=totalPrice;
								}
								else
								{
									advancedPrice=member.AdvancePayment;
								}
							}
							decimal totalWeight=oCartDB.GetTotalWeight(orderCartID);//总重量
							int totalQuantity=oCartDB.GetTotalQuantity(orderCartID);//总数量
							int totalScore=oCartDB.GetCartScore(orderCartID,config.MarkUnit);
							ShippingAreaDB areaDB=new ShippingAreaDB();
							// The area code comes from the top area even when a sub area is
							// selected.
							string areaCode=areaDB.GetShippingAreaDetails(int.Parse(ddlTopAreas.SelectedValue.Trim())).Code;
							OrderDB orderDB=new OrderDB();
							
							// AddOrder returns the new order ID; only an ID above zero leads to
							// the balance deduction below, and the redirect carries this ID to
							// CheckoutSucc.aspx.
							int orderId=orderDB.AddOrder(WebUtils.CurrentUser.MemberID,orderCartID,DateTime.Now,DateTime.Now,
								buyerName,buyerPhone,buyerEmail,buyerAddress,buyerPostalcode,
								receiverName,receiverPhone,receiverEmail,receiverAddress,receiverPostalcode,remark,totalPrice,discountTotal,customItemTotal,GetDiscount(),
								shippingPrice,advancedPrice,paymentId,shippingId,totalScore,totalWeight,totalQuantity,false,"",false,false,0,0,
								false,1,areaCode);
							if (orderId>0 && cbPayment.Checked)
							{
								AdvancePaymentDB paymentDB=new AdvancePaymentDB();

								// The deduction is recorded in two steps: a negative ledger entry
								// naming the order, then a matching decrease of the member's
								// stored balance.
								paymentDB.AddAdvancePayment(WebUtils.CurrentUser.MemberID,-advancedPrice,GetResourceString("OrderInfo1")+orderId.ToString(),WebUtils.CurrentUser.Name,DateTime.Now);
								memberDB.UpdateMemberAdvancePayment(WebUtils.CurrentUser.MemberID,-advancedPrice);
							}
							Response.Redirect("CheckoutSucc.aspx?OrderID="+orderId.ToString()+"&BEmail="+txtBEmail.Text.Trim());	

						}	
					}
					else
					{
						Response.Write(WebUtils.ShowMsg(GetResourceString("CheckOut_Alert5")));
					}
				}
			}
		}

		private void ddlTopAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindShippingArea();//顶级地区选择后，列出其下的子地区
		}

		private void ddlSubAreas_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindShippings();//选择地区后，列出其下的送货方式
		}
	}
}
