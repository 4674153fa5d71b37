/*
 * Holds one member's record as plain public fields: login name and password, contact handles,
 * profile details, last login and login count, prepaid balance, score and status. The class has no
 * behaviour of its own.
 */
using System;
using System.Data.OleDb;
using quatetra;

namespace quatetra
{
	/// <summary>
	/// 会员信息
	/// </summary>
	public class MemberDetails
	{
		//定义变量
		public int MemberID;
		public string Name;
		public string Password;
		public string Email;
		public bool HideEmail;
		public string GroupId;
		public string Remarks;
		public DateTime AddDate;
		public string QQ;
		public string ICQ;
		public string MSN;
		public string Question;
		public string Answer;
		public bool Sex;
		public DateTime Birthday;
		public string Realname ;
		public DateTime LastLog;
		public int LogTimes;
		public string Photo;
		public string Introduction;
		public decimal AdvancePayment;
		public int Score;
		public int Status;
	}
}
