/*
 * Reads, writes and aggregates rows of the Review table over OleDb, where one table holds two
 * kinds of entry: rows with ProductID 0 are handled by the Guest methods and rows with a nonzero
 * ProductID by the product review methods. Status 1 marks the rows that the filtered queries
 * return, while the unfiltered lists and the no-reply counts see every status. Each method opens
 * and closes its own connection, except the reader-returning ones, which leave the close to the
 * caller through CommandBehavior.CloseConnection. Numbers, the flag and the date go into the SQL
 * text as literals; strings are bound as positional ? parameters.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace quatetra
{ 
	/// <summary>
	/// Filled by GetReviewDetails; left at defaults (0, null, DateTime.MinValue, false) when the id
	/// has no row.
	/// </summary>
	public class ReviewDetails
	{
		public int ReviewID;	// int
		public int ProductID;	// int
		public string UserName;	// nvarchar(50)
		public string Email;	// nvarchar(50)
		public bool HideEmail;	// bit
		public string Body;	// nvarchar(1073741823)
		public string Reply;	// nvarchar(1073741823)
		public DateTime AddTime;	// datetime
		public string IP;	// nvarchar(15)
		public int MemberID;	// int
		/// <summary>
		/// 1 is the value that the filtered queries below select on.
		/// </summary>
		public int Status;	// int
		public int Score;	// int
	}

	public class ReviewDB
	{
		#region Common Methods

		
		/// <summary>
		/// Every review and guest entry regardless of ProductID or Status; the caller must close
		/// the reader to release the connection.
		/// </summary>
		public OleDbDataReader GetReviews()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Review ORDER BY ReviewID" ,myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}
		
		

		public ReviewDetails GetReviewDetails(int reviewID)
		{
			string sqlString = "SELECT ReviewID,ProductID,UserName,Email,HideEmail,Body,Reply,AddTime,IP,MemberID,Status,Score " +
				"FROM Review WHERE	ReviewID = " + reviewID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myConnection.Open(); 
			OleDbDataReader dr = myCommand.ExecuteReader();
			ReviewDetails rd = new ReviewDetails();
			if( dr.HasRows )
			{
				dr.Read();
				rd.ReviewID = reviewID;
				rd.ProductID = dr.GetInt32(1);
				rd.UserName = dr.GetString(2);
				rd.Email = dr.GetString(3);
				// True only when the stored value's string form is exactly "1".
				rd.HideEmail = ((dr.GetValue(4).ToString()=="1")?true:false);
				rd.Body = dr.GetString(5);
				rd.Reply = dr.GetString(6);
				rd.AddTime = dr.GetDateTime(7);
				rd.IP = dr.GetString(8);
				rd.MemberID = dr.GetInt32(9);
				rd.Status = dr.GetInt32(10);
				rd.Score = dr.GetInt32(11);
			}

			myConnection.Close();
			return rd;
		}

		/// <summary>
		/// The next id is Max(ReviewID)+1, falling back to 1 when the table is empty and Max gives
		/// NULL; returns that id, or -1 if the insert fails.
		/// </summary>
		public int AddReview(int productID, string userName, string email, bool hideEmail, string body, string reply, DateTime addTime, string iP, int memberID, int status, int score)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			OleDbCommand myCommand2 = new OleDbCommand("SELECT Max(ReviewID) + 1 FROM Review",myConnection);
			string Str = myCommand2.ExecuteScalar().ToString();
			int intReviewID = int.Parse((Str=="")?"1":Str.ToString());

			// addTime is written as a quoted literal from DateTime's default ToString, which
			// follows the current culture, so the database must read that format; the five ?
			// placeholders bind by position as UserName, Email, Body, Reply, IP, which the
			// AddWithValue calls below must match.
			OleDbCommand myCommand = new OleDbCommand("INSERT INTO Review (ReviewID,ProductID,UserName,Email,HideEmail,Body,Reply,AddTime,IP,MemberID,Status,Score) " +
				"VALUES (" + intReviewID + "," + productID + ",?,?," + ((hideEmail)?"1":"0") + ",?,?,'" + addTime + "',?," + memberID + "," + status + "," + score + ")" 
				,myConnection);
			myCommand.Parameters.AddWithValue("@UserName", userName);
			myCommand.Parameters.AddWithValue("@Email", email);
			myCommand.Parameters.AddWithValue("@Body", body);
			myCommand.Parameters.AddWithValue("@Reply", reply);
			myCommand.Parameters.AddWithValue("@IP", iP);
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				intReviewID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return intReviewID;
		}

		/// <summary>
		/// Rewrites body, reply and status together; returns rows affected, 0 when the id is
		/// absent, -1 on error.
		/// </summary>
		public int UpdateReview(int reviewID, string body, string reply, int status)
		{
			string sqlString ="UPDATE Review SET Body = ?,Reply = ?,Status = " + status +
				" WHERE ReviewID = " + reviewID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myCommand.Parameters.AddWithValue("@Body", body);
			myCommand.Parameters.AddWithValue("@Reply", reply);
			int ret = 0;

			try
			{
				myConnection.Open(); 
				ret = myCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Changes only Status and leaves body and reply as they are; same return convention.
		/// </summary>
		public int UpdateReview(int reviewID, int status)
		{
			string sqlString ="UPDATE Review SET Status = " + status + " WHERE ReviewID = " + reviewID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			int ret = 0;

			try
			{
				myConnection.Open(); 
				ret = myCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Returns rows deleted, 0 when the id is absent, or -1 on error.
		/// </summary>
		public int DeleteReview(int reviewID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Review WHERE ReviewID = " + reviewID,myConnection);
			int ret = 0;
			try
			{
				myConnection.Open(); 
				ret = myCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Product reviews of every status. Ordering by Reply first puts entries with an empty
		/// reply ahead of replied ones, and AddTime DESC orders only rows that share the same Reply
		/// text, so replied entries sort by their reply text.
		/// </summary>
		public OleDbDataReader GetProductReviews()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Review where ProductID <> 0 ORDER BY Reply,AddTime DESC" ,myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}
		/// <summary>
		/// Status-1 reviews of one product that carry a nonzero score. If the query fails, no table
		/// named "Reviews" is added and the name lookup returns null rather than an empty table.
		/// </summary>
		public DataTable GetProductReviewsHasScore(int productID)
		{
			string SQLString="SELECT * FROM Review WHERE ProductID = "+ productID+" and Status =1 and Score <> 0"+" ORDER BY AddTime DESC";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter(SQLString,myConnection);
			DataSet ds=new DataSet();
			try
			{
				myConnection.Open(); 
				myCommand.Fill(ds,"Reviews");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return ds.Tables["Reviews"]; 
		}

		/// <summary>
		/// Counts product reviews whose Reply is exactly the empty string; NULL replies do not
		/// match = ''. Any failure yields 0.
		/// </summary>
		public int GetProductReviewsNoReply()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT Count(*) FROM Review where ProductID <> 0 and Reply = ''" ,myConnection);
			int recordcount=0;	
			try
			{
				myConnection.Open(); 
				object num=myCommand.ExecuteScalar();
				recordcount=int.Parse(num.ToString());
			}
			catch
			{recordcount=0;}
			finally
			{
				myConnection.Close(); 
			}		
			return recordcount;
		}

		/// <summary>
		/// Status-1 entries with ProductID 0, newest first; the name passed to Fill must match the
		/// name used to read the table back, and a failed query returns null.
		/// </summary>
		public DataTable GetFrontGuest()
		{
			string SQLString="SELECT * FROM Review WHERE ProductID = 0 and Status=1 ORDER BY AddTime DESC";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter(SQLString,myConnection);
			DataSet ds=new DataSet();
			try
			{
				myConnection.Open(); 
				myCommand.Fill(ds,"Articles");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return ds.Tables["Articles"];
		}


		/// <summary>
		/// Every ProductID 0 entry, whatever its status, in the same Reply-then-AddTime order as
		/// GetProductReviews().
		/// </summary>
		public DataTable GetGuest()
		{
			string SQLString="SELECT * FROM Review WHERE ProductID = 0 ORDER BY Reply,AddTime DESC";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter(SQLString,myConnection);
			DataSet ds=new DataSet();
			try
			{
				myConnection.Open(); 
				myCommand.Fill(ds,"Articles");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return ds.Tables["Articles"];
		}

		/// <summary>
		/// Guest-entry counterpart of GetProductReviewsNoReply, with the same empty-string match
		/// and 0 on failure.
		/// </summary>
		public int GetGuestNoReply()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT Count(*) FROM Review WHERE ProductID = 0 and Reply = ''" ,myConnection);
			int recordcount=0;	
			try
			{
				myConnection.Open(); 
				object num=myCommand.ExecuteScalar();
				recordcount=int.Parse(num.ToString());
			}
			catch
			{recordcount=0;}
			finally
			{
				myConnection.Close(); 
			}		
			return recordcount;
		}

		/// <summary>
		/// The newest ten status-1 reviews of one product; the caller closes the reader.
		/// </summary>
		public OleDbDataReader GetTop10ProductReviews(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TOP 10 * FROM Review WHERE ProductID = " + productID + " and Status =1 ORDER BY AddTime DESC" ,myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}
		/// <summary>
		/// Like GetProductReviewsHasScore but keeps reviews whose Score is 0; returns null if the
		/// query fails.
		/// </summary>
		public DataTable GetProductReviews(int productID)
		{
			string SQLString="SELECT * FROM Review WHERE ProductID = "+ productID+" and Status =1 ORDER BY AddTime DESC" ;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand=new OleDbDataAdapter(SQLString,myConnection);
			DataSet ds=new DataSet();
			try
			{
				myConnection.Open(); 
				myCommand.Fill(ds,"Reviews");
			}
			catch
			{}
			finally
			{
				myConnection.Close();
			}
			return ds.Tables["Reviews"]; 
		}

		/// <summary>
		/// When no review matches, SUM returns NULL, its string is empty, int.Parse throws and the
		/// catch returns 0, so 0 covers both "no scores" and errors.
		/// </summary>
		public int GetProductReviewsScore(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT sum(Score) FROM Review WHERE ProductID = " + productID + " and Status =1 and Score <> 0" ,myConnection);
			int recordcount=0;	
			try
			{
				myConnection.Open(); 
				object num=myCommand.ExecuteScalar();
				recordcount=int.Parse(num.ToString());
			}
			catch
			{recordcount=0;}
			finally
			{
				myConnection.Close(); 
			}		
			return recordcount;
		}

		public int GetAVGProductReviewsScore(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand=new OleDbCommand("SELECT avg(Score) FROM Review WHERE ProductID = " + productID + " and Status =1 and Score <> 0" ,myConnection);
			int recordcount=0;	
			try
			{
				myConnection.Open(); 
				object num=myCommand.ExecuteScalar();
				recordcount=(int)Convert.ToDouble(num);
			}
			catch
			{recordcount=0;}
			finally
			{
				myConnection.Close(); 
			}		
			return recordcount;
		}

		/// <summary>
		/// There is no try: Fill opens the closed connection itself and closes it afterwards, and
		/// any error reaches the caller. Tables[0] is the "ProductReviews" table just filled.
		/// </summary>
		public DataTable GetProductReviewsTable()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myDataAdapter = new OleDbDataAdapter("SELECT * FROM Review where ProductID <> 0 ORDER BY Reply,AddTime DESC", myConnection);
			DataSet myDataSet=new DataSet();
			
			myDataAdapter.Fill(myDataSet,"ProductReviews");
			myConnection.Close();
			
			return myDataSet.Tables[0];
		}

		/// <summary>
		/// topNumber is written straight into the TOP clause; rows span both product reviews and
		/// guest entries, status 1 only.
		/// </summary>
		public OleDbDataReader GetDefaultReviews(int topNumber)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TOP " + topNumber.ToString() + " * FROM Review WHERE Status =1 ORDER BY AddTime DESC" ,myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}

		
		#endregion
	}
}
