/*
 * Reads and writes rows of the AD table over OLE DB, and every method opens its own connection.
 * The list methods return an open OleDbDataReader that owns its connection. GetADDetails copies
 * one row into an ADDetails. The write methods return a new ID or a row count, with -1 on error.
 * AddAD chooses the next ADID itself as the current maximum plus one, then calls
 * ConfigDB.UpdateCacheFile. AddAD, UpdateAD and the filtered GetADs write or match IsOpen as 1 or
 * 0, and GetADDetails reads only 1 back as open.
 */
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;

namespace quatetra
{
	/// <summary>
	/// 广告数据类
	/// </summary>
	public class ADDB
	{
		/// <summary>
		/// 取得所有广告
		/// </summary>
		/// <returns>OleDbDataReader</returns>
		public OleDbDataReader GetAllADs()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AD ORDER BY ADID", Conn);
			Conn.Open();
			
			// CloseConnection ties the connection to the reader: the caller must close the reader,
			// and closing it closes the connection opened here.
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 根据类型取得所有广告
		/// </summary>
		/// <returns>OleDbDataReader</returns>
		public OleDbDataReader GetADs(int type)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// type is an int, so it is written straight into the SQL text; for example type 2
			// gives WHERE AdType = 2.
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AD WHERE AdType = " + type + " ORDER BY ADID", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}


