/*
 * Keeps a web shopper's cart in the ShoppingCart table through OLE DB, one row per cart ID,
 * product ID and comma-separated list of custom field item IDs, with child rows in
 * ShoppingCartProductItems tied to the cart row by RecordID. Adding a product either raises the
 * quantity of a matching row or inserts a new row whose RecordID is the current maximum plus one,
 * then adds one child row per custom item. Totals for quantity, price, weight, score and row count
 * come from SQL aggregates, and the price total adds each row's custom item surcharge through
 * GetCustomItemsTotalPrice and GetRecordItemPrice. Each database method opens its own connection;
 * the two reader-returning methods leave it open until the caller closes the reader.
 */
namespace quatetra 
{
	using System;
	using System.Data ;
	using System.Web;
	using System.Data.OleDb;
	
	public class ShoppingCartDB
	{
		/// <summary>
		/// Static, so one lock is shared by every instance in this process; it keeps the
		/// read-maximum-then-insert steps in AddCartProduct and AddCartProductItem from handing two
		/// threads the same next ID.
		/// </summary>
		private static readonly object recordIdLock = new object();

		//执行sql,返回OleDbDataReader对象
		public OleDbDataReader TestSql(string sql)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(sql, myConnection);
			myConnection.Open();
			// CloseConnection ties the connection to the reader, so the caller must close the
			// reader to release the connection.
			OleDbDataReader reader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return reader;
		}
		/// <summary>
		/// 返回购物车的OleDbDataReader对象
		/// </summary>
		/// <returns></returns>		
		public OleDbDataReader GetItems(string cartID)
		{
			// Joins Product to ShoppingCart and repeats MemberPrice under the alias Price;
			// ordering by RecordID lists rows in the order they were added, since new RecordIDs
			// are always the previous maximum plus one.
			string strSql="SELECT Product.ProductID,Product.Name,Product.ProductNo,Product.Brand,Product.ShortDesc,";
			strSql+="Product.Unit,Product.Weight,Product.MarketPrice,Product.MemberPrice,Product.Score,Product.ThumbnailImg,";
			strSql+="Product.ProductImg,Product.Description,Product.Storage,Product.MiniNum,Product.IsForSale,Product.IsCommend,";
			strSql+="Product.IsHot,Product.IsSpecialOffer,Product.AddTime,Product.Status,Product.Sort,Product.IsVirtual,";
			strSql+="Product.CanReview,Product.IsDiscount,";
			strSql+="ShoppingCart.Quantity,ShoppingCart.Items,ShoppingCart.RecordID, ";
			strSql+="Product.MemberPrice as Price";
			strSql+= " FROM Product,ShoppingCart WHERE Product.ProductID = ShoppingCart.ProductID";
			strSql+= " AND ShoppingCart.CartID = ? Order By ShoppingCart.RecordID";

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(strSql,myConnection);			
			// OLE DB binds parameters by position, not by name, so the AddWithValue calls must
			// follow the order of the ? marks in the SQL.
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			OleDbDataReader reader =  myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return reader;
		}
		/// <summary>
		/// 添加购物车商品-支持定制的产品及附加条目
		/// </summary>
		/// <param name="cartID"></param>
		/// <param name="quantity"></param>
		/// <param name="productID"></param>
		/// <param name="items"></param>
		/// <param name="addTime"></param>
		/// <returns></returns>
		public int AddCartProduct(string cartID,int quantity,int productID,string items,DateTime addTime)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			string strItems ="";

			// items must not be null; an empty string means a product with no custom items and
			// skips the lookup.
			if(items.Length>0)//如果是定制的数据
			{
				// Normalizes the requested IDs: only IDs that exist in CustomFieldItem survive,
				// each once, sorted ascending. For "7, 3,x,3" GetSafeIdList gives "7,3,3" and, if
				// both exist, strItems becomes "3,7", so the same choices in any order match the
				// same cart row.
				OleDbCommand myCmdItems = new OleDbCommand("SELECT CustomFieldItemID AS ItemID FROM CustomFieldItem WHERE CustomFieldItemID IN("+ GetSafeIdList(items) +") Order By CustomFieldItemID",myConnection);
				OleDbDataReader readerItem=myCmdItems.ExecuteReader();
				while (readerItem.Read())
					strItems = strItems + readerItem.GetInt32(0) + ",";

				readerItem.Close();
				// If no requested ID exists, strItems stays empty and the product is stored as
				// uncustomized.
				strItems = (strItems.Length > 0 ? strItems.Remove(strItems.Length - 1, 1) : "");//去掉最后一个","			
			}
			
