/*
 * Reads and writes CatProduct rows, which pair a product with a category, over OleDb using
 * ConnectionString.GetConnectionString. CatProductDetails holds one row's four columns. Each
 * CatProductDB method opens its own connection, builds SQL text by concatenating the argument
 * values, and closes the connection before returning, except GetCatProducts, whose returned reader
 * holds it. Writes return the affected row count, or -1 when execution throws.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

namespace quatetra{
	public class CatProductDetails
	{
		public int CategoryID;
		public int ProductID;
		public int Sort;
		public DateTime AddTime;
		public CatProductDetails(){
		}
	}

	public class CatProductDB
	{
		//获取分类值列表记录表
		public OleDbDataReader GetCatProducts(){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT * FROM CatProduct ORDER BY CatProductID";
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			// CloseConnection ties the connection to the reader, so the caller must close the
			// reader to release the connection.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//获取单个分类值记录明细
		public CatProductDetails GetCatProductDetails(int catProductID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT CategoryID,ProductID,Sort,AddTime";
				sql+= " FROM CatProduct";
				sql+= " WHERE	CategoryID = "+ catProductID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			OleDbDataReader dr = cmd.ExecuteReader();

			// If no row matches, the caller gets an object with zero ids and sort and
			// DateTime.MinValue as AddTime.
			CatProductDetails catProductDetails = new CatProductDetails();
			if (dr.HasRows)
			{
				dr.Read();
				// The argument is copied here rather than read, so ordinals 1 to 3 follow the
				// SELECT column order.
				catProductDetails.CategoryID = catProductID;
				catProductDetails.ProductID = dr.GetInt32(1);
				catProductDetails.Sort = dr.GetInt32(2);
				catProductDetails.AddTime = dr.GetDateTime(3);
			}
			conn.Close();
			return catProductDetails;
		}
	
		//增加新分类值
		public int AddCatProduct(int categoryID,int productID,int sort,DateTime addTime){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "INSERT INTO CatProduct (CategoryID,ProductID,Sort,AddTime)";
				sql+= " VALUES (";
				sql+= categoryID+",";
				sql+= productID+",";
				sql+= sort+",";
				// The date is inlined as its current-culture string in quotes, so the database
				// must be able to parse that text.
				sql+= "'"+ addTime + "'";
				sql+= " )";
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			int iReturn = -1;
			// Open is outside the try, so a connection failure throws rather than returning -1.
			conn.Open();


			try{
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			conn.Close();
			return iReturn;
		}

		//更新分类值
		public int UpdateCatProduct(int categoryID,int productID,int sort,DateTime addTime){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "UPDATE CatProduct SET";
				sql+= "	ProductID = " + productID;
				sql+= ",Sort = " + sort;
				sql+= ",AddTime = '" + addTime + "'";
				// ProductID is both set and matched, so only Sort and AddTime of an existing pair
				// change; 0 means no such pair.
				sql+= " WHERE CategoryID = " + categoryID + " AND ProductID = " + productID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			int iReturn = 0;
			try
			{
				conn.Open();
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			conn.Close();
			return iReturn;
		}

		//删除分类值
		public int DeleteCatProduct(int productID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql;
			sql = "DELETE FROM CatProduct WHERE ProductID = " + productID ;
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			int iReturn = 0;
			try
			{
				conn.Open();
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			finally{
				conn.Close();
			}
			return iReturn;
		}

		//判断是否存在该分类值
		public bool IsCatProductExist(int categoryID, int productID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "SELECT COUNT(*) FROM CatProduct WHERE ProductID = "+ productID + " AND CategoryID = "+categoryID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			// COUNT(*) is parsed from its text form, and any count above zero means the pair
			// exists.
			int iReturn = int.Parse(cmd.ExecuteScalar().ToString());
			conn.Close();

			return (iReturn>0) ? true:false;
		}
		
		//取得产品的所有分类ID
		public string GetProductParentIDs(int productID){
			string sReturn = "";
			
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "SELECT CategoryID FROM CatProduct WHERE ProductID = "+ productID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			
			OleDbDataReader dr = cmd.ExecuteReader();
			while (dr.Read())
				sReturn+= dr.GetInt32(0).ToString()+",";
			// Strips the trailing comma, so rows 3 and 7 give "3,7," then "3,7"; no rows returns
			// an empty string.
			if(sReturn.Length>1)sReturn = sReturn.Remove(sReturn.Length-1,1);
			
			conn.Close();
			return sReturn;
		}
		
		public int GetFirstProductCategoryID(int productID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				// Ordering by AddTime ascending picks the category the product was linked to
				// earliest.
				sql+= "SELECT Top 1 CategoryID FROM CatProduct WHERE ProductID = "+ productID+" order by AddTime asc";
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			conn.Open();
			object v = cmd.ExecuteScalar();
			conn.Close();
			// ExecuteScalar gives null when no row matches, and that case returns 0.
			if(v != null) return int.Parse(v.ToString());
			else return 0;
		}
	}

}
