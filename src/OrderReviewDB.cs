/*
 * Reads and writes rows of the OrderReview table through OLE DB, each method opening its own
 * connection from ConnectionString. The methods that return a reader hand the connection's
 * lifetime to the caller. Writes report failure by returning -1 instead of throwing, while reads
 * either throw or return defaults, depending on the method. New IDs are assigned by reading
 * Max(OrderReviewID) + 1 on the same connection just before the insert. Text fields travel as
 * positional ? parameters, while numeric IDs and types are concatenated into the SQL text. Several
 * queries join to Orders to restrict reviews to one member's orders.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// One OrderReview row; elsewhere in this file Reply is compared with '' to tell answered
	/// reviews from unanswered ones.
	/// </summary>
	public class OrderReviewDetails
	{
		public int OrderReviewID;
		public int OrderID; 
		public string Body;
		public string Reply; 
		public int Type; 
		public DateTime AddTime; 
		public string IP;
	}

	public class OrderReviewDB
	{
		#region 属性
		/// <summary>
		/// Returns an open reader over every review. With CommandBehavior.CloseConnection the
		/// connection is closed only when the caller closes the reader. Rows sort by Reply
		/// ascending, so reviews with an empty reply come before replied ones, newest first within
		/// the same reply.
		/// </summary>
		public OleDbDataReader GetOrderReviews()
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT * FROM OrderReview ORDER BY Reply,AddTime DESC";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();
			return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection); 
		}

		/// <summary>
		/// 取得所有评论记录
		/// </summary>
		/// <returns></returns>
		public DataTable GetOrderReviewsTable()
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT * FROM OrderReview ORDER BY Reply,AddTime DESC";
			// Fill opens and closes a closed connection itself, so no explicit Open is needed
			// here.
			OleDbDataAdapter oleDBAdapter = new OleDbDataAdapter(strsql, OleDBConn);
			DataSet ds = new DataSet();
			oleDBAdapter.Fill(ds, "OrderReviews");
			OleDBConn.Close();
			// The DataSet holds only the table filled above, so index 0 is OrderReviews.
			return ds.Tables[0];
		}

		#endregion
		#region 公共方法

		/// <summary>
		/// When no row matches, the returned object still exists but keeps default values
		/// (OrderReviewID 0, strings null), so callers must check its fields rather than test for
		/// null.
		/// </summary>
		public OrderReviewDetails GetOrderReviewDetails(int orderReviewID)
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT OrderReviewID,OrderID,Body,Reply,Type,AddTime,IP FROM OrderReview WHERE	OrderReviewID = " + orderReviewID;
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();			
			OleDbDataReader dr = OleDBCmd.ExecuteReader();
			OrderReviewDetails result = new OrderReviewDetails();
			if(dr.HasRows)
			{
				dr.Read();
				result.OrderReviewID = orderReviewID;
				// Ordinals follow the explicit column list in the SELECT; GetString and GetInt32
				// throw if a column holds NULL.
				result.OrderID  = dr.GetInt32(1); 
				result.Body  = dr.GetString(2); 
				result.Reply  = dr.GetString(3); 
				result.Type  = dr.GetInt32(4); 
				result.AddTime  = dr.GetDateTime(5); 
				result.IP  = dr.GetString(6); 
			}
			OleDBConn.Close();
			return result;
		}

		/// <summary>
		/// Returns the new review's ID, or -1 when the insert fails; a failure during the ID lookup
		/// is not caught and propagates.
		/// </summary>
		public int AddOrderReview( int orderID, string body, string reply, int type, DateTime addTime, 
			string iP)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDBConn.Open();
		    
			string strsql ="SELECT Max(OrderReviewID) + 1 FROM OrderReview";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			// On an empty table Max returns NULL, which ExecuteScalar gives as DBNull whose text
			// is empty, so the ID starts at 1; with a current maximum of 7 the new ID is 8.
			string s = OleDBCmd.ExecuteScalar().ToString();
			int orderReviewID = int.Parse((s == ""?"1":s.ToString()));	

			strsql = "INSERT INTO OrderReview (OrderReviewID,OrderID,Body,Reply,Type,AddTime,IP) VALUES (" + 
				orderReviewID + "," + orderID + ",?,?," + 
				type + ",?,?)";

			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			// OLE DB binds ? placeholders by position, not by name, so these Add calls must keep
			// the order of the ? marks: Body, Reply, AddTime, IP.
			OleDBComm.Parameters.AddWithValue("@Body", body);
			OleDBComm.Parameters.AddWithValue("@Reply", reply);
			OleDBComm.Parameters.Add("@AddTime", OleDbType.Date).Value = addTime;
			OleDBComm.Parameters.AddWithValue("@IP", iP);
			try
			{
			  OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				orderReviewID = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return orderReviewID;
		}
		/// <summary>
		/// Overwrites every column except the ID and returns the number of rows changed: 0 when no
		/// row has that ID, -1 on any database error.
		/// </summary>
		public int UpdateOrderReview( int orderReviewID, int orderID, string body, string reply, int type, DateTime addTime, 
			string iP)
		{
			// 创建Connection、Command对象

			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());			
			string strsql = "UPDATE OrderReview SET	OrderID = " + orderID + 
				",Body = ?" + 
				",Reply = ?" + 
				",Type = " + type + 
				",AddTime = ?" + 
				",IP = ? WHERE OrderReviewID = " + orderReviewID;
		    
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			OleDBComm.Parameters.AddWithValue("@Body", body);
			OleDBComm.Parameters.AddWithValue("@Reply", reply);
			OleDBComm.Parameters.Add("@AddTime", OleDbType.Date).Value = addTime;
			OleDBComm.Parameters.AddWithValue("@IP", iP);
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
		/// Returns rows deleted, 0 if the ID is absent, or -1 on error.
		/// </summary>
		public int DeleteOrderReview(int orderReviewID)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "DELETE FROM OrderReview WHERE OrderReviewID = " + orderReviewID;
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
		/// Returns a reader over at most five of the member's reviews that have a non-empty reply,
		/// newest first; the caller must close the reader to close the connection.
		/// </summary>
		public OleDbDataReader GetOrderReviewsReply(int memberID)
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT top 5 * FROM OrderReview,Orders where OrderReview.OrderID = Orders.OrderID and Orders.MemberID = " + memberID 
							+ " and OrderReview.Reply <> '' ORDER BY OrderReview.AddTime desc";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();			
			return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection); 
		}

		/// <summary>
		/// memberID is always applied, while type and orderID are added only when non-zero, so 0
		/// means any. For example (5, 0, 12) yields reviews of order 12 belonging to member 5, of
		/// all types.
		/// </summary>
		public DataTable GetOrderReviews(int memberID, int type, int orderID)
		{
			// OID gives Orders.OrderID its own name, since both joined tables have an OrderID
			// column.
			string strsql = "SELECT *,Orders.OrderID as OID FROM OrderReview,Orders where OrderReview.OrderID = Orders.OrderID and Orders.MemberID = " + memberID ;
			if(type!=0)
				strsql = strsql + " and Type =" + type;
			if(orderID != 0)
				strsql = strsql + " and OrderReview.OrderID =" + orderID;
			strsql = strsql + " ORDER BY  OrderReview.AddTime desc";
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter oleDBAdapter = new OleDbDataAdapter(strsql, OleDBConn);
			DataSet ds = new DataSet();
			// Errors are swallowed; if the fill never created the Articles table, the name lookup
			// below returns null, so callers must handle a null table.
			try
			{
				OleDBConn.Open();
				oleDBAdapter.Fill(ds, "Articles");
			}
			catch
			{
			}
			finally
			{
				OleDBConn.Close();
			}
			return ds.Tables["Articles"];
		}

		#endregion

		/// <summary>
		/// Counts reviews whose Reply is exactly empty; any error yields 0, so 0 is returned both
		/// when none are pending and when the query fails.
		/// </summary>
		public int GetOrderReviewsNoReply()
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT Count(*) FROM OrderReview where Reply = ''";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			int result = 0;
			try
			{
				OleDBConn.Open();
				object returnValue;
				returnValue = OleDBCmd.ExecuteScalar();
				result = int.Parse(returnValue.ToString());
			}
			catch
			{
				result = 0;
			}
			finally
			{
				OleDBConn.Close();
			}
			return result;
		}

		//回复评论
		public int UpdateOrderReview(int orderReviewID,  string body, string reply)
		{
			// 创建Connection、Command对象

			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());			
			// Only Body and Reply change, leaving order, type, time and IP as stored; parameters
			// bind in ? order, Body then Reply.
			string strsql = "UPDATE OrderReview SET Body =  ?"
							+ ",Reply =  ?"
							+ " WHERE OrderReviewID = " + orderReviewID;		    
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			OleDBComm.Parameters.AddWithValue("@Body", body);
			OleDBComm.Parameters.AddWithValue("@Reply", reply);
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

    }
}
