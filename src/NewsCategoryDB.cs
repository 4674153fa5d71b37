/*
 * Reads and maintains a self-referencing category table in which each row points at its parent
 * through ParentID, with 0 marking a top-level row. Each row also carries derived columns for its
 * ancestor path, depth, root, descendant list and article count. Inserts and the quick updates
 * write only some columns, and ResetAllNewsCategories walks every row to recompute ChildIDs,
 * ParentPath, Depth, RootID and ArticleNum from the parent links. DeleteNewsCategory depends on
 * ChildIDs being current. Each database call opens its own connection, and the tree readers run
 * one query per category.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using System.Text;

namespace quatetra
{
	public class NewsCategoryDB
	{

		// 获取新闻分类表的详细内容
		public OleDbDataReader GetNewsCategorys()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT * FROM News_Category ORDER BY CategoryID",myConnection);
			myConnection.Open();
			// CloseConnection ties the connection to the returned reader, so the caller must close
			// the reader to release it.
			return myOleDbCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		// 获取顶级分类
		public OleDbDataReader GetTopNewsCategories()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Only rows whose ParentID is 0 are returned, highest Sort first.
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT * FROM News_Category WHERE ParentID = 0 ORDER BY Sort DESC",myConnection);
			myConnection.Open();
			return myOleDbCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		// 获取分类列表
		/// <summary>
		/// 新闻分类列表 DataTable
		/// </summary>
		/// <param name="showAll">是否显示所有分类，如果为false 则不显示IsActive = 0</param>
		/// <returns></returns>
		public DataTable GetSortCategories(Boolean showAll)
		{
			System.Data.DataTable dtCategories = new System.Data.DataTable();
			// The column order must match the SELECT in BindSubCategoriesToDataTable, because rows
			// are filled by position.
			dtCategories.Columns.Add(new DataColumn("CategoryID", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("CategoryName", typeof(String)));
			dtCategories.Columns.Add(new DataColumn("ArticleNum", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("Depth", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("Sort", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("ParentID", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("IsActive", typeof(Boolean)));

			// Starting at parent 0 flattens the whole forest in pre-order: each category is
			// followed at once by its descendants, with siblings in Sort order. For example, roots
			// 1 (Sort 1) and 2 (Sort 2) with 3 under 1 give rows 1, 3, 2.
			BindSubCategoriesToDataTable(0,dtCategories,showAll);
			return dtCategories;
		}

		/// <summary>
		/// This recurses once per returned row, so each level keeps its reader and connection open
		/// while its children are read; the nesting grows with the tree depth.
		/// </summary>
		private void BindSubCategoriesToDataTable(int parentID,System.Data.DataTable dtCategories,Boolean showAll)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Without showAll, an inactive row is skipped and so is its whole subtree, because the
			// recursion never reaches its children.
			OleDbCommand myOleDbCommand = new OleDbCommand(
				"SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE ParentID = " 
				+ parentID + (showAll ? "" : " AND IsActive = 1") + " ORDER BY Sort"
				,myConnection);
			myConnection.Open();
			OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader();
			DataRow dr = dtCategories.NewRow();
			while(myOleDbDataReader.Read())
			{
				dr[0] = myOleDbDataReader.GetInt32(0);
				dr[1] = myOleDbDataReader.GetString(1);
				dr[2] = myOleDbDataReader.GetInt32(2);
				dr[3] = myOleDbDataReader.GetInt32(3);
				dr[4] = myOleDbDataReader.GetInt32(4);
				dr[5] = myOleDbDataReader.GetInt32(5);
				// This is true only when the stored value's text is exactly "1".
				dr[6] = myOleDbDataReader.GetValue(6).ToString()=="1";
				dtCategories.Rows.Add(dr);
				BindSubCategoriesToDataTable(myOleDbDataReader.GetInt32(0),dtCategories,showAll);
				// A DataRow can be added to a table only once, so a fresh row is created after
				// each Add.
				dr = dtCategories.NewRow();
			}
			myOleDbDataReader.Close();
			myConnection.Close();
		}

		public DataTable GetSortCategories(Boolean showAll,int rootID)
		{
			System.Data.DataTable dtCategories = new System.Data.DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("CategoryName", typeof(String)));
			dtCategories.Columns.Add(new DataColumn("ArticleNum", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("Depth", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("Sort", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("ParentID", typeof(Int32)));
			dtCategories.Columns.Add(new DataColumn("IsActive", typeof(Boolean)));

			// All top-level rows are listed because the parent-0 query ignores rootID. Below them
			// only rows whose RootID matches are read, so only the tree of rootID is expanded.
			// With roots 1 and 2 and rootID 2, the result is 1, then 2 followed by its
			// descendants.
			BindSubCategoriesToDataTable(0,rootID,dtCategories,showAll);
			return dtCategories;
		}

		private void BindSubCategoriesToDataTable(int parentID,int rootID,System.Data.DataTable dtCategories,Boolean showAll)
		{
			String commandString;
			if(parentID != 0)
				commandString = "SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE RootID = "
					+ rootID + " AND ParentID = " + parentID + (showAll ? "" : " AND IsActive = 1") + " ORDER BY Sort";
			else
				commandString = "SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE ParentID = " 
					+ parentID + (showAll ? "" : " AND IsActive = 1") + " ORDER BY Sort";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand(commandString,myConnection);
			myConnection.Open();
			OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader();
			DataRow dr = dtCategories.NewRow();
			while(myOleDbDataReader.Read())
			{
				dr[0] = myOleDbDataReader.GetInt32(0);
				dr[1] = myOleDbDataReader.GetString(1);
				dr[2] = myOleDbDataReader.GetInt32(2);
				dr[3] = myOleDbDataReader.GetInt32(3);
				dr[4] = myOleDbDataReader.GetInt32(4);
				dr[5] = myOleDbDataReader.GetInt32(5);
				dr[6] = myOleDbDataReader.GetValue(6).ToString()=="1";
				dtCategories.Rows.Add(dr);
				BindSubCategoriesToDataTable(myOleDbDataReader.GetInt32(0),rootID,dtCategories,showAll);
				dr = dtCategories.NewRow();
			}
			myOleDbDataReader.Close();
			myConnection.Close();
		}

		// 获取分类详细信息
		public NewsCategoryDetails GetNewsCategoryDetails(Int32 categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,RootID,Sort,Child,Readme,IsActive,ArticleNum FROM News_Category WHERE	CategoryID = "+categoryID,myConnection);
			myConnection.Open();
			OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader();
			NewsCategoryDetails newsCategoryDetails = new NewsCategoryDetails();
			// If no row matches, the object is returned as constructed, with none of its fields
			// set. The text columns are read with GetString, which throws on NULL, so they must
			// hold values.
			if(myOleDbDataReader.HasRows)
			{
				myOleDbDataReader.Read();
				newsCategoryDetails.CategoryID = categoryID;
				newsCategoryDetails.CategoryName = myOleDbDataReader.GetString(1);
				newsCategoryDetails.ParentID = myOleDbDataReader.GetInt32(2);
				newsCategoryDetails.ParentPath = myOleDbDataReader.GetString(3);
				newsCategoryDetails.ChildIDs = myOleDbDataReader.GetString(4);
				newsCategoryDetails.Depth = myOleDbDataReader.GetInt32(5);
				newsCategoryDetails.RootID = myOleDbDataReader.GetInt32(6);
				newsCategoryDetails.Sort = myOleDbDataReader.GetInt32(7);
				newsCategoryDetails.Child = myOleDbDataReader.GetInt32(8);
				newsCategoryDetails.Readme = myOleDbDataReader.GetString(9);
				newsCategoryDetails.IsActive = myOleDbDataReader.GetValue(10).ToString()=="1";
				newsCategoryDetails.ArticleNum = myOleDbDataReader.GetInt32(11);
			}
			myConnection.Close();
			return newsCategoryDetails;
		}

		// 添加新闻分类
		public int AddNewsCategory(String categoryName,int parentID,Boolean isActive,String readme)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM News_Category",myConnection);
			String r = myOleDbCommand.ExecuteScalar().ToString();
			// On an empty table Max is NULL, which ExecuteScalar returns as DBNull with empty
			// text, so the first ID becomes 1; a maximum of 12 gives 13.
			Int32 newCategoryID = int.Parse(r==""?"1":r);
			// A top-level category is its own root, and a child inherits its parent's RootID:
			// parent 5 with RootID 2 gives 2.
			Int32 rootID = parentID==0 ? newCategoryID : this.GetRootID(parentID);
			// Sort starts equal to the new ID. ParentPath, ChildIDs and Depth are not written here
			// and are filled by the reset methods.
			OleDbCommand AddNewsCategoriesCommand = new OleDbCommand("INSERT INTO News_Category (CategoryID,CategoryName,ParentID,RootID,Sort,Child,Readme,IsActive,ArticleNum) VALUES ("+newCategoryID+",?,"+parentID+","+rootID+","+newCategoryID+",0,?,"+(isActive?"1":"0")+",0)",myConnection);
			// OleDb binds ? markers by position, so parameters must be added in the order the
			// markers appear; their names are ignored.
			AddNewsCategoriesCommand.Parameters.AddWithValue("@CategoryName",categoryName);
			AddNewsCategoriesCommand.Parameters.AddWithValue("@Readme",readme);
			AddNewsCategoriesCommand.ExecuteNonQuery();
			myConnection.Close();
			return newCategoryID;
		}

		/// <summary>
		/// 获取分类的RootID
		/// </summary>
		/// <param name="categoryID"></param>
		/// <returns></returns>
		public Int32 GetRootID(Int32 categoryID)
		{
			// ID 0 is the virtual parent of top-level rows and maps to root 0 without a query. For
			// an ID with no row, ExecuteScalar returns null and the ToString call throws.
			if(categoryID!=0)
			{
				OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
				myConnection.Open();
				OleDbCommand myOleDbCommand = new OleDbCommand("SELECT RootID FROM News_Category WHERE CategoryID = "+categoryID,myConnection);
				String r = myOleDbCommand.ExecuteScalar().ToString();
				myConnection.Close();
				return int.Parse(r);
			}
			else
				return 0;
		}

		// 修改新闻分类 (快速)
		public Int32 UpdateNewsCategory(Int32 categoryID,String categoryName,Int32 sort,Boolean isActive)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET	CategoryName = ?,Sort = "+sort+",IsActive = "+(isActive?"1":"0")+" WHERE CategoryID = "+categoryID,myConnection);
			myOleDbCommand.Parameters.AddWithValue("@CategoryName",categoryName);
			// The result is the number of rows changed: 0 when no row has categoryID, or -1 if
			// opening or executing throws.
			int result = 0;
			try
			{
				myConnection.Open();
				result = myOleDbCommand.ExecuteNonQuery();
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
		// 修改新闻分类 (快速 + 简介)
		public Int32 UpdateNewsCategory(Int32 categoryID,String categoryName,Int32 sort,Boolean isActive,String readme)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET	CategoryName = ?,Sort = "+sort+",IsActive = "+(isActive?"1":"0")+",ReadMe = ? WHERE CategoryID = "+categoryID,myConnection);
			myOleDbCommand.Parameters.AddWithValue("@CategoryName",categoryName);
			myOleDbCommand.Parameters.AddWithValue("@ReadMe",readme);
			int result = 0;
			try
			{
				myConnection.Open();
				result = myOleDbCommand.ExecuteNonQuery();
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
		// 修改新闻分类 (快速 + 所属分类)
		public Int32 UpdateNewsCategoryInfo(Int32 categoryID,String categoryName,Int32 parentID,Boolean isActive,String readme)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Only ParentID changes here. ParentPath, Depth, RootID and the ancestors' ChildIDs
			// keep their old values until ResetAllNewsCategories recomputes them from the parent
			// links.
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET	CategoryName = ?,ParentID = "+parentID+",IsActive = "+(isActive?"1":"0")+",ReadMe = ? WHERE CategoryID = "+categoryID,myConnection);
			myOleDbCommand.Parameters.AddWithValue("@CategoryName",categoryName);
			myOleDbCommand.Parameters.AddWithValue("@ReadMe",readme);
			int result = 0;
			try
			{
				myConnection.Open();
				result = myOleDbCommand.ExecuteNonQuery();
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
		// 修改新闻分类（慢速）
		public Int32 UpdateNewsCategory(Int32 categoryID,String categoryName,Int32 parentID,String parentPath,String childIDs,Int32 depth,Int32 rootID,Int32 sort,Int32 child,String readme,Boolean isActive,Int32 articleNum)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// All derived columns are written as given, and the four markers bind CategoryName,
			// ParentPath, ChildIDs and Readme in that order.
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET	CategoryName = ?,ParentID = "+parentID+",ParentPath = ?,ChildIDs = ?,Depth = "+depth+",RootID = "+rootID+",Sort = "+sort+",Child = "+child+",Readme = ?,IsActive = "+(isActive?"1":"0")+",ArticleNum = "+articleNum+" WHERE CategoryID = "+categoryID,myConnection);
			myOleDbCommand.Parameters.AddWithValue("@CategoryName",categoryName);
			myOleDbCommand.Parameters.AddWithValue("@ParentPath",parentPath);
			myOleDbCommand.Parameters.AddWithValue("@ChildIDs",childIDs);
			myOleDbCommand.Parameters.AddWithValue("@Readme",readme);
			int result = 0;
			try
			{
				myConnection.Open();
				result = myOleDbCommand.ExecuteNonQuery();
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

		// 删除新闻分类
		public void DeleteNewsCategory(Int32 categoryID)
		{
			// ChildIDs holds the category's own ID followed by all its descendants, so the loop
			// covers the whole subtree. If ChildIDs is empty, Split yields one empty string and
			// int.Parse throws.
			String[] childIDs = this.GetNewsCategoryDetails(categoryID).ChildIDs.Split(',');
			foreach (string c in childIDs)
			{
				NewsDB newsDB = new NewsDB();
				newsDB.DeleteNewsByCategoryID(int.Parse(c));
				this.DeleteOneCategory(int.Parse(c));
			}
			// This rebuilds the derived columns of the categories that remain.
			this.ResetAllNewsCategories();
		}

		/// <summary>
		/// Only this one row is removed; its children and their articles stay in place. The result
		/// is the number of rows deleted, or -1 on any exception.
		/// </summary>
		public int DeleteOneCategory(Int32 categoryID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("DELETE FROM News_Category WHERE CategoryID = "+categoryID,myConnection);
			int result = 0;
			try
			{
				myConnection.Open();
				result = myOleDbCommand.ExecuteNonQuery();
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

		// 重置所有分类的ChildIDs字段 和 产品数量 ArticleNum
		// 修改或添加分类之后执行此方法，产品添加或修改之后执行此方法
		public void ResetAllNewsCategories()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Every row triggers helper calls that each open their own connection while this
			// reader keeps its own open.
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT CategoryID FROM News_Category Order BY ParentID",myConnection);
			myConnection.Open();
			OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader(CommandBehavior.CloseConnection);
			while(myOleDbDataReader.Read())
			{
				// ChildIDs must be rebuilt before the article count, because GetCategoryNewsNum
				// reads the stored ChildIDs of the category.
				ResetNewsCategoryChildIDs(myOleDbDataReader.GetInt32(0));
				ResetNewsCategoryParentPath(myOleDbDataReader.GetInt32(0));
				ResetNewsCategoryNewsNum(myOleDbDataReader.GetInt32(0));
			}
			myOleDbDataReader.Close();
		}

		// 重置分类ChildIDs字段
		public void ResetNewsCategoryChildIDs(Int32 catID)
		{
			// The list starts with the category's own ID, so a leaf stores just its ID.
			// Descendants are appended depth-first with siblings by CategoryID: 1 with children 3
			// and 4, and 7 under 3, gives 1,3,7,4.
			String result = catID.ToString();
			result = ResetChildIDs(catID,result);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET ChildIDs = '"+result+"' WHERE CategoryID = "+catID,myConnection);
			myConnection.Open();
			myOleDbCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// This accumulates into result and returns it, descending into each child before moving to
		/// the next sibling.
		/// </summary>
		private String ResetChildIDs(Int32 catID,String result)
		{
			OleDbDataReader myOleDbDataReader = this.GetSubChildIDs(catID);
			while(myOleDbDataReader.Read())
			{
				Int32 newCatID = myOleDbDataReader.GetInt32(0);
				result += ","+newCatID.ToString();
				result = ResetChildIDs(newCatID,result);
			}
			myOleDbDataReader.Close();
			return result;
		}

		private OleDbDataReader GetSubChildIDs(Int32 catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT CategoryID FROM News_Category WHERE ParentID = "+catID+" ORDER BY CategoryID",myConnection);
			myConnection.Open();
			// CloseConnection lets ResetChildIDs free the connection just by closing the reader.
			OleDbDataReader myOleDbDataReader = myOleDbCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myOleDbDataReader;
		}

		// 重置分类ParentPath字段
		public void ResetNewsCategoryParentPath(Int32 catID)
		{
			Int32 parentID = this.GetParentID(catID);
			Int32 rootID = this.GetRootID(catID);
			String parent_Path = "";
			Int32 depth = 0;
			// The loop walks up the parent chain, prepending each ancestor and counting levels,
			// and RootID ends as the stored RootID of the topmost ancestor. For 7 under 3 under
			// top-level 1, the path grows to 1,3, the depth to 2, and the root is 1's RootID.
			while(parentID!=0)
			{
				depth += 1;
				parent_Path = parentID.ToString()+","+parent_Path;
				rootID = this.GetRootID(parentID);
				parentID = this.GetParentID(parentID);
			}
			// This adds the virtual root 0 and drops the trailing comma, giving 0,1,3 in that
			// example. A top-level category gets 0 with depth 0 and keeps its own stored RootID.
			parent_Path = "0,"+parent_Path;
			parent_Path = parent_Path.Remove(parent_Path.Length-1,1);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET ParentPath = '"+parent_Path+"',Depth = "+depth+",RootID = "+rootID+" WHERE CategoryID = "+catID,myConnection);
			myConnection.Open();
			myOleDbCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		public Int32 GetParentID(Int32 catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myOleDbCommand = new OleDbCommand("SELECT ParentID FROM News_Category WHERE CategoryID = "+catID,myConnection);
			// For an ID with no row, ExecuteScalar returns null and ToString throws.
			Int32 result = int.Parse(myOleDbCommand.ExecuteScalar().ToString());
			myConnection.Close();
			return result;
		}

		// 重置分类ArticleNum字段
		private void ResetNewsCategoryNewsNum(Int32 catID)
		{
			// The count covers the category and every descendant.
			Int32 catNum = this.GetCategoryNewsNum(catID);
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myOleDbCommand = new OleDbCommand("UPDATE News_Category SET ArticleNum = "+catNum+" WHERE CategoryID = "+catID,myConnection);
			myConnection.Open();
			myOleDbCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		private Int32 GetCategoryNewsNum(Int32 catID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			try
			{
			String commandString="";
			// For a real category, the stored ChildIDs list becomes the IN list, such as 1,3,7,4.
			// For 0, a subquery over all categories counts every article whose CategoryID matches
			// any category.
			if(catID!=0)
			{
				OleDbCommand myOleDbCommand = new OleDbCommand("SELECT ChildIDs FROM News_Category WHERE CategoryID = "+catID,myConnection);
				commandString = myOleDbCommand.ExecuteScalar().ToString();
			}
			else
				commandString = "SELECT CategoryID FROM News_Category";
			OleDbCommand newsCommand = new OleDbCommand("SELECT COUNT(*) FROM News_Article WHERE CategoryID in ("+commandString+")",myConnection);
			int result = (int)newsCommand.ExecuteScalar();
			return result;
			}
			finally
			{
				// The finally block closes the connection even when a query or the cast throws.
				myConnection.Close();
			}
		}

	}
}
