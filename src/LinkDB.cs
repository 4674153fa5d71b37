/*
 * Stores links in the Link table (name, URL, remark, logo, add time, sort order, and home and
 * approved flags) and supports listing, editing, approval and reordering. Inserts number rows from
 * Max(LinkID)+1, and a new link's Sort starts equal to its ID. The filtered lists and GetSort pick
 * boolean literals from the DbType app setting: 1/0 for SqlServer, true/false otherwise.
 * ChangeSort reads a link's Sort, finds the neighbouring row in the requested direction, and swaps
 * the two Sort values through UpdateLinkSort.
 */
using System;
using System.Data.OleDb;
using System.Configuration;

using quatetra;
namespace quatetra
{
	/// <summary>
	/// 友情链接信息
	/// </summary>
	public class LinkDetails
	{
		//定义变量
		public int LinkID;
		public string Name;
		public string Url;
		public string Remark;
		public string Logo;
		public DateTime AddTime;
		public int Sort;
		public bool Home;
		public bool Passed;
	}
}


namespace quatetra
{
	/// <summary>
	/// LinkDB 友情链接数据存取类
	/// </summary>
	public class LinkDB
	{
		/// <summary>
		/// 获取所有友情链接
		/// </summary>
		/// <returns>友情链接列表的只向读取器</returns>
		public OleDbDataReader GetLinks()
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT * FROM Link ORDER BY LinkID",conn );

			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
	
		}




		/// <summary>
		/// 获取友情链接详细信息
		/// </summary>
		/// <param name="linkID">友情链接编号</param>
		/// <returns>友情链接详情</returns>
		public LinkDetails GetLinkDetails(int linkID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("SELECT LinkID,[Name],Url,Remark,Logo,AddTime,Sort,Home,Passed FROM Link WHERE\tLinkID = " + linkID,conn);
			conn.Open();
			OleDbDataReader reader	= cmd.ExecuteReader();
			LinkDetails linkDetails	= new LinkDetails();
			// When no row matches, fields keep their defaults: LinkID 0, strings null, Sort 0 and
			// both flags false.
			if(reader.HasRows)
			{
				reader.Read(); //读取数据记录
				linkDetails.LinkID	= linkID;
				linkDetails.Name = reader.GetString(1);
				linkDetails.Url = reader.GetString(2);
				linkDetails.Remark = reader.GetString(3);
				linkDetails.Logo = reader.GetString(4);
				linkDetails.AddTime = reader.GetDateTime(5);
				linkDetails.Sort = reader.GetInt32(6);
				// Home and Passed become true only when the column value's text is "1"; any other
				// text yields false.
				linkDetails.Home = (reader.GetValue(7).ToString()=="1" ? true : false);
				linkDetails.Passed = (reader.GetValue(8).ToString()=="1" ? true : false);
			}
			conn.Close();

			return linkDetails;
		}




