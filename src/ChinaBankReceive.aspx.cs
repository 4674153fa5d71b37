/*
 * Handles a payment gateway's return for one order. The order comes from the OrderID query value,
 * and its payment type supplies the private key. The posted fields plus that key are checked
 * against the posted MD5 value, and the posted amount against the order's balance. The resulting
 * status picks the message shown, and a status of 20 also updates an unpaid order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace quatetra {
	/// <summary>
	/// Receive 的摘要说明。
	/// </summary>
	public class ChinaBankReceive : System.Web.UI.Page {
		protected string v_oid;
		protected string v_pstatus;
		protected string v_pstring;
		protected string v_pmode;
		protected string v_md5str;
		protected string v_amount;
		protected string v_moneytype;
		protected string remark1;
		protected string remark2;
		protected string status_msg;
		public OrderDetails order=new OrderDetails();
		
		private void Page_Load(object sender, System.EventArgs e) {
			OrderDB orderDB=new OrderDB();
			int orderID=int.Parse(Request.QueryString["OrderID"]);
			order=orderDB.GetOrderDetails(orderID);
			PaymentDB paymentDB=new PaymentDB();
			PaymentDetails pDetails=paymentDB.GetPaymentDetails(order.PaymentType);

			string key=pDetails.PrivateKey;
			v_oid	 = Request["v_oid"];
			v_pstatus   = Request["v_pstatus"];
			v_pstring   = Request["v_pstring"];
			v_pmode     = Request["v_pmode"];
			v_md5str    = Request["v_md5str"];
			v_amount    = Request["v_amount"];
			v_moneytype = Request["v_moneytype"];
			remark1     = Request["remark1"];
			remark2     = Request["remark2"];

			// The concatenation order must match the sender's signing order; a missing field adds
			// nothing to the string.
			string text=v_oid+v_pstatus+v_amount+v_moneytype+key;//把传递回来的参数拼成字符串
			bool md5verify=cn.com.chinabank.CBSecurity.MD5Util.verifyMD5(text,v_md5str);//介入方式接入支付结果
			int status;
			try {
				status=int.Parse(v_pstatus);
				// The amount must equal the balance formatted with two decimals, e.g. TotalPrice
				// 100.5 minus AdvancePayment 20 gives "80.50".
				if (!md5verify || v_amount!=string.Format("{0:f}",order.TotalPrice-order.AdvancePayment)) {
					status=-1;
				}
			}
			catch {
				// A missing or non-numeric v_pstatus ends up here.
				status=-1;
			}
			// Statuses other than -1, 20 and 30 leave status_msg null.
			switch (status) {
				case -1:
					status_msg="MD5校验码错误！";
					break;
				case 20:
					status_msg="支付成功!";
					// Updating only when PayStatus is 0 means a repeated return does not update
					// the order again.
					if (order.PayStatus==0) {
						string updateText="<font color=red>Modified By 网银在线支付,本次在线交易号:"+v_oid+",完成时间:"+DateTime.Now.ToString()+"</font><br>";
						orderDB.UpdateOrderPayStatus(int.Parse(Request.QueryString["OrderID"]),2,updateText);
					}
					break;
				case 30:
					status_msg="支付失败!";
					break;
			}
		}

		public string GetResourceString(string str) {
			return WebUtils.GetString(str);
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
