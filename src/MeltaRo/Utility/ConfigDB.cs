using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Text;
using System.Web.Security;
using System.Web.Caching;
using System.Configuration;

using System.Security.Cryptography;

namespace MeltaRo.Utility
{
	/// <summary>
	///系统配置处理类
	/// </summary>
    public class ConfigDB
	{
		
		/// <summary>
		/// 更新订单号生成规则（对于需要的网站有用）
		/// </summary>
		public void UpdateOrderNumberRule(int configID, string numberRule,string timeFormat, int orderNumber)
		{
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			// Single quotes are doubled so each value stays inside its SQL string literal. The
			// stored text joins the three inputs with pipes, so rule "NO", format "yyyyMMdd" and
			// number 7 become "NO|yyyyMMdd|7".
			numberRule = numberRule.Replace("'","''");
			timeFormat=timeFormat.Replace("'","''");
			string strSql = "UPDATE Config SET"
							+ "	OrderNumberRule = '" + numberRule+"|"+timeFormat+"|"+orderNumber
							+ "' WHERE ConfigID =" + configID;
			OleDbCommand cmdExamples = new OleDbCommand(strSql, connExamples);
			// A failure to open or execute is caught and dropped, so the caller gets no signal
			// either way; finally still closes the connection.
			try
			{
				connExamples.Open();
				cmdExamples.ExecuteNonQuery();
			}
			catch
			{
			}
			finally
			{
				connExamples.Close();
			}
		}
		//获取默认语言
		public string GetDefaultLanguage()
		{
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			// Always reads row 1. ExecuteScalar returns null when that row is missing, and
			// ToString would then throw, so row 1 must exist.
			OleDbCommand cmdExamples = new OleDbCommand("SELECT [Language] FROM Config WHERE ConfigID = 1", connExamples);
			connExamples.Open();
			string result=cmdExamples.ExecuteScalar().ToString();
			connExamples.Close();
			
			return result;
		}
		//读取订单号生成规则
		public string GetOrderNumberRule(int configID)
		{
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns the raw pipe-joined text written by UpdateOrderNumberRule; splitting it is
			// left to the caller. A missing row makes ExecuteScalar return null and ToString
			// throw.
			OleDbCommand cmdExamples = new OleDbCommand("SELECT OrderNumberRule FROM Config WHERE ConfigID = "+ configID, connExamples);
			connExamples.Open();
			string result=cmdExamples.ExecuteScalar().ToString();
			connExamples.Close();
			
			return result;
			
		}
		/// <summary>
		/// 读取系统配置--从缓存中
		/// </summary>
		public ConfigDetails GetSystemConfig()
		{
			ConfigDetails configDetails=new ConfigDetails();
			// The ShopConfig entry has a 30-minute sliding expiration, so each read within 30
			// minutes of the last keeps it alive; DateTime.MaxValue turns off the absolute limit.
			// The cached instance itself is returned, so every request sees the same object.
			// Writes made by methods other than UpdateConfig stay invisible here until the entry
			// expires.
			if(HttpContext.Current.Cache["ShopConfig"]!=null)
				configDetails=(ConfigDetails)HttpContext.Current.Cache["ShopConfig"];
			else
			{
				configDetails=GetConfigDetails(1);
				HttpContext.Current.Cache.Add("ShopConfig",configDetails,null,DateTime.MaxValue,new TimeSpan(0,0,30,0),CacheItemPriority.High,null);
			}
		
			return configDetails;
		}
		/// <summary>
		/// 读取系统配置--从缓存中  2010
        /// 按page分类，为解决在不同的语言页面，切换语言版本，以致造成显示的货币符号在错误的情况，初次加入。
		/// </summary>
		public ConfigDetails GetSystemConfig2(string page)
		{
			ConfigDetails configDetails=new ConfigDetails();
			// Keeps one cache entry per page value, all loaded from row 1 with the same 30-minute
			// sliding expiration; for page "en" the key is "SystemConfig-en". UpdateConfig removes
			// every key with this prefix.
			if (HttpContext.Current.Cache["SystemConfig-"+page] != null)
				configDetails = (ConfigDetails)HttpContext.Current.Cache["SystemConfig-" + page];
			else
			{
				configDetails = GetConfigDetails(1);
				HttpContext.Current.Cache.Add("SystemConfig-" + page, configDetails, null, DateTime.MaxValue, new TimeSpan(0, 0, 30, 0), CacheItemPriority.High, null);
			}
		
			return configDetails;
		}

