/*
 * Reads and writes the Admin table, which links a member ID to a Flag value and a Power string,
 * using AdminDetails as the row record. Reader methods hand the open connection to the returned
 * reader, which the caller must close. Lookups return an object left at defaults when no row
 * matches. AddAdmin assigns Max(AdminID) + 1 itself and returns -1 on failure, and the update and
 * delete methods return rows affected or -1. GetAdminCount counts the admin rows for one member.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// AdminDetails 的摘要说明。
	/// </summary>
	
	public class AdminDetails 
	{
		public int AdminID;
		public int Flag;
		/// <summary>
		/// Free text written with single quotes doubled; its format is not interpreted here.
		/// </summary>
		public string Power;
		public int MemberID;
	}
	
	public class AdminDB
	{
		public OleDbDataReader GetAdmins()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Admin ORDER BY AdminID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Filters on Flag = 1 only; rows with any other Flag are left out.
		/// </summary>
		public OleDbDataReader GetNormalAdmins()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Admin WHERE Flag = 1 ORDER BY AdminID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// There is no ORDER BY, so if several rows share the member ID, only the first one the
		/// provider returns is used; GetAdminCount shows how many exist. A miss leaves AdminID at
		/// 0.
		/// </summary>
		public AdminDetails GetAdminDetailsFromMemberID(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT AdminID,Flag,Power,MemberID FROM Admin WHERE	MemberID = " + memberID,myConnection);
			myConnection.Open();

			OleDbDataReader reader = myCommand.ExecuteReader();
			AdminDetails adminDetails = new AdminDetails();
			if(reader.HasRows)
			{
				reader.Read();
				
				adminDetails.AdminID = reader.GetInt32(0);
				adminDetails.Flag = reader.GetInt32(1);
				// GetString throws if Power is NULL in the table.
				adminDetails.Power = reader.GetString(2);
				adminDetails.MemberID = memberID;
			}
			myConnection.Close();

			return adminDetails;
		}
		public AdminDetails GetAdminDetails(int adminID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT AdminID,Flag,Power,MemberID FROM Admin WHERE	AdminID = " + adminID,myConnection);
			myConnection.Open();

			OleDbDataReader reader = myCommand.ExecuteReader();
			AdminDetails adminDetails = new AdminDetails();
			if(reader.HasRows)
			{
				reader.Read();
				adminDetails.AdminID = adminID;
				adminDetails.Flag = reader.GetInt32(1);
				adminDetails.Power = reader.GetString(2);
				adminDetails.MemberID = reader.GetInt32(3);
			}
			myConnection.Close();

			return adminDetails;
		}
		public int AddAdmin(int flag,string power,int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			
			// An empty table gives NULL, read as empty text, so the first admin gets ID 1.
			OleDbCommand myCommand1 = new OleDbCommand("SELECT Max(AdminID) + 1 FROM Admin",myConnection);
			string sMaxID = myCommand1.ExecuteScalar().ToString();
			int maxID = int.Parse(sMaxID == "" ? "1" : sMaxID.ToString());

			OleDbCommand myCommand2 = new OleDbCommand("INSERT INTO Admin (AdminID,Flag,Power,MemberID) VALUES (" + maxID + ","+ flag + ",'" + power.Replace("'","''") + "'," + memberID + ")",myConnection);

			try 
			{
				myCommand2.ExecuteNonQuery();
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
		/// Changes only Power; Flag and MemberID stay as stored.
		/// </summary>
		public int UpdateAdminPower(int adminID,string power)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Admin SET	Power = '" + power.Replace("'","''") + "' WHERE AdminID = " + adminID,myConnection);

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
		public int UpdateAdmin(int adminID,int flag,string power,int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Admin SET	Flag = " + flag + ",Power = '" + power.Replace("'","''") + "',MemberID = " + memberID + " WHERE AdminID = " + adminID,myConnection);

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
		public int DeleteAdmin(int adminID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Admin WHERE AdminID = " + adminID , myConnection);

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
		/// Returns 0 both when the member has no admin row and when the counting query inside the
		/// try fails.
		/// </summary>
		public int GetAdminCount(int memberID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM Admin WHERE MemberID = "+ memberID,myConnection);

			myConnection.Open();
			// Runs the same COUNT once outside the try and discards its result; an exception here
			// is not caught and reaches the caller.
			myCommand.ExecuteNonQuery();
			myConnection.Close();
			int result = 0;

			try 
			{
				myConnection.Open();
				// This second run supplies the value, parsed from the text of the scalar count.
				object obj = myCommand.ExecuteScalar();
				result = int.Parse(obj.ToString());
			}
			catch
			{
				result = 0;
			}
			finally
			{
				myConnection.Close();
			}

			
			return result;
		}
	}
}
