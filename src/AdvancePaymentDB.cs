/*
 * Reads and writes advance-payment records in the AdvancePayment table, each tied to a member by
 * MemberID. Each method opens its own OLE DB connection. Reader methods hand the connection to the
 * returned reader, the Table methods fill a DataSet and close the connection, and the lookup
 * copies one row into AdvancePaymentDetails. Inserts pick the next AdvancePaymentID as the current
 * maximum plus one. The join queries list payments together with their Member row, newest AddTime
 * first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;

namespace quatetra
{
	/// <summary>
	/// 预付款记录数据控件
	/// </summary>
	public class AdvancePaymentDB
	{
		/// <summary>
		/// 获取预付款记录项列表
		/// </summary>
		/// <returns>OleDbDataReader</returns>
		public OleDbDataReader GetAdvancePayments()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AdvancePayment ORDER BY AdvancePaymentID", Conn);
			Conn.Open();
			
			// Closing the returned reader closes the connection opened here.
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}


		/// <summary>
		/// 获取预付款详细信息
		/// </summary>
		/// <param name="advancePaymentID">AdvancePaymentID</param>
		/// <returns>AdvancePaymentDetails</returns>
		public AdvancePaymentDetails GetAdvancePaymentDetails(int advancePaymentID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("SELECT AdvancePaymentID,MemberID,AdvancePayment,Remark,WorkPeople,AddTime FROM AdvancePayment WHERE\tAdvancePaymentID = " + advancePaymentID, Conn);
			Conn.Open();
			OleDbDataReader Reader = Cmd.ExecuteReader();
			
			AdvancePaymentDetails AM = new AdvancePaymentDetails();
			// With no match the defaults remain: MemberID 0, amount 0, strings null, AddTime
			// DateTime.MinValue.
			if (Reader.HasRows)
			{
				Reader.Read();
				AM.AdvancePaymentID = advancePaymentID;
				AM.MemberID = Reader.GetInt32(1);
				AM.AdvancePayment = Reader.GetDecimal(2);
				AM.Remark = Reader.GetString(3);
				AM.WorkPeople = Reader.GetString(4);
				AM.AddTime = Reader.GetDateTime(5);
			}
			Conn.Close();
			
			return AM;
		}

		/// <summary>
		/// 增加预付款记录项
		/// </summary>
		/// <param name="memberID">MemberID</param>
		/// <param name="advancePayment">AdvancePayment</param>
		/// <param name="remark">Remark</param>
		/// <param name="workPeople">WorkPeople</param>
		/// <param name="addTime">AddTime</param>
		/// <returns>AdvancePaymentID</returns>
		public int AddAdvancePayment(int memberID, decimal advancePayment, string remark, string workPeople, DateTime addTime)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			Conn.Open();
			// The next ID is Max + 1, for example 11 after a highest ID of 10. On an empty table
			// Max is NULL, its text is empty, and the first record gets ID 1.
			OleDbCommand Cmd = new OleDbCommand("SELECT Max(AdvancePaymentID) + 1 FROM AdvancePayment", Conn);

			string ID = Cmd.ExecuteScalar().ToString();
			int newID = int.Parse(ID == "" ? "1" : ID.ToString());

			// The amount and addTime are turned into text with the server's current culture, and
			// addTime is quoted as a date literal. The two ? placeholders bind by position to
			// Remark and then WorkPeople, matching the Add calls below.
			Cmd = new OleDbCommand("INSERT INTO AdvancePayment (AdvancePaymentID,MemberID,AdvancePayment,Remark,WorkPeople,AddTime) VALUES (" + newID + "," + memberID + "," + advancePayment + ",?,?,'"+ addTime +"')", Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Remark", remark));
			Cmd.Parameters.Add(new OleDbParameter("@WorkPeople", workPeople));
			try
			{
				Cmd.ExecuteNonQuery();
			}
			catch
			{
				// -1 tells the caller that the insert failed.
				newID = -1;
			}
			finally{ Conn.Close(); }
			
			return newID;
		}

		/// <summary>
		/// 更新预付款记录项
		/// </summary>
		/// <param name="advancePaymentID">AdvancePaymentID</param>
		/// <param name="memberID">MemberID</param>
		/// <param name="advancePayment">AdvancePayment</param>
		/// <param name="remark">Remark</param>
		/// <param name="workPeople">WorkPeople</param>
		/// <param name="addTime">AddTime</param>
		/// <returns>rowsAffected</returns>
		public int UpdateAdvancePayment(int advancePaymentID, int memberID, decimal advancePayment, string remark, string workPeople, DateTime addTime)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Every column except the ID is rewritten. Remark and WorkPeople bind to the ?
			// placeholders in Add order, as in AddAdvancePayment.
			OleDbCommand Cmd = new OleDbCommand("UPDATE AdvancePayment SET\tMemberID = " + memberID + ",AdvancePayment = " + advancePayment + ",Remark = ?,WorkPeople = ?,AddTime = '"+ addTime +"' WHERE AdvancePaymentID = " + advancePaymentID, Conn);
			Cmd.Parameters.Add(new OleDbParameter("@Remark", remark));
			Cmd.Parameters.Add(new OleDbParameter("@WorkPeople", workPeople));
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// 0 when no record had that ID, -1 on error.
			return rowsAffected;
		}

		/// <summary>
		/// 删除预付款记录项
		/// </summary>
		/// <param name="advancePaymentID">AdvancePaymentID</param>
		/// <returns>rowsAffected</returns>
		public int DeleteAdvancePayment(int advancePaymentID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand Cmd = new OleDbCommand("DELETE FROM AdvancePayment WHERE AdvancePaymentID = " + advancePaymentID, Conn);
			
			int rowsAffected = 0;

			try
			{
				Conn.Open(); 
				rowsAffected = Cmd.ExecuteNonQuery();
			}
			catch{ rowsAffected = -1; }
			finally{ Conn.Close(); }
			
			// Rows deleted: 0 if none matched, -1 on error.
			return rowsAffected;
		}

		/// <summary>
		/// 取得所有会员的预付款记录
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetPayments()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// The inner join keeps only payments whose MemberID has a Member row, and SELECT *
			// returns the columns of both tables.
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID ORDER BY AdvancePayment.AddTime DESC", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);

		}


		/// <summary>
		/// 取得所有会员的预付款记录
		/// </summary>
		/// <returns></returns>
		public DataTable GetPaymentsTable()
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Adds only Member.Name to the payment columns, unlike the SELECT * in the reader
			// version.
			OleDbDataAdapter Adapter = new OleDbDataAdapter("SELECT AdvancePayment.*,Member.Name FROM AdvancePayment ,Member WHERE AdvancePayment.MemberID = Member.MemberID ORDER BY AdvancePayment.AddTime DESC", Conn);
			DataSet ds = new DataSet();
			try
			{
				Conn.Open();
				Adapter.Fill(ds,"Orders");
			}
			catch{}
			finally{ Conn.Close(); }

			// Exceptions from Open or Fill are swallowed. If Fill never created "Orders", this
			// indexer returns null, so a failed query reaches the caller as null.
			return ds.Tables["Orders"];
		}

		/// <summary>
		/// 取得会员的预付款记录
		/// </summary>
		/// <returns></returns>
		public OleDbDataReader GetPayments(int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// memberID narrows the same join to one member, so 7 lists only member 7's payments,
			// newest first.
			OleDbCommand Cmd = new OleDbCommand("SELECT * FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID AND Member.MemberID = " + memberID + " ORDER BY AdvancePayment.AddTime DESC", Conn);
			Conn.Open();
			
			return Cmd.ExecuteReader(CommandBehavior.CloseConnection);

		}


		/// <summary>
		/// 取得会员的预付款记录
		/// </summary>
		/// <returns></returns>
		public DataTable GetPaymentsTable(int memberID)
		{
			OleDbConnection Conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter Adapter = new OleDbDataAdapter("SELECT AdvancePayment.*,Member.Name FROM AdvancePayment,Member WHERE AdvancePayment.MemberID = Member.MemberID AND Member.MemberID = " + memberID + " ORDER BY AdvancePayment.AddTime DESC", Conn);
			DataSet ds = new DataSet();
			try
			{
				Conn.Open();
				Adapter.Fill(ds,"Orders");
			}
			catch{}
			finally{ Conn.Close(); }

			// Null when the query failed, as in the parameterless GetPaymentsTable.
			return ds.Tables["Orders"];
		}
	}
}
