/*
 * Backs up and restores the SQL Server database named in the SQLConnString app setting, using
 * SQLDMO COM objects. The constructor parses the server, login, password and database name out of
 * that setting once. DbBackup and DbRestore then connect with those fields, run one full-database
 * operation against the given file path, and disconnect in a finally block.
 */
using System;
using System.Configuration;

namespace quatetra
{
	public class DbOperator
	{
		private string server;
		private string uid;
		private string pwd;
		private string database; //相应备份文件所要存放的数据库名称
		private string conn;


		public DbOperator()
		{
			conn=ConfigurationSettings.AppSettings["SQLConnString"];
			// The whole string is lowercased so that lookups such as "pwd=" match in any case; as
			// a result server, uid and database are also stored in lowercase.
			conn=conn.ToLower();
			server=Cut(conn,"server=");
			uid=Cut(conn,"uid=");
			// The password is cut from the original setting so that its case is kept. The start
			// offset and length come from the lowercased copy, which has the same length as the
			// original.
			pwd=ConfigurationSettings.AppSettings["SQLConnString"].Substring(conn.IndexOf("pwd=")+4,Cut(conn,"pwd=").Length);
			database=Cut(conn,"database=");
		}

		/// <summary>
		/// Returns the text after the first occurrence of bg, up to the next ';' or the end of str.
		/// For example, Cut("server=a;uid=sa;pwd=x","uid=") takes "uid=sa;pwd=x", finds ';' at
		/// index 6 and returns "sa". If bg is absent, IndexOf gives -1 and Substring throws.
		/// </summary>
		public string Cut(string str,string bg)
		{
			string tmpstr=str.Substring(str.IndexOf(bg),str.Length-str.IndexOf(bg));
			int end=tmpstr.IndexOf(";");
			if(end<0) end=tmpstr.Length;
			tmpstr=tmpstr.Substring(bg.Length,end-bg.Length);
			return tmpstr;
		}
		#region 数据备份
		public bool DbBackup(string filePath)
		{
			//备份数据库
			SQLDMO.Backup oBackup=new SQLDMO.BackupClass();
			SQLDMO.SQLServer oSQLServer=new SQLDMO.SQLServerClass();
			bool bResult=false;
			try
			{
				// False selects SQL Server authentication with the uid and pwd parsed in the
				// constructor.
				oSQLServer.LoginSecure=false;
				//连接数据库服务器
				oSQLServer.Connect(server,uid,pwd);
				//每次执行备份时的Action参数都应该为SQLDMOBackup_Database
				oBackup.Action=SQLDMO.SQLDMO_BACKUP_TYPE.SQLDMOBackup_Database;
				//备份数据库
				oBackup.Database=database;
				//备份文件全限定路径名称
				oBackup.Files=filePath;
				//备份数据库的文件名
				oBackup.BackupSetName=database;
				//对备份文件的描述
				oBackup.BackupSetDescription="DataBaseBackup";
				//是否将本次备份与相应的媒体文件集(也就是将目的文件)中的原来的内容合并，如果值为false则进行合并
				oBackup.Initialize=true;
				//进行备份数据库的操作，现在我们已经设置了所需要的属性，而且不出现异常的话，
				//我们就可以正常执行备份功能了
				oBackup.SQLBackup(oSQLServer);
				bResult=true;
			}
			catch
			{
				bResult=false;
				// The original exception reaches the caller after the finally block disconnects,
				// so callers see failures as exceptions.
				throw;
			}
			finally
			{
				oSQLServer.DisConnect();
			}
			return bResult;
		}
		#endregion
		#region 数据恢复
		/// <summary>
		/// Overwrites the configured database from the first backup set in filePath (FileNumber 1,
		/// ReplaceDatabase true). It follows the same connect, rethrow and disconnect pattern as
		/// DbBackup.
		/// </summary>
		public bool DbRestore(string filePath)
		{
			//恢复数据库
			SQLDMO.Restore oRestore=new SQLDMO.RestoreClass();
			SQLDMO.SQLServer oSQLServer=new SQLDMO.SQLServerClass();
			bool bResult=false;
			try
			{
				oSQLServer.LoginSecure=false;
				//连接服务器
				oSQLServer.Connect(server,uid,pwd);
				//每次执行恢复时的Action参数都应该为SQLDMORestore_Database
				oRestore.Action=SQLDMO.SQLDMO_RESTORE_TYPE.SQLDMORestore_Database;
				//表示恢复的数据库
				oRestore.Database=database;
				//需要恢复的文件路径名称
				oRestore.Files=filePath;
				//如果媒体中有多个备份集，则指定要恢复的备份集的顺序号
				oRestore.FileNumber=1;
				//同备份相似，设置为TRUE表示要覆盖已经存在的数据库
				oRestore.ReplaceDatabase=true;
				//执行数据库的恢复操作，现在可以执行正式的恢复操作了
				oRestore.SQLRestore(oSQLServer);
				bResult=true;
			}
			catch
			{
				bResult=false;
				throw;
			}
			finally
			{
				oSQLServer.DisConnect();
			}
			return bResult;
		}
		#endregion 
	}
}
