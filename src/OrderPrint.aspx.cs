/*
 * Builds a printable view of one order. On first load it reads the system config, loads the order
 * named by the OrderID query value, and, when the OrderByMember setting is "1", stops with a
 * sign-in message unless the current user owns the order. It then binds the order's items to the
 * repeater and builds an HTML status string. Each remaining helper opens its own data-access
 * object per call to turn IDs into names or amounts.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.Web.SessionState;

namespace quatetra
{
	/// <summary>
	/// OrderPrint_aspx 的摘要说明。
	/// </summary>
	public class OrderPrint_aspx : System.Web.UI.Page
	{
	
		public OrderDetails order = new OrderDetails();
		public ConfigDetails config = new ConfigDetails();
		public string orderStatus="";
	
		protected System.Web.UI.WebControls.Repeater rptOrderItems;
		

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				//读取配置
				ConfigDB configDB = new ConfigDB();
				config = configDB.GetSystemConfig();

				if (Request.QueryString["OrderID"]!=null)
				{
					OrderDB orderDB = new OrderDB();
					// int.Parse throws on a non-numeric OrderID, and nothing here catches it.
					int orderID = int.Parse(Request.QueryString["OrderID"]);
					order = orderDB.GetOrderDetails(orderID);
					try
					{
						// If the OrderByMember setting is missing, ToString throws and the empty
						// catch lets the page render as if the check were off.
						if (ConfigurationSettings.AppSettings["OrderByMember"].ToString()=="1" && (WebUtils.CurrentUser==null || order.MemberID != WebUtils.CurrentUser.MemberID))
						{
							Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPleaseSignInFirst")));
							Response.Write(WebUtils.CloseWindow());
							return;
						}
					}
					catch
					{}
					OleDbDataReader r = orderDB.GetOrderItems(orderID);
            
					rptOrderItems.DataSource = r;
					rptOrderItems.DataBind();
					// DataBind has already read the whole reader, so it can be closed here.
					r.Close();
                
					// Each of these four lines appends one bracketed label, blue when the
					// condition holds and red otherwise; a confirmed, unpaid order starts with a
					// blue confirmed label followed by a red not-paid one.
					orderStatus += (order.IsConfirmed)?"<font color=blue>["+GetResourceString("OrderConfirmed")+"]</font>":"<font color=red>["+GetResourceString("OrderNotConfirmed")+"]</font>";
					orderStatus += (order.PayStatus>0)?"<font color=blue>["+GetResourceString("OrderPayed")+"]</font>":"<font color=red>["+GetResourceString("OrderNotPayed")+"]</font>";
					orderStatus += (order.ShippingStatus>0)?"<font color=blue>["+GetResourceString("OrderShipped")+"]</font>":"<font color=red>["+GetResourceString("OrderNotShipped")+"]</font>";
					orderStatus += (order.IsFinished)?"<font color=blue>["+GetResourceString("OrderFinished")+"]</font>":"<font color=red>["+GetResourceString("OrderNotFinished")+"]</font>";
					// A cancelled order discards all four labels and shows only one uncoloured
					// label.
					if (order.IsCancelled)
						orderStatus = "["+GetResourceString("OrderCancelled")+"]";
				}
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		public string GetItemNames(string orderProductID)
		{
			string str="";
			OrderDB db = new OrderDB();
			OleDbDataReader r = db.GetOrderProductItems(int.Parse(orderProductID));
			if (r.HasRows)
			{
				str="<font color=blue>";
				while(r.Read())
				{
					// Column 4 holds the option name and column 5 its extra charge; a charge of 5
					// adds the add-pay text and 5 in parentheses, while zero adds nothing.
					str += r.GetString(4)+((r.GetDecimal(5)==0)?"":"("+GetResourceString("CheckOut_AddPay")+r.GetDecimal(5).ToString()+" )") + "<br>";
				}
			}
			r.Close();
			return str;
		}
		public string GetMemberName(int memberID)
		{		
			MemberDB memberDB = new MemberDB();
			MemberDetails member = memberDB.GetMemberDetails(memberID);
			return member.Name;
		}
		public string GetShippingName(int shippingID)
		{	
			ShippingDB db = new ShippingDB();
			ShippingDetails shipping = db.GetShippingDetails(shippingID);
			return shipping.Name;
		}
		public string GetPaymentName(int paymentID)
		{	
			PaymentDB db = new PaymentDB();
			PaymentDetails payment = db.GetPaymentDetails(paymentID);
			return payment.Name;
		}
		public string GetIsDiscount(string isDiscount)
		{
			if (isDiscount == "1")
				return GetResourceString("Yes");
			else
				return GetResourceString("No");
		}
		public string GetPay()
		{
			// Amount still owed: a total of 120.50 with 20 paid in advance gives "100.50", since
			// the f format uses the culture's default decimal count.
			decimal i = order.TotalPrice-order.AdvancePayment;
			return string.Format("{0:f}",i);
		}
		

				
	}
}
