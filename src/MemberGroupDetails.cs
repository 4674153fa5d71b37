/*
 * Plain data holder for a member group's ID, name and discount.
 */
namespace quatetra
{
	public class MemberGroupDetails
	{
		public int MemberGroupID;
		public string GroupName;
		public string Discount;
	}
}
