/*
 * Field holder for one ArticleCategory row, filled by ArticleCategoryDB.GetArticleCategoryDetails.
 */
namespace quatetra{
	public class ArticleCategoryDetails{
		public int ArticleCategoryID;
		public string CategoryName;
		public int CategoryType;
		public string Url;
		public bool NewWindow;
		public string Meta;
		public string CategoryAD;
		public int Number;
		public int Sort;
		public int Status;
	}
}
