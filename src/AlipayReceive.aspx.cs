/*
 * Handles a payment gateway's server-to-server notification. Page_Load cleans each posted field
 * with DelStr, asks the configured notify-query address whether the message id is genuine, then
 * acts on the action field and writes "Y" or "Error" as the whole reply. Any exception is
 * swallowed, so the handler then ends without writing a reply.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	/// AlipayReceive 的摘要说明。
	/// </summary>
	public class AlipayReceive : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			OrderDB orderDB=new OrderDB();
			try
			{
				//取传输过来的加密签名字符串
				string mid= DelStr(Request["msg_id"]);//返回加密签名
				string order_no= DelStr(Request["order_no"]);//返回订单号
				string gross= DelStr(Request["gross"]);//返回支付金额
				string buyer_email= DelStr(Request["buyer_email"]);//返回买方的EMail地址
				string buyer_name= DelStr(Request["buyer_name"]);//返回买方的姓名
				string buyer_address= DelStr(Request["buyer_address"]);//返回买方地址
				string buyer_zipcode= DelStr(Request["buyer_zipcode"]);//返回买方邮政编码
				string buyer_tel= DelStr(Request["buyer_tel"]);//返回买方的固定电话
				string buyer_mobile= DelStr(Request["buyer_mobile"]);//返回买方的手机号码
				string pa_action= DelStr(Request["action"]);
				string pa_date= DelStr(Request["date"]);
				string pa_ac= DelStr(Request["ac"]);
				string XML="N";
				XML="Error";

				//建立请求
				string veryfy_path=System.Configuration.ConfigurationSettings.AppSettings["AlipayNotifyUrl"]??"http://notify.alipay.com/trade/notify_query.do?";
				
				//发送请求
				string veryfy_result ;
				// partner：签约商家的会员ID。签约会员后，由支付宝提供，商家页面获得
				string partner ="填写您的支付宝帐号";

				// The query carries the message id, partner account and order number, which have
				// passed through DelStr, so they contain no "&" to split the query.
				veryfy_path = veryfy_path+"msg_id="+mid+"&email="+partner+"&order_no="+order_no;
				// Resolving against Request.Url lets a relative configured path point at this
				// site, while an absolute address is used as given.
				System.Net.WebResponse Myres= System.Net.WebRequest.Create(new System.Uri(Request.Url,veryfy_path)).GetResponse();
				System.IO.StreamReader MyReader=new System.IO.StreamReader(Myres.GetResponseStream());
				veryfy_result = MyReader.ReadToEnd();
				MyReader.Close();

				if (pa_action == "test")
				{
					XML="Y";
				}
				else if(pa_action=="sendOff")//发货接口
				{
					DataRow[] orders=orderDB.GetOrdersTable(order_no).Select("OrderNo='"+order_no+"'");
					// An empty gross makes decimal.Parse throw, so no reply is written. Decimal
					// equality ignores scale, so a total of 100.00 matches a gross of "100".
					if (veryfy_result=="true" && orders.Length>0 && Convert.ToDecimal(orders[0]["TotalPrice"])==decimal.Parse(gross))//保证验证通过了的，且支付金额与订单总额相符
					{
						//调发货的接口 修改订单
						orderDB.UpdateOrderPayStatus(order_no,2);
						XML="Y";
					}
				}
				else if (pa_action=="checkOut")//货到付款的验证
				{
					// Here the verification result alone decides the reply; no amount is compared.
					if (veryfy_result=="true")//保证验证通过了的
					{
						XML = "Y" ;
						orderDB.UpdateOrderShippingStatus(order_no,2);
					}
				}
				Response.Write(XML);
			}
			catch
			{
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		/// <summary>
		/// Returns "" for null or empty input. "%20" is removed before "%", so "a%20b" becomes
		/// "ab", not "a20b".
		/// </summary>
		public string DelStr(string Str)
		{
			//订单验证没有必要过滤没有空格
			string strTemp="";
			if(Str!=null && Str!="")
			{
				strTemp=Str.Replace(";","");
				strTemp=strTemp.Replace("'","");
				strTemp=strTemp.Replace("&","");
				strTemp=strTemp.Replace(" ","");
				strTemp=strTemp.Replace("　","");
				strTemp=strTemp.Replace("%20","");
				strTemp=strTemp.Replace("--","");
				strTemp=strTemp.Replace("==","");
				strTemp=strTemp.Replace("<","");
				strTemp=strTemp.Replace(">","");
				strTemp=strTemp.Replace("%","");
			}
			return strTemp;
		}
		#region Web 窗体设计器生成的代码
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
