/*
 * Maps rows of the Currency table to CurrencyDetails and runs that table's queries and edits
 * through OLE DB, opening a connection per call. Reads return a count, an open reader, one mapped
 * row or the default sign. UpdateCurrency and DeleteCurrency return affected row counts or -1 on
 * error, and AddCurrency returns the new ID or -1. IDs are assigned in code as the current maximum
 * plus one, and SetDefaultCurrency clears every IsDefault flag before setting one.
 */
#region Using Directives

using System;
using System.Web;
using System.Data;
using System.Data.OleDb;

#endregion

namespace quatetra
{
    /// <summary>
    /// 货币信息
    /// </summary>
    public class CurrencyDetails
    {
        public int CurrencyID;
        public string Name;
        public string Code;
        public string Sign;
        /// <summary>
        /// Rate is read with GetDecimal; IsDefault mirrors the stored 1/0 flag.
        /// </summary>
        public decimal Rate;
        public bool IsDefault;
    }

    /// <summary>
    /// 货币操作
    /// </summary>
    public class CurrencyDB
    {
        /// <summary>
        /// 得到货币种类数量
        /// </summary>
        /// <returns></returns>
        public int GetCurrentyNum()
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "SELECT COUNT(CurrencyID) FROM [Currency]";
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            myConnection.Open();

            // COUNT always yields one row, so ExecuteScalar is not null here; going through text
            // and int.Parse turns the provider's numeric type into int.
            int intCurrencies = int.Parse(myCommand.ExecuteScalar().ToString());

            myConnection.Close();

            return intCurrencies;
        }

        /// <summary>
        /// 得到货币配置信息
        /// </summary>
        /// <returns></returns>
        public OleDbDataReader GetCurrencies()
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "SELECT * FROM [Currency] ORDER BY CurrencyID";
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            myConnection.Open();

            // CommandBehavior.CloseConnection ties the connection to the reader, so the connection
            // is released only when the caller closes the returned reader.
            return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 根据CurrencyID读取货币配置信息
        /// </summary>
        /// <param name="currencyID">CurrencyID</param>
        /// <returns></returns>
        public CurrencyDetails GetCurrencyDetails(int currencyID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "SELECT CurrencyID,[Name],Code,Sign,Rate,IsDefault FROM [Currency] WHERE\tCurrencyID = " + currencyID;
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            myConnection.Open();

            OleDbDataReader dataReader = myCommand.ExecuteReader();
            CurrencyDetails details = new CurrencyDetails();

            // When no row matches, a default object with CurrencyID 0 and null strings is
            // returned.
            if (dataReader.HasRows)
            {
                dataReader.Read();

                details.CurrencyID = currencyID;
                details.Name = dataReader.GetString(1);
                details.Code = dataReader.GetString(2);
                details.Sign = dataReader.GetString(3);
                details.Rate = dataReader.GetDecimal(4);
                // True only when the stored value's text is "1".
                details.IsDefault = (dataReader.GetValue(5).ToString() == "1") ? true : false;
            }

            myConnection.Close();

            return details;
        }

        /// <summary>
        /// 添加货币
        /// </summary>
        /// <param name="name">货币名称</param>
        /// <param name="code">代码</param>
        /// <param name="sign">币符</param>
        /// <param name="rate">汇率</param>
        /// <param name="isDefault">是否默认</param>
        /// <returns>是否添加成功</returns>
        public int AddCurrency(string name, string code, string sign, decimal rate, bool isDefault)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            myConnection.Open(); 

            //得到最大代号
            OleDbCommand myCommand = new OleDbCommand("SELECT Max(CurrencyID) + 1 FROM [Currency]", myConnection);
            // On an empty table MAX is NULL, ExecuteScalar returns DBNull, whose text is empty, so
            // the first ID is 1; e.g. with IDs 1 and 3 stored the new ID is 4.
            string strMaxID = myCommand.ExecuteScalar().ToString();
            int intCurrencyID = int.Parse((strMaxID == "")? "1" : strMaxID.ToString()); 

