/*
 * Holds one news category's fields as a plain container with public fields and no behavior; the
 * constructor sets nothing.
 */
using System;

namespace quatetra
{
	public class NewsCategoryDetails 
	{
		public int CategoryID;
		public String CategoryName;
		public int ParentID;
		public String ParentPath;
		public String ChildIDs;
		public int Depth;
		public int RootID;
		public int Sort;
		public int Child;
		public String Readme;
		public bool IsActive;
		public int ArticleNum;
		public NewsCategoryDetails()
		{

		}
	}
}
