/*
 * Manages the Favorite table, which links a member to a product along with the time it was added.
 * Lookups return a FavoriteDetails record, a reader, or a DataTable joined with Product. Writes
 * return an affected-row count or a new ID, with -1 for a failed command. AddFavorite numbers new
 * rows itself from the current maximum FavoriteID. Two cleanup deletes remove favorites by
 * product, or for products whose Storage is zero or less. Reader-returning methods hand their
 * connection to the caller through CloseConnection; every other method closes its own.
 */
using System;
using System.Data.OleDb;
using System.Data;

using quatetra;

namespace quatetra
{
	/// <summary>
	/// 收藏夹信息
	/// </summary>
	public class FavoriteDetails
	{
		//定义变量
		public int FavoriteID;
		public int MemberID;
		public int ProductID;
		public DateTime AddTime;
	}
}


namespace quatetra
{
	/// <summary>
	/// FavoriteDB 收藏夹数据存取类
	/// </summary>
	public class FavoriteDB
	{
		/// <summary>
		/// 获取所有收藏夹
		/// </summary>
		/// <returns>收藏夹列表的只向读取器</returns>
		public OleDbDataReader GetFavorites()
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT * FROM Favorite ORDER BY FavoriteID",conn );

			conn.Open();
			// The caller must close the reader to release the connection.
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
	
		}




		/// <summary>
		/// 获取收藏夹详细信息
		/// </summary>
		/// <param name="favoriteID">收藏夹编号</param>
		/// <returns>收藏夹详情</returns>
		public FavoriteDetails GetFavoriteDetails(int favoriteID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT FavoriteID,MemberID,ProductID,AddTime FROM Favorite WHERE\tFavoriteID = " + favoriteID,conn);
			conn.Open();
			OleDbDataReader reader	= cmd.ExecuteReader();
			FavoriteDetails favoriteDetails	= new FavoriteDetails();
			// When no row matches, the object keeps default fields: FavoriteID, MemberID and
			// ProductID are 0 and AddTime is DateTime.MinValue.
			if(reader.HasRows)
			{
				reader.Read(); //读取数据记录
				favoriteDetails.FavoriteID	= favoriteID;
				favoriteDetails.MemberID = reader.GetInt32(1);
				favoriteDetails.ProductID = reader.GetInt32(2);
				favoriteDetails.AddTime = reader.GetDateTime(3);
			}
			conn.Close();

			return favoriteDetails;
		}


		/// <summary>
		/// 添加新收藏夹信息
		/// </summary>
		/// <param name="memberID">用户编号</param>
		/// <param name="productID">商品编号</param>
		/// <param name="addTime">添加时间</param>
		/// <returns>-1失败，其他成功</returns>
		public int AddFavorite(int memberID,int productID,DateTime addTime)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			// The next ID is Max(FavoriteID)+1, read on the same open connection as the insert. On
			// an empty table Max is NULL, ExecuteScalar returns DBNull whose text is "", and the
			// ID becomes 1. With a maximum of 41 the new row gets 42.
			OleDbCommand cmd		= new OleDbCommand("SELECT Max(FavoriteID) + 1 FROM Favorite",conn);
			string strTemp = cmd.ExecuteScalar().ToString();
			int favoriteID = int.Parse((strTemp == "" ? "1" : strTemp.ToString()));

