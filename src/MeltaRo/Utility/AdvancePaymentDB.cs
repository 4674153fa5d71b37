/*
 * Reads and writes the AdvancePayment table, which records an amount, a remark and an operator
 * name against a member ID with a timestamp. Besides the per-row methods that mirror the other
 * data classes, it offers listings joined to Member, newest AddTime first. These come either as an
 * open reader the caller must close or as a DataTable filled under the name Orders. Amounts and
 * dates are concatenated into the SQL using their default ToString text, so the written values
 * follow the server's current culture.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// AdvancePaymentDetails 的摘要说明。
	/// </summary>
	
	public class AdvancePaymentDetails 
	{
		public int AdvancePaymentID;
		public int MemberID;
		public decimal AdvancePayment;
		public string Remark;
		public string WorkPeople;
		public DateTime AddTime;
	}
	
	public class AdvancePaymentDB
	{
		public OleDbDataReader GetAdvancePayments()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AdvancePayment ORDER BY AdvancePaymentID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// A miss leaves defaults, including AddTime as DateTime.MinValue. GetString and
		/// GetDateTime throw if Remark, WorkPeople or AddTime is NULL in the row.
		/// </summary>
		public AdvancePaymentDetails GetAdvancePaymentDetails(int advancePaymentID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT AdvancePaymentID,MemberID,AdvancePayment,Remark,WorkPeople,AddTime FROM AdvancePayment WHERE	AdvancePaymentID = " + advancePaymentID,myConnection);
			myConnection.Open();

			OleDbDataReader reader = myCommand.ExecuteReader();
			AdvancePaymentDetails advancePaymentDetails = new AdvancePaymentDetails();
			if(reader.HasRows)
			{
				reader.Read();
				advancePaymentDetails.AdvancePaymentID = advancePaymentID;
				advancePaymentDetails.MemberID = reader.GetInt32(1);
				advancePaymentDetails.AdvancePayment = reader.GetDecimal(2);
				advancePaymentDetails.Remark = reader.GetString(3);
				advancePaymentDetails.WorkPeople = reader.GetString(4);
				advancePaymentDetails.AddTime = reader.GetDateTime(5);
			}
			myConnection.Close();

			return advancePaymentDetails;
		}
		public int AddAdvancePayment(int memberID,decimal advancePayment,string remark,string workPeople,DateTime addTime)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			
			// Same ID allocation as the other Add methods: Max + 1, or 1 for an empty table.
			OleDbCommand myCommand1 = new OleDbCommand("SELECT Max(AdvancePaymentID) + 1 FROM AdvancePayment",myConnection);
			string sMaxID = myCommand1.ExecuteScalar().ToString();
			int maxID = int.Parse(sMaxID == "" ? "1" : sMaxID.ToString());

			// addTime is quoted as text, so the database must parse the date in the culture's
			// format.
			OleDbCommand myCommand = new OleDbCommand("INSERT INTO AdvancePayment (AdvancePaymentID,MemberID,AdvancePayment,Remark,WorkPeople,AddTime) VALUES (" + maxID + ","+ memberID + "," + advancePayment + ",'" + remark.Replace("'","''") + "','"+ workPeople.Replace("'","''") +"','"+ addTime + "')",myConnection);

			try 
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				maxID = -1;
			}
			finally
			{
				myConnection.Close();
			}

			return maxID;
		}
		/// <summary>
		/// Overwrites every column except the ID; returns rows affected, 0 when the ID is absent,
		/// or -1 on error.
		/// </summary>
		public int UpdateAdvancePayment(int advancePaymentID,int memberID,decimal advancePayment,string remark,string workPeople,DateTime addTime)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE AdvancePayment SET	MemberID = " + memberID + ",AdvancePayment = " + advancePayment + ",Remark = '" + remark.Replace("'","''") + "',WorkPeople = '"+ workPeople.Replace("'","''") +"',AddTime = '"+ addTime + "' WHERE AdvancePaymentID = " + advancePaymentID,myConnection);

			int result = 0;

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
		public int DeleteAdvancePayment(int advancePaymentID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM AdvancePayment WHERE AdvancePaymentID = " + advancePaymentID , myConnection);

			int result = 0;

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
		/// Returns all columns of both tables, so MemberID appears twice in the reader.
		/// </summary>
		public OleDbDataReader GetPayments()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID ORDER BY AdvancePayment.AddTime DESC",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Any error in Fill is swallowed; the DataSet then has no Orders table and the method
		/// returns null, so callers must check for null.
		/// </summary>
		public DataTable GetPaymentsTable()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Selects the AdvancePayment columns plus Member.Name only, unlike GetPayments.
			OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT AdvancePayment.*,Member.Name FROM AdvancePayment ,Member WHERE AdvancePayment.MemberID = Member.MemberID ORDER BY AdvancePayment.AddTime DESC",myConnection);
			DataSet ds = new DataSet();

			try 
			{
				myConnection.Open();
				adapter.Fill(ds,"Orders");	
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			
			return ds.Tables["Orders"];
		}



		/// <summary>
		/// Same join restricted to one member; it yields no rows when the member has no payments or
		/// does not exist.
		/// </summary>
		public OleDbDataReader GetPayments(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID AND Member.MemberID = " + memberID + " ORDER BY AdvancePayment.AddTime DESC",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}


		/// <summary>
		/// Per-member form of GetPaymentsTable, with the same null result on error.
		/// </summary>
		public DataTable GetPaymentsTable(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT AdvancePayment.*,Member.Name FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID AND Member.MemberID = " + memberID + " ORDER BY AdvancePayment.AddTime DESC",myConnection);
			DataSet ds = new DataSet();

			try 
			{
				myConnection.Open();
				adapter.Fill(ds,"Orders");	
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			
			return ds.Tables["Orders"];
		}

	}
}
