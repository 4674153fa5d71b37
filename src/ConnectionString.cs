/*
 * Builds the OLE DB connection string used by the data classes from the DbType app setting.
 * "sqlserver" prefixes SQLConnString with the SQLOLEDB provider, "access" points Jet 4.0 at
 * MDBpath under the application directory, and "onlinemall" picks a per-host Jet file from the
 * first label of the request host once IsHostLabel accepts it. Any other value, or a rejected
 * label, yields an empty string.
 */
#region Using Directives

using System;
using System.Web;
using System.Configuration;
using System.Data;

#endregion

namespace quatetra
{
    /// <summary>
    /// 数据库连接字符串类
    /// </summary>
    public class ConnectionString
    {
        public static string GetConnectionString()
        {
            string connString = "";
            // Matching ignores case and surrounding spaces; a missing DbType key makes Trim throw.
            switch (ConfigurationSettings.AppSettings["DbType"].Trim().ToLower())
            {

                case "sqlserver":
                    connString = "PROVIDER=SQLOLEDB;" + ConfigurationSettings.AppSettings["SQLConnString"];
                    break;
                case "access":
                    connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" +
                    AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["MDBpath"];
                    break;
                case "onlinemall":
                    // Example: host "Store1.x.y" gives "store1", so the file is
                    // member/files/store1/db/MeltaRoData.cs under the base directory.
                    string host = HttpContext.Current.Request.Url.Host.ToLower().Split('.')[0];
                    if (!IsHostLabel(host))
                    {
                        break;
                    }

                    connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "member/files/" + host + "/db/MeltaRoData.cs";
                    break;
                default:
                    break;
            }	
            return connString;
        }

        /// <summary>
        /// Accepts only non-empty labels made of letters, digits, '-' and '_', so the label adds no
        /// dots or path separators to the file path built from it.
        /// </summary>
        private static bool IsHostLabel(string label)
        {
            if (string.IsNullOrEmpty(label))
            {
                return false;
            }
            foreach (char c in label)
            {
                if (!(char.IsLetterOrDigit(c) || c == '-' || c == '_'))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
