/*
 * Holds public fields ArticleID, Title, Content, ArticleCategoryID and AddTime, with a constructor
 * that sets none of them.
 */
using System;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 文章详细信息
	/// </summary>
	public class ArticleDetails
	{
		public int ArticleID;
		public string Title;
		public string Content;
		public int ArticleCategoryID;
		public DateTime AddTime;
		
		public ArticleDetails()
		{
		}
	}
}
