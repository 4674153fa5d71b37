/*
 * Reads and writes News_Article rows through OLE DB, with each method opening its own connection
 * from ConnectionString.GetConnectionString. Every method except GetNewss closes its connection
 * before returning; the reader from GetNewss closes it when the caller closes the reader.
 * Single-row queries fill a NewsDetails by column position, so each select list and its index
 * reads must stay in step. Writes build literal SQL with single quotes doubled and flags written
 * as 1 or 0, and they report failure as -1. SearchNews alone binds a parameter, fills a DataSet,
 * and widens a category to its children through News_Category.ChildIDs.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace quatetra
{
    public class NewsDB
    {
        /// <summary>
        /// sortby is appended verbatim after the WHERE clause, so it must be empty or a complete
        /// ORDER BY clause; only articles with IsShow of 0 or more are returned.
        /// </summary>
        public DataSet SearchNews(string keyword, int catID, int topNum, string sortby)
        {
            // A topNum of 0 means no row limit; for example, 10 produces "SELECT  Top 10  * ...".
            string top = (topNum == 0) ? "" : " Top " + topNum + " ";

            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            myConnection.Open();
            try
            {

            string condition = "";
            if (catID != 0)
            {
                // ChildIDs is pasted into IN (...) as-is, so it must be a comma-separated ID list
                // such as 3,7,9. If the category is missing, ExecuteScalar returns null, and the
                // ToString call throws after the finally block closes the connection.
                OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM News_Category WHERE CategoryID = " + catID, myConnection);

                // Execute the command
                string childID = myCommand.ExecuteScalar().ToString();

                condition = "SELECT " + top + " * FROM News_Article WHERE IsShow >= 0 AND CategoryID in (" + childID + ") AND Title Like ? " + sortby;

            }
            else
            {
                condition = "SELECT " + top + " * FROM News_Article WHERE IsShow >= 0 AND Title Like ? " + sortby;

            }

            OleDbDataAdapter myda = new OleDbDataAdapter(condition, myConnection);
            // The single ? placeholder is bound by position, and the keyword is wrapped in %, so
            // rain matches any title containing it.
            myda.SelectCommand.Parameters.AddWithValue("?", "%" + keyword + "%");

            DataSet myDataset = new DataSet();
            // Results go into a table named News; Fill runs on the connection that is already
            // open, and the finally block closes it.
            myda.Fill(myDataset, "News");

            return myDataset;
            }
            finally
            {
                myConnection.Close();
            }

        }

        /// <summary>
        /// Returns a live reader ordered by the NewsID column; CommandBehavior.CloseConnection ties
        /// the connection to the reader, so the caller must close it.
        /// </summary>
        public OleDbDataReader GetNewss()
        {
            // Create Instance of Connection and Command Object
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("SELECT * FROM News_Article ORDER BY NewsID", myConnection);

            // Execute the command
            myConnection.Open();
            OleDbDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            // Return the datareader 
            return result;
        }

        /// <summary>
        /// Picks the newest article in the category with a non-empty images value, ordered by
        /// AddTime descending; if there is none, ArticleID is 0 and the other fields keep their
        /// defaults.
        /// </summary>
        public NewsDetails GetCategoryFirstImageNews(int catID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            // Columns are read by position below, so this list must keep the same order as the one
            // in GetNewsDetails.
            OleDbCommand myCommand = new OleDbCommand("SELECT TOP 1 ArticleID,Title,Content,RootID,CategoryID,CategoryName,images,AddTime,Writer,ArticleFrom,Hits,Keys,IsHtml,IsHot,IsTop,IsShow,UserName,IsBest,IsCreate,EssayNum FROM News_Article WHERE	CategoryID = " + catID + " AND Images <> '' ORDER BY AddTime DESC", myConnection);

            // Execute the command
            myConnection.Open();
            OleDbDataReader result = myCommand.ExecuteReader();
            NewsDetails details = new NewsDetails();
            if (result.HasRows)
            {
                result.Read();
                details.ArticleID = result.GetInt32(0);
                details.Title = result.GetString(1);
                details.Content = result.GetString(2);
                details.RootID = result.GetInt32(3);
                details.CategoryID = result.GetInt32(4);
                details.CategoryName = result.GetString(5);
                // Indexes 7, 8 and 6 are read out of sequence, but each still matches its column
                // in the select list.
                details.AddTime = result.GetDateTime(7);
                details.Writer = result.GetString(8);
                details.images = result.GetString(6);
                details.ArticleFrom = result.GetString(9);
                details.Hits = result.GetInt32(10);
                details.Keys = result.GetString(11);
                // A flag counts as true only when its value's text is exactly 1; any other value,
                // including a database null, reads as false.
                details.IsHtml = result.GetValue(12).ToString() == "1";
                details.IsHot = result.GetValue(13).ToString() == "1";
                details.IsTop = result.GetValue(14).ToString() == "1";
                details.IsShow = result.GetValue(15).ToString() == "1";
                details.UserName = result.GetString(16);
                details.IsBest = result.GetValue(17).ToString() == "1";
                details.IsCreate = result.GetValue(18).ToString() == "1";
                details.EssayNum = result.GetInt32(19);
            }
            else
            {
                details.ArticleID = 0;

            }

            myConnection.Close();

            return details;
        }




        /// <summary>
        /// When no row matches, ArticleID stays 0 and all other fields keep their defaults; when
        /// one is found, ArticleID is taken from the argument.
        /// </summary>
        public NewsDetails GetNewsDetails(int articleID)
        {
            // Create Instance of Connection and Command Object
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("SELECT ArticleID,Title,Content,RootID,CategoryID,CategoryName,images,AddTime,Writer,ArticleFrom,Hits,Keys,IsHtml,IsHot,IsTop,IsShow,UserName,IsBest,IsCreate,EssayNum" + " FROM News_Article" + " WHERE	ArticleID = " + articleID, myConnection);

            // Execute the command
            myConnection.Open();
            OleDbDataReader result = myCommand.ExecuteReader();
            NewsDetails details = new NewsDetails();
            if (result.HasRows)
            {
                result.Read();
                details.ArticleID = articleID;
                details.Title = result.GetString(1);
                details.Content = result.GetString(2);
                details.RootID = result.GetInt32(3);
                details.CategoryID = result.GetInt32(4);
                details.CategoryName = result.GetString(5);
                details.images = result.GetString(6);
                details.AddTime = result.GetDateTime(7);
                details.Writer = result.GetString(8);
                details.ArticleFrom = result.GetString(9);
                details.Hits = result.GetInt32(10);
                details.Keys = result.GetString(11);
                details.IsHtml = result.GetValue(12).ToString() == "1";
                details.IsHot = result.GetValue(13).ToString() == "1";
                details.IsTop = result.GetValue(14).ToString() == "1";
                details.IsShow = result.GetValue(15).ToString() == "1";
                details.UserName = result.GetString(16);
                details.IsBest = result.GetValue(17).ToString() == "1";
                details.IsCreate = result.GetValue(18).ToString() == "1";
                details.EssayNum = result.GetInt32(19);
            }

            myConnection.Close();

            return details;
        }
        /// <summary>
        /// The next ID is Max(ArticleID)+1, for example 42 when the highest is 41, or 1 on an empty
        /// table because the null max becomes an empty string. It returns that ID, or -1 if the
        /// insert throws. Failures in opening the connection or reading the max are not caught.
        /// </summary>
        public int AddNews(string title, string content, int rootID, int categoryID, string categoryName, string images, DateTime addTime, string writer, string articleFrom, int hits, string keys, bool isHtml, bool isHot, bool isTop, bool isShow, string userName, bool isBest, bool isCreate, int essayNum)
        {
            // 注意此处没有实现事务操作
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            myConnection.Open();

            // 查询最大ID
            OleDbCommand maxIDCMD = new OleDbCommand("SELECT Max(ArticleID) + 1 FROM News_Article", myConnection);
            string x = maxIDCMD.ExecuteScalar().ToString();
            int maxID = int.Parse((x == "") ? "1" : x.ToString());


            // addTime is concatenated through DateTime's default ToString, so the date text
            // follows the current culture; string values have their quotes doubled and bools
            // become 1 or 0.
            OleDbCommand myCommand = new OleDbCommand(	"INSERT INTO News_Article (ArticleID,Title,Content,RootID,CategoryID,CategoryName,images,AddTime,Writer,ArticleFrom,Hits,Keys,IsHtml,IsHot,IsTop,IsShow,UserName,IsBest,IsCreate,EssayNum) " + "VALUES (" + maxID + ",'" + title.Replace("'", "''") + "','" + content.Replace("'", "''") + "'," + rootID + "," + categoryID + ",'" + categoryName.Replace("'", "''") + "','" + images.Replace("'", "''") + "','" + addTime + "','" + writer.Replace("'", "''") + "','" + articleFrom.Replace("'", "''") + "'," + hits + ",'" + keys.Replace("'", "''") + "'," + (isHtml ? "1" : "0") + "," + (isHot ? "1" : "0") + "," + (isTop ? "1" : "0") + "," + (isShow ? "1" : "0") + ",'" + userName.Replace("'", "''") + "'," + (isBest ? "1" : "0") + "," + (isCreate ? "1" : "0") + "," + essayNum + ")", myConnection);

            try
            {

                myCommand.ExecuteNonQuery();
            }
            catch
            {
                maxID = -1;
            }
            finally
            {
                myConnection.Close();
            }
            return maxID;
        }

        /// <summary>
        /// Overwrites every column of the row, including Hits and AddTime, with the given values;
        /// returns rows changed, 0 when articleID is absent, or -1 on error.
        /// </summary>
        public int UpdateNews(int articleID, string title, string content, int rootID, int categoryID, string categoryName, string images, DateTime addTime, string writer, string articleFrom, int hits, string keys, bool isHtml, bool isHot, bool isTop, bool isShow, string userName, bool isBest, bool isCreate, int essayNum)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());

            OleDbCommand myCommand = new OleDbCommand("UPDATE News_Article SET" + "	Title = '" + title.Replace("'", "''") + "',Content = '" + content.Replace("'", "''") + "',RootID = " + rootID + ",CategoryID = " + categoryID + ",CategoryName = '" + categoryName.Replace("'", "''") + "',images = '" + images.Replace("'", "''") + "',AddTime = '" + addTime + "',Writer = '" + writer.Replace("'", "''") + "',ArticleFrom = '" + articleFrom.Replace("'", "''") + "',Hits = " + hits + ",Keys = '" + keys.Replace("'", "''") + "',IsHtml = " + (isHtml ? "1" : "0") + ",IsHot = " + (isHot ? "1" : "0") + ",IsTop = " + (isTop ? "1" : "0") + ",IsShow = " + (isShow ? "1" : "0") + ",UserName = '" + userName.Replace("'", "''") + "',IsBest = " + (isBest ? "1" : "0") + ",IsCreate = " + (isCreate ? "1" : "0") + ",EssayNum = " + essayNum + " WHERE ArticleID = " + articleID, myConnection);

            int result = 0;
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
        /// Returns the number of rows deleted, 0 for an unknown ID, or -1 on error.
        /// </summary>
        public int DeleteNews(int articleID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("DELETE FROM News_Article WHERE ArticleID = " + articleID, myConnection);

            int result = 0;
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
        /// Removes only articles whose CategoryID equals categoryID exactly, not those in child
        /// categories; returns the number removed or -1.
        /// </summary>
        public int DeleteNewsByCategoryID(int categoryID)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand("DELETE FROM News_Article WHERE CategoryID = " + categoryID, myConnection);

            int result = 0;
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

        public int UpdateNewsHits(int articleID, int hits)
        {
            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());

            // The increment is added to the stored value rather than replacing it, so a stored 10
            // with hits of 3 becomes 13, and a negative value lowers the count.
            OleDbCommand myCommand = new OleDbCommand("UPDATE News_Article SET" + "	Hits = Hits + " + hits + " WHERE ArticleID = " + articleID, myConnection);

            int result = 0;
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
        /// Returns the images value of one visible article that has an image, limited to a category
        /// when categoryID is not 0. When nothing matches, ExecuteScalar's null makes ToString
        /// throw inside the try, so the result is an empty string, the same as for any other error.
        /// </summary>
        public string GetNewsImage(int categoryID)
        {
            string sql = "SELECT top 1 images FROM News_Article where IsShow = 1 and images <> ''";
            if (categoryID != 0) sql += " and CategoryID =" + categoryID.ToString();
            // IsTop and IsHot sort ascending, so rows with smaller flag values come first; among
            // equal flags the highest ArticleID wins.
            sql += " order by IsTop,IsHot,ArticleID desc";

            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand(sql, myConnection);


            string image = "";
            try
            {
                myConnection.Open();
                object x = myCommand.ExecuteScalar();
                image = x.ToString();
            }
            catch
            {
                image = "";
            }
            finally
            {
                myConnection.Close();

            }


            return image;

        }
        /// <summary>
        /// Uses the same filter and ordering as GetNewsImage but returns the ArticleID as a string,
        /// so for the same categoryID both calls pick the same article unless the table changes
        /// between them. An empty string means no match or an error.
        /// </summary>
        public string GetNewsID(int categoryID)
        {
            string sql = "SELECT top 1 ArticleID FROM News_Article where IsShow = 1 and images <> ''";
            if (categoryID != 0) sql += " and CategoryID =" + categoryID.ToString();
            sql += " order by IsTop,IsHot,ArticleID desc";

            OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
            OleDbCommand myCommand = new OleDbCommand(sql, myConnection);


            string image = "";
            try
            {
                myConnection.Open();
                object x = myCommand.ExecuteScalar();
                image = x.ToString();
            }
            catch
            {
                image = "";
            }
            finally
            {
                myConnection.Close();

            }


            return image;

        }
    }

}
