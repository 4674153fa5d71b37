using System;
using System.Data.OleDb;
using System.Collections;
using System.Text;
using System.IO;
using System.Net;
using System.Diagnostics;
using PayPal.Web.Controls;
using System.Web.SessionState;

namespace quatetra
{
	/// <summary>
	/// OrderReply 的摘要说明。
	/// </summary>
	public class OrderReply : System.Web.UI.Page
	{
		private static Hashtable m_custHash;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		private void Page_Load(object sender, System.EventArgs e)
		{
			//PayPal反馈
			string strFormValues = Request.Form.ToString();
			HttpWebRequest req;

			string strResponse, strPost;
			req = (HttpWebRequest)WebRequest.Create(new Uri(Request.Url,System.Configuration.ConfigurationSettings.AppSettings["PayPalUrl"]??"https://www.paypal.com/cgi-bin/webscr"));
			req.Method = "POST";
			req.ContentType="application/x-www-form-urlencoded";

			strPost = strFormValues + "&cmd=_notify-validate";
			req.ContentLength = strPost.Length;

			//Send the request to PayPal and get the response
			StreamWriter streamOut = new StreamWriter(req.GetRequestStream(), System.Text.Encoding.ASCII);
			streamOut.Write(strPost);
			streamOut.Close();
			StreamReader streamIn = new StreamReader(req.GetResponse().GetResponseStream());
			strResponse = streamIn.ReadToEnd();
			streamIn.Close();

			if (strResponse == "VERIFIED")
			{
				IpnTransaction ipnTx = CreateIpnTransaction();
				ProcessTransaction(ipnTx);
			}
		}


		private bool ProcessTransaction(IpnTransaction ipnTx) 
		{
			if ( ipnTx.Custom==null || ipnTx.TransactionID==null )
				return false;

			//Parse out the number from the return data.
			string strRetData = ipnTx.Custom;
			string strTxID = ipnTx.TransactionID;

			if ( strRetData==null || strRetData==string.Empty )
				return false;

			try 
			{
				Int32.Parse(strRetData);
			}
			catch (Exception) 
			{
				return false;
			}

			//Make sure the transaction ID was from us.  They are always 17 characters
			if( strTxID.Length != 17 )
				return false;

			//process orders: only a completed payment to the shop of the order's amount, and only once
			OrderDB orderDB = new OrderDB();
			OrderDetails order = orderDB.GetOrderDetails(Int32.Parse(strRetData));
			if ( Request.Form["payment_status"] != "Completed" || Request.Form["receiver_email"] != new PaymentDB().GetPaymentDetails(order.PaymentType).UserID
				|| Request.Form["mc_gross"] != string.Format("{0:f}", order.TotalPrice - order.AdvancePayment) || order.PayStatus != 0 )
				return false;
			orderDB.UpdateOrderPayStatus(Int32.Parse(strRetData),2,"<font color=red>Paypal支付,已付款</font><br>");

			return true;
		}


		private IpnTransaction CreateIpnTransaction() 
		{
			IpnTransaction ipn = new IpnTransaction();

			if ( Request.Form["txn_type"] == "cart" ) 
			{
				//extract the number of items in the cart
				int numItems = Int32.Parse(Request.Form["num_cart_items"]);

				//make sure enough items are bound to support the number of cart items
				for( int i = 0; i < numItems; ++i ) 
				{
					ipn.Items.Add(new CartItem());
				}
			}
            System.Diagnostics.Debug.Assert(Request.Form!=null, "Form was null!");
            System.Diagnostics.Debug.Assert(Request.Form.Keys != null, "Form Keys was null!");

            //add the rest of the transaction fields
            foreach ( string key in Request.Form.Keys ) 
			{
				//warning: hazard code!
				//this routine relies on the fact that the transaction fields are mostly 
				//names that match their binding transaction object property names.  
				//If they do not match then exceptions will be thrown and ignored,
				//and some properties may be unhandled/partially handled.
				try 
				{
                    SetIpnTransactionProperties(key, Request.Form[key], ipn);
				} 
				catch ( Exception ) 
				{
				}
			}

			//include the raw IPN response just in case they want it
			ipn.RawIPN = Request.Form.ToString();
			return ipn;
		}

