/*
 * Backs up and restores the site database to a file whose path is typed in txtFilePath. Page_Load
 * proposes a dated file name. Both button handlers build an absolute path from the application
 * base directory and reject any path outside it through IsInsideBaseDirectory. They then either
 * call DbOperator or, for an Access database, copy the MDB file.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace quatetra.Admin
{
    public class SystemBackup :System.Web.UI.Page
    {
	
		public ConfigDetails config = new ConfigDetails();

		protected System.Web.UI.WebControls.TextBox txtFilePath;
		protected System.Web.UI.WebControls.Button btnBackupDB;
		protected System.Web.UI.WebControls.Button btnRestoreDB;
		protected System.Web.UI.WebControls.Button btnCompress;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The default name carries the date as eight digits (yyyyMMdd). When config.Path
				// is set, the "db/" folder is dropped and the name goes straight under
				// config.Path.
				txtFilePath.Text = config.Path + "db/backup" + DateTime.Now.ToString("yyyyMMdd") + ".cs";
				if(config.Path!="")
					txtFilePath.Text = config.Path + "backup" + DateTime.Now.ToString("yyyyMMdd") + ".cs";
			}
		}
		

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnBackupDB.Click += new System.EventHandler(this.btnBackupDB_Click);
			this.btnRestoreDB.Click += new System.EventHandler(this.btnRestoreDB_Click);
			this.btnCompress.Click += new System.EventHandler(this.btnCompress_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnBackupDB_Click(object sender, System.EventArgs e)
		{
			if (txtFilePath.Text == "")
			{
				Response.Write(WebUtils.ShowMsg("备份路径必须填写"));
			}
			else
			{
				// Without config.Path, the VirtualDir setting is inserted between the base
				// directory and the typed path; with it, the typed path is joined to the base
				// directory directly.
				string fileName = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + txtFilePath.Text;
				if(config.Path != "")
					fileName = AppDomain.CurrentDomain.BaseDirectory + txtFilePath.Text;

				// Checks run in this order: outside the base directory, existing file, then
				// DbType. A DbType other than sqlserver or access writes nothing.
				if (!IsInsideBaseDirectory(fileName))
					Response.Write(WebUtils.ShowMsg("备份路径不正确"));
				else if (File.Exists(fileName))
					Response.Write(WebUtils.ShowMsg("该文件已经存在，请输入别的文件名"));
				else if(ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "sqlserver")
				{
					DbOperator db = new DbOperator();
					if(db.DbBackup(fileName))
						Response.Write("<font color=red>数据库备份成功，请到相应位置下载</font>");
					else
						Response.Write("备份数据库出现错误，请检查数据库与Web程序是否运行于同一服务器上");
				}
				else if(ConfigurationSettings.AppSettings["DbType"].Trim().ToLower() == "access")
				{
					File.Copy(AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["MDBpath"], fileName);
					Response.Write("<font color=red>数据库备份成功，请到相应位置下载</font>");
				}
			}
		}

		private void btnRestoreDB_Click(object sender, System.EventArgs e)
		{
			if (txtFilePath.Text == "")
			{
				Response.Write(WebUtils.ShowMsg("备份路径必须填写"));
			}
			else
			{
				DbOperator db = new DbOperator();
				string fileName = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["VirtualDir"] + txtFilePath.Text;
				if(config.Path != "")
					fileName = AppDomain.CurrentDomain.BaseDirectory + txtFilePath.Text;

				// Unlike backup, restore has no existence check and runs through DbRestore for any
				// DbType.
				if (!IsInsideBaseDirectory(fileName))
					Response.Write(WebUtils.ShowMsg("备份路径不正确"));
				else if( db.DbRestore(fileName) )
					Response.Write("succ");
				else
					Response.Write("备份数据库出现错误");
			}
		}

		/// <summary>
		/// Normalizes both paths and ends the base with a separator, so a sibling folder such as
		/// "site2" does not match "site"; the comparison ignores case. The path must be longer than
		/// the base, so the base directory itself fails, and "base\..\x.bak" normalizes to a path
		/// outside it and fails too. Any exception from GetFullPath returns false.
		/// </summary>
		private static bool IsInsideBaseDirectory(string fileName)
		{
			try
			{
				string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
				if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
					baseDir += Path.DirectorySeparatorChar;
				string fullPath = Path.GetFullPath(fileName);
				return fullPath.Length > baseDir.Length
					&& String.Compare(fullPath, 0, baseDir, 0, baseDir.Length, true) == 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void btnCompress_Click(object sender, System.EventArgs e)
		{
		
		}
    }
}
