/*
 * Carries one News_Article row between NewsDB and its callers; the bool fields map to columns that
 * NewsDB writes as 1 or 0.
 */
using System;

namespace quatetra
{
	public class NewsDetails 
	{
		public int ArticleID;
		public String Title;
		public String Content;
		public int RootID;
		public int CategoryID;
		public String CategoryName;
		public string images;
		public DateTime AddTime;
		public String Writer;
		public String ArticleFrom;
		public int Hits;
		public String Keys;
		public bool IsHtml;
		public bool IsHot;
		public bool IsTop;
		public bool IsShow;
		public string UserName;
		public bool IsBest;
		public bool IsCreate;
		public int EssayNum;
		public NewsDetails()
		{

		}
	}
}
