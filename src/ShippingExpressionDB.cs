/*
 * Keeps named shipping-fee expressions in the ShippingExpression table. It uses the same per-call
 * OleDb connection pattern as the area code. Lists come back as open readers that the caller must
 * close; single lookups fill a ShippingExpressionDetails. Add, update and delete return an id or a
 * row count, or -1 when the command fails.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra 
{
	/// <summary>
	/// A plain holder filled by GetShippingExpressionDetails; fields stay default when no row
	/// matches.
	/// </summary>
	public class ShippingExpressionDetails
	{		
		public int ShippingExpressionID;
		
		public string Name;

		public string Expression;
	}

	//物流费用
	public class ShippingExpressionDB
	{

		//取得物流费用列表
		public OleDbDataReader GetShippingExpressions()
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT * FROM ShippingExpression ORDER BY ShippingExpressionID",myConnection);			
			myConnection.Open();
			// The connection closes only when the caller closes the returned reader.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//取得物流费用的详细情况
		public ShippingExpressionDetails GetShippingExpressionDetails(int shippingExpressionID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT ShippingExpressionID,[Name],Expression FROM ShippingExpression WHERE" 
				+ "	ShippingExpressionID = " + shippingExpressionID,myConnection);
			myConnection.Open() ;
			OleDbDataReader dr = myCommand.ExecuteReader();
			ShippingExpressionDetails shippingExpressionDetails = new ShippingExpressionDetails();
			// No match leaves the returned object with ID 0 and null strings.
			if(dr.HasRows)
			{
				dr.Read();
				shippingExpressionDetails.ShippingExpressionID = shippingExpressionID;
				// There is no DBNull guard here, so a NULL Name or Expression makes GetString
				// throw.
				shippingExpressionDetails.Name = dr.GetString(1);
				shippingExpressionDetails.Expression = dr.GetString(2);
			}
			myConnection.Close();			
			return shippingExpressionDetails;
		}

		//添加物流费用
		public int AddShippingExpression(string name,string expression)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// Max + 1 is NULL on an empty table, and its "" text maps to id 1 on the next line.
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ShippingExpressionID) + 1 FROM ShippingExpression",myConnection);			
			string resultString = myCommand.ExecuteScalar().ToString();
			int id = int.Parse(resultString == "" ? "1": resultString.ToString());
			myCommand = new OleDbCommand("INSERT INTO ShippingExpression (ShippingExpressionID,[Name],Expression) VALUES ("
				+ id + ",?,?)",myConnection);
			myCommand.Parameters.AddWithValue("@Name",name);
			myCommand.Parameters.AddWithValue("@Expression",expression);

			// Only the insert is inside the try; a failure returns -1 instead of the id.
			try{
				myCommand.ExecuteNonQuery();
			}catch{
				id = -1;
			}finally{
				myConnection.Close();			
			}
			return id;
		}

		//更新物流费用
		public int UpdateShippingExpression(int shippingExpressionID,string name,string expression)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("UPDATE ShippingExpression SET\t[Name] = ?,Expression = ?" 
				+ " WHERE ShippingExpressionID = " + shippingExpressionID,myConnection);	
			myCommand.Parameters.AddWithValue("@Name",name);
			myCommand.Parameters.AddWithValue("@Expression",expression);
			int ret = 0;
			try{
				myConnection.Open();
				// Returns 0 when the id is absent, or -1 on error.
				ret = myCommand.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}

		//删除物流费用
		public int DeleteShippingExpression(int shippingExpressionID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("DELETE FROM ShippingExpression WHERE ShippingExpressionID = " + shippingExpressionID,myConnection);	
			int ret = 0;
			try{
				myConnection.Open();
				// Returns the number of rows deleted: 1, 0 if already gone, or -1 on failure.
				ret = myCommand.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}
	}
}
