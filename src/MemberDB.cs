/*
 * Handles database access for the Member table over OLE DB, and looks up a member's latest order
 * address through OrderDB. Every database method opens its own connection from
 * ConnectionString.GetConnectionString, runs one or two statements and closes it when done;
 * GetMember instead returns an open reader. The class has no fields, so no state is shared between
 * calls. Older methods build SQL by concatenation with single quotes doubled, while newer ones
 * bind positional ? parameters in placeholder order. Status decides visibility: login, name lookup
 * and duplicate checks need Status > 0, while lists exclude -1.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace quatetra
{
	/// <summary>
	/// Has no fields, so any instance behaves the same and callers can create one per use.
	/// </summary>
	public class MemberDB
	{
		public MemberDB() { }

		/// <summary>
		/// Fills the buyer and receiver fields from the member's most recent order, so an order
		/// form can be prefilled.
		/// </summary>
		public MemberLastAddress GetMemberLastAddress(int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// The largest OrderID counts as the latest order; the query does not filter on order
			// status.
			OleDbCommand cmd = new OleDbCommand("SELECT TOP 1 OrderID FROM Orders WHERE MemberID = " + memberID + " Order By OrderID DESC", conn);
			conn.Open();
			Object obj = cmd.ExecuteScalar();
			conn.Close();

			MemberLastAddress memberAddress = new MemberLastAddress();
			// With no orders, every field is set to an empty string rather than left null, so
			// callers can bind it directly.
			if (obj == null)
			{
				memberAddress.BuyerName = ""; ;
				memberAddress.BuyerPhone = "";
				memberAddress.BuyerEmail = "";
				memberAddress.BuyerAddress = "";
				memberAddress.BuyerPostalcode = "";
				memberAddress.ReceiverName = "";
				memberAddress.ReceiverPhone = "";
				memberAddress.ReceiverEmail = "";
				memberAddress.ReceiverAddress = "";
				memberAddress.ReceiverPostalcode = "";
			}
			else
			{
				OrderDB orderDB = new OrderDB();
				// OrderID comes back as an object, so it goes through its text form to reach an
				// int.
				OrderDetails details = orderDB.GetOrderDetails(int.Parse(obj.ToString()));
				memberAddress.BuyerName = details.BuyerName;
				memberAddress.BuyerPhone = details.BuyerPhone;
				memberAddress.BuyerEmail = details.BuyerEmail;
				memberAddress.BuyerAddress = details.BuyerAddress;
				memberAddress.BuyerPostalcode = details.BuyerPostalcode;
				memberAddress.ReceiverName = details.ReceiverName;
				memberAddress.ReceiverPhone = details.ReceiverPhone;
				memberAddress.ReceiverEmail = details.ReceiverEmail;
				memberAddress.ReceiverAddress = details.ReceiverAddress;
				memberAddress.ReceiverPostalcode = details.ReceiverPostalcode;
			}

			return memberAddress;
		}

		/// <summary>
		/// Reports whether an active member (Status &gt; 0) already uses this exact name; members
		/// with Status 0 or below do not count as taken.
		/// </summary>
		public bool MemberNameExist(string name)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			// Doubling each single quote keeps a name such as O'Neil inside one SQL string
			// literal.
			OleDbCommand cmd = new OleDbCommand("SELECT COUNT(MemberID) FROM Member WHERE [Name] = '" + name.Replace("'", "''") + "' And Status > 0", conn);
			conn.Open();
			int count = (int)cmd.ExecuteScalar();
			conn.Close();
			return (count > 0);
		}

		/// <summary>
		/// Same check but ignores the member's own row, for edits; for example, member 7 keeping
		/// its own name gets false.
		/// </summary>
		public bool MemberNameExist(string name, int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT COUNT(MemberID) FROM Member WHERE [Name] = '" + name.Replace("'", "''") + "' AND MemberID <> " + memberID + " And Status > 0", conn);
			conn.Open();
			int count = (int)cmd.ExecuteScalar();
			conn.Close();
			return (count > 0);
		}

		/// <summary>
		/// Email counterpart of MemberNameExist, with the same Status &gt; 0 rule.
		/// </summary>
		public bool MemberEmailExist(string email)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT COUNT(MemberID) FROM Member WHERE Email = '" + email.Replace("'", "''") + "' And Status > 0", conn);
			conn.Open();
			int count = (int)cmd.ExecuteScalar();
			conn.Close();
			return (count > 0);
		}

		public bool MemberEmailExist(string email, int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT COUNT(MemberID) FROM Member WHERE Email = '" + email.Replace("'", "''") + "' AND MemberID <> " + memberID + " And Status > 0", conn);
			conn.Open();
			int count = (int)cmd.ExecuteScalar();
			conn.Close();
			return (count > 0);
		}

		/// <summary>
		/// Returns the MemberID whose name and transformed password match an active member, or 0
		/// when none match.
		/// </summary>
		public int MemberLogin(string name, string password)
		{
			MeltaRoMD5 md5 = new MeltaRoMD5();
			// The password goes through MD5Encrypt with 16 before comparing, the same step
			// AddMember applies before storing, so the two forms match.
			password = md5.MD5Encrypt(password, 16);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT MemberID FROM Member WHERE [Name] = '" + name.Replace("'", "''") + "' AND [Password] = '" + password.Replace("'", "''") + "' AND Status > 0", conn);
			conn.Open();
			Object obj = cmd.ExecuteScalar();
			conn.Close();
			// ExecuteScalar gives null when no row matches, which becomes 0.
			return (obj != null) ? int.Parse(obj.ToString()) : 0;
		}

		/// <summary>
		/// Returns every member with any Status, in a table named Members.
		/// </summary>
		public DataSet GetMembers()
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter ada = new OleDbDataAdapter("SELECT * FROM Member ORDER BY MemberID", conn);
			DataSet ds = new DataSet();
			conn.Open();
			ada.Fill(ds, "Members");
			conn.Close();
			return ds;
		}

		/// <summary>
		/// Reads one member by ID into MemberDetails; the reader ordinals below follow the SELECT
		/// column order, so both must change together.
		/// </summary>
		public MemberDetails GetMemberDetails(int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT MemberID,[Name],[Password],Email,HideEmail,GroupId,Remarks,AddDate,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,Realname,LastLog,LogTimes,Photo,Introduction,AdvancePayment,Score,Status FROM Member WHERE	MemberID = " + memberID, conn);
			conn.Open();
			OleDbDataReader reader = cmd.ExecuteReader();
			MemberDetails details = new MemberDetails();
			// With no matching row the new MemberDetails is returned with its default values.
			if (reader.HasRows)
			{
				reader.Read();
				details.MemberID = memberID;
				details.Name = reader.GetString(1);
				details.Password = reader.GetString(2);
				details.Email = reader.GetString(3);
				// True only when the column's text is exactly "1"; Sex below uses the same rule.
				details.HideEmail = (reader.GetValue(4).ToString() == "1") ? true : false;
				details.GroupId = reader.GetString(5);
				details.Remarks = reader.GetString(6);
				details.AddDate = reader.GetDateTime(7);
				details.QQ = reader.GetString(8);
				details.ICQ = reader.GetString(9);
				details.MSN = reader.GetString(10);
				details.Question = reader.GetString(11);
				details.Answer = reader.GetString(12);
				details.Sex = (reader.GetValue(13).ToString() == "1") ? true : false;
				details.Birthday = reader.GetDateTime(14);
				details.Realname = reader.GetString(15);
				details.LastLog = reader.GetDateTime(16);
				details.LogTimes = reader.GetInt32(17);
				details.Photo = reader.GetString(18);
				details.Introduction = reader.GetString(19);
				details.AdvancePayment = reader.GetDecimal(20);
				details.Score = reader.GetInt32(21);
				details.Status = reader.GetInt32(22);
			}

			conn.Close();
			return details;
		}

		/// <summary>
		/// Inserts a member after transforming the password and returns the new MemberID, or -1 if
		/// the insert fails.
		/// </summary>
		public int AddMember(string name, string password, string email, bool hideEmail, string groupId, string remarks, DateTime addDate, string qQ, string iCQ, string mSN, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, decimal advancePayment, int score, int status)
		{
			MeltaRoMD5 md5 = new MeltaRoMD5();
			password = md5.MD5Encrypt(password, 16);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());

			conn.Open();

			// On an empty table Max is NULL, ExecuteScalar returns DBNull whose text is "", and
			// the ID becomes 1; with a highest ID of 41 it becomes 42.
			OleDbCommand cmd1 = new OleDbCommand("SELECT Max(MemberID) + 1 FROM Member", conn);
			string maxMemberID = cmd1.ExecuteScalar().ToString();
			int memberID = int.Parse((maxMemberID == "") ? "1" : maxMemberID.ToString());

			// Dates and the decimal are embedded using their default text form, which follows the
			// current culture.
			OleDbCommand cmd = new OleDbCommand("INSERT INTO Member (MemberID,[Name],[Password],Email,HideEmail,GroupId,Remarks,AddDate,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,Realname,LastLog,LogTimes,Photo,Introduction,AdvancePayment,Score,Status) VALUES (" + memberID + ",'" + name.Replace("'", "''") + "','" + password.Replace("'", "''") + "','" + email.Replace("'", "''") + "'," + ((hideEmail) ? "1" : "0") + ",'" + groupId.Replace("'", "''") + "','" + remarks.Replace("'", "''") + "','" + addDate + "','" + qQ.Replace("'", "''") + "','" + iCQ.Replace("'", "''") + "','" + mSN.Replace("'", "''") + "','" + question.Replace("'", "''") + "','" + answer.Replace("'", "''") + "'," + ((sex) ? "1" : "0") + ",'" + birthday + "','" + realname.Replace("'", "''") + "','" + lastLog + "'," + logTimes + ",'" + photo.Replace("'", "''") + "','" + introduction.Replace("'", "''") + "'," + advancePayment + "," + score + "," + status + ")", conn);

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				// Any insert error is swallowed and reported only as -1.
				memberID = -1;
			}

			conn.Close();

			return memberID;
		}

		/// <summary>
		/// Same as AddMember, but stores password exactly as passed, for callers that already hold
		/// the transformed value.
		/// </summary>
		public int AddMemberPassEncrypted(string name, string password, string email, bool hideEmail, string groupId, string remarks, DateTime addDate, string qQ, string iCQ, string mSN, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, decimal advancePayment, int score, int status)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			conn.Open();

			OleDbCommand cmd1 = new OleDbCommand("SELECT Max(MemberID) + 1 FROM Member", conn);
			string maxMemberID = cmd1.ExecuteScalar().ToString();
			int memberID = int.Parse((maxMemberID == "") ? "1" : maxMemberID.ToString());

			OleDbCommand cmd = new OleDbCommand("INSERT INTO Member (MemberID,[Name],[Password],Email,HideEmail,GroupId,Remarks,AddDate,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,Realname,LastLog,LogTimes,Photo,Introduction,AdvancePayment,Score,Status) VALUES (" + memberID + ",'" + name.Replace("'", "''") + "','" + password.Replace("'", "''") + "','" + email.Replace("'", "''") + "'," + ((hideEmail) ? "1" : "0") + ",'" + groupId.Replace("'", "''") + "','" + remarks.Replace("'", "''") + "','" + addDate + "','" + qQ.Replace("'", "''") + "','" + iCQ.Replace("'", "''") + "','" + mSN.Replace("'", "''") + "','" + question.Replace("'", "''") + "','" + answer.Replace("'", "''") + "'," + ((sex) ? "1" : "0") + ",'" + birthday + "','" + realname.Replace("'", "''") + "','" + lastLog + "'," + logTimes + ",'" + photo.Replace("'", "''") + "','" + introduction.Replace("'", "''") + "'," + advancePayment + "," + score + "," + status + ")", conn);
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
				memberID = -1;
			}

			conn.Close();
			return memberID;
		}

		/// <summary>
		/// Rewrites every column of one member, including a transformed password; score comes
		/// before advancePayment here, the reverse of AddMember.
		/// </summary>
		public int UpdateMember(int memberID, string name, string password, string email, bool hideEmail, string groupId, string remarks, DateTime addDate, string qQ, string iCQ, string mSN, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, int score, decimal advancePayment, int status)
		{
			MeltaRoMD5 md5 = new MeltaRoMD5();
			password = md5.MD5Encrypt(password, 16);

			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET	[Name] = '" + name.Replace("'", "''") + "',[Password] = '" + password.Replace("'", "''") + "',Email = '" + email.Replace("'", "''") + "',HideEmail = " + ((hideEmail) ? "1" : "0") + ",GroupId = '" + groupId.Replace("'", "''") + "',Remarks = '" + remarks.Replace("'", "''") + "',AddDate = '" + addDate + "',QQ = '" + qQ.Replace("'", "''") + "',ICQ = '" + iCQ.Replace("'", "''") + "',MSN = '" + mSN.Replace("'", "''") + "',Question = '" + question.Replace("'", "''") + "',Answer = '" + answer.Replace("'", "''") + "',Sex = " + ((sex) ? "1" : "0") + ",Birthday = '" + birthday + "',Realname = '" + realname.Replace("'", "''") + "',LastLog = '" + lastLog + "',LogTimes = " + logTimes + ",Photo = '" + photo.Replace("'", "''") + "',Introduction = '" + introduction.Replace("'", "''") + "',Score = " + score + ",AdvancePayment = " + advancePayment + ",Status = " + status + " WHERE MemberID = " + memberID, conn);
			int result = 0;
			try
			{
				conn.Open();
				// Returns the number of rows affected, so 0 means no member has that ID.
				result = cmd.ExecuteNonQuery();
			}
			catch
			{
				// -1 covers any failure, including failing to open the connection.
				result = -1;
			}
			finally
			{
				conn.Close();
			}

			return result;
		}

		/// <summary>
		/// Same update without the Password column, so the stored password stays unchanged.
		/// </summary>
		public int UpdateMember(int memberID, string name, string email, bool hideEmail, string groupId, string remarks, DateTime addDate, string qQ, string iCQ, string mSN, string question, string answer, bool sex, DateTime birthday, string realname, DateTime lastLog, int logTimes, string photo, string introduction, int score, decimal advancePayment, int status)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET	[Name] = '" + name.Replace("'", "''") + "',Email = '" + email.Replace("'", "''") + "',HideEmail = " + ((hideEmail) ? "1" : "0") + ",GroupId = '" + groupId.Replace("'", "''") + "',Remarks = '" + remarks.Replace("'", "''") + "',AddDate = '" + addDate + "',QQ = '" + qQ.Replace("'", "''") + "',ICQ = '" + iCQ.Replace("'", "''") + "',MSN = '" + mSN.Replace("'", "''") + "',Question = '" + question.Replace("'", "''") + "',Answer = '" + answer.Replace("'", "''") + "',Sex = " + ((sex) ? "1" : "0") + ",Birthday = '" + birthday + "',Realname = '" + realname.Replace("'", "''") + "',LastLog = '" + lastLog + "',LogTimes = " + logTimes + ",Photo = '" + photo.Replace("'", "''") + "',Introduction = '" + introduction.Replace("'", "''") + "',Score = " + score + ",AdvancePayment = " + advancePayment + ",Status = " + status + " WHERE MemberID = " + memberID, conn);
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
		/// Removes the row outright rather than changing Status; returns rows deleted, 0 if none,
		/// or -1 on error.
		/// </summary>
		public int DeleteMember(int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("DELETE FROM Member WHERE MemberID = " + memberID, conn);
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

		// 搜索会员
		public DataSet GetMembers(string keyword, string key, string memberGroup)
		{
			// Status -1 rows are always excluded from search results.
			string sqlstrwhere = "SELECT * FROM Member where Status <> -1";
			string likeValue = "%" + keyword + "%";
			bool byGroup = (memberGroup != "0");

			// key names a single column, optionally in brackets, and is pasted into the SQL;
			// anything else, "0" or null falls back to searching five columns.
			if(key != "0" && key != null && Regex.IsMatch(key, @"^\[?\w+\]?$")) 
			{
				sqlstrwhere += " and " + key + " like ?";
				if(byGroup) // 在会员列表中如果有会员组参数,就在where 中加入and
					sqlstrwhere += " and GroupId = ?";
			}
			else 
			{
				// Resetting key to "0" lets the parameter count below pick the five-column case.
				key = "0";
				sqlstrwhere += " and ([Name] like ? or Realname like ? or Email like ? or QQ like ? or  MSN like ?)";
				if(byGroup) // 在会员列表中如果有会员组参数,就在where 中加入and
					sqlstrwhere += " and GroupId = ?";
			}

			sqlstrwhere += " order by MemberID desc";


			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter ada = new OleDbDataAdapter(sqlstrwhere,conn);
			// OLE DB matches ? by position, so the like values are added first and the GroupId
			// value last; for example key Email with group "3" binds "%kw%" then "3".
			int likeCount = (key != "0") ? 1 : 5;
			for (int i = 0; i < likeCount; i++)
				ada.SelectCommand.Parameters.AddWithValue("?", likeValue);
			// A null memberGroup is not "0", so it still filters, binding an empty string.
			if (byGroup)
				ada.SelectCommand.Parameters.AddWithValue("?", memberGroup ?? "");
			DataSet ds = new DataSet();
			conn.Open();
			ada.Fill(ds, "Members");
			conn.Close();
			return ds;
		}

		// 更新会员的状态
		public void UpdateMemberStatus(int memberID, int status)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET Status = " + status + " WHERE MemberID=" + memberID, conn);
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//更新会员的AdvancePayment
		public void UpdateMemberAdvancePayment(int memberID, decimal payment)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET AdvancePayment = AdvancePayment + " + payment + " WHERE MemberID=" + memberID, conn);
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//更新会员的积分
		public void UpdateMemberScore(int memberID, int score)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET Score = Score + " + score + " WHERE MemberID=" + memberID, conn);
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//更新会员的所属组的GRouID
		public void UpdateMemberGroupID(int memberID, string groupId)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET GroupId = ? WHERE MemberID=" + memberID, conn);
			cmd.Parameters.AddWithValue("?", groupId ?? "");
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//修改密码
		public void UpdatePW(int memberID, string pw)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET [Password] = ? WHERE MemberID=" + memberID, conn);
			cmd.Parameters.AddWithValue("?", pw ?? "");
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		//修改密码
		public void UpdatePW(string memberName, string pw)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET [Password] = ? WHERE [Name]=?", conn);
			cmd.Parameters.AddWithValue("?", pw ?? "");
			// Parameters follow placeholder order: password first, then name.
			cmd.Parameters.AddWithValue("?", memberName.Trim());
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}


		//修改信息
		public void UpdateMemberForUpi(string name, string pw, string answer, string question, string icq, string msn, string qq)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET [Password] = ?, Answer = ?,Question = ?,ICQ = ?,MSN = ?,QQ = ? WHERE [Name]=?", conn);
			cmd.Parameters.AddWithValue("?", pw ?? "");
			cmd.Parameters.AddWithValue("?", answer ?? "");
			cmd.Parameters.AddWithValue("?", question ?? "");
			cmd.Parameters.AddWithValue("?", icq ?? "");
			cmd.Parameters.AddWithValue("?", msn ?? "");
			cmd.Parameters.AddWithValue("?", qq ?? "");
			cmd.Parameters.AddWithValue("?", name ?? "");
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		// 修改信息
		public void UpdateMember(int memberID, string answer, string question, string icq, string msn, string qq,string email)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET Email = ?, Answer = ?,Question = ?,ICQ = ?,MSN = ?,QQ = ? WHERE MemberID=" + memberID, conn);
			cmd.Parameters.AddWithValue("?", email ?? "");
			cmd.Parameters.AddWithValue("?", answer ?? "");
			cmd.Parameters.AddWithValue("?", question ?? "");
			cmd.Parameters.AddWithValue("?", icq ?? "");
			cmd.Parameters.AddWithValue("?", msn ?? "");
			cmd.Parameters.AddWithValue("?", qq ?? "");
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		/// <summary>
		/// Lists a group's members, newest first, excluding Status -1.
		/// </summary>
		public DataSet GetMembersByGroupID(string groupID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter ada = new OleDbDataAdapter("SELECT * FROM Member where Status <> -1 and GroupId =? ORDER BY MemberID desc", conn);
			ada.SelectCommand.Parameters.AddWithValue("?", groupID ?? "");
			DataSet ds = new DataSet();
			conn.Open();
			ada.Fill(ds, "Members");
			conn.Close();
			return ds;
		}

		/// <summary>
		/// Returns the ID of an active member with this name, or 0.
		/// </summary>
		public int GetMemberIDByName(string name)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT MemberID FROM Member WHERE [Name] = ? And Status > 0", conn);
			cmd.Parameters.AddWithValue("?", name ?? "");
			int memberID = 0;
			try
			{
				conn.Open();
				// A missing row makes ExecuteScalar return null, the cast then throws, and the
				// empty catch leaves memberID at 0.
				memberID = (int)cmd.ExecuteScalar();
			}
			catch
			{
			}
			finally
			{
				conn.Close();
			}
			return memberID;
		}

		/// <summary>
		/// Builds a string of pwdlength characters drawn from pwdchars; pwdlength 0 gives "", and
		/// pwdchars must be non-empty when pwdlength is above 0.
		/// </summary>
		public string GetMemberRandomPassword(string pwdchars, int pwdlength)
		{
			string tmpstr = "";
			int rnum;
			using (RNGCryptoServiceProvider rnd = new RNGCryptoServiceProvider())
			{
				byte[] buffer = new byte[4];
				for (int i = 0; i < pwdlength; i++)
				{
					rnd.GetBytes(buffer);
					// Four random bytes form a uint, reduced modulo the alphabet size; with
					// pwdchars "abc" a value of 7 gives index 1, 'b'.
					rnum = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)pwdchars.Length);
					tmpstr = tmpstr + pwdchars[rnum];
				}
			}
			return tmpstr;
		}

		/// <summary>
		/// Returns the member's name, or "" when the ID is unknown or any error occurs.
		/// </summary>
		public string GetMemberNameByMemberID(int memberID)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT [Name] FROM Member WHERE MemberID = " + memberID, conn);
			string name = "";
			try
			{
				conn.Open();
				// A missing row gives null, whose ToString throws into the empty catch, so name
				// stays "".
				name = cmd.ExecuteScalar().ToString();
			}
			catch
			{
			}
			finally
			{
				conn.Close();
			}
			return name;
		}

		/// <summary>
		/// Returns the ten highest MemberIDs with Status above -1.
		/// </summary>
		public DataSet GetTop10Members()
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbDataAdapter ada = new OleDbDataAdapter("SELECT top 10 * FROM Member where Status > -1 ORDER BY MemberID desc", conn);
			DataSet ds = new DataSet();
			conn.Open();
			ada.Fill(ds, "Members");
			conn.Close();

			return ds;
		}



		//删除会员组时响应的会员GroupId栏目
		public void UpdateMemberGroupID(string groupId)
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("UPDATE Member SET GroupId = 0 WHERE GroupId= ?", conn);
			cmd.Parameters.AddWithValue("?", groupId ?? "");
			conn.Open();
			cmd.ExecuteNonQuery();
			conn.Close();
		}

		/// <summary>
		/// The caller owns the returned reader and must close it to release the connection; rows
		/// have HideEmail = 1 and Status above -1.
		/// </summary>
		public OleDbDataReader GetMember()
		{
			OleDbConnection conn = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand cmd = new OleDbCommand("SELECT * FROM Member where HideEmail = 1 and Status > -1", conn);

			conn.Open();
			//关闭读取器时同时关闭连接
			return cmd.ExecuteReader(CommandBehavior.CloseConnection);
		}

	}
}
