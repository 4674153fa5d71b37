/*
 * Builds a payment request URL for Alipay's payto endpoint, signed with an MD5 digest.
 * GetAliPayUrl joins fixed field names with their raw values, a partner value and the code into
 * one string. GetGBKString then keeps only what GB2312 can encode, and GetMD5String hashes the
 * result; the lowercase hex digest becomes the ac query parameter.
 */
using System;
using System.Data;
using System.Text;
using System.Security.Cryptography;

namespace MeltaRo.Utility
{
	/// <summary>
	/// OnlinePayments 的摘要说明。
	/// </summary>
	public class OnlinePayments
	{
		public OnlinePayments()
		{
		}


		#region alipay
		/// <summary>
		/// 生成请求支付连接
		/// </summary>
		/// <param name="account">支付宝账户email</param>
		/// <param name="code">交易安全校验码</param>
		/// <param name="cmd">支付类型</param>
		/// <param name="subject">商品名称</param>
		/// <param name="body">商品描述</param>
		/// <param name="price">商品总价</param>
		/// <param name="order_no">订单编号</param>
		/// <param name="ordinary_fee">商品价格</param>
		/// <param name="express_fee">运费</param>
		/// <param name="orderID">定单序号</param>
		public string GetAliPayUrl(string account, string code, string cmd, string subject, string body, string order_no, string price, string ordinary_fee, string express_fee,int orderID)
		{
			OrderDB DbOrder=new OrderDB();
			OrderDetails OrderDetail=DbOrder.GetOrderDetails(orderID);
			string ac = null;
			string strUrl = null;
			string seller = null;
			string dobusiness = null;
			dobusiness = "https://www.alipay.com/payto:" + account;
			seller = account;
			// The signed text is each field name followed directly by its value, with no
			// separators, in this fixed order, ending with the code. The same fields then go into
			// the URL, but the code itself never does.
			ac = "cmd" + cmd + "subject" + subject;
			ac = ac + "body" + body;
			ac = ac + "order_no" + order_no;
			ac = ac + "price" + price;
			ac = ac + "ordinary_fee" + ordinary_fee;
			ac = ac + "express_fee" + express_fee;
			ac = ac + "seller" + seller;
			ac += "partner" +"YOUR_ALIPAY_PARTNER_ID";
			ac += code;
			string toac = "";
			toac = GetMD5String(GetGBKString(ac));
			//生成请求支付连接
			strUrl = dobusiness + "?cmd=" + cmd;
			// Only subject and body are URL-encoded, as GB2312 bytes, while the signature above
			// was taken over their unencoded text.
			strUrl = strUrl + "&subject=" + System.Web.HttpUtility.UrlEncode(subject, System.Text.Encoding.GetEncoding("GB2312"));
			strUrl = strUrl + "&body=" + System.Web.HttpUtility.UrlEncode(body,  System.Text.Encoding.GetEncoding("GB2312"));
			strUrl = strUrl + "&order_no=" + order_no;
			strUrl = strUrl + "&price=" + price;
			strUrl = strUrl + "&ordinary_fee=" + ordinary_fee;
			strUrl = strUrl + "&express_fee=" + express_fee;
			strUrl += "&partner=" +"YOUR_ALIPAY_PARTNER_ID";
			strUrl = strUrl + "&ac=" + toac;

			return strUrl;
		}
		#endregion

		#region 字串处理方法
		/// <summary>
		/// 将utf-8并样式字串转成gb2312
		/// </summary>
		/// <param name="utfinfo"></param>
		private string GetGBKString(string utfinfo)
		{
			string strgb2312 = string.Empty;
			System.Text.Encoding utf8, gbk;
			utf8 = System.Text.Encoding.UTF8;
			gbk = System.Text.Encoding.GetEncoding("gb2312");
			byte[] utfBytes, gbkBytes;
			utfBytes = utf8.GetBytes(utfinfo);
			// The round trip through GB2312 bytes replaces characters that GB2312 cannot represent
			// with the encoding's fallback, so the returned string matches the text GetMD5String
			// will hash.
			gbkBytes = System.Text.Encoding.Convert(utf8, gbk, utfBytes);
			char[] gbkChars = new char[gbk.GetCharCount(gbkBytes, 0, gbkBytes.Length)];
			gbk.GetChars(gbkBytes, 0, gbkBytes.Length, gbkChars, 0);
			strgb2312 = new string(gbkChars);
			return strgb2312;
		}

		/// <summary>
		/// MD5 object string -- Sign string
		/// </summary>
		/// <param name="toCryString"></param>
		private string GetMD5String(string toCryString) 
		{
			MD5CryptoServiceProvider crypt=new MD5CryptoServiceProvider();
			// Hashes the GB2312 bytes. BitConverter produces dash-separated uppercase pairs, and
			// removing the dashes and lowercasing gives a 32-character hex digest.
			String str=BitConverter.ToString(crypt.ComputeHash(System.Text.Encoding.GetEncoding("gb2312").GetBytes(toCryString))).Replace("-","").ToLower();
			return str;
		}

		/// <summary>
		/// MD5 加密
		/// </summary>
		/// <param name="toCryString">需要加密的字符串</param>
		/// <param name="encoding">编码格式</param>
		/// <returns>返会加密后的字符串</returns>
		private string GetMD5String(string toCryString, string encoding) 
		{
			MD5CryptoServiceProvider crypt=new MD5CryptoServiceProvider();
			Byte[] s = crypt.ComputeHash(System.Text.Encoding.GetEncoding(encoding).GetBytes(toCryString));
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) 
			{
				// The "x" format drops a leading zero, so PadLeft restores it: byte 10 gives "a",
				// padded to "0a", which keeps two characters per byte.
				sb.Append(s[i].ToString("x").PadLeft(2, '0'));
			}
			return sb.ToString();
		}
		#endregion
	
	}
}
