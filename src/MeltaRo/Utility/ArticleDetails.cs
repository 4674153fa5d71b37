/*
 * Plain data record for one article: its ID, title, content, category ID and time added.
 */
using System;
using System.Data.OleDb;

namespace MeltaRo.Utility
{
	/// <summary>
	/// ArticleDetails 的摘要说明。
	/// </summary>
	
	public class ArticleDetails 
	{
		public int ArticleID;
		public string Title;
		public string Content;
		public int	ArticleCategoryID;
		public DateTime AddTime;
	}
}
