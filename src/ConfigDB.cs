#region Using Directives

using System;
using System.Web;
using System.Data;
using System.Configuration;
using System.Data.OleDb;

#endregion

namespace quatetra
{
    /// <summary>
    /// 系统配置数据访问类
    /// </summary>
    public class ConfigDB
    {

        /// <summary>
        /// 更新订单编号规则
        /// </summary>
        /// <param name="configID">配置ID</param>
        /// <param name="numberRule">订单编号规则</param>
        /// <param name="timeFormat">时间格式</param>
        /// <param name="orderNumber">订单起始编号</param>
        public void UpdateOrderNumberRule(int configID, string numberRule, string timeFormat, int orderNumber)
        {
            // Everything from here to the try block runs unguarded, so a null numberRule or
            // timeFormat throws NullReferenceException from Replace before any database work.
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            // Doubling single quotes keeps each value inside the quoted SQL literal it is
            // concatenated into, e.g. a'b becomes a''b.
            numberRule = numberRule.Replace("'", "''");
            timeFormat = timeFormat.Replace("'", "''");

            // The three values are packed into one column as rule|format|number, e.g. rule "ORD",
            // format "yyyyMMdd" and 100 give "ORD|yyyyMMdd|100"; a '|' inside numberRule or
            // timeFormat adds an extra field to the packed value.
            string strSQL = numberRule + "|" + timeFormat + "|" + orderNumber.ToString();
            strSQL = "UPDATE Config SET\tOrderNumberRule = '" + strSQL + "' WHERE ConfigID =" + configID;
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            // Any failure while opening or executing is swallowed and the method returns nothing,
            // so the caller gets no signal that the update did not happen; the finally block still
            // closes the connection.
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
            }
            catch
            {
            }
            finally
            {
                myConnection.Close();
            }
        }

        /// <summary>
        /// 得到当前网站的默认语言
        /// </summary>
        /// <returns></returns>
        public string GetDefaultLanguage()
        {
            // Always reads row 1. A DBNull column gives an empty string, while a missing row makes
            // ExecuteScalar return null so the ToString call throws.
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "SELECT [Language] FROM Config WHERE ConfigID = 1";
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            myConnection.Open();

            string strLanguage = myCommand.ExecuteScalar().ToString();

            myConnection.Close();

            return strLanguage;
        }

        /// <summary>
        /// 得到订单编号规则
        /// </summary>
        /// <param name="configID">配置ID</param>
        /// <returns>订单编号规则</returns>
        public string GetOrderNumberRule(int configID)
        {
            // Returns the packed rule|format|number string written by UpdateOrderNumberRule
            // without splitting it. A missing row makes ExecuteScalar return null and ToString
            // throw.
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "SELECT OrderNumberRule FROM Config WHERE ConfigID = " + configID;
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            myConnection.Open();

            string strNumberRule = myCommand.ExecuteScalar().ToString();

            myConnection.Close();

            return strNumberRule;
        }

        /// <summary>
        /// 得到系统配置ID为1的所有配置信息
        /// </summary>
        /// <returns>系统配置DT</returns>
        public ConfigDetails GetSystemConfig()
        {
            // Equivalent to GetConfigDetails(1) with no caching, so every call queries the
            // database.
            return GetConfigDetails(1);
        }

        /// <summary>
        /// 得到系统配置信息返回到dt对象
        /// </summary>
        /// <returns>系统配置DT</returns>
        public ConfigDetails GetSystemConfig2(string page)
        {
            // This new object is only a placeholder; both branches below replace it.
            ConfigDetails dt = new ConfigDetails();
            // The cache key is "SystemConfig-" plus page, so each page keeps its own copy, e.g.
            // page "index" uses "SystemConfig-index". UpdateConfig removes every key with this
            // prefix.
            if (HttpContext.Current.Cache["SystemConfig-" + page] != null)
            {
                dt = (ConfigDetails)HttpContext.Current.Cache["SystemConfig-" + page];
            }
            else
            {
                dt = GetConfigDetails(1);
                // DateTime.MaxValue as the absolute expiration plus a 30-minute sliding window
                // means an entry lives until 30 minutes pass without a read. Cache.Add does not
                // replace an existing key, so when two requests miss at once the first stored
                // object stays.
                HttpContext.Current.Cache.Add("SystemConfig-" + page, dt, null, DateTime.MaxValue, new TimeSpan(0, 0, 30, 0), System.Web.Caching.CacheItemPriority.High, null);
            }
            return dt;
        }

