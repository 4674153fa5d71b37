/*
 * Stores polls in the Poll table through OLE DB, one connection per call, with text fields bound
 * as positional ? parameters and numbers concatenated into SQL. The two flags, Multiple and
 * inIndex, are written as 1 or 0 and read back by comparing the value's text with "1", so any
 * other stored value reads as false. New poll IDs come from Max(PollID) + 1 read on the same
 * connection just before the insert. Adds return -1 on failure; updates and deletes return -1 on
 * failure and otherwise the number of rows affected.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// Items and Vote are each kept as a single string; this class neither splits nor counts them.
	/// </summary>
	public class PollDetails
	{
		public int PollID;
		public string Title;    
		public string Items;
		public string Vote;  
        public bool Multiple;
        public bool inIndex;
	}

	public class PollDB
	{
		#region 属性
		/// <summary>
		/// Reader over all polls, lowest ID first; closing it closes the connection.
		/// </summary>
		public OleDbDataReader GetPolls()
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT * FROM Poll ORDER BY PollID";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();
			return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection); 
		}
		#endregion
		#region 公共方法

		/// <summary>
		/// An unmatched ID returns a PollDetails with default values (PollID 0, flags false)
		/// instead of null.
		/// </summary>
		public PollDetails GetPollDetails(int pollID)
		{
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "SELECT PollID,Title,Items,Vote,Multiple,inIndex FROM Poll WHERE	PollID = " + pollID;
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			OleDBConn.Open();			
			OleDbDataReader dr = OleDBCmd.ExecuteReader();
			PollDetails result = new PollDetails();
			if(dr.HasRows)
			{
				dr.Read();
				result.PollID = pollID;
				result.Title = dr.GetString(1); 
				result.Items = dr.GetString(2); 
				result.Vote = dr.GetString(3); 
                // The raw value is read as text, so only a stored 1 gives true; 0, NULL (empty
                // text) or any other number gives false.
                result.Multiple = dr.GetValue(4).ToString()=="1"?true:false; 
                result.inIndex = dr.GetValue(5).ToString()=="1"?true:false; 
			}
			OleDBConn.Close();
			return result;
		}

        /// <summary>
        /// Returns the new PollID, or -1 if the insert fails; errors in the ID lookup are not
        /// caught.
        /// </summary>
        public int AddPoll(string title, string items, string vote, bool multiple, bool inIndex)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDBConn.Open();
		    
			string strsql ="SELECT Max(PollID) + 1 FROM Poll";
			OleDbCommand OleDBCmd = new OleDbCommand( strsql, OleDBConn);
			string s = OleDBCmd.ExecuteScalar().ToString();
			// Empty table: Max is NULL, its text is empty and the ID is 1; otherwise the maximum
			// plus one, so 4 becomes 5.
			int pollID = int.Parse((s == ""?"1":s.ToString()));	

            // The bools are inlined as 1 or 0, matching how GetPollDetails reads them back.
            strsql = "INSERT INTO Poll (PollID,Title,Items,Vote,Multiple,inIndex) VALUES (" + pollID + ",?,?,?," + (multiple?"1":"0")
                + "," + (inIndex ? "1" : "0") + ")";

			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			// Bound by position to the three ? marks, so the order Title, Items, Vote must stay.
			OleDBComm.Parameters.AddWithValue("@Title", title);
			OleDBComm.Parameters.AddWithValue("@Items", items);
			OleDBComm.Parameters.AddWithValue("@Vote", vote);
			try
			{
			  OleDBComm.ExecuteNonQuery();
			}
			catch
			{
				//操作不成功
				pollID = -1;
			}
			finally
			{
				OleDBConn.Close();
			}
			return pollID;
		}
        /// <summary>
        /// Rewrites all fields of the poll; returns rows affected, 0 when no row has that ID, -1 on
        /// error.
        /// </summary>
        public int UpdatePoll(int pollID, string title, string items, string vote, bool multiple, bool inIndex)
		{
			// 创建Connection、Command对象

			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "UPDATE Poll SET	Title = ?" +
                ",Items = ?" +
                ",Vote = ?" +
                ",Multiple = " + (multiple ? "1" : "0") +
                ",inIndex = " + (inIndex?"1":"0") + " WHERE PollID = " + pollID;
		    
			OleDbCommand OleDBComm = new OleDbCommand( strsql, OleDBConn);
			OleDBComm.Parameters.AddWithValue("@Title", title);
			OleDBComm.Parameters.AddWithValue("@Items", items);
			OleDBComm.Parameters.AddWithValue("@Vote", vote);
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
		public int DeletePoll(int pollID)
		{
			// 创建Connection、Command对象
			OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
			string strsql = "DELETE FROM Poll WHERE PollID = " + pollID;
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
        /// Filters on the inIndex flag, highest ID first; pass 1 for flagged polls and 0 for the
        /// rest. The caller must close the reader.
        /// </summary>
        public OleDbDataReader GetPolls(int inIndex)
        {
            OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "SELECT * FROM Poll where inIndex=" + inIndex + " ORDER BY PollID desc";
            OleDbCommand OleDBCmd = new OleDbCommand(strsql, OleDBConn);
            OleDBConn.Open();
            return OleDBCmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        /// <summary>
        /// Writes the integer as given, while GetPollDetails treats only 1 as true, so a 2 would be
        /// stored but read back as false.
        /// </summary>
        public int UpdatePollMultiple(int pollID, int multiple)
        {
            // 创建Connection、Command对象

            OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "UPDATE Poll SET Multiple = " + multiple + " WHERE PollID = " + pollID;
            OleDbCommand OleDBComm = new OleDbCommand(strsql, OleDBConn);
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
        /// GetPolls(1) lists the poll only when 1 is written here.
        /// </summary>
        public int UpdatePollinIndex(int pollID, int inIndex)
        {
            // 创建Connection、Command对象

            OleDbConnection OleDBConn = new OleDbConnection(ConnectionString.GetConnectionString());
            string strsql = "UPDATE Poll SET inIndex = " + inIndex + " WHERE PollID = " + pollID;
            OleDbCommand OleDBComm = new OleDbCommand(strsql, OleDBConn);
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
	}
}