		/// <summary>
		/// 添加友情链接
		/// </summary>
		/// <param name="name">友情链接名称</param>
		/// <param name="url">链接地址</param>
		/// <param name="remark">连接描述</param>
		/// <param name="logo">LOGO图片</param>
		/// <param name="addTime">添加时间</param>
		/// <param name="home">首页设置</param>
		/// <param name="passed">已审核的</param>
		public int AddLink(string name,string url,string remark,string logo,DateTime addTime, bool home, bool passed)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			OleDbCommand cmd		= new OleDbCommand("SELECT Max(LinkID) + 1 FROM Link",conn);
			string strTemp = cmd.ExecuteScalar().ToString();
			int linkID = int.Parse((strTemp == "" ? "1" : strTemp.ToString()));
			// Sort starts equal to the new ID: with a highest LinkID of 7, the link gets LinkID 8
			// and Sort 8. An empty table gives 1 for both.
			int sort = linkID;
			// Text fields have their quotes doubled, and addTime goes in as its culture-dependent
			// text. Home and Passed are written as 1/0 here whatever DbType says.
			cmd = new OleDbCommand("INSERT INTO Link (LinkID,[Name],Url,Remark,Logo,AddTime,Sort,Home,Passed) "
				+ "VALUES (" + linkID + ",'"
				+ name.Replace("'","''") + "','"
				+ url.Replace("'","''") + "','"
				+ remark.Replace("'","''") + "','"
				+ logo.Replace("'","''") + "','"
				+ addTime + "',"
				+ sort + ","
				+ (home ? "1" : "0") + ","
				+ (passed ? "1" : "0") + ")",conn);
			// Only the insert is guarded; success returns the new ID and an insert error returns
			// -1.
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				//说明重复了
				linkID = -1;
			}
			finally
			{
				conn.Close();
			}
			return linkID;
		}

		
		/// <summary>
		/// 更新友情链接
		/// </summary>
		/// <param name="linkID">友情链接编号</param>
		/// <param name="name">友情链接名称</param>
		/// <param name="url">链接地址</param>
		/// <param name="remark">连接描述</param>
		/// <param name="logo">LOGO图片</param>
		/// <param name="addTime">添加时间</param>
		/// <param name="sort">排序</param>
		/// <param name="home">首页设置</param>
		/// <param name="passed">已审核的</param>
		/// <returns>影响行数</returns>
		public int UpdateLink(int linkID,string name,string url,string remark,string logo,DateTime addTime,int sort, bool home, bool passed)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			// Overwrites every column except LinkID; sort and both flags are stored exactly as
			// given.
			OleDbCommand cmd		= new OleDbCommand("UPDATE Link SET" 
				+ "	[Name] = '" + name.Replace("'","''") + "'"
				+ ",Url = '" + url.Replace("'","''") + "'" 
				+ ",Remark = '" + remark.Replace("'","''") + "'" 
				+ ",Logo = '" + logo.Replace("'","''") + "'" 
				+ ",AddTime = '" + addTime  + "'"
				+ ",Sort = " + sort + ""
				+ ",Home = " + (home ? "1" : "0") + ""
				+ ",Passed = " + (passed ? "1" : "0") + ""
				+ " WHERE LinkID = " 
				+ linkID,conn);
			int result = 0;
			try
			{
				conn.Open();
				result = cmd.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}


		
		/// <summary>
		/// 删除友情链接
		/// </summary>
		/// <param name="linkID">友情链接编号</param>
		/// <returns>影响行数</returns>
		public int DeleteLink(int linkID)
		{
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("DELETE FROM Link WHERE LinkID = " + linkID,conn);
			int result				= 0;
			try
			{
				conn.Open();
				result = cmd.ExecuteNonQuery();
			}
			catch
			{
				result = -1;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}

		/// <summary>
		/// 获取指定类型的友情链接。审核过的、未审核的
		/// </summary>
		/// <returns>友情链接列表的只向读取器</returns>
		/// <param name="type">类型：pass审核过的，unpass未审核的</param>
		public OleDbDataReader GetLinks(string type)
		{
			string typeValue;

			// Any type other than "pass", including null or "unpass", selects unapproved links.
			if (type == "pass")
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "1" : "true";
			}
			else
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "0" : "false";
			}

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Results come in ascending Sort order, the order ChangeSort rearranges.
			OleDbCommand cmd = new OleDbCommand("SELECT * FROM Link WHERE Passed=" + typeValue + " ORDER BY Sort asc", conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 获取指定设置和类型的友情链接。审核过的、未审核的
		/// </summary>
		/// <returns>友情链接列表的只向读取器</returns>
		/// <param name="type">类型：pass审核过的，unpass未审核的</param>
		/// <param name="home">设置：1固定首页显示的</param>
		public OleDbDataReader GetLinks(string type,int home)
		{
			string typeValue;
			string homeValue;

			if (type == "pass")
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "1" : "true";
			}
			else
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "0" : "false";
			}

			// Only home == 1 selects home-page links; any other value selects links that are not
			// on the home page.
			if (home == 1)
			{
				homeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "1" : "true";
			}
			else
			{
				homeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "0" : "false";
			}

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT * FROM Link WHERE Passed="
				+ typeValue + " AND Home="
				+ homeValue + " ORDER BY Sort asc", conn);
			conn.Open();
			return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// 获取友情链接记录的排序值。
		/// </summary>
		/// <param name="type">类型：pass审核过的，unpass未审核的</param>
		/// <param name="sort">排序方式。ASC|DESC</param>
		/// <returns>友情链接记录的排序值</returns>
		public int GetSort(string type, string sort)
		{
			string typeValue;

			if (type == "pass")
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "1" : "true";
			}
			else
			{
				typeValue = (ConfigurationSettings.AppSettings["DbType"] == "SqlServer") ? "0" : "false";
			}

			// Only the keywords DESC or ASC reach the SQL: sort equal to "desc" in any case gives
			// DESC, and anything else gives ASC. DESC returns the largest Sort among links of that
			// status; ASC returns the smallest.
			string strOleDb = "SELECT TOP 1 Sort FROM Link where Passed=" + typeValue + " ORDER BY Sort " 
				+ (string.Equals(sort, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC");
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand(strOleDb ,conn );
			int result				= 0;
			try
			{
				conn.Open();
				object obj = cmd.ExecuteScalar();
				// With no matching rows, ExecuteScalar returns null and obj.ToString() throws; the
				// catch turns that, and any other error, into 0.
				result	= int.Parse(obj.ToString());
			}
			catch
			{
				result = 0;
			}
			finally
			{
				conn.Close();
			}
			return result;
		}
		/// <summary>
		///改变友情链接的排序
		/// </summary>
		/// <param name="linkID">友情链接编号</param>
		/// <param name="type">排序类型 U向上 D向下</param>
		public void ChangeSort(int linkID, string type)
		{
			int traget		= 0;
			int targetSort	= 0;
			int linkSort	= 0;
			OleDbConnection conn= new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();
			// If linkID does not exist, linkSort stays 0.
			OleDbCommand cmd	= new OleDbCommand("SELECT Sort FROM Link WHERE LinkID=" + linkID  ,conn);
			OleDbDataReader reader		= cmd.ExecuteReader();
			while(reader.Read()) linkSort = reader.GetInt32(0);
			reader.Close();
			//更新现有链接的排序值
			OleDbCommand cmdSort		= new OleDbCommand();
			// type must be "U" or "D"; only those cases give cmdSort a connection and command
			// text.
			switch(type)
			{
				case "U":
					cmdSort.Connection	= conn;	
					// Sorted toward the link, the first row is the link itself (or a row with the
					// same Sort) and the second is the nearest neighbour. For example, with Sort
					// values 3, 5 and 8, the link at 5 and "U", the rows are 5 then 3.
					cmdSort.CommandText	= "SELECT TOP 2 LinkID,Sort FROM Link WHERE Sort <= "   + linkSort + " ORDER BY Sort DESC";
					break;
				case "D":
					cmdSort.Connection	= conn;
					cmdSort.CommandText	= "SELECT TOP 2 LinkID,Sort FROM Link WHERE Sort >= "   + linkSort + " ORDER BY Sort";
					break;
			}
			OleDbDataReader sortReader		= cmdSort.ExecuteReader();
			// The first Read skips the link's own row; the second Read lands on the neighbour, if
			// there is one.
			sortReader.Read();
			if(sortReader.Read())
			{
				traget				= sortReader.GetInt32(0);
				targetSort			= sortReader.GetInt32(1);
			}
			sortReader.Close();
			// A target of 0 means no neighbour was found, so nothing changes. Continuing the
			// example, the link gets Sort 3 and the neighbour gets 5. Neighbours are chosen among
			// all links, whatever their Passed and Home values.
			if(traget != 0)
			{
				// The two updates run as separate commands, each on its own new connection rather
				// than on conn.
				UpdateLinkSort(linkID,targetSort);
				UpdateLinkSort(traget,linkSort);
			}
			conn.Close();
		}
		/// <summary>
		///修改友情链接的排序
		/// </summary>
		/// <param name="linkID">友情链接编号</param>
		/// <param name="sort">排序值</param>
		private void UpdateLinkSort(int linkID,int sort)
		{
			// Sets one link's Sort value; nothing is caught, so errors propagate to ChangeSort's
			// caller.
			OleDbConnection conn	= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd		= new OleDbCommand("UPDATE Link SET Sort = " + sort + " WHERE LinkID=" + linkID ,conn );
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		public void ChangeInNavStatus(int linkID, int newStatus)
		{
			OleDbConnection conn; //链接对象
			OleDbCommand comm; //命令字符串对象
			conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// newStatus is written into Passed as an integer literal, without the DbType
			// translation the readers apply. Errors propagate.
			comm = new OleDbCommand("UPDATE Link SET Passed =" + newStatus + " WHERE LinkID = " + linkID, conn);
			conn.Open();
			comm.ExecuteNonQuery();
			conn.Close();
		}

		public void ChangeInNavHome(int linkID, int newStatus)
		{
			OleDbConnection conn; //链接对象
			OleDbCommand comm; //命令字符串对象
			conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Same as ChangeInNavStatus, but for the Home flag.
			comm = new OleDbCommand("UPDATE Link SET Home =" + newStatus + " WHERE LinkID = " + linkID, conn);
			conn.Open();
			comm.ExecuteNonQuery();
			conn.Close();
		}
	}
}
