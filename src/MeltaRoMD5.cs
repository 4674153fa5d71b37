using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace quatetra
{
	/// <summary>
	/// Description of MeltaRoMD5.
	/// </summary>
	public class MeltaRoMD5
	{
		/// <summary>
		/// Holds the cipher that LicxDecrypt, LicxEncrypt or btnKeyGen sets up. EncryptString,
		/// DecryptString and MD5EncryptWithoutKeys read its Key and IV, so one of those setup
		/// methods must run first on this instance.
		/// </summary>
		SymmetricAlgorithm mCSP;
		
		public MeltaRoMD5()
		{
		}
		/// <summary>
		/// MD5加密
		/// </summary>
		/// <param name="txtEncrypt">要加密的字符串</param>
		/// <param name="number">指定是返回16位还是32位的MD5字符串</param>
		public string MD5Encrypt(string txtEncrypt, int number)
		{
			// Encoding.Default follows the machine's code page, so the same text can give a
			// different hash on hosts with other regional settings.
			byte[] result = Encoding.Default.GetBytes(txtEncrypt);
			HashAlgorithm md5 = new MD5CryptoServiceProvider();
			result = md5.ComputeHash(result);
			string result2 = "";
			for (int i = 0; i < result.Length; i++)
			{
				// Each byte becomes two lowercase hex digits, so the 16 hash bytes give 32
				// characters. For example, byte 0x0a becomes "0a".
				result2 += result[i].ToString("x").PadLeft(2, '0');            
			}
			// Any number other than 16 returns all 32 characters. The 16-character form is
			// characters 8 to 23, the middle of the full string.
			if(number == 16)
			{
				//截取16位长的MD5字符串比32位长的MD5字符串少8位
				return result2.Substring(8, 16);
			}
			else
			{
				return result2;
			}
		}
		/// <summary>
		/// 解密字符串
		/// </summary>
		/// <param name="txtOriginal">要转换的字符串</param>
		public string MD5Decrypt2(string txtOriginal)
		{
			//设置KEY
			btnKeyGen();
			//设置IV
			btnIVGen();
			// btnKeyGen creates the cipher and btnIVGen only sets its IV, so they must run in that
			// order before decrypting.
			return DecryptString(txtOriginal);
		}
		/// <summary>
		/// LicxDecrypt and LicxEncrypt set the same key and IV, so text from LicxEncrypt decrypts
		/// with LicxDecrypt.
		/// </summary>
		public string LicxDecrypt(string txtOriginal)
		{
			//创建密钥
			mCSP=this.SetEnc();
			//创建KEY
			byte[] bKey=Convert.FromBase64String("REPLACEKEYA=");
			//设置KEY
			mCSP.Key=bKey;
			//创建IV
			byte[] bIV=Convert.FromBase64String("REPLACEIVAA=");
			//设置IV
			mCSP.IV=bIV;
			return DecryptString(txtOriginal);
		}
		public string LicxEncrypt(string txtOriginal)
		{
			//创建密钥
			mCSP=this.SetEnc();
			//创建KEY
			byte[] bKey=Convert.FromBase64String("REPLACEKEYA=");
			//设置KEY
			mCSP.Key=bKey;
			//创建IV
			byte[] bIV=Convert.FromBase64String("REPLACEIVAA=");
			//设置IV
			mCSP.IV=bIV;
			return EncryptString(txtOriginal);
		}
		
		/// <summary>
		/// 用Key、IV加密
		/// </summary>
		public string MD5EncryptWithoutKeys(string source)
		{
			//创建加密器
			ICryptoTransform ct=mCSP.CreateEncryptor();
			//以UTF-8编码来获得字节数组
			byte[] byt=Encoding.UTF8.GetBytes(source);
			//创建内存流
			MemoryStream ms=new MemoryStream();
			//将内存流与加密器创建一个Stream加密流
			CryptoStream cs=new CryptoStream(ms, ct, CryptoStreamMode.Write);
			//用加密流将源数据加密后写入内存流中
			cs.Write(byt, 0, byt.Length);
			// FlushFinalBlock writes the padded last block. Without it the output would lack its
			// final bytes.
			cs.FlushFinalBlock();
			//关闭加密流
			cs.Close();
			//获得返回值(string)
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>
		/// 生成fook的KEY
		/// </summary>
		private void btnKeyGen()
		{
			//创建密钥
			mCSP=this.SetEnc();
			//创建KEY
			byte[] bKey=Convert.FromBase64String("REPLACEKEYA=");
			//设置KEY
			mCSP.Key=bKey;
		}

		/// <summary>
		/// 生成fook的IV
		/// </summary>
		private void btnIVGen()
		{
			//创建IV
			byte[] bIV=Convert.FromBase64String("REPLACEIVAA=");
			//设置IV
			mCSP.IV=bIV;
		}

		/// <summary>
		/// 加密
		/// </summary>
		/// <param name="Value">明文字符</param>
		/// <returns>密文字符</returns>
		private string EncryptString(string Value)
		{
			//创建加密器
			ICryptoTransform ct=mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);
			//以UTF-8编码来获得字节数组
			byte[] byt=Encoding.UTF8.GetBytes(Value);
			//创建内存流
			MemoryStream ms=new MemoryStream();
			//将内存流与加密器创建一个Stream加密流
			CryptoStream cs=new CryptoStream(ms, ct, CryptoStreamMode.Write);
			//用加密流将源数据加密后写入内存流中
			cs.Write(byt, 0, byt.Length);
			cs.FlushFinalBlock();
			//关闭加密流
			cs.Close();
			//获得返回值(string)
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>
		/// 解密
		/// </summary>
		/// <param name="Value">密文字符</param>
		/// <returns>明文字符</returns>
		private string DecryptString(string Value)
		{
			//创建解密器
			ICryptoTransform ct=mCSP.CreateDecryptor(mCSP.Key, mCSP.IV);
			//获得所有字节
			byte[] byt=Convert.FromBase64String(Value);
			//创建内存流
			MemoryStream ms=new MemoryStream();
			//将内存流与解密器创建一个Stream加密流
			CryptoStream cs=new CryptoStream(ms, ct, CryptoStreamMode.Write);
			//用加密流将源数据加密后写入内存流中
			cs.Write(byt, 0, byt.Length);
			// Decrypting input made with another key or IV, or input that is not whole blocks, can
			// throw CryptographicException here.
			cs.FlushFinalBlock();
			//关闭加密流
			cs.Close();
			//获得返回值(string)
			return Encoding.UTF8.GetString(ms.ToArray());
		}
		
		private SymmetricAlgorithm SetEnc()
		{
			// Every setup method takes a new DES instance from here. Changing the algorithm means
			// the key and IV strings must match its sizes.
			return new DESCryptoServiceProvider();
		}
	}
}