        /// <summary>
        /// 根据系统配置ID得到信息返回到dt对象
        /// </summary>
        /// <returns>系统配置DT</returns>
        public ConfigDetails GetConfigDetails(int configID)
        {
            // When no row matches, this empty object is returned with only Path set, so a missing
            // row is not signalled by null.
            ConfigDetails details = new ConfigDetails();
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());	
            
            // The column order in this SELECT fixes the ordinals used below; adding or reordering
            // a column means shifting every GetXxx index after it.
            string strSql = "SELECT ConfigID,SiteName,SiteUrl,CompanyName,Linkman,Phone,Mobile,Email,Postalcode,Address,SiteLogo,SiteTitle,MetaDescription,MetaKeywords,Copyright,SmtpServer,SmtpAccount,SmtpPassword,SmtpMailbox,SmtpPort,SmtpValidate,SmtpCode,DateFormat,MarkUnit,ShopStop,ShopStopWords,UseCache,CacheTime,LinkAllowApply,LinkLogoWidth,LinkLogoHeight,UploadType,MaxFileSize,ProductPageSize,BulletinSizeInIndex,NewProductSizeInIndex,HotProductSizeInIndex,CommendProductSizeInIndex,DiscountProductSizeInIndex,[Language],TemplateFolder,StatsToolName,StatsCode,StatsLoginUrl,DefaultHeadAD,StorageAlert,AliPaySettings,Settings FROM Config WHERE\tConfigID =" + configID;
            OleDbCommand myCommand = new OleDbCommand(strSql, myConnection);	
            myConnection.Open();	
            
            OleDbDataReader dataReader = myCommand.ExecuteReader();	
            // Only the first row is read; the ConfigID filter is expected to match at most one.
            if (dataReader.HasRows)
            {
                dataReader.Read();
                // ConfigID is taken from the argument rather than from ordinal 0.
                details.ConfigID = configID;
                // GetString and GetInt32 throw on DBNull or on a column of another type, so every
                // mapped column must be non-null and of the matching type.
                details.SiteName = dataReader.GetString(1);	
                details.SiteUrl = dataReader.GetString(2);	
                details.CompanyName = dataReader.GetString(3);	
                details.Linkman = dataReader.GetString(4);	
                details.Phone = dataReader.GetString(5);	
                details.Mobile = dataReader.GetString(6);	
                details.Email = dataReader.GetString(7);	
                details.Postalcode = dataReader.GetString(8);	
                details.Address = dataReader.GetString(9);	
                details.SiteLogo = dataReader.GetString(10);	
                details.SiteTitle = dataReader.GetString(11);	
                details.MetaDescription = dataReader.GetString(12);	
                details.MetaKeywords = dataReader.GetString(13);
                details.Copyright = dataReader.GetString(14);
                details.SmtpServer = dataReader.GetString(15);
                details.SmtpAccount = dataReader.GetString(16);
                details.SmtpPassword = dataReader.GetString(17);
                details.SmtpMailbox = dataReader.GetString(18);
                details.SmtpPort = dataReader.GetString(19);
                // Flags are compared as text against "1": a stored 1 maps to true, and any other
                // value, including DBNull (whose text is empty), maps to false.
                details.SmtpValidate = (dataReader.GetValue(20).ToString() == "1") ? true : false;	
                details.SmtpCode = dataReader.GetString(21);	
                details.DateFormat = dataReader.GetString(22);	
                details.MarkUnit = dataReader.GetInt32(23);	
                details.ShopStop = (dataReader.GetValue(24).ToString() == "1") ? true : false;	
                details.ShopStopWords = dataReader.GetString(25);	
                details.UseCache = (dataReader.GetValue(26).ToString() == "1") ? true : false;	
                details.CacheTime = dataReader.GetInt32(27);	
                details.LinkAllowApply = (dataReader.GetValue(28).ToString() == "1") ? true : false;	
                details.LinkLogoWidth = dataReader.GetInt32(29);	
                details.LinkLogoHeight = dataReader.GetInt32(30);	
                details.UploadType = dataReader.GetString(31);	
                details.MaxFileSize = dataReader.GetInt32(32);	
                details.ProductPageSize = dataReader.GetInt32(33);	
                details.BulletinSizeInIndex = dataReader.GetInt32(34);	
                details.NewProductSizeInIndex = dataReader.GetInt32(35);	
                details.HotProductSizeInIndex = dataReader.GetInt32(36);	
                details.CommendProductSizeInIndex = dataReader.GetInt32(37);	
                details.DiscountProductSizeInIndex = dataReader.GetInt32(38);	
                details.Language = dataReader.GetString(39);	
                details.TemplateFolder = dataReader.GetString(40);
                details.StatsToolName = dataReader.GetString(41);
                details.StatsCode = dataReader.GetString(42);
                details.StatsLoginUrl = dataReader.GetString(43);
                details.DefaultHeadAD = dataReader.GetString(44);

                details.StorageAlert = dataReader.GetInt32(45);	
                //支付宝参数AliPaySettings=是否开启支付宝|支付宝支付按钮图片

                string aliPaySettings = dataReader.GetString(46);	
                // Example: "1|pay.gif" gives AliPayOpen true and button image "pay.gif"; "pay.gif"
                // alone or "1|a|b" has the wrong part count and turns Alipay off with no image.
                string[] arrAliPaySettings = aliPaySettings.Split('|');
                if(arrAliPaySettings.Length != 2)
                {
                    details.AliPayOpen = false;
                    details.AliPayButtonImage = "";
                }
                else
                {
                    details.AliPayOpen = (arrAliPaySettings[0].ToString() == "1") ? true : false;
                    details.AliPayButtonImage = arrAliPaySettings[1].ToString();
                }

                details.Settings = dataReader.GetString(47);
                
            }

