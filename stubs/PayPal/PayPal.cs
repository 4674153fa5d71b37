// Stand-in for the PayPal ASP.NET controls (PayPal.Web.Controls, not served): the cart-upload button, its cart items
// and customer data, and the IPN transaction the PayPal callback fills. PayPal itself, a billing service, is not rebuilt:
// the button only renders the cart-upload link it is given. Only the members the code calls.
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PayPal.Web.Controls
{
	public enum SubscriptionPeriodUnits { Days, Weeks, Months, Years }

	public class ShoppingItem
	{
		public string ItemName = "";
		public string ItemNumber = "";
	}

	public class CartItem : ShoppingItem
	{
		public string Option1FieldName = "";
		public int Quantity = 1;
		public float Amount;
	}

	public class SubscriptionItem
	{
		public float Amount;
		public int Period;
		public SubscriptionPeriodUnits TimeUnits;
	}

	public class CustomerInfo
	{
		public string FirstName, LastName, BusinessName, AddressName, Address1, Address2, City, State, Zip, Country,
			Phone, Email, PayerID;

		public CustomerInfo() { }

		public CustomerInfo(string firstName, string lastName, string address1, string address2, string city, string state,
			string zip, string phone, string country, string email, string businessName, string addressName, string payerID)
		{
			FirstName = firstName; LastName = lastName; Address1 = address1; Address2 = address2; City = city; State = state;
			Zip = zip; Phone = phone; Country = country; Email = email; BusinessName = businessName; AddressName = addressName;
			PayerID = payerID;
		}
	}

	public class ShoppingItemCollection : CollectionBase
	{
		public int Add(ShoppingItem item) { return List.Add(item); }
		public ShoppingItem this[int index] { get { return (ShoppingItem)List[index]; } }
	}

	public class IpnTransaction
	{
		public string Custom;
		public string TransactionID;
		public string RawIPN;
		public DateTime PaymentDate;
		public CustomerInfo CustomerInfo = new CustomerInfo();
		public ShoppingItemCollection Items = new ShoppingItemCollection();
		public SubscriptionItem[] SubscriptionItems = { new SubscriptionItem(), new SubscriptionItem(), new SubscriptionItem() };
		public Hashtable Properties = new Hashtable();

		// IPN fields by their PayPal names; custom and txn_id are the ones the callback reads back.
		public void SetProperty(string key, string val)
		{
			Properties[key] = val;
			if (key == "custom") Custom = val;
			else if (key == "txn_id") TransactionID = val;
		}
	}

	public class UploadCompleteCartButton : WebControl, IPostBackEventHandler
	{
		public string BusinessEmail { get { return (string)ViewState["BusinessEmail"] ?? ""; } set { ViewState["BusinessEmail"] = value; } }
		public string Custom = "";
		public string ReturnUrl = "";
		public string CancelPurchaseUrl = "";
		public CustomerInfo CustomerInfo = new CustomerInfo();
		public ArrayList CartItems = new ArrayList();
		public event EventHandler Click;

		public void RaisePostBackEvent(string eventArgument)
		{
			if (Click != null) Click(this, EventArgs.Empty);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<input type=\"submit\" name=\"" + UniqueID + "\" value=\"PayPal\" />");
			if (CartItems.Count == 0) return;
			string url = "https://www.paypal.com/cgi-bin/webscr?cmd=_cart&upload=1&business=" + HttpUtility.UrlEncode(BusinessEmail)
				+ "&custom=" + HttpUtility.UrlEncode(Custom) + "&return=" + HttpUtility.UrlEncode(ReturnUrl)
				+ "&cancel_return=" + HttpUtility.UrlEncode(CancelPurchaseUrl);
			for (int i = 0; i < CartItems.Count; i++)
			{
				CartItem item = (CartItem)CartItems[i];
				string n = (i + 1).ToString();
				url += "&item_name_" + n + "=" + HttpUtility.UrlEncode(item.ItemName) + "&on0_" + n + "="
					+ HttpUtility.UrlEncode(item.Option1FieldName) + "&quantity_" + n + "=" + item.Quantity + "&amount_" + n + "="
					+ item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			writer.Write(" <a id=\"" + ClientID + "_upload\" href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">PayPal</a>");
		}
	}
}
