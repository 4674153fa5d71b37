/*
 * Manages download mirror records in the SoftDown_SoftLink table, each tied to a software record
 * through SoftID. SoftLinkDetails is a plain field holder that GetSoftLinkDetails fills from one
 * row. The other methods count, list, add, reassign, edit or delete rows, each on its own
 * short-lived connection. Count and write methods catch errors and return -1, while list methods
 * return open readers with the connection bound to them. New LinkIDs are Max(LinkID) + 1, and
 * string values are quoted by doubling single quotes.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 软件下载镜像站信息类
	/// </summary>
	public class SoftLinkDetails
	{
		/// <summary> 镜像ID </summary>
		public int LinkID;
		/// <summary> 镜像名称 </summary>
		public string LinkName;
		/// <summary> 镜像地址 </summary>
		public string Address;
		/// <summary> 点击率 </summary>
		public int Hits;
		/// <summary> 时间 </summary>
		public DateTime AddTime;
		/// <summary> 软件ID </summary>
		public int SoftID;
		/// <summary> 特色 </summary>
		public int Special;
		/// <summary> 用户级别 </summary>
		public int UserLevel;

		/// <summary>
		/// The empty constructor leaves every field at its default, which is also what callers get
		/// for a missing link.
		/// </summary>
		public SoftLinkDetails()
		{
		}
	}

	/// <summary>
	/// 软件下载镜像站操作类
	/// </summary>
	public class SoftLinkDB
	{
		/// <summary>
		/// 获取指定软件的下载地址个数
		/// </summary>
		/// <param name="softID">软件ID</param>
		/// <returns></returns>
		public int GetSoftLinkCount(int softID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(LinkID) FROM SoftDown_SoftLink WHERE SoftID = " + softID,myConnection);
			int myResult = 0;
			try 
			{
				myConnection.Open();
				// COUNT returns 0 for a software ID with no links, so -1 can only come from an
				// error while opening, running or parsing.
				myResult = int.Parse(myCommand.ExecuteScalar().ToString());
			}
			catch
			{
				myResult = -1;
			}
			finally
			{
				myConnection.Close();
			}

			return myResult;
		}
        
		/// <summary>
		/// 获取所有的镜像信息
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetSoftLinks()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_SoftLink ORDER BY LinkID",myConnection);
			myConnection.Open();
			// Closing the returned reader closes the connection, because of
			// CommandBehavior.CloseConnection.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 获取某软件的镜像信息
		/// </summary>
		/// <param name="softID">软件ID</param>
		/// <returns></returns>
		public OleDbDataReader GetSoftLinks(int softID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns only the links of one software record, in LinkID order. An unknown softID
			// gives an empty reader.
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_SoftLink WHERE SoftID = " + softID + " ORDER BY LinkID",myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 获取镜像详细信息
		/// </summary>
		/// <param name="softLinkID">镜像ID</param>
		/// <returns></returns>
		public SoftLinkDetails GetSoftLinkDetails(int softLinkID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The columns are read by ordinal, so their order must match the indexes used below.
			OleDbCommand myCommand = new OleDbCommand("SELECT LinkID,LinkName,Address,Hits,AddTime,SoftID,Special,UserLevel FROM SoftDown_SoftLink WHERE	LinkID = " + softLinkID,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();
			SoftLinkDetails linkDetails = new SoftLinkDetails();

			// With no matching row, a new unfilled SoftLinkDetails is returned instead of null.
			if (dr.HasRows)
			{
				dr.Read();
				linkDetails.LinkID = softLinkID;
				// Typed getters throw on NULL, so each of these columns must hold a value.
				linkDetails.LinkName = dr.GetString(1);
				linkDetails.Address = dr.GetString(2);
				linkDetails.Hits = dr.GetInt32(3);
				linkDetails.AddTime = dr.GetDateTime(4);
				linkDetails.SoftID = dr.GetInt32(5);
				linkDetails.Special = dr.GetInt32(6);
				linkDetails.UserLevel = dr.GetInt32(7);
			}
			
			myConnection.Close();

			return linkDetails;
		}

		/// <summary>
		/// 添加软件镜像
		/// </summary>
		/// <param name="linkName">镜像名称</param>
		/// <param name="address">链接地址</param>
		/// <param name="hits">点击率</param>
		/// <param name="addTime">添加时间</param>
		/// <param name="softID">软件ID</param>
		/// <param name="special"></param>
		/// <param name="userLevel"></param>
		/// <returns></returns>
		public int AddSoftLink(string linkName, string address, int hits, DateTime addTime, int softID, int special, int userLevel)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// An empty table makes Max return NULL, which gives ID 1. Only the insert sits inside
			// the try, so a failure in this lookup reaches the caller instead of returning -1.
			OleDbCommand cmd = new OleDbCommand("SELECT Max(LinkID) + 1 FROM SoftDown_SoftLink",myConnection);
			string tempID = cmd.ExecuteScalar().ToString();
			int myID = int.Parse(tempID == "" ? "1" : tempID.ToString());

			// addTime is written in DateTime's default, culture-dependent text form, and the two
			// strings have their single quotes doubled.
			string insertCmd = "INSERT INTO SoftDown_SoftLink (LinkID,LinkName,Address,Hits,AddTime,SoftID,Special,UserLevel) VALUES (" + myID + ",'" + linkName.Replace("'","''") + "','" + address.Replace("'","''") + "'," + hits + ",'" + addTime + "'," + softID + "," + special + "," + userLevel + ")";
			OleDbCommand myCommand = new OleDbCommand(insertCmd,myConnection);
			try 
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				// -1 marks a failed insert. Otherwise the precomputed ID is returned.
				myID = -1;
			}
			finally 
			{
				myConnection.Close();
			}

			return myID;
		}

		/// <summary>
		/// 修改镜像的软件编号
		/// </summary>
		/// <param name="softID">指定的软件ID</param>
		/// <returns></returns>
		public int UpdateSoftLinks(int softID,int tempID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Moves every link whose SoftID equals tempID over to softID in one statement and
			// returns how many moved. For example, three links stored under tempID 5 give a result
			// of 3, and all three then carry softID 12 if that was passed.
			OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_SoftLink SET	SoftID = " + softID + " WHERE SoftID = " + tempID,myConnection);
			int myResult = 0;
			try 
			{
				myConnection.Open();
				myResult = myCommand.ExecuteNonQuery();
			}
			catch
			{
				myResult = -1;
			}
			finally 
			{
				myConnection.Close();
			}

			return myResult;
		}

		/// <summary>
		/// 修改软件镜像信息
		/// </summary>
		/// <param name="linkID"></param>
		/// <param name="linkName"></param>
		/// <param name="address"></param>
		/// <param name="addTime"></param>
		/// <param name="softID"></param>
		/// <param name="special"></param>
		/// <param name="userLevel"></param>
		/// <returns></returns>
		public int UpdateSoftLink(int linkID, string linkName, string address, DateTime addTime, int softID, int special, int userLevel)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Hits is not part of the update, so the counter keeps its stored value.
			OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_SoftLink SET	LinkName = '" + linkName.Replace("'","''") + "',Address = '" + address.Replace("'","''") + "',AddTime = '" + addTime + "',SoftID = " + softID + ",Special = " + special + ",UserLevel = " + userLevel + " WHERE LinkID = " + linkID,myConnection);
			int myResult = 0;
			try 
			{
				myConnection.Open();
				// Returns the number of rows changed, 0 for an unknown linkID, or -1 on any error.
				myResult = myCommand.ExecuteNonQuery();
			}
			catch
			{
				myResult = -1;
			}
			finally 
			{
				myConnection.Close();
			}

			return myResult;
		}

		/// <summary>
		/// 删除指定镜像
		/// </summary>
		/// <param name="softLinkID">镜像ID</param>
		/// <returns></returns>
		public int DeleteSoftLink(int softLinkID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Removes one mirror by LinkID and follows the same 0 and -1 result rules as the
			// update methods.
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM SoftDown_SoftLink WHERE LinkID = " + softLinkID,myConnection);
			int myResult = 0;
			try 
			{
				myConnection.Open();
				myResult = myCommand.ExecuteNonQuery();
			}
			catch
			{
				myResult = -1;
			}
			finally 
			{
				myConnection.Close();
			}

			return myResult;
		}
	}
}
