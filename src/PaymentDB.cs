/*
 * Manages rows of the Payment table through OLE DB with one fresh connection per call, positional
 * ? parameters for text, numbers concatenated into SQL, and -1 returned when a write fails.
 * Payments carry a Status, which the public listing queries require to be 1, and an InterfaceID,
 * on which the AliPay queries filter with the value 2. Adding a payment derives both its ID and
 * its Sort from Max(PaymentID) + 1. Status is changed only through ChangePaymentStatus, since
 * UpdatePayment leaves Status and Sort alone.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// Field order mirrors the column order read by GetPaymentDetails.
	/// </summary>
	public class PaymentDetails
	{
		public int PaymentID; 
		public string Name; 
		public int InterfaceID; 
		public string UserID;
		public string PrivateKey; 
		public string SupportCoins; 
		public string Description; 
		public int Sort;
		public int Status;
	}

	public class PaymentDB
	{
		#region 属性
		/// <summary>
		/// Reader over all payments in ID order, regardless of status; closing it closes the
		/// connection.
		/// </summary>
		public OleDbDataReader GetPayments()
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT * FROM Payment ORDER BY PaymentID";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();
			return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection); 
		}
		#endregion
		#region 公共方法

		/// <summary>
		/// When no payment matches, defaults are returned (PaymentID 0, strings null) rather than
		/// null; a NULL in any text column makes GetString throw.
		/// </summary>
		public PaymentDetails GetPaymentDetails(int paymentID)
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Name is bracketed as an identifier, the same way the INSERT and UPDATE below write
			// it.
			string strsql = "SELECT PaymentID,[Name],InterfaceID,UserID,PrivateKey,SupportCoins,Description,Sort,Status FROM Payment WHERE	PaymentID = " + paymentID;
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();			
			OleDbDataReader dr = OleDBCmd.ExecuteReader();
			PaymentDetails result = new PaymentDetails();
			if(dr.HasRows)
			{
				dr.Read();
				result.PaymentID = paymentID;
				result.Name  = dr.GetString(1); 
				result.InterfaceID  = dr.GetInt32(2); 
				result.UserID  = dr.GetString(3); 
				result.PrivateKey  = dr.GetString(4); 
				result.SupportCoins  = dr.GetString(5); 
				result.Description  = dr.GetString(6); 
				result.Sort  = dr.GetInt32(7); 
				result.Status  = dr.GetInt32(8);
 			}
			OleDBConn.Close();
			return result;
		}

		/// <summary>
		/// Returns the new PaymentID, or -1 if the insert fails; the ID lookup itself is outside
		/// the try.
		/// </summary>
		public int AddPayment( string name, int interfaceID, string userID, string privateKey, 
			string supportCoins, string description, int status)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDBConn.Open();
		    
			string strsql ="SELECT Max(PaymentID) + 1 FROM Payment";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			string s = OleDBCmd.ExecuteScalar().ToString();
			// An empty table gives DBNull, hence an empty string and ID 1; otherwise the maximum
			// plus one, so 3 gives 4.
			int paymentID = int.Parse((s == ""?"1":s.ToString()));	
			// Each new payment takes its ID as Sort, so in ascending Sort order it lands after the
			// existing ones.
			int sort = paymentID;
			strsql = "INSERT INTO Payment (PaymentID,[Name],InterfaceID,UserID,PrivateKey,SupportCoins,Description,Sort,Status) VALUES (" + 
				paymentID + ",?," + interfaceID + ",?," + 
				"?,?,?," + sort + "," + status + ")";

			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			// These must follow the ? order in the SQL: Name, UserID, PrivateKey, SupportCoins,
			// Description; InterfaceID, Sort and Status are inlined.
			OleDBComm.Parameters.AddWithValue("@Name", name);
			OleDBComm.Parameters.AddWithValue("@UserID", userID);
			OleDBComm.Parameters.AddWithValue("@PrivateKey", privateKey);
			OleDBComm.Parameters.AddWithValue("@SupportCoins", supportCoins);
			OleDBComm.Parameters.AddWithValue("@Description", description);
			try
			{
			  OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				paymentID = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return paymentID;
		}
		/// <summary>
		/// Rewrites the name, interface and text columns; returns rows affected, 0 for an unknown
		/// ID, -1 on error.
		/// </summary>
		public int UpdatePayment( int paymentID, string name, int interfaceID, string userID, string privateKey, 
			string supportCoins, string description)
		{
			// 创建Connection、Command对象

			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());			
			string strsql = "UPDATE Payment SET	[Name] = ?" + 
				",InterfaceID = " + interfaceID + 
				",UserID = ?" + 
				",PrivateKey = ?" + 
				",SupportCoins = ?" + 
				",Description = ? WHERE PaymentID = " + paymentID;
		    
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			OleDBComm.Parameters.AddWithValue("@Name", name);
			OleDBComm.Parameters.AddWithValue("@UserID", userID);
			OleDBComm.Parameters.AddWithValue("@PrivateKey", privateKey);
			OleDBComm.Parameters.AddWithValue("@SupportCoins", supportCoins);
			OleDBComm.Parameters.AddWithValue("@Description", description);
			int n = 0;
			try
			{
				OleDBConn.Open();
				n = OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				n = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return n;
		}
		/// <summary>
		/// Returns rows deleted, 0 if absent, -1 on error.
		/// </summary>
		public int DeletePayment(int paymentID)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "DELETE FROM Payment WHERE PaymentID = " + paymentID;
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			int n = 0;
			try
			{
				OleDBConn.Open();
				n = OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				n = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return n;
		}

		/// <summary>
		/// Any integer is written as Status, but only 1 makes the payment appear in the public and
		/// AliPay queries below.
		/// </summary>
		public int ChangePaymentStatus(int paymentID, int newStatus)
		{
			// 创建Connection、Command对象

			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());			
			string strsql = "UPDATE Payment SET Status = " + newStatus + " WHERE PaymentID = " + paymentID;		    
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			int n = 0;
			try
			{
				OleDBConn.Open();
				n = OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				n = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return n;
		}


		#endregion

		//前台显示
		public OleDbDataReader GetPublicPayments()
		{
			// Reader over payments with Status 1 only, in ID order; the caller closes it to
			// release the connection.
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT * FROM Payment where Status = 1 ORDER BY PaymentID";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();
			return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection); 
		}

        //获取支付宝信息
        public OleDbDataReader GetAliPayPayments()
        {
            // Same as the public list, further limited to InterfaceID 2.
            OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "SELECT * FROM Payment where Status = 1 AND InterfaceID = 2 ORDER BY PaymentID";
            OleDbCommand OleDBCmd = new OleDbCommand(strsql, OleDBConn);
            OleDBConn.Open();
            return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// Returns the lowest PaymentID among enabled InterfaceID 2 payments, or 0 when none exist,
        /// because ExecuteScalar gives null on no rows and result stays 0. Errors while opening or
        /// querying are not caught.
        /// </summary>
        public int GetDefaultAliPayPaymentID()
        {
            OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "SELECT TOP 1 PaymentID FROM Payment where InterfaceID = 2 AND Status = 1 ORDER BY PaymentID";
            OleDbCommand OleDBCmd = new OleDbCommand(strsql, OleDBConn);

            int result = 0;
            OleDBConn.Open();
            object scalar = OleDBCmd.ExecuteScalar();
            if (scalar != null)
                result = int.Parse(scalar.ToString());
            OleDBConn.Close();
            return result;
        }
    }
}
