/*
 * Reads and writes rows of the Email table through OLE DB; each row holds an integer EmailID and
 * the text Centent. Every method opens its own connection from
 * ConnectionString.GetConnectionString() and closes it before returning, except GetEmails, whose
 * returned reader owns the connection. The caller chooses the EmailID on insert. Insert, update
 * and delete return -1 when the command itself fails instead of throwing.
 */
using System;
using System.Data.OleDb;

using quatetra;

namespace quatetra
{
	/// <summary>
	/// 邮件模型信息
	/// </summary>
	public class EmailDetails
	{
		//定义变量
		public int EmailID;
		public string Centent;//模型内容
	}
}


namespace quatetra
{
	/// <summary>
	/// EmailDB 模型数据存取类
	/// </summary>
	public class EmailDB
	{
		/// <summary>
		/// 获取所有邮件模型
		/// </summary>
		/// <returns>模型的只向读取器</returns>
		public OleDbDataReader GetEmails()
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT * FROM Email ORDER BY EmailID",conn );
			conn.Open();
			// CloseConnection ties the connection to the reader, so the caller must close the
			// reader to release it.
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
	
		}

		/// <summary>
		/// 获取邮件模型详细信息
		/// </summary>
		/// <param name="emailID">邮件模型编号</param>
		/// <returns>邮件模型详情</returns>
		public EmailDetails GetEmailDetails(int emailID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT EmailID,Centent FROM Email WHERE\tEmailID = " + emailID.ToString(),conn);
			conn.Open();
			OleDbDataReader reader	= cmd.ExecuteReader();
			EmailDetails emailDetails	= new EmailDetails();
			// A missing row still yields an object: EmailID echoes the argument and Centent is "",
			// so absence looks the same as empty content.
			if(reader.HasRows)
			{
				reader.Read(); //读取数据记录
				emailDetails.EmailID	= emailID;
				emailDetails.Centent = reader.GetString(1);
			}
			else
			{
				emailDetails.EmailID	= emailID;
				emailDetails.Centent = "";
			}
			conn.Close();

			return emailDetails;
		}





		// /<summary>
		// /添加邮件模型
		// /</summary>
		// /<param name="emailID">邮件模型编号</param>
		// /<returns>-1失败，其他成功</returns>
		public int AddEmail(int emailID,string centent)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			// Single quotes are doubled so that text such as it's becomes 'it''s' inside the SQL
			// literal.
			OleDbCommand cmd		= new OleDbCommand("INSERT INTO Email (EmailID,Centent) "
				+ "VALUES (" + emailID + ",'"
				+ centent.Replace("'","''") + "')",conn);
			// Only the insert is guarded; a failure in conn.Open above throws to the caller. Any
			// insert error, such as an EmailID that already exists, makes the method return -1;
			// otherwise the given emailID comes back.
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				//说明重复了
				emailID = -1;
			}
			finally
			{
				conn.Close();
			}
			return emailID;
		}


		/// <summary>
		/// 更新邮件模型
		/// </summary>
		/// <param name="emailID">模型编号</param>
		/// <returns>影响行数</returns>
		public int UpdateEmail(int emailID,string centent)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("UPDATE Email SET"
				+ "	Centent = '" + centent.Replace("'","''") + "'"
				+ " WHERE EmailID = "
				+ emailID,conn);
			int result = 0;
			try
			{
				conn.Open();
				// The result is the affected-row count: 0 when no row has that ID, or -1 from the
				// catch when the command fails.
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
		/// 删除邮件模型
		/// </summary>
		/// <param name="emailID">模型编号</param>
		/// <returns>影响行数</returns>
		public int DeleteEmail(int emailID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM Email WHERE EmailID = " + emailID,conn);
			int reslut				= 0;
			try
			{
				conn.Open();
				// Same contract as UpdateEmail: rows deleted, 0 for an unknown ID, -1 on error.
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
		/// 获取指定编号的邮件模型数量
		/// </summary>
		/// <param name="emailID">邮件模型编号</param>
		/// <returns>记录数</returns>
		public int GetEmailIDCount(int emailID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("Select Count(*) FROM Email WHERE EmailID = " + emailID,conn);
			int result				= 0;
			try
			{
				conn.Open();
				// The Count(*) value is parsed from its text; a failure also yields 0, the same as
				// "no such ID".
				result = int.Parse(cmd.ExecuteScalar().ToString());
			}
			catch
			{
				result = 0;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}

	}
}
