/*
 * Builds the OLE DB connection string that the data classes open, picking the provider and data
 * source from the DbType appSetting.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;

namespace MeltaRo.Utility
{
    /// <summary>
    /// 数据库连接字符串处理类
    /// </summary>
    public class ConnectionString
    {
        /// <summary>
        /// 获取数据库连接字符串
        /// </summary>
        public static string GetConnectionString()
        {
            string strConnectionString = "";
            // DbType is trimmed and lowercased, so " Access " matches access. A value matching no
            // case returns an empty string, and a missing key throws.
            switch (ConfigurationSettings.AppSettings["DbType"].Trim().ToLower())
            {
                case "sqlserver":
                    strConnectionString = "PROVIDER=SQLOLEDB;" + ConfigurationSettings.AppSettings["SQLConnString"];
                    break;
                case "access":
                    strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["MDBpath"];
                    break;
                case "onlinemall":
                    String domainname = HttpContext.Current.Request.Url.ToString();
                    String domainname1 = domainname.ToLower().Replace("http://", "").Replace("https://", "");
                    String[] temp = domainname1.Split('.');
                    String name = temp[0];
                    if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        break;
                    strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "member/files/" + name + "/db/MeltaRoData.cs";
                    break;
            }
            return strConnectionString;
        }

        /// <summary>
        /// Secondary connection strings with fixed providers that do not depend on DbType.
        /// </summary>
        public static string GetConnectionString1()
        {
            return "PROVIDER=SQLOLEDB;" + ConfigurationSettings.AppSettings["SQLConnString1"];
        }

        public static string GetConnectionString2()
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["MDBpath1"];
        }
	}
}