			// Looks for a row with the same product, cart and normalized item list; only an exact
			// string match counts as the same line.
			OleDbCommand myCmdSelect = new OleDbCommand("SELECT COUNT(RecordID) FROM ShoppingCart WHERE ProductID = " + productID + " AND CartID = ? AND Items = ?",myConnection);			
			myCmdSelect.Parameters.AddWithValue("?", cartID);
			myCmdSelect.Parameters.AddWithValue("?", strItems);
			int iRecords =int.Parse(myCmdSelect.ExecuteScalar().ToString());
			if(iRecords>0)
			{
				// Adds to the stored quantity, so an existing 2 plus a quantity of 3 becomes 5; no
				// new child item rows are written on this path.
				OleDbCommand myCmd = new OleDbCommand("UPDATE ShoppingCart SET Quantity = ("+quantity+" + ShoppingCart.Quantity) WHERE ProductID = "+productID+" AND CartID = ? AND Items = ?",myConnection);
				myCmd.Parameters.AddWithValue("?", cartID);
				myCmd.Parameters.AddWithValue("?", strItems);
				myCmd.ExecuteNonQuery();
			}
			else
			{
				int RecordID;
				lock(recordIdLock)
				{
				// On an empty table Max returns NULL, which ExecuteScalar gives as DBNull whose
				// ToString is "", so the first RecordID becomes 1.
				OleDbCommand myCmdMaxRecordId = new OleDbCommand("SELECT Max(RecordID) + 1 FROM ShoppingCart",myConnection);
				string strMax = myCmdMaxRecordId.ExecuteScalar().ToString();
				RecordID =int.Parse(strMax==""?"1":strMax.ToString());
				// addTime is written as its current-culture ToString text inside quotes.
				OleDbCommand myCmd = new OleDbCommand("INSERT INTO ShoppingCart (RecordID,CartID,Quantity,ProductID,Items,AddTime) VALUES (" +RecordID+ ",?," + quantity + "," + productID + ",?,'"+ addTime + "')",myConnection);
				myCmd.Parameters.AddWithValue("?", cartID);
				myCmd.Parameters.AddWithValue("?", strItems);
				myCmd.ExecuteScalar();
				}

				// Runs only for a newly inserted row, after the lock is released; each ID came
				// from the database query, so int.Parse receives only integers, and each gets a
				// child row with quantity 1 under the new RecordID.
				if(strItems.Length>0) //对于定制的条目购物车的子表数据
				{
					foreach(string strItem in strItems.Split(','))
					{
						int intItemID = int.Parse(strItem);
						AddCartProductItem(RecordID,1,intItemID);
					}
				}
			}
			
