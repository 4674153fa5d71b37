/*
 * Reads and writes rows of the ArticleCategory table through OleDb. Each method opens its own
 * connection from ConnectionString.GetConnectionString() and builds its SQL text by concatenation.
 * List queries return open readers created with CommandBehavior.CloseConnection, so the caller
 * owns the connection until it closes the reader; single-row and write methods close their
 * connection before returning. Writes report rows affected or a new ID, and -1 when the command
 * throws. Order among categories rests on the Sort column, which AddArticleCategory seeds from the
 * new ID and ChangeSort swaps between neighbours through UpdateCatSort.
 */
namespace quatetra{
	using System;
	public class ArticleCategoryDB{
		/// <summary>
		/// Returns every category in ascending ID order; closing the returned reader also closes
		/// its connection.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticleCategorys(){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT * FROM ArticleCategory ORDER BY ArticleCategoryID",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Reads columns by position, so the indexes below must follow the SELECT list. When no row
		/// matches, an unfilled ArticleCategoryDetails comes back with ArticleCategoryID 0 and null
		/// strings, so callers can test the ID to detect a miss. Text columns read with GetString
		/// must be non-null or the read throws.
		/// </summary>
		public ArticleCategoryDetails GetArticleCategoryDetails(int articleCategoryID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT ArticleCategoryID,CategoryName,CategoryType,Url,NewWindow,Meta,CategoryAD,Number,Sort,Status FROM ArticleCategory WHERE"+"	ArticleCategoryID = "+articleCategoryID,conn);
			conn.Open();
			System.Data.OleDb.OleDbDataReader reader=cmd.ExecuteReader();
			ArticleCategoryDetails details=new ArticleCategoryDetails();
			if(reader.HasRows){
				reader.Read();
				details.ArticleCategoryID=articleCategoryID;
				details.CategoryName=reader.GetString(1);
				details.CategoryType=reader.GetInt32(2);
				details.Url=reader.GetString(3);
				// True only when the stored value's text is "1", which matches the 1 or 0 that
				// AddArticleCategory and UpdateArticleCategory write.
				details.NewWindow=(reader.GetValue(4).ToString()=="1")?true:false;
				details.Meta=reader.GetString(5);
				details.CategoryAD=reader.GetString(6);
				details.Number=reader.GetInt32(7);
				details.Sort=reader.GetInt32(8);
				details.Status=reader.GetInt32(9);
			}
			conn.Close();
			return details;
		}
		/// <summary>
		/// Takes the current maximum ID plus one as the new ID, inserts the row and returns that
		/// ID, or -1 if the insert throws. Errors while opening the connection or reading the
		/// maximum are not caught and reach the caller.
		/// </summary>
		public int AddArticleCategory(string categoryName,int categoryType,string url,bool newWindow,string meta,string categoryAD,int number,int status){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			System.Data.OleDb.OleDbCommand maxCmd=new System.Data.OleDb.OleDbCommand("SELECT Max(ArticleCategoryID) + 1 FROM ArticleCategory",conn);
			String maxID=maxCmd.ExecuteScalar().ToString();
			// On an empty table Max is NULL and ExecuteScalar gives DBNull, whose text is "", so
			// the first category gets ID 1; otherwise a maximum of 7, for example, yields 8.
			int categoryID=Int32.Parse(maxID==""?"1":maxID.ToString());
			// The new category's Sort starts equal to its ID, so ID 8 gets Sort 8.
			int sort=categoryID;
			// Text values are quoted with each single quote doubled, so O'Neil becomes 'O''Neil';
			// newWindow is stored as 1 or 0.
			System.Data.OleDb.OleDbCommand insertCmd=new System.Data.OleDb.OleDbCommand("INSERT INTO ArticleCategory (ArticleCategoryID,CategoryName,CategoryType,Url,NewWindow,Meta,CategoryAD,[Number],Sort,Status) VALUES ("+categoryID+",'"+categoryName.Replace("'","''")+"',"+categoryType+",'"+url.Replace("'","''")+"',"+(newWindow?"1":"0")+",'"+meta.Replace("'","''")+"','"+categoryAD.Replace("'","''")+"',"+number+","+sort+","+status+")",conn);
			try{
				insertCmd.ExecuteNonQuery();
			}catch{
				categoryID=-1;
			}finally{
				conn.Close();
			}
			return categoryID;
		}
		/// <summary>
		/// Overwrites every editable column of one category. It returns the rows affected, so 0
		/// means no category has that ID, and -1 if opening or executing throws.
		/// </summary>
		public int UpdateArticleCategory(int articleCategoryID,string categoryName,int categoryType,string url,bool newWindow,string meta,string categoryAD,int number,int sort,int status){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("UPDATE ArticleCategory SET"+"	CategoryName = '"+categoryName.Replace("'","''")+"',CategoryType = "+categoryType+",Url = '"+url.Replace("'","''")+"',NewWindow = "+(newWindow?"1":"0")+",Meta = '"+meta.Replace("'","''")+"',CategoryAD = '"+categoryAD.Replace("'","''")+"',[Number] = "+number+",Sort = "+sort+",Status = "+status+" WHERE ArticleCategoryID = "+articleCategoryID,conn);
			int result=0;
			try{
				conn.Open();
				result=cmd.ExecuteNonQuery();
			}catch{
				result=-1;
			}finally{
				conn.Close();
			}
			return result;
		}
		/// <summary>
		/// Returns 1 after a delete, 0 when the ID is absent and -1 on any exception; articles that
		/// point at the category are left untouched.
		/// </summary>
		public int DeleteArticleCategory(int articleCategoryID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("DELETE FROM ArticleCategory WHERE ArticleCategoryID = "+articleCategoryID,conn);
			int result=0;
			try{
				conn.Open();
				result=cmd.ExecuteNonQuery();
			}catch{
				result=-1;
			}finally{
				conn.Close();
			}
			return result;
		}
		/// <summary>
		/// Returns the categories of one CategoryType in ascending Sort order; the caller must
		/// close the reader to free the connection.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticleCategorysByType(int type){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT * FROM ArticleCategory WHERE CategoryType = "+type+" ORDER BY Sort asc",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Same as GetArticleCategorysByType, but Status must match as well.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticleCategorys(int type,int status){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT * FROM ArticleCategory WHERE CategoryType = "+type+" AND Status = "+status+" ORDER BY Sort asc",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Adds number to the stored count instead of replacing it, so a negative value lowers it;
		/// a stored 5 with number -1 becomes 4.
		/// </summary>
		public int UpdateArticleCategoryNumber(int articleCategoryID,int number){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("UPDATE ArticleCategory SET Number = Number + "+number+" WHERE ArticleCategoryID ="+articleCategoryID,conn);
			int result=0;
			try{
				conn.Open();
				result=cmd.ExecuteNonQuery();
			}catch{
				result=-1;
			}finally{
				conn.Close();
			}
			return result;
		}
		/// <summary>
		/// Returns the highest Sort within a CategoryType when sort is "desc" and the lowest
		/// otherwise. With no rows ExecuteScalar yields null, the ToString call throws, and the
		/// catch returns 0, the same value any database error gives.
		/// </summary>
		public int GetSort(int type,string sort)
		{
			string strSql="SELECT TOP 1 Sort FROM ArticleCategory where CategoryType="+type+" ORDER BY Sort "+CheckSort(sort);
			System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSql, conn);	
			int result=0;
			try 
			{  
				conn.Open();
			 
				object count = cmd.ExecuteScalar();
				result=int.Parse(count.ToString());
			}
			catch
			{
				result=0;
			}
			finally 
			{ 
				conn.Close();
			}
			return result;
		}
		/// <summary>
		/// Swaps the Sort of a category with its nearest neighbour above ("U") or below ("D"). type
		/// must be one of these two values; otherwise the second command has no connection and no
		/// text.
		/// </summary>
		public void ChangeSort(int categoryID,string type)
		{
			//获取目标catID,Sort
			int catID = 0;
			int newSort = 0;
			//获得要调整的Cat的Sort
			int sort = 0;
			System.Data.OleDb.OleDbConnection cnCat = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			cnCat.Open();
			System.Data.OleDb.OleDbCommand selectCmdSort = new System.Data.OleDb.OleDbCommand("SELECT Sort FROM ArticleCategory WHERE ArticleCategoryID=" + categoryID, cnCat);
			System.Data.OleDb.OleDbDataReader drSort = selectCmdSort.ExecuteReader();
			// The last row read wins; if the ID is absent, sort stays 0 and the neighbour search
			// starts from 0.
			while(drSort.Read())
				sort = drSort.GetInt32(0);
			drSort.Close();
			//查询是否存在目标Cat?
			System.Data.OleDb.OleDbCommand selectCmd = new System.Data.OleDb.OleDbCommand();
			if(type=="U")
			{
				selectCmd.Connection = cnCat;
				// Only categories with CategoryType 4 take part in the search, whatever the moved
				// category's own type. Descending order puts the category itself first and the
				// next lower Sort second.
				selectCmd.CommandText = "SELECT TOP 2 ArticleCategoryID,Sort FROM ArticleCategory WHERE CategoryType = 4 AND Sort <= " + sort + " ORDER BY Sort DESC";
			}
			else if(type=="D")
			{
				selectCmd.Connection = cnCat;
				// Ascending order mirrors the "U" case: the category itself comes first and the
				// next higher Sort second.
				selectCmd.CommandText = "SELECT TOP 2 ArticleCategoryID,Sort FROM ArticleCategory WHERE CategoryType = 4 AND Sort >= " + sort + " ORDER BY Sort";
			}
			System.Data.OleDb.OleDbDataReader dr = selectCmd.ExecuteReader();
			// Skips the first row, taken to be the moved category, so only a second row counts as
			// the neighbour. Example: with Sorts 1, 3 and 5, moving the one at 3 up gives rows 3
			// then 1, so newSort is 1.
			dr.Read();
			if(dr.Read())
			{
				catID = dr.GetInt32(0);
				newSort = dr.GetInt32(1);
			}
			dr.Close();
			
			// catID stays 0 when there is no second row, for example when the top category is
			// moved up, and then nothing changes. Otherwise the two Sort values are exchanged, so
			// in the example the moved category gets 1 and its neighbour gets 3. Each update uses
			// its own connection while cnCat is still open.
			if(catID != 0)
			{
				//交换
				UpdateCatSort(categoryID, newSort);
				UpdateCatSort(catID, sort);
			}
			cnCat.Close();
		}
		/// <summary>
		/// Writes a Sort value directly, with no check on the ID; ChangeSort is its only caller.
		/// </summary>
		private void UpdateCatSort(int catID,int sort)
		{
			System.Data.OleDb.OleDbConnection cnCat = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmdCat = new System.Data.OleDb.OleDbCommand("UPDATE ArticleCategory SET Sort = " + sort + " WHERE ArticleCategoryID=" + catID, cnCat);
			cnCat.Open();
			cmdCat.ExecuteNonQuery();
			cnCat.Close();
		}
		/// <summary>
		/// Sets Status for one category; unlike the int-returning writers, errors here propagate to
		/// the caller.
		/// </summary>
		public void ChangeInNavStatus(int catID,int newStatus)
		{
			System.Data.OleDb.OleDbConnection cnCat = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmdCat = new System.Data.OleDb.OleDbCommand("UPDATE ArticleCategory SET Status = " + newStatus + " WHERE ArticleCategoryID = " + catID, cnCat);
			cnCat.Open();
			cmdCat.ExecuteNonQuery();
			cnCat.Close();
		}
		/// <summary>
		/// Maps any input to "asc" or "desc", so only these words reach ORDER BY. " DESC " gives
		/// "desc", while null, empty or any other text gives "asc".
		/// </summary>
		private static string CheckSort(string sort){
			return (sort!=null&&sort.Trim().ToLower()=="desc")?"desc":"asc";
		}
	}
}
