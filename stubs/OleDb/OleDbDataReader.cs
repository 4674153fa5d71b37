// Stand-in for System.Data.OleDb.OleDbDataReader and OleDbDataAdapter: the rows of a query, read at once from SQLite
// (so no read lock is held while the code writes through another connection) with the types Jet returned.
// An adapter on an Excel connection reads the sheet named in "SELECT * FROM [Sheet1$]" through ExcelDataReader,
// the first row giving the column names. Only the members the code calls, and what data binding needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbDataReader : DbDataReader
	{
		internal string[] Names;
		internal Type[] Types;
		internal List<object[]> Rows = new List<object[]>();
		private int position = -1;
		private bool closed;
		private OleDbConnection closeWith;

		internal OleDbDataReader(SqliteDataReader r, OleDbConnection closeWith)
		{
			this.closeWith = closeWith;
			int n = r.FieldCount;
			Names = new string[n];
			Types = new Type[n];
			for (int i = 0; i < n; i++)
			{
				Names[i] = r.GetName(i);
				Types[i] = JetSql.TypeOf(r.GetDataTypeName(i));
			}
			while (r.Read())
			{
				object[] row = new object[n];
				for (int i = 0; i < n; i++)
				{
					object raw;
					try { raw = r.GetValue(i); }
					catch (FormatException) { raw = r.GetString(i); }
					row[i] = JetSql.FromSqlite(raw, Types[i]);
				}
				Rows.Add(row);
			}
			// A column with no declared type, such as an expression, takes the type of its first
			// non-null value, or string when every value is null, where the provider reports the
			// column's own type.
			for (int i = 0; i < n; i++)
				if (Types[i] == null)
				{
					Types[i] = typeof(string);
					foreach (object[] row in Rows)
						if (!(row[i] is DBNull)) { Types[i] = row[i].GetType(); break; }
				}
		}

		public override bool Read()
		{
			if (closed || position >= Rows.Count) return false;
			position++;
			return position < Rows.Count;
		}

		public override bool HasRows { get { return Rows.Count > 0; } }
		public override bool IsClosed { get { return closed; } }
		public override int FieldCount { get { return Names.Length; } }
		public override int Depth { get { return 0; } }
		public override int RecordsAffected { get { return -1; } }
		public override bool NextResult() { return false; }

		public override void Close()
		{
			closed = true;
			if (closeWith != null) closeWith.Close();
		}

		public override object GetValue(int i)
		{
			if (position < 0 || position >= Rows.Count) throw new InvalidOperationException("No data exists for the row/column.");
			return Rows[position][i];
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = GetValue(i);
			return n;
		}

		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < Names.Length; i++)
				if (string.Compare(Names[i], name, true) == 0) return i;
			throw new IndexOutOfRangeException(name);
		}

		public override object this[int i] { get { return GetValue(i); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override string GetName(int i) { return Names[i]; }
		public override Type GetFieldType(int i) { return Types[i]; }
		/// <summary>
		/// Returns the .NET type name, such as Int32, whereas the OleDb reader returns the
		/// provider's type name.
		/// </summary>
		public override string GetDataTypeName(int i) { return Types[i].Name; }
		public override bool IsDBNull(int i) { return GetValue(i) is DBNull; }
		public override string GetString(int i) { return (string)Convert.ChangeType(GetValue(i), typeof(string)); }
		public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
		public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
		public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
		public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
		public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
		public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
		public override bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
		public override byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
		public override char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
		public override Guid GetGuid(int i) { return new Guid(GetString(i)); }
		public override DateTime GetDateTime(int i) { return JetSql.ToDate(GetValue(i)); }
		/// <summary>
		/// Byte and character streaming throw in this stub; the real reader copies data out of
		/// binary and text columns.
		/// </summary>
		public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
		public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this, closeWith != null); }

		public override DataTable GetSchemaTable()
		{
			// Only ColumnName, ColumnOrdinal and DataType are filled, whereas the provider's
			// schema table has many more columns.
			DataTable schema = new DataTable("SchemaTable");
			schema.Columns.Add("ColumnName", typeof(string));
			schema.Columns.Add("ColumnOrdinal", typeof(int));
			schema.Columns.Add("DataType", typeof(Type));
			for (int i = 0; i < FieldCount; i++) schema.Rows.Add(new object[] { Names[i], i, Types[i] });
			return schema;
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, connection);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			OleDbConnection connection = SelectCommand.Connection;
			DataTable table = dataSet.Tables[srcTable];
			if (table == null) table = dataSet.Tables.Add(srcTable);
			if (connection.IsExcel) return FillFromExcel(table, connection.DataSource);

			bool opened = connection.Sqlite == null;
			if (opened) connection.Open();
			try
			{
				OleDbDataReader reader = SelectCommand.ExecuteReader();
				int[] columns = new int[reader.FieldCount];
				List<string> used = new List<string>();
				for (int i = 0; i < reader.FieldCount; i++)
				{
					string name = reader.Names[i];
					for (int n = 1; used.Contains(name.ToLower()); n++)
						name = reader.Names[i] + n;
					used.Add(name.ToLower());
					if (!table.Columns.Contains(name)) table.Columns.Add(name, reader.Types[i]);
					columns[i] = table.Columns[name].Ordinal;
				}
				foreach (object[] row in reader.Rows)
				{
					DataRow dr = table.NewRow();
					for (int i = 0; i < row.Length; i++) dr[columns[i]] = row[i];
					table.Rows.Add(dr);
				}
				return reader.Rows.Count;
			}
			finally
			{
				if (opened) connection.Close();
			}
		}

		private int FillFromExcel(DataTable table, string path)
		{
			// Only the sheet name is taken from the SELECT; any column list or WHERE clause is
			// ignored and every row of that sheet is loaded, or of the first sheet when no name
			// matches.
			Match sheet = Regex.Match(SelectCommand.CommandText, @"\[(.+?)\$\]");
			string sheetName = sheet.Success ? sheet.Groups[1].Value : "";
			int count = 0;
			using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read))
			using (ExcelDataReader.IExcelDataReader excel = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					if (sheetName != "" && string.Compare(excel.Name, sheetName, true) != 0) continue;
					bool header = true;
					while (excel.Read())
					{
						if (header)
						{
							for (int i = 0; i < excel.FieldCount; i++)
							{
								string name = Convert.ToString(excel.GetValue(i));
								if (name == "" || table.Columns.Contains(name)) name = "F" + (i + 1);
								// Columns are typed object here, whereas the Jet Excel driver
								// infers a type for each column from its first rows.
								table.Columns.Add(name, typeof(object));
							}
							header = false;
							continue;
						}
						DataRow dr = table.NewRow();
						for (int i = 0; i < excel.FieldCount && i < table.Columns.Count; i++)
							dr[i] = excel.GetValue(i) == null ? DBNull.Value : excel.GetValue(i);
						table.Rows.Add(dr);
						count++;
					}
					break;
				} while (excel.NextResult());
			}
			return count;
		}
	}
}
