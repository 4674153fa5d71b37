/*
 * Holds one order's data as public fields, with no behaviour of its own: buyer and receiver
 * contact details, price parts, payment and shipping type codes, status flags and an order number.
 */
using System;

namespace quatetra
{
	public class OrderDetails
	{
		public Int32 OrderID;
		public Int32 MemberID;
		public DateTime OrderTime;
		public DateTime ShipTime;
		public String BuyerName;
		public String BuyerPhone;
		public String BuyerEmail;
		public String BuyerAddress;
		public String BuyerPostalcode;
		public String ReceiverName;
		public String ReceiverPhone;
		public String ReceiverEmail;
		public String ReceiverAddress;
		public String ReceiverPostalcode;
		public String Remark;
		public decimal TotalPrice;
		public decimal ProductPrice;
		public decimal CustomItemPrice;
		public String Discount;
		public decimal ShipPrice;
		public decimal AdvancePayment;
		public Int32 PaymentType;
		public Int32 ShippingType;
		public Int32 Score;
		public decimal Weight;
		public Int32 Quantity;
		public Boolean NeedInvoice;
		public String InvoiceHead;
		public Boolean IsCancelled;
		public Boolean IsConfirmed;
		public Int32 PayStatus;
		public Int32 ShippingStatus;
		public Boolean IsFinished;
		public String OrderNo;
		/// <summary>
		/// The empty constructor leaves every field at its default: null strings, zero numbers,
		/// false flags and DateTime.MinValue dates.
		/// </summary>
		public OrderDetails()
		{
		}
	}
}
