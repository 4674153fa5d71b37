/*
 * Stores currencies in the Currency table and maps rows to CurrencyDetails, opening one OLE DB
 * connection per call. Rates are written with the invariant culture and flags as 1 or 0.
 * SetDefaultCurrency clears every default flag before setting one, while AddCurrency and
 * UpdateCurrency write the flag as given; GetDefaultCurrencySign reads it back.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Text;
namespace MeltaRo.Utility
{
	/// <summary>
	///每一个货币的情况
	/// </summary>
	public class CurrencyDetails
	{
		public int CurrencyID;
		public string Name;
		public string Code;
		public string Sign;
		public decimal Rate;
		public bool IsDefault;
	}

	/// <summary>
	///货币管理类
	/// </summary>
	public class CurrencyDB
	{
		/// <summary>
		///获取当前的货币总数
		/// </summary>
		public int GetCurrentyNum()
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand orcCommand = new OleDbCommand("SELECT COUNT(CurrencyID) FROM [Currency]", orcConn);
			orcConn.Open();
			int count = int.Parse(orcCommand.ExecuteScalar().ToString());
			orcConn.Close();
			return count;
		}
		/// <summary>
		///获取所有货币
		/// </summary>
		public OleDbDataReader GetCurrencies()
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand orcCommand = new OleDbCommand("SELECT * FROM [Currency] ORDER BY CurrencyID", orcConn);
			orcConn.Open();
			// The connection stays open until the caller closes the returned reader, which
			// CommandBehavior.CloseConnection then uses to close it.
			OleDbDataReader dr=orcCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}
		/// <summary>
		///获取某种货币的详细信息
		/// </summary>
		public CurrencyDetails GetCurrencyDetails(int currencyID)
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			// When the ID has no row, the returned object keeps its defaults: CurrencyID 0, null
			// strings and Rate 0.
			OleDbCommand orcCommand = new OleDbCommand("SELECT CurrencyID,[Name],Code,Sign,Rate,IsDefault FROM [Currency] WHERE	CurrencyID = " + currencyID, orcConn);
			orcConn.Open();
			OleDbDataReader dr=orcCommand.ExecuteReader();
			CurrencyDetails currencyDetails=new CurrencyDetails();
			if(dr.HasRows)
			{
				dr.Read();
				currencyDetails.CurrencyID=currencyID;
				currencyDetails.Name=dr.GetString(1);
				currencyDetails.Code=dr.GetString(2);
				currencyDetails.Sign=dr.GetString(3);
				currencyDetails.Rate=dr.GetDecimal(4);
				// True only when the column's text form is exactly "1".
				currencyDetails.IsDefault=(dr.GetValue(5).ToString()=="1"?true:false);
			}
			orcConn.Close();
			return currencyDetails;
		}
		/// <summary>
		///增加一种货币
		/// </summary>
		public int AddCurrency(string name, string code, string sign, decimal rate, bool isDefault)
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			orcConn.Open();
			// The new ID is one more than the current maximum, so with IDs 1, 2 and 5 it is 6. On
			// an empty table Max is NULL, its text is "", and the ID becomes 1.
			OleDbCommand orcCommand = new OleDbCommand("SELECT Max(CurrencyID) + 1 FROM [Currency]", orcConn);
			string tmp=orcCommand.ExecuteScalar().ToString();
			int currencyID = int.Parse(tmp==""?"1":tmp.ToString());

			// The invariant culture keeps '.' as the decimal separator, so 6.5 is written as 6.5
			// and not 6,5 on a server that uses comma decimals.
			string strSql = "INSERT INTO [Currency] (CurrencyID,[Name],Code,Sign,Rate,IsDefault) VALUES ("
							+ currencyID
							+ ",'" + name.Replace("'","''")
							+ "','" + code.Replace("'","''")
							+ "','" + sign.Replace("'","''")
							+ "'," + rate.ToString(System.Globalization.CultureInfo.InvariantCulture)
							+ "," + (isDefault?"1":"0") + ")";
			OleDbCommand orcCommandx = new OleDbCommand(strSql, orcConn);
			// Returns the new ID, or -1 if the insert fails. A failure in the ID query above is
			// not caught here and reaches the caller.
			try
			{
				orcCommandx.ExecuteNonQuery();
			}
			catch
			{
				currencyID=-1;
			}
			finally
			{
				orcConn.Close();
			}
			return currencyID;
		}
		/// <summary>
		///更新货币详细信息
		/// </summary>
		public int UpdateCurrency(int currencyID, string name, string code, string sign, decimal rate, bool isDefault)
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strSql = "UPDATE [Currency] SET"
							+ "	[Name] = '" + name.Replace("'","''")
							+ "',Code = '" + code.Replace("'","''")
							+ "',Sign = '" + sign.Replace("'","''")
							+ "',Rate = " + rate.ToString(System.Globalization.CultureInfo.InvariantCulture)
							+ ",IsDefault = " + (isDefault?"1":"0")
							+ " WHERE CurrencyID = " + currencyID;
			OleDbCommand orcCommand = new OleDbCommand(strSql, orcConn);
			// Holds the rows affected: 0 when the ID does not exist, or -1 on any exception.
			int result=0;
			try
			{
				orcConn.Open();
				result=orcCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				orcConn.Close();
			}
			return result;
		}
		/// <summary>
		///删除一种货币
		/// </summary>
		public int DeleteCurrency(int currencyID)
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand orcCommand = new OleDbCommand("DELETE FROM [Currency] WHERE CurrencyID = " + currencyID, orcConn);
			int result=0;
			try
			{
				orcConn.Open();
				result=orcCommand.ExecuteNonQuery();
			}
			catch
			{
				result=-1;
			}
			finally
			{
				orcConn.Close();
			}
			return result;
		}
		/// <summary>
		///设置默认的货币
		/// </summary>
		public void SetDefaultCurrency(int currencyID)
		{
			OleDbConnection orcConn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Clears the flag on every row before setting it on one, so an unknown ID leaves no
			// default currency.
			OleDbCommand orcCommand = new OleDbCommand("UPDATE [Currency] SET IsDefault = 0", orcConn);
			OleDbCommand orcCommand2 = new OleDbCommand("UPDATE [Currency] SET IsDefault = 1 WHERE CurrencyID = " + currencyID, orcConn);
			orcConn.Open();
			orcCommand.ExecuteNonQuery();
			orcCommand2.ExecuteNonQuery();
			orcConn.Close();
		}

		/// <summary>
		///得到默认货币符号
		/// </summary>
		public string GetDefaultCurrencySign()
		{
			// If several rows are flagged, the highest CurrencyID wins. With no flagged row,
			// ExecuteScalar returns null, ToString throws, and the catch returns an empty string.
			string strSql ="SELECT TOP 1 Sign FROM [Currency] where IsDefault = 1 ORDER BY CurrencyID DESC";
			OleDbConnection orcConn=new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand orcCommand =new OleDbCommand(strSql,orcConn);
			string Currencysign="";
			try
			{
				orcConn.Open();
				object obj=orcCommand.ExecuteScalar();
				Currencysign=obj.ToString();
			}
			catch {Currencysign="";}
			finally {orcConn.Close();}
			return Currencysign;
		}
	}
}
