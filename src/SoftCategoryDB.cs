/*
 * Reads and maintains a category tree in the SoftDown_Category table through OleDb, where each row
 * names its parent in ParentID and top-level rows have ParentID 0. Every method opens its own
 * connection, so the class holds no state between calls. Methods that return a reader open it with
 * CloseConnection, which leaves the caller to close it. Each row also carries derived columns,
 * ChildIDs, ParentPath, Depth and SoftwareNum, which ResetAllSoftCategories recomputes for every
 * row. AddSoftCategory and the five-argument UpdateSoftCategory call that reset after writing,
 * while the four-argument update and DeleteSoftCategory do not.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Xml.XPath;

// ##########¸ÃÀà²»º¬ÓÐRootID£¡###############

namespace quatetra
{
	#region ÀàSoftCategoryDB
	public class SoftCategoryDB
	{
		/// <summary>
		/// ¼ÓÔØËùÓÐÊ×Ò³Æ·ÅÆ
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetTopCategories()
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // Only rows with ParentID 0, the top level, ordered by Sort.
            OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_Category WHERE ParentID = 0 ORDER BY Sort", myConnection);

            myConnection.Open();

			// The connection stays open until the caller closes the returned reader, which then
			// closes the connection as well.
			return myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

		}

		//ÅÅÐòÔ¤ÀÀ
		public DataTable GetSortCategories(bool showAll)
		{
			// Column order must match the reader ordinals 0 to 6 that BindSubCategoriesToDataTable
			// assigns by index.
			DataTable dtCategories = new DataTable();
			dtCategories.Columns.Add(new DataColumn("CategoryID", typeof(System.Int32)));
			dtCategories.Columns.Add(new DataColumn("CategoryName", typeof(System.String)));
			dtCategories.Columns.Add(new DataColumn("SoftwareNum", typeof(System.Int32)));
			dtCategories.Columns.Add(new DataColumn("Depth", typeof(System.Int32)));
			dtCategories.Columns.Add(new DataColumn("Sort", typeof(System.Int32)));
			dtCategories.Columns.Add(new DataColumn("ParentID", typeof(System.Int32)));
			dtCategories.Columns.Add(new DataColumn("IsActive",typeof(System.Boolean)));
			//////////////////以上为添加对应类型和字段的对应


			BindSubCategoriesToDataTable(0,dtCategories,showAll);

			// Rows come out depth-first, with each category followed at once by all its
			// descendants. For example, if top-level 1 has children 4 and 3 sorted in that order
			// and 4 has child 7, the order is 1, 4, 7, 3.
			return dtCategories;	

		}

		//¹«¹²·½·¨
		private void BindSubCategoriesToDataTable(int parentID,DataTable dtCategories,bool showAll)
		{
			// Each recursion level opens a new connection while its caller's reader is still open.
			// At the deepest point there is one more open connection than the tree has levels, so
			// a three-level tree holds four.
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
            // With showAll false, only active rows are returned. Recursion descends only from
            // returned rows, so the descendants of an inactive category are left out even when
            // they are active themselves.
            OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,CategoryName,SoftwareNum,Depth,Sort,ParentID,IsActive FROM SoftDown_Category WHERE ParentID = " + parentID + (showAll?"":" AND IsActive = 1") + " ORDER BY Sort", myConnection);
			myConnection.Open();

			OleDbDataReader myReader = myCommand.ExecuteReader();

			DataRow newRow;

			while(myReader.Read())
			{
				newRow = dtCategories.NewRow();

				newRow[0] = myReader.GetInt32(0);
				newRow[1] = myReader.GetString(1);
				newRow[2] = myReader.GetInt32(2);
				newRow[3] = myReader.GetInt32(3);
				newRow[4] = myReader.GetInt32(4);
				newRow[5] = myReader.GetInt32(5);
				// Only a value whose string form is exactly "1" gives true, and anything else,
				// including DBNull, gives false.
				newRow[6] = myReader.GetValue(6).ToString()=="1"?true:false;

				dtCategories.Rows.Add(newRow);

				// Recursing before the next Read puts all of this row's descendants directly after
				// it.
				BindSubCategoriesToDataTable(myReader.GetInt32(0),dtCategories,showAll);

			}

			myReader.Close();
			myConnection.Close();

		}

        // ÅÅÐòÔ¤ÀÀ

        /// <summary>
        /// ¼ÓÔØËùÓÐ²úÆ·ÀàÐÍ
        /// </summary>
        public System.Data.OleDb.OleDbDataReader GetSoftCategories()
        {
            System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // Returns every category at every level in one flat list ordered only by Sort, so any
            // tree shape has to come from ParentID.
            OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_Category ORDER BY Sort", myConnection);

            myConnection.Open();

            return myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

        }

		/// <summary>
		/// ¼ÓÔØÄ³×Ó²úÆ·ÀàÐÍ
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetSoftCategories(int catID)
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // Returns only the direct children of catID, with no deeper levels.
            OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_Category WHERE ParentID = " + catID.ToString() + " ORDER BY Sort", myConnection);

			myConnection.Open();

			return myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

		}

		/// <summary>
		/// ¼ÓÔØÄ³²úÆ·ÀàÐÍµÄÏêÇé
		/// </summary>
        public SoftCategoryDetails GetSoftCategoryDetails(int categoryID)
        {
            System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // The ordinals read below follow this select list, so the two must change together.
            OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,RootID,Sort,Child,Readme,IsActive,SoftwareNum FROM SoftDown_Category WHERE	CategoryID = " + categoryID, myConnection);

			myConnection.Open();

			OleDbDataReader myReader = myCommand.ExecuteReader();

            // When no row matches, this object is returned without any field set from the
            // database.
            SoftCategoryDetails softCategoryDetails = new SoftCategoryDetails();

			if(myReader.HasRows)
			{
				myReader.Read();

				// The ID is taken from the argument rather than from column 0.
				softCategoryDetails.CategoryID = categoryID;
				softCategoryDetails.CategoryName = myReader.GetString(1);
				softCategoryDetails.ParentID = myReader.GetInt32(2);
				// GetString and GetInt32 throw on a DBNull column, so a row whose ParentPath,
				// ChildIDs, Depth or Readme is still null cannot be loaded. AddSoftCategory writes
				// Readme, and the reset that follows fills the other three.
				softCategoryDetails.ParentPath = myReader.GetString(3);
				softCategoryDetails.ChildIDs = myReader.GetString(4);
				softCategoryDetails.Depth = myReader.GetInt32(5);
				softCategoryDetails.RootID = myReader.GetInt32(6);
				softCategoryDetails.Sort = myReader.GetInt32(7);
				softCategoryDetails.Child = myReader.GetInt32(8);
				softCategoryDetails.Readme = myReader.GetString(9);
				softCategoryDetails.IsActive = myReader.GetValue(10).ToString()=="1"?true:false;
				softCategoryDetails.SoftwareNum = myReader.GetInt32(11);
			}

			myConnection.Close();

			return softCategoryDetails;
		}

                
		/// <summary>
		/// Ìí¼ÓÐÂ²úÆ·ÀàÐÍ
		/// </summary>
		public int AddSoftCategory(string categoryName,int parentID, bool isActive,string readme)
		{
            System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

			myConnection.Open();

            // The next ID is the highest existing one plus 1, so IDs 1 to 7 give 8. On an empty
            // table MAX returns NULL, ExecuteScalar returns DBNull whose string form is empty, and
            // the ID becomes 1.
            OleDbCommand myCommand2 = new OleDbCommand("SELECT Max(CategoryID) + 1 FROM SoftDown_Category", myConnection);

			string strTemp=myCommand2.ExecuteScalar().ToString();

			int t=int.Parse(strTemp==""?"1":strTemp.ToString());

			System.Data.OleDb.OleDbCommand myCommand;

            // The new ID also becomes the initial Sort value. RootID, Child and SoftwareNum start
            // at 0, while ChildIDs, ParentPath and Depth are left to the reset below.
            myCommand = new OleDbCommand("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,RootID,Sort,Child,Readme,IsActive,SoftwareNum) VALUES ("+t+",?,"+parentID+",0,"+t+",0,?," + (isActive?"1":"0") + ",0)", myConnection);
            // OleDb binds ? placeholders by position, not by name, so these two must be added in
            // placeholder order: name first, then readme.
            myCommand.Parameters.AddWithValue("@CategoryName", categoryName);
            myCommand.Parameters.AddWithValue("@Readme", readme == null ? "" : readme);

			myCommand.ExecuteNonQuery();

			myConnection.Close();

			// Rebuilds the derived columns of every row. This gives the new row its own ChildIDs,
			// ParentPath and Depth and adds its ID to each ancestor's ChildIDs.
			ResetAllSoftCategories();

			return t;

		}

		//´ýÀý
		private int GetCategorySoftwareNum(int catID)
		{
			// Counts SoftDown_SoftInfo rows whose CategoryID lies in this category's ChildIDs
			// list, which holds the category itself and all its descendants. ID 0 instead counts
			// rows in any existing category through a subquery.
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
	
			myConnection.Open();
			string filterSQL="";			
			if(catID!=0)
			{
				OleDbCommand myCommand1 = new OleDbCommand("SELECT ChildIDs FROM SoftDown_Category WHERE CategoryID = " + catID, myConnection);
				// ChildIDs is spliced into the IN list as text, so a stored value of "5,9,12"
				// yields IN (5,9,12). The count is only current if ChildIDs was refreshed first.
				filterSQL = myCommand1.ExecuteScalar().ToString();
			}
            else
                filterSQL = "SELECT CategoryID FROM SoftDown_Category";
			
			OleDbCommand myCommand2 = new OleDbCommand("SELECT COUNT(*) FROM SoftDown_SoftInfo WHERE CategoryID in (" + filterSQL + ")", myConnection);
			int num = (int)myCommand2.ExecuteScalar();
			
			myConnection.Close();

			return num;

		}

		// Í¬²½ËùÓÐÀàÐÍ
		public void ResetAllSoftCategories()
		{
	
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // The reader's connection stays open for the whole loop, while each reset below opens
            // its own connections.
            OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID FROM SoftDown_Category Order BY ParentID", myConnection);

			myConnection.Open();

			OleDbDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

			while(myReader.Read())
			{
				// ChildIDs is rewritten before the count below, because GetCategorySoftwareNum
				// reads this row's ChildIDs.
				ResetSoftCategoryChildIDs(myReader.GetInt32(0));

				ResetSoftCategoryParentPath(myReader.GetInt32(0));

				ResetSoftCategoryProductNum(myReader.GetInt32(0));

			}

			myReader.Close();

		}

		// Í¬²½Ä³ÀàÐÍµÄ¸¸ÀàÐÍPath
		public void ResetSoftCategoryParentPath(int catID)
		{
			// Walks upward, running one query per ancestor, until it reaches a top-level category.
			int ParentID = GetParentID(catID);

			string path="";

			int depth=0;

			while(ParentID!=0)
			{
				depth++;

				// Each ancestor is prepended. For category 12 with parent 5, whose parent 2 is
				// top-level, the path becomes "5," then "2,5," with depth 2. The 0 prefix and the
				// trim below then give "0,2,5". A top-level category ends with "0" and depth 0.
				path = ParentID.ToString() + "," + path;

				ParentID = GetParentID(ParentID);
			}

			path="0,"+path;

			path=path.Remove(path.Length - 1,1);

			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_Category SET ParentPath = '" + path + "',Depth = " + depth + " WHERE CategoryID = " + catID, myConnection); 
         
			myConnection.Open();

			myCommand.ExecuteNonQuery();

			myConnection.Close();

		}

		// ÕÒ¸¸ÀàÐÍID
		public int GetParentID(int catID)
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            OleDbCommand myCommand = new OleDbCommand("SELECT ParentID FROM SoftDown_Category WHERE CategoryID = " + catID, myConnection);

			myConnection.Open();

			// If catID has no row, ExecuteScalar returns null and the ToString call throws.
			int parentID = int.Parse(myCommand.ExecuteScalar().ToString());

			myConnection.Close();

			return parentID;
		}

		// Í¬²½Ä³ÀàÐÍµÄ×ÓÀàÐÍ
		public void ResetSoftCategoryChildIDs(int catID)
		{
			// The list starts with the category's own ID, so GetCategorySoftwareNum also counts
			// software filed directly under it.
			string childIDs = catID.ToString();

			childIDs = ResetChildIDs(catID,childIDs); 

			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_Category SET ChildIDs = '" + childIDs + "' WHERE CategoryID = " + catID, myConnection);

			myConnection.Open();

			myCommand.ExecuteNonQuery();

			myConnection.Close();

		}

		// Í¬²½Ä³ÀàÐÍµÄ×ÓÀàÐÍ
		private string ResetChildIDs(int catID,string result)
		{
			// Appends descendants depth-first, with children in ascending CategoryID order. If 5
			// has children 9 and 10 and 9 has child 12, the result for 5 is "5,9,12,10". Each
			// level keeps its reader and connection open while it recurses.
			OleDbDataReader myReader= GetSubChildIDs(catID);

			int childID;

			while(myReader.Read())
			{
				childID = myReader.GetInt32(0);

				result += ","+childID.ToString();

				result = ResetChildIDs(childID,result);
			} 

			myReader.Close();

			return result;

		}

		// µÃµ½Ä³ÀàÐÍÏÂ¼ÓÔØ×ÓÀàÊÇID
		private OleDbDataReader GetSubChildIDs(int catID)
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            OleDbCommand myCommand = new OleDbCommand("SELECT CategoryID FROM SoftDown_Category WHERE ParentID = " + catID + " ORDER BY CategoryID", myConnection);

			myConnection.Open();

			OleDbDataReader myReader= myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			
			return myReader;

		}

		/// <summary>
		/// Stores the count from GetCategorySoftwareNum, so it must run after
		/// ResetSoftCategoryChildIDs for the same ID.
		/// </summary>
		private void ResetSoftCategoryProductNum(int catID)
		{
			int productNum = GetCategorySoftwareNum(catID);

			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_Category SET SoftwareNum = " + productNum + " WHERE CategoryID = " + catID, myConnection); 
         
			myConnection.Open();

			myCommand.ExecuteNonQuery();

			myConnection.Close();
			
		}

		/// <summary>
		/// ¸üÐÂÒ»¸ö²úÆ·ÀàÐÍ
		/// </summary>
		public int UpdateSoftCategory(int categoryID,string categoryName,int parentID, bool isActive,string readme)
		{
            System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // Single quotes in the text values are doubled so they stay inside the SQL string
            // literals. readme must not be null, because Replace is called on it.
            OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_Category SET	CategoryName = '" + categoryName.Replace("'", "''") + "',ParentID = " + parentID + ",Readme = '" + readme.Replace("'", "''") + "',IsActive = " + (isActive?"1":"0") + " WHERE CategoryID = " + categoryID, myConnection);

			int rowsChanged=0;

			try
			{
				myConnection.Open();

				rowsChanged = myCommand.ExecuteNonQuery();
			}
			catch
			{
				// Any exception, including one from Open, returns -1, and the reset below still
				// runs.
				rowsChanged = -1;
			}
			finally
			{
				myConnection.Close();
			}

			// Changing ParentID alters the paths, depths, ChildIDs and counts of both the old and
			// new ancestors, so every row is recomputed.
			ResetAllSoftCategories();

			return rowsChanged;
		}

		/// <summary>
		/// ¸üÐÂÒ»¸ö²úÆ·ÀàÐÍ
		/// </summary>
		public int UpdateSoftCategory(int categoryID,string categoryName,int sort, bool isActive)
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

            // No reset follows, because name, Sort and IsActive feed none of the derived columns.
            OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_Category SET	CategoryName = '" + categoryName.Replace("'", "''") + "',Sort = " + sort + ",IsActive = " + (isActive?"1":"0") + " WHERE CategoryID = " + categoryID, myConnection);

			int rowsChanged=0;

			myConnection.Open();

			rowsChanged = myCommand.ExecuteNonQuery();

			myConnection.Close();

			return rowsChanged;
		}

		/// <summary>
		/// É¾³ýÒ»¸ö²úÆ·ÀàÐÍ
		/// </summary>
		public int DeleteSoftCategory(int categoryID)
		{
			System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());

			// Only this row is removed, its children keep their ParentID, and no reset runs. Other
			// rows' derived columns therefore stay as they were until the next
			// ResetAllSoftCategories.
			OleDbCommand myCommand = new OleDbCommand("DELETE FROM SoftDown_Category WHERE CategoryID = " + categoryID, myConnection);

			int rowsChanged=0;

			try
			{
				myConnection.Open();

				rowsChanged = myCommand.ExecuteNonQuery();

			}
			catch
			{
				rowsChanged = -1;
			}
			finally
			{
				myConnection.Close();
			}
			// Returns the number of rows removed, which is 0 when no row had that ID, or -1 on any
			// exception.
			return rowsChanged;
		} 
	}
	#endregion
}
