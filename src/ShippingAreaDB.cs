/*
 * Reads and writes the ShippingArea table, whose rows form a tree: each row's ParentID points at
 * its parent area, and 0 marks a top-level area. Every method opens its own OleDb connection from
 * ConnectionString.GetConnectionString(). Methods that return a reader pass
 * CommandBehavior.CloseConnection, so the connection stays open until the caller closes the
 * reader; the other methods close it before returning. Write methods report failure as -1 instead
 * of throwing, and deleting an area also removes its ShippingPrice rows.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra 
{
	//物流地区设置
	public class ShippingAreaDB
	{
		//取得物流地区列表
		public OleDbDataReader GetShippingAreas()
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT * FROM ShippingArea ORDER BY ShippingAreaID",myConnection);			
			myConnection.Open();
			// The caller must close the returned reader, which also closes the connection.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//取得物流地区名称
		public string GetShippingAreaName(int areaID)
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT [Name] FROM ShippingArea WHERE ShippingAreaID = " + areaID,myConnection);			
			myConnection.Open();
			// ExecuteScalar returns null when no row matches, so an unknown areaID makes the
			// ToString call throw; a NULL name gives "".
			string Name = myCommand.ExecuteScalar().ToString();
			myConnection.Close();					
			return Name;
		}

		//取得物流地区的详细情况
		public ShippingAreaDetails GetShippingAreaDetails(int shippingAreaID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT ShippingAreaID,[Name],Code,ParentID,Description,Sort FROM ShippingArea WHERE" 
				+ "	ShippingAreaID = " + shippingAreaID,myConnection);
			myConnection.Open() ;
			OleDbDataReader dr = myCommand.ExecuteReader();
			// When no row matches, the object comes back with default fields (ID 0, strings null).
			ShippingAreaDetails shippingAreaDetails = new ShippingAreaDetails();
			if(dr.HasRows)
			{
				dr.Read();
				shippingAreaDetails.ShippingAreaID = shippingAreaID;
				// Ordinals follow the SELECT column list; column 0 is skipped because the
				// requested id is stored directly.
				shippingAreaDetails.Name = dr.GetString(1);
				// Code may be NULL, and GetString throws on DBNull, so the catch maps a NULL Code
				// to "". Description and the int columns have no such guard.
				try{
					shippingAreaDetails.Code = dr.GetString(2);
				}catch{
					shippingAreaDetails.Code = "";
				}
				shippingAreaDetails.ParentID = dr.GetInt32(3);
				shippingAreaDetails.Description = dr.GetString(4);
				shippingAreaDetails.Sort = dr.GetInt32(5);
			}
			myConnection.Close();			
			return shippingAreaDetails;
		}

		//添加物流地区
		public int AddShippingArea(string name,string code,int parentID,string description)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// On an empty table Max is NULL, so NULL + 1 is NULL and its ToString is "", which the
			// next line turns into 1. With ids 1 to 7 this gives 8.
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ShippingAreaID) + 1 FROM ShippingArea",myConnection);			
			string resultString = myCommand.ExecuteScalar().ToString();
			int id = int.Parse(resultString == "" ? "1": resultString.ToString());
			// A new area's Sort equals its id, for example 8.
			int sort = id;
			myCommand = new OleDbCommand("INSERT INTO ShippingArea (ShippingAreaID,[Name],Code,ParentID,Description,Sort) VALUES ("
				+ id + ",?,?," + parentID + ",?," + sort + ")",myConnection);
			myCommand.Parameters.AddWithValue("@Name",name);
			myCommand.Parameters.AddWithValue("@Code",code);
			myCommand.Parameters.AddWithValue("@Description",description);

			// Only the insert is covered; an error in the id query above propagates to the caller.
			try{
				myCommand.ExecuteNonQuery();
			}catch{
				id = -1;
			}finally{
				myConnection.Close();			
			}
			return id;
		}

		//更新物流地区
		public int UpdateShippingArea(int shippingAreaID,string name,string code,int parentID,string description)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("UPDATE ShippingArea SET\t[Name] = ?,Code = ?,ParentID = " + parentID
				+ ",Description = ? WHERE ShippingAreaID = " + shippingAreaID,myConnection);	
			myCommand.Parameters.AddWithValue("@Name",name);
			myCommand.Parameters.AddWithValue("@Code",code);
			myCommand.Parameters.AddWithValue("@Description",description);
			int ret = 0;
			try{
				myConnection.Open();
				// Returns the number of rows updated: 0 when the id does not exist, -1 on error.
				ret = myCommand.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}

		//删除物流地区
		public int DeleteShippingArea(int shippingAreaID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand1 
				= new OleDbCommand("DELETE FROM ShippingPrice WHERE ShippingAreaID = " + shippingAreaID,myConnection);		
			OleDbCommand myCommand2 
				= new OleDbCommand("DELETE FROM ShippingArea WHERE ShippingAreaID = " + shippingAreaID,myConnection);	
			int ret = 0;
			try{
				myConnection.Open();
				// Prices go first. If the area delete then fails, the prices stay deleted and -1
				// is returned. Child areas that point at this id are not touched.
				myCommand1.ExecuteNonQuery();
				ret = myCommand2.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}

		//取得物流地区的子地区数
		public int GetSubAreaCount(int parentID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT COUNT(ShippingAreaID) FROM ShippingArea WHERE ParentID = " + parentID,myConnection);			
			myConnection.Open();
			// COUNT always yields one row, so there is no null case here.
			int cnt = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();					
			return cnt;
		}

		//取得子地区列表
		public OleDbDataReader GetSubAreas(int parentID)
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT * FROM ShippingArea WHERE ParentID = " + parentID + " ORDER BY Sort",myConnection);			
			myConnection.Open();
			// Ordered by Sort, unlike GetShippingAreas, which orders by id.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//取得子地区列表
		public OleDbDataReader GetSubAreasForPrice(int parentID)
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT ShippingAreaID,Name,ParentID,Description,Sort FROM ShippingArea WHERE ParentID = " + parentID + " ORDER BY Sort",myConnection);			
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//取得顶级地区
		public OleDbDataReader GetTopShippingAreas()
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT * FROM ShippingArea WHERE ParentID = 0 ORDER BY Sort",myConnection);			
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
	}
}
