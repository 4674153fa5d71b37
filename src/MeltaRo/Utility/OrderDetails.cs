/*
 * Plain data holders for an order and for an item entry of an ordered product, with public fields
 * and empty constructors. OrderDB.GetOrderDetails returns an OrderDetails, as used in
 * OnlinePayments.GetAliPayUrl. Nothing here checks values, so prices, flags and status codes hold
 * whatever the filling code assigns.
 */
using System;

namespace MeltaRo.Utility
{
	/// <summary>
	/// OrderDetails 的摘要说明。
	/// </summary>
	public class OrderDetails
	{
		public int OrderID;
		public int MemberID;
		public DateTime OrderTime;
		/// <summary>
		/// ShipTime is a string while OrderTime is a DateTime, so a shipping time is kept in
		/// whatever text form it was given.
		/// </summary>
		public string ShipTime;
		public string BuyerName;
		public string BuyerPhone;
		public string BuyerEmail;
		public string BuyerAddress;
		public string BuyerPostalcode;
		public string ReceiverName;
		public string ReceiverPhone;
		public string ReceiverEmail;
		public string ReceiverAddress;
		public string ReceiverPostalcode;
		public string Remark;
		public decimal TotalPrice;
		public decimal ProductPrice;
		public decimal CustomItemPrice;
		public string Discount;
		public decimal ShipPrice;
		public decimal AdvancePayment;
		public int PaymentType;
		public int ShippingType;
		public int Score;
		public decimal Weight;
		public int Quantity;
		public bool NeedInvoice ;
		public string InvoiceHead;
		public bool IsCancelled; 
		public bool IsConfirmed;
		public int PayStatus; 
		public int ShippingStatus ; 
		public bool IsFinished ;
		public string OrderNo;
		public OrderDetails()
		{
		}
	}
	public class OrderProductItemDetails
	{
		public int OrderProductItemID;
		public int OrderProductID;
		public int Quantity;
		public int FieldItemID;
		public string FieldItemName;
		public decimal ItemPrice;
		public DateTime AddTime;
		public OrderProductItemDetails()
		{
		}
	}
}
