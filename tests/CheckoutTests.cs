/*
 * Drives the storefront's cart, checkout, order pages and payment callbacks through Browser
 * sessions against the shared site fixture, and checks both the returned HTML and the rows in the
 * database. The constructor seeds products, a priced region, a member group, members, payment rows
 * and orders once per process, and the tests then read those rows by id. Tests that change shared
 * rows (the shop config, the shipping formula) put them back in finally blocks. The helpers build
 * checkout forms, find ASP.NET control names in rendered HTML, and read alert text and order ids
 * from result pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// Cart, checkout, order pages and payment callbacks. Rows of this class use ids 2000-2999.
	[Collection("site")]
	public class CheckoutTests
	{
		private readonly SiteFixture site;
		/// <summary>
		/// xUnit builds a new instance for each test, so seedLock and the static seeded flag make
		/// the inserts below run once instead of inserting the fixed ids again.
		/// </summary>
		private static readonly object seedLock = new object();
		private static bool seeded;

		public CheckoutTests(SiteFixture site)
		{
			this.site = site;
			lock (seedLock)
			{
				if (seeded) return;
				// products (old AddTime: they stay out of the storefront's "newest" blocks)
				site.Sql("INSERT INTO Product (ProductID,[Name],MemberPrice,IsDiscount,IsForSale,Weight,Storage,AddTime) VALUES "
					+ "(2001,'CW Tea',50,1,1,500,10,'2000-01-01 00:00:00'),(2002,'CW Cup',30,0,1,200,10,'2000-01-01 00:00:00'),"
					+ "(2003,'CW Shirt',80,0,1,300,10,'2000-01-01 00:00:00'),(2004,'CW Withdrawn',10,0,0,0,10,'2000-01-01 00:00:00')");
				site.Sql("INSERT INTO ProductCustomField (ProductCustomFieldID,ProductID,FieldName,ItemNum) VALUES (2001,'2003','CW Size',2)");
				// Only CW-XL has Selected=1, so adding product 2003 puts it in the cart at +5
				// while CW-S stays out: 80 + 5 = 85.00.
				site.Sql("INSERT INTO CustomFieldItem (CustomFieldItemID,ProductID,FieldID,ItemName,Price,Selected) VALUES "
					+ "(2001,'2003',2001,'CW-XL',5,1),(2002,'2003',2001,'CW-S',0,0)");
				// a two-level region whose shipping formula is 5 + 2 per item
				site.Sql("INSERT INTO ShippingArea (ShippingAreaID,[Name],Code,ParentID,Description,Sort) VALUES "
					+ "(2001,'Testland','TL',0,'',2001),(2002,'Testcity','TC',2001,'',2002)");
				// For q items sent to Testcity the fee is 5 + 2q: three teas cost 11 and a single
				// cup costs 7. The AliPay test swaps in a weight formula and restores this one.
				site.Sql("INSERT INTO ShippingPrice (ShippingPriceID,ShippingAreaID,ShippingID,ShippingExpression) VALUES (2001,2002,1,'5+q*2')");
				// Discount 90 makes cw_gold pay 90% of the goods, so 150 becomes 135.
				site.Sql("INSERT INTO MemberGroup (MemberGroupID,GroupName,Discount) VALUES (2001,'CW Gold','90')");
				// members (password admin)
				site.Sql("INSERT INTO Member (MemberID,[Name],[Password],Email,GroupId,AdvancePayment,Status) VALUES "
					+ "(2011,'cw_gold','7a57a5a743894a0e','gold@example.com','2001',0,1),(2012,'cw_plain','7a57a5a743894a0e','plain@example.com','0',0,1),"
					+ "(2013,'cw_prepaid','7a57a5a743894a0e','prepaid@example.com','0',100,1)");
				// The pay form and the callback checks use each gateway row's UserID and
				// PrivateKey: the ChinaBank row's cbkey signs its form and notices, and the PayPal
				// row's UserID is the expected receiver_email.
				site.Sql("INSERT INTO Payment (PaymentID,[Name],InterfaceID,UserID,PrivateKey,SupportCoins,Description,Sort,Status) VALUES "
					+ "(2001,'CW Alipay',2,'seller@example.com','alikey','CNY','',2001,1),(2002,'CW ChinaBank',3,'20000400','cbkey','CNY','',2002,1),"
					+ "(2003,'CW PayPal',4,'shop@example.com','','CNY','',2003,1)");
				// orders the callbacks and order pages work on
				site.Sql("INSERT INTO Orders (OrderID,MemberID,OrderNo,TotalPrice,PaymentType,ShippingType,ReceiverName) VALUES "
					+ "(2101,2011,'CW2101',20,2001,1,'Owner 2101'),(2102,2011,'CW2102',20,2002,1,'Owner 2102'),(2103,2011,'CW2103',20,1,1,'Owner 2103'),"
					+ "(2104,2011,'CW2104',20,2003,1,'Owner 2104')");
				// The flag is set only after every insert ran, so an exception leaves it false for
				// the next constructor.
				seeded = true;
			}
		}

		/// <summary>
		/// Posted names of a complete receiver section. cbxSame is sent as checked, and shipping 1
		/// is the method the seeded ShippingPrice row prices for Testcity.
		/// </summary>
		private static Dictionary<string, string> Receiver(string name)
		{
			return new Dictionary<string, string> { { "txtRAddress", "1 Test Road" }, { "txtRName", name }, { "txtREmail", "r@example.com" },
				{ "txtRPhone", "123456" }, { "cbxSame", "on" }, { "rblShipping", "1" }, { "rblPayment", "1" } };
		}

		// Picks the region Testland / Testcity on a checkout-style form (the sub-area list follows the top one).
		private static Page PickRegion(Browser b, Page form)
		{
			Page p = b.DoPostBack(form, "ddlTopAreas", "", new Dictionary<string, string> { { "ddlTopAreas", "2001" } });
			// Testcity is the only child of Testland, so it comes back selected; this assert fails
			// early when the region postback did not refill the sub-area list.
			Assert.Contains("<option selected=\"selected\" value=\"2002\">Testcity</option>", p.Html);
			return p;
		}

		// Checks out the browser's cart to Testland / Testcity with shipping 1 and payment 1, plus the changes given.
		private static Page PlaceOrder(Browser b, string receiver, Dictionary<string, string> changes = null)
		{
			Dictionary<string, string> f = Receiver(receiver);
			// A change replaces the default value of its key or adds a new field, so { txtRPhone,
			// "" } posts an empty phone and { cbPayment, on } ticks a box that Receiver leaves
			// out.
			if (changes != null) foreach (KeyValuePair<string, string> c in changes) f[c.Key] = c.Value;
			// Each call loads Checkout.aspx afresh and picks the region before saving, so the
			// posted form carries the cart and shipping fee as they are now.
			return b.PostBack(PickRegion(b, b.Get("Checkout.aspx")), f, "btnSave");
		}

		private static Page AddToCart(Browser b, params int[] pids)
		{
			Page p = null;
			// Every Get with a pid adds that product to this browser's cart. The page of the last
			// add comes back, or null when no ids are given.
			foreach (int pid in pids) p = b.Get("ShoppingCart.aspx?pid=" + pid);
			return p;
		}

		private static string CartField(Page cart, string id, int line)
		{
			// Collects, in page order, input names ending in $id and __doPostBack targets ending
			// in $id (quoted as &#39; or '), and returns the one for the given cart line;
			// ElementAt throws when the cart has fewer lines.
			return Regex.Matches(cart.Html, "name=\"([^\"]*\\$" + id + ")\"|__doPostBack\\((?:&#39;|')([^&']*\\$" + id + ")")
				.Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ElementAt(line);
		}

		private static string Alert(Page p)
		{
			// Only the first double-quoted alert is found. The result is null when the page raises
			// none, so Assert.Equal against a message then fails plainly.
			Match m = Regex.Match(p.Html, "alert\\(\"([^\"]*)\"\\)");
			return m.Success ? m.Groups[1].Value : null;
		}

		private static int OrderIdOf(Page succ)
		{
			// With no OrderID in the final URL the group is empty and int.Parse throws
			// FormatException.
			return int.Parse(Regex.Match(succ.Url, "OrderID=(\\d+)").Groups[1].Value);
		}

		[Fact]
		public void ShopperFillsTheCartAndChecksOutWithRegionShippingAndGroupDiscount()
		{
			Browser b = site.NewBrowser();
			Page cart = AddToCart(b, 2001, 2002);
			Assert.Contains("CW Tea", cart.Html);
			Assert.Contains("CW Cup", cart.Html);
			cart = b.PostBack(cart, new Dictionary<string, string> { { CartField(cart, "txtQuantity", 0), "3" } }, "btnUpdate");
			Assert.Contains("<b>180.00</b>", cart.Html);
			// The delete control is a link, so the second line's __doPostBack target is posted;
			// dropping the cup leaves 3 x 50 = 150.00.
			cart = b.DoPostBack(cart, CartField(cart, "lbtDelete", 1), "");
			Assert.DoesNotContain("CW Cup", cart.Html);
			Assert.Contains("<b>150.00</b>", cart.Html);
			Assert.Contains("Checkout.aspx", cart.Html);

			// Signing in after filling the cart keeps the anonymous cart, which the checkout below
			// relies on.
			b.Login("cw_gold", "admin");
			Page form = PickRegion(b, b.Get("Checkout.aspx"));
			Assert.Contains("<b>11</b>", form.Html);  // shipping 5 + 2 x 3 items
			Page succ = b.PostBack(form, Receiver("Gold Buyer"), "btnSave");

			// items 150 - 10% group discount + shipping 11
			Assert.Contains("/CheckoutSucc.aspx?OrderID=", succ.Url);
			Assert.Contains("<b>146.00</b>", succ.Html);
			Assert.Contains("Testland,Testcity,1 Test Road", succ.Html);
			int id = OrderIdOf(succ);
			// ProductPrice 135 is already discounted, Discount keeps the group's 90, and
			// TotalPrice is 135 + 11.
			Assert.Equal("2011|146.0|135.0|11.0|90|Testland,Testcity,1 Test Road",
				site.Sql("SELECT MemberID,TotalPrice,ProductPrice,ShipPrice,Discount,ReceiverAddress FROM Orders WHERE OrderID=" + id));
			Assert.Equal("2001|3|50.0", site.Sql("SELECT ProductID,Quantity,UnitPrice FROM OrderProduct WHERE OrderID=" + id));
			// Placing the order empties this browser's cart rows, which are found through the
			// value of the MeltaRo_CartID cookie.
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM ShoppingCart WHERE ProductID IN (2001,2002) AND CartID='"
				+ b.Cookies.GetCookies(new System.Uri(site.BaseUrl))["MeltaRo_CartID"].Value + "'"));
			string orderNo = site.Sql("SELECT OrderNo FROM Orders WHERE OrderID=" + id);
			// The admin main page lists the new order by its number.
			Assert.Contains(orderNo, site.Admin().Get("Admin/Main.aspx").Html);
		}

		[Fact]
		public void CartAddsTheSelectedCustomItemsAndRefusesWhatCannotBeSold()
		{
			Browser b = site.NewBrowser();
			Page cart = AddToCart(b, 2003);
			Assert.Contains("CW-XL", cart.Html);
			Assert.DoesNotContain("CW-S", cart.Html);
			Assert.Contains("<b>85.00</b>", cart.Html);  // 80 + the selected item's 5

			// Product 2004 has IsForSale 0, so the cart alerts that the product does not exist and
			// does not add it.
			Page refused = b.Get("ShoppingCart.aspx?pid=2004");
			Assert.Equal("该商品不存在", Alert(refused));
			Assert.DoesNotContain("CW Withdrawn", refused.Html);

			// Quantity 0 for the remaining shirt line is refused, and the cart total stays 85.00.
			Page zero = b.PostBack(refused, new Dictionary<string, string> { { CartField(refused, "txtQuantity", 0), "0" } }, "btnUpdate");
			Assert.Equal("数量必须是大于0的整数", Alert(zero));
			Assert.Contains("<b>85.00</b>", zero.Html);
		}

		[Fact]
		public void CheckoutSendsAStrangerToLoginWhoseBuyNowButtonChecksOutAsTheGuest()
		{
			Browser b = site.NewBrowser();
			AddToCart(b, 2002);
			Page login = b.Get("Checkout.aspx");
			// An anonymous checkout is redirected to the login page with Checkout.aspx as
			// ReturnUrl.
			Assert.Contains("/Login.aspx?ReturnUrl=/Checkout.aspx", login.Url);
			// Posting btnBuyNow with no extra fields sends the stranger back to Checkout as a
			// guest who still holds the cart.
			Page back = b.PostBack(login, null, "btnBuyNow");
			Assert.EndsWith("/Checkout.aspx", back.Url);
			Assert.Contains("CW Cup", back.Html);
			Page succ = PlaceOrder(b, "Guest Buyer");
			Assert.Contains("<b>37.00</b>", succ.Html);  // 30 + shipping 7
			// Guest orders are stored under MemberID 2.
			Assert.Equal("2|37.0", site.Sql("SELECT MemberID,TotalPrice FROM Orders WHERE OrderID=" + OrderIdOf(succ)));
		}

		[Fact]
		public void CheckoutRefusesAClosedShopAnEmptyCartAndMissingChoices()
		{
			Browser b = site.NewBrowser();
			b.Login("cw_plain", "admin");
			// An empty cart is refused first; each later case fills the cart and leaves out one
			// receiver field, the shipping choice or the prepaid balance.
			Assert.Equal("您的购物车是空的", Alert(PlaceOrder(b, "Plain Buyer")));
			AddToCart(b, 2001);
			Assert.Equal("请完整填写收货人的姓名、地址、电子邮件和电话", Alert(PlaceOrder(b, "Plain Buyer", new Dictionary<string, string> { { "txtRPhone", "" } })));
			Assert.Equal("请选择配送方式", Alert(PlaceOrder(b, "Plain Buyer", new Dictionary<string, string> { { "rblShipping", "" } })));
			Assert.Equal("您的预付款余额不足，无法使用预付款支付", Alert(PlaceOrder(b, "Plain Buyer", new Dictionary<string, string> { { "cbPayment", "on" } })));
			// ShopStop 0 closes the shop, and the alert shows ShopStopWords. The finally reopens
			// the shop with the seeded text so other tests see it open.
			site.Sql("UPDATE Config SET ShopStop=0, ShopStopWords='CW closed for stocktaking' WHERE ConfigID=1");
			try
			{
				Assert.Equal("CW closed for stocktaking", Alert(PlaceOrder(b, "Plain Buyer")));
			}
			finally { site.Sql("UPDATE Config SET ShopStop=1, ShopStopWords='Shop is closed for maintenance' WHERE ConfigID=1"); }
			// None of the refused attempts stored an order for cw_plain.
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Orders WHERE MemberID=2012"));
		}

		[Fact]
		public void PrepaidBalancePaysTheOrderUpToTheBalance()
		{
			Browser b = site.NewBrowser();
			b.Login("cw_prepaid", "admin");
			AddToCart(b, 2002);
			Page succ = PlaceOrder(b, "Prepaid Buyer", new Dictionary<string, string> { { "cbPayment", "on" } });
			Assert.Contains("<b>0.00</b>", succ.Html);  // 37 paid from the balance of 100
			// The order records the 37 paid from the balance, the member's balance drops from 100
			// to 63, and a -37 row is written to the AdvancePayment ledger.
			Assert.Equal("37.0|37.0", site.Sql("SELECT TotalPrice,AdvancePayment FROM Orders WHERE OrderID=" + OrderIdOf(succ)));
			Assert.Equal("63.0", site.Sql("SELECT AdvancePayment FROM Member WHERE MemberID=2013"));
			Assert.Equal("-37.0", site.Sql("SELECT AdvancePayment FROM AdvancePayment WHERE MemberID=2013"));
		}

		[Fact]
		public void QuickCheckoutRecordsAnOrderWithoutLoginOrCart()
		{
			Browser b = site.NewBrowser();
			Page form = PickRegion(b, b.Get("QuickCheckout.aspx"));
			Dictionary<string, string> f = Receiver("CW Quick");
			f["txtRemark"] = "two CW cups";
			f["txtRPhone"] = "";
			// Quick checkout needs no login or cart, but it refuses an empty phone.
			Assert.Equal("收货人电话必填", Alert(b.PostBack(form, f, "btnSave")));
			f["txtRPhone"] = "555";
			Assert.Equal("下单已成功！", Alert(b.PostBack(form, f, "btnSave")));
			// Without a cart the order is stored with MemberID 0 and TotalPrice 0, and the remark
			// carries what the buyer wants.
			Assert.Equal("0|0.0|Testland,Testcity,1 Test Road|two CW cups",
				site.Sql("SELECT MemberID,TotalPrice,ReceiverAddress,Remark FROM Orders WHERE ReceiverName='CW Quick'"));
		}

		[Fact]
		public void AliPayOrdersOneProductAndSendsTheShopperToAlipay()
		{
			Browser b = site.NewBrowser();
			// The withdrawn product is refused before any form is shown.
			Assert.Equal("该商品不存在", Alert(b.Get("AliPay.aspx?Pid=2004")));
			// w is the product weight in kilograms, so 500 g gives 8 + 0.5 x 4 = 10. The finally
			// restores the per-item formula that the other checkout tests expect.
			site.Sql("UPDATE ShippingPrice SET ShippingExpression='8+w*4' WHERE ShippingPriceID=2001");
			try
			{
				Page form = PickRegion(b, b.Get("AliPay.aspx?Pid=2001"));
				// Starts from every field the page rendered, so view state and the region picked
				// above are posted along. The receiver fields are then laid over them and the
				// Alipay payment row is picked.
				Dictionary<string, string> f = Browser.FormFields(form.Html);
				foreach (KeyValuePair<string, string> c in Receiver("CW Alipay Buyer")) f[c.Key] = c.Value;
				f["rblPayment"] = "2001";
				// A btnSave entry marks that button as the one pressed.
				f["btnSave"] = "x";
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(form.Url);
				// Redirects are not followed, so the 302 and its body come back instead of the
				// page it points to.
				req.AllowAutoRedirect = false;
				Page sent = b.Send(req, Encoding.UTF8.GetBytes(string.Join("&", f.Select(x => HttpUtility.UrlEncode(x.Key) + "=" + HttpUtility.UrlEncode(x.Value ?? "")))),
					"application/x-www-form-urlencoded");

				Assert.Equal(302, sent.Status);
				string[] order = site.Sql("SELECT OrderNo,TotalPrice,ShipPrice,PaymentType,Weight FROM Orders WHERE ReceiverName='CW Alipay Buyer'").Split('|');
				Assert.Equal(new[] { "60.0", "10.0", "2001", "0.5" }, order.Skip(1).ToArray());  // 50 + shipping 8 + 0.5 kg * 4
				// The body holds the redirect address HTML-encoded, so decoding turns &amp; back
				// into & before matching.
				string to = HttpUtility.HtmlDecode(sent.Html);
				Assert.Contains("https://www.alipay.com/payto:seller@example.com?", to);
				// price carries the goods alone (50.00), and the shipping fee of 10.00 goes in
				// express_fee.
				Assert.Contains("&order_no=" + order[0] + "&price=50.00&ordinary_fee=0.00&express_fee=10.00", to);
			}
			finally { site.Sql("UPDATE ShippingPrice SET ShippingExpression='5+q*2' WHERE ShippingPriceID=2001"); }
		}

		[Fact]
		public void CheckoutSuccShowsTheSignedPayFormOfTheOrdersGatewayOnlyToItsOwner()
		{
			Browser owner = site.NewBrowser();
			owner.Login("cw_gold", "admin");
			Page succ = owner.Get("CheckoutSucc.aspx?OrderID=2102");
			Assert.Contains("CW2102", succ.Html);
			Assert.Contains("action=https://pay3.chinabank.com.cn/PayGate", succ.Html);
			Assert.Contains("document.frmPay.submit()", succ.Html);
			// Reads the value of a hidden field rendered as name=N value='...' in the pay form.
			System.Func<string, string> v = n => Regex.Match(succ.Html, "name=" + n + " value='([^']*)'").Groups[1].Value;
			Assert.Equal("20.00", v("v_amount"));
			// The bank is sent back to ChinaBankReceive.aspx with this order's id.
			Assert.EndsWith("/ChinaBankReceive.aspx?OrderID=2102", v("v_url"));
			// The expected signature is the upper-case Md5 of v_amount, v_moneytype, v_oid, v_mid
			// and v_url followed by the payment row's key cbkey.
			Assert.Equal(Md5(v("v_amount") + v("v_moneytype") + v("v_oid") + v("v_mid") + v("v_url") + "cbkey").ToUpper(), v("v_md5info"));
			// Order 2101 gets the Alipay link of its own payment row instead.
			Assert.Contains("alipay.com/payto:seller@example.com", owner.Get("CheckoutSucc.aspx?OrderID=2101").Html);
			Assert.DoesNotContain("frmPay", owner.Get("CheckoutSucc.aspx?OrderID=2103").Html);  // cash on delivery

			Browser other = site.NewBrowser();
			other.Login("cw_plain", "admin");
			// Another signed-in member gets the login alert and sees neither the order number nor
			// the pay form.
			Page refused = other.Get("CheckoutSucc.aspx?OrderID=2102");
			Assert.Equal("请先登录", Alert(refused));
			Assert.DoesNotContain("CW2102", refused.Html);
			Assert.DoesNotContain("frmPay", refused.Html);
		}

		[Fact]
		public void OrderPrintShowsTheOrderOnlyToItsOwner()
		{
			Browser owner = site.NewBrowser();
			owner.Login("cw_gold", "admin");
			Page print = owner.Get("OrderPrint.aspx?OrderID=2103");
			Assert.Contains("CW2103", print.Html);
			Assert.Contains("Owner 2103", print.Html);
			Assert.Contains("<b>20.00</b>", print.Html);

			Browser other = site.NewBrowser();
			other.Login("cw_plain", "admin");
			// Both another member and a browser that never signed in are refused.
			foreach (Browser b in new[] { other, site.NewBrowser() })
			{
				Page refused = b.Get("OrderPrint.aspx?OrderID=2103");
				Assert.Equal("请先登录", Alert(refused));
				Assert.DoesNotContain("Owner 2103", refused.Html);
			}
		}

		[Fact]
		public void PayPalReturnPageShowsTheOrderToItsBuyer()
		{
			// OrderComplete serves OrderPrint, whose owner check OrderPrintShowsTheOrderOnlyToItsOwner covers
			Browser owner = site.NewBrowser();
			owner.Login("cw_gold", "admin");
			Page done = owner.Get("OrderComplete.aspx?orderID=2104");
			Assert.Contains("CW2104", done.Html);
			Assert.Contains("Owner 2104", done.Html);
		}

		private static Dictionary<string, string> AlipayNotice(string msgId, string orderNo, string action)
		{
			// Every field the notice carries starts empty. The caller's msg_id, order_no and
			// action are set over them, and gross 20.00 matches the seeded orders' total.
			Dictionary<string, string> f = new[] { "gross", "buyer_email", "buyer_name", "buyer_address", "buyer_zipcode", "buyer_tel", "buyer_mobile", "date", "ac" }
				.ToDictionary(k => k, k => "");
			f["msg_id"] = msgId;
			f["order_no"] = orderNo;
			f["action"] = action;
			f["gross"] = "20.00";
			return f;
		}

		[Fact]
		public void AlipayNoticeMarksTheOrderPaidOnlyWhenAlipayConfirmsIt()
		{
			Browser gateway = site.NewBrowser();
			// Before the verify request below, the same notice is answered Error and the order
			// stays unpaid.
			Assert.Equal("Error", gateway.Post("AlipayReceive.aspx", AlipayNotice("cw2101", "CW2101", "sendOff")).Html);
			Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2101"));

			gateway.Get("PaymentGateway.axd?verify=cw2101");
			Dictionary<string, string> tooLittle = AlipayNotice("cw2101", "CW2101", "sendOff");
			// A gross of 0.01 against the order's 20 is refused even after verification.
			tooLittle["gross"] = "0.01";
			Assert.Equal("Error", gateway.Post("AlipayReceive.aspx", tooLittle).Html);
			Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2101"));
			// sendOff sets PayStatus 2 and leaves ShippingStatus 0; checkOut then sets
			// ShippingStatus 2.
			Assert.Equal("Y", gateway.Post("AlipayReceive.aspx", AlipayNotice("cw2101", "CW2101", "sendOff")).Html);
			Assert.Equal("2|0", site.Sql("SELECT PayStatus,ShippingStatus FROM Orders WHERE OrderID=2101"));
			Assert.Equal("Y", gateway.Post("AlipayReceive.aspx", AlipayNotice("cw2101", "CW2101", "checkOut")).Html);
			Assert.Equal("2|2", site.Sql("SELECT PayStatus,ShippingStatus FROM Orders WHERE OrderID=2101"));

			// Only PayStatus is reset, so ShippingStatus stays 2. A notice without buyer_tel is
			// still accepted and pays the order again.
			site.Sql("UPDATE Orders SET PayStatus=0 WHERE OrderID=2101");
			Dictionary<string, string> withoutPhone = AlipayNotice("cw2101", "CW2101", "sendOff");
			withoutPhone.Remove("buyer_tel");
			Assert.Equal("Y", gateway.Post("AlipayReceive.aspx", withoutPhone).Html);
			Assert.Equal("2|2", site.Sql("SELECT PayStatus,ShippingStatus FROM Orders WHERE OrderID=2101"));
		}

		private static Dictionary<string, string> BankNotice(string status, string key, string amount = "20.00")
		{
			Dictionary<string, string> f = new Dictionary<string, string> { { "v_oid", "20240101-20000400-120000" }, { "v_pstatus", status },
				{ "v_pstring", "CW bank says " + status }, { "v_pmode", "card" }, { "v_amount", amount }, { "v_moneytype", "0" }, { "remark1", "" }, { "remark2", "" } };
			// The signature is the upper-case Md5 of v_oid, v_pstatus, v_amount and v_moneytype
			// followed by the key, so a notice signed with any key but cbkey does not match order
			// 2102.
			f["v_md5str"] = Md5(f["v_oid"] + status + f["v_amount"] + f["v_moneytype"] + key).ToUpper();
			return f;
		}

		[Fact]
		public void ChinaBankReturnMarksTheOrderPaidOnlyWhenSignedWithThePaymentsKey()
		{
			Browser bank = site.NewBrowser();
			Assert.Contains("MD5校验码错误！", bank.Post("ChinaBankReceive.aspx?OrderID=2102", BankNotice("20", "wrongkey")).Html);
			// Status 30 is answered as a failed payment even when correctly signed.
			Assert.Contains("支付失败!", bank.Post("ChinaBankReceive.aspx?OrderID=2102", BankNotice("30", "cbkey")).Html);
			Assert.Contains("MD5校验码错误！", bank.Post("ChinaBankReceive.aspx?OrderID=2102", BankNotice("20", "cbkey", "0.01")).Html);  // another payment's
			Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2102"));

			// Only status 20, signed with cbkey over the order's 20.00, marks the order paid and
			// writes the bank's v_oid into ManageHistory.
			Page paid = bank.Post("ChinaBankReceive.aspx?OrderID=2102", BankNotice("20", "cbkey"));
			Assert.Contains("支付成功!", paid.Html);
			Assert.Contains("CW2102", paid.Html);
			Assert.Equal("2", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2102"));
			Assert.Contains("20240101-20000400-120000", site.Sql("SELECT ManageHistory FROM Orders WHERE OrderID=2102"));
		}

		[Fact]
		public void PayOnlineReceiveShowsTheBanksWordOnlyWhenSignedWithItsKey()
		{
			Browser bank = site.NewBrowser();
			// PayOnlineReceive accepts the key test and shows the bank's v_pstring; a notice
			// signed with the payment row's cbkey is refused without showing it.
			Assert.Contains("CW bank says 20", bank.Post("PayOnlineReceive.aspx", BankNotice("20", "test")).Html);
			Page bad = bank.Post("PayOnlineReceive.aspx", BankNotice("20", "cbkey"));
			Assert.Contains("MD5校验码错误！", bad.Html);
			Assert.DoesNotContain("CW bank says", bad.Html);
		}

		[Fact]
		public void PayPalIpnMarksTheOrderPaidOnlyWhenPayPalVerifiesItsTransaction()
		{
			Browser paypal = site.NewBrowser();
			// Builds a notice for order 2104 (custom) whose receiver_email and mc_gross match the
			// PayPal payment row and the order total.
			System.Func<string, string, Dictionary<string, string>> ipn = (order, txn) => new Dictionary<string, string> {
				{ "txn_type", "web_accept" }, { "custom", order }, { "txn_id", txn }, { "payment_status", "Completed" },
				{ "payer_email", "payer@example.com" }, { "first_name", "CW" }, { "item_name1", "CW order" }, { "quantity1", "1" },
				{ "receiver_email", "shop@example.com" }, { "mc_gross", "20.00" } };
			// Before any verify request the transaction is not booked.
			paypal.Post("OrderReply.aspx", ipn("2104", "CW2104TXN00000001"));
			Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2104"));

			paypal.Get("PaymentGateway.axd?verify=CW2104TXN0000001");  // 16 characters: not a PayPal transaction id
			paypal.Post("OrderReply.aspx", ipn("2104", "CW2104TXN0000001"));
			Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2104"));

			// Once this 17-character id is verified, each notice below with one wrong field still
			// leaves the order unpaid.
			paypal.Get("PaymentGateway.axd?verify=CW2104TXN00000001");
			foreach (string[] wrong in new[] { new[] { "payment_status", "Pending" }, new[] { "receiver_email", "other@example.com" }, new[] { "mc_gross", "0.01" } })
			{
				Dictionary<string, string> notice = ipn("2104", "CW2104TXN00000001");
				notice[wrong[0]] = wrong[1];
				paypal.Post("OrderReply.aspx", notice);
				Assert.Equal("0", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2104"));
			}
			// The matching notice is answered 200 and sets PayStatus 2.
			Assert.Equal(200, paypal.Post("OrderReply.aspx", ipn("2104", "CW2104TXN00000001")).Status);
			Assert.Equal("2", site.Sql("SELECT PayStatus FROM Orders WHERE OrderID=2104"));
			paypal.Post("OrderReply.aspx", ipn("2104", "CW2104TXN00000001"));  // a repeated notice books nothing more
			// ManageHistory holds the PayPal entry only once.
			Assert.Single(Regex.Matches(site.Sql("SELECT ManageHistory FROM Orders WHERE OrderID=2104"), "Paypal"));
		}
	}
}
