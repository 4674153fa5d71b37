/*
 * Reads and writes software records in the SoftDown_SoftInfo table over OleDb, opening a new
 * connection on each call from ConnectionString.GetConnectionString. Listing methods either fill a
 * disconnected DataSet or return a data reader whose connection closes along with it, so callers
 * must close those readers. Writes build SQL text by concatenation, doubling single quotes in
 * string values, and new IDs come from Max(SoftID) + 1 rather than from the database. Adding or
 * updating a record then calls SoftCategoryDB.ResetAllSoftCategories, and deleting also removes
 * that record's rows in SoftDown_SoftLink.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace quatetra
{
	/// <summary>
	/// SoftInfoDB 的摘要说明。
	/// </summary>
	public class SoftInfoDB
	{
		/// <summary>
		/// 获取软件列表
		/// </summary>
		/// <param name="keyword">关键词</param>
		/// <param name="catID">分类ID</param>
		/// <param name="topNum">推荐数量</param>
		/// <param name="sortby">排序方式</param>
		public DataSet SearchSoftwares(string keyword,int catID,int topNum,string sortby)
		{
			// Appending an empty string turns a null sortby into "", which IsSortClause accepts,
			// so a null or blank sort leaves the query unordered. Any other value is appended raw
			// after the WHERE clause, so it must carry its own ORDER BY, such as "ORDER BY AllHits
			// DESC".
			if (!IsSortClause(sortby + ""))
				throw new ArgumentException("Invalid sort clause.", "sortby");
			// A topNum of 0 means no limit. A topNum of 10 gives " Top 10 ", which is spliced in
			// right after SELECT.
			string top = topNum != 0 ? " Top " + topNum + " " : "";
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			try
			{
			string sql = "";
			if (catID!=0)
			{
				// For a category filter, the category's ChildIDs value is read as text and used
				// unchanged inside the IN list, so it must already be a comma-separated list of
				// category IDs.
				OleDbCommand myCommand = new OleDbCommand("SELECT ChildIDs FROM SoftDown_Category WHERE CategoryID = " + catID,myConnection);
				string childIDs = myCommand.ExecuteScalar().ToString();

				sql = "SELECT " + top + " * FROM SoftDown_SoftInfo WHERE IsActive >= 0 AND CategoryID in (" + childIDs + ") AND SoftName Like ? " + sortby;
			}
			else
			{
				sql = "SELECT " + top + " * FROM SoftDown_SoftInfo WHERE IsActive >= 0 AND SoftName Like ? " + sortby;
			}

			OleDbDataAdapter myCommand2 = new OleDbDataAdapter(sql,myConnection);
			// OleDb binds ? placeholders by position, not by name, so the parameter name is never
			// matched against the SQL. The keyword is wrapped for a substring match: "zip" becomes
			// "%zip%". An empty or null keyword gives "%%", which matches every non-null name.
			myCommand2.SelectCommand.Parameters.AddWithValue("@keyword", "%" + keyword + "%");
			DataSet myDataSet = new DataSet();
			// Fill reads all rows into the table "SoftInfos" while the connection is open. The
			// DataSet keeps no connection, so the finally block can close it before the caller
			// uses the result.
			myCommand2.Fill(myDataSet,"SoftInfos");
			
			return myDataSet;
			}
			finally
			{
				myConnection.Close();
			}
		}

		/// <summary>
		/// 获取啊软件详细列表
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetSoftInfos()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Returns every row regardless of IsActive. CommandBehavior.CloseConnection binds the
			// connection to the reader, so closing the returned reader is what releases it.
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM SoftDown_SoftInfo ORDER BY SoftID",myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取回指定数量的热门软件
		/// </summary>
		/// <param name="topNum">数量</param>
		/// <returns></returns>
		public OleDbDataReader GetHotSoftInfos(int topNum)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// topNum is written straight into TOP. Rows are ranked by AllHits, highest first, and
			// inactive records are not filtered out.
			OleDbCommand myCommand = new OleDbCommand("SELECT TOP " + topNum + " * FROM SoftDown_SoftInfo ORDER BY ALLHits DESC" ,myConnection);
			myConnection.Open();
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 取回软件详细信息
		/// </summary>
		/// <param name="softInfoID">软件信息ID</param>
		/// <returns>返回软件详细信息</returns>
		public SoftInfoDetails GetSoftInfoDetails(int softInfoID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// The code below reads by ordinal, so this column order is a contract: moving or
			// inserting a column shifts every index that follows it.
			OleDbCommand myCommand = new OleDbCommand("SELECT SoftID,SoftName,SoftVer,Content,Images,SoftViewImg,SoftFrom,LicenceType,Lang,SoftType,SoftSize,System,Rank,SoftTime,DayHits,DayDate,WeekHits,WeekDate,MonthHits,MonthDate,AllHits,UserName,IsActive,IsCommend,avgGrade,EssayNum,IsTop,RootID,CategoryID,CategoryName,RegURL,AuthorEmail,IsCreate FROM SoftDown_SoftInfo WHERE	SoftID = " + softInfoID,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();
			SoftInfoDetails softInfo = new SoftInfoDetails();

			// When no row matches, the caller gets a new, unfilled SoftInfoDetails rather than
			// null.
			if (dr.HasRows)
			{
				dr.Read();
				// SoftID is taken from the argument, not from column 0; for the matched row the
				// two are equal.
				softInfo.SoftID = softInfoID;
				// Typed getters such as GetString and GetInt32 throw on a NULL column, so every
				// field read here must hold a value in the row.
				softInfo.SoftName = dr.GetString(1);
				softInfo.SoftVer = dr.GetString(2);
				softInfo.Content = dr.GetString(3);
				softInfo.Images = dr.GetString(4);
				softInfo.SoftViewImg = dr.GetString(5);
				softInfo.SoftFrom = dr.GetString(6);
				softInfo.LicenceType = dr.GetString(7);
				softInfo.Lang = dr.GetString(8);
				softInfo.SoftType = dr.GetString(9);
				softInfo.SoftSize = dr.GetInt32(10);
				softInfo.System = dr.GetString(11);
				softInfo.Rank = dr.GetInt32(12);
				softInfo.SoftTime = dr.GetDateTime(13);
				softInfo.DayHits = dr.GetInt32(14);
				softInfo.DayDate = dr.GetDateTime(15);
				softInfo.WeekHits = dr.GetInt32(16);
				softInfo.WeekDate = dr.GetDateTime(17);
				softInfo.MonthHits = dr.GetInt32(18);
				softInfo.MonthDate = dr.GetDateTime(19);
				softInfo.AllHits = dr.GetInt32(20);
				softInfo.UserName = dr.GetString(21);
				// These flags are true only when the stored value's text is exactly "1". Any other
				// value, including NULL, reads as false.
				softInfo.IsActive = (dr.GetValue(22).ToString() == "1");
				softInfo.IsCommend = (dr.GetValue(23).ToString() == "1");
				softInfo.avgGrade = dr.GetInt32(24);
				softInfo.EssayNum = dr.GetInt32(25);
				softInfo.IsTop = (dr.GetValue(26).ToString() == "1");
				softInfo.RootID = dr.GetInt32(27);
				softInfo.CategoryID = dr.GetInt32(28);
				softInfo.CategoryName = dr.GetString(29);
				softInfo.RegURL = dr.GetString(30);
				softInfo.AuthorEmail = dr.GetString(31);
				softInfo.IsCreate = dr.GetInt32(32);
			}
			
			myConnection.Close();

			return softInfo;
		}

		/// <summary>
		/// 添加软件信息
		/// </summary>
		/// <param name="softName">软件名称</param>
		/// <param name="softVer">软件版本</param>
		/// <param name="content">软件介绍</param>
		/// <param name="images">软件截图</param>
		/// <param name="softViewImg">浏览图片</param>
		/// <param name="softFrom">软件来源</param>
		/// <param name="licenceType">授权方式</param>
		/// <param name="lang">支持语言</param>
		/// <param name="softType">软件类型</param>
		/// <param name="softSize">软件大小</param>
		/// <param name="system">运行环境</param>
		/// <param name="rank">软件星级</param>
		/// <param name="softTime">收录时间</param>
		/// <param name="dayHits">日点击数</param>
		/// <param name="dayDate">日期</param>
		/// <param name="weekHits">周点击数</param>
		/// <param name="weekDate">日期</param>
		/// <param name="monthHits">月点击数</param>
		/// <param name="monthDate">日期</param>
		/// <param name="allHits">总下载点击数</param>
		/// <param name="userName">更新用户名</param>
		/// <param name="isActive">通过审核</param>
		/// <param name="isCommend">推荐软件</param>
		/// <param name="avgGrade">平均分</param>
		/// <param name="essayNum">评分数</param>
		/// <param name="isTop">顶置软件</param>
		/// <param name="rootID">所属专题ID</param>
		/// <param name="categoryID">分类ID</param>
		/// <param name="categoryName">分类名称</param>
		/// <param name="regURL">注册URL</param>
		/// <param name="authorEmail">作者email</param>
		/// <param name="isCreate">是否生成浏览页</param>
		/// <returns></returns>
		public int AddSoftInfo(string softName, string softVer, string content, string images, string softViewImg, string softFrom, string licenceType, string lang, string softType, int softSize, string system, int rank, DateTime softTime, int dayHits, DateTime dayDate, int weekHits, DateTime weekDate, int monthHits, DateTime monthDate, int allHits, string userName, bool isActive, bool isCommend, int avgGrade, int essayNum, bool isTop, int rootID, int categoryID , string categoryName, string regURL, string authorEmail, int isCreate)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			// The next ID is one more than the current maximum. On an empty table Max returns
			// NULL, whose text is empty, so the first ID is 1. With IDs 1, 2 and 7 present, the
			// new ID is 8.
			OleDbCommand cmd = new OleDbCommand("SELECT Max(SoftID) + 1 FROM SoftDown_SoftInfo",myConnection);
			string tempID = cmd.ExecuteScalar().ToString();
			int myID = int.Parse(tempID == "" ? "1" : tempID.ToString());

			// Each string is placed in single quotes with embedded quotes doubled, so O'Brien
			// becomes 'O''Brien'. Only licenceType is guarded against null, so the other string
			// arguments must not be null. Dates are written in DateTime's default text form, which
			// follows the current culture, and the three bools are written as 1 or 0.
			string insertCmd = "INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,SoftVer,Content,Images,SoftViewImg,SoftFrom,LicenceType,Lang,SoftType,SoftSize,System,Rank,SoftTime,DayHits,DayDate,WeekHits,WeekDate,MonthHits,MonthDate,AllHits,UserName,IsActive,IsCommend,avgGrade,EssayNum,IsTop,RootID,CategoryID,CategoryName,RegURL,AuthorEmail,IsCreate) VALUES (" + myID + ",'" + softName.Replace("'","''") + "','" + softVer.Replace("'","''") + "','" + content.Replace("'","''") + "','" + images.Replace("'","''") + "','" + softViewImg.Replace("'","''") + "','" + softFrom.Replace("'","''") + "','" + (licenceType + "").Replace("'","''") + "','" + lang.Replace("'","''") + "','" + softType.Replace("'","''") + "'," + softSize + ",'" + system.Replace("'","''") + "'," + rank + ",'" + softTime + "'," + dayHits + ",'" + dayDate + "'," + weekHits + ",'" + weekDate + "'," + monthHits + ",'" + monthDate + "'," + allHits + ",'" + userName.Replace("'","''") + "'," + (isActive ? "1" : "0") + "," + (isCommend ? "1" : "0") + "," + avgGrade + "," + essayNum + "," + (isTop ? "1" : "0") + "," + rootID + "," + categoryID + ",'" + categoryName.Replace("'","''") + "','" + regURL.Replace("'","''") + "','" + authorEmail.Replace("'","''") + "'," + isCreate + ")";
			OleDbCommand myCommand = new OleDbCommand(insertCmd,myConnection);
			myCommand.ExecuteNonQuery();
			myConnection.Close();

			//重置所有软件分类
			SoftCategoryDB softCateDB = new SoftCategoryDB();
			// This runs only after the insert succeeded and the connection was closed, because any
			// exception above leaves the method before reaching it.
			softCateDB.ResetAllSoftCategories();

			// The returned ID is the one computed before the insert, not a value read back from
			// the table.
			return myID;
		}

		/// <summary>
		/// 修改软件信息
		/// </summary>
		/// <param name="softID">软件ID</param>
		/// <param name="softName">软件名称</param>
		/// <param name="softVer">软件版本</param>
		/// <param name="content">软件介绍</param>
		/// <param name="images">软件截图</param>
		/// <param name="softViewImg">浏览图片</param>
		/// <param name="softFrom">软件来源</param>
		/// <param name="licenceType">授权方式</param>
		/// <param name="lang">支持语言</param>
		/// <param name="softType">软件类型</param>
		/// <param name="softSize">软件大小</param>
		/// <param name="system">运行环境</param>
		/// <param name="rank">软件星级</param>
		/// <param name="userName">更新用户名</param>
		/// <param name="isCommend">推荐软件</param>
		/// <param name="isTop">顶置软件</param>
		/// <param name="categoryID">分类ID</param>
		/// <param name="categoryName">分类名称</param>
		/// <param name="regURL">注册URL</param>
		/// <param name="authorEmail">作者email</param>
		/// <returns></returns>
		public int UpdateSoftInfo(int softID, string softName, string softVer, string content, string images, string softViewImg, string softFrom, string licenceType, string lang, string softType, int softSize, string system, int rank, string userName, bool isCommend, bool isTop, int categoryID, string categoryName, string regURL, string authorEmail)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Only the editable columns are set. SoftTime, the hit counters and their dates,
			// IsActive, avgGrade, EssayNum, RootID and IsCreate keep their stored values. Quoting
			// follows the same rules as AddSoftInfo.
			OleDbCommand myCommand = new OleDbCommand("UPDATE SoftDown_SoftInfo SET	SoftName = '" + softName.Replace("'","''") + "',SoftVer = '" + softVer.Replace("'","''") + "',Content = '" + content.Replace("'","''") + "',Images = '" + images.Replace("'","''") + "',SoftViewImg = '" + softViewImg.Replace("'","''") + "',SoftFrom = '" + softFrom.Replace("'","''") + "',LicenceType = '" + (licenceType + "").Replace("'","''") + "',Lang = '" + lang.Replace("'","''") + "',SoftType = '" + softType.Replace("'","''") + "',SoftSize = " + softSize + ",System = '" + system.Replace("'","''") + "',Rank = " + rank + ",UserName = '" + userName.Replace("'","''") + "',IsCommend = " + (isCommend ? "1" : "0") + ",IsTop = " + (isTop ? "1" : "0") + ",CategoryID = " + categoryID + ",CategoryName = '" + categoryName.Replace("'","''") + "',RegURL = '" + regURL.Replace("'","''") + "',AuthorEmail = '" + authorEmail.Replace("'","''") + "' WHERE SoftID = " + softID,myConnection);
			int returnResult = 0;
			myConnection.Open();
			// ExecuteNonQuery returns the number of rows changed, so 0 means no record has this
			// softID. Errors are not caught here and reach the caller.
			returnResult = myCommand.ExecuteNonQuery();
			myConnection.Close();

			//重置所有软件分类
			SoftCategoryDB softCateDB = new SoftCategoryDB();
			// Categories are reset even when no row was updated.
			softCateDB.ResetAllSoftCategories();
			
			return returnResult;
		}

		/// <summary>
		/// 删除指定软件信息
		/// </summary>
		/// <param name="softInfoID">软件信息ID</param>
		/// <returns></returns>
		public int DeleteSoftInfo(int softInfoID)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			// Links are deleted before the software row. The two statements run without a
			// transaction, so if the second one fails the links stay deleted.
			OleDbCommand myCmd1 = new OleDbCommand("DELETE FROM SoftDown_SoftLink WHERE SoftID = " + softInfoID,myConnection);
			OleDbCommand myCmd2 = new OleDbCommand("DELETE FROM SoftDown_SoftInfo WHERE SoftID = " + softInfoID,myConnection);
			int myResult = 0;
			try 
			{
				myConnection.Open();
				myCmd1.ExecuteNonQuery();
				// The result is the number of software rows removed, or 0 if the ID is unknown.
				// Any exception from either statement turns it into -1.
				myResult = myCmd2.ExecuteNonQuery();
			}
			catch
			{
				myResult = -1;
			}
			finally
			{
				myConnection.Close();
			}

			return myResult;
		}

		/// <summary>
		/// 取回指定分类中排序后的前若干条软件
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetTopList(string cIDs, int topNum,string sort, string orderBy)
		{
			string strSQL = "SELECT TOP " + topNum + " * FROM SoftDown_SoftInfo ";

			// A list that is exactly "0", ignoring surrounding spaces, means no category filter.
			// cIDs must not be null, because Trim is called on it.
			if (cIDs.Trim()=="0")
				strSQL +="";
			else
			{
				// Any other list must be integers separated by commas, with optional spaces, such
				// as "3, 7,-1". Text like "3;4" is rejected before it reaches the SQL.
				if (!Regex.IsMatch(cIDs, @"^\s*-?\d+(\s*,\s*-?\d+)*\s*$"))
					throw new ArgumentException("Invalid category ID list.", "cIDs");
				strSQL+=" where CategoryID in (" + cIDs + ") ";
			}

			// sort and orderBy are checked as one clause. For example, "AllHits" and "DESC" become
			// "AllHits DESC", which IsSortClause accepts.
			if (!IsSortClause(sort + " " + orderBy))
				throw new ArgumentException("Invalid sort clause.", "sort");

			strSQL+=" order by "+sort+" "+orderBy;

			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand(strSQL,myConnection);
			myConnection.Open();
			// The caller owns the reader, and closing it also closes the connection.
			OleDbDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// 判断排序子句是否只由列名、逗号及 ASC/DESC 组成
		/// </summary>
		private static bool IsSortClause(string clause)
		{
			// The pattern allows an optional ORDER BY, then one or more comma-separated names made
			// of word characters, dots and square brackets, each optionally followed by ASC or
			// DESC, ignoring case. The whole list is optional, so an empty or all-space string
			// matches. Quotes, semicolons, parentheses and operators make the match fail.
			return Regex.IsMatch(clause, @"^\s*(ORDER\s+BY\s+)?([\w\.\[\]]+(\s+(ASC|DESC))?(\s*,\s*[\w\.\[\]]+(\s+(ASC|DESC))?)*)?\s*$", RegexOptions.IgnoreCase);
		}
	}
}
