/*
 * Holds one Admin row as public fields, filled by the AdminDB lookups.
 */
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 管理员实体类
	/// </summary>
	public class AdminDetails
	{
		public int AdminID;
		public int Flag;
		public string Power;
		public int MemberID;
		
		public AdminDetails()
		{}
	}
}
