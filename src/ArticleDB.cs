/*
 * Reads and writes Article rows through OleDb, often joined with ArticleCategory. Every method
 * opens its own connection and builds its SQL by concatenation, except the title searches, which
 * pass their pattern as a parameter. Reader-returning methods use CommandBehavior.CloseConnection,
 * so closing the reader frees the connection; scalar lookups return 0 when nothing matches or
 * anything fails. Each article write calls ConfigDB.UpdateCacheFile("allpages.txt") after the
 * database step. The per-category counts in ArticleCategory.Number are not changed by the add and
 * delete methods; ResetAllCategory and ResetArticleCategoryNum recompute them from COUNT(*).
 */
namespace quatetra{
	using System;
	public class ArticleDB{
		/// <summary>
		/// Returns all articles in ascending ID order; the caller closes the reader, which closes
		/// the connection.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticles(){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT * FROM Article ORDER BY ArticleID",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Follows the same pattern as the category lookup: a miss returns an ArticleDetails with
		/// ArticleID 0 and a null Title, and the column positions must match the SELECT list.
		/// </summary>
		public ArticleDetails GetArticleDetails(int articleID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT ArticleID,Title,Content,ArticleCategoryID,AddTime FROM Article WHERE"+"	ArticleID = "+articleID,conn);
			conn.Open();
			System.Data.OleDb.OleDbDataReader reader=cmd.ExecuteReader();
			ArticleDetails details=new ArticleDetails();
			if(reader.HasRows){
				reader.Read();
				details.ArticleID=articleID;
				details.Title=reader.GetString(1);
				details.Content=reader.GetString(2);
				details.ArticleCategoryID=reader.GetInt32(3);
				details.AddTime=reader.GetDateTime(4);
			}
			conn.Close();
			return details;
		}
		/// <summary>
		/// Assigns Max(ArticleID)+1 as the new ID, inserts the row and returns the ID. On an empty
		/// table the scalar text is "", so the first article gets ID 1. Nothing here catches
		/// errors, so a failed insert throws before the cache refresh runs.
		/// </summary>
		public int AddArticle(string title,string content,int articleCategoryID,DateTime addTime){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			System.Data.OleDb.OleDbCommand maxCmd=new System.Data.OleDb.OleDbCommand("SELECT Max(ArticleID) + 1 FROM Article",conn);
			String maxID=maxCmd.ExecuteScalar().ToString();
			int articleID=Int32.Parse(maxID==""?"1":maxID.ToString());
			// addTime is written inside quotes in its default string form, so the database must be
			// able to parse the current culture's date format.
			System.Data.OleDb.OleDbCommand insertCmd=new System.Data.OleDb.OleDbCommand("INSERT INTO Article (ArticleID,Title,Content,ArticleCategoryID,AddTime) VALUES ("+articleID+",'"+title.Replace("'","''")+"','"+content.Replace("'","''")+"',"+articleCategoryID+",'"+addTime+"')",conn);
			insertCmd.ExecuteNonQuery();
			conn.Close();
			ConfigDB config=new ConfigDB();
			config.UpdateCacheFile("allpages.txt");
			return articleID;
		}
		public int UpdateArticle(int articleID,string title,string content,int articleCategoryID,DateTime addTime){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("UPDATE Article SET"+"	Title = '"+title.Replace("'","''")+"',Content = '"+content.Replace("'","''")+"',ArticleCategoryID = "+articleCategoryID+",AddTime = '"+addTime+"' WHERE ArticleID = "+articleID,conn);
			int result=0;
			try{
				conn.Open();
				result=cmd.ExecuteNonQuery();
			}catch{
				result=-1;
			}finally{
				conn.Close();
			}
			// The cache refresh runs even when the update failed and returned -1, and also when 0
			// rows matched.
			ConfigDB config=new ConfigDB();
			config.UpdateCacheFile("allpages.txt");
			return result;
		}
		/// <summary>
		/// Returns the rows deleted, 0 for an unknown ID or -1 on error; the category's stored
		/// Number is not adjusted here.
		/// </summary>
		public int DeleteArticle(int articleID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("DELETE FROM Article WHERE ArticleID = "+articleID,conn);
			int result=0;
			try{
				conn.Open();
				result=cmd.ExecuteNonQuery();
			}catch{
				result=-1;
			}finally{
				conn.Close();
			}
			// The cache refresh runs whatever the delete returned.
			ConfigDB config=new ConfigDB();
			config.UpdateCacheFile("allpages.txt");
			return result;
		}
		/// <summary>
		/// Searches for titles that contain key. A categoryID of 0 searches every category of the
		/// given CategoryType; any other value limits the search to that one category. Each row
		/// joins Article to ArticleCategory and so carries the columns of both tables, in the
		/// ArticleID order that CheckSort picks.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticles(string key,int categoryID,int type,String sort){
			String sql="";
			if(categoryID==0)
				sql="SELECT * FROM Article,ArticleCategory where CategoryType ="+type+" and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			else
				sql="SELECT * FROM Article,ArticleCategory where Article.ArticleCategoryID = "+categoryID+"and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand(sql,conn);
			// OleDb binds the ? marker by position, so the name given here plays no part in
			// matching. The % on both sides makes a substring match: key "sale" becomes "%sale%",
			// and an empty key becomes "%%", which matches every title.
			cmd.Parameters.AddWithValue("@key","%"+key+"%");
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Returns the topNum newest articles by ID from categories whose CategoryType is 1.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetArticles(int topNum){
			String sql="SELECT Top "+topNum+" * FROM Article,ArticleCategory where CategoryType =1 and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID desc";
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand(sql,conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		public System.Data.OleDb.OleDbDataReader GetArticlesByCategoryID(int categoryID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT * FROM Article WHERE ArticleCategoryID ="+categoryID+" ORDER BY ArticleID",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Returns the smallest ArticleID in the category. If the category has no articles, the
		/// null scalar makes ToString throw and the catch gives 0; any other error also gives 0.
		/// </summary>
		public int GetTopArticleID(int categoryID){
			String sql="SELECT TOP 1 ArticleID FROM Article where ArticleCategoryID="+categoryID+" ORDER BY ArticleID asc";
			 System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			  System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, conn);
			  int ret=0;
			  try 
			  {  
				conn.Open();
			   
				object count = cmd.ExecuteScalar();
				ret=int.Parse(count.ToString());
			  }
			  catch
			  {
				ret=0;
			  }
			  finally 
			  { 
				conn.Close();
			  }
			 
			  return ret;
		}
		/// <summary>
		/// Runs the same query as GetArticles(key, categoryID, type, sort) but loads the rows into
		/// memory, so the connection is closed before returning. Any exception from Fill is caught
		/// and ignored; no "Articles" table then exists and null is returned, so callers must
		/// handle null as well as an empty table.
		/// </summary>
		public System.Data.DataTable GetArticlesTable(string key,int categoryID,int type,String sort){
			String sql="";
			if(categoryID==0)
				sql="SELECT * FROM Article,ArticleCategory where CategoryType ="+type+"and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			else
				sql="SELECT * FROM Article,ArticleCategory where Article.ArticleCategoryID = "+categoryID+"and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbDataAdapter adpt = new System.Data.OleDb.OleDbDataAdapter(sql, conn);
			adpt.SelectCommand.Parameters.AddWithValue("@key","%"+key+"%");
			System.Data.DataSet ds = new System.Data.DataSet();
			try{
				conn.Open();
				adpt.Fill(ds,"Articles");
			}
			catch{
			}
			finally{
				conn.Close();
			}
			return ds.Tables["Articles"];
		}
		/// <summary>
		/// Same as GetArticlesTable, with a TOP topnumber limit applied to the ordered rows.
		/// </summary>
		public System.Data.DataTable GetTopArticlesTable(string key,int categoryID,int type,String sort,int topnumber){
			String sql="";
			if(categoryID==0)
				sql="SELECT top "+topnumber+" * FROM Article,ArticleCategory where CategoryType ="+type+"and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			else
				sql="SELECT top "+topnumber+" * FROM Article,ArticleCategory where Article.ArticleCategoryID = "+categoryID+"and Title like ? and Article.ArticleCategoryID = ArticleCategory.ArticleCategoryID ORDER BY ArticleID "+CheckSort(sort);
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbDataAdapter adpt = new System.Data.OleDb.OleDbDataAdapter(sql, conn);
			adpt.SelectCommand.Parameters.AddWithValue("@key","%"+key+"%");
			System.Data.DataSet ds = new System.Data.DataSet();
			try{
				conn.Open();
				adpt.Fill(ds,"Articles");
			}
			catch{
			}
				
			finally{
				conn.Close();
			}
			return ds.Tables["Articles"];
		}
		/// <summary>
		/// Returns the highest ArticleID in the category for "desc" and the lowest otherwise; 0
		/// when the category is empty or on error.
		/// </summary>
		public int GetMaxMinArticleID(int categoryID,String sort){
			String sql="SELECT TOP 1 ArticleID FROM Article where ArticleCategoryID="+categoryID+" ORDER BY ArticleID "+CheckSort(sort);
			 System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			  System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, conn);
			  int ret=0;
			  try 
			  {  
				conn.Open();
			   
				object count = cmd.ExecuteScalar();
				ret=int.Parse(count.ToString());
			  }
			  catch
			  {
				ret=0;
			  }
			  finally 
			  { 
				conn.Close();
			  }
			 
			  return ret;

			
		}
		/// <summary>
		/// Finds the neighbour of articleID within its category: "desc" returns the next larger ID
		/// and "asc" the next smaller. With IDs 10, 12 and 15 and articleID 12, these give 15 and
		/// 10; at either end no row matches and 0 is returned.
		/// </summary>
		public int GetArticleID(int categoryID,int articleID,String sort){
			String sql="SELECT top 1 ArticleID FROM Article where ArticleCategoryID="+categoryID;
			// This is an exact, case-sensitive comparison, unlike CheckSort. Any other value adds
			// no condition and no ordering, so the first row the provider returns for the category
			// comes back.
			if(sort=="desc")
				sql+=" and ArticleID > "+articleID+" order by ArticleID asc";
			if(sort=="asc")
				sql+=" and ArticleID < "+articleID+" order by ArticleID desc";
			 System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			  System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, conn);
			  int ret=0;
			  try 
			  {  
				conn.Open();
			   
				object count = cmd.ExecuteScalar();
				ret=int.Parse(count.ToString());
			  }
			  catch
			  {
				ret=0;
			  }
			  finally 
			  { 
				conn.Close();
			  }
			 
			  return ret;
		}
		/// <summary>
		/// Returns the topNumber newest articles; a categoryID of 0 widens the query to every
		/// category with an ID of 3 or more.
		/// </summary>
		public System.Data.OleDb.OleDbDataReader GetNews(int categoryID, int topNumber){
			String whereS="";
			
			if(categoryID==0)
				whereS="where ArticleCategoryID >= 3";
			else
				whereS="where ArticleCategoryID = "+categoryID;
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT top "+topNumber+" * FROM Article "+whereS+" ORDER BY ArticleID desc",conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}
		/// <summary>
		/// Recomputes Number for each category. The reader keeps its connection open through the
		/// loop while each recount opens two more connections; closing the reader closes the first
		/// one.
		/// </summary>
		public void ResetAllCategory(){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT ArticleCategoryID FROM ArticleCategory",conn);
			conn.Open();
			System.Data.OleDb.OleDbDataReader reader=cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
			while(reader.Read())
				ResetArticleCategoryNum(reader.GetInt32(0));
			reader.Close();
		}
		
		public void ResetArticleCategoryNum(int catID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			// The COUNT runs while this command's text is built, before conn opens, and the stored
			// Number is overwritten with that current article count; 4 articles store 4.
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("UPDATE ArticleCategory SET [Number] = "+GetArticleCategoryNum(catID)+" WHERE ArticleCategoryID = "+catID,conn);
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}
		/// <summary>
		/// COUNT(*) always yields one row, so an empty category gives 0 and no null check is
		/// needed.
		/// </summary>
		private int GetArticleCategoryNum(int catID){
			System.Data.OleDb.OleDbConnection conn=new System.Data.OleDb.OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			System.Data.OleDb.OleDbCommand cmd=new System.Data.OleDb.OleDbCommand("SELECT COUNT(*) FROM Article WHERE ArticleCategoryID = "+catID,conn);
			int count=Int32.Parse(cmd.ExecuteScalar().ToString());
			conn.Close();
			return count;
		}
		/// <summary>
		/// Same mapping as the helper in ArticleCategoryDB: only "asc" or "desc" reaches ORDER BY,
		/// and null or unknown input gives "asc".
		/// </summary>
		private static string CheckSort(string sort){
			return (sort!=null&&sort.Trim().ToLower()=="desc")?"desc":"asc";
		}
	}
}
