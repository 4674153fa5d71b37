// Stand-in for ChinaBank's CBSecurity library (cn.com.chinabank.CBSecurity.MD5Util, not served):
// the hex MD5 digest the gateway signs with, through System.Security.Cryptography.
using System;
using System.Security.Cryptography;
using System.Text;

namespace cn.com.chinabank.CBSecurity
{
	public class MD5Util
	{
		public static string getMD5(string text)
		{
			byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(text));
			return BitConverter.ToString(hash).Replace("-", "").ToLower();
		}

		public static bool verifyMD5(string text, string md5)
		{
			return md5 != null && string.Compare(getMD5(text), md5, true) == 0;
		}
	}
}