        /// <summary>
		/// 读取系统配置
		/// </summary>
		public ConfigDetails GetConfigDetails(int configID)
		{
			ConfigDetails configDetails=new ConfigDetails();
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			// The ordinals below follow this SELECT list exactly, so adding or reordering a column
			// means renumbering every reader call after it. GetString and GetInt32 throw on NULL,
			// so each column read this way must hold a value.
			OleDbCommand cmdExamples = new OleDbCommand("SELECT ConfigID,SiteName,SiteUrl,CompanyName,Linkman,Phone,Mobile,Email,Postalcode,Address,SiteLogo,SiteTitle,MetaDescription,MetaKeywords,Copyright,SmtpServer,SmtpAccount,SmtpPassword,SmtpMailbox,SmtpPort,SmtpValidate,SmtpCode,DateFormat,MarkUnit,ShopStop,ShopStopWords,UseCache,CacheTime,LinkAllowApply,LinkLogoWidth,LinkLogoHeight,UploadType,MaxFileSize,ProductPageSize,BulletinSizeInIndex,NewProductSizeInIndex,HotProductSizeInIndex,CommendProductSizeInIndex,DiscountProductSizeInIndex,[Language],TemplateFolder,StatsToolName,StatsCode,StatsLoginUrl,DefaultHeadAD,StorageAlert,AliPaySettings,Settings,html FROM Config WHERE	ConfigID =" + configID, connExamples);
			connExamples.Open();
			OleDbDataReader dr=cmdExamples.ExecuteReader();
			// When no row matches, every field keeps its default value, but Path is still filled
			// in below.
			if(dr.HasRows)
			{
				dr.Read();
				// Ordinal 0 is selected but not read; the ID comes from the argument.
				configDetails.ConfigID=configID;
				configDetails.SiteName=dr.GetString(1);
				configDetails.SiteUrl=dr.GetString(2);
				configDetails.CompanyName=dr.GetString(3);
				configDetails.Linkman=dr.GetString(4);
				configDetails.Phone=dr.GetString(5);
				configDetails.Mobile=dr.GetString(6);
				configDetails.Email=dr.GetString(7);
				configDetails.Postalcode=dr.GetString(8);
				configDetails.Address=dr.GetString(9);
				configDetails.SiteLogo=dr.GetString(10);
				configDetails.SiteTitle=dr.GetString(11);
				configDetails.MetaDescription=dr.GetString(12);
				configDetails.MetaKeywords=dr.GetString(13);
				configDetails.Copyright=dr.GetString(14);
				configDetails.SmtpServer=dr.GetString(15);
				configDetails.SmtpAccount=dr.GetString(16);
				configDetails.SmtpPassword=dr.GetString(17);
				configDetails.SmtpMailbox=dr.GetString(18);
				configDetails.SmtpPort=dr.GetString(19);
				
				// Flag columns are compared as text: only a value whose string form is exactly "1"
				// gives true.
				configDetails.SmtpValidate=(dr.GetValue(20).ToString()=="1"?true:false);
				configDetails.SmtpCode=dr.GetString(21);
				configDetails.DateFormat=dr.GetString(22);
				configDetails.MarkUnit=dr.GetInt32(23);
				
				configDetails.ShopStop=(dr.GetValue(24).ToString()=="1"?true:false);
				configDetails.ShopStopWords=dr.GetString(25);
				
				configDetails.UseCache=(dr.GetValue(26).ToString()=="1"?true:false);
				configDetails.CacheTime=dr.GetInt32(27);
				
				configDetails.LinkAllowApply=(dr.GetValue(28).ToString()=="1"?true:false);
				configDetails.LinkLogoWidth=dr.GetInt32(29);
				configDetails.LinkLogoHeight=dr.GetInt32(30);
				
				configDetails.UploadType=dr.GetString(31);
				configDetails.MaxFileSize=dr.GetInt32(32);
				configDetails.ProductPageSize=dr.GetInt32(33);
				configDetails.BulletinSizeInIndex=dr.GetInt32(34);
				configDetails.NewProductSizeInIndex=dr.GetInt32(35);
				configDetails.HotProductSizeInIndex=dr.GetInt32(36);
				configDetails.CommendProductSizeInIndex=dr.GetInt32(37);
				configDetails.DiscountProductSizeInIndex=dr.GetInt32(38);
				configDetails.Language=dr.GetString(39);
				configDetails.TemplateFolder=dr.GetString(40);
				configDetails.StatsToolName=dr.GetString(41);
				configDetails.StatsCode=dr.GetString(42);
				configDetails.StatsLoginUrl=dr.GetString(43);
				configDetails.DefaultHeadAD=dr.GetString(44);
				configDetails.StorageAlert=dr.GetInt32(45);
				string alipaysetting=dr.GetString(46);
				// AliPaySettings must split into exactly two parts, a flag and a button image.
				// "1|pay.gif" gives AliPayOpen true and image "pay.gif", while "1" or "1|a|b"
				// gives false and an empty image.
				String[] alipaysettings=alipaysetting.Split(new char[] {'|'});
				if(alipaysettings.Length!=2)
				{
					configDetails.AliPayOpen=false;
					configDetails.AliPayButtonImage="";
				}
				else
				{
					configDetails.AliPayOpen=(alipaysettings[0].ToString()=="1"?true:false);
					configDetails.AliPayButtonImage=alipaysettings[1].ToString();
				}
				configDetails.Settings=dr.GetString(47);
				configDetails.html=dr.GetString(48);
			}
			connExamples.Close();
			// WritePath is read on every call, even when no row was found; a missing key makes
			// ToString throw.
			configDetails.Path=System.Configuration.ConfigurationSettings.AppSettings["WritePath"].ToString();
			return configDetails;
		}
		//更新支付宝直接标准接口的设置
		public int UpdateAliPayConfig(String newSetting)
		{
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());

