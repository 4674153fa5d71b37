/*
 * Holds one AdvancePayment row as public fields; GetAdvancePaymentDetails fills it, and a lookup
 * with no match leaves the defaults.
 */
using System;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 预付款记录项实体类
	/// </summary>
	public class AdvancePaymentDetails
	{
		public int AdvancePaymentID;
		public int MemberID;
		public decimal AdvancePayment;
		public string Remark;
		public string WorkPeople;
		public DateTime AddTime;
		
		public AdvancePaymentDetails()
		{}
	}
}
