using System.Text;
using System.Security.Cryptography;

namespace quatetra
{
	/// <summary>
	/// 支付接口所需的MD5签名
	/// </summary>
	public class AliPayMD5
	{
		public AliPayMD5()
		{
		}

		/// <summary>
		/// 将byte数组转换为表示16进制值的字符串， 如：byte[] reslut = Md5.computeHash("abc"); 
		/// 调用函数后将返回900150983cd24fb0d6963f7d28e17f72
		/// </summary>
		/// <param name="buff">byte[] 需要转换的byte数组</param>
		/// <returns>反回表示16进制值的字符串</returns>
		static private string ByteArrayToHexString(byte[] buff)
		{
			StringBuilder result = new StringBuilder(buff.Length);
			for (int i = 0; i < buff.Length; i++)
				result.AppendFormat("{0:x2}", buff[i]);
			return result.ToString();
		}
		
		/// <summary>
		/// 返回大小写字母和数字的组合形式
		/// </summary>
		/// <param name="key">string 需要被编码成MD5的字符串</param>
		/// <returns>返回大小写字母和数字的组合字符串</returns>
		static public string GetMD5(string key)
		{
			MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
			// The key is encoded as GB2312 before hashing. The same text in another encoding gives
			// a different digest.
			byte[] result2 = md5Hasher.ComputeHash(Encoding.GetEncoding("GB2312").GetBytes(key));
			return ByteArrayToHexString(result2);
		}

		/// <summary>
		/// 验证密钥是否正确
		/// </summary>
		/// <param name="key">string 需要验证的字符串</param>
		/// <param name="md5">string 已知正确的MD5字符串</param>
		/// <returns>如果正确返回true, 若不正确返回false</returns>
		static public bool VerifyMD5(string key, string md5)
		{
			// The comparison is exact, so the expected md5 must be lowercase hex as produced
			// above.
			return (GetMD5(key) == md5) ? true : false;
		}
	}
}
