/*
 * Public fields with no behaviour. A new instance holds defaults: null strings, zero numbers,
 * false flags and DateTime.MinValue for LastUpdate.
 */
namespace quatetra{
	using System;
	public class CategoryDetails{
		public int CategoryID;
		public string Name;
		public string CustomField;
		public int ParentID;
		public bool CanAdd;
		public int ProductNum;
		public int ProductPageSize;
		public bool InBar;
		public bool InNav;
		public string PicsAndCSS;
		public string Logo;
		public string ProductAd;
		public string HeadAd;
		public DateTime LastUpdate;
		public string ParentPath;
		public string ChildIDs;
		public int Depth;
		public int Child;
		public int Sort;
		public bool IsDeleted;
	}
}
