/*
 * Reads and maintains a tree of news categories in the News_Category table over OLE DB. Each row
 * stores its ParentID plus derived fields: ParentPath (ancestor IDs from 0 down), Depth, RootID
 * (the top-level ancestor) and ChildIDs (its own ID followed by its descendants). Connections are
 * opened per call, and most SQL is built by concatenation, with apostrophes doubled in text
 * values. AddNewsCategory and UpdateNewsCategoryInfo write a single row, so the Reset methods
 * recompute ChildIDs, ParentPath, Depth and RootID by walking ParentID links. GetSortCategories
 * flattens the tree into a DataTable in display order.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// NewsCategory 的摘要说明。
	/// </summary>
	public class NewsCategoryDB
	{
		/// <summary>
		/// 取得所有分类
		/// </summary>
		public OleDbDataReader GetNewsCategorys()
		{
			// Returns an open reader over every category row, ordered by CategoryID.
			// CommandBehavior.CloseConnection ties the connection's lifetime to the reader, so the
			// caller must close the reader to release the connection.
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT * FROM News_Category ORDER BY CategoryID", conn);
			conn.Open();
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取得顶级分类
		/// </summary>
		public OleDbDataReader GetTopNewsCategories()
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Top-level rows are those with ParentID 0, and only active ones are returned, highest
			// Sort first. As above, the connection closes together with the reader.
			OleDbCommand cmd = new OleDbCommand("SELECT * FROM News_Category WHERE ParentID = 0 and IsActive=1 ORDER BY Sort DESC", conn);
			conn.Open();
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 外部调用接口。
		/// </summary>
		/// <param name="showAll">是否显示已经禁用的分类。true显示所有分类；false显示没有禁用的分类</param>
		public DataTable GetSortCategories(bool showAll)
		{
			// The seven columns match, by position, the SELECT list in
			// BindSubCategoriesToDataTable, which fills them by index 0 to 6.
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("CategoryID", typeof(int)));
			dt.Columns.Add(new DataColumn("CategoryName", typeof(string)));
			dt.Columns.Add(new DataColumn("ArticleNum", typeof(int)));
			dt.Columns.Add(new DataColumn("Depth", typeof(int)));
			dt.Columns.Add(new DataColumn("Sort", typeof(int)));
			dt.Columns.Add(new DataColumn("ParentID", typeof(int)));
			dt.Columns.Add(new DataColumn("IsActive", typeof(bool)));
			// Starting at parent 0 yields the whole forest of categories.
			BindSubCategoriesToDataTable(0, dt, showAll);
			return dt;
		}

		/// <summary>
		/// 内部调用接口。
		/// </summary>
		/// <param name="parentID">父分类ID</param>
		/// <param name="dtCategories">要填充的DataTable</param>
		/// <param name="showAll">是否显示已经禁用的分类。true显示所有分类；false显示没有禁用的分类</param>
		private void BindSubCategoriesToDataTable(int parentID, DataTable dtCategories, bool showAll)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// When showAll is false, the IsActive filter also hides every descendant of an
			// inactive category, because that category's children are never queried.
			OleDbCommand cmd = new OleDbCommand("SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE ParentID = " + parentID + (showAll ? "" : " AND IsActive = 1") + " ORDER BY Sort", conn);
			conn.Open();
			// This reader stays open while the loop recurses, so each tree level holds its own
			// open connection until all of its children are done.
			OleDbDataReader dr = cmd.ExecuteReader();
			DataRow dr2 = dtCategories.NewRow();
			while (dr.Read())
			{
				dr2[0] = dr.GetInt32(0);
				dr2[1] = dr.GetString(1);
				dr2[2] = dr.GetInt32(2);
				dr2[3] = dr.GetInt32(3);
				dr2[4] = dr.GetInt32(4);
				dr2[5] = dr.GetInt32(5);
				// IsActive is taken as true only when the stored value's text is exactly "1".
				dr2[6] = (dr.GetValue(6).ToString() == "1");
				dtCategories.Rows.Add(dr2);
				// Recursing right after the parent is added places its child rows directly below
				// it. For top-level A (Sort 1) with child C, and top-level B (Sort 2), the table
				// order is A, C, B.
				BindSubCategoriesToDataTable(dr.GetInt32(0), dtCategories, showAll);
				// A DataRow can be added to a table only once, so a fresh row is created after
				// each Add instead of refilling the one already added.
				dr2 = dtCategories.NewRow();
			}
			dr.Close();
			conn.Close();
		}

		/// <summary>
		///  外部调用接口。
		/// </summary>
		/// <param name="showAll">是否显示已经禁用的分类。true显示所有分类；false显示没有禁用的分类</param>
		/// <param name="rootID">根节点ID</param>
		public DataTable GetSortCategories(bool showAll, int rootID)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("CategoryID", typeof(int)));
			dt.Columns.Add(new DataColumn("CategoryName", typeof(string)));
			dt.Columns.Add(new DataColumn("ArticleNum", typeof(int)));
			dt.Columns.Add(new DataColumn("Depth", typeof(int)));
			dt.Columns.Add(new DataColumn("Sort", typeof(int)));
			dt.Columns.Add(new DataColumn("ParentID", typeof(int)));
			dt.Columns.Add(new DataColumn("IsActive", typeof(bool)));
			// Starting at parent 0 lists every top-level category. Below that level the query also
			// filters on RootID, so only the subtree whose top-level ancestor is rootID gets
			// expanded.
			BindSubCategoriesToDataTable(0, rootID, dt, showAll);
			return dt;
		}

		/// <summary>
		/// 内部调用接口。
		/// </summary>
		/// <param name="parentID">父分类ID</param>
		/// <param name="rootID">根节点ID</param>
		/// <param name="dtCategories">要填充的DataTable</param>
		/// <param name="showAll">是否显示已经禁用的分类。true 表示显示所有；否则，只返回启用的分类</param>
		private void BindSubCategoriesToDataTable(int parentID, int rootID, DataTable dtCategories, bool showAll)
		{
			string sql;
			// At the top level the RootID condition is left out, so rootID only narrows rows from
			// depth one down.
			if(parentID != 0)
				sql = "SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE RootID = " + rootID + " AND ParentID = " + parentID + (showAll ? "" : " AND IsActive = 1") + " ORDER BY Sort";
			else
				sql = "SELECT CategoryID,CategoryName,ArticleNum,Depth,Sort,ParentID,IsActive FROM News_Category WHERE ParentID = " + parentID + (showAll? "" : " AND IsActive = 1") + " ORDER BY Sort";
			
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand(sql, conn);
			conn.Open();
			OleDbDataReader dr = cmd.ExecuteReader();
			DataRow dr2 = dtCategories.NewRow();
			while (dr.Read())
			{
				dr2[0] = dr.GetInt32(0);
				dr2[1] = dr.GetString(1);
				dr2[2] = dr.GetInt32(2);
				dr2[3] = dr.GetInt32(3);
				dr2[4] = dr.GetInt32(4);
				dr2[5] = dr.GetInt32(5);
				dr2[6] = (dr.GetValue(6).ToString() == "1");
				dtCategories.Rows.Add(dr2);
				BindSubCategoriesToDataTable(dr.GetInt32(0), rootID, dtCategories, showAll);
				dr2 = dtCategories.NewRow();
			}
			dr.Close();
			conn.Close();
		}

		/// <summary>
		/// 取得指定分类的详细信息
		/// </summary>
		public NewsCategoryDetails GetNewsCategoryDetails(int categoryID)
		{
			// The column order in this SELECT fixes the indexes read below.
			string myselectsql = "SELECT CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,RootID,Sort,Child,Readme,IsActive,ArticleNum FROM News_Category WHERE	CategoryID = " + categoryID;

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand(myselectsql, conn);
			conn.Open();
			OleDbDataReader reader = cmd.ExecuteReader();

			// If no row has this ID, the result is a fresh NewsCategoryDetails with none of these
			// fields set, rather than null.
			NewsCategoryDetails categoryDetail = new NewsCategoryDetails();
			if (reader.HasRows)
			{
				reader.Read();
				// CategoryID is copied from the argument rather than read from column 0.
				categoryDetail.CategoryID = categoryID;
				categoryDetail.CategoryName = reader.GetString(1);
				categoryDetail.ParentID = reader.GetInt32(2);
				categoryDetail.ParentPath = reader.GetString(3);
				categoryDetail.ChildIDs = reader.GetString(4);
				categoryDetail.Depth = reader.GetInt32(5);
				categoryDetail.RootID = reader.GetInt32(6);
				categoryDetail.Sort = reader.GetInt32(7);
				categoryDetail.Child = reader.GetInt32(8);
				categoryDetail.Readme = reader.GetString(9);
				categoryDetail.IsActive = (reader.GetValue(10).ToString() == "1");
				categoryDetail.ArticleNum = reader.GetInt32(11);
			}
			conn.Close();
			return categoryDetail;
		}

		/// <summary>
		/// 添加新分类
		/// </summary>
		/// <param name="categoryName">分类名称</param>
		/// <param name="parentID">父分类ID</param>
		/// <param name="isActive">是否启用</param>
		/// <param name="readme">关于分类的说明</param>
		/// <returns>返回新分类的ID</returns>
		public int AddNewsCategory(string categoryName, int parentID, bool isActive, string readme)
		{
		
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();

			// 取得新分类的ID
			OleDbCommand cmd = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM News_Category", conn);
			string s = cmd.ExecuteScalar().ToString();
			// When the table is empty the MAX query yields no number, its text is empty, and the
			// new ID falls back to 1. Otherwise the ID is one above the current largest.
			int newCategoryID = int.Parse(s == "" ? "1" : s.ToString());
			//新分类的根节点ID,如果是顶级分类.RootID 为本身
			int newCategoryRootID = parentID == 0 ? newCategoryID : GetRootID(parentID);


			//计算出父分类路径
			string newCategoryParentPath = "0";
			//新分类的深度
			int newCategoryDepth = 0;
			if (parentID != 0)
			{
				// 如果有父分类，则取出父分类路径
				cmd = new OleDbCommand("SELECT ParentPath FROM News_Category WHERE CategoryID = " + parentID, conn);
				// The child's path extends the parent's path with the parent's ID. For example,
				// parent 5 with path "0,2" gives "0,2,5", and the depth becomes the parent's Depth
				// plus 1, here 2.
				newCategoryParentPath = cmd.ExecuteScalar().ToString() + "," + parentID.ToString();
				//深度
				cmd = new OleDbCommand("SELECT Depth FROM News_Category WHERE CategoryID = " + parentID, conn);
				newCategoryDepth = int.Parse(cmd.ExecuteScalar().ToString()) + 1;
			}

			//加入到新分类
			cmd = new OleDbCommand("INSERT INTO News_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,RootID,Sort,Child,Readme,IsActive,ArticleNum) VALUES (" + newCategoryID + ",'" + categoryName.Replace("'", "''") + "'," + parentID + ",'" + newCategoryParentPath.Replace("'", "''") + "','" + newCategoryID + "'," + newCategoryDepth + "," + newCategoryRootID + "," + newCategoryID + ",0,'" + readme.Replace("'", "''") + "'," + (isActive ? "1" : "0") + ",0)", conn);
			// The new row starts with ChildIDs and Sort both equal to its own ID, and Child and
			// ArticleNum set to 0. The parent's ChildIDs is left as it is;
			// ResetNewsCategoryChildIDs recomputes it.
			cmd.ExecuteNonQuery();
			conn.Close();

			return newCategoryID;
		}

		/// <summary>
		/// Returns the stored RootID of a category, or 0 for ID 0 without running a query.
		/// </summary>
		public int GetRootID(int categoryID)
		{
			if(categoryID != 0)
			{
				OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
				conn.Open();
				OleDbCommand cmd = new OleDbCommand("SELECT RootID FROM News_Category WHERE  CategoryID = " + categoryID,conn);
				string rootID = cmd.ExecuteScalar().ToString();
				conn.Close();
				return int.Parse(rootID);
			}
			return 0;
		}

		/// <summary>
		/// 更新分类名称和排序
		/// </summary>
		/// <param name="categoryID">要更新的分类ID</param>
		/// <param name="categoryName">分类名称</param>
		/// <param name="sort">自定义排序 越大越前</param>
		/// <param name="isActive">输入是否启用</param>
		/// <returns>影响的行数</returns>
		public int UpdateNewsCategory(int categoryID, string categoryName, int sort, bool isActive)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET	CategoryName = '" + categoryName.Replace("'", "''") + "',Sort = " + sort + ",IsActive = " + (isActive ? "1" : "0") + " WHERE CategoryID = " + categoryID, conn);
			int linenum = 0;
			try
			{
				conn.Open();
				linenum = cmd.ExecuteNonQuery();
			}
			catch
			{
				// Any exception while opening or executing is swallowed and reported as -1, so
				// callers can tell a failure from 0 rows updated by the sign of the result.
				linenum = -1;
			}
			finally
			{
				conn.Close();
			}
			return linenum;
		}

		/// <summary>
		/// 更新分类名称 排序 是否启用 和 读我。
		/// </summary>
		/// <param name="categoryID">要更新的分类ID</param>
		/// <param name="categoryName">分类名称</param>
		/// <param name="sort">自定义排序 越大越前</param>
		/// <param name="isActive">否启用</param>
		/// <param name="readme">关于分类的说明</param>
		/// <returns>影响的行数</returns>
		public int UpdateNewsCategory(int categoryID, string categoryName, int sort, bool isActive, string readme)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Same as the four-argument overload, but it also rewrites ReadMe.
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET	CategoryName = '" + categoryName.Replace("'", "''") + "',Sort = " + sort + ",IsActive = " + (isActive ? "1" : "0") + ",ReadMe = '" + readme.Replace("'", "''") + "' WHERE CategoryID = " + categoryID, conn);
			int linenum = 0;
			try
			{
				conn.Open();
				linenum = cmd.ExecuteNonQuery();
			}
			catch
			{
				linenum = -1;
			}
			finally
			{
				conn.Close();
			}
			return linenum;
		}

		/// <summary>
		/// 更新分类名称、父分类、是否启用、关于栏目的说明
		/// </summary>
		public int UpdateNewsCategoryInfo(int categoryID, string categoryName, int parentID, bool isActive, string readme)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Of the tree fields only ParentID changes here. ParentPath, Depth, RootID and
			// ChildIDs keep their old values until the Reset methods, such as
			// ResetAllNewsCategories, recompute them.
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET	CategoryName = '" + categoryName.Replace("'", "''") + "',ParentID = " + parentID + ",IsActive = " + (isActive ? "1" : "0") + ",ReadMe = '" + readme.Replace("'", "''") + "' WHERE CategoryID = " + categoryID, conn);
			int linenum = 0;
			try
			{
				conn.Open();
				linenum = cmd.ExecuteNonQuery();
			}
			catch
			{
				linenum = -1;
			}
			finally
			{
				conn.Close();
			}
			return linenum;
		}

		/// <summary>
		/// 更新分类所有的属性
		/// </summary>
		public int UpdateNewsCategory(int categoryID, string categoryName, int parentID, string parentPath, string childIDs, int depth, int rootID, int sort, int child, string readme, bool isActive, int articleNum)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// OLE DB binds ? placeholders by position, not by the names given below, so the
			// Parameters.Add calls must stay in the same order as the ? marks. IsActive is inlined
			// as 1 or 0, so it has no parameter between Readme and ArticleNum.
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET	CategoryName = ?,ParentID = ?,ParentPath = ?,ChildIDs = ?,Depth = ?,RootID = ?,Sort = ?,Child = ?,Readme = ?,IsActive = " + (isActive ? "1" : "0") +",ArticleNum = ? WHERE CategoryID = ?", conn);
			cmd.Parameters.Add(new OleDbParameter("@CategoryName", categoryName));
			cmd.Parameters.Add(new OleDbParameter("@ParentID", parentID));
			cmd.Parameters.Add(new OleDbParameter("@ParentPath", parentPath));
			cmd.Parameters.Add(new OleDbParameter("@ChildIDs", childIDs));
			cmd.Parameters.Add(new OleDbParameter("@Depth", depth));
			cmd.Parameters.Add(new OleDbParameter("@RootID", rootID));
			cmd.Parameters.Add(new OleDbParameter("@Sort", sort));
			cmd.Parameters.Add(new OleDbParameter("@Child", child));
			cmd.Parameters.Add(new OleDbParameter("@Readme", readme));
			cmd.Parameters.Add(new OleDbParameter("@ArticleNum", articleNum));
			cmd.Parameters.Add(new OleDbParameter("@CategoryID", categoryID));
			int linenum = 0;
			try
			{
				conn.Open();
				linenum = cmd.ExecuteNonQuery();
			}
			catch
			{
				linenum = -1;
			}
			finally
			{
				conn.Close();
			}
			return linenum;
		}
		/// <summary>
		/// 限制参数。删除分类及其所有的文章
		/// </summary>
		/// <param name="categoryID">要删除的分类ID</param>
		public void DeleteNewsCategory(int categoryID)
		{
				// ChildIDs lists the category itself and then its descendants. For each listed ID,
				// its articles are deleted through NewsDB and then its own row is removed. A
				// category whose ChildIDs was never rebuilt deletes only itself.
				string childIDs=GetNewsCategoryDetails(categoryID).ChildIDs.ToString();
				string[] childIdArr=childIDs.Split(',');
				foreach(string tmpId in childIdArr)
				{
					NewsDB news=new NewsDB();
					news.DeleteNewsByCategoryID(int.Parse(tmpId));
					DeleteOneCategory(int.Parse(tmpId));
				}
		}

		/// <summary>
		/// Deletes one row without touching descendants or articles. Returns the number of rows
		/// removed, 0 when the ID is absent, or -1 on any error.
		/// </summary>
		public int DeleteOneCategory(int categoryID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("DELETE FROM News_Category WHERE CategoryID = " + categoryID, conn);
			int linenum = 0;
			try
			{
				conn.Open();
				linenum = cmd.ExecuteNonQuery();
			}
			catch
			{
				linenum = -1;
			}
			finally
			{
				conn.Close();
			}
			return linenum;
		}

		//重建目录,指定分类及其上级分类。
		public void ResetAllNewsCategories(int categoryID)
		{
			OleDbConnection conn=new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			
			//获取该栏目父栏目和子栏目                                              
			OleDbCommand cmd1=new OleDbCommand("SELECT ParentPath FROM News_Category WHERE CategoryID = " + categoryID,conn);
			string parentPath=cmd1.ExecuteScalar().ToString();
			OleDbCommand cmd2=new OleDbCommand("SELECT ChildIds FROM News_Category WHERE CategoryID = " + categoryID,conn);
			string childIds=cmd2.ExecuteScalar().ToString();

			// For example, ParentPath "0,2,5" and ChildIds "7,8,9" join into 0,2,5,7,8,9:
			// ancestors first, then the category and its descendants. The 0 entry is skipped
			// below.
			string hopePathList=parentPath+","+childIds;
			string[] pathArr=hopePathList.Split(',');
			
			//依次改变目录。
			for(int i=0;i<pathArr.Length;i++)
			{
				if(int.Parse(pathArr[i].ToString()) !=0)
				{
					// Each ID rebuilds ChildIDs before ParentPath. An exception for one ID is
					// swallowed, so the remaining IDs are still processed.
					try 
					{
						this.ResetNewsCategoryChildIDs(int.Parse(pathArr[i].ToString()));
						this.ResetNewsCategoryParentPath(int.Parse(pathArr[i].ToString()));
					} 
					catch 
					{
					}
				}
			}
			conn.Close();
		}

		//重建指定分类的子目录ID列表
		public void ResetNewsCategoryChildIDs(int catID)
		{
			//重新按进父目录链顺序保存，而不是照子目录排序
			string childID = catID.ToString();
			// Descendants are appended depth-first, with siblings in ascending CategoryID order.
			// If 2 has children 5 and 3, and 5 has child 9, the result is "2,3,5,9".
			childID = ResetChildIDs(catID, childID);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
					
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET ChildIDs = '" + childID + "' WHERE CategoryID = " + catID, conn);
					
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//内部调用，返回指定分类的子目录ID串
		private string ResetChildIDs(int catID, string result)
		{
			// Each recursion level gets a reader whose connection closes when dr.Close is called
			// below.
			OleDbDataReader dr = GetSubChildIDs(catID);
					
			while(dr.Read())
			{
				int subCategory = dr.GetInt32(0);
						
				result = result + "," + subCategory.ToString();

				result = ResetChildIDs(subCategory, result);
			}
			dr.Close();

			return result;
		}

		//内部调用，取得指定分类的直接子分类ID
		private OleDbDataReader GetSubChildIDs(int catID)
		{
			// Only direct children are returned, ordered by CategoryID, and this sets the sibling
			// order inside ChildIDs.
			string mysql = "SELECT CategoryID FROM News_Category WHERE ParentID = "+catID+" ORDER BY CategoryID";
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand(mysql, conn);
			conn.Open();
			OleDbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		//重建指定分类的父分类链接（此分类可能出于断开状态）
		public void ResetNewsCategoryParentPath(int catID)
		{
			// Walks up the ParentID links, prepending each ancestor and counting levels. For 9
			// under 5 under top-level 2, backCategory becomes "5," then "2,5,", depth reaches 2,
			// and rootID ends as the stored RootID of 2.
			int parentID = GetParentID(catID);
			int rootID = GetRootID(catID);
			string backCategory = "";
			int depth = 0;
					
			while(parentID != 0)
			{
				depth++;
				backCategory = parentID.ToString() + "," + backCategory;
				rootID = GetRootID(parentID);
				parentID = GetParentID(parentID);
			}
			// Prefixing "0," and dropping the trailing comma gives "0,2,5". For a top-level
			// category the loop never runs, so the path is "0", the depth is 0, and RootID keeps
			// its own stored value.
			backCategory = "0," + backCategory;
			//去掉最后一个逗号
			backCategory = backCategory.Remove(backCategory.Length - 1, 1);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
					
			// Path, depth and root are written together; ChildIDs is rebuilt separately by
			// ResetNewsCategoryChildIDs.
			OleDbCommand cmd = new OleDbCommand("UPDATE News_Category SET ParentPath = '" + backCategory + "',Depth = " + depth + ",RootID = " + rootID + " WHERE CategoryID = " + catID, conn);
					
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//取得指定分类的父分类ID
		public int GetParentID(int catID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			OleDbCommand cmd = new OleDbCommand("SELECT ParentID FROM News_Category WHERE CategoryID = " + catID, conn);
			// A result of 0 marks a top-level category and ends the walk in
			// ResetNewsCategoryParentPath.
			int parentID = int.Parse(cmd.ExecuteScalar().ToString());
			conn.Close();
			return parentID;
		}

		//重建文章数目
		private void ResetNewsCategoryNewsNum(int catID)
		{
			// The count includes articles in every descendant, because ChildIDs is used as the
			// list of categories.
			int newsNum = this.GetCategoryNewsNum(catID);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd=new OleDbCommand("UPDATE News_Category SET ArticleNum = " + newsNum + " WHERE CategoryID = " + catID,conn);
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//内部调用，取得指定分类及其子分类一共有多少篇文章
		private int GetCategoryNewsNum(int catID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			string children="";
			// A ChildIDs value such as "2,3,5" is pasted into IN (2,3,5). For ID 0 a subquery over
			// all category IDs is used instead, which counts every article whose CategoryID
			// belongs to any existing category.
			if(catID !=0) 
			{
				OleDbCommand cmdChild=new OleDbCommand("SELECT ChildIDs FROM News_Category WHERE CategoryID = "+catID,conn);
				children=cmdChild.ExecuteScalar().ToString();
			}
			else
				children="SELECT CategoryID FROM News_Category";
			OleDbCommand cmd=new OleDbCommand("SELECT COUNT(*) FROM News_Article WHERE CategoryID in (" + children + ")",conn);
			int count=(int)cmd.ExecuteScalar();
			conn.Close();
			return count;
		}
	}
}
