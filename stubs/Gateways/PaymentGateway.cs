// Stand-in for the payment gateways' verification services (billing services, not rebuilt): Alipay's notify query
// (http://notify.alipay.com/trade/notify_query.do, called by AlipayReceive) and PayPal's IPN validation
// (https://www.paypal.com/cgi-bin/webscr with cmd=_notify-validate, called by OrderReply). web.config's AlipayNotifyUrl
// and PayPalUrl point those calls here (PaymentGateway.axd). It answers unverified ("false" / "INVALID") unless a local
// call PaymentGateway.axd?verify=X has marked X (an Alipay msg_id or a PayPal txn_id) as verified.
using System.Collections;
using System.Web;

namespace Stubs
{
	public class PaymentGateway : IHttpHandler
	{
		private static readonly Hashtable verified = Hashtable.Synchronized(new Hashtable());

		public bool IsReusable { get { return true; } }

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest request = context.Request;
			context.Response.ContentType = "text/plain";
			if (request.QueryString["verify"] != null && request.IsLocal)
			{
				verified[request.QueryString["verify"]] = true;
				context.Response.Write("OK");
			}
			else if (request.Form["cmd"] == "_notify-validate")
				context.Response.Write(verified.ContainsKey(request.Form["txn_id"] ?? "") ? "VERIFIED" : "INVALID");
			else
				context.Response.Write(verified.ContainsKey(request.QueryString["msg_id"] ?? "") ? "true" : "false");
		}
	}
}
