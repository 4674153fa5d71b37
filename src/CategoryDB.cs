/*
 * Reads and maintains a tree of categories kept in one Category table. Each row points to its
 * parent through ParentID, with 0 marking the top level, and stores derived tree data in
 * ParentPath, Depth, ChildIDs and ProductNum. Most methods open their own OleDb connection, so
 * nested and recursive calls hold several connections at once. Readers handed to callers use
 * CommandBehavior.CloseConnection, so closing the reader also closes its connection. Inserts and
 * updates derive ParentPath and Depth from the parent row, ResetAllCategory rebuilds the derived
 * columns for every row, and DeleteCategory relies on that rebuild to find all descendants through
 * ChildIDs.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
	public class CategoryDB
	{
		public CategoryDB()
		{
		}

		public string GetCategoryNameFromID(int catID)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT [Name] FROM Category WHERE CategoryID = "+catID,myConnection);
			myConnection.Open();
			// If no row has this ID, ExecuteScalar returns null and the ToString call throws a
			// NullReferenceException. A DBNull name comes back as an empty string.
			string tmpStr = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return tmpStr;
		}

		public OleDbDataReader GetSubCategories(int categoryID)
		{ 
			// Returns an open reader over the active, non-deleted direct children of categoryID,
			// ordered by Sort. If ExecuteReader throws, the connection is closed here and null is
			// returned, so callers must check for null. A failure inside Open is not caught and
			// propagates to the caller.
			OleDbDataReader result = null;
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT * FROM Category WHERE ParentID = "+ categoryID + " AND IsDeleted = 0 AND IsActive = 1 ORDER BY Sort",myConnection);

			myConnection.Open();

			try
			{
				result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			} 

			catch
			{
				myConnection.Close();
			}
			return result;
		}
		public OleDbDataReader GetSubCategoriesOnLeftNav(int categoryID)
		{ 
			// Same as GetSubCategories but also requires InNav = 1, so only children flagged for
			// navigation are read. The same rules on closing the reader and on a null result
			// apply.
			OleDbDataReader result = null;
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT * FROM Category WHERE ParentID = "+ categoryID + " AND IsDeleted = 0 AND InNav = 1 AND IsActive = 1 ORDER BY Sort",myConnection);

			myConnection.Open();

			try
			{
				result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			} 

			catch
			{
				myConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// 按层次排序显示分类
		/// </summary>
		public DataTable GetSortCategories(bool showAll,bool inBar,bool inNav,bool isActive)
		{
			// Builds an empty table whose ten columns match, in order, the ten columns that
			// BindSubCategoriesToDataTable selects and writes by index. Any change to this column
			// list must be mirrored there and in the other overload. Starting from parent 0 lists
			// the whole tree from the top level down.
			DataTable dtCategories = new DataTable();
			//设置表属性
			dtCategories.Columns.Add(new DataColumn("CategoryID",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Name",typeof(string)));
			dtCategories.Columns.Add(new DataColumn("ProductNum",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("InNav",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("InBar",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("Depth",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Sort",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("ParentID",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("IsActive",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsDeleted",typeof(bool)));

			//初始化排序分类
			BindSubCategoriesToDataTable(0,dtCategories,showAll,inBar,inNav,isActive);

			return dtCategories;
		}
		public DataTable GetSortCategories(int catID,bool showAll,bool inBar,bool inNav,bool isActive)
		{
			// Uses the same schema as the other overload, but filling starts from catID's
			// children. The result therefore holds catID's descendants and not catID itself.
			DataTable dtCategories = new DataTable();
			//设置表属性
			dtCategories.Columns.Add(new DataColumn("CategoryID",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Name",typeof(string)));
			dtCategories.Columns.Add(new DataColumn("ProductNum",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("InNav",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("InBar",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("Depth",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Sort",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("ParentID",typeof(int)));
			dtCategories.Columns.Add(new DataColumn("IsActive",typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsDeleted",typeof(bool)));

			//初始化排序分类
			BindSubCategoriesToDataTable(catID,dtCategories,showAll,inBar,inNav,isActive);

			return dtCategories;
		}

		/// <summary>
		/// Appends the children of parentID depth-first: each row is added, then its own subtree is
		/// added right after it, so the flat table reads as the tree with siblings ordered by Sort.
		/// Example: parent 0 with children A (Sort 1) and B (Sort 2), where A has child C, gives
		/// rows A, C, B. The same filter applies at every level, so the subtree under a category
		/// that fails the filter is never visited.
		/// </summary>
		private void BindSubCategoriesToDataTable(int parentID,DataTable dtCategories,bool showAll,bool inBar,bool inNav,bool isActive)
		{
			// Builds the optional flag condition. showAll drops it; otherwise inBar takes
			// precedence over inNav, so passing both as true filters on InBar only, and all three
			// false means no flag filter. Each fragment ends in " AND " so that it joins the
			// IsDeleted condition that always follows.
			string showAllCate = showAll?"":(inBar?"InBar = 1 AND ":(inNav?"InNav = 1 AND ":""));

			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());

			OleDbCommand myCommand= new OleDbCommand("SELECT CategoryID,[Name],ProductNum,InNav,InBar,Depth,Sort,ParentID,IsActive,IsDeleted FROM Category WHERE " + showAllCate + "IsDeleted = 0 AND ParentID = " + parentID + (isActive ? " AND IsActive = 1":"") + " ORDER BY Sort",myConnection);

			myConnection.Open();
			// This reader stays open while the recursive call opens a second connection and reader
			// for the next level down, so one connection is held per tree level at the same time.
			OleDbDataReader dr = myCommand.ExecuteReader();

			// A DataRow can be added to a table only once, so a fresh row is created after each
			// Add rather than the same object being reused.
			DataRow dr1 = dtCategories.NewRow();

			while(dr.Read())
			{
				dr1[0] = dr.GetInt32(0);
				dr1[1] = dr.GetString(1);
				dr1[2] = dr.GetInt32(2);
				// A flag column becomes true only when the stored value's string form is exactly
				// "1"; any other value, including DBNull, gives false.
				dr1[3] = (dr.GetValue(3).ToString()=="1"?true:false);
				dr1[4] = (dr.GetValue(4).ToString()=="1"?true:false);
				dr1[5] = dr.GetInt32(5);
				dr1[6] = dr.GetInt32(6);
				dr1[7] = dr.GetInt32(7);
				dr1[8] = (dr.GetValue(8).ToString()=="1"?true:false);
				dr1[9] = (dr.GetValue(9).ToString()=="1"?true:false);

				dtCategories.Rows.Add(dr1);
				// The recursion runs right after the parent row is added, which is what places
				// each subtree directly beneath its parent in the table.
				BindSubCategoriesToDataTable(dr.GetInt32(0),dtCategories,showAll,inBar,inNav,isActive);
				dr1 = dtCategories.NewRow();
			}

			dr.Close();
			myConnection.Close();
		}

		
		/// <summary>
		/// 获得导航栏目上的所有顶级分类
		/// </summary>
		public OleDbDataReader GetTopCategories()
		{ 
			// Reads only top-level categories (ParentID 0) that are active, not deleted and
			// flagged InNav, ordered by Sort. The reader owns its connection, and null comes back
			// if ExecuteReader throws.
			OleDbDataReader result = null;
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT * FROM Category WHERE ParentID = 0 AND InNav = 1 AND IsActive = 1 AND IsDeleted = 0 ORDER BY Sort",myConnection);

			myConnection.Open();

			try
			{
				result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			} 

			catch
			{
				myConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// 取得所有分类
		/// </summary>
		public OleDbDataReader GetCategories()
		{
			//初始化返回OleReader对象
			OleDbDataReader result = null;

			// Returns every non-deleted category, inactive ones included, as one flat list ordered
			// by Sort. Sort is compared across the whole table here, so siblings are not grouped
			// under their parent.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT * FROM Category WHERE  IsDeleted = 0 ORDER BY Sort",myConnection);

			myConnection.Open();

			try
			{
				result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			} 
			catch
			{
				myConnection.Close();
			}

			return result;
		}

		/// <summary>
		/// 获得显示在Bar栏目上的分类
		/// </summary>
		public OleDbDataReader GetCategoriesInBar()
		{ 
			// Ordering by Depth first returns all qualifying top-level categories, then all of
			// those at depth 1, and so on, with each group ordered by Sort.
			OleDbDataReader result = null;
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			string sqlcmd = "SELECT * FROM Category WHERE IsActive = 1 AND IsDeleted = 0 AND InBar = 1 ORDER BY Depth, Sort";
			OleDbCommand myCommand= new OleDbCommand(sqlcmd,myConnection);

			myConnection.Open();

			try
			{
				result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			} 

			catch
			{
				myConnection.Close();
			}
			return result;
		}

		public DataSet GetCategorys()
		{
			// Loads every row, including inactive and deleted ones, into a table named "Categorys"
			// in a new DataSet, ordered by CategoryID. The DataSet is disconnected, so the
			// connection can be closed before returning.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter myCommand= new OleDbDataAdapter("SELECT * FROM Category ORDER BY CategoryID",myConnection);

			DataSet ds = new DataSet();
			myConnection.Open();
			myCommand.Fill(ds,"Categorys");
			myConnection.Close();
			return ds;
		}
		public CategoryDetails GetCategoryDetails(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The column order in this SELECT fixes the ordinals read below, with index 0 as
			// CategoryID and 19 as CustomField. Changing the list means changing every GetXxx
			// index.
			OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,[Name],ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsDeleted,CustomField FROM Category WHERE\tCategoryID = " + categoryID,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();

			CategoryDetails categoryDetails = new CategoryDetails();

			// When no row matches, the new object is returned without any of these fields set by
			// this method.
			if (dr.HasRows)
			{
				dr.Read();
				categoryDetails.CategoryID = categoryID;
				categoryDetails.Name = dr.GetString(1);
				// This unboxing cast needs the column to come back as a 32-bit integer; any other
				// numeric type throws InvalidCastException.
				categoryDetails.ParentID = (int)dr.GetValue(2);
				categoryDetails.CanAdd = (dr.GetValue(3).ToString() == "1" ? true:false);
				categoryDetails.ProductNum = dr.GetInt32(4);
				categoryDetails.ProductPageSize = dr.GetInt32(5);
				categoryDetails.InBar = (dr.GetValue(6).ToString() == "1" ? true:false);
				categoryDetails.InNav = (dr.GetValue(7).ToString() == "1" ? true:false);
				categoryDetails.PicsAndCSS = dr.GetString(8);
				categoryDetails.Logo = dr.GetString(9);
				categoryDetails.ProductAd = dr.GetString(10);
				categoryDetails.HeadAd = dr.GetString(11);
				categoryDetails.LastUpdate = dr.GetDateTime(12);
				categoryDetails.ParentPath = dr.GetString(13);
				categoryDetails.ChildIDs = dr.GetString(14);
				categoryDetails.Depth = dr.GetInt32(15);
				categoryDetails.Child = dr.GetInt32(16);
				categoryDetails.Sort = dr.GetInt32(17);
				categoryDetails.IsDeleted = (dr.GetValue(18).ToString() == "1" ? true:false);
				// CustomField is read inside its own try, so a value GetString cannot read, such
				// as DBNull, becomes an empty string instead of failing the whole read. The other
				// string columns have no such guard.
				try
				{
					categoryDetails.CustomField = dr.GetString(19);
				}
				catch
				{
					categoryDetails.CustomField = "";
				}
			}
			myConnection.Close();

			return categoryDetails;
		}
		/// <summary>
		/// Inserts a category whose ID is one above the current maximum and returns that ID, or -1
		/// if the INSERT fails. Failures in the ID and parent lookups are not caught. The new row
		/// starts active and not deleted, its ChildIDs holds only its own ID, and Sort equals the
		/// new ID. Ancestors' ChildIDs stay as they were until ResetCategoryChildIDs or
		/// ResetAllCategory rebuilds them.
		/// </summary>
		public int AddCategory(string name,string customField, int parentID, bool canAdd, int productNum,int productPageSize,bool inBar, bool inNav,string picsAndCSS,string logo,string productAd, string headAd, DateTime lastUpdate,int child)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand= new OleDbCommand("SELECT Max(CategoryID) + 1 FROM Category",myConnection);
			string maxID = myCommand.ExecuteScalar().ToString();
			// On an empty table Max returns NULL, which becomes an empty string, so the first ID
			// is 1. With existing IDs up to 41, the scalar is 42.
			int catID = int.Parse(maxID==""?"1":maxID.ToString());
			int sort = catID;

			//根据ParentID 获取 ParentPath 和 Depth
			string ParentPath = "0";
			int depth = 0;

			// ParentPath is the parent's own path plus the parent ID, and depth is the parent's
			// depth plus one. Example: parent 7 with path "0,3" and depth 1 gives "0,3,7" and
			// depth 2, while a top-level category keeps "0" and 0. A parentID with no row makes
			// ExecuteScalar return null, and the ToString call throws.
			if (parentID != 0)
			{
				//根据ParentID 获取 ParentPath
				OleDbCommand myCommand1 = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID,myConnection);
				ParentPath = myCommand1.ExecuteScalar().ToString() + "," + parentID.ToString(); 

				OleDbCommand myCommand2= new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID,myConnection);
				depth = int.Parse(myCommand2.ExecuteScalar().ToString()) + 1;
			}

			int result = 0;
			

			// Text values have single quotes doubled so that they stay inside their SQL string
			// literals. Flags are written as 1 or 0, and lastUpdate uses its default string form.
			// The VALUES list must stay in the same order as the column list.
			string commandString = "INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted) VALUES (" + catID + ",'" + name.Replace("'","''") + "','"+customField.Replace("'","''")+"'," + parentID + "," + (canAdd ? "1":"0") + "," + productNum + "," + productPageSize + "," + (inBar ? "1":"0") + "," + (inNav ? "1":"0") + ",'" + picsAndCSS.Replace("'","''") + "','"  + logo.Replace("'","''") +  "','" + productAd.Replace("'","''") +  "','" + headAd.Replace("'","''") + "','" + lastUpdate + "','" + ParentPath.Replace("'","''") + "','" + catID + "'," + depth +  "," + child + "," + sort +",1,0)";
			OleDbCommand myCommand3= new OleDbCommand(commandString,myConnection);
			try
			{
				// ExecuteScalar only runs the INSERT and its return value is ignored. Any
				// exception maps to -1, while finally still closes the connection.
				myCommand3.ExecuteScalar();
				result = catID;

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
		/// Works like AddCategory, but values go in through parameters and the ID is parsed from
		/// the scalar the insert command returns. Afterwards the new ID is appended to every
		/// ancestor's ChildIDs. Returns the ID, or -1 if the insert or any ChildIDs update throws;
		/// updates already made before a failure are not undone.
		/// </summary>
		public int AddTestCategory(string name,  int parentID, bool canAdd, string url,string color,int productNum,int listStyle,int categoryStyle,int categoryTemplateID,int productTemplateID,bool newWindow,bool inBar, bool inNav,string picsAndCSS,string logo,string productAd, string headAd, DateTime lastUpdate,int child)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			//根据ParentID 获取 ParentPath 和 Depth
			string ParentPath = "0";
			int depth = 0;

			if (parentID != 0)
			{
				//根据ParentID 获取 ParentPath
				OleDbCommand myCommand1 = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID,myConnection);
				ParentPath = myCommand1.ExecuteScalar().ToString() + "," + parentID.ToString(); 

				OleDbCommand myCommand2= new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID,myConnection);
				depth = int.Parse(myCommand2.ExecuteScalar().ToString()) + 1;
			}

			// Sort is one above the highest Sort in the whole table, so the new row sorts last. An
			// empty table, or any error in this query, leaves Sort at 1.
			int sort = 1;
			try
			{
				OleDbCommand myCommand = new OleDbCommand("SELECT Max(Sort) + 1 FROM Category",myConnection);
				string maxSort = myCommand.ExecuteScalar().ToString();
				sort = int.Parse(maxSort==""?"1":maxSort.ToString());
			}
			catch
			{}

			//在表Category中添加一个分类的数据
			int catID = 0;
			// OleDb binds ? placeholders by position, not by name, so parameters must be added in
			// exactly the order of the column list; the @ names are only labels. IsDeleted is
			// fixed at 0 in the text and has no parameter.
			OleDbCommand myCommand3= new OleDbCommand("INSERT INTO Category ([Name],ParentID,CanAdd,Url,Color,ProductNum,ListStyle,CategoryStyle,CategoryTemplateID,ProductTemplateID,NewWindow,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate,ParentPath,Depth,Child,Sort,IsDeleted) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,0) SELECT @@IDENTITY",myConnection);
			OleDbParameter param0 = new OleDbParameter("@Name",OleDbType.VarChar,50);
			param0.Value = name;
			myCommand3.Parameters.Add(param0);

			OleDbParameter param1 = new OleDbParameter("@ParentID",OleDbType.Integer,4);
			param1.Value = parentID;
			myCommand3.Parameters.Add(param1);

			OleDbParameter param2 = new OleDbParameter("@CanAdd",OleDbType.Boolean,1);
			param2.Value = canAdd;
			myCommand3.Parameters.Add(param2);

			OleDbParameter param3 = new OleDbParameter("@Url",OleDbType.VarChar,255);
			param3.Value = url;
			myCommand3.Parameters.Add(param3);

			OleDbParameter param4 = new OleDbParameter("@Color",OleDbType.VarChar,20);
			param4.Value = color;
			myCommand3.Parameters.Add(param4);

			OleDbParameter param5 = new OleDbParameter("@ProductNum",OleDbType.Integer,4);
			param5.Value = productNum;
			myCommand3.Parameters.Add(param5);

			OleDbParameter param6 = new OleDbParameter("@ListStyle",OleDbType.Integer,4);
			param6.Value = listStyle;
			myCommand3.Parameters.Add(param6);

			OleDbParameter param7 = new OleDbParameter("@CategoryStyle",OleDbType.Integer,4);
			param7.Value = categoryStyle;
			myCommand3.Parameters.Add(param7);

			OleDbParameter param8 = new OleDbParameter("@CategoryTemplateID",OleDbType.Integer,4);
			param8.Value = categoryTemplateID;
			myCommand3.Parameters.Add(param8);

			OleDbParameter param9 = new OleDbParameter("@ProductTemplateID",OleDbType.Integer,4);
			param9.Value = productTemplateID;
			myCommand3.Parameters.Add(param9);

			OleDbParameter param10 = new OleDbParameter("@NewWindow",OleDbType.Boolean,1);
			param10.Value = newWindow;
			myCommand3.Parameters.Add(param10);

			OleDbParameter param11 = new OleDbParameter("@InBar",OleDbType.Boolean,1);
			param11.Value = inBar;
			myCommand3.Parameters.Add(param11);

			OleDbParameter param12 = new OleDbParameter("@InNav",OleDbType.Boolean,1);
			param12.Value = inNav;
			myCommand3.Parameters.Add(param12);

			OleDbParameter param13 = new OleDbParameter("@PicsAndCSS",OleDbType.LongVarChar);
			param13.Value = picsAndCSS;
			myCommand3.Parameters.Add(param13);

			OleDbParameter param14 = new OleDbParameter("@Logo",OleDbType.VarChar,255);
			param14.Value = logo;
			myCommand3.Parameters.Add(param14);

			OleDbParameter param15 = new OleDbParameter("@ProductAd",OleDbType.LongVarChar);
			param15.Value = productAd;
			myCommand3.Parameters.Add(param15);

			OleDbParameter param16 = new OleDbParameter("@HeadAd",OleDbType.LongVarChar);
			param16.Value = headAd;
			myCommand3.Parameters.Add(param16);

			OleDbParameter param17 = new OleDbParameter("@LastUpdate",OleDbType.Date,8);
			param17.Value = lastUpdate;
			myCommand3.Parameters.Add(param17);

			OleDbParameter param18 = new OleDbParameter("@ParentPath",OleDbType.VarChar,255);
			param18.Value = ParentPath;
			myCommand3.Parameters.Add(param18);

			OleDbParameter param19 = new OleDbParameter("@Depth",OleDbType.Integer,4);
			param19.Value = depth;
			myCommand3.Parameters.Add(param19);

			OleDbParameter param20 = new OleDbParameter("@Child",OleDbType.Integer,4);
			param20.Value = child;
			myCommand3.Parameters.Add(param20);

			OleDbParameter param21 = new OleDbParameter("@Sort",OleDbType.Integer,4);
			param21.Value = sort;
			myCommand3.Parameters.Add(param21);

			try
			{
				catID = int.Parse(myCommand3.ExecuteScalar().ToString());

				//修改ChildIDs
				//判断 父类
				string[] arrParentPath = ParentPath.Split(',');
				for (int i = 1; i < arrParentPath.Length; i++)
				{
					int pID = int.Parse(arrParentPath[i]);

					//获得父类的ChildIDs属性 并添加新 子ID
					OleDbCommand myCommand4 = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + pID,myConnection);
					// If an ancestor row is missing, ExecuteScalar returns null and ToString
					// throws, which the catch turns into -1.
					string childIDs = myCommand4.ExecuteScalar().ToString() + "," + catID.ToString();
                
					//更新父类ChildIDs
					OleDbCommand myCommand5 = new OleDbCommand("UPDATE Category SET ChildIDs = '" + childIDs + "' WHERE CategoryID=" + pID,myConnection);
					myCommand5.ExecuteNonQuery();
				}
				//更新自己ChildIDs
				OleDbCommand myCommand6 = new OleDbCommand("UPDATE Category SET ChildIDs = '" + catID.ToString() + "' WHERE CategoryID=" + catID,myConnection);
				// The new row's own ChildIDs starts as just its ID, which is the same form
				// ResetChildIDs produces for a category with no children.
				myCommand6.ExecuteNonQuery();
			}
			catch
			{
				catID = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return catID;
		}

		/// <summary>
		/// Moves a category one step up (type "U") or down (type "D") among its siblings by
		/// swapping its Sort value with the nearest non-deleted sibling in that direction. Nothing
		/// changes when no such sibling exists.
		/// </summary>
		public void ChangeCatSort(int catID,string type)
		{
			int swapID = 0;
			int swapSort = 0;
			int thisSort = 0;
			int parentID = 0;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Sort,ParentID FROM Category WHERE CategoryID=" + catID,myConnection);

			OleDbDataReader dr = myCommand.ExecuteReader();

			// If catID has no row, the loop never runs, and thisSort and parentID both stay 0.
			while(dr.Read())
			{
				thisSort = dr.GetInt32(0);
				parentID = dr.GetInt32(1);
			}
			dr.Close();

			//判断向上还是向下，在相应的“父分类ID下”获取参照分类
			OleDbCommand myCommand1 = new OleDbCommand();

			switch (type)
			{
				case "U":
					myCommand1.Connection = myConnection;
					myCommand1.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + thisSort + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand1.Connection = myConnection;
					myCommand1.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + thisSort + " ORDER BY Sort";
					break;
			}

			OleDbDataReader dr1 = myCommand1.ExecuteReader();

			// The first row is normally the category itself, because its Sort equals thisSort; the
			// second row, if any, is the neighbour to swap with. Example: with siblings at Sort 2,
			// 5 and 8, moving 5 up reads 5 and then 2, so the two categories exchange the values 5
			// and 2.
			dr1.Read();
			if (dr1.Read())
			{
				swapID = dr1.GetInt32(0);
				swapSort = dr1.GetInt32(1);
			}
			dr1.Close();

			//交换两个分类的Sort值
			if (swapID != 0)
			{
				// swapID stays 0 when no second row was read, which is how the first or last
				// sibling is left in place. Each UpdateCatSort call uses its own connection and
				// refreshes the cache file, so the cache is refreshed twice per swap.
				UpdateCatSort(catID,swapSort);
				UpdateCatSort(swapID,thisSort);
			}

			myConnection.Close();
		}

		private void UpdateCatSort(int catID,int sort)
		{
			// Runs on its own connection, so it works while the caller's connection is still open.
			// The cache file update follows every single Sort write.
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET Sort = " + sort + " WHERE CategoryID=" + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
			ConfigDB myConfig = new ConfigDB();
			myConfig.UpdateCacheFile("allpages.txt");//更新该文件
		}

		public string GetCatArrayVisibility(int sort,int parentID,string type)
		{
			// Runs the same neighbour query as ChangeCatSort without changing anything. Returns
			// "visible" when a move in that direction would find a sibling to swap with, and
			// "hidden" otherwise. Example: the lowest-Sort sibling gets "hidden" for "U", and
			// "visible" for "D" if it has any siblings.
			string catArrayVisibility = "hidden";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			OleDbCommand myCommand = new OleDbCommand();
			switch (type)
			{
				case "U":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + sort + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + sort + " ORDER BY Sort";
					break;
			}

			OleDbDataReader dr = myCommand.ExecuteReader();
			dr.Read();
			if (dr.Read())
				catArrayVisibility = "visible";
			dr.Close();
			myConnection.Close();

			return catArrayVisibility;
		}

		public void ChangeInNavStatus(int catID,bool newStatus)
		{
			// Sets one flag column to 1 or 0 for one category, and the next two methods repeat
			// this for InBar and IsActive. None of the three touches ChildIDs, ProductNum or the
			// cache file.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET\tInNav = " + (newStatus ? "1":"0")  + " WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		public void ChangeInBarStatus(int catID,bool newStatus)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET\tInBar = " + (newStatus ? "1":"0")  + " WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		public void ChangeActiveStatus(int catID,bool newStatus)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET\tIsActive = " + (newStatus ? "1":"0")  + " WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		
		public void UpdateCategory(int categoryID, string name, string customField,int parentID, bool canAdd, string url, string color,int productPageSize,int listStyle,int categoryStyle,int categoryTemplateID,int productTemplateID,bool newWindow, bool inBar ,bool inNav, string picsAndCSS, string logo,string productAd, string headAd, DateTime lastUpdate,int child)
		{
			// Rewrites a category's columns, recomputing ParentPath and Depth from the new
			// parentID in the same way as AddCategory, and clears ChildIDs to an empty string.
			// GetCategoryProductsNum rebuilds an empty ChildIDs on demand, and ResetAllCategory
			// rebuilds it for every row. Sort, ProductNum, IsActive and IsDeleted are left as they
			// were.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			//根据ParentID 获取 ParentPath 和 Depth
			string ParentPath = "0";
			int depth = 0;
			string ChildIDs = "";
			int parentParentID = 0;
			OleDbCommand myCommand1,myCommand2,myCommand3;
			if (parentID != 0)
			{
				//根据ParentID 获取 ParentPath
				myCommand1 = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID,myConnection);
				ParentPath = myCommand1.ExecuteScalar().ToString() + "," + parentID.ToString(); 

				myCommand2= new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID,myConnection);
				depth = int.Parse(myCommand2.ExecuteScalar().ToString()) + 1;
				myCommand3 = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + parentID,myConnection);
				parentParentID = int.Parse(myCommand3.ExecuteScalar().ToString());
			}


			// Quotes in text values are doubled as in AddCategory, and only the row matching
			// categoryID is changed.
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET\t[Name] = '" + name.Replace("'","''") + "',CustomField = '"+customField.Replace("'","''")+"',ParentID = " + parentID  + ",CanAdd = " + (canAdd ? "1":"0")  + ",ProductPageSize = " + productPageSize + ",InBar = " + (inBar ? "1":"0")  + ",InNav = " + (inNav ? "1":"0")  + ",PicsAndCSS = '" + picsAndCSS.Replace("'","''")  + "',Logo = '" + logo.Replace("'","''")  + "',ProductAd = '" + productAd.Replace("'","''")  + "',HeadAd = '" + headAd.Replace("'","''")  + "',LastUpdate = '" + lastUpdate + "',ParentPath = '" + ParentPath.Replace("'","''")  + "',ChildIDs = '" + ChildIDs.Replace("'","''")  + "',Depth = " + depth + ",Child = " + child + " WHERE CategoryID = " + categoryID,myConnection);

			myCommand.ExecuteNonQuery();
			myConnection.Close();

			ConfigDB myConfig = new ConfigDB();
			myConfig.UpdateCacheFile("allpages.txt");//更新该文件
		}
		
		public void ResetAllCategory()
		{
			// Rebuilds the derived tree columns for every category, including deleted and inactive
			// ones. For each ID, ChildIDs is rebuilt first and ParentPath second, because the
			// ProductNum step then walks ParentPath to reach the ancestors and counts products
			// through ChildIDs. The outer reader keeps its connection open while each step opens
			// its own.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());

			OleDbCommand myCommand1= new OleDbCommand("SELECT CategoryID FROM Category Order BY ParentID",myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand1.ExecuteReader(CommandBehavior.CloseConnection);

			while(dr.Read())
			{
				ResetCategoryChildIDs(dr.GetInt32(0));

				ResetCategoryParentPath(dr.GetInt32(0));
                
				ResetCategoryProductNum(dr.GetInt32(0));
			}
			dr.Close();
		}

		public void ResetCategoryChildIDs(int catID)
		{
			// Stores the category's own ID followed by the IDs of all its descendants. Example:
			// category 3 with children 7 and 8, where 7 has child 9, gets "3,7,9,8".
			string tempChildIDs = catID.ToString();
			tempChildIDs = ResetChildIDs(catID,tempChildIDs);

			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET ChildIDs = '" + tempChildIDs + "' WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		private string ResetChildIDs(int catID,string result)
		{
			// Works depth-first: each child ID is appended, and that child's descendants follow
			// before the next sibling, with siblings taken in CategoryID order. Deleted rows are
			// included, because the child query has no IsDeleted filter. One reader and connection
			// stays open per level of recursion.
			OleDbDataReader dr = GetSubChildIDs(catID);
			while (dr.Read())
			{
				int tempID = dr.GetInt32(0);
				result = result + "," + tempID.ToString();
				result = ResetChildIDs(tempID,result);
			}
			dr.Close();

			return result;
		}

		private OleDbDataReader GetSubChildIDs(int catID)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("SELECT CategoryID FROM Category WHERE ParentID = " + catID + " ORDER BY CategoryID",myConnection);
			myConnection.Open();
			// The reader owns its connection through CloseConnection, so the Close call in
			// ResetChildIDs also closes this connection.
			OleDbDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return dr;
		}

		public void ResetCategoryParentPath(int catID)
		{
			// Walks the ParentID links upward until it reaches 0, prepending each ancestor so the
			// path reads root first, and counts the steps as Depth. Example: 9 → 7 → 3 → 0 builds
			// "7," and then "3,7,", which becomes "0,3,7," and is trimmed to "0,3,7" with depth 2.
			// A top-level category gets "0" and depth 0.
			int parentID = GetParentID(catID);

			string tempParentPaht = "";
			int depth = 0;
			while(parentID != 0)
			{
				depth++;
				tempParentPaht = parentID.ToString() + "," + tempParentPaht;
				parentID = GetParentID(parentID);
			}
			tempParentPaht = "0," + tempParentPaht;
			tempParentPaht = tempParentPaht.Remove(tempParentPaht.Length - 1,1);//去除最后一个','
			
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand= new OleDbCommand("UPDATE Category SET ParentPath = '" + tempParentPaht + "',Depth = " + depth + " WHERE CategoryID = " + catID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		private int GetParentID(int catID)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + catID,myConnection);
			// Throws if catID has no row, because ExecuteScalar then returns null. It also throws
			// if ParentID is NULL, because the resulting empty string cannot be parsed.
			int pID = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return pID;
		}

		public void ResetCategoryProductNum(int catID)
		{
			//根据catID 获取他的ParentPath
			CategoryDB myCategoryDB = new CategoryDB();
			// Sets ProductNum on this category and on each ancestor in its ParentPath, skipping
			// the leading "0" root marker, so the totals up the chain include this category's
			// products. Each count comes from GetCategoryProductsNum, which covers a whole subtree
			// through ChildIDs.
			string tempParentPath = myCategoryDB.GetCategoryDetails(catID).ParentPath;
			//更新他父系分类的ProductNum
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			string[] arrParentPath = tempParentPath.Split(',');
			CatProductDB pDB = new CatProductDB();
			for (int i = 1; i < arrParentPath.Length; i++)
			{
				int p = int.Parse(arrParentPath[i]);
				OleDbCommand myCommand1= new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(p) + " WHERE CategoryID = " + p,myConnection);
				myCommand1.ExecuteNonQuery();
			}
			//更新自己的ProductNum
			OleDbCommand myCommand2= new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(catID) + " WHERE CategoryID = " + catID,myConnection);
			myCommand2.ExecuteNonQuery();
			myConnection.Close();
		}
		

		private int GetCategoryProductsNum(int catID)
		{
			// Counts products with Status above -1 that CatProduct links to any category in this
			// category's ChildIDs, so each product row is counted once even when it is linked to
			// several of those categories. For ID 0, the IN list is a subquery over every InNav
			// category instead. An empty ChildIDs is rebuilt and read again first, so the IN list
			// then holds at least the ID itself.
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			string childIDs = "";
			if (catID != 0)
			{
				OleDbCommand myCommand= new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				childIDs = myCommand.ExecuteScalar().ToString();
			}
			else
			{
				childIDs = "SELECT CategoryID FROM Category WHERE InNav = 1";
			}

			if (childIDs.Trim() == "")
			{
				ResetCategoryChildIDs(catID);
				OleDbCommand myCommand= new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID,myConnection);
				childIDs = myCommand.ExecuteScalar().ToString();
			}

			OleDbCommand myCommand1= new OleDbCommand("SELECT COUNT(*) FROM Product WHERE Status > -1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + childIDs + "))",myConnection);
			// The COUNT result is unboxed straight to int, which requires the provider to return
			// it as a 32-bit integer.
			int productNum = (int)myCommand1.ExecuteScalar();
			myConnection.Close();

			return productNum;
		}
		
		public void DeleteCategory(int categoryID)
		{
			//reset all category's ChildIDs,ParentPath and ProductNum
			ResetAllCategory();

			//get all category which need to delete
			string cIDs = GetCategoryDetails(categoryID).ChildIDs;
			// ResetAllCategory runs first so that ChildIDs is current. Its first element is the
			// category's own ID, so "3,7,9" deletes 3 together with 7 and 9. These are real DELETE
			// statements rather than IsDeleted flags.
			string[] arrCIDs = cIDs.Split(',');//get all categoryIDs need to delete

			foreach (string catID in arrCIDs)
			{
				DeleteOneCategory(int.Parse(catID));
			}
		}

		private void DeleteOneCategory(int categoryID)
		{
			OleDbConnection myConnection= new OleDbConnection(ConnectionString.GetConnectionString());
			// Deletes the single Category row with this ID, using its own connection.
			OleDbCommand myCommand= new OleDbCommand("DELETE FROM Category WHERE CategoryID = " + categoryID,myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
	}
}
