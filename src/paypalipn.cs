namespace quatetra
{
	/// <summary>
	/// Values start at 1, so 0, the default of an unset field, names no member, and casting any int
	/// succeeds; check Enum.IsDefined on a converted value.
	/// </summary>
	public enum TransactionType
	{// Required.  Kind of cart transaction 
		//WEB_ACCEPT - Buy now, auction close, or direct pay button
		//CART - The transaction involved a PayPal Shopping Cart
		//SEND_MONEY - Money was enclosed in the payment, such as a donation.
		//SUBSCR_SIGNUP 
		//SUBSCR_PAYMENT 
		//SUBSCR_CANCEL 
		//SUBSCR_FAILED 
		//SUBSCR_EOT 
		//SUBSCR_MODIFY 
		//REVERSAL 

		Web_Accept = 1,
		Cart = 2,
		Send_Money = 3,
		Subscr_Signup = 4,
		Subscr_Payment = 5,
		Subscr_Cancel = 6,
		Subscr_Failed = 7,
		Subscr_Eot = 8,
		Subscr_Modify = 9,
		Reversal = 10
	}

	public enum PaymentStatus
	{//Completed - Funds have been added to the recipient's account balance
	//Pending - The good have not been delivered, or for a recurring payment, the recurring payment profile has been suspended
	//Failed
	//Denied – The recipient denied the payment and returned it to the sender.  This occurs when the recipient's account is Verified, but the payment was not authorized.
	//Refunded – The recipient refunded the payment.
	//Canceled – A reversal has been cancelled.

		Completed = 1,
		Pending=2,
		Failed=3,
		Denied=4,
		Refunded=5,
		Canceled=6
	}

	/// <summary>
	/// Other is 4 here but 8 in PendingReason; the enums share names, not values, so never cast one
	/// to the other.
	/// </summary>
	public enum ReasonCode
	{//Other ,Chargeback, Guarantee,Buyer_Complaint
		Chargeback = 1,
		Guarantee = 2,
		Buyer_Complaint = 3,
		Other = 4
	}

	/// <summary>
	/// Multi_Currency takes an underscore where the list says Multi-Currency, since a C# name
	/// cannot hold a hyphen.
	/// </summary>
	public enum PendingReason
	{//Echeck,Multi-Currency,Intl,Verify,Address,Upgrade,Unilateral,Other
		Echeck = 1,
		Multi_Currency = 2,
		Intl = 3,
		Verify = 4,
		Address = 5,
		Upgrade = 6,
		Unilateral = 7,
		Other = 8
	}

	public enum PaymentType
	{
		Echeck=1,
		Instant=2
	}

	public enum AddressStatus
	{
		Confirmed=1,
		Unconfirmed=2
	}

	public enum PayerStatus
	{
		Verified=1,
		Unverified=2,
		Intl_Verified=3
	}
}