			// 关闭数据库连接
			myConnection.Close();
			// Returns 1 whenever no exception occurs, whether a row was updated or inserted.
			return 1;
		}
		/// <summary>
		/// 添加购物车商品定制条目
		/// </summary>
		/// <param name="recordID"></param>
		/// <param name="quantity"></param>
		/// <param name="fieldItemID"></param>
		public void AddCartProductItem(int recordID,int quantity,int fieldItemID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			lock(recordIdLock)
			{
			// Same maximum-plus-one scheme as RecordID, on ItemID of the child table, under the
			// same lock; an empty table yields 1.
			OleDbCommand myCmdMaxRecordId = new OleDbCommand("SELECT Max(ItemID) + 1 FROM ShoppingCartProductItems",myConnection);
			string strMax = myCmdMaxRecordId.ExecuteScalar().ToString();
			int ItemID =int.Parse(strMax==""?"1":strMax.ToString());

			// AddTime is the server's current time as current-culture text.
			OleDbCommand myCmd = new OleDbCommand("INSERT INTO ShoppingCartProductItems (ItemID,RecordID,Quantity,FieldItemID,AddTime)" + " VALUES (" + ItemID + "," + recordID + "," + quantity + "," + fieldItemID + ",'" + DateTime.Now.ToString() + "')",myConnection);
			myCmd.ExecuteNonQuery();
			}

			myConnection.Close();
		}
		/// <summary>
		/// 更新当前商品数量
		/// </summary>
		/// <param name="recordID"></param>
		/// <returns></returns>	
		public int UpdateItem(int recordID,int quantity)
		{
			// 检查数量的值是否合法
			if (quantity <= 0) throw new Exception("Quantity cannot be a negative number"); 

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCmd = new OleDbCommand("UPDATE ShoppingCart SET	Quantity = " + quantity + " WHERE RecordID = " + recordID,myConnection);
			
			// Returns the number of rows updated: 0 when no row has that RecordID, -1 on any
			// database error; a non-positive quantity throws before the try and is not turned into
			// -1.
			int reval=0;
			try
			{
				myConnection.Open();
				reval = myCmd.ExecuteNonQuery();
			}
			catch
			{
				reval = -1;
			}
			finally 
			{
				// 关闭数据库连接
				myConnection.Close();
			}
			return reval;
		}
		/// <summary>
		/// 从购物车中移除当前商品-支持定制
		/// </summary>
		/// <param name="productID"></param>
		/// <returns></returns>
		public int RemoveItem(string cartID,int productID,string items)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			//定制的子条目表
			OleDbCommand myCmdItems = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID = (SELECT RecordID FROM ShoppingCart WHERE CartID = ? AND ProductID = "+ productID +" AND Items = ?)",myConnection);
			myCmdItems.Parameters.AddWithValue("?", cartID);
			myCmdItems.Parameters.AddWithValue("?", items);
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCart WHERE CartID = ? AND ProductID = "+ productID +" AND Items = ?",myConnection);			
			myCmd.Parameters.AddWithValue("?", cartID);
			myCmd.Parameters.AddWithValue("?", items);
			int reval=0;
			try
			{
				myConnection.Open();
				// The child delete finds its RecordID through ShoppingCart, so it must run while
				// the parent row still exists; items must equal the stored normalized list
				// exactly. Returns the ShoppingCart rows deleted, or -1 on error.
				myCmdItems.ExecuteNonQuery();//先移除子表
				reval = myCmd.ExecuteNonQuery();
			}
			catch
			{
				reval = -1;
			}
			finally 
			{
				// 关闭数据库连接
				myConnection.Close();
			}
			return reval;
		}
		/// <summary>
		/// Works across all carts: removes every cart row that has a child row for the given custom
		/// field item, then those child rows.
		/// </summary>
		public void RemoveProductItem(int itemID)
		{
		
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCmdProductItems = new OleDbCommand("DELETE FROM ShoppingCart WHERE RecordID IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = "+ itemID +")",myConnection);
			
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE FieldItemID = " + itemID ,myConnection);
			
			// The parent delete selects RecordIDs through the child table, so it has to run before
			// the child rows are removed.
			myCmdProductItems.ExecuteNonQuery();
			myCmd.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// 从购物车中移除当前商品
		/// </summary>
		/// <param name="productID"></param>
		/// <returns></returns>	
		public int RemoveItem(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCmdShoppingCartItems= new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID IN (SELECT RecordID FROM ShoppingCart WHERE ProductID = "+ productID +")",myConnection);			
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID = " + productID ,myConnection);
			int reval=0;
			try
			{
				myConnection.Open();
				myCmdShoppingCartItems.ExecuteNonQuery();
				reval = myCmd.ExecuteNonQuery();
			}
			catch
			{
				reval = -1;
			}
			finally 
			{
				// 关闭数据库连接
				myConnection.Close();
			}
			return reval;
		}
		/// <summary>
		/// 在购物车中清除同productid的所有组合产品
		/// </summary>
		/// <param name="productID">在购物车中清除同productid的所有组合产品</param>
		public void ClearProductInCart(int productID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID = " + productID ,myConnection);
			OleDbCommand myCmdShoppingCartItems= new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID IN (SELECT RecordID FROM ShoppingCart WHERE ProductID = "+ productID +")",myConnection);
			myConnection.Open();
			// The commands are built in the other order, but the child rows are deleted first
			// because their subquery needs the ShoppingCart rows; unlike RemoveItem(int), errors
			// propagate and nothing is returned.
			myCmdShoppingCartItems.ExecuteNonQuery();
			myCmd.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// 从购物车中移除无库存的商品
		/// </summary>
		/// <returns></returns>
		public int RemoveItem()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Applies to all carts: deletes rows whose product has Storage of 0 or less. Returns
			// the count deleted or -1 on error.
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCart WHERE ProductID in (select ProductID from Product where Storage<=0)" ,myConnection);
			int reval=0;
			try
			{
				myConnection.Open();
				reval = myCmd.ExecuteNonQuery();
			}
			catch
			{
				reval = -1;
			}
			finally 
			{
				// 关闭数据库连接
				myConnection.Close();
			}
			return reval;
		}
		/// <summary>
		/// 获取当前购物记录的商品ID
		/// </summary>
		/// <param name="recordID"></param>
		/// <returns></returns>
		public int GetProductID(int recordID)
		{
			int goodsId = 0;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("select ProductID from  ShoppingCart  WHERE RecordID = " +recordID,myConnection);
			myConnection.Open();
			// If no row has that RecordID, ExecuteScalar returns null and the ToString call
			// throws.
			goodsId = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return goodsId;
		}
		/// <summary>
		/// Get Temp ID
		/// </summary>
		/// <returns></returns>
		public int GetTempID()
		{
			// Takes the second hyphen-separated group of the cart ID and reads it as hex, so a
			// GUID cart ID gives 0 to 65535; for "3f2504e0-4f89-11d3-9a0c-0305e82c3301" it parses
			// "0x4f89" to 20361. A cookie value without a hyphen makes the indexing throw.
			string strTemp = "0x" + GetShoppingCartId().Split('-')[1].Trim();
			return Convert.ToInt32(strTemp,16);
		}		
		/// <summary>
		/// 返回购物车ID
		/// </summary>
		/// <returns></returns>
		public string GetShoppingCartId()
		{
			// Needs a current HTTP request; an existing cookie's value is returned unchecked,
			// otherwise a new GUID is sent in a response cookie with no expiry set, which makes it
			// a session cookie.
			HttpContext context = HttpContext.Current;   
			if (context.Request.Cookies["MeltaRo_CartID"] != null)
				// 从cookie中返回值
				return context.Request.Cookies["MeltaRo_CartID"].Value;
			else
			{				
				Guid tempCartId = Guid.NewGuid();
				context.Response.Cookies["MeltaRo_CartID"].Value = tempCartId.ToString();				
				return tempCartId.ToString();
			}
		}
		/// <summary>
		/// 清空指定的购物车
		/// </summary>
		public void ClearCart(string cartID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Deletes only ShoppingCart rows for this cart; ShoppingCartProductItems is not
			// touched here.
			OleDbCommand myCmd = new OleDbCommand("DELETE FROM ShoppingCart WHERE CartID = ?",myConnection);
			myCmd.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			myCmd.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// 返回购物车中的商品总数
		/// </summary>
		/// <returns></returns>
		public int GetTotalQuantity(string cartID)
		{			
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// 创建一个OleDbCommand对象
			OleDbCommand myComm = new OleDbCommand("SELECT SUM(Quantity) FROM ShoppingCart WHERE CartID = ?",myConnection);			
			myComm.Parameters.AddWithValue("?", cartID);
			// SUM over an empty cart is NULL, giving "" which int.Parse rejects; the empty catch
			// then leaves 0, as it also does on any database error.
			int reval= 0;
			try
			{
				myConnection.Open();
				//查询商品数量
                reval = int.Parse(myComm.ExecuteScalar().ToString());
			}
			catch{}
			finally 
			{
				// 关闭数据库连接
                myConnection.Close();
			}
			return reval;
		}
		/// <summary>
		/// 获得购物车积分数量
		/// </summary>
		/// <param name="cartID"></param>
		/// <returns></returns>
		public int GetCartScore(string cartID,int markUnit)
		{
			int iMark=0;
			// Only markUnit 1 computes a score; -1 and every other value give 0.
			switch (markUnit)
			{
				case -1:      
					iMark=0;
					break;
				case 1:
					OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
					// Sums Score times Quantity, so Score 10 × 3 plus Score 5 × 2 gives 40; an
					// empty cart yields NULL, handled below as 0.
					OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.Score * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID",myConnection);
					myCommand.Parameters.AddWithValue("?", cartID);
					myConnection.Open();
					string strScore = myCommand.ExecuteScalar().ToString();
					myConnection.Close();
					if(strScore!="")
						iMark = int.Parse(strScore);
					else
						iMark = 0;
					break;		
				default:
					iMark=0;
					break;		
			}
			return iMark;
		}
		/// <summary>
		/// 返回购物车商品的总重量
		/// </summary>
		/// <returns></returns>
		public decimal GetTotalWeight(string cartID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.Weight * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID",myConnection);			
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			try
			{
				// The summed Weight × Quantity is divided by 1000, so one product of weight 250
				// with quantity 4 gives 1. An empty cart's NULL makes the parse throw and the
				// catch returns 0.
				decimal reval = (decimal.Parse(myCommand.ExecuteScalar().ToString()))/1000;
				myConnection.Close();
				return reval;
			}
			catch
			{
				myConnection.Close();
				return 0;
			}
		}
		/// <summary>
		/// 返回购物车中的商品的总价格
		/// </summary>
		/// <returns></returns>
		public decimal GetTotalPrice(string cartID)
		{			
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID",myConnection);
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			string strTotlaPrice = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			// An empty cart returns 0 without looking at custom items; otherwise MemberPrice 20 ×
			// 2 plus a 5 surcharge × 2 gives 50.
			if(strTotlaPrice!="")
				return decimal.Parse(strTotlaPrice) + GetCustomItemsTotalPrice(cartID);//加上定制产品的附加价格
			else
				return 0;
		}
		/// <summary>
		/// 返回购物车中定制条目的附加总价
		/// </summary>
		/// <returns></returns>
		public decimal GetCustomItemsTotalPrice(string cartID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			decimal decItemsTotal = 0;
		    // Each row's surcharge is the summed price of its custom items times the row's
		    // Quantity; GetString needs a non-null Items value and GetInt32 an Int32 Quantity
		    // column.
		    OleDbCommand myCommand = new OleDbCommand("SELECT Items,Quantity FROM ShoppingCart WHERE CartID = ?",myConnection);
			myCommand.Parameters.AddWithValue("?", cartID);
			OleDbDataReader reader=myCommand.ExecuteReader();
			while (reader.Read())
				decItemsTotal =  decItemsTotal + GetRecordItemPrice(reader.GetString(0)) * reader.GetInt32(1);
				
			reader.Close();
			myConnection.Close();
		
			return decItemsTotal;
		}
		/// <summary>
		/// 返回购物车中参与会员折扣的商品应用折扣后的总价
		/// </summary>
		/// <returns></returns>
		public decimal GetDiscountTotalPrice(string cartID,float discount)
		{			
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// discount is a percentage applied only to products with IsDiscount = 1, so discount
			// 85 on MemberPrice 100 × 2 gives 170; custom item surcharges are not included.
			OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity*"+ discount +"/100) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID AND Product.IsDiscount = 1",myConnection);
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			string strTotlaPrice = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			if(strTotlaPrice!="")
				return decimal.Parse(strTotlaPrice);
			else
				return 0;
		}
        public decimal GetDiscountTotalPrice(string cartID)
		{			
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Counts only products with IsDiscount = 0, at full MemberPrice and without custom
			// item surcharges.
			OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Product.MemberPrice * ShoppingCart.Quantity) FROM ShoppingCart,Product WHERE ShoppingCart.CartID = ? AND Product.ProductID = ShoppingCart.ProductID AND Product.IsDiscount = 0",myConnection);
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			string strTotlaPrice = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			if(strTotlaPrice!="")
				return decimal.Parse(strTotlaPrice);
			else
				return 0;
		}
		/// <summary>
		/// 返回购物车中商品的条目数量
		/// </summary>
		/// <returns></returns>
        public int GetItemCount(string cartID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Counts cart rows, not units: the same product with two different custom item lists
			// counts as 2, and a quantity of 5 counts as 1.
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(ProductID) FROM ShoppingCart WHERE CartID = ?",myConnection);
			myCommand.Parameters.AddWithValue("?", cartID);
			myConnection.Open();
			string strCount = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			if(strCount!="")
				return int.Parse(strCount);
			else
				return 0;
		}
		/// <summary>
		/// 定制条目的总额
		/// </summary>
		/// <param name="items"></param>
		/// <returns></returns>
        public decimal GetRecordItemPrice(string items)
		{
			if (items.Length>0)
			{
				OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
				// IN matches each ID once, so a repeated ID is charged once; "3,7" with prices 2
				// and 5 gives 7. If no ID matches, SUM is NULL, giving "" and decimal.Parse
				// throws.
				OleDbCommand myCommand = new OleDbCommand("SELECT SUM(Price) FROM CustomFieldItem WHERE CustomFieldItemID IN (" + GetSafeIdList(items) + ")",myConnection);
				myConnection.Open();
				decimal price = decimal.Parse(myCommand.ExecuteScalar().ToString());
				myConnection.Close();
				return price;
			}
			else
			   return 0;
		}
		/// <summary>
		/// 只保留逗号分隔的数字ID
		/// </summary>
		/// <param name="items"></param>
		/// <returns></returns>
		private static string GetSafeIdList(string items)
		{
			// Keeps each entry that parses as an int after trimming, in input order and with
			// repeats kept, so "12, a,5,5" becomes "12,5,5"; with no valid entry the result is "".
			string strIds = "";
			foreach(string strId in items.Split(','))
			{
				int intId;
				if(int.TryParse(strId.Trim(), out intId))
					strIds = strIds + intId + ",";
			}
			return (strIds.Length > 0 ? strIds.Remove(strIds.Length - 1, 1) : "");
		}
    }

}
