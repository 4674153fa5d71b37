// Stand-in for System.Data.OleDb.OleDbCommand, OleDbParameter and OleDbParameterCollection: runs the Jet SQL the
// code sends on the SQLite database of its OleDbConnection, binding the ? parameters in the order they were added.
// Only the members the code calls.
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbParameter
	{
		public string ParameterName;
		/// <summary>
		/// A parameter built from a value keeps VarWChar here instead of a type inferred from that
		/// value; ToSqlite converts by the value's own type, so only the date types set through the
		/// other constructors change conversion.
		/// </summary>
		public OleDbType OleDbType = OleDbType.VarWChar;
		public int Size;
		public object Value;

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		public OleDbParameter(string name, OleDbType dataType)
		{
			ParameterName = name;
			OleDbType = dataType;
		}

		public OleDbParameter(string name, OleDbType dataType, int size)
		{
			ParameterName = name;
			OleDbType = dataType;
			// Size is stored but never applied when binding, so long strings are not truncated to
			// it as the OleDb provider does.
			Size = size;
		}
	}

	public class OleDbParameterCollection : CollectionBase
	{
		public OleDbParameter Add(OleDbParameter parameter)
		{
			List.Add(parameter);
			return parameter;
		}

		public OleDbParameter Add(string name, OleDbType dataType)
		{
			return Add(new OleDbParameter(name, dataType));
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			return Add(new OleDbParameter(name, value));
		}

		public OleDbParameter this[int index]
		{
			get { return (OleDbParameter)List[index]; }
		}
	}

	public class OleDbCommand : IDisposable
	{
		public string CommandText;
		public OleDbConnection Connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand() { }

		public OleDbCommand(string commandText)
		{
			CommandText = commandText;
		}

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		internal SqliteCommand Prepare()
		{
			if (Connection == null || Connection.Sqlite == null)
				throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
			int markers;
			SqliteCommand cmd = new SqliteCommand(JetSql.Translate(CommandText, out markers), Connection.Sqlite);
			for (int i = 0; i < markers && i < parameters.Count; i++)
				cmd.Parameters.Add(new SqliteParameter("@p" + i, JetSql.ToSqlite(parameters[i].Value, parameters[i].OleDbType)));
			return cmd;
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = Prepare())
				return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			OleDbDataReader reader = ExecuteReader();
			object value = reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
			reader.Close();
			return value;
		}

		public OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			using (SqliteCommand cmd = Prepare())
			using (SqliteDataReader r = cmd.ExecuteReader())
				return new OleDbDataReader(r, (behavior & CommandBehavior.CloseConnection) != 0 ? Connection : null);
		}

		public void Dispose() { }
	}
}