			// OLE DB binds ? placeholders by position, not by the name given below. A null setting
			// is stored as an empty string. Returns the affected row count (0 if row 1 is absent),
			// or -1 when opening or executing throws.
			string strSql = "Update Config Set AliPaySettings = ? WHERE ConfigID = 1";
			OleDbCommand cmdExamples = new OleDbCommand(strSql, connExamples);
			cmdExamples.Parameters.AddWithValue("@AliPaySettings", (object)newSetting ?? "");

			int result=0;
			try
			{
				connExamples.Open();
				result=cmdExamples.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				connExamples.Close();
			}
			
			return result;
		}
		/// <summary>
		///更新系统配置
		/// </summary>
		public int UpdateConfig(int configID, string siteName, string siteUrl, string companyName, string linkman, string phone, string mobile, string email, string postalcode, string address, string siteLogo, string siteTitle, string metaDescription, string metaKeywords, string copyright, string smtpServer, string smtpAccount, string smtpPassword, string smtpMailbox, string smtpPort, bool smtpValidate, string smtpCode, string dateFormat, int markUnit, bool shopStop, string shopStopWords, bool useCache, int cacheTime, bool linkAllowApply, int linkLogoWidth, int linkLogoHeight, string uploadType, int maxFileSize, int productPageSize, int bulletinSizeInIndex, int newProductSizeInIndex, int hotProductSizeInIndex, int commendProductSizeInIndex, int discountProductSizeInIndex, string language, string templateFolder, string defaultHeadAD, int storageAlert, string settings,string html)
		{

			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			// Text values have single quotes doubled before being spliced in, while numbers are
			// appended as-is and booleans as 1 or 0. A null string argument makes its Replace call
			// throw before any connection opens. The stats columns and AliPaySettings are not
			// written here.
			siteName=siteName.Replace("'","''");
			siteUrl=siteUrl.Replace("'","''");
			companyName=companyName.Replace("'","''");
			string strSql = "UPDATE Config SET"
							+ "	SiteName = '" + siteName
							+ "',SiteUrl = '" + siteUrl
							+ "',CompanyName = '" + companyName
							+ "',Linkman = '" + linkman.Replace("'","''")
							+ "',Phone = '" + phone.Replace("'","''")
							+ "',Mobile = '" + mobile.Replace("'","''")
							+ "',Email = '" + email.Replace("'","''")
							+ "',Postalcode = '" + postalcode.Replace("'","''")
							+ "',Address = '" + address.Replace("'","''")
							+ "',SiteLogo = '" + siteLogo.Replace("'","''")
							+ "',SiteTitle = '" + siteTitle.Replace("'","''")
							+ "',MetaDescription = '" + metaDescription.Replace("'","''")
							+ "',MetaKeywords = '" + metaKeywords.Replace("'","''")
							+ "',Copyright = '" + copyright.Replace("'","''")
							+ "',SmtpServer = '" + smtpServer.Replace("'","''")
							+ "',SmtpAccount = '" + smtpAccount.Replace("'","''")
							+ "',SmtpPassword = '" + smtpPassword.Replace("'","''")
							+ "',SmtpMailbox = '" + smtpMailbox.Replace("'","''")
							+ "',SmtpPort = '" + smtpPort.Replace("'","''")
							+ "',SmtpValidate = " + (smtpValidate?"1":"0")
							+ ",SmtpCode = '" + smtpCode.Replace("'","''")
							+ "',DateFormat = '" + dateFormat.Replace("'","''")
							+ "',MarkUnit = " + markUnit
							+ ",ShopStop = " + (shopStop?"1":"0")
							+ ",ShopStopWords = '" + shopStopWords.Replace("'","''")
							+ "',UseCache = " + (useCache?"1":"0")
							+ ",CacheTime = " + cacheTime
							+ ",LinkAllowApply = " + (linkAllowApply?"1":"0")
							+ ",LinkLogoWidth = " + linkLogoWidth
							+ ",LinkLogoHeight = " + linkLogoHeight
							+ ",UploadType = '" + uploadType.Replace("'","''")
							+ "',MaxFileSize = " + maxFileSize
							+ ",ProductPageSize = " + productPageSize
							+ ",BulletinSizeInIndex = " + bulletinSizeInIndex
							+ ",NewProductSizeInIndex = " + newProductSizeInIndex
							+ ",HotProductSizeInIndex = " + hotProductSizeInIndex
							+ ",CommendProductSizeInIndex = " + commendProductSizeInIndex
							+ ",DiscountProductSizeInIndex = " + discountProductSizeInIndex
							+ ",[Language] = '" + language.Replace("'","''")
							+ "',TemplateFolder = '" + templateFolder.Replace("'","''")
							+ "',DefaultHeadAD = '" + defaultHeadAD.Replace("'","''")
                            +"',StorageAlert = "+storageAlert+",Settings = '"+settings.Replace("'","''")
							+"',html='"+html.Replace("'","''")
							+"' WHERE ConfigID =" + configID;
			OleDbCommand cmdExamples = new OleDbCommand(strSql, connExamples);

			int result=0;
			try
			{
				connExamples.Open();
				result=cmdExamples.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				connExamples.Close();
			}

			// This runs after the finally block whether or not the update succeeded, so the next
			// GetSystemConfig or GetSystemConfig2 call reloads from the database.
			HttpContext.Current.Cache.Remove("ShopConfig");
			System.Collections.Generic.List<string> cacheKeys = new System.Collections.Generic.List<string>();
			// Keys are gathered first and removed in a second loop, so the cache is not changed
			// while it is being enumerated.
			foreach (System.Collections.DictionaryEntry entry in HttpContext.Current.Cache)
				if (entry.Key.ToString().StartsWith("SystemConfig-"))
					cacheKeys.Add(entry.Key.ToString());
			foreach (string cacheKey in cacheKeys)
				HttpContext.Current.Cache.Remove(cacheKey);
			return result;
		}
		/// <summary>
		///更新缓存文件
		/// </summary>
		public void UpdateCacheFile(string filename)
		{

		}
		
