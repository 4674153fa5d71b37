/*
 * Stores and retrieves company-information categories, each with a name, sort order and status, in
 * the CompanyInfoCat table over OLE DB. CompanyInfoCatDB opens its own connection per call; the
 * list method returns an open reader that releases the connection when the caller closes it, while
 * detail, add, update and delete close it themselves. Category names are passed as positional ?
 * parameters, while numeric values are concatenated into the SQL text. New IDs are computed here
 * as the current maximum plus one, and the add method returns that ID or -1 on failure.
 */
using System.Data;
using System.Data.OleDb;

namespace quatetra{
	/// <summary>
	/// Holds one CompanyInfoCat row; defaults of 0 and null remain when GetCompanyInfoCatDetails
	/// finds no match.
	/// </summary>
	public class CompanyInfoCatDetails
	{
		public int CompanyInfoCatID;
		public string CategoryName;
		public int Sort;
		public int Status;
		public CompanyInfoCatDetails(){
		}
	}

	public class CompanyInfoCatDB
	{
		//获取公司信息分类列表记录表
		public OleDbDataReader GetCompanyInfoCats(){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT * FROM CompanyInfoCat ORDER BY CompanyInfoCatID";
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			// The caller owns the returned reader and must close it to release the connection.
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//获取单个公司信息分类记录明细
		public CompanyInfoCatDetails GetCompanyInfoCatDetails(int companyInfoCatID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "SELECT CompanyInfoCatID,CategoryName,Sort,Status";
				sql+= " FROM CompanyInfoCat";
				sql+= " WHERE	CompanyInfoCatID = "+ companyInfoCatID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);

			conn.Open();
			OleDbDataReader dr = cmd.ExecuteReader();

			CompanyInfoCatDetails companyInfoCatDetails = new CompanyInfoCatDetails();
			if (dr.HasRows)
			{
				dr.Read();
				companyInfoCatDetails.CompanyInfoCatID = companyInfoCatID;
				// GetString throws on a NULL CategoryName, as GetInt32 does for Sort or Status.
				companyInfoCatDetails.CategoryName = dr.GetString(1);
				companyInfoCatDetails.Sort = dr.GetInt32(2);
				companyInfoCatDetails.Status = dr.GetInt32(3);
			}
			conn.Close();
			return companyInfoCatDetails;
		}
	
		//增加新公司信息分类
		public int AddCompanyInfoCat(string categoryName, int sort, int status){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();

					// Max over an empty table is NULL, which arrives as DBNull whose ToString is
					// empty, handled next by starting at 1; existing IDs 1, 2 and 5 give 6.
					string sql = "SELECT Max(CompanyInfoCatID) + 1 FROM CompanyInfoCat";
					OleDbCommand cmd = new OleDbCommand(sql,conn);

					string sReturn = cmd.ExecuteScalar().ToString();
					int iReturn = int.Parse(sReturn=="" ? "1":sReturn.ToString());
			sql = "";
				sql+= "INSERT INTO CompanyInfoCat (CompanyInfoCatID,CategoryName,Sort,Status)";
				sql+= " VALUES (";
				sql+= iReturn+",";
				// OLE DB binds parameters by position, not by name, so AddWithValue calls must
				// follow the order of the ? markers.
				sql+= "?,";
				sql+= sort+",";
				sql+= status;
				sql+= " )";
			cmd = new OleDbCommand(sql,conn);
			cmd.Parameters.AddWithValue("@CategoryName", categoryName);

			try{
				cmd.ExecuteNonQuery();
				}
			catch{
				 // The computed ID is replaced by -1 when the insert throws, so callers tell
				 // success from failure by the sign.
				 iReturn = -1; 
				 }
			finally{
				conn.Close();
				}

			return iReturn;
		}


		//更新公司信息分类
		public int UpdateCompanyInfoCat(int companyInfoCatID, string categoryName, int sort, int status){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			string sql = "";
				sql+= "UPDATE CompanyInfoCat SET";
				sql+= "	CategoryName = ?";
				sql+= ",Sort = " + sort;
				sql+= ",Status = " + status;
				sql+= " WHERE CompanyInfoCatID = " + companyInfoCatID;
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			cmd.Parameters.AddWithValue("@CategoryName", categoryName);

			int iReturn = 0;
			try
			{
				conn.Open();
				// Returns rows updated: 0 when the ID does not exist, -1 if the statement throws.
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			conn.Close();
			return iReturn;
		}

		//删除公司信息分类
		public int DeleteCompanyInfoCat(int companyInfoCatID){
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());

			string sql;
			sql = "DELETE FROM CompanyInfoCat WHERE CompanyInfoCatID = " + companyInfoCatID ;
			OleDbCommand cmd = new OleDbCommand(sql,conn);
			int iReturn = 0;
			try
			{
				conn.Open();
				iReturn = cmd.ExecuteNonQuery();
			}
			catch{
				iReturn = -1;
			}
			finally{
				// The close sits in finally, so it runs even when Open throws.
				conn.Close();
			}
			return iReturn;
		}

	}

}
