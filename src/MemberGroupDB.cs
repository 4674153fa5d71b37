/*
 * Reads and writes rows of the MemberGroup table through OLE DB, opening a fresh connection from
 * ConnectionString.GetConnectionString on every call. The add, update and delete methods return -1
 * on failure instead of throwing. The lookup returns an object with default fields when no row
 * matches, and the count returns 0 on failure. GetMemberGroups hands back an open reader, so the
 * caller must close it to release the connection.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	public class MemberGroupDB
	{
		
		/// <summary>
		/// Returns a live reader ordered by MemberGroupID; with CommandBehavior.CloseConnection,
		/// closing the reader is what closes the connection, so the caller owns it.
		/// </summary>
		public OleDbDataReader GetMemberGroups()
		{
			// Create Instance of Connection and Command Object
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM MemberGroup ORDER BY MemberGroupID", myConnection);

			// Execute the command
			myConnection.Open();
			OleDbDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			// Return the datareader 
			return result;
		}
		
		public MemberGroupDetails GetMemberGroupDetails(int memberGroupID)
		{
			// Create Instance of Connection and Command Object
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Only the first matching row is read; when none matches, the returned object keeps
			// its defaults (ID 0, null strings).
			OleDbCommand myCommand = new OleDbCommand("SELECT MemberGroupID,GroupName,Discount" + " FROM MemberGroup" + " WHERE	MemberGroupID = " + memberGroupID, myConnection);

			// Execute the command
			myConnection.Open();
			OleDbDataReader result = myCommand.ExecuteReader();
			MemberGroupDetails details = new MemberGroupDetails();
			if (result.HasRows)
			{
				result.Read();
				// The ID is copied from the argument, not read from column 0.
				details.MemberGroupID = memberGroupID;
				details.GroupName = result.GetString(1);
				// Discount is read with GetString, so the column must hold non-null text or this
				// call throws.
				details.Discount = result.GetString(2);
			}

			myConnection.Close();

			return details;
		}

		/// <summary>
		/// The new ID is one more than the largest MemberGroupID, for example 6 when IDs 1, 2 and 5
		/// exist; it returns that ID, or -1 if the insert throws.
		/// </summary>
		public int AddMemberGroup(string  groupName,string discount)
		{
			// 注意此处没有实现事务操作
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The connection opens outside the try, so failures in opening or in the max-ID query
			// reach the caller rather than becoming -1.
			myConnection.Open();

			// 查询最大ID
			OleDbCommand maxIDCMD = new OleDbCommand("SELECT Max(MemberGroupID) + 1 FROM MemberGroup", myConnection);
			string x = maxIDCMD.ExecuteScalar().ToString();
			// On an empty table Max yields a database null whose ToString is an empty string, so
			// the first group gets ID 1.
			int maxID = int.Parse((x == "")? "1" : x.ToString());
 
			
			// Single quotes are doubled so a value such as ab'c is written as 'ab''c' and stays
			// inside its SQL literal.
			OleDbCommand myCommand = new OleDbCommand("INSERT INTO MemberGroup (MemberGroupID,GroupName,Discount) " + "VALUES (" + maxID + ",'" + groupName.Replace("'", "''") + "','" + discount.Replace("'", "''") + "')", myConnection);
			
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
		/// Returns the number of rows changed, 0 when no group has that ID, or -1 on any error.
		/// </summary>
		public int UpdateMemberGroup(int memberGroupID,string  groupName,string discount)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());

			OleDbCommand myCommand = new OleDbCommand("UPDATE MemberGroup SET" + "	GroupName = '" + groupName.Replace("'", "''") + "',Discount = '" + discount.Replace("'", "''") + "' WHERE MemberGroupID = " + memberGroupID, myConnection);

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
		/// Returns the number of rows removed, 0 if none matched, or -1 on error; Member rows
		/// pointing at the group are not touched here.
		/// </summary>
		public int DeleteMemberGroup(int memberGroupID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM MemberGroup WHERE MemberGroupID = " + memberGroupID, myConnection);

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
		/// 得到此用户组下属的用户数量
		/// </summary>
		/// <param name="groupID"></param>
		/// <returns></returns>
		public int GetMemberCount(int groupID)
		{
			// GroupId is compared against a quoted text value, and only members whose Status is
			// above 0 are counted.
			string sql = "SELECT count(*) FROM Member where GroupId = '"+groupID+"' and Status >0";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sql, myConnection);

			int userCount = 0;
			try 
			{
				myConnection.Open();
				 object x = myCommand.ExecuteScalar();
                  userCount = int.Parse(x.ToString());
			}
			catch
			{
				// Any failure, including an unparsable result, yields 0, the same value as an
				// empty group.
				userCount = 0;
			}
			finally
			{
				myConnection.Close();

			}

			return userCount;
		}



	}
}
