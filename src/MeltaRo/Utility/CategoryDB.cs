/*
 * Reads and writes rows of the Category table, whose rows form a tree through ParentID. Each row
 * also stores ParentPath (ancestor IDs after a leading 0), ChildIDs (its own ID followed by its
 * descendants), Depth and Sort, and the insert, update and reset methods keep these in step.
 * Methods that return an OleDbDataReader open their own connection with
 * CommandBehavior.CloseConnection, so the caller owns the reader and closing it closes the
 * connection. The recursive helpers walk the tree depth-first, either to flatten it into a
 * DataTable or to rebuild ChildIDs, and ResetCategoryParentPath climbs parent links to rebuild
 * ParentPath. GetOtherCategories and GetCategoryCount read a joyocat table through a second
 * connection string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web.UI;
using System.Web;

namespace MeltaRo.Utility
{
	/// <summary>
	/// CategoryDB 的摘要说明。
	/// </summary>
	public class CategoryDB
	{

		// 根据ID获得类别名称
		public string GetCategoryNameFromID(int catID)
		{
			// ExecuteScalar returns null when no row matches, so the ToString call throws for an
			// unknown ID; callers must pass an existing CategoryID.
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT [Name] FROM Category WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			string catName = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return catName;
		}

		//获取所有子类的数据
		public OleDbDataReader GetSubCategories(int categoryID)
		{
			// Stays null if ExecuteReader throws; in that case the catch closes the connection,
			// and callers must check for null before reading.
			OleDbDataReader myReader = null;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns the direct children of categoryID that are not deleted, are active and are
			// shown, ordered by Sort. Passing 0 gives the top level, because root rows are stored
			// with ParentID 0.
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Category WHERE ParentID = " + categoryID + " AND IsDeleted = 0 AND IsActive = 1 AND IsShow = 1 ORDER BY Sort", myConnection);
			myConnection.Open();
			try
			{
				// CloseConnection ties the connection's lifetime to the reader, so the caller must
				// close the returned reader to release the connection.
				myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return myReader;
		}

		public OleDbDataReader GetSubCategoriesOnLeftNav(int categoryID)
		{
			OleDbDataReader myReader = null;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Same contract as GetSubCategories, except that it requires InNav = 1 instead of
			// IsShow = 1.
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Category WHERE ParentID = " + categoryID + " AND IsDeleted = 0 AND InNav = 1 AND IsActive = 1 ORDER BY Sort", myConnection);
			myConnection.Open();
			try
			{
				myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return myReader;
		}

		//获取类别
		public DataTable GetSortCategories(bool showAll, bool inBar, bool inNav, bool isActive, bool isShow)
		{
			// The column order must match the SELECT list in BindSubCategoriesToDataTable, because
			// that method fills each row by index, from dr[0] to dr[10].
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Name", typeof(String)));
			dtCategories.Columns.Add(new DataColumn("ProductNum", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("InNav", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("InBar", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("Depth", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Sort", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("ParentID", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("IsActive", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsDeleted", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsShow", typeof(bool)));

			// A start of 0 flattens the whole tree from its root rows downward.
			BindSubCategoriesToDataTable(0, dtCategories, showAll, inBar, inNav, isActive, isShow);
			return dtCategories;
		}

		public DataTable GetSortCategories(int catID, bool showAll, bool inBar, bool inNav, bool isActive, bool isShow)
		{
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Name", typeof(String)));
			dtCategories.Columns.Add(new DataColumn("ProductNum", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("InNav", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("InBar", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("Depth", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("Sort", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("ParentID", typeof(int)));
			dtCategories.Columns.Add(new DataColumn("IsActive", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsDeleted", typeof(bool)));
			dtCategories.Columns.Add(new DataColumn("IsShow", typeof(bool)));

			// Starting at catID returns only its descendants. The row for catID itself is not
			// included, because the query matches on ParentID.
			BindSubCategoriesToDataTable(catID, dtCategories, showAll, inBar, inNav, isActive, isShow);
			return dtCategories;
		}

		// 绑定子类别
		private void BindSubCategoriesToDataTable(int parentID, DataTable dtCategories, bool showAll, bool inBar, bool inNav, bool isActive, bool isShow)
		{
			// showAll drops both the InBar and the InNav filters, and InBar takes precedence over
			// InNav. For example, showAll=false, inBar=true and inNav=true gives "InBar = 1 AND ".
			// The isActive and isShow filters are added separately and apply even when showAll is
			// true.
			string option = showAll ? "" : (inBar ? "InBar = 1 AND " : (inNav ? "InNav = 1 AND " : ""));
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,[Name],ProductNum,InNav,InBar,Depth,Sort,ParentID,IsActive,IsDeleted,IsShow FROM Category WHERE " + option + "IsDeleted = 0  AND ParentID = " + parentID + (isActive ? " AND IsActive = 1" : "") + (isShow ? " AND IsShow = 1" : "") + " ORDER BY Sort", myConnection);
			myConnection.Open();

			// This reader is opened without CloseConnection, so it is closed by hand at the end of
			// the method. Each level of recursion holds its own open connection and reader until
			// its loop finishes.
			OleDbDataReader myReader = myCommand.ExecuteReader();
			// A DataRow can be added to the table only once, so a fresh row is created before the
			// loop and again after each Add.
			DataRow dr = dtCategories.NewRow();
			while (myReader.Read())
			{
				dr[0] = myReader.GetInt32(0);
				dr[1] = myReader.GetString(1);
				dr[2] = myReader.GetInt32(2);
				// A flag becomes true only when the value's text is exactly "1". Any other text,
				// including the empty text of a DBNull, gives false.
				dr[3] = myReader.GetValue(3).ToString() == "1" ? true : false;
				dr[4] = myReader.GetValue(4).ToString() == "1" ? true : false;
				dr[5] = myReader.GetInt32(5);
				dr[6] = myReader.GetInt32(6);
				dr[7] = myReader.GetInt32(7);
				dr[8] = myReader.GetValue(8).ToString() == "1" ? true : false;
				dr[9] = myReader.GetValue(9).ToString() == "1" ? true : false;
				dr[10] = myReader.GetValue(10).ToString() == "1" ? true : false;
				dtCategories.Rows.Add(dr);
				// The recursion runs before the next sibling is read, so rows come out in
				// pre-order. For example, root A with child A1, followed by root B, gives A, A1,
				// B. ParentID links must not form a cycle, or the recursion never ends.
				BindSubCategoriesToDataTable(myReader.GetInt32(0), dtCategories, showAll, inBar, inNav, isActive, isShow);
				dr = dtCategories.NewRow();
			}
			myReader.Close();
			myConnection.Close();
		}

// 返回一级类别
public OleDbDataReader GetTopCategories()
{
	OleDbDataReader myReader = null;
	OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
	// Returns root categories (ParentID 0) that are in the navigation, active and not deleted,
	// ordered by Sort. A null return means ExecuteReader failed.
	OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Category WHERE ParentID = 0 AND InNav = 1 AND IsActive = 1 AND IsDeleted = 0 ORDER BY Sort", myConnection);
	myConnection.Open();
	try
	{
		myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}
	catch
	{
		myConnection.Close();
	}
	return myReader;
}

//获取类别数据
public OleDbDataReader GetCategories()
{
	OleDbDataReader myReader = null;
	OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
	// Returns every non-deleted row as a flat list from all levels of the tree, ordered only by
	// Sort.
	OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Category WHERE  IsDeleted = 0 ORDER BY Sort", myConnection);
	myConnection.Open();
	try
	{
		myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}
	catch
	{
		myConnection.Close();
	}
	return myReader;
}

// 返回类别快捷栏的类别
public OleDbDataReader GetCategoriesInBar()
{
	OleDbDataReader myReader = null;
	OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
	// Ordering by Depth first puts shallower categories ahead of deeper ones, and Sort then orders
	// rows within each depth.
	string sql = "SELECT * FROM Category WHERE IsActive = 1 AND IsDeleted = 0 AND InBar = 1 ORDER BY Depth, Sort";
	OleDbCommand myCommand = new OleDbCommand(sql, myConnection);
	myConnection.Open();
	try
	{
		myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
	}
	catch 
	{
		myConnection.Close();
	}
    return myReader;

}

// 填充商品分类

public DataSet GetCategorys()
{
	OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
	// Unlike the reader methods, this overload returns every row, including deleted and inactive
	// ones, in a table named "Categorys".
	OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT * FROM Category ORDER BY CategoryID", myConnection);
	DataSet myDataSet = new DataSet();
	myConnection.Open();
	myCommand.Fill(myDataSet, "Categorys");
	myConnection.Close();
	return myDataSet;
}


		// 填充商品分类
		public DataSet GetCategorys(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Selects only CustomField. The resulting table is empty when no row has this ID.
			OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT CustomField FROM Category where CategoryID="+categoryID, myConnection);
			DataSet myDataSet = new DataSet();
			myConnection.Open();
			myCommand.Fill(myDataSet, "Categorys");
			myConnection.Close();
			return myDataSet;
		}


		//根据类别ID取得类别明细
		public CategoryDetails GetCategoryDetails(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The tab at the start of the last fragment separates WHERE from CategoryID. The
			// ordinals used below follow this SELECT list.
			OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,[Name],ParentID," +
				"CanAdd,ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd," +
				"LastUpdate,ParentPath,ChildIDs,Depth,Child,Sort,IsDeleted,CustomField,IsShow FROM Category WHERE" +
				"\tCategoryID = " + categoryID, myConnection);
			myConnection.Open();
			OleDbDataReader myReader = myCommand.ExecuteReader();
			CategoryDetails cmd = new CategoryDetails();
			// When no row matches, the method returns a newly constructed CategoryDetails with
			// none of these fields assigned.
			if (myReader.HasRows)
			{
				myReader.Read();
				// CategoryID is taken from the argument rather than read back from ordinal 0.
				cmd.CategoryID = categoryID;
				cmd.Name = myReader.GetString(1);
				// The direct cast requires ParentID to come back as a boxed Int32. The typed
				// getters below likewise need non-null values of the matching type.
				cmd.ParentID = (int)myReader.GetValue(2);
				cmd.CanAdd = myReader.GetValue(3).ToString() == "1" ? true : false;
				cmd.ProductNum = myReader.GetInt32(4);
				cmd.ProductPageSize = myReader.GetInt32(5);
				cmd.InBar = myReader.GetValue(6).ToString() == "1" ? true : false;
				cmd.InNav = myReader.GetValue(7).ToString() == "1" ? true : false;
				cmd.PicsAndCSS = myReader.GetString(8);
				cmd.Logo = myReader.GetString(9);
				cmd.ProductAd = myReader.GetString(10);
				cmd.HeadAd = myReader.GetString(11);
				cmd.LastUpdate = myReader.GetDateTime(12);
				cmd.ParentPath = myReader.GetString(13);
				cmd.ChildIDs = myReader.GetString(14);
				cmd.Depth = myReader.GetInt32(15);
				cmd.Child = myReader.GetInt32(16);
				cmd.Sort = myReader.GetInt32(17);
				cmd.IsDeleted = myReader.GetValue(18).ToString() == "1" ? true : false;
				// IsShow sits at ordinal 20, after CustomField at 19. Reading out of order is
				// allowed because the reader was not opened with SequentialAccess.
				cmd.IsShow = myReader.GetValue(20).ToString() == "1" ? true : false;
				// CustomField may be null, so a failed GetString falls back to an empty string
				// instead of aborting the load.
				try
				{
					cmd.CustomField = myReader.GetString(19);
				}
				catch
				{
					cmd.CustomField = "";
				}
			}
			myConnection.Close();
			return cmd;
		}



		// 添加一条类别
		public int AddCategory(string name, string customField, int parentID, bool canAdd, 
			int productNum, int productPageSize, bool inBar, bool inNav, string picsAndCSS, 
			string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			//取得新ID
			OleDbCommand myCmd = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM Category", myConnection);
			// Max(CategoryID) + 1 is null on an empty table, and its text is then "", so the new
			// ID becomes 1. If the current maximum is 41, strMax is "42".
			string strMax = myCmd.ExecuteScalar().ToString();
			int newCategoryID = int.Parse(strMax == "" ? "1" : strMax.ToString()); //判断Sort 的值
         // Sort starts equal to the new ID, so a category added later has a higher Sort value than
         // categories added before it under the same parent.
         int sort = newCategoryID;
			//如果不是一级类别，生成ParentPath
			string parentPath = "0";
			int depth = 0;
			// Root categories keep ParentPath "0" and Depth 0. For parent 7 with ParentPath "0,3"
			// and Depth 1, the new row gets "0,3,7" and Depth 2. The parent row must exist, or
			// ExecuteScalar returns null.
			if (parentID != 0)
			{
				OleDbCommand myCmdParentPath = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID, myConnection);
				parentPath = myCmdParentPath.ExecuteScalar().ToString() + "," + parentID.ToString();
				OleDbCommand myCmdDepth = new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID, myConnection);
				depth = int.Parse(myCmdDepth.ExecuteScalar().ToString()) + 1;

			}

			int Result = 0;
      // Numbers and flags are written into the SQL text, and the strings go through ?
      // placeholders. ChildIDs starts as the new ID alone. IsActive is set to 1, IsDeleted to 0
      // and IsShow to 1. lastUpdate is inserted as its default string form inside quotes.
      string sql ="INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd," +
         "ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate," +
         "ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted,IsShow) VALUES (" +
         newCategoryID + ",?,?," + 
         parentID + "," + (canAdd ? "1" : "0") + "," + productNum + "," +
         productPageSize + "," + (inBar ? "1" : "0") + "," + (inNav ? "1" : "0") + "," + 
         "?,?," + 
         "?,?,'" + lastUpdate + "'," + 
         "?,'" + newCategoryID + "'," + depth + "," + child + "," + 
         sort + ",1,0,1)";
			OleDbCommand myCommand = new OleDbCommand(@sql, myConnection);
			// OLE DB binds ? placeholders by position, not by name. These calls must stay in the
			// order Name, CustomField, PicsAndCSS, Logo, ProductAd, HeadAd, ParentPath to match
			// the SQL.
			myCommand.Parameters.AddWithValue("@Name", name);
			myCommand.Parameters.AddWithValue("@CustomField", customField);
			myCommand.Parameters.AddWithValue("@PicsAndCSS", picsAndCSS);
			myCommand.Parameters.AddWithValue("@Logo", logo);
			myCommand.Parameters.AddWithValue("@ProductAd", productAd);
			myCommand.Parameters.AddWithValue("@HeadAd", headAd);
			myCommand.Parameters.AddWithValue("@ParentPath", parentPath);

			try
			{
				// The scalar result is ignored. Only the absence of an exception matters here.
				myCommand.ExecuteScalar();
				// The returned ID is the value computed before the insert. Any exception from the
				// insert or from this parse makes the method return -1.
				Result = int.Parse(strMax);
			}
			catch
			{
				Result = -1;
			}
			finally
			{
				myConnection.Close();
			}
         return Result;

		}

		public int AddTestCategory(string name, int parentID, bool canAdd, 
			string url, string color, int productNum, int listStyle, 
			int categoryStyle, int categoryTemplateID, int productTemplateID, 
			bool newWindow, bool inBar, bool inNav, string picsAndCSS, 
			string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

         // 当不是一级类别时，生成ParentPath
         string parentPath = "0";
			int depth =0;
			if (parentID != 0)
			{
				OleDbCommand myCmdParentPath = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID, myConnection);
				parentPath = myCmdParentPath.ExecuteScalar().ToString() + "," + parentID.ToString();
				OleDbCommand myCmdDepth = new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID, myConnection);
				depth = int.Parse(myCmdDepth.ExecuteScalar().ToString()) + 1;

			}

         // 得到新的 Sort;
			int sort = 1;
			// Max(Sort) + 1 is taken over the whole table, not just among siblings. A failure or
			// an empty table leaves Sort at 1.
			try
			{
			OleDbCommand myCmd = new OleDbCommand("SELECT Max(Sort) + 1 FROM Category", myConnection);
			string strMax = myCmd.ExecuteScalar().ToString();
				sort = int.Parse(strMax == "" ? "1" : strMax.ToString());
			}
			catch
			{}

			int Result = 0;
			string sql ="INSERT INTO Category ([Name],ParentID,CanAdd,Url,Color," +
				"ProductNum,ListStyle,CategoryStyle,CategoryTemplateID,ProductTemplateID," +
				"NewWindow,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate," +
				"ParentPath,Depth,Child,Sort,IsDeleted) VALUES (" +
				"?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,0) SELECT @@IDENTITY";
			// The parameters below are added in the same order as the INSERT column list, because
			// the ? placeholders are matched by position.
			OleDbCommand myCommand = new OleDbCommand(@sql, myConnection);

			// 创建参数
			OleDbParameter pName = new OleDbParameter("@Name", OleDbType.VarChar,50);
			pName.Value = name;
			myCommand.Parameters.Add(pName);

			OleDbParameter pParentID = new OleDbParameter("@ParentID", OleDbType.Integer,4);
			pParentID.Value = parentID;
			myCommand.Parameters.Add(pParentID);

			OleDbParameter pCanAdd = new OleDbParameter("@CanAdd", OleDbType.Boolean,1);
			pCanAdd.Value = canAdd;
			myCommand.Parameters.Add(pCanAdd);

			OleDbParameter pUrl = new OleDbParameter("@Url", OleDbType.VarChar,255);
			pUrl.Value = url;
			myCommand.Parameters.Add(pUrl);

			OleDbParameter pColor = new OleDbParameter("@Color", OleDbType.VarChar,20);
			pColor.Value = color;
			myCommand.Parameters.Add(pColor);

			OleDbParameter pProductNum = new OleDbParameter("@ProductNum", OleDbType.Integer,4);
			pProductNum.Value = productNum;
			myCommand.Parameters.Add(pProductNum);

			OleDbParameter pListStyle = new OleDbParameter("@ListStyle", OleDbType.Integer,4);
			pListStyle.Value = listStyle;
			myCommand.Parameters.Add(pListStyle);

			OleDbParameter pCategoryStyle = new OleDbParameter("@CategoryStyle", OleDbType.Integer,4);
			pCategoryStyle.Value = categoryStyle;
			myCommand.Parameters.Add(pCategoryStyle);

			OleDbParameter pCategoryTemplateID = new OleDbParameter("@CategoryTemplateID", OleDbType.Integer,4);
			pCategoryTemplateID.Value = categoryTemplateID;
			myCommand.Parameters.Add(pCategoryTemplateID);

			OleDbParameter pProductTemplateID = new OleDbParameter("@ProductTemplateID", OleDbType.Integer,4);
			pProductTemplateID.Value = productTemplateID;
			myCommand.Parameters.Add(pProductTemplateID);

			OleDbParameter pNewWindow = new OleDbParameter("@NewWindow", OleDbType.Boolean,1);
			pNewWindow.Value = newWindow;
			myCommand.Parameters.Add(pNewWindow);

			OleDbParameter pInBar = new OleDbParameter("@InBar", OleDbType.Boolean,1);
			pInBar.Value = inBar;
			myCommand.Parameters.Add(pInBar);

			OleDbParameter pInNav = new OleDbParameter("@InNav", OleDbType.Boolean,1);
			pInNav.Value = inNav;
			myCommand.Parameters.Add(pInNav);

			OleDbParameter pCss = new OleDbParameter("@PicsAndCSS", OleDbType.LongVarWChar);
			pCss.Value = picsAndCSS;
			myCommand.Parameters.Add(pCss);

			OleDbParameter pLogo = new OleDbParameter("@Logo", OleDbType.VarChar, 255);
			pLogo.Value = logo;
			myCommand.Parameters.Add(pLogo);

			OleDbParameter pProductAd = new OleDbParameter("@ProductAd", OleDbType.LongVarWChar);
			pProductAd.Value = productAd;
			myCommand.Parameters.Add(pProductAd);

			OleDbParameter pHeadAd = new OleDbParameter("@HeadAd", OleDbType.LongVarWChar);
			pHeadAd.Value = headAd;
			myCommand.Parameters.Add(pHeadAd);

			OleDbParameter pLastUpdate = new OleDbParameter("@LastUpdate", OleDbType.Date, 8);
			pLastUpdate.Value = lastUpdate;
			myCommand.Parameters.Add(pLastUpdate);

			OleDbParameter pParentPath = new OleDbParameter("@ParentPath", OleDbType.VarChar, 255);
			pParentPath.Value = parentPath;
			myCommand.Parameters.Add(pParentPath);

			OleDbParameter pDepth = new OleDbParameter("@Depth", OleDbType.Integer, 4);
			pDepth.Value = depth;
			myCommand.Parameters.Add(pDepth);

			OleDbParameter pChild = new OleDbParameter("@Child", OleDbType.Integer, 4);
			pChild.Value = child;
			myCommand.Parameters.Add(pChild);

			OleDbParameter pSort = new OleDbParameter("@Sort",OleDbType.Integer, 4);
			pSort.Value = sort;
			myCommand.Parameters.Add(pSort);

			try
			{

				// The scalar here is the identity value from the appended SELECT, which is parsed
				// as the new CategoryID.
				Result = int.Parse(myCommand.ExecuteScalar().ToString());

				string strPath = parentPath;

				// 更新父节点的 ChildIDs
				string[] arrTemp = strPath.Split(',');
				// The loop starts at index 1 to skip the leading "0". For ParentPath "0,3,7" and
				// new ID 42, row 3's ChildIDs changes from "3,7" to "3,7,42", and row 7's changes
				// from "7" to "7,42".
				for(int i=1; i<arrTemp.Length; i++)
				{
					int catID = int.Parse(arrTemp[i]);
					OleDbCommand myCmdChildIDs = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID, myConnection);
					string catIDs = myCmdChildIDs.ExecuteScalar().ToString() + "," + Result.ToString();
					OleDbCommand myCmdUpdateChildIDs = new OleDbCommand("UPDATE Category SET ChildIDs = '" + catIDs + "' WHERE CategoryID=" + catID, myConnection);
					myCmdUpdateChildIDs.ExecuteNonQuery();
				}
					// The new row's ChildIDs is set to its own ID, which is the form
					// ResetCategoryChildIDs also produces for a leaf.
					OleDbCommand myCmdChildIDs2 = new OleDbCommand("UPDATE Category SET ChildIDs = '" + Result.ToString() + "' WHERE CategoryID=" + Result, myConnection);
					myCmdChildIDs2.ExecuteNonQuery();
			}
			catch
			{
				// Updates already executed before a failure are not undone, because no transaction
				// wraps them.
				Result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return Result;
		}

		//改变类别排序
		public void ChangeCatSort(int catID, string type)
		{
			int catID2 = 0;
			int sort2 = 0;
			int sort1 = 0;
			int parentID =0;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// If catID has no row, sort1 and parentID stay 0.
			OleDbCommand myCmd = new OleDbCommand("SELECT Sort,ParentID FROM Category WHERE CategoryID=" + catID, myConnection);
			OleDbDataReader myReader = myCmd.ExecuteReader();
			while(myReader.Read())
			{
				sort1 = myReader.GetInt32(0);
				parentID = myReader.GetInt32(1);
			}
			myReader.Close();
			OleDbCommand myCommand = new OleDbCommand();
			// type must be "U" or "D". Any other value leaves the command without a connection or
			// text, so ExecuteReader below fails.
			switch(type)
			{
				case "U":
					myCommand.Connection = myConnection;
					// Sort <= sort1 with descending order normally returns the category itself
					// first, then its nearest sibling above.
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + sort1 + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + sort1 + " ORDER BY Sort";
					break;
			}
			// 读取交换的排序信息
			OleDbDataReader eReader = myCommand.ExecuteReader();
			// The first Read skips the category's own row, and the second Read, if it succeeds,
			// yields the neighbour. For siblings with Sort 10, 20 and 30, moving the 20 up reads
			// 20 and then 10, and the two rows swap values.
			eReader.Read();
			if(eReader.Read())
			{
				catID2=eReader.GetInt32(0);
				sort2=eReader.GetInt32(1);
			}
			eReader.Close();
			// A category already at the top of its list (for "U") or at the bottom (for "D") has
			// no neighbour, so nothing changes.
			if(catID2 != 0)
			{
				// UpdateCatSort opens its own connection for each call and also calls
				// UpdateCacheFile, so one swap triggers two cache updates.
				UpdateCatSort(catID, sort2);
				UpdateCatSort(catID2, sort1);
			}
			myConnection.Close();
		}

		// 改变一条记录的排序
		private void UpdateCatSort(int catID, int sort)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET Sort = " + sort + " WHERE CategoryID=" + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
            ConfigDB config = new ConfigDB();
            config.UpdateCacheFile("allpages.txt");

		}

		public string GetCatArrayVisibility(int sort, int parentID, string type)
		{
			string result="hidden";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand();
			switch(type)
			{
				case "U":
					myCommand.Connection = myConnection;
					// Uses the same neighbour queries as ChangeCatSort. The result is "visible"
					// only when a sibling exists in that direction, which is exactly when
					// ChangeCatSort would swap.
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort <= " + sort + " ORDER BY Sort DESC";
					break;
				case "D":
					myCommand.Connection = myConnection;
					myCommand.CommandText = "SELECT TOP 2 CategoryID,Sort FROM Category WHERE ParentID = " + parentID + " AND IsDeleted = 0 AND Sort >= " + sort + " ORDER BY Sort";
					break;
			}
			OleDbDataReader myReader = myCommand.ExecuteReader();
			// The first row is normally the category itself, so the second Read tests for a
			// neighbour.
			myReader.Read();
			if(myReader.Read())
				result="visible";
			myReader.Close();
			myConnection.Close();
			return result;
		}

		//============================快捷设置部分=======================
		// 改变类别是否在导航栏中显示的状态

		public void ChangeInNavStatus(int catID, bool newStatus)
		{
			// Sets the flag to 1 or 0 without checking that the row exists. GetTopCategories,
			// GetSubCategoriesOnLeftNav and GetSortCategories filter on InNav.
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tInNav = " + (newStatus ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		// 改变类别是否在快捷栏中显示的状态
		public void ChangeInBarStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// InBar controls GetCategoriesInBar and the inBar filter in GetSortCategories.
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tInBar = " + (newStatus ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		// 改变类别是否显示的状态
		public void ChangeIsShowStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// IsShow is checked by GetSubCategories and by GetSortCategories when isShow is true.
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tIsShow = " + (newStatus ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		// 改变类别的可用状态

		public void ChangeActiveStatus(int catID, bool newStatus)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// IsActive is required by most reader methods here, so setting it to 0 hides the
			// category from them without deleting the row.
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\tIsActive = " + (newStatus ? "1" : "0") + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}


		//============================快捷设置部分 完=======================

		// 更新商品类别
		public void UpdateCategory(int categoryID, string name, string customField, int parentID, bool canAdd,
			string url, string color, int productPageSize, int listStyle, 
			int categoryStyle, int categoryTemplateID, int productTemplateID, 
			bool newWindow, bool inBar, bool inNav, string picsAndCSS, 
			string logo, string productAd, string headAd, 
			DateTime lastUpdate, int child)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// 当不是一级类别时，生成ParentPath
			string parentPath = "0";
			int depth =0;
			int oldParentId = 0;
			// ParentPath and Depth are recomputed from the new parent, the same way as in
			// AddCategory.
			if (parentID != 0)
			{
				OleDbCommand myCmdParentPath = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + parentID, myConnection);
				parentPath = myCmdParentPath.ExecuteScalar().ToString() + "," + parentID.ToString();
				OleDbCommand myCmdDepth = new OleDbCommand("SELECT Depth FROM Category WHERE CategoryID = " + parentID, myConnection);
				depth = int.Parse(myCmdDepth.ExecuteScalar().ToString()) + 1;
				OleDbCommand myCmdOldParentId = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + parentID, myConnection);
				oldParentId = int.Parse(myCmdOldParentId.ExecuteScalar().ToString());
			}

			// Sort, ProductNum, ChildIDs and the status flags are not changed here. If the parent
			// changes, descendants' ParentPath and Depth and ancestors' ChildIDs stay stale until
			// ResetAllCategory is run for this category.
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET\t[Name] = ?," +
				"CustomField = ?," +
				"ParentID = " + parentID + "," +
				"CanAdd = " + (canAdd ? "1" : "0") + "," +
				"ProductPageSize = " + productPageSize + "," +
				"InBar = " + (inBar ? "1" : "0") + "," +
				"InNav = " + (inNav ? "1" : "0") + "," +
				"PicsAndCSS = ?," +
				"Logo = ?," +
				"ProductAd = ?," +
				"HeadAd = ?," +
				"LastUpdate = '" + lastUpdate + "'," +
				"ParentPath = ?," +
				"Depth = " + depth + "," +
				"Child = " + child + "" +
				" WHERE CategoryID = " + categoryID, myConnection);
			// These must stay in the order of the seven ? placeholders: Name, CustomField,
			// PicsAndCSS, Logo, ProductAd, HeadAd, ParentPath.
			myCommand.Parameters.AddWithValue("@Name", name);
			myCommand.Parameters.AddWithValue("@CustomField", customField);
			myCommand.Parameters.AddWithValue("@PicsAndCSS", picsAndCSS);
			myCommand.Parameters.AddWithValue("@Logo", logo);
			myCommand.Parameters.AddWithValue("@ProductAd", productAd);
			myCommand.Parameters.AddWithValue("@HeadAd", headAd);
			myCommand.Parameters.AddWithValue("@ParentPath", parentPath);

			myCommand.ExecuteNonQuery();
			myConnection.Close();
			// The cache file is refreshed only after the row has been written.
			ConfigDB config = new ConfigDB();
			config.UpdateCacheFile("allpages.txt");
		}


	    // 当父类别更变时，更新该类别下的所有字类别的父路径
		public void ResetAllCategory(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// 更新父节点的 ChildIDs
			OleDbCommand myCmdParentPath = new OleDbCommand("SELECT ParentPath FROM Category WHERE CategoryID = " + categoryID, myConnection);
			// The values are read as currently stored, so this method should run after
			// UpdateCategory has written the new ParentPath.
			string catParentPath=myCmdParentPath.ExecuteScalar().ToString();
			OleDbCommand myCmdChildIDs = new OleDbCommand("SELECT ChildIds FROM Category WHERE CategoryID = " + categoryID, myConnection);
			string catChildIDs=myCmdChildIDs.ExecuteScalar().ToString();
			// Combines ancestors and subtree into one list. ParentPath "0,3,7" and ChildIDs
			// "12,15" give "0,3,7,12,15", so rows 3, 7, 12 and 15 are rebuilt.
			string catIDs=catParentPath + "," + catChildIDs;
			string[] arrCatIDs = catIDs.Split(',');
			for (int i=0; i < arrCatIDs.Length; i++)
			{  
				// The 0 that roots every path is skipped. int.Parse runs outside the try, so every
				// entry must be numeric.
				if (int.Parse(arrCatIDs[i].ToString()) != 0)
				{
					try
					{
						// Failures for one ID are swallowed, and the loop continues with the next
						// ID.
						ResetCategoryChildIDs(int.Parse(arrCatIDs[i].ToString()));
						ResetCategoryParentPath(int.Parse(arrCatIDs[i].ToString()));
					}
					catch
					{}
				}
			}
			myConnection.Close();
		}

		// 重置类别的所有子目录
		public void ResetCategoryChildIDs(int catID)
		{
			// Produces the ID followed by all descendants in depth-first order, with siblings
			// ordered by CategoryID. For example, 7 with children 12 (which has child 15) and 13
			// gives "7,12,15,13".
			string strResult = catID.ToString();
			strResult = ResetChildIDs(catID, strResult);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ChildIDs = '" + strResult + "' WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();

			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		private string ResetChildIDs(int catID, string result)
		{
			// Each recursion level holds an open reader whose connection closes when the reader is
			// closed. Deleted rows are included because GetSubChildIDs does not filter on
			// IsDeleted.
			OleDbDataReader myReader = GetSubChildIDs(catID);
			while(myReader.Read())
			{
				int subCatID = myReader.GetInt32(0);
				result = result + "," + subCatID.ToString();
				result = ResetChildIDs(subCatID, result);
			}
			myReader.Close();
			return result;
		}

		// 得到所有子类的数据
		private OleDbDataReader GetSubChildIDs(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand  myCommand = new OleDbCommand("SELECT CategoryID FROM Category WHERE ParentID = " + catID + " ORDER BY CategoryID", myConnection);
			myConnection.Open();
			OleDbDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		// 重设此类别的ParentPath
		public void ResetCategoryParentPath(int catID)
		{

			// Climbs ParentID links until it reaches 0. For 15, whose parent is 12, whose parent
			// is 7, whose parent is 0, the result is "0,7,12" with Depth 2. A root gets "0,"
			// trimmed to "0" and Depth 0.
			int parentID = GetParentID(catID);
			string result="";
			int i=0;
			while(parentID != 0)
			{
				i++;
				result = parentID.ToString() + ',' + result;
				parentID = GetParentID(parentID);
			}
			result = "0," + result;
			// Removes the trailing comma left by the last prepend.
			result = result.Remove(result.Length-1,1);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ParentPath = '" + result + "',Depth = " + i + " WHERE CategoryID = " + catID, myConnection);
			myConnection.Open();

			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		// 得到父类别的ID
		private int GetParentID(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT ParentID FROM Category WHERE CategoryID = " + catID, myConnection);
			// An ID with no row makes ExecuteScalar return null and this line throws, which ends
			// the ResetCategoryParentPath walk.
			int Result = int.Parse(myCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return Result;
		}

		// 重设商品ProductNum
		public void ResetCategoryProductNum(int catID)
		{
			// 得到类别的父路径
			CategoryDB myCategoryDB = new CategoryDB();
			// The stored ParentPath supplies the ancestors whose counts must be refreshed along
			// with catID.
			string path = myCategoryDB.GetCategoryDetails(catID).ParentPath;
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			string[] arr = path.Split(',');
			CatProductDB myCatProductDB = new CatProductDB();

			// The loop starts at index 1 to skip the leading "0". For path "0,3,7", rows 3 and 7
			// are recounted, and catID is recounted after the loop.
			for (int i = 1; i < arr.Length; i++)
			{   
				int itemCatID = int.Parse(arr[i]);
				OleDbCommand myCommand = new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(itemCatID) + " WHERE CategoryID = " + itemCatID, myConnection);
				myCommand.ExecuteNonQuery();
			}

			//加当前的类别
			OleDbCommand myCurcatCommand = new OleDbCommand("UPDATE Category SET ProductNum = " + GetCategoryProductsNum(catID) + " WHERE CategoryID = " + catID, myConnection);
			myCurcatCommand.ExecuteNonQuery();

			myConnection.Close();

		}

		// 得到类别下的所有未删除的商品
		private int GetCategoryProductsNum(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();

			// 取得所有子类别的ID
			string subCatIDs = "";
			// 如果catid为 0 的话直接可以匹配商品是否在nav中
			if (catID != 0)
			{
				OleDbCommand myCmdChildIDs = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID, myConnection);
				subCatIDs = myCmdChildIDs.ExecuteScalar().ToString();
			}else subCatIDs="SELECT CategoryID FROM Category WHERE InNav = 1";
			// An empty ChildIDs is rebuilt first and read again, so the IN clause below is never
			// given an empty list from a row that exists.
			if(subCatIDs.Trim() == "")
			{
				this.ResetCategoryChildIDs(catID);
				OleDbCommand myCmdChildIDs = new OleDbCommand("SELECT ChildIDs FROM Category WHERE CategoryID = " + catID, myConnection);
				subCatIDs = myCmdChildIDs.ExecuteScalar().ToString();
			}
			
			// Counts each product once, even if it is linked to several listed categories, and
			// only when its Status is above -1. ChildIDs "7,12" gives IN (7,12).
			OleDbCommand myCommand = new OleDbCommand("SELECT COUNT(*) FROM Product WHERE Status > -1 AND ProductID in (SELECT DISTINCT(ProductID) FROM CatProduct WHERE CategoryID IN (" + subCatIDs + "))", myConnection);
			// The direct cast requires the provider to return COUNT as an Int32.
			int Result = (int)myCommand.ExecuteScalar();
			myConnection.Close();
			return Result;
		}



		// 删除类别
		public void DeleteCategory(int categoryID)
		{
			// 取得所有的子类别的ID保存在数组中并删除子类
			String CatIDsStr = GetCategoryDetails(categoryID).ChildIDs;
			// ChildIDs begins with the category's own ID, so the category and all recorded
			// descendants are removed. The rows are deleted outright rather than marked with
			// IsDeleted.
			string[] CatID = CatIDsStr.Split(',');

			foreach (string id in CatID)
			{
				DeleteOneCategory(int.Parse(id));
			}
         
		}

		// 删除一定类别
		private void DeleteOneCategory(int categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM Category WHERE CategoryID = " + categoryID, myConnection);
			myConnection.Open();

			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}


		//获取类别数据
		public OleDbDataReader GetOtherCategories()
		{
			OleDbDataReader myReader = null;
			// Uses the second connection string and the joyocat table. The contract for null on
			// failure and for closing the reader matches the other reader methods.
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString2());
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM joyocat order by dept asc", myConnection);
			myConnection.Open();
			try
			{
				myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				myConnection.Close();
			}
			return myReader;
		}


		//获得类别具有产品的数量
		public int GetCategoryCount(int catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString2());
			// Counts joyocat rows with this catid. Any failure leaves the result at 0.
			OleDbCommand myCommand = new OleDbCommand("SELECT count(*) FROM joyocat WHERE catid = " + catID, myConnection);
			myConnection.Open();
			int intCount = 0;
			try
			{
				intCount = int.Parse(myCommand.ExecuteScalar().ToString());
			}
			catch
			{
			}
			finally
			{
				myConnection.Close();
			}
			return intCount;
		}

		// 添加一条類別
		public int AddJoYoCategory(string name, string customField, int parentID, bool canAdd, 
			int productNum, int productPageSize, bool inBar, bool inNav, string picsAndCSS, 
			string logo, string productAd, string headAd, DateTime lastUpdate, int child)
		{
			// Works like AddCategory, except that ParentPath stays "0" and Depth stays 0 whatever
			// parentID is. IsShow is also left out of the insert, so it takes the column's
			// default.
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			//取得新ID
			OleDbCommand myCmd = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM Category", myConnection);
			string strMax = myCmd.ExecuteScalar().ToString();
			int newCategoryID = int.Parse(strMax == "" ? "1" : strMax.ToString()); //判断Sort 的值
			int sort = newCategoryID;
			string parentPath = "0";
			int depth = 0;
			int Result = 0;

			// The ? placeholders match the seven AddWithValue calls below by position. The new
			// row's ChildIDs holds only its own ID.
			string sql ="INSERT INTO Category (CategoryID,[Name],CustomField,ParentID,CanAdd," +
				"ProductNum,ProductPageSize,InBar,InNav,PicsAndCSS,Logo,ProductAd,HeadAd,LastUpdate," +
				"ParentPath,ChildIDs,Depth,Child,Sort,IsActive,IsDeleted) VALUES (" +
				newCategoryID + ",?,?," + 
				parentID + "," + (canAdd ? "1" : "0") + "," + productNum + "," +
				productPageSize + "," + (inBar ? "1" : "0") + "," + (inNav ? "1" : "0") + "," + 
				"?,?," + 
				"?,?,'" + lastUpdate + "'," + 
				"?,'" + newCategoryID + "'," + depth + "," + child + "," + 
				sort + ",1,0)";
			OleDbCommand myCommand = new OleDbCommand(@sql, myConnection);
			myCommand.Parameters.AddWithValue("@Name", name);
			myCommand.Parameters.AddWithValue("@CustomField", customField);
			myCommand.Parameters.AddWithValue("@PicsAndCSS", picsAndCSS);
			myCommand.Parameters.AddWithValue("@Logo", logo);
			myCommand.Parameters.AddWithValue("@ProductAd", productAd);
			myCommand.Parameters.AddWithValue("@HeadAd", headAd);
			myCommand.Parameters.AddWithValue("@ParentPath", parentPath);

			try
			{
				myCommand.ExecuteScalar();
				// Returns the ID computed before the insert, or -1 if the insert or this parse
				// throws.
				Result = int.Parse(strMax);
			}
			catch
			{
				Result = -1;
			}
			finally
			{
				myConnection.Close();
			}
			return Result;
		}
	}
}
