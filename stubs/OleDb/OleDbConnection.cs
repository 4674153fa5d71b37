// Stand-in for System.Data.OleDb.OleDbConnection (the Jet/Access OLE DB provider can't be had here): opens the
// "Data Source" of the Jet connection string as a SQLite database through Mono.Data.Sqlite. A connection string with
// "Extended Properties=Excel ..." names an .xls workbook, which OleDbDataAdapter reads through ExcelDataReader.
// Only the members the code calls.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : IDisposable
	{
		private string connectionString;
		internal SqliteConnection Sqlite;

		static OleDbConnection()
		{
			SqliteFunction.RegisterFunction(typeof(JetDateDiff));
			SqliteFunction.RegisterFunction(typeof(JetDatePart));
			SqliteFunction.RegisterFunction(typeof(JetCeiling));
		}

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		internal string DataSource
		{
			get
			{
				Match m = Regex.Match(connectionString, @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
				return m.Success ? m.Groups[1].Value.Trim() : "";
			}
		}

		internal bool IsExcel
		{
			get { return Regex.IsMatch(connectionString, @"Extended Properties\s*=\s*""?Excel", RegexOptions.IgnoreCase); }
		}

		public void Open()
		{
			// An Excel connection opens nothing in this stub, and a second Open is ignored,
			// whereas OleDbConnection.Open throws when the connection is already open.
			if (IsExcel || Sqlite != null) return;
			string file = DataSource;
			if (file == "" || !System.IO.File.Exists(file))
				throw new InvalidOperationException("Database file not found: " + file);
			Sqlite = new SqliteConnection("Data Source=" + file + ";Version=3;");
			Sqlite.Open();
			using (SqliteCommand pragma = new SqliteCommand("PRAGMA busy_timeout=30000", Sqlite))
				pragma.ExecuteNonQuery();
		}

		public void Close()
		{
			if (Sqlite == null) return;
			Sqlite.Close();
			Sqlite.Dispose();
			Sqlite = null;
		}

		public void Dispose()
		{
			Close();
		}

		// Tables: TABLE_NAME of each table; Columns: COLUMN_NAME of the table named in restrictions[2].
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable table = new DataTable();
			// Only TABLE_NAME or COLUMN_NAME is filled, restrictions other than the table name in
			// position 2 are ignored, and any other schema gives an empty table, whereas the
			// provider returns its full schema rowsets.
			if (schema == OleDbSchemaGuid.Tables)
			{
				table.Columns.Add("TABLE_NAME");
				using (SqliteCommand cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table'", Sqlite))
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read()) table.Rows.Add(new object[] { r.GetString(0) });
			}
			else if (schema == OleDbSchemaGuid.Columns)
			{
				table.Columns.Add("COLUMN_NAME");
				string name = Convert.ToString(restrictions[2]).Replace("]", "");
				using (SqliteCommand cmd = new SqliteCommand("PRAGMA table_info([" + name + "])", Sqlite))
				using (SqliteDataReader r = cmd.ExecuteReader())
					while (r.Read()) table.Rows.Add(new object[] { r.GetString(1) });
			}
			return table;
		}
	}

	// Access DateDiff(interval, date1, date2): the number of interval boundaries from date1 to date2.
	[SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
	internal class JetDateDiff : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[1] == null || args[1] is DBNull || args[2] == null || args[2] is DBNull) return DBNull.Value;
			DateTime a = JetSql.ToDate(args[1]);
			DateTime b = JetSql.ToDate(args[2]);
			switch (Convert.ToString(args[0]).ToLower())
			{
				case "h": case "hh": return (long)(new DateTime(b.Year, b.Month, b.Day, b.Hour, 0, 0) - new DateTime(a.Year, a.Month, a.Day, a.Hour, 0, 0)).TotalHours;
				case "m": case "mm": return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
				case "yyyy": return (long)(b.Year - a.Year);
				default: return (long)(b.Date - a.Date).Days;
			}
		}
	}

	// SQL Server DATEPART(hh, date), sent as datepart('hh', date).
	[SqliteFunction(Name = "datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
	internal class JetDatePart : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[1] == null || args[1] is DBNull) return DBNull.Value;
			DateTime d = JetSql.ToDate(args[1]);
			switch (Convert.ToString(args[0]).ToLower())
			{
				case "hh": case "hour": return (long)d.Hour;
				case "dd": case "d": case "day": return (long)d.Day;
				case "mm": case "m": case "month": return (long)d.Month;
				default: return (long)d.Year;
			}
		}
	}

	[SqliteFunction(Name = "ceiling", Arguments = 1, FuncType = FunctionType.Scalar)]
	internal class JetCeiling : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull) return DBNull.Value;
			return (long)Math.Ceiling(Convert.ToDouble(args[0], System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