		private static DateTime ConvertIpnDate(string strIpnDate) 
		{
			//take the date string returned by PayPal and strip off the ' PST' or ' PDT'
			//Sometimes the string from PayPal can have a leading space
			//so trim the string and then cut off the timezone.

			//payment_date=17:32:26 Nov 15 2003 PST
			string strDateTime = strIpnDate.Substring(0, strIpnDate.Length - 3).Trim();

			try 
			{
				int hour = Int32.Parse(strDateTime.Substring(0, 2));
				int minute = Int32.Parse(strDateTime.Substring(3, 2));
				int second = Int32.Parse(strDateTime.Substring(6, 2));
				int month = DateTime.ParseExact(strDateTime.Substring(9,3), "MMM", null).Month;
				int day = Int32.Parse(strDateTime.Substring(13,2));
				int year = Int32.Parse(strDateTime.Substring(17,4));
				return new DateTime(year, month, day, hour, minute, second);
			} 
			catch (FormatException fEx) 
			{
				throw fEx;
			}
		}

		private void SetIpnTransactionProperties(string key, 
			string val, IpnTransaction ipn) 
		{
			System.Diagnostics.Debug.Assert( null != key, "Cannot find property with key == null!" );
			System.Diagnostics.Debug.Assert( null != val, "Cannot set property with val == null!" );
			System.Diagnostics.Debug.Assert( null != ipn, "Cannot set property with ipn == null!" );

			//check to see if the property is a date because those fields need special handling
			if ( SetIpnTransactionProperties_Date(key, val, ipn) ) 
				return;

			//look for the customer-related fields
			if ( SetIpnTransactionProperties_Customer(key, val, ipn)) 
			{
				return;
			}

				//look for the product-related fields
			else if ( SetIpnTransactionProperties_Product(key, val, ipn)) 
			{
				return;
			}
				//look for the subscription payment properties
			else if ( SetIpnTransactionProperties_SubscriptionItem(key, val, ipn)) 
			{
				return;
			}
			else 
			{
				ipn.SetProperty(key, val);
			}
		}

		private bool SetIpnTransactionProperties_SubscriptionItem(string key, 
			string val, IpnTransaction ipn) 
		{
			switch ( key ) 
			{
				case "amount1":
				case "amount2":
				case "amount3":
				{
					int subitemNo = Int32.Parse(key.Substring(6)) - 1;
					ipn.SubscriptionItems[subitemNo].Amount = Convert.ToSingle(val);
				}
					break;
				case "period1":
				case "period2":
				case "period3":
				{
					int subitemNo = Int32.Parse(key.Substring(6)) - 1;
					string strNum = val.Substring(0, val.IndexOf(' '));
					string strUnit = val.Substring(val.IndexOf(' ')+1);
					ipn.SubscriptionItems[subitemNo].Period = Convert.ToInt32(strNum);

					switch (strUnit.ToUpper()) 
					{
						case "D":
							ipn.SubscriptionItems[subitemNo].TimeUnits = SubscriptionPeriodUnits.Days;
							break;

						case "W":
							ipn.SubscriptionItems[subitemNo].TimeUnits = SubscriptionPeriodUnits.Weeks;
							break;

						case "M":
							ipn.SubscriptionItems[subitemNo].TimeUnits = SubscriptionPeriodUnits.Months;
							break;

						case "Y":
							ipn.SubscriptionItems[subitemNo].TimeUnits = SubscriptionPeriodUnits.Years;
							break;
					}
				}
					break;
				default:
					return false;
			}

			return true;
		}

