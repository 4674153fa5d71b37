using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// Plain field holder; each trailing comment gives the column's database type.
	/// </summary>
	public class ShippingAreaDetails
	{
		public int ShippingAreaID;	// int
		public string Name;	// nvarchar(50)
		public string Code;	// nvarchar(50)
		public int ParentID;	// int
		public string Description;	// nvarchar(1073741823)
		public int Sort;	// int
	}
}
