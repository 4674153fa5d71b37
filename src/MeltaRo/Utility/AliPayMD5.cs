using System.Text;
using System.Security.Cryptography;

namespace MeltaRo.Utility
{
	/// <summary>
	/// MD5 加密方法类
	/// </summary>
	public class AliPayMD5
	{
		public AliPayMD5()
		{

		}

		/// <summary>
		/// 将字节数组转化成十六进制字符串
		/// </summary>
		/// <param name="buff">被转化的字节数组</param>
		/// <returns>已转化的十六进制字符串</returns>
		private static string ByteArrayToHexString(byte[] buff)
		{
			// The output has two characters per byte, so the builder grows past this capacity. A
			// 16-byte MD5 yields 32 lowercase hex characters.
			StringBuilder sb=new StringBuilder(buff.Length);
			for(int i=0;i<buff.Length;i++)
				sb.AppendFormat("{0:x2}",buff[i]);
			return sb.ToString();
		}

		/// <summary>
		///	将字符串做MD5加密处理
		/// </summary>
		/// <param name="key">要处理的字符串</param>
		/// <returns>已做完MD5加密处理的字符串</returns>
		public static string GetMD5(string key)
		{
			MD5 md5Hash = MD5.Create();//为该实现创建 MD5 的实例。
			// The text is hashed as GB2312 bytes, so the same string hashed as UTF-8 gives a
			// different digest.
			byte[] hash = md5Hash.ComputeHash(Encoding.GetEncoding("GB2312").GetBytes(key));//计算key的哈希值

			return ByteArrayToHexString(hash);//转换成十六进制
		}


		/// <summary>
		/// 判断两字符串做MD5编码后的值是否一致
		/// </summary>
		/// <param name="key">要处理的字符串</param>
		/// <param name="md5">参与比较的字符串</param>
		/// <returns>比较结果</returns>
		public static bool  VerifyMD5(string key,string md5)
		{
			// The comparison is case-sensitive and the output is lowercase, so an uppercase hex
			// digest never matches.
			return GetMD5(key)==md5;
		}  
	}
}