		private bool SetIpnTransactionProperties_Customer(string key, string val, IpnTransaction ipn) 
		{
			//all the customer-related fields
			//key == bind property name
			//value == index of bind property
			#region Customer Info HashTable

			if( null == m_custHash ) 
			{
				m_custHash = new Hashtable(28);
				m_custHash.Add("first_name", 0);
				m_custHash.Add("last_name", 1);
				m_custHash.Add("payer_business_name", 2);
				m_custHash.Add("address_name", 3);
				m_custHash.Add("address_street", 4);
				m_custHash.Add("address_city", 5);
				m_custHash.Add("address_state", 6);
				m_custHash.Add("address_zip", 7);
				m_custHash.Add("address_country", 8);
				m_custHash.Add("address_status", 9);
				m_custHash.Add("payer_email", 10);
				m_custHash.Add("payer_id", 11);
				m_custHash.Add("payer_status", 12);
			}
			#endregion

			switch( (m_custHash[key] == null) ? -1 : (int)m_custHash[key] ) 
			{
				case 0: //first_name
					ipn.CustomerInfo.FirstName = val;
					break;
				case 1: //last_name
					ipn.CustomerInfo.LastName = val;
					break;
				case 2: //payer_business_name
					ipn.CustomerInfo.BusinessName = val;
					break;
				case 3: //address_name
					ipn.CustomerInfo.AddressName = val;
					break;
				case 4: //address_street
					ipn.CustomerInfo.Address1 = val;
					break;
				case 5: //address_city
					ipn.CustomerInfo.City = val;
					break;
				case 6: //address_state
					ipn.CustomerInfo.State = val;
					break;
				case 7: //address_zip
					ipn.CustomerInfo.Zip = val;
					break;
				case 8: //address_country
					ipn.CustomerInfo.Country = val;
					break;
				case 9: //address_status
					ipn.SetProperty("address_status", val);
					break;
				case 10: //payer_email
					ipn.CustomerInfo.Email = val;
					break;
				case 11: //payer_id
					ipn.CustomerInfo.PayerID = val;
					break;
				case 12: //payer_status
					ipn.SetProperty("payer_status", val);
					break;
				default:
					//no match found in the hash table so return false
					return false;
			}
			//had a match so return true
			return true;
		}

		private bool SetIpnTransactionProperties_Product(string key, 
			string val, IpnTransaction ipn) 
		{
			//product-related fields are prefixed with these strings
			#region Item Number, Name, and Quantity Handling
			if ( key.StartsWith("item_name") ) 
			{
				//cart fields are indexed 1...N, arrays are 0...N-1
				int iIndex;
				try 
				{
					iIndex = Int32.Parse( key.Substring(9) );
				}
				catch (Exception) 
				{
					iIndex = 1;
				}

				//check to see that enough items are bound to the array
				if ( ipn.Items.Count < iIndex ) 
				{
                    for (int i = ipn.Items.Count; i < iIndex; i++)
                        ipn.Items.Add(new CartItem());
				}

				//get an item from the transaction
				ShoppingItem shopItm = ipn.Items[iIndex-1];

				//set fields
				shopItm.ItemName = val;

			}
			else if ( key.StartsWith("item_number") ) 
			{
				//cart fields are indexed 1...N, arrays are 0...N-1
				int iIndex;
				try 
				{
					iIndex = Int32.Parse(key.Substring(11));
				}
				catch (Exception) 
				{
					iIndex = 1;
				}

				//check to see that enough items are bound to the array
				if ( ipn.Items.Count < iIndex ) 
				{
                    for (int i = ipn.Items.Count; i < iIndex; i++)
					    ipn.Items.Add(new CartItem());
				}

				//get an item from the transaction
				ShoppingItem shopItm = ipn.Items[iIndex-1];

				//set fields
				shopItm.ItemNumber = val;
			}
			else if ( key.StartsWith("quantity") ) 
			{
				//cart fields are indexed 1...N, arrays are 0...N-1
				int iIndex;
				try 
				{
					iIndex = Int32.Parse(key.Substring(8));
				}
				catch (Exception) 
				{
					iIndex = 1;
				}

				//check to see that enough items are bound to the array
				if ( ipn.Items.Count < iIndex ) 
				{
                    for (int i = ipn.Items.Count; i < iIndex; i++)
						ipn.Items.Add(new CartItem());
				}

				//get an item from the transaction
				CartItem ci = (CartItem)ipn.Items[iIndex-1];
				
				//set fields
				ci.Quantity = Int32.Parse(val);
			}
			else 
			{
				return false;
			}
			#endregion
			return true;
		}

		#region Date Handling
		private bool SetIpnTransactionProperties_Date(string key, string val, IpnTransaction ipn) 
		{
			//check to see if the property equals a date
			if ( key == "payment_date" ) 
			{
				ipn.PaymentDate = ConvertIpnDate(val);
			} 

			else if ( key == "auction_closing_date" ) 
			{
				ipn.PaymentDate = ConvertIpnDate(val);
			}
			else
				return false;

			//this is a date, so let the caller know that we've handled it
			return true;
		}
		#endregion
	}
}
