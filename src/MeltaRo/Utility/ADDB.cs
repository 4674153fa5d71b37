/*
 * Reads and writes rows of the AD table through OleDb, with ADDetails as the single-row record.
 * The list methods open a connection and return a reader built with
 * CommandBehavior.CloseConnection, so the caller must close that reader to release the connection.
 * GetADDetails fills one ADDetails, and AddAD allocates the next ID itself and then refreshes a
 * cache file. The update and delete methods report rows affected, or -1 on error. Text values are
 * embedded in the SQL with single quotes doubled; numeric arguments are concatenated directly.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// ADDetails 的摘要说明。
	/// </summary>
	
	public class ADDetails 
	{
		public int ADID;
		public string Name;
		public string Content;
		public int ADWidth;
		public int ADHight;
		public int ADTop;
		public int ADLeft;
		/// <summary>
		/// Stored in the table as 1 or 0.
		/// </summary>
		public bool IsOpen;
		/// <summary>
		/// Written only by AddAD; UpdateAD leaves it unchanged.
		/// </summary>
		public int AdType;
	}
	
	public class ADDB
	{
		/// <summary>
		/// The open connection lives until the caller closes the returned reader.
		/// </summary>
		public OleDbDataReader GetAllADs()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AD ORDER BY ADID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		public OleDbDataReader GetADs(int type)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AD WHERE AdType = "+ type +" ORDER BY ADID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// isOpen becomes 1 or 0 in the WHERE clause, matching how AddAD and UpdateAD write IsOpen.
		/// </summary>
		public OleDbDataReader GetADs(int type,bool isOpen)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM AD WHERE AdType = "+ type +" AND IsOpen = " + (isOpen?1:0) + " ORDER BY ADID",myConnection);
			myConnection.Open();

			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// When no row has this ID, the returned object keeps default values (ADID 0, null strings,
		/// false), so callers can test ADID or Name to detect a miss. ADID is copied from the
		/// argument, not from the column.
		/// </summary>
		public ADDetails GetADDetails(int aDID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT ADID,[Name],Content,ADWidth,ADHight,ADTop,ADLeft,IsOpen,AdType FROM AD WHERE ADID =" + aDID,myConnection);
			myConnection.Open();

			OleDbDataReader reader = myCommand.ExecuteReader();
			ADDetails aDDetails = new ADDetails();
			if(reader.HasRows)
			{
				reader.Read();
				aDDetails.ADID = aDID;
				aDDetails.Name = reader.GetString(1);
				aDDetails.Content = reader.GetString(2);
				aDDetails.ADWidth = reader.GetInt32(3);
				aDDetails.ADHight = reader.GetInt32(4);
				aDDetails.ADTop = reader.GetInt32(5);
				aDDetails.ADLeft = reader.GetInt32(6);
				// Compares the column's text with "1", so only a stored 1 counts as open; any
				// other status written through ChangeInNavStatus reads back as closed.
				aDDetails.IsOpen = (reader.GetValue(7).ToString()=="1")?true:false;
				aDDetails.AdType = reader.GetInt32(8);
			}
			myConnection.Close();

			return aDDetails;
		}
		public int AddAD(string name,string content,int aDWidth,int aDHight,int aDTop,int aDLeft,bool isOpen,int adType)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			
			// Max(ADID) + 1 on an empty table yields NULL, whose text is empty, so the first ad
			// gets ID 1; with a current maximum of 41 the new ad gets 42.
			OleDbCommand myCommand1 = new OleDbCommand("SELECT Max(ADID) + 1 FROM AD",myConnection);
			string sMaxID = myCommand1.ExecuteScalar().ToString();
			int maxID = int.Parse(sMaxID == "" ? "1" : sMaxID.ToString());

			OleDbCommand myCommand = new OleDbCommand("INSERT INTO AD (ADID,[Name],Content,ADWidth,ADHight,ADTop,ADLeft,IsOpen,AdType) VALUES (" + maxID + ",'"+ name.Replace("'","''") +"','"+ content.Replace("'","''") +"',"+ aDWidth + "," + aDHight + "," + aDTop + "," + aDLeft + "," +(isOpen?"1":"0") + "," + adType +")",myConnection);

			try 
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				// -1 tells the caller the insert failed; the ID computed above is discarded.
				maxID = -1;
			}
			finally
			{
				myConnection.Close();
			}




            // Runs after the finally block whether or not the insert succeeded.
            ConfigDB configDB = new ConfigDB();
            configDB.UpdateCacheFile("allpages.txt");
			return maxID;
		}
		/// <summary>
		/// Returns rows affected, so 0 means no ad has that ID and -1 means the command threw.
		/// </summary>
		public int UpdateAD(int aDID,string name,string content,int aDWidth,int aDHight,int aDTop,int aDLeft,bool isOpen)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());

			OleDbCommand myCommand = new OleDbCommand("UPDATE AD SET [Name] = '"+ name.Replace("'","''")+"',Content = '"+ content.Replace("'","''") +"',ADWidth = " + aDWidth + ",ADHight = " + aDHight + ",ADTop = " + aDTop + ",ADLeft = " + aDLeft + ",IsOpen = " + (isOpen?"1":"0") + " WHERE ADID = " + aDID,myConnection);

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
		/// Same return convention as UpdateAD: 1 deleted, 0 not found, -1 error.
		/// </summary>
		public int DeleteAD(int aDID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM AD WHERE ADID = " + aDID , myConnection);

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
		/// Writes newStatus as given into IsOpen and has no catch, so database errors reach the
		/// caller.
		/// </summary>
		public void ChangeInNavStatus(int adID, int newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE AD SET IsOpen =" + newStatus + " WHERE ADID = " + adID,myConnection);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

	}
}
