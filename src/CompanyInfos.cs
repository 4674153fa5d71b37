/*
 * Reads and writes the CompanyInfo table, whose rows carry a title, body text, a CompanyInfoCatID
 * pointing into CompanyInfoCat, a sort order and a status. CompanyInfoDB opens a new connection
 * per call: reader-returning list methods leave the connection for the reader to close, DataTable
 * methods fill a DataSet and close at once, and detail and write methods close before returning.
 * Title and content are bound as positional parameters, while IDs, sort and status are
 * concatenated into the SQL. Adding assigns the next ID as the maximum plus one and returns it, or
 * -1 on failure.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra{
	/// <summary>
	/// One CompanyInfo row as read by GetCompanyInfoDetails; fields keep their defaults when no row
	/// matches.
	/// </summary>
	public class CompanyInfoDetails
	{
		public int CompanyInfoID;
		public string InfoTitle;
		public string InfoContent;
		public int CompanyInfoCatID;
		public int Sort;
		public int Status;
		public CompanyInfoDetails(){
		}
	}

	public class CompanyInfoDB
	{
		//获取公司信息列表记录表
		public OleDbDataReader GetCompanyInfos(){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT * FROM CompanyInfo ORDER BY CompanyInfoID asc";
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			// The caller must close the returned reader; CloseConnection then closes the
			// connection too.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}
		
		//按分类获取公司信息列表记录表
		public OleDbDataReader GetCompanyInfos(int catID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Filters to one category ordered by ID; an unknown catID yields a reader with no
			// rows.
			string sql = "SELECT * FROM CompanyInfo where CompanyInfoCatID =" + catID + " ORDER BY CompanyInfoID asc";
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}
		//datatable
		public DataTable GetCompanyInfosTable(int catID) {
			string sql="";
			sql = "SELECT * FROM CompanyInfo where CompanyInfoCatID = " + catID + " ORDER BY CompanyInfoID asc";
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
		    OleDbDataAdapter  mycommand  =new OleDbDataAdapter(sql,Conn);
		    DataSet myDataSet = new DataSet();
			// Exceptions from Open or Fill are swallowed; if Fill never ran, no "CompanyInfo"
			// table exists and the indexer below returns null, whereas a query with no rows gives
			// an empty table.
			try { 
		     Conn.Open();
		     mycommand.Fill(myDataSet,"CompanyInfo");
			 }catch{}
			 finally{Conn.Close(); }
		    return myDataSet.Tables["CompanyInfo"];
		}
		
		//包含分类的公司信息记录表
		public DataTable GetCompanyInfosTable() {
			string sql="";
			// The join keeps only infos whose CompanyInfoCatID exists in CompanyInfoCat, and
			// SELECT * brings the columns of both tables.
			sql = "SELECT * FROM CompanyInfo,CompanyInfoCat where CompanyInfo.CompanyInfoCatID = CompanyInfoCat.CompanyInfoCatID ORDER BY CompanyInfoID asc";
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
		    OleDbDataAdapter  mycommand  =new OleDbDataAdapter(sql,Conn);
		    DataSet myDataSet = new DataSet();
			try { 
		     Conn.Open();
		     mycommand.Fill(myDataSet,"CompanyInfo");
			 }catch{}
			 finally{Conn.Close(); }
		     return myDataSet.Tables["CompanyInfo"];
		}

		//获取单个公司信息记录明细
		public CompanyInfoDetails GetCompanyInfoDetails(int companyInfoID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT CompanyInfoID,InfoTitle,InfoContent,CompanyInfoCatID,Sort,Status";
				sql+= " FROM CompanyInfo";
				sql+= " WHERE	CompanyInfoID = "+ companyInfoID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			OleDbDataReader dr = cmd.ExecuteReader();

			CompanyInfoDetails companyInfoDetails = new CompanyInfoDetails();
			if (dr.HasRows)
			{
				dr.Read();
				companyInfoDetails.CompanyInfoID = companyInfoID;
				// Ordinals follow the SELECT list; a NULL in any of these columns makes the typed
				// getter throw.
				companyInfoDetails.InfoTitle = dr.GetString(1);
				companyInfoDetails.InfoContent = dr.GetString(2);
				companyInfoDetails.CompanyInfoCatID = dr.GetInt32(3);
				companyInfoDetails.Sort = dr.GetInt32(4);
				companyInfoDetails.Status = dr.GetInt32(5);
			}
			conn.Close();
			return companyInfoDetails;
		}
	
		//增加新公司信息
		public int AddCompanyInfo(string infoTitle, string infoContent, int companyInfoCatID, int sort, int status){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();

					// Next ID is the current maximum plus one, e.g. 10 when the highest is 9; an
					// empty table gives DBNull, whose string is empty, so the first ID is 1.
					string sql = "SELECT Max(CompanyInfoID) + 1 FROM CompanyInfo";
					OleDbCommand cmd = new OleDbCommand(sql,conn);

					string sReturn = cmd.ExecuteScalar().ToString();
					int iReturn = int.Parse(sReturn=="" ? "1":sReturn.ToString());
			sql = "";
				sql+= "INSERT INTO CompanyInfo (CompanyInfoID,InfoTitle,InfoContent,CompanyInfoCatID,Sort,Status)";
				sql+= " VALUES (";
				sql+= iReturn+",";
				sql+= "?,";
				sql+= "?,";
				sql+= companyInfoCatID+",";
				sql+= sort+",";
				sql+= status;
				sql+= " )";
			cmd = new OleDbCommand(sql,conn);
			// InfoTitle must be added before InfoContent to match the two ? markers in order.
			cmd.Parameters.AddWithValue("@InfoTitle", infoTitle);
			cmd.Parameters.AddWithValue("@InfoContent", infoContent);

			try{
				cmd.ExecuteNonQuery();
				}
			catch{
				 iReturn = -1; 
				 }
			finally{
				conn.Close();
				}

			// Returns the new ID on success, so callers can use it without querying again.
			return iReturn;
		}

		//更新公司信息
		public int UpdateCompanyInfo(int companyInfoID, string infoTitle, string infoContent, int companyInfoCatID, int sort, int status){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "UPDATE CompanyInfo SET";
				sql+= "	InfoTitle = ?";
				sql+= ",InfoContent = ?";
				sql+= ",CompanyInfoCatID = " + companyInfoCatID;
				sql+= ",Sort = " + sort;
				sql+= ",Status = " + status;
				sql+= " WHERE CompanyInfoID = " + companyInfoID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			// These two parameters fill the two ? markers in SET order; the other values are
			// already literal text.
			cmd.Parameters.AddWithValue("@InfoTitle", infoTitle);
			cmd.Parameters.AddWithValue("@InfoContent", infoContent);

			int iReturn = 0;
			try
			{
				conn.Open();
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			conn.Close();
			return iReturn;
		}

		//删除公司信息
		public int DeleteCompanyInfo(int companyInfoID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());

			string sql;
			sql = "DELETE FROM CompanyInfo WHERE CompanyInfoID = " + companyInfoID ;
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			int iReturn = 0;
			try
			{
				conn.Open();
				// Returns rows removed: 0 when the ID is absent, -1 on exception.
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			finally{
				conn.Close();
			}
			return iReturn;
		}

	}

}
