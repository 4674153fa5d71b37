/*
 * Drives the shop's back-office order, chart and moderation pages end to end through a shared site
 * fixture. Tests seed rows with raw SQL, load pages in a logged-in Browser and post forms or
 * postbacks back, then check both the returned HTML and the database. The private helpers seed
 * orders, products and a limited clerk. They also pull menu links, table rows, postback targets,
 * field names and chart points out of rendered HTML by regular expression. Seeding deletes or
 * ignores existing rows by fixed id, so a test can run again on the same database, and site.Sql
 * returns columns joined by "|", which most assertions compare against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace quatetra.Tests
{
	// Back office: order list and print, order processing, order numbers, order feedback, sales chart, reviews and
	// guestbook moderation. Rows use ids 4000-4999.
	[Collection("site")]
	public class OrderAdminTests
	{
		/// <summary>
		/// Fixture shared across the "site" collection; its database and mail sink outlive each
		/// test, so rows use fixed ids and mail counts are compared with an earlier count.
		/// </summary>
		private readonly SiteFixture site;
		public OrderAdminTests(SiteFixture site)
		{
			this.site = site;
			// INSERT OR IGNORE because xUnit builds a new instance for each test, so this runs
			// before every test and must not fail once buyer 4000 exists.
			site.Sql("INSERT OR IGNORE INTO Member (MemberID,Name,Password,Email) VALUES (4000,'buyer4000','7a57a5a743894a0e','buyer4000@example.com')");
		}

		// An order of member 4000, placed daysAgo days ago, with one line of `quantity` x product `productID` (0: none).
		private void Order(int id, string flags = "", int daysAgo = 0, decimal total = 10, int productID = 0, int quantity = 1, int memberID = 4000, int score = 0)
		{
			// The order is removed first so a rerun can insert the fixed id again; the line below
			// shares the order's id, so it is cleared by the same id.
			site.Sql("DELETE FROM Orders WHERE OrderID=" + id);
			site.Sql("DELETE FROM OrderProduct WHERE OrderID=" + id);
			// OrderNo is "ORD" plus the id, the text tests look for in pages; OrderTime uses
			// SQLite's datetime with a negative day offset, so daysAgo 17 gives the current local
			// time 17 days back.
			site.Sql("INSERT INTO Orders (OrderID,MemberID,OrderNo,TotalPrice,PaymentType,ShippingType,Score,OrderTime) VALUES (" + id + "," + memberID
				+ ",'ORD" + id + "'," + total + ",1,1," + score + ",datetime('now','localtime','-" + daysAgo + " days'))");
			// flags is spliced in as a SET list, e.g. "IsConfirmed=1,PayStatus=2", after the
			// insert so any column can be set without widening the INSERT.
			if (flags != "") site.Sql("UPDATE Orders SET " + flags + " WHERE OrderID=" + id);
			// The line uses the order id as its own id, unit price 10 and SubPrice 10 × quantity,
			// so quantity 3 gives 30; its name is "Widget" plus the product id, as in Product.
			if (productID != 0)
				site.Sql("INSERT INTO OrderProduct (OrderProductID,OrderID,ProductID,Quantity,UnitPrice,SubPrice,ProductName) VALUES ("
					+ id + "," + id + "," + productID + "," + quantity + ",10," + (10 * quantity) + ",'Widget" + productID + "')");
		}

		private void Product(int id, int storage, int miniNum)
		{
			// Replaced on each call so Storage and MiniNum start from the given values in every
			// run.
			site.Sql("DELETE FROM Product WHERE ProductID=" + id);
			site.Sql("INSERT INTO Product (ProductID,Name,Storage,MiniNum) VALUES (" + id + ",'Widget" + id + "'," + storage + "," + miniNum + ")");
		}

		// A Flag-1 administrator (order clerk) with the given powers, logged in.
		private Browser Clerk(string power)
		{
			// Member 4010 stores the same password value as buyer 4000, and both are logged in
			// with "admin".
			site.Sql("INSERT OR IGNORE INTO Member (MemberID,Name,Password,Email) VALUES (4010,'clerk4010','7a57a5a743894a0e','clerk4010@example.com')");
			// The Admin row is rewritten on each call so the power passed in replaces whatever an
			// earlier test left.
			site.Sql("DELETE FROM Admin WHERE AdminID=4010");
			site.Sql("INSERT INTO Admin (AdminID,Flag,Power,MemberID) VALUES (4010,1,'" + power + "',4010)");
			Browser b = site.NewBrowser();
			b.Login("clerk4010", "admin");
			return b;
		}

		// Posts the form back as a browser does; a null value leaves the field out (an unticked checkbox).
		private static Page Submit(Browser b, Page page, IDictionary<string, string> changes, string button)
		{
			// Starts from every field the form renders, so view state and untouched inputs go back
			// as a browser would send them.
			Dictionary<string, string> fields = Browser.FormFields(page.Html);
			foreach (KeyValuePair<string, string> c in changes)
				if (c.Value == null) fields.Remove(c.Key); else fields[c.Key] = c.Value;
			// An ASP.NET button counts as clicked when its name is in the post, so any value
			// works; null leaves it out for posts driven by __EVENTTARGET.
			if (button != null) fields[button] = "x";
			// Posting to page.Url keeps the query string, such as the OrderID of an order page.
			return b.Post(page.Url, fields);
		}

		// The URL of the admin menu (Left.aspx) link with this text.
		private static string Menu(Browser b, string text)
		{
			// text goes into the pattern unescaped, so it must hold no regex metacharacters. The
			// menu captions used here hold none, and a match also proves the logged-in admin is
			// offered that entry.
			Match m = Regex.Match(b.Get("Admin/Left.aspx").Html, @"<a href=""([^""]+)""[^>]*>" + text + "</a>");
			Assert.True(m.Success, text + " not in the admin menu");
			// Menu hrefs are relative to the Admin folder, so the folder is prefixed for
			// Browser.Get.
			return "Admin/" + m.Groups[1].Value;
		}

		// The table row holding `text`.
		private static string Row(Page page, string text)
		{
			// Rows match lazily up to the first </tr>, so a row with a nested table is cut short.
			// The first row containing text wins, which is why callers pass text unique to one
			// row, such as "ORD4101".
			string row = Regex.Matches(page.Html, @"<tr\b.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).FirstOrDefault(r => r.Contains(text));
			// The failure message carries the page to show what was rendered instead.
			Assert.True(row != null, "no row with " + text + " in\n" + page);
			return row;
		}

		// The __doPostBack targets (grid command links) of the row holding `text`.
		private static List<string> Targets(Page page, string text)
		{
			// ASP.NET renders the quotes around the target as &#39;, so the capture runs to the
			// next &. Targets come back in page order; tests use the first as edit or save and the
			// second as delete.
			return Regex.Matches(Row(page, text), @"__doPostBack\(&#39;([^&]+)&#39;").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
		}

		// The name of the form field of the row holding `text` whose name ends with `id`.
		private static string Field(Page page, string text, string id)
		{
			// Row controls are named by their container path joined with $, so matching "$" + id
			// at the end finds, e.g., a row's deleteCheckbox whatever its row index.
			Match m = Regex.Match(Row(page, text), @"name=""([^""]*\$" + id + @")""");
			Assert.True(m.Success, id + " not in the row of " + text);
			return m.Groups[1].Value;
		}

		/// <summary>
		/// Returns the HTML of one chart series, from its header up to the next &lt;th or the end
		/// of the page.
		/// </summary>
		private static string Values(string html, string series)
		{
			// The header text must be followed by a space, so the series name is matched as a
			// whole word at the start of the caption.
			int at = html.IndexOf("<th colspan=\"2\">" + series + " ");
			Assert.True(at >= 0, series + " not in the chart:\n" + html);
			// Skipping 10 characters passes "<th colspa" of the series' own header, so the IndexOf
			// below finds the next series' header rather than this one.
			string part = html.Substring(at + 10);
			int end = part.IndexOf("<th");
			return end < 0 ? part : part.Substring(0, end);
		}

		// The chart points of one series, as "label=value".
		private static List<string> Points(Page page, string series)
		{
			// Each point is a two-cell row; label and value are joined, giving e.g. "4:00=30.5".
			return Regex.Matches(Values(page.Html, series), @"<tr><td>([^<]*)</td><td>([^<]*)</td></tr>").Cast<Match>()
				.Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToList();
		}

		[Fact]
		public void OrderListFiltersByStatusAndDateAndPrintsTheFilteredList()
		{
			// All three orders match the OrderID keyword "410": 4101 confirmed and paid 17 days
			// ago, 4102 unconfirmed, and 4103 confirmed but 40 days ago, outside the 20-day range
			// searched below.
			Order(4101, "IsConfirmed=1,PayStatus=2", 17);
			Order(4102, "IsConfirmed=0", 17);
			Order(4103, "IsConfirmed=1", 40);
			Browser b = site.Admin();
			Page list = b.Get(Menu(b, "订单列表"));
			string from = DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd"), to = DateTime.Today.ToString("yyyy-MM-dd");
			// Keyword, confirmed filter and date range combine, so only 4101 survives: 4102 fails
			// IsConfirmed and 4103 the date range.
			Page found = b.PostBack(list, new Dictionary<string, string> { { "ddlKeyType", "OrderID" }, { "txtKeyword", "410" },
				{ "ddlConfirmed", "1" }, { "txtDateFrom", from }, { "txtDateTo", to } }, "btnSearch");
			// The search redirects to a URL carrying the filters in its query string.
			Assert.Contains("IsConfirmed=1", found.Url);
			Assert.Contains("ORD4101", found.Html);
			Assert.DoesNotContain("ORD4102", found.Html);
			Assert.DoesNotContain("ORD4103", found.Html);
			// The status tags are read from 4101's own row, so they prove this order shows as
			// confirmed and paid.
			Assert.Contains("[已确认]", Row(found, "ORD4101"));
			Assert.Contains("[已付款]", Row(found, "ORD4101"));

			// The print button answers with a script that opens the print page, not with the list
			// itself.
			Page printed = b.PostBack(found, null, "bt_print");
			Assert.Contains("window.open('OrderListPrint.aspx'", printed.Html);
			// Fetched without a query string, the print page still shows only 4101, so the earlier
			// filter reaches it without being in the URL.
			Page print = b.Get("Admin/OrderListPrint.aspx");
			Assert.Contains("ORD4101", print.Html);
			Assert.Contains("buyer4000", print.Html);
			Assert.DoesNotContain("ORD4102", print.Html);
			Assert.DoesNotContain("ORD4103", print.Html);
		}

		[Fact]
		public void OrderListDeletesTheCheckedOrdersWithTheirLinesAndFeedback()
		{
			// Both orders carry a line for product 4200, so removal of order lines can be counted.
			Order(4201, productID: 4200);
			Order(4202, productID: 4200);
			// Feedback rows reuse the order ids and are cleared first for reruns.
			site.Sql("DELETE FROM OrderReview WHERE OrderReviewID IN (4201,4202)");
			site.Sql("INSERT INTO OrderReview (OrderReviewID,OrderID,Body) VALUES (4201,4201,'where is it'),(4202,4202,'thanks')");
			Browser b = site.Admin();
			// The OrderID filter 420 lists both 4201 and 4202.
			Page list = b.Get("Admin/OrderList.aspx?OrderID=420");

			// Deleting with no box ticked only warns; the count below proves nothing was removed.
			Page none = b.PostBack(list, null, "btnDelete");
			Assert.Contains("请先选择订单再进行删除操作", none.Html);
			Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM Orders WHERE OrderID=4201"));

			// Only 4201's checkbox is ticked, found through its row so the generated name need not
			// be known.
			Page after = b.PostBack(list, new Dictionary<string, string> { { Field(list, "ORD4201", "deleteCheckbox"), "on" } }, "btnDelete");
			Assert.DoesNotContain("ORD4201", after.Html);
			Assert.Contains("ORD4202", after.Html);
			// The order, its line and its feedback go together; the subqueries return the three
			// counts as "a|b|c".
			Assert.Equal("0|0|0", site.Sql("SELECT (SELECT COUNT(*) FROM Orders WHERE OrderID=4201),(SELECT COUNT(*) FROM OrderProduct WHERE OrderID=4201),(SELECT COUNT(*) FROM OrderReview WHERE OrderID=4201)"));
			// 4202 was not ticked and keeps all three.
			Assert.Equal("1|1|1", site.Sql("SELECT (SELECT COUNT(*) FROM Orders WHERE OrderID=4202),(SELECT COUNT(*) FROM OrderProduct WHERE OrderID=4202),(SELECT COUNT(*) FROM OrderReview WHERE OrderID=4202)"));
		}

		[Fact]
		public void AFlag1AdminSeesAndProcessesOnlyTheOrdersAssignedToIt()
		{
			// 4301 will be assigned to the clerk, and 4302 stays unassigned.
			Order(4301);
			Order(4302);
			// OrderManage alone makes the clerk a Flag-1 admin, limited to orders assigned to it.
			Browser clerk = Clerk("OrderManage|");
			Browser b = site.Admin();
			Page list = b.Get("Admin/OrderList.aspx?OrderID=4301");
			// The full admin's list offers clerk4010 in the managers drop-down.
			Assert.Contains("clerk4010", list.Html);
			// The assignment is stored in Orders.LastModify as the clerk's AdminID.
			b.PostBack(list, new Dictionary<string, string> { { Field(list, "ORD4301", "ddlManagers"), "4010" } }, "btnUpdateManagers");
			Assert.Equal("4010", site.Sql("SELECT LastModify FROM Orders WHERE OrderID=4301"));

			// The clerk's unfiltered list shows only its own order and none of the delete or
			// assignment controls.
			Page mine = clerk.Get("Admin/OrderList.aspx");
			Assert.Contains("ORD4301", mine.Html);
			Assert.DoesNotContain("ORD4302", mine.Html);
			Assert.DoesNotContain("deleteCheckbox", mine.Html);
			Assert.DoesNotContain("btnDelete", mine.Html);
			Assert.DoesNotContain("ddlManagers", mine.Html);

			// cb1 is the confirm box; saving an order not assigned to the clerk is refused, and
			// IsConfirmed stays 0.
			Page other = clerk.Get("Admin/OrderModify.aspx?OrderID=4302");
			Page refused = clerk.PostBack(other, new Dictionary<string, string> { { "cb1", "on" } }, "btnSave");
			Assert.Contains("你没有管理此订单的权限", refused.Html);
			Assert.Equal("0", site.Sql("SELECT IsConfirmed FROM Orders WHERE OrderID=4302"));
			Page own = clerk.Get("Admin/OrderModify.aspx?OrderID=4301");
			Assert.Contains("保存成功", clerk.PostBack(own, new Dictionary<string, string> { { "cb1", "on" } }, "btnSave").Html);
			// Saving its own order confirms it and leaves LastModify as the clerk's id.
			Assert.Equal("1|4010", site.Sql("SELECT IsConfirmed,LastModify FROM Orders WHERE OrderID=4301"));
		}

		[Fact]
		public void PagesRefuseAnAdminWithoutTheirPower()
		{
			Order(4303);
			Browser clerk = Clerk("OrderManage|");
			// OrderManage is enough for the order list.
			Assert.DoesNotContain("您没有此权限", clerk.Get("Admin/OrderList.aspx").Html);
			// Pages needing another power answer with the refusal text and a script sending the
			// browser to Main.aspx.
			foreach (string page in new[] { "Admin/OrderNumberRule.aspx", "Admin/OrderReview.aspx" })
			{
				string html = clerk.Get(page).Html;
				Assert.Contains("您没有此权限，请向超级管理员申请", html);
				Assert.Contains("this.location = \"Main.aspx\"", html);
			}
			// Powers are "Name|" strings, and the change takes effect without a new login:
			// OrderReview alone removes order editing and grants the feedback page.
			site.Sql("UPDATE Admin SET Power='OrderReview|' WHERE AdminID=4010");
			Assert.Contains("您没有此权限", clerk.Get("Admin/OrderModify.aspx?OrderID=4303").Html);
			Assert.DoesNotContain("您没有此权限", clerk.Get("Admin/OrderReview.aspx").Html);
		}

		[Fact]
		public void SavingAnOrderKeepsItsStatusAndMovesStockAndPoints()
		{
			// INSERT OR REPLACE resets the buyer's points to 100 on every run.
			site.Sql("INSERT OR REPLACE INTO Member (MemberID,Name,Password,Email,Score) VALUES (4400,'buyer4400','7a57a5a743894a0e','buyer4400@example.com',100)");
			Product(4400, 10, -1);
			// Three units of a product with stock 10, and 7 points the buyer gains once the order
			// is saved through.
			Order(4401, productID: 4400, quantity: 3, memberID: 4400, score: 7);
			// IsDiscount=1 is shown as 是 in the order line.
			site.Sql("UPDATE OrderProduct SET IsDiscount=1 WHERE OrderID=4401");
			Browser b = site.Admin();
			// The order list links the order to its edit page.
			string link = Regex.Match(Row(b.Get("Admin/OrderList.aspx?OrderID=4401"), "ORD4401"), @"href=""(OrderModify.aspx[^""]*)""").Groups[1].Value;
			Assert.Equal("OrderModify.aspx?OrderID=4401", link);
			Page order = b.Get("Admin/" + link);
			Assert.Contains("<td>是</td>", Row(order, "Widget4400"));
			Assert.Contains("[未发货]", order.Html);

			// cb1 to cb4 set confirmed, paid, shipped and finished, matching the four status
			// columns checked below.
			Page saved = Submit(b, order, new Dictionary<string, string> { { "cb1", "on" }, { "cb2", "on" }, { "cb3", "on" }, { "cb4", "on" },
				{ "txtMessage", "sent by EMS 4401" } }, "btnSave");
			Assert.Contains("保存成功", saved.Html);
			// The flags become 1|2|2|1 with IsCancelled 0, and LastModify is the saving admin's
			// id, 1.
			Assert.Equal("1|2|2|1|0|1", site.Sql("SELECT IsConfirmed,PayStatus,ShippingStatus,IsFinished,IsCancelled,LastModify FROM Orders WHERE OrderID=4401"));
			// Shipping takes the 3 units, so stock goes from 10 to 7, and the points go from 100
			// to 107.
			Assert.Equal("7", site.Sql("SELECT Storage FROM Product WHERE ProductID=4400"));
			Assert.Equal("107", site.Sql("SELECT Score FROM Member WHERE MemberID=4400"));
			Page again = b.Get("Admin/OrderModify.aspx?OrderID=4401");
			Assert.Contains("sent by EMS 4401", again.Html);
			Assert.Contains("Modified By admin", again.Html);
			// The form renders the shipped box ticked, so a plain resubmit keeps the shipped
			// state.
			Assert.Matches("name=\"cb3\" checked", again.Html);
			Assert.Contains("[已发货]", again.Html);

			// saving again as shipped does not take the stock twice; un-shipping and un-finishing give stock and points back
			Submit(b, again, new Dictionary<string, string>(), "btnSave");
			// A second save while shipped leaves stock at 7.
			Assert.Equal("7", site.Sql("SELECT Storage FROM Product WHERE ProductID=4400"));
			// The null values drop cb3 and cb4 from the post, as unticked boxes would be.
			Submit(b, b.Get("Admin/OrderModify.aspx?OrderID=4401"), new Dictionary<string, string> { { "cb3", null }, { "cb4", null } }, "btnSave");
			Assert.Equal("1|2|0|0", site.Sql("SELECT IsConfirmed,PayStatus,ShippingStatus,IsFinished FROM Orders WHERE OrderID=4401"));
			// Un-shipping returns the 3 units (7 + 3 = 10), and un-finishing takes the 7 points
			// back (107 − 7 = 100).
			Assert.Equal("10", site.Sql("SELECT Storage FROM Product WHERE ProductID=4400"));
			Assert.Equal("100", site.Sql("SELECT Score FROM Member WHERE MemberID=4400"));
		}

		[Fact]
		public void ShippingDownToTheMinimumMailsTheLowStockWarningToTheShop()
		{
			SmtpSink mail = site.Mail;
			// Product 4500 ships 2 of 20 and ends at 18, above its minimum of 5; product 4501
			// ships 2 of 6 and ends at 4, below 5.
			Product(4500, 20, 5);
			Product(4501, 6, 5);
			Order(4501, productID: 4500, quantity: 2);
			Order(4502, productID: 4501, quantity: 2);
			Browser b = site.Admin();
			int before = mail.Messages.Count;
			// Ticking only cb3 ships the order and takes its stock.
			b.PostBack(b.Get("Admin/OrderModify.aspx?OrderID=4501"), new Dictionary<string, string> { { "cb3", "on" } }, "btnSave");
			Assert.Equal("18", site.Sql("SELECT Storage FROM Product WHERE ProductID=4500"));
			// 18 is still above the minimum, so no mail is sent.
			Assert.Equal(before, mail.Messages.Count);

			b.PostBack(b.Get("Admin/OrderModify.aspx?OrderID=4502"), new Dictionary<string, string> { { "cb3", "on" } }, "btnSave");
			Assert.Equal("4", site.Sql("SELECT Storage FROM Product WHERE ProductID=4501"));
			// Exactly one warning, for 4501, is the first message after the earlier count.
			Assert.Equal(before + 1, mail.Messages.Count);
			string message = mail.Messages[before];
			// Only the To header line is checked, so the address appearing elsewhere in the
			// message would not pass.
			Assert.Contains("shop@example.com", Regex.Match(message, @"^To:.*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Value);
			Assert.Contains("Low stock: Widget4501 (#4501)", message);
		}

		[Fact]
		public void OrderNumberRuleGivesTheNextOrderItsNumber()
		{
			// The Config column holds rule, time format and length joined by "|"; it is read first
			// so the finally block can restore it.
			string rule = site.Sql("SELECT OrderNumberRule FROM Config WHERE ConfigID=1");
			try
			{
				Browser b = site.Admin();
				Page page = b.Get(Menu(b, "订单号规则"));
				// The form shows the same three values, joined in the same order for comparison.
				Assert.Equal(rule, string.Join("|", new[] { "txtOrderNumberRule", "txtTimeFormat", "txtOrderNum" }.Select(f => Browser.FormFields(page.Html)[f])));
				// The time format yyyyMM and length 8 saved here are what the checkout below must
				// apply.
				Page saved = b.PostBack(page, new Dictionary<string, string> { { "txtOrderNumberRule", "N{Area}{Time}-{Number}" }, { "txtTimeFormat", "yyyyMM" }, { "txtOrderNum", "8" } }, "btnSave");
				Assert.Contains("设置成功", saved.Html);
				Assert.Equal("N{Area}{Time}-{Number}|yyyyMM|8", site.Sql("SELECT OrderNumberRule FROM Config WHERE ConfigID=1"));
				// a length that is no number is refused and changes nothing
				Assert.DoesNotContain("设置成功", b.PostBack(page, new Dictionary<string, string> { { "txtOrderNumberRule", "X{Number}" }, { "txtOrderNum", "eight" } }, "btnSave").Html);
				Assert.Equal("N{Area}{Time}-{Number}|yyyyMM|8", site.Sql("SELECT OrderNumberRule FROM Config WHERE ConfigID=1"));

				// the next order, placed through checkout from a cart holding product 4600
				Product(4600, 50, -1);
				// Prices let the cart line below be checked out.
				site.Sql("UPDATE Product SET MarketPrice=12, MemberPrice=10 WHERE ProductID=4600");
				site.Sql("DELETE FROM ShoppingCart WHERE RecordID=4600");
				site.Sql("INSERT INTO ShoppingCart (RecordID,CartID,Quantity,ProductID) VALUES (4600,'cart-4600',2,4600)");
				Browser shopper = site.NewBrowser();
				shopper.Login("buyer4000", "admin");
				// The cart cookie is set by hand, so checkout finds the seeded cart without adding
				// items through the shop.
				shopper.Cookies.Add(new Uri(site.BaseUrl), new System.Net.Cookie("MeltaRo_CartID", "cart-4600"));
				// Checkout with areas 1 and 2 and shipping and payment 1 places the order whose
				// number is checked.
				shopper.PostBack(shopper.Get("Checkout.aspx"), new Dictionary<string, string> { { "ddlTopAreas", "1" }, { "ddlSubAreas", "2" },
					{ "txtRAddress", "1 Road" }, { "txtRName", "Receiver4600" }, { "txtREmail", "r4600@example.com" }, { "txtRPhone", "123" },
					{ "cbxSame", "on" }, { "rblShipping", "1" }, { "rblPayment", "1" } }, "btnSave");
				// The receiver name identifies the new order, because its id is assigned by the
				// site.
				string[] placed = site.Sql("SELECT OrderID,OrderNo FROM Orders WHERE ReceiverName='Receiver4600'").Split('|');
				Assert.Equal(2, placed.Length);
				// The expected number is "N", then "CN" for {Area} with these areas, then the
				// month as yyyyMM and the OrderID padded to 8 digits, so OrderID 57 ends in
				// "-00000057".
				Assert.Equal("NCN" + DateTime.Now.ToString("yyyyMM") + "-" + int.Parse(placed[0]).ToString("D8"), placed[1]);
			}
			finally
			{
				// The old rule is written back even when an assertion fails, so other tests see
				// the original numbering.
				site.Sql("UPDATE Config SET OrderNumberRule='" + rule + "' WHERE ConfigID=1");
				// Order lines are removed before the orders because the subquery finds them
				// through Orders.
				site.Sql("DELETE FROM OrderProduct WHERE OrderID IN (SELECT OrderID FROM Orders WHERE ReceiverName='Receiver4600')");
				site.Sql("DELETE FROM Orders WHERE ReceiverName='Receiver4600'");
				site.Sql("DELETE FROM ShoppingCart WHERE CartID='cart-4600'");
			}
		}

		[Fact]
		public void OrderFeedbackReplyIsSavedAndDeleteRemovesIt()
		{
			Order(4701);
			site.Sql("DELETE FROM OrderReview WHERE OrderReviewID IN (4701,4702)");
			// Two messages on 4701: one to answer and one to delete.
			site.Sql("INSERT INTO OrderReview (OrderReviewID,OrderID,Body,Type) VALUES (4701,4701,'Where is parcel 4701?',1),(4702,4701,'Spam 4702',1)");
			Browser b = site.Admin();
			Page reviews = b.Get(Menu(b, "订单留言"));
			// The feedback list shows each message with its order number.
			Assert.Contains("ORD4701", Row(reviews, "Where is parcel 4701?"));

			// The first postback target in the message's row opens it for editing.
			Page edit = b.DoPostBack(reviews, Targets(reviews, "Where is parcel 4701?")[0], "");
			// In edit mode the row holds a txtReply box, and its full generated name is needed to
			// fill it.
			string reply = Field(edit, "txtReply", "txtReply");
			// The edit row's first target saves the reply typed into it.
			Page saved = b.DoPostBack(edit, Targets(edit, "txtReply")[0], "", new Dictionary<string, string> { { reply, "Shipped today" } });
			Assert.Contains("Shipped today", Row(saved, "Where is parcel 4701?"));
			Assert.Equal("Where is parcel 4701?|Shipped today", site.Sql("SELECT Body,Reply FROM OrderReview WHERE OrderReviewID=4701"));

			// The second target in a row deletes that message.
			Page deleted = b.DoPostBack(saved, Targets(saved, "Spam 4702")[1], "");
			Assert.DoesNotContain("Spam 4702", deleted.Html);
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM OrderReview WHERE OrderReviewID=4702"));
		}

		[Fact]
		public void SaleStateChartsTheDailyOrdersAndPaidSalesAndTheSalesByHour()
		{
			// Three orders 19 days ago: 30.5 paid, 100 unpaid, and 50 paid but cancelled.
			Order(4801, "PayStatus=2", 19, 30.5m);
			Order(4802, "PayStatus=0", 19, 100);
			Order(4803, "PayStatus=2,IsCancelled=1", 19, 50);
			// Each time becomes midnight 19 days ago plus 3 hours plus 4801 seconds, i.e.
			// 04:20:01, putting all three in hour 4 of that day.
			site.Sql("UPDATE Orders SET OrderTime=datetime(date('now','localtime','-19 days'),'+3 hours','+4801 seconds') WHERE OrderID IN (4801,4802,4803)");
			Browser b = site.Admin();
			// 30 days back to today, each day once under its own date: the day 19 days ago is the 12th
			Func<int, string> day = ago => DateTime.Today.AddDays(-ago).ToString("M月d日");
			Page orders = b.Get(Menu(b, "销售统计"));
			List<string> points = Points(orders, "OrderAnalysis");
			// There are 31 points, from 30 days ago to today, and index 30 − 19 = 11 is the seeded
			// day.
			Assert.Equal(31, points.Count);
			// The order count there is 2: the unpaid order counts and the cancelled one does not.
			Assert.Equal(day(19) + "=2", points[11]);
			Assert.StartsWith(day(0) + "=", points[30]);

			// Picking the second rblMode option posts back and switches to the paid-sales series.
			Page sales = b.DoPostBack(orders, "rblMode$1", "", new Dictionary<string, string> { { "rblMode", "1" } });
			points = Points(sales, "SellAnalysis");
			// Paid sales leave out both the unpaid 100 and the cancelled 50, leaving 30.5.
			Assert.Equal(day(19) + "=30.5", points[11]);
			Assert.DoesNotContain("OrderAnalysis", sales.Html);

			// The third option charts sales by hour of day over all days.
			Page hours = b.DoPostBack(sales, "rblMode$2", "", new Dictionary<string, string> { { "rblMode", "2" } });
			points = Points(hours, "TimeAnalysis");
			Assert.Equal(24, points.Count);
			// Hour 4 may also hold other tests' orders, so the expected sum comes from the
			// database with the filter the sales series showed: not cancelled and paid.
			string atFour = site.Sql("SELECT SUM(TotalPrice) FROM Orders WHERE IsCancelled=0 AND PayStatus=2 AND strftime('%H',OrderTime)='04'");
			// The sum is parsed with the invariant culture so its decimal text can match the chart
			// value.
			Assert.Equal("4:00=" + decimal.Parse(atFour, System.Globalization.CultureInfo.InvariantCulture), points[4]);
		}

		[Fact]
		public void GuestbookReplyIsSavedActivatedAndMailedWithTemplate5()
		{
			SmtpSink mail = site.Mail;
			site.Sql("DELETE FROM Review WHERE ReviewID=4901");
			// ProductID 0 makes this a guestbook message rather than a product review; it is
			// written by member 4000 and starts unapproved.
			site.Sql("INSERT INTO Review (ReviewID,ProductID,UserName,Email,Body,MemberID) VALUES (4901,0,'bob','bob4901@example.com','Hello shop 4901',4000)");
			Browser b = site.Admin();
			Page guest = b.Get(Menu(b, "留言板"));
			Assert.Contains("留言管理", guest.Html);
			// The guestbook row shows the member name, has no score and is tagged 未审核.
			Assert.Contains("buyer4000", Row(guest, "Hello shop 4901"));
			Assert.DoesNotContain("评分", Row(guest, "Hello shop 4901"));
			Assert.Contains("未审核", Row(guest, "Hello shop 4901"));

			// The row's first target opens the message for editing.
			Page edit = b.DoPostBack(guest, Targets(guest, "Hello shop 4901")[0], "");
			string reply = Field(edit, "txtReply", "txtReply");
			int before = mail.Messages.Count;
			// The reply, active and send-mail boxes share the txtReply prefix, so swapping the
			// suffix gives their names.
			Page saved = b.DoPostBack(edit, Targets(edit, "txtReply")[0], "", new Dictionary<string, string> {
				{ reply, "Thanks bob" }, { reply.Replace("txtReply", "cbxActive"), "on" }, { reply.Replace("txtReply", "cbxSendEmail"), "on" } });
			Assert.Contains("Thanks bob", Row(saved, "Hello shop 4901"));
			Assert.Contains("已审核", Row(saved, "Hello shop 4901"));
			// Ticking active stores Status 1.
			Assert.Equal("Thanks bob|1", site.Sql("SELECT Reply,Status FROM Review WHERE ReviewID=4901"));
			Assert.Equal(before + 1, mail.Messages.Count);
			Assert.Contains("bob4901@example.com", mail.Messages[before]);
			// Mail goes to the message's address with body and reply joined by " / ".
			Assert.Contains("Hello shop 4901 / Thanks bob", mail.Messages[before]);

			// editing again shows it active; saving without the tick deactivates it and mails nothing
			edit = b.DoPostBack(saved, Targets(saved, "Hello shop 4901")[0], "");
			// The active box comes back ticked from the stored status.
			Assert.Matches("cbxActive\" checked", edit.Html);
			// Submit is used because the active box must be left out of the post; setting
			// __EVENTTARGET to the save target acts as clicking it.
			Submit(b, edit, new Dictionary<string, string> { { "__EVENTTARGET", Targets(edit, "txtReply")[0] }, { "__EVENTARGUMENT", "" },
				{ Field(edit, "txtReply", "cbxActive"), null } }, null);
			// Without the tick the reply stays and Status drops to 0.
			Assert.Equal("Thanks bob|0", site.Sql("SELECT Reply,Status FROM Review WHERE ReviewID=4901"));
			// No further mail is sent.
			Assert.Equal(before + 1, mail.Messages.Count);
		}

		[Fact]
		public void ProductReviewsShowTheirProductAndBulkDeleteRemovesTheChecked()
		{
			// Product 4900 gives the reviews a name to show.
			Product(4900, 1, -1);
			site.Sql("DELETE FROM Review WHERE ReviewID IN (4902,4903,4904)");
			// The scores are 4, 1 and 0, and 0 is shown as no score.
			site.Sql("INSERT INTO Review (ReviewID,ProductID,UserName,Email,Body,Score) VALUES (4902,4900,'ann','a@example.com','Nice 4902',4),(4903,4900,'cid','c@example.com','Bad 4903',1),(4904,4900,'dan','d@example.com','Fine 4904',0)");
			Browser b = site.Admin();
			Page reviews = b.Get(Menu(b, "商品评论"));
			Assert.Contains("Widget4900", Row(reviews, "Nice 4902"));
			Assert.Contains("评分：4", Row(reviews, "Nice 4902"));
			Assert.Contains("评分：无", Row(reviews, "Fine 4904"));
			// Product reviews do not appear in the guestbook list.
			Assert.DoesNotContain("Nice 4902", b.Get(Menu(b, "留言板")).Html);

			// Deleting with nothing ticked only warns.
			Assert.Contains("请选择留言再进行删除操作", b.PostBack(reviews, null, "btnDelete").Html);
			Page after = b.PostBack(reviews, new Dictionary<string, string> {
				{ Field(reviews, "Nice 4902", "deleteCheckbox"), "on" }, { Field(reviews, "Bad 4903", "deleteCheckbox"), "on" } }, "btnDelete");
			Assert.DoesNotContain("Nice 4902", after.Html);
			Assert.Contains("Fine 4904", after.Html);
			// Only the unticked review remains.
			Assert.Equal("4904", site.Sql("SELECT ReviewID FROM Review WHERE ReviewID IN (4902,4903,4904)"));
		}
	}
}