            // rate is concatenated through decimal.ToString with the current culture, and the flag
            // is written as 1 or 0.
            string strSQL = "INSERT INTO [Currency] (CurrencyID,[Name],Code,Sign,Rate,IsDefault) VALUES (" + intCurrencyID + ",'" + name.Replace("'", "''") + "','" + code.Replace("'", "''") + "','" + sign.Replace("'", "''") + "'," + rate + "," + ((isDefault) ? "1" : "0") + ")";
            OleDbCommand myCommand2 = new OleDbCommand(strSQL, myConnection); 
            
            try
            {
                myCommand2.ExecuteNonQuery();
            }
            catch
            {
                // Only the insert is guarded: a failure here returns -1 instead of the computed
                // ID, while errors in the MAX query above reach the caller.
                intCurrencyID = -1; 
            }
            finally
            {
                myConnection.Close();
            }

            return intCurrencyID;
        }

        /// <summary>
        /// 修改货币
        /// </summary>
        /// <param name="name">货币名称</param>
        /// <param name="code">代码</param>
        /// <param name="sign">币符</param>
        /// <param name="rate">汇率</param>
        /// <param name="isDefault">是否默认</param>
        /// <returns>是否修改成功</returns>
        public int UpdateCurrency(int currencyID, string name, string code, string sign, decimal rate, bool isDefault)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            string strSQL = "UPDATE [Currency] SET\t[Name] = '" + name.Replace("'", "''") + "',Code = '" + code.Replace("'", "''") + "',Sign = '" + sign.Replace("'", "''") + "',Rate = " + rate + ",IsDefault = " + ((isDefault) ? "1" : "0") + " WHERE CurrencyID = " + currencyID;

            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            // 0 means no row had that ID; -1 means the update threw.
            int intFlag = 0;

            try
            {
                myConnection.Open();
                intFlag = myCommand.ExecuteNonQuery();
            }
            catch
            {
                intFlag = -1;  
            }
            finally
            {
                myConnection.Close();
            }

            return intFlag;
        }

        /// <summary>
        /// 删除货币
        /// </summary>
        /// <param name="currencyID">货币ID</param>
        /// <returns>是否删除成功</returns>
        public int DeleteCurrency(int currencyID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            OleDbCommand myCommand = new OleDbCommand("DELETE FROM [Currency] WHERE CurrencyID = " + currencyID, myConnection);
            // 0 means no row had that ID; -1 means the delete threw.
            int intFlag = 0;

            try
            {
                myConnection.Open();
                intFlag = myCommand.ExecuteNonQuery();
            }
            catch
            {
                intFlag = -1;
            }
            finally
            {
                myConnection.Close();
            }

            return intFlag;
        }

        /// <summary>
        /// 设置默认货币
        /// </summary>
        /// <param name="currencyID">货币ID</param>
        public void SetDefaultCurrency(int currencyID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            // Clearing every flag first leaves at most one default; if currencyID matches no row,
            // no currency is default afterwards.
            OleDbCommand myCommand = new OleDbCommand("UPDATE [Currency] SET IsDefault = 0", myConnection);
            OleDbCommand myCommand2 = new OleDbCommand("UPDATE [Currency] SET IsDefault = 1 WHERE CurrencyID = " + currencyID, myConnection);

            myConnection.Open();
            myCommand.ExecuteNonQuery();
            myCommand2.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// 得到默认货币
        /// </summary>
        /// <returns>默认货币币符</returns>
        public string GetDefaultCurrencySign()
        {
            // When several rows are flagged, the highest CurrencyID wins. With none, ExecuteScalar
            // returns null, ToString throws and the catch returns an empty string.
            string strSQL = "SELECT TOP 1 Sign FROM [Currency] where IsDefault = 1 ORDER BY CurrencyID DESC";
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            
            OleDbCommand myCommand = new OleDbCommand(strSQL, myConnection);
            string strSign = "";

            try
            {
                myConnection.Open();
                object myObject = myCommand.ExecuteScalar();
                strSign = myObject.ToString();
            }
            catch
            {
                strSign = "";
            }
            finally
            {
                myConnection.Close();
            }

            return strSign;
        }
    }
}
