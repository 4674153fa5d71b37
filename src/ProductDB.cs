/*
 * Reads and writes products and their custom option fields in an OleDb database, and keeps
 * shopping-cart rows and category links in step with those changes. Each method opens its own
 * connection from ConnectionString.GetConnectionString(), builds SQL text by joining the values
 * in, runs it and closes the connection, so no connection or transaction spans two calls. Category
 * filters first look up a category's ChildIDs text and splice it into an IN (...) list on
 * CatProduct. Methods that return an OleDbDataReader open it with CommandBehavior.CloseConnection,
 * so the caller must close the reader to free the connection. New ProductID, ProductCustomFieldID
 * and CustomFieldItemID values are computed as Max + 1 of the existing IDs before the insert.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Web;
using System.Web.Security;

namespace quatetra
{
	/// <summary>
	/// ProductDB 的摘要说明。
	/// </summary>
	public class ProductDB
	{
		public string GetProductFields(int productID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns the raw CustomFieldValues text; GetProductFieldValues below shows the '|'
			// separated layout this column is parsed with.
			OleDbCommand myCommand=new OleDbCommand("SELECT CustomFieldValues FROM Product WHERE ProductID = " + productID,myConnection);

			
			myConnection.Open();
			// When no row matches, ExecuteScalar returns null and ToString throws; a NULL column
			// value comes back as DBNull, whose text is an empty string.
			string strFieldValues=myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return strFieldValues;
		}
		/// <summary>
		/// Each ChangeProduct... method below writes one flag or status column as the given integer
		/// for one product; a missing ProductID just updates zero rows without error.
		/// </summary>
		public void ChangeProductVirtual(int productID,int isVirtual)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET IsVirtual = " + isVirtual + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
		}
		public void ChangeProductHot(int productID,int isHot)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET IsHot = " + isHot + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
		}
		public void ChangeProductSpecial(int productID,int isSpecial)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET IsSpecialOffer = " + isSpecial + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
		}
		public void ChangeProductCommend(int productID,int commend)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET IsCommend = " + commend + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
		}		
		public void ChangeProductStatus(int productID,int status)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET Status = " + status + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
		}
		/// <summary>
		/// Besides writing IsForSale, taking a product off sale also purges it from shopping carts.
		/// </summary>
		public void ChangeProductIsForSale(int productID,int isForSale)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET IsForSale = " + isForSale + " WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();			
			// The cart cleanup runs only after the update has completed, and only for 0; any other
			// value leaves carts untouched.
			if(isForSale == 0)
			{
				ShoppingCartDB scdb = new ShoppingCartDB();
				scdb.ClearProductInCart(productID);
			}
		}
		/// <summary>
		/// Gives all products linked through CatProduct to a category and its child categories,
		/// with no status or for-sale filter; the connection stays open until the caller closes the
		/// returned reader.
		/// </summary>
		public OleDbDataReader GetCategoryProducts(int catID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string cIDs="";
            
			// For a real category, ChildIDs must hold a comma-separated ID list, e.g. "3,7,9",
			// which becomes CategoryID IN (3,7,9) below.
			if(catID != 0)
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				cIDs = myCommand.ExecuteScalar().ToString();
			}
			else
			{
				// With catID 0 the "ID list" is itself a subquery, so the IN clause below turns
				// into IN (SELECT CategoryID FROM Category WHERE InNav = 1) and covers every
				// navigation category.
				cIDs="SELECT CategoryID FROM Category WHERE InNav = " + 1;
			}

			// DISTINCT keeps a product linked to several of the categories from being matched more
			// than once by the outer IN.
			OleDbCommand Command = new OleDbCommand("SELECT * FROM Product WHERE ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + "))" ,myConnection);

            
			OleDbDataReader myDataReader = Command.ExecuteReader(CommandBehavior.CloseConnection);
            
			return myDataReader;

		}

		/// <summary>
		/// Storefront version of GetCategoryProducts: same category resolution, but only rows with
		/// Status &gt; -1 and IsForSale = 1, fully loaded into a DataTable named "Products" so the
		/// connection is closed on return.
		/// </summary>
		public DataTable GetCategoryProductsTable(int catID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string cIDs="";
            
			if(catID != 0)
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				cIDs = myCommand.ExecuteScalar().ToString();
			}
			else
			{
				cIDs="SELECT CategoryID FROM Category WHERE InNav = " + 1;
			}

			string strSQL = "SELECT * FROM Product WHERE ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + ")) and Status > -1 and IsForSale = 1";
			ConfigDB cdb = new ConfigDB();
			ConfigDetails cd = cdb.GetSystemConfig();
			// With the system setting StorageAlert equal to 3, products whose Storage is 0 or less
			// are hidden as well.
			if(cd.StorageAlert == 3)
			{
				strSQL += " and Storage > 0";
			}
            // The ordering is appended last so it stays at the end of the statement: recommended
            // products first, then higher Sort values first.
            strSQL += " ORDER BY IsCommend DESC,Sort DESC";
			OleDbDataAdapter objAdapter = new OleDbDataAdapter(strSQL,myConnection);
			DataSet ds = new DataSet();
			objAdapter.Fill(ds,"Products");
			myConnection.Close();
			return ds.Tables["Products"]; 
		}

		/// <summary>
		/// Builds a "top N" list; cIDs is a ready comma-separated category ID list, or "0" for no
		/// category filter. Example: cIDs "2,4", type "Hot", topNum 5 gives SELECT TOP 5 ... and
		/// IsHot = 1 and ProductID in (... IN (2,4)) Order By Sort.
		/// </summary>
		public OleDbDataReader GetTopList(string cIDs, string type, int topNum)
		{
			// orderBy is kept apart from strSQL so the category clause can still be added after
			// the type filter and the ORDER BY ends up at the very end.
			string orderBy = "";
			string strSQL  ="SELECT TOP " + topNum + " * FROM Product Where Status > -1 and IsForSale = 1";
			ConfigDB cdb = new ConfigDB();
			ConfigDetails cd = cdb.GetSystemConfig();
			if(cd.StorageAlert == 3)
			{
				strSQL += " and Storage > 0";
			}
			// Matching is exact and case-sensitive after trimming; an unknown type adds neither a
			// filter nor an ordering, and "SpecialOffer" filters without ordering.
			switch(type.Trim())
			{
                case "Commend":
					strSQL += " and IsCommend = 1";
					orderBy = " Order By Sort";
					break;
                case "Hot":
					strSQL += " and IsHot = 1";
					orderBy = " Order By Sort";
					break;
				case "SpecialOffer":
					strSQL += " and IsSpecialOffer = 1 ";
					break;
                case "New":
					orderBy = " Order By ProductID DESC";
					break;
                case "Hits":
					orderBy = " Order By Hits DESC";
					break;
			}

			if(cIDs.Trim() == "0")
				strSQL += "";
			else
				strSQL += " and ProductID in (SELECT Distinct(ProductID) FROM CatProduct WHERE CategoryID in (" + cIDs + ")) ";

			strSQL += orderBy;
            
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Command = new OleDbCommand(strSQL,myConnection);
            
			myConnection.Open();
			OleDbDataReader myDataReader = Command.ExecuteReader(CommandBehavior.CloseConnection);
            
			return myDataReader;
		}

        /// <summary>
        /// Same query as the string overload, but takes one category ID and resolves its ChildIDs
        /// through CategoryDB.GetCategoryDetails; 0 means all categories.
        /// </summary>
        public OleDbDataReader GetTopList(int catID, string type, int topNum)
		{
			string orderBy = "";
			string strSQL  ="SELECT TOP " + topNum + " * FROM Product Where Status > -1 and IsForSale = 1";
			ConfigDB cdb = new ConfigDB();
			ConfigDetails cd = cdb.GetSystemConfig();
			if(cd.StorageAlert == 3)
			{
				strSQL += " and Storage > 0";
			}
			switch(type.Trim())
			{
                case "Commend":
					strSQL += " and IsCommend = 1";
					orderBy = " Order By Sort";
					break;
                case "Hot":
					strSQL += " and IsHot = 1";
					orderBy = " Order By Sort";
					break;
				case "SpecialOffer":
					strSQL += " and IsSpecialOffer = 1 ";
					break;
                case "New":
					orderBy = " Order By ProductID DESC";
					break;
                case "Hits":
					orderBy = " Order By Hits DESC";
					break;
			}

			if(catID == 0)
				strSQL += "";
			else
			{
				CategoryDB cdbb = new CategoryDB();
				// The child ID list is looked up only when catID is non-zero, and is spliced in
				// as-is, so it must be a valid comma-separated list.
				strSQL += " and ProductID in (SELECT Distinct(ProductID) FROM CatProduct WHERE CategoryID IN (" + cdbb.GetCategoryDetails(catID).ChildIDs + ")) ";
			}

			strSQL += orderBy;
            
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Command = new OleDbCommand(strSQL,myConnection);
            
			myConnection.Open();
			OleDbDataReader myDataReader = Command.ExecuteReader(CommandBehavior.CloseConnection);
            
			return myDataReader;
		}

		public string GetProductName(int productID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
            
            
			// Name is bracketed as a column identifier; the concatenation just yields [Name].
			OleDbCommand myCommand = new OleDbCommand("SELECT [" + "Name" + "] FROM Product WHERE ProductID = " + productID,myConnection);

            myConnection.Open();
			string strProductName = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return strProductName; 
		}
		/// <summary>
		/// Returns MemberPrice, not MarketPrice.
		/// </summary>
		public decimal GetProductPrice(int productID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
            
			OleDbCommand myCommand = new OleDbCommand("SELECT MemberPrice FROM Product WHERE ProductID = " + productID,myConnection);
			myConnection.Open();
			// Goes through text: the value's ToString is parsed back with the current culture, and
			// a NULL price gives an empty string that decimal.Parse rejects with a
			// FormatException.
			decimal productPrice = decimal.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return productPrice; 
		}

		/// <summary>
		/// Keyword search on Name or ProductNo, optionally limited to a category tree; unlike the
		/// storefront queries it does not filter on IsForSale.
		/// </summary>
		public DataSet SearchProducts(string keyword, int catID)
		{
			// Doubling single quotes keeps the keyword inside its SQL string literal; a null
			// keyword becomes "" so the patterns become '%%' and match every name.
			keyword = keyword == null ? "" : keyword.Replace("'", "''");
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string cIDs="";
            
			string strSQL = "";
			if(catID !=0)
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				cIDs = myCommand.ExecuteScalar().ToString();
                				
				// Status >= 0 is the same condition as Status > -1 used elsewhere for integer
				// statuses.
				strSQL = "SELECT * FROM Product WHERE Status >= 0 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + "))" + 
					" AND ([Name] Like '%" + keyword + "%' or ProductNo Like '%" + keyword + "%') " +
					"ORDER BY IsCommend DESC,Sort DESC";
			}
			else
			{
				strSQL = "SELECT * FROM Product WHERE Status >= 0 AND ([Name] Like '%" + keyword + "%' or ProductNo Like '%" + keyword + "%') " +
					"ORDER BY IsCommend DESC,Sort DESC";
			}
			OleDbDataAdapter objAdapter = new OleDbDataAdapter(strSQL,myConnection);
			DataSet ds = new DataSet();
			objAdapter.Fill(ds,"Products");
			myConnection.Close();
			return ds;
		}

		/// <summary>
		/// Unfiltered: every product row whatever its status or sale flag, ordered by ID.
		/// </summary>
		public DataSet GetProducts()
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter objAdapter = new OleDbDataAdapter("SELECT * FROM Product ORDER BY ProductID",myConnection);
			DataSet ds = new DataSet();
			myConnection.Open();
			objAdapter.Fill(ds,"Products");
			myConnection.Close();
			return ds; 
		}
		public int GetProductNum()
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			// Counts only products with Status > -1, so its total can be smaller than the row
			// count of GetProducts().
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(ProductID) FROM Product WHERE Status > -1",myConnection);
			myConnection.Open();
			int productNum = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return productNum; 
		}
		/// <summary>
		/// Loads one product into a ProductDetails; with no matching row the object is returned as
		/// freshly constructed, so callers cannot tell a missing product from the values alone.
		/// </summary>
		public ProductDetails GetProductDetails(int productID)
		{
			ProductDetails pd = new ProductDetails();
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Every Get... call below reads by ordinal, so this column list and those indexes must
			// be changed together.
			OleDbCommand myCommand = new OleDbCommand("SELECT ProductID,[Name],ProductNo,Brand,ShortDesc,Unit,Weight,MarketPrice,MemberPrice,Score,ThumbnailImg,ProductImg,Description,Storage,MiniNum,IsForSale,IsCommend,IsHot,IsSpecialOffer,AddTime,Status,Sort,IsVirtual,CanReview,IsDiscount,RelatedProductIDs,CustomFieldValues,RelatedImgs,Hits,Min FROM Product WHERE	ProductID =" + productID,myConnection);
			myConnection.Open();
			OleDbDataReader myDataReader = myCommand.ExecuteReader();
            
			if (myDataReader.HasRows)
			{
				myDataReader.Read();
                
				pd.ProductID = productID;
				// The typed getters throw InvalidCastException on a NULL column, so each of these
				// columns must be filled for the product to load.
				pd.Name = myDataReader.GetString(1);
				pd.ProductNo = myDataReader.GetString(2);
				pd.Brand = myDataReader.GetString(3);
				pd.ShortDesc = myDataReader.GetString(4);
				pd.Unit = myDataReader.GetString(5);
				pd.Weight = myDataReader.GetDecimal(6);
				pd.MarketPrice = myDataReader.GetDecimal(7);
				pd.MemberPrice = myDataReader.GetDecimal(8);
				pd.Score = myDataReader.GetInt32(9);
				pd.ThumbnailImg = myDataReader.GetString(10);
				pd.ProductImg = myDataReader.GetString(11);
				pd.Description = myDataReader.GetString(12);
				pd.Storage = myDataReader.GetInt32(13);
				pd.MiniNum = myDataReader.GetInt32(14);
				// A flag is true only when its value's text is exactly "1"; anything else,
				// including NULL, gives false.
				pd.IsForSale = (myDataReader.GetValue(15).ToString()=="1")?true:false;
				pd.IsCommend = (myDataReader.GetValue(16).ToString()=="1")?true:false;
				pd.IsHot = (myDataReader.GetValue(17).ToString()=="1")?true:false;
				pd.IsSpecialOffer = (myDataReader.GetValue(18).ToString()=="1")?true:false;
				pd.AddTime = myDataReader.GetDateTime(19);
				pd.Status = myDataReader.GetInt32(20);
				pd.Sort = myDataReader.GetInt32(21);
				pd.IsVirtual = (myDataReader.GetValue(22).ToString()=="1")?true:false;
				pd.CanReview = (myDataReader.GetValue(23).ToString()=="1")?true:false;
				pd.IsDiscount = (myDataReader.GetValue(24).ToString()=="1")?true:false;
				// Defaults are set before the guarded block so that a failed read further down
				// leaves known values.
				pd.RelatedProductIDs = "";
				pd.RelatedImgs = "";
				pd.Hits = 0;
				// Min is read outside the try blocks, so a NULL there throws out of this method.
				pd.Min = myDataReader.GetInt32(29);
				// Reads run in order, so if, say, Hits (28) fails, RelatedProductIDs and
				// RelatedImgs keep the values already read and Hits stays 0.
				try
				{
					pd.RelatedProductIDs = myDataReader.GetValue(25).ToString();
					pd.RelatedImgs = myDataReader.GetValue(27).ToString();
					pd.Hits = myDataReader.GetInt32(28);
				}
				catch{}
				try
				{
					// A NULL or unparsable CustomFieldValues column leaves CustomFieldValues as
					// null instead of failing the whole load.
					pd.CustomFieldValues = GetProductFieldValues(myDataReader.GetString(26));
				}
				catch
				{
					pd.CustomFieldValues = null;
				}
			}
            
			myConnection.Close();
			return pd;
		}
		/// <summary>
		/// Turns the stored custom-field text into a table of FieldID, FieldName and FieldValue.
		/// Example: "|5|Red|8|XL" splits into ["", "5", "Red", "8", "XL"]; pairs start at index 1,
		/// giving rows (5, name of field 5, "Red") and (8, name of field 8, "XL").
		/// </summary>
		private DataTable GetProductFieldValues(string strFieldValues)
		{
			DataTable dt = new DataTable();
			ProductFieldDB pfb = new ProductFieldDB();
			string strtemp = strFieldValues;
			string[] strFieldsValues = strtemp.Split('|');
			// With fewer than three parts there is no complete pair, so the method returns null
			// rather than an empty table.
			if(strFieldsValues.Length > 2)
			{
                dt.Columns.Add(new DataColumn("FieldID", typeof(int)));
				dt.Columns.Add(new DataColumn("FieldName", typeof(string)));
				dt.Columns.Add(new DataColumn("FieldValue", typeof(string)));
				// i steps by 2 over the ID positions; the value is always the next element.
				for(int i=1; i<strFieldsValues.Length; i+=2)
				{
					// A bad pair is skipped silently: a non-numeric ID, a failing name lookup, or
					// a trailing ID with no value (e.g. "|5|Red|8" fails at index 4).
					try
					{
						int fid = int.Parse(strFieldsValues[i].ToString());
						string strFieldName = pfb.GetProductFieldName( int.Parse( strFieldsValues[i].ToString() ) );
						DataRow dr = dt.NewRow();
						dr[0]=fid;
						dr[1]=strFieldName;
						dr[2]=strFieldsValues[i+1].ToString();
						
						dt.Rows.Add(dr);                                                
					}catch{}
				}
				return dt;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Inserts a product, links it to each category in categoryIDs (comma-separated, e.g. "3,
		/// 7"), then refreshes category data; returns the new ProductID or -1.
		/// </summary>
		public int AddProduct(string name,string categoryIDs,string productNo,string brand,string customFieldValues,string shortDesc,string unit,decimal weight,decimal marketPrice,decimal memberPrice,int score,string thumbnailImg,string productImg,string description,int storage,int miniNum,bool isForSale,bool isCommend,bool isHot,bool isSpecialOffer,DateTime addTime,int status,bool isVirtual,bool canReview,bool isDiscount,string relatedProductIDs,string relatedImgs, int min)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ProductID) + 1 FROM Product",myConnection);
			string productID = myCommand.ExecuteScalar().ToString();
			int iProductID = (int.Parse(productID == ""? "1":productID.ToString()  ));
			// Sort starts equal to the new ID, so a new product has a higher Sort than existing
			// ones whose Sort was set the same way, and lists ordered by Sort DESC show it first.
			int sort = iProductID;

			// Strings are quote-doubled; numbers, decimals and the date are written through their
			// default ToString, so their text depends on the current culture. Hits always starts
			// at 0.
			OleDbCommand mycmd = new OleDbCommand("INSERT INTO Product (ProductID,[Name],ProductNo,Brand,CustomFieldValues,ShortDesc,Unit,Weight,MarketPrice,MemberPrice,Score,ThumbnailImg,ProductImg,Description,Storage,MiniNum,IsForSale,IsCommend,IsHot,IsSpecialOffer,AddTime,Status,Sort,IsVirtual,CanReview,IsDiscount,RelatedProductIDs,RelatedImgs,Hits,[Min]) VALUES (" + iProductID + ",'" + name.Replace("'", "''") + "','" + productNo.Replace("'", "''") + "','" + brand.Replace("'", "''")+ "','" + customFieldValues.Replace("'", "''") + "','" + shortDesc.Replace("'", "''") + "','" + unit.Replace("'", "''") + "'," + weight + "," + marketPrice + "," + memberPrice + "," + score + ",'" + thumbnailImg.Replace("'", "''") + "','" + productImg.Replace("'", "''") + "','" + description.Replace("'", "''") + "'," + storage + "," + miniNum + "," + (isForSale?"1":"0") + "," + (isCommend?"1":"0") + "," + (isHot?"1":"0") + "," + (isSpecialOffer?"1":"0") + ",'" + addTime + "'," + status + "," + sort + "," + (isVirtual?"1":"0") + "," + (canReview?"1":"0") + "," + (isDiscount?"1":"0") + ",'" + (relatedProductIDs == null ? "" : relatedProductIDs.Replace("'", "''")) + "','"+ (relatedImgs == null ? "" : relatedImgs.Replace("'", "''")) +"',0," + min + ")",myConnection);
			try
			{
				mycmd.ExecuteNonQuery();
				// A blank or non-numeric entry in categoryIDs throws here after the product row
				// already exists; the catch then returns -1 while the row stays in the table.
				string[] catIDs = categoryIDs.Split(',');
				CatProductDB catpdb = new CatProductDB();
				for(int i=0; i<catIDs.Length; i++)
					catpdb.AddCatProduct(int.Parse(catIDs[i].Trim()),iProductID,1,DateTime.Now);
				CategoryDB cdb = new CategoryDB();
				// Runs only when the insert and all links succeeded.
				cdb.ResetAllCategory();
			}
			catch
			{
				iProductID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return iProductID; 

		}
		/// <summary>
		/// Overwrites every editable column of one product, replaces its category links and drops
		/// its cache entry; Sort and Hits are left as they are. Returns rows affected, or -1.
		/// </summary>
		public int UpdateProduct(int productID,string categories,string name,string productNo,string brand,string customFieldValues,string shortDesc,string unit,decimal weight,decimal marketPrice,decimal memberPrice,int score,string thumbnailImg,string productImg,string description,int storage,int miniNum,bool isForSale,bool isCommend,bool isHot,bool isSpecialOffer,DateTime addTime,int status,bool isVirtual,bool canReview,bool isDiscount,string relatedProductIDs,string relatedImgs, int min )
		{	
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET	[Name] = '" + name.Replace("'", "''") + "'" + 
				",ProductNo = '" + productNo.Replace("'", "''") + "'" + 
				",Brand = '" + brand.Replace("'", "''") + "'" + 
				",CustomFieldValues = '" + customFieldValues.Replace("'", "''") + "'" + 
				",ShortDesc = '" + shortDesc.Replace("'", "''") + "'" + ",Unit = '" + unit.Replace("'", "''") + "'" + ",Weight = " + weight + ",MarketPrice = " + marketPrice + ",MemberPrice = " + memberPrice + ",Score = " + score + ",ThumbnailImg = '" + thumbnailImg.Replace("'", "''") + "',ProductImg = '" + productImg.Replace("'", "''") + "',Description = '" + description.Replace("'", "''") + "',Storage = " + storage + ",MiniNum = " + miniNum + ",IsForSale = " + (isForSale?"1":"0") + ",IsCommend = " + (isCommend?"1":"0") + ",IsHot = " + (isHot?"1":"0") + ",IsSpecialOffer = " + (isSpecialOffer?"1":"0") + ",AddTime = '" + addTime + "',Status = " + status + ",IsVirtual = " + (isVirtual?"1":"0") + ",CanReview = " + (canReview?"1":"0") + ",IsDiscount = " + (isDiscount?"1":"0") + ",RelatedProductIDs = '" + (relatedProductIDs == null ? "" : relatedProductIDs.Replace("'", "''")) + "',RelatedImgs = '"+ (relatedImgs == null ? "" : relatedImgs.Replace("'", "''")) +"',[Min]="+ min + 
				"  WHERE ProductID = " + productID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
				string[] catIDs = categories.Split(',');               
				CatProductDB catpdb = new CatProductDB();
				// Links are rebuilt, not merged: all existing CatProduct rows for the product go
				// first, then one row per entry in categories.
				catpdb.DeleteCatProduct(productID);
				for(int i=0; i<catIDs.Length; i++)
					catpdb.AddCatProduct(int.Parse(catIDs[i].Trim()),productID,1,DateTime.Now);

				CategoryDB cdb = new CategoryDB();
				cdb.ResetAllCategory();
			}
			catch
			{
				// Any failure, in the update, the link rebuild or the category reset, maps to -1;
				// steps that completed before it are not undone.
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			// The "Product" + ID cache entry is removed even when the update failed.
			// HttpContext.Current is null outside an ASP.NET request, so calling this from
			// elsewhere throws here.
			HttpContext.Current.Cache.Remove("Product" + productID);
			return result; 

		}
		/// <summary>
		/// Deletes only the Product row; returns 1 if it existed, 0 if not, -1 on error.
		/// </summary>
		public int DeleteProduct(int productID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Product WHERE ProductID = " + productID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return result; 
		}
		/// <summary>
		/// Storefront filter with keyword, price range, category and type. strFieldValues is
		/// appended verbatim after the IsForSale condition, so it must be empty or a SQL
		/// continuation beginning with " and".
		/// </summary>
		public DataSet GetProducts(string keyword,string highprice,string lowprice,string categoryID,string productType,string strFieldValues)
		{
			keyword = keyword == null ? "" : keyword.Replace("'", "''");
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string orderBy = "";
			string cIDs = "";
			string strSQL = "SELECT * FROM Product where ([Name] Like '%" + keyword + "%' or ProductNo Like '%" + keyword + "%') " +
				"and Status > -1 and IsForSale = 1 " + strFieldValues;
			// categoryID is text: "0" skips the category filter, and anything else must parse as
			// an int or int.Parse throws.
			if(categoryID != "0")
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + int.Parse(categoryID),myConnection);
				cIDs = myCommand.ExecuteScalar().ToString();
				strSQL = strSQL + " and ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + "))";
			}

			// An empty bound is skipped; a non-empty one must parse as a decimal with the current
			// culture. Example: lowprice "10", highprice "50" gives MemberPrice <= 50 and
			// MemberPrice >= 10.
			if(highprice != "")
				strSQL = strSQL + " and MemberPrice <= " + Decimal.Parse(highprice);
            
			if(lowprice != "")
				strSQL = strSQL + " and MemberPrice >= " + Decimal.Parse(lowprice);

			// Unlike GetTopList this switch ignores case, and productType must not be null.
			switch(productType.Trim().ToLower())
			{
				case "commend":
					// "commend" and "hot" put their ORDER BY straight into strSQL and leave
					// orderBy empty, so nothing is appended after it.
					strSQL += " and IsCommend = 1 Order By Sort";
					break;
				case "hot":
					strSQL += " and IsHot = 1 Order By Sort";					
					break;
				case "specialoffer":
					strSQL += " and IsSpecialOffer = 1 ";
					break;
				case "new":
					orderBy = " Order By ProductID DESC";
					break;
				case "hits":
					orderBy = " Order By Hits DESC";
					break;
			}

			strSQL += orderBy;
			OleDbDataAdapter objAdapter = new OleDbDataAdapter(strSQL,myConnection);
			DataSet ds = new DataSet();
			objAdapter.Fill(ds,"Products");
			myConnection.Close();
			return ds;
		}
		/// <summary>
		/// Returns the Sort of the first product matching the filter when ordered by Sort in
		/// direction sort, which is appended as-is (e.g. "DESC" gives the largest value).
		/// </summary>
		public int GetSort(string keyword,int catID,string sort)
		{
			keyword = keyword == null ? "" : keyword.Replace("'", "''");
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string cIDs="";
            
			string strSQL = "";
			if(catID != 0)
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				cIDs = myCommand.ExecuteScalar().ToString();
                				
				strSQL = "SELECT TOP 1 Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + "))" + 
					" AND [Name] Like '%" + keyword + "%'";             
			}
			else
			{
				strSQL = "SELECT TOP 1 Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND [Name] Like '%" + keyword + "%'";
			}
			// Unlike SearchProducts, only Name is searched here, not ProductNo.
			strSQL += " ORDER BY Sort " + sort;         
			OleDbCommand myCommand1 = new OleDbCommand(strSQL,myConnection);
            int sortResult=0;
			try
			{
			    object o=myCommand1.ExecuteScalar();
   
				sortResult=int.Parse(o.ToString());

			}
			catch
			{
				// No matching row makes ExecuteScalar return null and ToString throw, so that case
				// and every other failure returns 0.
				sortResult=0;
			}
			finally
			{
				myConnection.Close();
			}

			return sortResult;
		}
		/// <summary>
		/// Moves a product one step up ("U") or down ("D") among the products matching the same
		/// filter as GetSort, by swapping its Sort value with its neighbour's.
		/// </summary>
		public void ChangeSort(int productID,string type,string keyword,int catID)
		{
			keyword = keyword == null ? "" : keyword.Replace("'", "''");
			int productXID = 0;
			int sortX = 0;
			int mysort = 0;
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Sort FROM Product WHERE ProductID=" + productID,myConnection);
			OleDbDataReader dr = myCommand.ExecuteReader();
            
			// A missing product leaves mysort at 0.
			while(dr.Read()){
				mysort = dr.GetInt32(0);
			}
			dr.Close();
			string cIDs="";
            
			string strSQL = "";
			if(catID != 0)
			{
				OleDbCommand mycmd = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				cIDs = mycmd.ExecuteScalar().ToString();
                				
				strSQL = "SELECT TOP 2 ProductID,Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + cIDs + "))" + 
					" AND [Name] Like '%" + keyword + "%'";             
			}
			else
			{
				strSQL = "SELECT TOP 2 ProductID,Sort FROM Product WHERE Status >= 0 and IsForSale = 1 AND [Name] Like '%" + keyword + "%'";
			}
			OleDbCommand mycmdd = new OleDbCommand();
			// Any type other than "U" or "D" leaves mycmdd without a connection, and ExecuteReader
			// then throws InvalidOperationException.
			switch(type)
			{
				case "U":
					mycmdd.Connection = myConnection;
					mycmdd.CommandText = strSQL + " and Sort >= " + mysort + " ORDER BY Sort";
					break;
				case "D":
						mycmdd.Connection = myConnection;
						mycmdd.CommandText = strSQL + " and Sort <= " + mysort + " ORDER BY Sort DESC";
					break;
			}
			OleDbDataReader mydr = mycmdd.ExecuteReader();
			// The first row is skipped. When the product matches the filter and its Sort value is
			// unique, that row is the product itself, so the second row is the nearest neighbour
			// in the chosen direction.
			mydr.Read();
			if(mydr.Read())
			{
				productXID = mydr.GetInt32(0);
				sortX = mydr.GetInt32(1);
			}
			mydr.Close();
			// Example: product 12 with Sort 40 moving "U", with product 7 next at Sort 45: 12 gets
			// 45 and 7 gets 40. With no second row productXID stays 0 and nothing changes.
			if(productXID != 0)
			{
				// Each UpdateSort opens its own connection, so the two writes are separate; if the
				// second fails, both products end up sharing sortX.
				UpdateSort(productID,sortX);
				UpdateSort(productXID,mysort);
			}
			myConnection.Close();
		}

		/// <summary>
		/// Sets one product's Sort; used only by ChangeSort's swap.
		/// </summary>
		private void UpdateSort(int productID,int sort)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET Sort = " + sort + " WHERE ProductID=" + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Sets both prices in one statement; decimals are written with their current-culture text.
		/// </summary>
		public void UpdatePrice(int productID,decimal marketPrice,decimal memberPrice)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET MarketPrice = " + marketPrice + ",MemberPrice = " + memberPrice + " WHERE ProductID=" + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Adjusts stock relative to its current value rather than setting it: Storage 10 with
		/// number -3 becomes 7.
		/// </summary>
		public void UpdateStorage(int productID,int number)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET Storage = Storage + " + number + " WHERE ProductID=" + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// aboutID must be a comma-separated ProductID list, such as a product's RelatedProductIDs
		/// text, since it goes straight into the IN clause.
		/// </summary>
		public DataSet GetRelatedProducts(string aboutID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter objAdapter = new OleDbDataAdapter("SELECT * FROM Product where ProductID in (" + aboutID + ")",myConnection);
			DataSet ds = new DataSet();
			myConnection.Open();
			objAdapter.Fill(ds,"Products");
			myConnection.Close();
			return ds; 
		}

		/// <summary>
		/// A null image list is stored as an empty string.
		/// </summary>
		public void UpdateRelatedImgs(int productID,string imgs)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET RelatedImgs = '" + (imgs == null ? "" : imgs.Replace("'", "''")) + "' WHERE ProductID=" + productID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		
		/// <summary>
		/// Adds hits to the running counter (Hits + hits) and returns rows affected, or -1 on
		/// error.
		/// </summary>
		public int UpdateProductHits(int productID, int hits)
		{	
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Product SET	Hits = Hits + " + hits + " WHERE ProductID = " + productID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return result; 

		}

		public bool IsFieldMultiple(int fieldID)
		{			
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT Multiple FROM ProductCustomField WHERE ProductCustomFieldID = " + fieldID,myConnection);
			myConnection.Open();
			string i = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return (i=="1"?true:false);

		}

		/// <summary>
		/// items is a comma-separated CustomFieldItemID list; the caller must close the reader to
		/// release the connection.
		/// </summary>
		public OleDbDataReader GetProductFieldItems(string items)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM CustomFieldItem WHERE CustomFieldItemID IN (" + items + ") ORDER BY CustomFieldItemID" ,myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// ProductCustomField.ProductID is compared as text, because it can hold either a real
		/// product ID or the temporary shopping-cart key that AddProductFields later replaces.
		/// </summary>
		public OleDbDataReader GetProductCustomFields(string productID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM ProductCustomField WHERE ProductID = '" + (productID == null ? "" : productID.Replace("'", "''")) + "' ORDER BY ProductCustomFieldID",myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		public DataTable GetExistFieldItems()
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			// Gives each distinct ItemName/Price pair across all fields and products, regardless
			// of which product owns it.
			OleDbDataAdapter myAdapter = new OleDbDataAdapter("select DISTINCT ItemName,Price FROM CustomFieldItem",myConnection);
			DataSet ds=new DataSet();
			myConnection.Open();
			myAdapter.Fill(ds,"ExistFieldItems");
			myConnection.Close();           
			return ds.Tables[0];
		}

		/// <summary>
		/// All option items of one custom field, in creation order of their IDs.
		/// </summary>
		public DataTable GetFieldItems(int fieldID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myAdapter = new OleDbDataAdapter("SELECT * FROM CustomFieldItem WHERE FieldID = " + fieldID + " ORDER BY CustomFieldItemID",myConnection);
			DataSet ds=new DataSet();
			myConnection.Open();
			myAdapter.Fill(ds,"FieldItems");
			myConnection.Close();
			return ds.Tables[0];
		}
		/// <summary>
		/// Moves custom fields and items that were created under the current shopping-cart ID to a
		/// real product ID. Example: after AddProduct returns 57, rows stored with ProductID set to
		/// the cart key become '57'.
		/// </summary>
		public void AddProductFields(int productID)
		{
			ShoppingCartDB shopcart = new ShoppingCartDB();
			string CartId = shopcart.GetShoppingCartId(); //购物车编号
			string cartKey = CartId == null ? "" : CartId.Replace("'", "''");
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand1 = new OleDbCommand("UPDATE ProductCustomField SET	ProductID = '" + productID + "' WHERE ProductID = '" + cartKey + "'",myConnection);
			OleDbCommand myCommand2 = new OleDbCommand("UPDATE CustomFieldItem SET	ProductID = '" + productID + "' WHERE ProductID = '" + cartKey + "'",myConnection);
			myConnection.Open();
			// Fields are moved before items, in two separate statements with no transaction; if
			// the second fails, the fields already point to the product while their items still
			// carry the cart key.
			myCommand1.ExecuteNonQuery();
			myCommand2.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Creates a custom field with a Max + 1 ID and returns that ID, or -1 if the insert fails;
		/// the Max query sits outside the try, so a failure there throws to the caller.
		/// </summary>
		public int AddProductCustomField(string productID,string fieldName,bool multiple,bool countable,int itemNum,int shopProductID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ProductCustomFieldID) + 1 FROM ProductCustomField",myConnection);
			string productCustomFieldID = myCommand.ExecuteScalar().ToString();
			int fieldID = (int.Parse(productCustomFieldID == ""? "1":productCustomFieldID.ToString()  ));

			OleDbCommand mycmd = new OleDbCommand("INSERT INTO ProductCustomField (ProductCustomFieldID,ProductID,FieldName,Multiple,Countable,ItemNum) VALUES (" + fieldID + ",'" + productID.Replace("'", "''") + "','" + fieldName.Replace("'", "''") + "'," + (multiple?"1":"0") + "," + (countable?"1":"0") + "," + itemNum + ")",myConnection);
			try
			{
				mycmd.ExecuteNonQuery();
			}
			catch
			{
				fieldID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return fieldID; 

		}

		/// <summary>
		/// Same insert as the overload above, but also adds a first option item for the new field.
		/// </summary>
		public int AddProductCustomField(string productID,string fieldName,bool multiple,bool countable,int itemNum,int shopProductID,string itemName,decimal price,bool selected)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ProductCustomFieldID) + 1 FROM ProductCustomField",myConnection);
			string productCustomFieldID = myCommand.ExecuteScalar().ToString();
			int fieldID = (int.Parse(productCustomFieldID == ""? "1":productCustomFieldID.ToString()  ));

			OleDbCommand mycmd = new OleDbCommand("INSERT INTO ProductCustomField (ProductCustomFieldID,ProductID,FieldName,Multiple,Countable,ItemNum) VALUES (" + fieldID + ",'" + productID.Replace("'", "''") + "','" + fieldName.Replace("'", "''") + "'," + (multiple?"1":"0") + "," + (countable?"1":"0") + "," + itemNum + ")",myConnection);
			try
			{
				mycmd.ExecuteNonQuery();
				
				// AddCustomFieldItem catches its own insert failure and returns -1, so that case
				// still returns the field ID here. Errors in its ID query or connection open,
				// which it does not catch, reach this catch and give -1 after the field row was
				// already inserted.
				AddCustomFieldItem(shopProductID,productID,fieldID,itemName,price,selected);
			}
			catch
			{
				fieldID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return fieldID; 

		}
		/// <summary>
		/// Inserts one option item with a Max + 1 ID, then recounts the owning field's ItemNum;
		/// returns the item ID or -1.
		/// </summary>
		public int AddCustomFieldItem(int shopProductID,string productID,int fieldID,string itemName,decimal price,bool selected)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(CustomFieldItemID) + 1 FROM CustomFieldItem",myConnection);
			string customFieldItemID = myCommand.ExecuteScalar().ToString();
			int itemID = (int.Parse(customFieldItemID == ""? "1":customFieldItemID.ToString()  ));

			OleDbCommand mycmd = new OleDbCommand("INSERT INTO CustomFieldItem (CustomFieldItemID,ShopProductID,ProductID,FieldID,ItemName,Price,Selected) VALUES (" + itemID + "," + shopProductID + ",'" + productID.Replace("'", "''") + "'," + fieldID + ",'" + itemName.Replace("'", "''") + "'," + price  + "," + (selected?"1":"0") + ")",myConnection);
			try
			{
				mycmd.ExecuteNonQuery();
				UpdateFieldNum(fieldID);
			}
			catch
			{
				itemID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return itemID; 
		}

		/// <summary>
		/// Sets ItemNum to the current count of items with this FieldID, so it stays correct
		/// however many were added before.
		/// </summary>
		private void UpdateFieldNum(int fieldID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand mycmd = new OleDbCommand("SELECT COUNT(CustomFieldItemID) FROM CustomFieldItem WHERE FieldID = " + fieldID,myConnection);
			int num = int.Parse(mycmd.ExecuteScalar().ToString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE ProductCustomField SET ItemNum = " + num + " WHERE ProductCustomFieldID = " + fieldID,myConnection);
			myCommand.ExecuteNonQuery();
			myConnection.Close();

		}
		/// <summary>
		/// Rewrites every column of one item and returns rows affected, or -1; ItemNum is not
		/// recounted here.
		/// </summary>
		public int UpdateCustomFieldItem(int customFieldItemID,int shopProductID,string productID,int fieldID,string itemName,decimal price,bool selected)
		{	
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE CustomFieldItem SET	ShopProductID = " + shopProductID + ",ProductID = '" + productID.Replace("'", "''") + "',FieldID = " + fieldID + ",ItemName = '" + itemName.Replace("'", "''") + "',Price = " + price + ",Selected = " + (selected?"1":"0") + " WHERE CustomFieldItemID = "  + customFieldItemID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return result; 
		}
		public int DeleteCustomFieldItem(int customFieldItemID)
		{
			// Carts are purged before the item row is deleted, so no cart line is left referring
			// to an item that no longer exists.
			RemoveCartProductAndFieldItems(customFieldItemID);
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM CustomFieldItem WHERE CustomFieldItemID = " + customFieldItemID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return result; 
		}

		/// <summary>
		/// Changes only the name and the two flags; ItemNum and ProductID stay as they are.
		/// </summary>
		public int UpdateProductCustomField(int productCustomFieldID,string fieldName,bool multiple,bool countable)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE ProductCustomField SET FieldName = '" + fieldName.Replace("'", "''") + "',Multiple = " + (multiple?"1":"0") + ",Countable = " + (countable?"1":"0") + " WHERE ProductCustomFieldID = " + productCustomFieldID,myConnection);
			int result=0;
			try
			{
				myConnection.Open();
				result = myCommand.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return result; 

		}
		/// <summary>
		/// Deletes every custom field stored under tempID, together with their items and any cart
		/// lines using those items.
		/// </summary>
		public void ClearTempCustomField(string tempID)
		{
			OleDbDataReader dr =GetProductCustomFields(tempID);
			while(dr.Read())
				DeleteProductCustomField(dr.GetInt32(0));
			dr.Close();
		}
		/// <summary>
		/// Order matters: cart lines using each item are removed first, then all items of the
		/// field, then the field row itself.
		/// </summary>
		public void DeleteProductCustomField(int productCustomFieldID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			DataTable dt = GetFieldItems(productCustomFieldID);
			for(int i=0; i < dt.Rows.Count; i++)
			{
				RemoveCartProductAndFieldItems(int.Parse(dt.Rows[i]["CustomFieldItemID"].ToString()));
			}
			OleDbCommand myCommand1 = new OleDbCommand("DELETE FROM CustomFieldItem WHERE FieldID = " + productCustomFieldID,myConnection);
			OleDbCommand myCommand2 = new OleDbCommand("DELETE FROM ProductCustomField WHERE ProductCustomFieldID = " + productCustomFieldID,myConnection);
			myConnection.Open();
			myCommand1.ExecuteNonQuery();
			myCommand2.ExecuteNonQuery();
			myConnection.Close();

		}

		/// <summary>
		/// Removes every cart line that selected this option item, together with all option rows
		/// recorded for those lines.
		/// </summary>
		private void RemoveCartProductAndFieldItems(int fieldItemID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand1 = new OleDbCommand("DELETE FROM ShoppingCart WHERE RecordID IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = " + fieldItemID + ")",myConnection);
			OleDbCommand myCommand2 = new OleDbCommand("DELETE FROM ShoppingCartProductItems WHERE RecordID  IN (SELECT RecordID FROM ShoppingCartProductItems WHERE FieldItemID = " + fieldItemID + ")",myConnection);
			myConnection.Open();
			// The cart delete must run first: both statements find RecordIDs through
			// ShoppingCartProductItems, and deleting those rows first would leave the cart lines
			// in place.
			myCommand1.ExecuteNonQuery();
			myCommand2.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Loads one option item by ordinal; with no matching row an empty CustomFieldItemDetails
		/// is returned, and a NULL in a typed column throws InvalidCastException.
		/// </summary>
		public CustomFieldItemDetails GetCustomFieldItemDetails(int customFieldItemID)
		{
			OleDbConnection myConnection =new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT CustomFieldItemID,ShopProductID,ProductID,FieldID,ItemName,Price,Selected FROM CustomFieldItem WHERE	CustomFieldItemID = " + customFieldItemID,myConnection);
			myConnection.Open();
			OleDbDataReader myDataReader = myCommand.ExecuteReader();
            CustomFieldItemDetails cfid = new CustomFieldItemDetails();
			if (myDataReader.HasRows)
			{
				myDataReader.Read();
                
				cfid.CustomFieldItemID = customFieldItemID;
				cfid.ShopProductID = myDataReader.GetInt32(1);
				cfid.ProductID = myDataReader.GetString(2);
				cfid.FieldID = myDataReader.GetInt32(3);
				cfid.ItemName = myDataReader.GetString(4);
				cfid.Price = myDataReader.GetDecimal(5);
				// As with the product flags, Selected is true only when the stored value's text is
				// exactly "1".
				cfid.Selected = (myDataReader.GetValue(6).ToString()=="1")?true:false;

			}
			myConnection.Close();
			return cfid;
		}
	}
}
