/*
 * Maintains the FiltrateIP table, a numbered list of IP address strings, and counts exact matches
 * for a given address. Add numbers rows itself from the current maximum FiltrateID. Updates and
 * deletes report affected rows, or -1 on error, and IPCount reports 0 on error. Each method uses
 * its own connection except GetFiltrateIPs, whose reader closes the connection when the caller
 * closes the reader.
 */
using System;
using System.Data.OleDb;

using quatetra;

namespace quatetra
{
	/// <summary>
	/// IP过滤信息
	/// </summary>
	public class FiltrateIPDetails
	{
		//定义变量
		public int FiltrateID;
		public string IP;//IP地址
	}
}


namespace quatetra
{
	/// <summary>
	/// FiltrateIPDB IP过滤数据存取类
	/// </summary>
	public class FiltrateIPDB
	{
		/// <summary>
		/// 获取所有IP过滤
		/// </summary>
		/// <returns>IP过滤列表的只向读取器</returns>
		public OleDbDataReader GetFiltrateIPs()
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT * FROM FiltrateIP ORDER BY FiltrateID",conn );

			conn.Open();
			// The caller must close the reader to release the connection.
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
	
		}




		/// <summary>
		/// 获取IP过滤详细信息
		/// </summary>
		/// <param name="filtrateID">IP过滤编号</param>
		/// <returns>IP过滤详情</returns>
		public FiltrateIPDetails GetFiltrateIPDetails(int filtrateID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT FiltrateID,IP FROM FiltrateIP WHERE\tFiltrateID = " + filtrateID,conn);
			conn.Open();
			OleDbDataReader reader	= cmd.ExecuteReader();
			FiltrateIPDetails FiltrateIPDetails	= new FiltrateIPDetails();
			// Without a matching row, FiltrateID stays 0 and IP stays null.
			if(reader.HasRows)
			{
				reader.Read(); //读取数据记录
				FiltrateIPDetails.FiltrateID	= filtrateID;
				FiltrateIPDetails.IP = reader.GetString(1);
			}
			conn.Close();

			return FiltrateIPDetails;
		}




		/// <summary>
		/// 添加IP过滤
		/// </summary>
		/// <param name="iP">IP地址</param>
		public int AddFiltrateIP(string iP)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			// The new ID is Max(FiltrateID)+1, so a maximum of 9 gives 10. An empty table gives
			// the text "" and the ID 1. Errors up to this point propagate.
			OleDbCommand cmd		= new OleDbCommand("SELECT Max(FiltrateID) + 1 FROM FiltrateIP",conn);
			string strTemp = cmd.ExecuteScalar().ToString();
			int filtrateID = int.Parse((strTemp == "" ? "1" : strTemp.ToString()));
			// Quotes in the address are doubled before embedding. An insert error returns -1
			// instead of the new ID.
			cmd = new OleDbCommand("INSERT INTO FiltrateIP (FiltrateID,IP) "
				+ "VALUES (" + filtrateID + ",'"
				+ iP.Replace("'","''") + "')",conn);
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				//说明重复了
				filtrateID = -1;
			}
			finally
			{
				conn.Close();
			}
			return filtrateID;
		}


		/// <summary>
		/// 更新IP过滤
		/// </summary>
		/// <param name="filtrateID">IP过滤编号</param>
		/// <returns>影响行数</returns>
		public int UpdateFiltrateIP(int filtrateID,string iP)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("UPDATE FiltrateIP SET"
				+ "	IP = '" + iP.Replace("'","''") + "'"
				+ " WHERE FiltrateID = "
				+ filtrateID,conn);
			int result = 0;
			try
			{
				conn.Open();
				// Affected rows: 0 for an unknown ID, or -1 from the catch on error.
				result = cmd.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}


		
		/// <summary>
		/// 删除IP过滤
		/// </summary>
		/// <param name="filtrateID">IP过滤编号</param>
		/// <returns>影响行数</returns>
		public int DeleteFiltrateIP(int filtrateID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM FiltrateIP WHERE FiltrateID = " + filtrateID,conn);
			int reslut				= 0;
			try
			{
				conn.Open();
				reslut = cmd.ExecuteNonQuery();
			}
			catch
			{
				reslut = -1;
			}
			finally
			{
				conn.Close();
			}
			return reslut;
		}

		/// <summary>
		/// Returns how many stored entries equal ip exactly; any nonzero value means the address is
		/// in the table.
		/// </summary>
		public int IPCount(string ip)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// OLE DB binds the ? placeholder by position, so the "@IP" name is only a label. A
			// null ip is sent as "", so it matches only empty entries.
			OleDbCommand cmd		= new OleDbCommand("select count(*) FROM FiltrateIP WHERE IP = ?",conn);
			cmd.Parameters.AddWithValue("@IP", ip == null ? "" : ip);
			int reslut				= 0;
			try
			{
				conn.Open();
				reslut = int.Parse(cmd.ExecuteScalar().ToString());
			}
			catch
			{
				// Any failure reports 0, the same as no match.
				reslut = 0;
			}
			finally
			{
				conn.Close();
			}
			return reslut;
		}

	}
}
