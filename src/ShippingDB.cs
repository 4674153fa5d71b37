/*
 * Lists, reads, adds, updates and deletes rows of the Shipping table over OleDb, each method
 * opening its own connection, with GetShippings leaving the close to the caller's reader. Name,
 * Price and Description are bound as positional ? parameters, with Price held as text, while ids
 * are written into the SQL text. AddShipping picks the next id from the current maximum, and the
 * write methods return -1 on a database error.
 */
using System.Data.OleDb;
using System.Data;

namespace quatetra
{
	public class ShippingDetails
	{
		public int ShippingID;	// int
		public string Name;	// nvarchar(50)
		public string Price;	// nvarchar(50)
		public string Description;	// nvarchar(1073741823)
	}

	public class ShippingDB
	{
		/// <summary>
		/// The caller must close the returned reader; CommandBehavior.CloseConnection then closes
		/// the connection.
		/// </summary>
		public OleDbDataReader GetShippings()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Shipping ORDER BY ShippingID" ,myConnection);
			myConnection.Open(); 
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);			
		}

		public ShippingDetails GetShippingDetails(int shippingID)
		{
			// [Name] is bracketed to quote the column identifier. With no matching row the caller
			// gets ShippingID 0 and null strings.
			string sqlString = "SELECT ShippingID,[Name],Price,Description " +
				"FROM Shipping WHERE	ShippingID = " + shippingID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myConnection.Open(); 
			OleDbDataReader dr = myCommand.ExecuteReader();
			ShippingDetails sd = new ShippingDetails();
			if( dr.HasRows )
			{
				dr.Read();
				sd.ShippingID = shippingID;
				sd.Name = dr.GetString(1);
				sd.Price = dr.GetString(2);
				sd.Description = dr.GetString(3);
			}

			myConnection.Close();
			return sd;
		}

		public int AddShipping(string name, string price, string description)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			// Max(ShippingID)+1 gives the new id, e.g. ids 1, 4 yield 5; on an empty table Max is
			// NULL, its string is "" and the id is 1.
			OleDbCommand myCommand2 = new OleDbCommand("SELECT Max(ShippingID) + 1 FROM Shipping",myConnection);
			string Str = myCommand2.ExecuteScalar().ToString();
			int intShippingID = int.Parse((Str=="")?"1":Str.ToString());

			OleDbCommand myCommand = new OleDbCommand("INSERT INTO Shipping (ShippingID,[Name],Price,Description) " +
				"VALUES (" + intShippingID + ",?,?,?)" 
				,myConnection);
			// OleDb binds ? by position, so these calls must follow the placeholder order: Name,
			// Price, Description.
			myCommand.Parameters.AddWithValue("@Name", name);
			myCommand.Parameters.AddWithValue("@Price", price);
			myCommand.Parameters.AddWithValue("@Description", description);
			try
			{
				myCommand.ExecuteNonQuery();
			}
			catch
			{
				intShippingID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return intShippingID;
		}

		/// <summary>
		/// Returns rows affected: 0 when no row has the id, -1 on error.
		/// </summary>
		public int UpdateShipping(int shippingID, string name, string price, string description)
		{
			string sqlString ="UPDATE Shipping SET	" +
				"[Name] = ?," +
				"Price = ?," +
				"Description = ? " +
				"WHERE ShippingID = " + shippingID;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sqlString,myConnection);
			myCommand.Parameters.AddWithValue("@Name", name);
			myCommand.Parameters.AddWithValue("@Price", price);
			myCommand.Parameters.AddWithValue("@Description", description);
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
		/// Same return convention as UpdateShipping.
		/// </summary>
		public int DeleteShipping(int shippingID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Shipping WHERE ShippingID = " + shippingID,myConnection);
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
	}
}
