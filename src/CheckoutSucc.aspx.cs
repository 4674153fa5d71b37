/*
 * Shows a just-placed order to its owner and prepares online payment of whatever is still owed. On
 * the first request, Page_Load loads the order named by the OrderID query value and refuses it,
 * with a sign-in message and a window-close script, when it belongs to another member. Otherwise
 * it binds the order's items, builds a status line and, by the payment method's InterfaceID,
 * writes a hidden gateway form into ltrPayment or shows the PayPal cart button. A click on that
 * button posts back to SubmitBtn_Click, which reloads the order and fills the button's cart.
 */
namespace quatetra
{
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using PayPal.Web.Controls;

	/// <summary>
	///		Summary description for CheckoutSucc.
	/// </summary>
	public class CheckoutSucc : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Repeater rptOrderItems;
		/// <summary>
		/// Filled only in Page_Load's first-request path; on postbacks it stays empty until
		/// SubmitBtn_Click reloads it, and GetPay and GetCustomerInfo read it.
		/// </summary>
		public OrderDetails order=new OrderDetails();
		public ConfigDetails config=new ConfigDetails();
		public string orderStatus="";
		public string payOnline="";
		private PaymentDB paymentDB=new PaymentDB();
		public PaymentDetails payment=new PaymentDetails();
		protected System.Web.UI.WebControls.Literal ltrPayment;
		protected PayPal.Web.Controls.UploadCompleteCartButton UploadCompleteCartButton1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				ConfigDB confDB=new ConfigDB();
				config=confDB.GetSystemConfig();
				if (WebUtils.CurrentUser==null)
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPleaseSignInFirst")));
					Response.Write(WebUtils.CloseWindow());
				}
				else if (Request.QueryString["OrderID"]!=null)
				{
					OrderDB orderDB=new OrderDB();
					int orderID=int.Parse(Request.QueryString["OrderID"]);
					order=orderDB.GetOrderDetails(orderID);
					// The order is shown only when its MemberID matches the signed-in member;
					// otherwise the same response as for a missing sign-in is written.
					if (order.MemberID!=WebUtils.CurrentUser.MemberID)
					{
						Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPleaseSignInFirst")));
						Response.Write(WebUtils.CloseWindow());
					}
					else
					{
						OleDbDataReader reader=orderDB.GetOrderItems(orderID);
						rptOrderItems.DataSource=reader;
						rptOrderItems.DataBind();
						reader.Close();
						// The status has four bracketed parts in a fixed order: confirmed, paid
						// (PayStatus above zero), shipped (ShippingStatus above zero) and
						// finished. A cancelled order replaces all four with one cancelled tag.
						orderStatus=order.IsConfirmed?"["+GetResourceString("OrderConfirmed")+"]":"["+GetResourceString("OrderNotConfirmed")+"]";
						orderStatus=orderStatus+(order.PayStatus>0?"["+GetResourceString("OrderPayed")+"]":"["+GetResourceString("OrderNotPayed")+"]");
						orderStatus=orderStatus+(order.ShippingStatus>0?"["+GetResourceString("OrderShipped")+"]":"["+GetResourceString("OrderNotShipped")+"]");
						orderStatus=orderStatus+(order.IsFinished?"["+GetResourceString("OrderFinished")+"]":"["+GetResourceString("OrderNotFinished")+"]");
						if (order.IsCancelled)
						{
							orderStatus="["+GetResourceString("OrderCancelled")+"]";	
						}
					
						payment=paymentDB.GetPaymentDetails(order.PaymentType);
						// InterfaceID picks the payment path; IDs without a case leave ltrPayment
						// and payOnline unchanged.
						switch(payment.InterfaceID)
						{
							case 1:
								payOnline="none";
								break;
							case 2://支付宝
								OnlinePayments onlinePayments=new OnlinePayments();
								string url=onlinePayments.GetAliPayUrl(payment.UserID,payment.PrivateKey,"0001","订单："+order.OrderNo+"的费用","订单："+order.OrderNo+"的费用",order.OrderNo.ToString(),order.TotalPrice.ToString("0.00"),"0.00","0.00",orderID);
								// The form has no input fields; everything is carried in the URL
								// from GetAliPayUrl, which receives the total price and the order
								// number.
								ltrPayment.Text="<form id=frmPay name=frmPay method=post action="+url+"></form>";
								break;
							case 3://国家银行网银支付
								//商户号
								string v_mid= payment.UserID;
								//生成随机订单号
								DateTime currentTime = DateTime.Now;
								string strDate = currentTime.ToString("yyyyMMdd",System.Globalization.DateTimeFormatInfo.InvariantInfo);
								string strTime = currentTime.ToString("HHmmss",System.Globalization.DateTimeFormatInfo.InvariantInfo);
								// The gateway order number joins the date as yyyyMMdd, the
								// merchant ID and the time as HHmmss with dashes, so two requests
								// in the same second produce the same number.
								string v_oid=strDate + "-"+v_mid+"-"+strTime;
								//通知URL
								string v_url="http://"+Request.Url.ToString().Replace("http://","").Split('/')[0].ToString()+"/ChinaBankReceive.aspx?OrderID="+order.OrderID.ToString();           
								//订单总额
								string v_amount=string.Format("{0:f}",order.TotalPrice-order.AdvancePayment);
								//默认人民币
								string v_moneytype="0";
								// The digest input is amount, currency, gateway order number,
								// merchant ID, notify URL and private key, concatenated in that
								// order. The form sends the uppercased digest but never the key,
								// and changing the field order or any value changes the digest.
								string sourcestr=v_amount+v_moneytype+v_oid+v_mid+v_url+payment.PrivateKey;            
								string v_md5str=cn.com.chinabank.CBSecurity.MD5Util.getMD5(sourcestr).ToUpper();
            
								string hiddenstr; 
								hiddenstr= "<form id=frmPay name=frmPay method=post action=https://pay3.chinabank.com.cn/PayGate>";
								hiddenstr+= "<input name=v_mid value='"+v_mid+"' type=hidden>";//传过去
								hiddenstr+= "<input name=v_oid value='"+v_oid+"' type=hidden>";//传过去
								hiddenstr+= "<input name=v_amount value='"+v_amount+"' type=hidden>";
								hiddenstr+= "<input name=v_moneytype value='0' type=hidden>";
								hiddenstr+= "<input name=v_url value='"+v_url+"' type=hidden>";
								hiddenstr+= "<input name=remark1 value='UserID:"+order.MemberID.ToString()+",OrderID:"+order.OrderID.ToString()+"' type=hidden>";
								hiddenstr+= "<input name=v_md5info value='"+v_md5str+"' type=hidden>";
								hiddenstr+= "</form>";
								ltrPayment.Text=hiddenstr;
								break;
							case 4://paypal支付
								// Only shows the button and sets the receiving account; the cart
								// item is added in SubmitBtn_Click when the button posts back.
								UploadCompleteCartButton1.Visible=true;
								this.UploadCompleteCartButton1.BusinessEmail=payment.UserID;
								break;
							case 6://华夏银行支付，订单跟踪号为 日期+ID
								// Case sections share the switch block's scope, so these lines
								// reuse the variables declared in case 3 by plain assignment.
								v_mid= payment.UserID;
								//生成随机订单号
								currentTime = DateTime.Now;
								strDate = currentTime.ToString("yyyyMMdd",System.Globalization.DateTimeFormatInfo.InvariantInfo);
								strTime = currentTime.ToString("HHmmss",System.Globalization.DateTimeFormatInfo.InvariantInfo);
								v_oid=strDate + "-"+v_mid+"-"+strTime;
								//通知URL
								v_url="http://"+Request.Url.ToString().Replace("http://","").Split('/')[0].ToString()+"/ChinaBankReceive.aspx?OrderID="+order.OrderID.ToString();           
								//订单总额
								v_amount=string.Format("{0:f}",order.TotalPrice-order.AdvancePayment);
								//默认人民币
								v_moneytype="0";
								sourcestr=v_amount+v_moneytype+v_oid+v_mid+v_url+payment.PrivateKey;            
								v_md5str=cn.com.chinabank.CBSecurity.MD5Util.getMD5(sourcestr).ToUpper();
            
								hiddenstr= "<form id=frmPay name=frmPay method=post action=https://pay3.chinabank.com.cn/PayGate>";
								hiddenstr+= "<input name=v_mid value='"+v_mid+"' type=hidden>";//传过去
								hiddenstr+= "<input name=v_oid value='"+v_oid+"' type=hidden>";//传过去
								hiddenstr+= "<input name=v_amount value='"+v_amount+"' type=hidden>";
								hiddenstr+= "<input name=v_moneytype value='0' type=hidden>";
								hiddenstr+= "<input name=v_url value='"+v_url+"' type=hidden>";
								hiddenstr+= "<input name=remark1 value='UserID:"+order.MemberID.ToString()+",OrderID:"+order.OrderID.ToString()+"' type=hidden>";
								hiddenstr+= "<input name=v_md5info value='"+v_md5str+"' type=hidden>";
								hiddenstr+= "<input name=bankid value='3D' type=hidden>";//强制使用华夏银行3Dsecure版的superPayII，不需要客户自己选择银行就直接到华夏银行付款
								hiddenstr+= "<input name=v_language value='EN' type=hidden>";//银行页面的语言选择（或者不传，或者传Unicode字符串EN，或者传十六进制的代码：
								hiddenstr+= "</form>";
								ltrPayment.Text=hiddenstr;
								break;
						}
					}
				}
			}
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		/// <summary>
		/// Uses the same HTML format as the checkout page's GetItemNames, but reads the options
		/// saved with an order line whose ID must parse as an int.
		/// </summary>
		public string GetItemNames(string orderProductID)
		{
			string output="";
			OrderDB orderDB=new OrderDB();
			OleDbDataReader reader=orderDB.GetOrderProductItems(int.Parse(orderProductID));
			if (reader.HasRows)
			{
				output="<font color=blue>";
				while(reader.Read())
				{
					output=output+reader.GetString(4)+(reader.GetDecimal(5)==0?"":"("+GetResourceString("CheckOut_AddPay")+reader.GetDecimal(5).ToString()+" )")+"<br>";
				}
			}
			reader.Close();
			return output;
		}
		public string GetMemberName(int memberID)
		{
			MemberDB memberDB=new MemberDB();
			return memberDB.GetMemberDetails(memberID).Name;	
		}
		public string GetShippingName(int shippingID)
		{
			ShippingDB shippingDB=new ShippingDB();
			return shippingDB.GetShippingDetails(shippingID).Name;	
		}
		public string GetPaymentName(int paymentID)
		{
			PaymentDB paymentDB=new PaymentDB();
			return paymentDB.GetPaymentDetails(paymentID).Name;
		}
		/// <summary>
		/// Only the string "1" maps to the Yes text; any other value, including null, gives No.
		/// </summary>
		public string GetIsDiscount(string isDiscount)
		{
			if (isDiscount=="1")
			{
				return GetResourceString("Yes");
			}
			else
			{
				return GetResourceString("No");
			}
		}
		public string GetPay()
		{
			decimal pay=order.TotalPrice-order.AdvancePayment;//模板中诸如此类的估计还要带上货币单位等样式，因此不能直接返回金额数值			
			// e.g. a total of 150 with an advance of 100 returns "50.00".
			return string.Format("{0:f}",pay);
		}
		/// <summary>
		/// The order is loaded again because Page_Load skips loading on postbacks. The whole
		/// outstanding amount goes in as one cart item of quantity 1, and the order ID travels as
		/// the custom value.
		/// </summary>
		private void SubmitBtn_Click(object sender, System.EventArgs e)
		{
			OrderDB orderDB=new OrderDB();
			int orderID=int.Parse(Request.QueryString["OrderID"]);
			order=orderDB.GetOrderDetails(orderID);

			CartItem item = new CartItem();
			item.ItemName = "OrderNo:"+order.OrderNo;
			item.Option1FieldName="Member:"+WebUtils.CurrentUser.Name;
			item.Quantity = 1;
			// GetPay's formatted text is parsed back into a float for the cart item.
			item.Amount =float.Parse(GetPay());
			
			UploadCompleteCartButton1.CartItems.Add(item);
			UploadCompleteCartButton1.CustomerInfo = GetCustomerInfo();
			UploadCompleteCartButton1.Custom = order.OrderID.ToString();
			// Return and cancel URLs are built from the SERVER_NAME server variable, and the
			// return page receives the order ID.
			UploadCompleteCartButton1.ReturnUrl = Request.ServerVariables["SERVER_NAME"].ToString()+"/OrderComplete.aspx?orderID="+order.OrderID;
			UploadCompleteCartButton1.CancelPurchaseUrl=Request.ServerVariables["SERVER_NAME"].ToString()+"/Default.aspx";
		}

			
		
		private CustomerInfo GetCustomerInfo()
		{
			// Passes only the buyer's name, address, postal code and phone; every other argument
			// is an empty string.
			return new CustomerInfo(order.BuyerName,"",order.BuyerAddress,"","","",order.BuyerPostalcode,order.BuyerPhone,"","","","","");
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the button's Click and the Load
			// handler are attached in time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.UploadCompleteCartButton1.Click += new System.EventHandler(this.SubmitBtn_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        public string GetCurrency()
        {
            CurrencyDB bll = new CurrencyDB();
            return bll.GetDefaultCurrencySign();
        }
	}
}
