/*
 * Builds a signed payment redirect URL from the caller's order fields. GetAliPayUrl joins field
 * names and values with no separators in a fixed order and appends code. It passes that text
 * through GB2312 and takes its MD5 as lowercase hex. The same fields, with subject and body
 * URL-encoded in GB2312, form the query string, and the digest is appended as ac.
 */
using System;
using System.Security.Cryptography;
using quatetra;
using System.Data;
using System.Web;
namespace quatetra
{
	public class OnlinePayments
	{
		public OnlinePayments()
		{
		}

		public string GetAliPayUrl(string account,string code,string cmd,string subject,string body,string order_no,string price,string ordinary_fee,string express_fee,int orderID)
		{
			OrderDB o=new OrderDB();
			OrderDetails od=o.GetOrderDetails(orderID);
			string tempUrl=null;
			string ac=null;
			string receiveUrl=null;
			string seller=null;
			string code2=null;
			receiveUrl="https://www.alipay.com/payto:"+account;
			seller=account;
			code2=code;

			// The signed text is name-value pairs with no separators, so cmd with value X starts
			// "cmdX"; seller and the partner value are included, and code comes last.
			tempUrl="cmd"+cmd+"subject"+subject;
			tempUrl=tempUrl+"body"+body;
			tempUrl=tempUrl+"order_no"+order_no;
			tempUrl=tempUrl+"price"+price;
			tempUrl=tempUrl+"ordinary_fee"+ordinary_fee;
			tempUrl=tempUrl+"express_fee"+express_fee;
			tempUrl=tempUrl+"seller"+seller;
			tempUrl+="partner"+"YOUR_PARTNER_ID";
			tempUrl+=code2;
			ac=GetMD5String(GetGBKString(tempUrl));

			// seller appears only in the path, code never appears in the query, and ac is added
			// last.
			receiveUrl=receiveUrl+"?cmd="+cmd;
			receiveUrl=receiveUrl+"&subject="+HttpUtility.UrlEncode(subject,System.Text.Encoding.GetEncoding("GB2312"));
			receiveUrl=receiveUrl+"&body="+HttpUtility.UrlEncode(body,System.Text.Encoding.GetEncoding("GB2312"));
			receiveUrl=receiveUrl+"&order_no="+order_no;
			receiveUrl=receiveUrl+"&price="+price;
			receiveUrl=receiveUrl+"&ordinary_fee="+ordinary_fee;
			receiveUrl=receiveUrl+"&express_fee="+express_fee;
			receiveUrl+="&partner=YOUR_PARTNER_ID";


			receiveUrl=receiveUrl+"&ac="+ac;

			return receiveUrl;
		}
	
		/// <summary>
		/// The text is encoded as UTF-8, converted to GB2312 bytes and decoded back. Characters
		/// with no GB2312 mapping return as the encoding's fallback character, and the rest are
		/// unchanged.
		/// </summary>
		private string GetGBKString(string utfinfo)
		{
			string result=string.Empty;
			System.Text.Encoding utf8=System.Text.Encoding.UTF8;
			System.Text.Encoding gb2312=System.Text.Encoding.GetEncoding("gb2312");
			byte[] utfbytes=utf8.GetBytes(utfinfo);
			byte[] gbkbytes=System.Text.Encoding.Convert(utf8,gb2312,utfbytes);
			char[] gbkchars=new char[gb2312.GetCharCount(gbkbytes,0,gbkbytes.Length)];
			gb2312.GetChars(gbkbytes,0,gbkbytes.Length,gbkchars,0);
			result= new string(gbkchars);
			return result;
		}
		private string GetMD5String(string toCryString)
		{
			MD5CryptoServiceProvider md5CSP= new MD5CryptoServiceProvider();
			// This hashes the GB2312 bytes and returns 32 lowercase hex digits with no dashes.
			byte[] ret= md5CSP.ComputeHash(System.Text.Encoding.GetEncoding("gb2312").GetBytes(toCryString));
			return BitConverter.ToString(ret).Replace("-","").ToLower();
		}
		private string GetMD5String(string toCryString,string encoding)
		{
			//创建MD5实例
			MD5 md5=new MD5CryptoServiceProvider();
			byte[] retval =md5.ComputeHash(System.Text.Encoding.GetEncoding(encoding).GetBytes(toCryString));

			System.Text.StringBuilder builder_checkStr= new System.Text.StringBuilder();
			for(int i=0;i<retval.Length;i++)
				builder_checkStr.Append(retval[i].ToString("x").PadLeft(2,'0'));
			return builder_checkStr.ToString();
		}
	}
}
