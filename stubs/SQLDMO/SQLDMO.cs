// Stand-in for SQL-DMO (Interop.SQLDMO, SQL Server's COM backup/restore API), which commands a server that
// can't be had here. Backup copies the site's database file (MDBpath) to Files; Restore copies Files back over it.
using System;
using System.Configuration;
using System.IO;

namespace SQLDMO
{
	public enum SQLDMO_BACKUP_TYPE { SQLDMOBackup_Database }
	public enum SQLDMO_RESTORE_TYPE { SQLDMORestore_Database }

	public interface SQLServer
	{
		bool LoginSecure { get; set; }
		void Connect(object server, object login, object password);
		void DisConnect();
	}

	public class SQLServerClass : SQLServer
	{
		private bool loginSecure;
		public bool LoginSecure { get { return loginSecure; } set { loginSecure = value; } }
		/// <summary>
		/// Connect and DisConnect do nothing, so the server name, login and password are never
		/// checked.
		/// </summary>
		public void Connect(object server, object login, object password) { }
		public void DisConnect() { }

		internal static string DatabaseFile
		{
			get { return AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["MDBpath"]; }
		}
	}

	public interface Backup
	{
		SQLDMO_BACKUP_TYPE Action { get; set; }
		string Database { get; set; }
		string Files { get; set; }
		string BackupSetName { get; set; }
		string BackupSetDescription { get; set; }
		bool Initialize { get; set; }
		void SQLBackup(SQLServer server);
	}

	public class BackupClass : Backup
	{
		private SQLDMO_BACKUP_TYPE action;
		private string database, files, backupSetName, backupSetDescription;
		private bool initialize;
		public SQLDMO_BACKUP_TYPE Action { get { return action; } set { action = value; } }
		public string Database { get { return database; } set { database = value; } }
		public string Files { get { return files; } set { files = value; } }
		public string BackupSetName { get { return backupSetName; } set { backupSetName = value; } }
		public string BackupSetDescription { get { return backupSetDescription; } set { backupSetDescription = value; } }
		public bool Initialize { get { return initialize; } set { initialize = value; } }

		public void SQLBackup(SQLServer server)
		{
			// Only the file copy happens; Initialize decides whether an existing file at Files is
			// overwritten or File.Copy throws, whereas SQL Server appends a new backup set.
			File.Copy(SQLServerClass.DatabaseFile, files, initialize);
		}
	}

	public interface Restore
	{
		SQLDMO_RESTORE_TYPE Action { get; set; }
		string Database { get; set; }
		string Files { get; set; }
		int FileNumber { get; set; }
		bool ReplaceDatabase { get; set; }
		void SQLRestore(SQLServer server);
	}

	public class RestoreClass : Restore
	{
		private SQLDMO_RESTORE_TYPE action;
		private string database, files;
		private int fileNumber;
		private bool replaceDatabase;
		public SQLDMO_RESTORE_TYPE Action { get { return action; } set { action = value; } }
		public string Database { get { return database; } set { database = value; } }
		public string Files { get { return files; } set { files = value; } }
		public int FileNumber { get { return fileNumber; } set { fileNumber = value; } }
		public bool ReplaceDatabase { get { return replaceDatabase; } set { replaceDatabase = value; } }

		public void SQLRestore(SQLServer server)
		{
			// FileNumber is ignored, and without ReplaceDatabase the copy throws because the
			// database file already exists.
			File.Copy(files, SQLServerClass.DatabaseFile, replaceDatabase);
		}
	}
}
