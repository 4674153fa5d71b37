/*
 * Plain data holder for one custom field item: its product, field, name, price and whether it is
 * selected.
 */
using System.Data.OleDb;

namespace quatetra
{
	public class CustomFieldItemDetails
	{
		public int CustomFieldItemID; 
		public int ShopProductID; 
		public string ProductID; 
		public int FieldID; 
		public string ItemName; 
		public decimal Price; 
		public bool Selected;
	}
}
