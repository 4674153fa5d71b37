/*
 * Stores the list of site templates in the Template table, one row per template with its display
 * name, folder and sort value. TemplateDetails holds one row's fields. The other methods check for
 * an existing folder, list all rows, or add, update and delete a row, each opening and closing its
 * own connection. IDs are assigned as Max(TemplateID) + 1, and the Name column is always written
 * in square brackets.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
    /// 模板信息类
	/// </summary>
	public class TemplateDetails
	{
		/// <summary>模板ID</summary>
		public int TemplateID;
		/// <summary>模板名称</summary>
		public string Name;
		/// <summary>模板文件夹</summary>
		public string Folder;
		/// <summary>排序</summary>
		public int Sort;

		public TemplateDetails()
		{
		}
	}

	/// <summary>
    /// 模板操作类
	/// </summary>
	public class TemplateDB
	{
		/// <summary>
		/// 判断模板名称是否已经存在
		/// </summary>
		/// <param name="folderName">模板名称</param>
		/// <returns></returns>
		public bool IsTemplateExist(string folderName)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Despite the parameter's description, the match is on the Folder column. Appending an
			// empty string makes a null folderName search for an empty folder, and doubled quotes
			// keep a name like O'Neil intact.
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(Folder) FROM Template WHERE Folder = '" + (folderName + "").Replace("'","''") +"'",myConnection);
			myConnection.Open();
			// The unboxing cast requires the provider to return COUNT as Int32. A value of any
			// other type would throw InvalidCastException.
			int count = (int)myCommand.ExecuteScalar();
			myConnection.Close();

			return (count > 0);
		}

		/// <summary>
		/// 取回所有的模板
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetTemplates()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Template ORDER BY TemplateID",myConnection);
			myConnection.Open();
			// Closing the returned reader also closes its connection.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取回指定模板详情
		/// </summary>
		/// <param name="templateID">模板ID</param>
		/// <returns></returns>
		public TemplateDetails GetTemplateDetials(int templateID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Name is bracketed so the column is not read as a keyword. The column order must
			// match the ordinals read below.
			OleDbCommand myCommand = new OleDbCommand("SELECT TemplateID,[Name],Folder,Sort FROM Template WHERE	TemplateID = " + templateID,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();
			TemplateDetails myDetails = new TemplateDetails();

			// No matching row yields an unfilled TemplateDetails, not null. A NULL Name or Folder
			// would make GetString throw.
			if (dr.HasRows)
			{
				dr.Read();
				myDetails.TemplateID = templateID;
				myDetails.Name = dr.GetString(1);
				myDetails.Folder = dr.GetString(2);
				myDetails.Sort = dr.GetInt32(3);
			}
			
			myConnection.Close();

			return myDetails;
		}

		/// <summary>
		/// 添加新模板
		/// </summary>
		/// <param name="name">模板名称</param>
		/// <param name="folder">文件夹名</param>
		/// <param name="sort">排序</param>
		/// <returns></returns>
		public int AddTemplate(string name, string folder, int sort)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// An empty table makes Max return NULL, so the first template gets ID 1. Errors in
			// this lookup are not caught; only a failed insert becomes -1.
			OleDbCommand cmd = new OleDbCommand("SELECT Max(TemplateID) + 1 FROM Template",myConnection);
			string tempID = cmd.ExecuteScalar().ToString();
			int myID = int.Parse(tempID == "" ? "1" : tempID.ToString());

			string insertCmd = "INSERT INTO Template (TemplateID,[Name],Folder,Sort) VALUES (" + myID + ",'" + name.Replace("'","''") + "','" + folder.Replace("'","''") + "'," + sort + ")";
			OleDbCommand myCommand = new OleDbCommand(insertCmd,myConnection);
			try 
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				myID = -1;
			}
			finally 
			{
				myConnection.Close();
			}

			return myID;
		}

		/// <summary>
		/// 修改模板信息
		/// </summary>
		/// <param name="templateID">模板ID</param>
		/// <param name="name">模板名称</param>
		/// <param name="folder">文件夹名</param>
		/// <param name="sort">排序</param>
		/// <returns></returns>
		public int UpdateTemplate(int templateID, string name, string folder, int sort)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns the number of rows changed, so 0 means the ID was not found and -1 means the
			// statement failed.
			OleDbCommand myCommand = new OleDbCommand("UPDATE Template SET	[Name] = '" + name.Replace("'","''") + "',Folder = '" + folder.Replace("'","''") + "',Sort = " + sort + " WHERE TemplateID = " + templateID,myConnection);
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
		/// 删除指定模板
		/// </summary>
		/// <param name="templateID">模板ID</param>
		/// <returns></returns>
		public int DeleteTemplate(int templateID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Deletes only the Template row. Folders on disk are not touched here.
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Template WHERE TemplateID = " + templateID,myConnection);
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
