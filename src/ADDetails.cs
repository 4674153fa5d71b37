/*
 * Holds one AD row as public fields; GetADDetails fills it, and a lookup with no match leaves
 * every field at its default.
 */
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 浮动广告实体类
	/// </summary>
	public class ADDetails
	{
		public int ADID;
		public string Name;
		public string Content;
		public int ADWidth;
		public int ADHight;
		public int ADTop;
		public int ADLeft;
		public bool IsOpen;
		public int AdType;
		
		public ADDetails()
		{}
	}
}
