/*
 * Reads and writes the Admin table, which links a MemberID to an admin record with a Flag and a
 * Power string. Every method opens its own OLE DB connection. The list methods return a reader
 * that closes that connection when the caller closes it, and the lookups copy one row into an
 * AdminDetails. AddAdmin allocates AdminID as the current maximum plus one. The writes return the
 * new ID or a row count, with -1 on error, and GetAdminCount reports how many admin rows a member
 * has.
 */
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;

namespace quatetra
{
	/// <summary>
	/// 管理员数据类
	/// </summary>
	public class AdminDB
	{
		/// <summary>
		/// 获取管理员列表
		/// </summary>
		/// <returns>OleDbDataReader</returns>
		public OleDbDataReader GetAdmins()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM Admin ORDER BY AdminID", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取得所有的一般管理员
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetNormalAdmins()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Flag = 1 selects the normal admins, while GetAdmins returns every row whatever its
			// Flag.
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM Admin WHERE Flag = 1 ORDER BY AdminID", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}


		/// <summary>
		/// 获取管理员详细信息
		/// </summary>
		/// <param name="memberID">MemberID</param>
		/// <returns>AdminDetails</returns>
		public AdminDetails GetAdminDetailsFromMemberID(int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT AdminID,Flag,Power,MemberID FROM Admin WHERE\tMemberID = " + memberID, Conn);
			Conn.Open();
			OleDbDataReader Reader = Cmd.ExecuteReader();
			
			// With no match the result keeps AdminID 0 and Power null. If several rows share the
			// MemberID, only the first row the reader returns is copied.
			AdminDetails AD = new AdminDetails();
			if (Reader.HasRows)
			{
				Reader.Read();
				// AdminID comes from column 0 and MemberID from the argument, the reverse of
				// GetAdminDetails below.
				AD.AdminID = Reader.GetInt32(0);
				AD.Flag = Reader.GetInt32(1);
				AD.Power = Reader.GetString(2);
				AD.MemberID = memberID;
			}
			Conn.Close();
			
			return AD;
		}

		/// <summary>
		/// 根据adminID取详细信息
		/// </summary>
		/// <param name="adminID">AdminID</param>
		/// <returns>AdminDetails</returns>
		public AdminDetails GetAdminDetails(int adminID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT AdminID,Flag,Power,MemberID FROM Admin WHERE\tAdminID = " + adminID, Conn);
			Conn.Open();
			OleDbDataReader Reader = Cmd.ExecuteReader();
			
			AdminDetails AD = new AdminDetails();
			if (Reader.HasRows)
			{
				Reader.Read();
				AD.AdminID = adminID;
				AD.Flag = Reader.GetInt32(1);
				AD.Power = Reader.GetString(2);
				AD.MemberID = Reader.GetInt32(3);
			}
			Conn.Close();
			
			return AD;
		}

		/// <summary>
		/// 增加管理员
		/// </summary>
		/// <param name="flag">Flag</param>
		/// <param name="power">Power</param>
		/// <param name="memberID">MemberID</param>
		/// <returns>AdminID</returns>
		public int AddAdmin(int flag, string power, int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			Conn.Open();
			// The next AdminID is Max + 1, for example 3 after IDs 1 and 2. An empty table yields
			// NULL, whose text is empty, and so the first admin gets ID 1.
			OleDbCommand Cmd = new OleDbCommand("SELECT Max(AdminID) + 1 FROM Admin", Conn);

			string ID = Cmd.ExecuteScalar().ToString();
			int newID = int.Parse(ID == "" ? "1" : ID.ToString());

			// Power is the only ? placeholder and binds to the single parameter by position; Flag
			// and MemberID are written into the SQL text.
			Cmd = new OleDbCommand("INSERT INTO Admin (AdminID,Flag,Power,MemberID) VALUES (" + newID + "," + flag + ",?," + memberID + ")", Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Power", power));
			try
			{
				Cmd.ExecuteNonQuery();
			}
			catch
			{
				// -1 signals a failed insert.
				newID = -1;
			}
			finally{ Conn.Close(); }
			
			return newID;
		}

		/// <summary>
		/// 更新管理权限
		/// </summary>
		/// <param name="adminID">AdminID</param>
		/// <param name="power">Power</param>
		/// <returns>rowsAffected</returns>
		public int UpdateAdminPower(int adminID, string power)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Only Power changes; Flag and MemberID stay as they are.
			OleDbCommand Cmd = new OleDbCommand("UPDATE Admin SET\tPower = ? WHERE AdminID = " + adminID, Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Power", power));
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// Rows changed: 0 when no admin has that AdminID, -1 when the command threw.
			return rowsAffected;
		}

		/// <summary>
		/// 更新管理员
		/// </summary>
		/// <param name="adminID">AdminID</param>
		/// <param name="flag">Flag</param>
		/// <param name="power">Power</param>
		/// <param name="memberID">MemberID</param>
		/// <returns>rowsAffected</returns>
		public int UpdateAdmin(int adminID, int flag, string power, int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("UPDATE Admin SET\tFlag = " + flag + ",Power = ?,MemberID = " + memberID + " WHERE AdminID = " + adminID, Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Power", power));
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			return rowsAffected;
		}

		/// <summary>
		/// 删除管理员
		/// </summary>
		/// <param name="adminID">AdminID</param>
		/// <returns>rowsAffected</returns>
		public int DeleteAdmin(int adminID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("DELETE FROM Admin WHERE AdminID = " + adminID, Conn);
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// Rows deleted: 0 if none matched, -1 on error.
			return rowsAffected;
		}

		/// <summary>
		/// 判断是否为管理员
		/// </summary>
		/// <param name="memberID">MemberID</param>
		/// <returns>记录数</returns>
		public int GetAdminCount(int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT COUNT(*) FROM Admin WHERE MemberID = " + memberID, Conn);
			Conn.Open();
			Cmd.ExecuteNonQuery();
			Conn.Close();
			
			int count = 0;
			// Any failure in this block yields 0, so 0 stands both for "not an admin" and for an
			// error.
			try
			{
				Conn.Open();
				// The count is taken from ExecuteScalar, for example 1 for a member with one admin
				// row.
				object cntObj = Cmd.ExecuteScalar();
				count = int.Parse(cntObj.ToString());
			}
			catch { count = 0; }
			finally{ Conn.Close(); }

			return count;
		}
	}
}