			// addTime is embedded as its culture-dependent ToString() text inside quotes, so the
			// database has to parse that format as a date.
			cmd = new OleDbCommand("INSERT INTO Favorite (FavoriteID,MemberID,ProductID,AddTime) "
				+ "VALUES (" + favoriteID + ","
				+ memberID + ","
				+ productID + ",'"
				+ addTime + "')",conn);
			// Only the insert is guarded. Errors while opening or reading the maximum propagate;
			// an insert error returns -1, and success returns the new ID.
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				favoriteID = -1;
			}
			finally
			{
				conn.Close();
			}
			return favoriteID;
		}

		/// <summary>
		/// 更新收藏夹信息
		/// </summary>
		/// <param name="favoriteID">收藏夹编号</param>
		/// <param name="memberID">用户编号</param>
		/// <param name="productID">商品编号</param>
		/// <param name="addTime">添加时间</param>
		/// <returns>影响行数</returns>
		public int UpdateFavorite(int favoriteID,int memberID,int productID,DateTime addTime)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			int result = 0;
			// Overwrites member, product and time for one FavoriteID, using the same quoted date
			// text as AddFavorite. It returns the affected-row count, or -1 on error.
			string cmdText = "UPDATE Favorite SET"
				+ "	MemberID = " + memberID + ""
				+ ",ProductID = " + productID + ""
				+ ",AddTime = '" + addTime  + "'"
				+ " WHERE FavoriteID = "
				+ favoriteID
				;
			OleDbCommand cmd		= new OleDbCommand(cmdText,conn);
			
	
			try
			{
				conn.Open();
				result = cmd.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}


		
		/// <summary>
		/// 删除收藏夹
		/// </summary>
		/// <param name="favoriteID">收藏夹编号</param>
		/// <returns>影响行数</returns>
		public int DeleteFavorite(int favoriteID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM Favorite WHERE FavoriteID = " + favoriteID,conn);
			int reslut				= 0;
			
	
			try
			{
				conn.Open();
				reslut = cmd.ExecuteNonQuery();
			}
			catch
			{
				reslut = -1;
			}
			finally
			{
				conn.Close();
			}
			return reslut;
		}

		//检查收藏是否已经存在
		public int GetCount(int memberID,int productID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// Counts favorites for this member and product pair. There is no try block, so open or
			// query errors propagate to the caller.
			OleDbCommand cmd		= new OleDbCommand("SELECT Count(*) FROM Favorite WHERE ProductID = " + productID + " AND MemberID =" + memberID.ToString(),conn);
			conn.Open();
			int result				= int.Parse(cmd.ExecuteScalar().ToString());
			conn.Close();
			return result;
		}

		// 获得多个收藏夹表单
		public OleDbDataReader GetFavorites(int memberID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// The join returns the columns of both tables, newest favorite first. The caller
			// closes the reader to release the connection.
			OleDbCommand cmd		= new OleDbCommand("SELECT * FROM Favorite,Product where MemberID =" + memberID + " and Favorite.ProductID = Product.ProductID ORDER BY Favorite.AddTime desc",conn );

			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

		}

		// 获得多个收藏夹表单
		public DataTable GetFavoritesTable(int memberID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// Status > -1 leaves out products with a negative status. The PID alias gives the
			// product ID a distinct column name, because SELECT * over both tables yields
			// ProductID twice.
			OleDbDataAdapter Adapter = new OleDbDataAdapter("SELECT *,Product.ProductID as PID FROM Favorite,Product where MemberID =" + memberID + " and Favorite.ProductID = Product.ProductID and Product.Status > -1 ORDER BY Favorite.AddTime desc",conn);
			DataSet Orders = new DataSet ();
			// Errors from Open or Fill are caught and ignored. The method then returns whatever
			// table named Orders exists in the DataSet, which is null if Fill never created it.
			try
			{
				conn.Open();
				Adapter.Fill(Orders,"Orders");
			}
			catch{}
			finally
			{
				conn.Close();

			}
			return Orders.Tables["Orders"];
		}

		/// <summary>
		/// 删除指定商品的收藏夹
		/// </summary>
		/// <param name="productID">商品编号</param>
		/// <returns>影响行数</returns>
		public int DeleteFavoriteByProductID(int productID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// Deletes every member's favorite for one product and returns the count, or -1 on
			// error.
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM Favorite WHERE ProductID = " + productID,conn);
			int reslut				= 0;
			
	
			try
			{
				conn.Open();
				reslut = cmd.ExecuteNonQuery();
			}
			catch
			{
				reslut = -1;
			}
			finally
			{
				conn.Close();
			}
			return reslut;
		}

		/// <summary>
		/// 删除库存不足商品的收藏夹
		/// </summary>
		/// <returns>影响行数</returns>
		public int DeleteFavorite()
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// Removes favorites across all members whose product has Storage of zero or less.
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM Favorite WHERE ProductID in (select ProductID from Product where Storage<=0)",conn);
			int reslut				= 0;
			
	
			try
			{
				conn.Open();
				reslut = cmd.ExecuteNonQuery();
			}
			catch
			{
				reslut = -1;
			}
			finally
			{
				conn.Close();
			}
			return reslut;
		}

	}
}
