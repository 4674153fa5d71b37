/*
 * Reads and writes rows of the ProductField table over OleDb, each method opening its own
 * connection and closing it before returning, except the reader-returning methods, which leave the
 * close to the caller. Ids and boolean flags go into the SQL text as literals, while the name and
 * values strings are bound as positional ? parameters. AddProductField computes the new id itself
 * from the current maximum, and the write methods return -1 on a database error instead of
 * throwing.
 */
using System.Data.OleDb;
using System.Data;
namespace quatetra
{
	/// <summary>
	/// One ProductField row; GetProductFieldDetails returns it at defaults (id 0, null strings,
	/// both flags false) when the id has no row.
	/// </summary>
	public class ProductFieldDetails
	{
		public int ProductFieldID;
		public string FieldName;
		public string FieldValues;
		public bool AddToAdvSearch;
		public bool IsMultiple;
	}

	public class ProductFieldDB
	{
		#region Common Methods

		/// <summary>
		/// True for one or more matching rows; the connection is opened outside any try, so a
		/// database error reaches the caller.
		/// </summary>
		public bool IsProductFieldExist(int pfID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM ProductField WHERE ProductFieldID = " + pfID,myConnection);
			myConnection.Open(); 
			int i = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return (i>0);
		}


		/// <summary>
		/// Returns "" both when the id has no row (ExecuteScalar yields null, ToString throws and
		/// the catch swallows it) and on any database error, so callers can't tell a missing row
		/// from an empty name.
		/// </summary>
		public string GetProductFieldName(int pfID)
		{
			string pfName="";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT FieldName FROM ProductField WHERE ProductFieldID = " + pfID,myConnection);
			
			try
			{
				myConnection.Open(); 
				pfName = myCommand.ExecuteScalar().ToString();
				myConnection.Close();
			}
			catch
			{
			}
			return pfName;
		}

		/// <summary>
		/// Unlike GetProductFieldName there is no catch: with no row, ExecuteScalar returns null
		/// and the ToString call throws to the caller.
		/// </summary>
		public string GetProductFieldValues(int pfID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT FieldValues FROM ProductField WHERE ProductFieldID = " + pfID,myConnection);
			myConnection.Open(); 
			string pfValues = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return pfValues;
		}

		/// <summary>
		/// The connection stays open while the reader is in use; CommandBehavior.CloseConnection
		/// closes it only when the caller closes the reader.
		/// </summary>
		public OleDbDataReader GetProductFields()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM ProductField ORDER BY ProductFieldID",myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}

		public OleDbDataReader GetProductFieldsForAdvSearch()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM ProductField WHERE AddToAdvSearch = 1 ORDER BY ProductFieldID",myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		public ProductFieldDetails GetProductFieldDetails(int productFieldID)
		{
			string sqlString = "SELECT ProductFieldID,FieldName,FieldValues,AddToAdvSearch,IsMultiple " +
				"FROM ProductField WHERE	ProductFieldID = " + productFieldID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myConnection.Open(); 
			OleDbDataReader dr = myCommand.ExecuteReader();
			ProductFieldDetails pfd = new ProductFieldDetails();
			if( dr.HasRows )
			{
				dr.Read();
				pfd.ProductFieldID = productFieldID;
				pfd.FieldName = dr.GetString(1);
				pfd.FieldValues = dr.GetString(2);
				// A flag is true only when the column value's string form is exactly "1"; any
				// other text gives false.
				pfd.AddToAdvSearch = ((dr.GetValue(3).ToString()=="1")?true:false);
				pfd.IsMultiple = ((dr.GetValue(4).ToString()=="1")?true:false);
			}

			myConnection.Close();
			return pfd;
		}

		public int AddProductField(string fieldName, string fieldValues, bool addToAdvSearch,bool isMultiple)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			// Max+1 gives the next id, e.g. ids 1, 2, 7 yield 8; on an empty table Max is NULL,
			// its string is "" and the id falls back to 1.
			OleDbCommand myCommand2 = new OleDbCommand("SELECT Max(ProductFieldID) + 1 FROM ProductField",myConnection);
			string Str = myCommand2.ExecuteScalar().ToString();
			int intProductFieldID = int.Parse((Str=="")?"1":Str.ToString());

			OleDbCommand myCommand = new OleDbCommand("INSERT INTO ProductField (ProductFieldID,FieldName,FieldValues,AddToAdvSearch,IsMultiple) "  +
				"VALUES (" + intProductFieldID + ",?,?," +
				((addToAdvSearch)?"1":"0")+ "," +
				((isMultiple)?"1":"0")+ ")" 
				,myConnection);
			// OleDb binds ? placeholders by position, not by name, so these calls must stay in the
			// SQL's order: FieldName, then FieldValues.
			myCommand.Parameters.AddWithValue("@FieldName", fieldName);
			myCommand.Parameters.AddWithValue("@FieldValues", fieldValues);
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				// Only an insert failure turns the id into -1; an error in the id query above is
				// not caught here.
				intProductFieldID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return intProductFieldID;
		}

		/// <summary>
		/// Returns rows affected: 1 when the id exists, 0 when it doesn't, -1 on a database error.
		/// </summary>
		public int UpdateProductField(int productFieldID, string fieldName, string fieldValues, bool addToAdvSearch,bool isMultiple)
		{
			string sqlString ="UPDATE ProductField SET	" +
				"FieldName = ?," +
				"FieldValues = ?," +
				"AddToAdvSearch = " + ((addToAdvSearch)?"1":"0") + "," +
				"IsMultiple = " + ((isMultiple)?"1":"0") + " " +
				"WHERE ProductFieldID = " + productFieldID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myCommand.Parameters.AddWithValue("@FieldName", fieldName);
			myCommand.Parameters.AddWithValue("@FieldValues", fieldValues);
			int ret = 0;

			try
			{
				myConnection.Open(); 
				ret = myCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		/// <summary>
		/// Same return convention as UpdateProductField.
		/// </summary>
		public int DeleteProductField(int productFieldID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM ProductField WHERE ProductFieldID = " + productFieldID,myConnection);
			int ret = 0;
			try
			{
				myConnection.Open(); 
				ret = myCommand.ExecuteNonQuery();
			}
			catch
			{
				ret = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return ret;
		}

		#endregion
	}
}
