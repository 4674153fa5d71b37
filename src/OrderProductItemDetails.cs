/*
 * Holds one product item line of an order as public fields, with no behaviour of its own.
 */
using System;

namespace quatetra
{
	public class OrderProductItemDetails
	{
		public Int32 OrderProductItemID;
		public Int32 OrderProductID;
		public Int32 Quantity;
		public Int32 FieldItemID;
		public String FieldItemName;
		public decimal ItemPrice;
		public DateTime AddTime;

		public OrderProductItemDetails()
		{
		}
	}
}