		/// <summary>
		///更新系统配置(暂停使用)
		/// </summary>
		public int UpdateShopStop(bool shopStop,string shopStopWords)
		{
			// 创建Connection和Command对象
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
			
			// Always targets row 1. There is no try block, so a database error reaches the caller.
			string strSql = "UPDATE Config SET"
							+ "	ShopStop = " + (shopStop?"1":"0")
							+ ",ShopStopWords = '" + shopStopWords.Replace("'","''")
							+ "' WHERE ConfigID =1";
			OleDbCommand cmdExamples = new OleDbCommand(strSql, connExamples);
			int result=0;
			connExamples.Open();
			result=cmdExamples.ExecuteNonQuery();
			connExamples.Close();
			return result;
		}
		
		/// <summary>
		///更新当前应用模板
		/// </summary>
		public void UpdateConfigTemplate(string folderName)
		{
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());

			// A null folder name becomes an empty string. The ShopConfig cache entry is left in
			// place, so GetSystemConfig keeps the old folder until that entry expires or
			// UpdateConfig clears it.
			OleDbCommand cmdExamples = new OleDbCommand("UPDATE Config SET TemplateFolder = ? WHERE ConfigID=1", connExamples);
			cmdExamples.Parameters.AddWithValue("@TemplateFolder", (object)folderName ?? "");
			connExamples.Open();
			cmdExamples.ExecuteNonQuery();
			connExamples.Close();
		}

		public void UpdateConfig(int configID, string statsToolName, string statsCode, string statsLoginUrl)
		{
			OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());

			OleDbCommand cmdExamples = new OleDbCommand("UPDATE Config SET StatsToolName = ?" +
				",StatsCode=?,StatsLoginUrl=? WHERE ConfigID=" + configID, connExamples);
			// Parameters must be added in the same order as the ? marks, because OLE DB matches
			// them by position.
			cmdExamples.Parameters.AddWithValue("@StatsToolName", (object)statsToolName ?? "");
			cmdExamples.Parameters.AddWithValue("@StatsCode", (object)statsCode ?? "");
			cmdExamples.Parameters.AddWithValue("@StatsLoginUrl", (object)statsLoginUrl ?? "");
			connExamples.Open();
			cmdExamples.ExecuteNonQuery();
			connExamples.Close();
		}
       
        #region 授权验证
        /// <summary>
        /// Reads Settings from row 1 without the cache, passes its third pipe field to
        /// md5.LicxDecrypt, and splits the result on ';' into domain, expiry date, user name and
        /// product number. The result is licensed when the normalized request host equals the
        /// stored domain, or when the current time is before the expiry date. A missing field, or a
        /// date or number that will not parse, falls back to an unlicensed record with ProductNum
        /// 150.
        /// </summary>
        public LicxDetails ValidateLicense(string url)
        {
            MeltaRoMD5 md5 = new MeltaRoMD5();
            ConfigDB CDB=new ConfigDB();
            LicxDetails licx = new LicxDetails();
            string sett = CDB.GetConfigDetails(1).Settings;
            string[] ss = sett.Split('|');

            if (ss.Length > 2)
            {
                try
                {
                    string s = md5.LicxDecrypt(ss[2]);
                    string[] s1 = s.Split(';');
                    licx.Domain = s1[0].Trim();
                    licx.ExpireDate = s1[1].Trim();
                    licx.UserName = s1[2].Trim();
                    licx.ProductNum = int.Parse(s1[3].Trim());
                    licx.Licensed = false;
                    string url1 = url.ToLower().Replace("http://", "").Replace("https://", "");
                    string[] s2 = url1.Split('/');
                    string url2 = s2[0].Split(':')[0];
                    string[] s3 = url2.Split('.');
                    string url3 = "www";
                    for (int i = 1; i < s3.Length; i++)
                        url3 = url3 + "." + s3[i].Trim();
                    // The URL side is lowercased, but licx.Domain is only trimmed, so the
                    // comparison is case-sensitive against the stored text. Because of ||, the
                    // expiry date is parsed only when the domain does not match; if that parse
                    // throws, the catch resets the whole record.
                    if (url3.ToLower() == licx.Domain || DateTime.Now < DateTime.Parse(licx.ExpireDate))
                        licx.Licensed = true;
                }
                catch
                {
                    licx.Domain = "";
                    licx.ExpireDate = "";
                    licx.UserName = "";
                    licx.ProductNum = 150;
                    licx.Licensed = false;
                }
            }
            else
            {
                licx.Domain = "";
                licx.ExpireDate = "";
                licx.UserName = "";
                licx.ProductNum = 150;
                licx.Licensed = false;
            }
            return licx;
        }

        /// <summary>
        /// 更新授权
        /// </summary>
        public void UpdateLicense()
        {
            ConfigDB CDB = new ConfigDB();
            // VirtualDir is appended directly to the base directory, so a non-empty value must end
            // with a path separator for the file name to land inside it.
            string path = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "licenses.licx";
            string key="";
            string sett="";
            // If the file is absent, the key stays empty and the license field is cleared. An
            // empty file gives a null line, which also concatenates as empty.
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                key = sr.ReadLine();
            }
            string sett1 = CDB.GetConfigDetails(1).Settings;
            // Settings must already have at least three fields, or assigning index 2 throws;
            // UpdateSettings writes five.
            string[] ss = sett1.Split('|');
            ss[2] = key;
            // Rejoins the fields with a pipe after each, then strips trailing pipes, with Trim
            // also removing whitespace. Example: "1|c|old||" with key "k" becomes "1|c|k|||" and
            // then "1|c|k", so trailing empty fields are dropped.
            for (int i = 0; i < ss.Length; i++)
                sett = sett + ss[i] + "|";
            for (; sett[sett.Length - 1] == '|'; sett = sett.Remove(sett.Length - 1, 1).Trim()) ;

            // Settings is written without touching the cache, so GetCopyright and other cached
            // readers see the old value until ShopConfig expires.
            OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand cmdExamples = new OleDbCommand("UPDATE Config SET Settings = ? WHERE ConfigID=1", connExamples);
            cmdExamples.Parameters.AddWithValue("@Settings", sett);
            connExamples.Open();
            cmdExamples.ExecuteNonQuery();
            connExamples.Close();
        }

        /// <summary>
        /// 更新版权
        /// </summary>
        public void UpdateCopyright()
        {
            ConfigDB CDB = new ConfigDB();
            string path = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "Admin/copyright.licx";
            string sett1 = CDB.GetConfigDetails(1).Settings;
            string[] ttt1 = sett1.Split('|');
            string ttt2="", tttt="";
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                ttt2 = sr.ReadLine();
            }
            ttt1[1] = ttt2;
            for (int i = 0; i < ttt1.Length; i++)
                tttt = tttt + ttt1[i] + "|";
            for (; tttt[tttt.Length - 1] == '|'; tttt = tttt.Remove(tttt.Length - 1, 1).Trim()) ;

            OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand cmdExamples = new OleDbCommand("UPDATE Config SET Settings = ? WHERE ConfigID=1", connExamples);
            cmdExamples.Parameters.AddWithValue("@Settings", tttt);
            connExamples.Open();
            cmdExamples.ExecuteNonQuery();
            connExamples.Close();
   
        }

        /// <summary>
        /// Reads Settings through GetSystemConfig, so it reflects the cached row. When field 1
        /// exists and is not blank, it is passed to md5.LicxDecrypt, and if decryption throws the
        /// field text is returned unchanged. Otherwise the built-in default text is returned.
        /// </summary>
        public string GetCopyright()
        {
            MeltaRoMD5 md5 = new MeltaRoMD5();
            string copyright = "Powered By 网络商城系统";
            string ss = GetSystemConfig().Settings;
            string[] sett = ss.Split('|');
            if (sett.Length > 1)
                if (sett[1].Trim() != "")
                {
                    copyright = sett[1].ToString();
                    try
                    {
                        return md5.LicxDecrypt(copyright);
                    }
                    catch
                    {
                        return copyright;
                    }
                }
                else
                    return copyright;
            else
                return copyright;
        }
        /// <summary>
        /// 重置Settings
        /// </summary>
        public void UpdateSettings()
        {
            ConfigDB CDB = new ConfigDB();   
            OleDbConnection connExamples = new OleDbConnection(ConnectionString.GetConnectionString());
            // Resets Settings to five pipe-separated fields, the first "1" and the rest empty, so
            // UpdateCopyright and UpdateLicense can assign indexes 1 and 2. The cache is left
            // untouched.
            OleDbCommand cmdExamples = new OleDbCommand("UPDATE Config SET Settings = '1||||' WHERE ConfigID=1", connExamples);
            connExamples.Open();
            cmdExamples.ExecuteNonQuery();
            connExamples.Close();

        }

        public string GetCopyRight()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "Admin/copyright.licx";
            string copy = "";
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                copy = sr.ReadLine();
            }
            return copy;
        }

        public string GetLicense()
        {
            // Does the same for licenses.licx, the file UpdateLicense copies into Settings.
            string path = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "licenses.licx";
            string copy = "";
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path);
                copy = sr.ReadLine();               
            }
            return copy;
        }
        #endregion

        public ConfigDB()
        {
        }
        
	}
}