		/// <summary>
		/// 根据类型和状态取广告列表
		/// </summary>
		/// <param name="type"></param>
		/// <param name="isOpen"></param>
		/// <returns></returns>
		public OleDbDataReader GetADs(int type,bool isOpen) {
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// isOpen becomes 1 or 0 in the SQL text, so GetADs(3, true) selects rows with AdType =
			// 3 AND IsOpen = 1, ordered by ADID.
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AD WHERE AdType = " + type + " AND IsOpen = " + (isOpen ? 1 : 0) + " ORDER BY ADID", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取得广告详细信息
		/// </summary>
		/// <param name="aDID">ADID</param>
		/// <returns>ADDetails</returns>
		public ADDetails GetADDetails(int aDID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// The columns are listed by name so that the ordinals read below (1 for Name up to 8
			// for AdType) stay fixed, whatever the table's column order.
			OleDbCommand Cmd = new OleDbCommand("SELECT ADID,[Name],Content,ADWidth,ADHight,ADTop,ADLeft,IsOpen,AdType FROM AD WHERE ADID =" + aDID + "", Conn);
			Conn.Open();
			OleDbDataReader Reader = Cmd.ExecuteReader();
			
			ADDetails AD = new ADDetails();
			// When no row matches, the fields keep their defaults (ADID 0, strings null, IsOpen
			// false), so the caller gets an empty object rather than null.
			if (Reader.HasRows)
			{
				Reader.Read();
				// ADID is taken from the argument rather than from column 0, which the WHERE
				// clause makes equal to it.
				AD.ADID = aDID;
				AD.Name = Reader.GetString(1);
				AD.Content = Reader.GetString(2);
				AD.ADWidth = Reader.GetInt32(3);
				AD.ADHight = Reader.GetInt32(4);
				AD.ADTop = Reader.GetInt32(5);
				AD.ADLeft = Reader.GetInt32(6);
				// IsOpen is true only when the stored value's text is exactly "1"; any other
				// value, including 0, gives false.
				AD.IsOpen = (Reader.GetValue(7).ToString() == "1");
				AD.AdType = Reader.GetInt32(8);
			}
			Conn.Close();
			
			return AD;
		}

		/// <summary>
		/// 增加广告
		/// </summary>
		/// <param name="name"></param>
		/// <param name="content"></param>
		/// <param name="aDWidth"></param>
		/// <param name="aDHight"></param>
		/// <param name="aDTop"></param>
		/// <param name="aDLeft"></param>
		/// <param name="isOpen"></param>
		/// <returns></returns>
		public int AddAD(string name,
			string content,
			int aDWidth,
			int aDHight,
			int aDTop,
			int aDLeft,
			bool isOpen,
			int adType)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			Conn.Open();
			// The next ADID is the current maximum plus one, so existing IDs 1, 2 and 5 give 6.
			// This query and Open sit outside the try, so their errors reach the caller.
			OleDbCommand Cmd = new OleDbCommand("SELECT Max(ADID) + 1 FROM AD", Conn);

			string ID = Cmd.ExecuteScalar().ToString();
			// On an empty table Max returns NULL, whose text is empty, so the first ad gets ID 1.
			int newID = int.Parse(ID == "" ? "1" : ID.ToString());

			// Only Name and Content go through ? placeholders. OLE DB binds them by position, so
			// the two Parameters.Add calls must stay in the same order as the placeholders.
			Cmd = new OleDbCommand("INSERT INTO AD (ADID,[Name],Content,ADWidth,ADHight,ADTop,ADLeft,IsOpen,AdType) VALUES (" + newID + ",?,?," + aDWidth + "," + aDHight + "," + aDTop + "," + aDLeft + "," + (isOpen ? "1" : "0") + "," + adType + ")", Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Name", name));
			Cmd.Parameters.Add(new OleDbParameter("@Content", content));
			try
			{
				Cmd.ExecuteNonQuery();
			}
			catch
			{
				// A failed insert returns -1 instead of the computed ID.
				newID = -1;
			}
			finally{ Conn.Close(); }

			ConfigDB configDB = new ConfigDB();
			// This runs after the connection is closed, whether or not the insert succeeded.
			configDB.UpdateCacheFile("allpages.txt");
			
			return newID;
		}

		/// <summary>
		/// 修改广告
		/// </summary>
		/// <param name="aDID"></param>
		/// <param name="name"></param>
		/// <param name="content"></param>
		/// <param name="aDWidth"></param>
		/// <param name="aDHight"></param>
		/// <param name="aDTop"></param>
		/// <param name="aDLeft"></param>
		/// <param name="isOpen"></param>
		/// <returns></returns>
		public int UpdateAD(int aDID,
			string name,
			string content,
			int aDWidth,
			int aDHight,
			int aDTop,
			int aDLeft,
			bool isOpen)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// AdType is not in the SET list, so an update keeps the ad's type. The numbers and the
			// 1/0 IsOpen value are written into the SQL text, while Name and Content bind by
			// position.
			OleDbCommand Cmd = new OleDbCommand("UPDATE AD SET [Name] = ?,Content = ?,ADWidth = " + aDWidth + ",ADHight = " + aDHight + ",ADTop = " + aDTop + ",ADLeft = " + aDLeft + ",IsOpen = " + (isOpen ? "1" : "0") + " WHERE ADID = " + aDID, Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Name", name));
			Cmd.Parameters.Add(new OleDbParameter("@Content", content));
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// 0 means no ad had that ADID; -1 means the command threw.
			return rowsAffected;
		}

		/// <summary>
		/// 删除广告
		/// </summary>
		/// <param name="aDID"></param>
		/// <returns></returns>
		public int DeleteAD(int aDID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("DELETE FROM AD WHERE ADID = " + aDID, Conn);
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// Same convention as UpdateAD: the number of rows deleted, 0 if none matched, -1 on
			// error.
			return rowsAffected;
		}

		/// <summary>
		/// 改变广告的开启状态
		/// </summary>
		/// <param name="adID"></param>
		/// <param name="newStatus"></param>
		public void ChangeInNavStatus(int adID, int newStatus)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// newStatus is stored as given; GetADDetails treats only 1 as open, so 1 and 0 are the
			// values that read back as expected.
			OleDbCommand Cmd = new OleDbCommand("UPDATE AD SET IsOpen =" + newStatus + " WHERE ADID = " + adID, Conn);
			
			Conn.Open();
			// There is no try here, so a failure propagates to the caller.
			Cmd.ExecuteNonQuery();
			Conn.Close();
		}
	}
}