            myConnection.Close();
            // Path comes from the WritePath app setting, not from the database, and is set even
            // when no row was found; a missing key makes ToString throw.
            details.Path = ConfigurationSettings.AppSettings["WritePath"].ToString();
            return details;
        }

        /// <summary>
        /// 更新支付宝配置信息
        /// </summary>
        /// <param name="newSetting">支付宝信息</param>
        /// <returns></returns>
        public int UpdateAliPayConfig(string newSetting)
        {
            // Writes row 1 only. Unlike UpdateConfig, no cache keys are removed here, so copies
            // cached by GetSystemConfig2 keep the old values until they expire.
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());

            // OLE DB binds '?' placeholders by position and ignores the parameter name, so quote
            // doubling is not needed here.
            string strSql = "Update Config Set AliPaySettings = ? WHERE ConfigID = 1";


            OleDbCommand myCommand = new OleDbCommand(strSql,myConnection);	
            // Null is stored as an empty string. GetConfigDetails expects the form open|image,
            // e.g. "1|pay.gif"; any other part count reads back as Alipay off.
            myCommand.Parameters.AddWithValue("@AliPaySettings", (newSetting == null) ? "" : newSetting);
            // The method returns the affected row count, which is 0 when row 1 is missing, or -1
            // on any error.
            int result=0;	
            try
            {
                myConnection.Open();	
                result = myCommand.ExecuteNonQuery();	

            }
            catch
            {
                result = -1;
            }
            finally
            {
                myConnection.Close();	
            }	

            return result;
        }

        /// <summary>
        /// 更新系统配置信息
        /// </summary>
        /// <param name="new parameters"></param>
        /// <returns>更新是否成功</returns>
        public int UpdateConfig(int configID,string siteName,string siteUrl,string companyName,string linkman,string phone,string mobile,
            string email,string postalcode,string address,string siteLogo,string siteTitle,string metaDescription,string metaKeywords,string copyright,
            string smtpServer,string smtpAccount,string smtpPassword,string smtpMailbox,string smtpPort,bool smtpValidate,string smtpCode,
            string dateFormat,int markUnit,bool shopStop,string shopStopWords,bool useCache,int cacheTime,bool linkAllowApply,int linkLogoWidth,int linkLogoHeight,
            string uploadType,int maxFileSize,int productPageSize,int bulletinSizeInIndex,int newProductSizeInIndex,int hotProductSizeInIndex,int commendProductSizeInIndex,int discountProductSizeInIndex,
            string language,string templateFolder,string defaultHeadAD,int storageAlert,string settings)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());	
            
            // Every string column has single quotes doubled before concatenation: these three are
            // escaped up front and the rest inline. A null string argument throws
            // NullReferenceException here or in the statement below, before the try block.
            siteName = siteName.Replace("'","''");	
            siteUrl = siteUrl.Replace("'","''");	
            companyName = companyName.Replace("'","''");	
            
            // Booleans are written as 1 or 0 to match the "1" test in GetConfigDetails, and ints
            // are concatenated as numbers. StatsToolName, StatsCode, StatsLoginUrl and
            // AliPaySettings are not in this statement and keep their stored values.
            string strSql = "UPDATE Config SET\tSiteName = '" + siteName + "',SiteUrl = '" + siteUrl + "',CompanyName = '" + companyName + "',Linkman = '" + linkman.Replace("'","''") + "',Phone = '" + phone.Replace("'","''") + "',Mobile = '" + mobile.Replace("'","''") + "',Email = '" + email.Replace("'","''") + "',Postalcode = '" + postalcode.Replace("'","''") + "',Address = '" + address.Replace("'","''") + "',SiteLogo = '" + siteLogo.Replace("'","''") + "',SiteTitle = '" + siteTitle.Replace("'","''") + "',MetaDescription = '" + metaDescription.Replace("'","''") + "',MetaKeywords = '" + metaKeywords.Replace("'","''") + "',Copyright = '" + copyright.Replace("'","''") + "',SmtpServer = '" + smtpServer.Replace("'","''") + "',SmtpAccount = '" + smtpAccount.Replace("'","''") + "',SmtpPassword = '" + smtpPassword.Replace("'","''") + "',SmtpMailbox = '" + smtpMailbox.Replace("'","''") + "',SmtpPort = '" + smtpPort.Replace("'","''") + "',SmtpValidate = " + ((smtpValidate) ? "1" : "0") + ",SmtpCode = '" + smtpCode.Replace("'","''") + "',DateFormat = '" + dateFormat.Replace("'","''") + "',MarkUnit = " + markUnit + ",ShopStop = " + ((shopStop) ? "1" : "0") + ",ShopStopWords = '" + shopStopWords.Replace("'","''") + "',UseCache = " + ((useCache) ? "1" : "0") + ",CacheTime = " + cacheTime + ",LinkAllowApply = " + ((linkAllowApply) ? "1" : "0") + ",LinkLogoWidth = " + linkLogoWidth + ",LinkLogoHeight = " + linkLogoHeight + ",UploadType = '" + uploadType.Replace("'","''") + "',MaxFileSize = " + maxFileSize + ",ProductPageSize = " + productPageSize + ",BulletinSizeInIndex = " + bulletinSizeInIndex + ",NewProductSizeInIndex = " + newProductSizeInIndex + ",HotProductSizeInIndex = " + hotProductSizeInIndex + ",CommendProductSizeInIndex = " + commendProductSizeInIndex + ",DiscountProductSizeInIndex = " + discountProductSizeInIndex + ",[Language] = '" + language.Replace("'","''") + "',TemplateFolder = '" + templateFolder.Replace("'","''") + "',DefaultHeadAD = '" + defaultHeadAD.Replace("'","''") + "'";
            
            strSql += ",StorageAlert = " + storageAlert + ",Settings = '" + settings.Replace("'","''") + "' WHERE ConfigID =" + configID;
        
            OleDbCommand myCommand = new OleDbCommand(strSql,myConnection);	
            // result is the affected row count, 0 when configID matches nothing, or -1 on any
            // database error.
            int result=0;	

            try
            {
                myConnection.Open();	
                result = myCommand.ExecuteNonQuery();	
            }
            catch
            {
                result = -1;
            }
            finally
            {
                myConnection.Close();	
            }
            // Cache removal runs whether or not the update succeeded. The plain "SystemConfig" key
            // is removed, as well as every "SystemConfig-" key written by GetSystemConfig2.
            HttpContext.Current.Cache.Remove("SystemConfig");
            // Keys are collected first and removed in a second loop, so the cache is not modified
            // while it is being enumerated.
            System.Collections.Generic.List<string> cacheKeys = new System.Collections.Generic.List<string>();
            foreach (System.Collections.DictionaryEntry entry in HttpContext.Current.Cache)
            {
                string cacheKey = entry.Key.ToString();
                if (cacheKey.StartsWith("SystemConfig-"))
                    cacheKeys.Add(cacheKey);
            }
            foreach (string cacheKey in cacheKeys)
            {
                HttpContext.Current.Cache.Remove(cacheKey);
            }
            return result;
        }

        /// <summary>
        /// 更新Cache文件(暂时未用)
        /// </summary>
        /// <param name="filename"></param>
        public void UpdateCacheFile(string filename)
        {
        }

        /// <summary>
        /// 更新商城开关
        /// </summary>
        /// <param name="shopStop">商城开关：true开通，false关闭</param>
        /// <param name="shopStopWords">输入关闭原因</param>
        /// <returns>是否更新成功：1为成功，0为失败</returns>
        public int UpdateShopStop(bool shopStop,string shopStopWords)
        {
            // Writes row 1 only, with the flag stored as 1 or 0. There is no try/catch, so errors
            // reach the caller; otherwise the return is the affected row count, 1 when row 1
            // exists.
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());	

            string strSql = "UPDATE Config SET\tShopStop = "+((shopStop)?"1":"0") + ",ShopStopWords = '"+shopStopWords.Replace("'","''") + "' WHERE ConfigID =1" ;	

                       
            OleDbCommand myCommand = new OleDbCommand(strSql,myConnection);	
            int result=0;	
            myConnection.Open();	
            
            result = myCommand.ExecuteNonQuery();	
            
            myConnection.Close();	

            return result;
        }

        /// <summary>
        /// 更新模板方案
        /// </summary>
        /// <param name="folderName">模板方案FolderName</param>
        public void UpdateConfigTemplate(string folderName)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());	
            // The folder name is bound to the single '?'; null is stored as an empty string. Row 1
            // only, and exceptions reach the caller.
            OleDbCommand myCommand = new OleDbCommand("UPDATE Config SET TemplateFolder = ? WHERE ConfigID=1" ,myConnection);	
            myCommand.Parameters.AddWithValue("@TemplateFolder", (folderName == null) ? "" : folderName);
            
            myConnection.Open();	
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// 更新统计工具方案
        /// </summary>
        /// <param name="statsToolName">统计工具名称</param>
        /// <param name="statsCode">统计工具代码</param>
        /// <param name="statsLoginUrl">统计工具登录URL</param>
        public void UpdateConfig(int configID, string statsToolName, string statsCode, string statsLoginUrl)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());	
            // This overload shares its name with the full UpdateConfig but writes only the three
            // stats columns. configID is concatenated as an int while the strings bind to '?' by
            // position, so the AddWithValue calls must stay in placeholder order.
            OleDbCommand myCommand = new OleDbCommand("UPDATE Config SET StatsToolName = ?,StatsCode=?,StatsLoginUrl=? WHERE ConfigID=" + configID,myConnection);	
            myCommand.Parameters.AddWithValue("@StatsToolName", (statsToolName == null) ? "" : statsToolName);
            myCommand.Parameters.AddWithValue("@StatsCode", (statsCode == null) ? "" : statsCode);
            myCommand.Parameters.AddWithValue("@StatsLoginUrl", (statsLoginUrl == null) ? "" : statsLoginUrl);
            myConnection.Open();	
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// 验证域名是否匹配
        /// </summary>
        /// <param name="url">登录时的URL</param>
        public LicxDetails ValidateLicense(string url)
        {
            MeltaRoMD5 md5 = new MeltaRoMD5();
            ConfigDB cDB = new ConfigDB();
            LicxDetails details = new LicxDetails();
            try
            {
                // Any failure here, such as a missing row leaving Settings null, falls to the
                // outer catch and returns the default result.
                string settings = cDB.GetConfigDetails(1).Settings;
                string[] arrSettings = settings.Split('|');
                // License text lives in slot 2 of Settings, so at least three '|' parts are
                // needed, e.g. "a|b|L".
                if (arrSettings.Length > 2)
                {
                    try
                    {
                        string strLicx = md5.LicxDecrypt(arrSettings[2]);

                        // The decrypted text is read as four ';'-separated fields: domain, expiry
                        // date, user name and an integer product count. Fewer fields or a
                        // non-integer count throw and fall to the inner catch.
                        string[] arrLicx = strLicx.Split(';');

                        details.Domain = arrLicx[0].Trim();
                        details.ExpireDate = arrLicx[1].Trim();
                        details.UserName = arrLicx[2].Trim();
                        details.ProductNum = int.Parse(arrLicx[3].Trim());

                        details.Licensed = false;
                        string strDomain = url.ToLower().Replace("http://", "").Replace("https://", "").Split('/')[0].Split(':')[0];
                        string[] arrDomain = strDomain.Split('.');
                        string strDomainPrefix = "www";
                        for (int i = 1; i < arrDomain.Length; i++)
                        {
                            strDomainPrefix += "." + arrDomain[i].Trim();
                        }

                        // details.Domain is only trimmed, not lowercased, so it matches only when
                        // the licensed domain is stored in lowercase.
                        if ((strDomainPrefix.ToLower() == details.Domain))
                        {
                            details.Licensed = true;
                        }
                    }
                    catch
                    {
                        // Decryption or parsing failed: all fields are reset to the same defaults
                        // as the short-Settings branch, with ProductNum 150.
                        details.Domain = "";
                        details.ExpireDate = "";
                        details.UserName = "";
                        details.ProductNum = 150;
                        details.Licensed = false;
                    }
                }
                else //默认授权
                {
                    details.Domain = "";
                    details.ExpireDate = "";
                    details.UserName = "";
                    details.ProductNum = 150;
                    details.Licensed = false;
                }
            }
            catch
            {
                // Reached when reading the configuration fails; the result is the same default as
                // above.
                details.Domain = "";
                details.ExpireDate = "";
                details.UserName = "";
                details.ProductNum = 150;
                details.Licensed = false;
            }

            return details;
        }

        /// <summary>
        /// 更新授权到数据库
        /// </summary>
        public void UpdateLicense()
        {
            ConfigDB cDB = new ConfigDB();
            // The path is the base directory, then the VirtualDir setting, then "licenses.licx",
            // joined with no separator, so VirtualDir has to end with one (e.g. "shop/") or be
            // empty.
            string licxPath = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "licenses.licx";
            string newLicense = "";
            string newConfig = "";

            // Only the first line of the file is used; if the file is absent, newLicense stays
            // empty and slot 2 is cleared.
            if (System.IO.File.Exists(licxPath))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(licxPath);
                newLicense = sr.ReadLine();
                sr.Close();
            }

            //配置|版权值|授权|扩展...
            string settings = cDB.GetConfigDetails(1).Settings;
            // A null Settings throws here; an empty one splits into a single empty part.
            string[] arrSettings = settings.Split('|');

            // Example: "a|b|c|d" becomes "a|b|L|d|", and the trailing bar is trimmed below.
            if (arrSettings.Length > 2)
            {
                arrSettings[2] = newLicense;

                for (int i = 0; i < arrSettings.Length; i++)
                {
                    newConfig += arrSettings[i] + "|";
                }
            }
            else
            {
                for (int i = 0; i < arrSettings.Length; i++)
                {
                    newConfig += arrSettings[i] + "|";
                }

                // Pads to three slots with the license last: "a" gives "a|", then ii=2 adds "|"
                // and ii=1 adds "L|", giving "a||L|"; "a|b" gives "a|b|L|".
                for (int ii = 3 - arrSettings.Length; ii > 0; ii--)
                {
                    if (ii == 1)
                        newConfig += newLicense + "|";
                    else
                        newConfig += "|";
                }

            }

            // Strips trailing bars, trimming whitespace at each step, so "a||L|" ends as "a||L";
            // with an empty license, empty trailing slots vanish too, e.g. "a|||" ends as "a".
            while (newConfig.Length > 0 && newConfig[newConfig.Length - 1] == '|')
            {
                newConfig = newConfig.Remove(newConfig.Length - 1, 1).Trim();
            }

            //写配置到数据库
            OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
            // Settings is bound by position; exceptions from opening or executing reach the
            // caller.
            OleDbCommand com = new OleDbCommand("UPDATE Config SET Settings = ? WHERE ConfigID=1", conn);
            com.Parameters.AddWithValue("@Settings", newConfig);
            conn.Open();
            com.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// 更新版权信息到数据库
        /// </summary>
        public void UpdateCopyright()
        {
            ConfigDB cDB = new ConfigDB();
            string licxPath = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + "Admin/copyright.licx";
            string settings = cDB.GetConfigDetails(1).Settings;
            string[] arrSettings = settings.Split('|');

            string newLicense = "";
            string newConfig = "";

            if (System.IO.File.Exists(licxPath))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(licxPath);
                newLicense = sr.ReadLine();
                sr.Close();
            }

            // Example: "a|b|c" becomes "a|C|c|", and the trailing bar is trimmed below.
            if (arrSettings.Length > 1)
            {
                arrSettings[1] = newLicense;

                for (int i = 0; i < arrSettings.Length; i++)
                {
                    newConfig += arrSettings[i] + "|";
                }
            }
            else
            {
                for (int i = 0; i < arrSettings.Length; i++)
                {
                    newConfig += arrSettings[i] + "|";
                }

                // Only a single-part Settings gets here, because Split always returns at least one
                // part: 2 - 1 gives one pass, so "a" becomes "a|C|" and then "a|C".
                for (int ii = 2 - arrSettings.Length; ii > 0; ii--)
                {
                    if (ii == 1)
                        newConfig += newLicense + "|";
                    else
                        newConfig += "|";
                }

            }

            while (newConfig.Length > 0 && newConfig[newConfig.Length - 1] == '|')
            {
                newConfig = newConfig.Remove(newConfig.Length - 1, 1).Trim();
            }

            //更新配置
            OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand com = new OleDbCommand("UPDATE Config SET Settings = ? WHERE ConfigID=1", conn);
            com.Parameters.AddWithValue("@Settings", newConfig);
            conn.Open();
            com.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// 得到版权信息
        /// </summary>
        /// <returns>版权信息</returns>
        public string GetCopyright()
        {
            MeltaRoMD5 md5 = new MeltaRoMD5();
            // Default text, returned when Settings has no slot 1 or slot 1 is empty.
            string licenseValue = "Powered By 网络商城系统";

            // Uses the uncached GetSystemConfig, so every call queries the database; a missing row
            // makes Settings null and Split throw.
            string settings = GetSystemConfig().Settings;

            string[] arrSettings = settings.Split('|');
            if (arrSettings.Length > 1)
            {
                if (arrSettings[1] != "")
                {
                    licenseValue = arrSettings[1].ToString();
                    // Slot 1 may hold either encrypted or plain text: if LicxDecrypt throws, the
                    // stored value is returned as it is.
                    try
                    {
                        return md5.LicxDecrypt(licenseValue);
                    }
                    catch
                    {
                        return licenseValue;
                    }
                }
                else return licenseValue;
            }
            else return licenseValue;
        }

        /// <summary>
        /// 更新授权和版权配置信息
        /// </summary>
        public void UpdateSettings()
        {
            ConfigDB cDB = new ConfigDB();
            OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand com = new OleDbCommand("UPDATE Config SET Settings = '1|||' WHERE ConfigID=1", conn);
            conn.Open();
            com.ExecuteNonQuery();
            conn.Close();
        }
    }
}
