/*
 * Drives the shop's back-office pages through browser sessions and checks each outcome three ways:
 * the alert text scraped from the response, direct SQL reads of the database, and what other
 * sessions (a shopper, a second administrator, a login attempt) see afterwards. Each test creates
 * its own rows, files or settings, works the admin form with PostBack or DoPostBack, and undoes
 * its changes in a finally block so that the other tests sharing the "site" fixture start from the
 * same data. Shared helpers create a member, a two-item cart and a logged-in checkout, and several
 * tests use these to see a setting's effect at the point of sale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// Back office: members, groups, prepaid balances, administrators, payment, shipping, currency, system settings,
	// templates, cache, backup, visit stats, IP block list, mail templates. Rows inserted here use ids 6000-6999.
	[Collection("site")]
	public class SettingsAdminTests
	{
		/// <summary>
		/// One fixture instance is shared by the whole "site" collection, so anything a test leaves
		/// in the database or on disk is seen by the tests that run after it.
		/// </summary>
		private readonly SiteFixture site;
		public SettingsAdminTests(SiteFixture site) { this.site = site; }

		private void AddMember(int id, string name)
		{
			// The member is created active (Status 1) with password "pw" plus the id, so member
			// 6011 logs in with "pw6011"; the tests rely on this pattern for every CanLogIn and
			// Login call.
			site.Sql("INSERT INTO Member (MemberID,[Name],[Password],Email,Question,Answer,Status) VALUES (" + id + ",'" + name + "','"
				+ Hash("pw" + id) + "','" + name + "@example.com','q','a',1)");
		}

		// The name of the first input in the grid row that shows the given text.
		private static string RowInput(Page page, string rowText)
		{
			// Each table row is HTML-decoded before the match, so the row text can be given as it
			// appears on screen. The first row that contains the text wins; if that row has no
			// named input, the failed inner match returns an empty string rather than throwing.
			foreach (Match tr in Regex.Matches(page.Html, @"<tr\b.*?</tr>", RegexOptions.Singleline))
				if (HttpUtility.HtmlDecode(tr.Value).Contains(rowText)) return Regex.Match(tr.Value, @"<input\b[^>]*\bname=""([^""]+)""").Groups[1].Value;
			// The page dump in the message shows what the grid actually held when no row matched.
			throw new Exception("no row of " + rowText + ":\n" + page);
		}

		private static string Alert(Page page)
		{
			// Only the first alert("...") in the page is read; an empty result means the page
			// raised no alert, and the tests compare against "" to assert that nothing was
			// refused.
			Match m = Regex.Match(page.Html, @"alert\(""([^""]*)""\)");
			return m.Success ? m.Groups[1].Value : "";
		}

		// A member's checkout: product 6001 (100 each, 500 g, discountable) twice in cart "cart-6001".
		private void AddCart()
		{
			// A unit price of 100 and a quantity of 2 give a cart total of 200 and a weight of 2 ×
			// 500 g = 1 kg; the discount and shipping figures asserted later are derived from
			// these numbers.
			site.Sql("INSERT INTO Product (ProductID,[Name],MemberPrice,Weight,IsDiscount,Storage) VALUES (6001,'P6001',100,500,1,10)");
			site.Sql("INSERT INTO ShoppingCart (RecordID,CartID,Quantity,ProductID) VALUES (6001,'cart-6001',2,6001)");
		}

		private void RemoveCart()
		{
			// The cart row goes first because it refers to the product through ProductID.
			site.Sql("DELETE FROM ShoppingCart WHERE RecordID=6001");
			site.Sql("DELETE FROM Product WHERE ProductID=6001");
		}

		private Page Checkout(string name, string password)
		{
			// A fresh browser each time means the checkout is never affected by cookies or session
			// state left by an earlier call.
			Browser b = site.NewBrowser();
			b.Login(name, password);
			// Without this cookie the server cannot find cart-6001 and the checkout would have
			// nothing to price.
			b.Cookies.Add(new Uri(site.BaseUrl), new Cookie("MeltaRo_CartID", "cart-6001"));
			return b.Get("Checkout.aspx");
		}

		/// <summary>
		/// The where clause is applied to Member inside subqueries, so the dependent AdvancePayment
		/// and Admin rows have to be deleted while the matching members still exist; deleting
		/// Member first would leave those subqueries matching nothing.
		/// </summary>
		private void DropMembers(string where)
		{
			site.Sql("DELETE FROM AdvancePayment WHERE MemberID IN (SELECT MemberID FROM Member WHERE " + where + ")");
			site.Sql("DELETE FROM Admin WHERE MemberID IN (SELECT MemberID FROM Member WHERE " + where + ")");
			site.Sql("DELETE FROM Member WHERE " + where);
		}

		[Fact]
		public void MemberAddedInTheBackOfficeLogsInUntilDisabledOrDeleted()
		{
			Browser admin = site.Admin();
			try
			{
				Page add = admin.Get("Admin/MemberAdd.aspx");
				// The alert text is the only success signal the page gives, so the test then
				// checks the real effect by logging in with the new credentials.
				Assert.Equal("添加成功", Alert(admin.PostBack(add, F("txtName", "m6010", "txtPassword", "pw6010", "txtPassword2", "pw6010",
					"txtEmail", "m6010@example.com", "txtQuestion", "q", "txtAnswer", "a", "txtScore", "5"), "btnSave")));
				Assert.True(site.CanLogIn("m6010", "pw6010"));
				string id = site.Sql("SELECT MemberID FROM Member WHERE [Name]='m6010'");

				Page list = admin.Get("Admin/Member.aspx");
				// The search narrows the grid so that RowLink and the email check find only this
				// member's row.
				list = admin.PostBack(list, F("txtKeyword", "m6010"), "btnSearch");
				Assert.Contains("m6010@example.com", list.Html);
				// ChangeMemberStatus toggles the status: the first postback disables the member
				// (login refused) and the second re-enables them (login works again).
				list = admin.DoPostBack(list, "ChangeMemberStatus", "", F("funcID", id));
				Assert.Contains("已禁用", list.Html);
				Assert.False(site.CanLogIn("m6010", "pw6010"));
				list = admin.DoPostBack(list, "ChangeMemberStatus", "", F("funcID", id));
				Assert.True(site.CanLogIn("m6010", "pw6010"));

				// editing keeps the password (the form carries its hash) and saves the rest
				Page edit = admin.Get("Admin/MemberAdd.aspx?MemberID=" + id);
				// Only the score is posted; every other field keeps the value the edit page
				// loaded, including the password hash, which is why the old password still works
				// afterwards.
				Assert.Equal("编辑成功", Alert(admin.PostBack(edit, F("txtScore", "9"), "btnSave")));
				Assert.Equal("9", site.Sql("SELECT Score FROM Member WHERE MemberID=" + id));
				Assert.True(site.CanLogIn("m6010", "pw6010"));

				list = admin.DoPostBack(list, RowLink(list, "m6010@example.com", "删除"), "");
				Assert.DoesNotContain("m6010@example.com", list.Html);
				// Deleting from the grid is a soft delete: the row stays in the table with Status
				// -1, which hides it from the list and blocks login.
				Assert.Equal("-1", site.Sql("SELECT Status FROM Member WHERE MemberID=" + id));
				Assert.False(site.CanLogIn("m6010", "pw6010"));
			}
			finally { DropMembers("[Name]='m6010'"); }
		}

		[Fact]
		public void MemberAddRefusesWhatRegistrationRefuses()
		{
			AddMember(6011, "m6011");
			try
			{
				Browser admin = site.Admin();
				Page add = admin.Get("Admin/MemberAdd.aspx");
				Dictionary<string, string> ok = F("txtName", "m6012", "txtPassword", "p", "txtPassword2", "p", "txtEmail", "m6012@example.com",
					"txtQuestion", "q", "txtAnswer", "a", "txtScore", "0");
				// Each call starts from the valid form and changes a single field, so every alert
				// can be attributed to that one field alone.
				Func<string, string, string> refused = (field, value) =>
				{
					Dictionary<string, string> f = new Dictionary<string, string>(ok);
					f[field] = value;
					return Alert(admin.PostBack(add, f, "btnSave"));
				};
				// The name and email of the existing member 6011 test the duplicate checks; the
				// remaining cases test format checks, a password confirmation mismatch, an answer
				// that equals the question, and a non-numeric score.
				Assert.Equal("用户名已被使用，请重新选择", refused("txtName", "m6011"));
				Assert.Equal("电子邮件地址已被使用，请重新选择", refused("txtEmail", "m6011@example.com"));
				Assert.Equal("Email填写不正确", refused("txtEmail", "m6012@example"));
				Assert.Equal("密码填写不正确", refused("txtPassword2", "other"));
				Assert.Equal("找回密码问题和找回密码答案不能相同", refused("txtAnswer", "q"));
				Assert.Equal("积分填写不正确", refused("txtScore", "x"));
				// After all the refused saves, no member named m6012 may exist.
				Assert.Equal("", site.Sql("SELECT MemberID FROM Member WHERE [Name]='m6012'"));
			}
			finally { DropMembers("MemberID=6011 OR [Name]='m6012'"); }
		}

		[Fact]
		public void MemberOneIsNeverDeletedSinglyOrInBulk()
		{
			AddMember(6013, "m6013");
			try
			{
				Browser admin = site.Admin();
				// Searching the Realname column for "Administrator" brings the built-in admin and
				// m6013 into the same grid, so both can be ticked in one bulk delete.
				site.Sql("UPDATE Member SET Realname='Administrator6013' WHERE MemberID=6013");
				Page list = admin.PostBack(admin.Get("Admin/Member.aspx"), F("ddlSearch", "Realname", "txtKeyword", "Administrator"), "btnSearch");
				Assert.Equal("超级管理员不可以删除", Alert(admin.DoPostBack(list, RowLink(list, "admin@example.com", "删除"), "")));

				// Both rows are ticked for a bulk delete. Member 1 has to survive with Status 1
				// while m6013 is soft-deleted, showing that the bulk path keeps the same
				// protection as the single delete refused above.
				admin.PostBack(list, F(RowInput(list, "admin@example.com"), "on", RowInput(list, "m6013@example.com"), "on"), "btnDelete");
				Assert.Equal("1", site.Sql("SELECT Status FROM Member WHERE MemberID=1"));
				Assert.Equal("-1", site.Sql("SELECT Status FROM Member WHERE MemberID=6013"));
				Assert.True(site.CanLogIn("admin", "admin"));
			}
			finally { DropMembers("MemberID=6013"); site.Sql("UPDATE Member SET Status=1 WHERE MemberID=1"); }
		}

		[Fact]
		public void MemberPassModifyNeedsTheAdminsOwnPasswordThenSetsTheNewOne()
		{
			AddMember(6014, "m6014");
			try
			{
				Browser admin = site.Admin();
				// The member name comes in on the query string and is prefilled into the form, as
				// the next line checks.
				Page page = admin.Get("Admin/MemberPassModify.aspx?MemberName=m6014");
				Assert.Equal("m6014", Browser.FormFields(page.Html)["txtMemberName"]);
				// A wrong administrator password is rejected, and the member's old password must
				// still work.
				Assert.Equal("您的管理密码有误,请重新操作!", Alert(admin.PostBack(page, F("txtNewPassword", "new6014", "txtManagerPassword", "wrong"), "btnSubmit")));
				Assert.True(site.CanLogIn("m6014", "pw6014"));
				// An unknown member name is rejected even when the administrator password is
				// correct.
				Assert.Equal("用户名有误,请检查!", Alert(admin.PostBack(page, F("txtMemberName", "nobody6014", "txtNewPassword", "x", "txtManagerPassword", "admin"), "btnSubmit")));
				Assert.Equal("操作已成功!", Alert(admin.PostBack(page, F("txtNewPassword", "new6014", "txtManagerPassword", "admin"), "btnSubmit")));
				Assert.False(site.CanLogIn("m6014", "pw6014"));
				Assert.True(site.CanLogIn("m6014", "new6014"));
			}
			finally { DropMembers("MemberID=6014"); }
		}

		[Fact]
		public void GroupDiscountAppliesAtCheckoutToTheMembersMovedIntoIt()
		{
			AddMember(6020, "m6020");
			AddCart();
			try
			{
				Browser admin = site.Admin();
				// The form is submitted with a discount of 92.5, which means 92.5% of the price is
				// charged; a successful save redirects to the group list.
				Page added = admin.PostBack(admin.Get("Admin/MemberGroupAdd.aspx"), F("txtName", "g6020", "txtDiscount", "92.5"), "btnSave");
				Assert.EndsWith("/Admin/MemberGroup.aspx", added.Url);
				Assert.Equal("输入有误", Alert(admin.PostBack(admin.Get("Admin/MemberGroupAdd.aspx"), F("txtName", "g6021", "txtDiscount", "x"), "btnSave")));
				string group = site.Sql("SELECT MemberGroupID FROM MemberGroup WHERE GroupName='g6020'");

				// Choosing the group in ddl2 reloads the page with that group selected, and
				// Button1 then moves the member picked in lb1 into it.
				Page groups = admin.DoPostBack(added, "ddl2", "", F("ddl2", group));
				groups = admin.PostBack(groups, F("lb1", "6020"), "Button1");
				Assert.Equal(group, site.Sql("SELECT GroupId FROM Member WHERE MemberID=6020"));
				// The grid row shows the group's name, its discount and a member count of 1.
				Assert.Matches(@"g6020</td><td>92.5</td><td>1</td>", groups.Html);

				string checkout = Checkout("m6020", "pw6020").Html;
				Assert.Contains("会员折扣：92.5%", checkout);
				// With the 200 cart total from AddCart, 200 × 92.5% = 185.
				Assert.Contains("折后金额：￥185<", checkout);
				// the home page's commend block shows the group's price
				site.Sql("UPDATE Product SET IsCommend=1, IsForSale=1, Sort=-6001 WHERE ProductID=6001");
				Browser member = site.NewBrowser();
				member.Login("m6020", "pw6020");
				// The unit price of 100 at 92.5% gives the 92.50 member price shown on the home
				// page.
				Assert.Contains("会员价：￥92.50<", member.Get("Default.aspx").Html);

				// deleting the group sends its members back to the ordinary group: full price again
				admin.DoPostBack(groups, RowLink(groups, "g6020", "删除"), "");
				// Group 0 is the ordinary group, where the checkout charges 100%, so the total
				// goes back to 200.
				Assert.Equal("0", site.Sql("SELECT GroupId FROM Member WHERE MemberID=6020"));
				checkout = Checkout("m6020", "pw6020").Html;
				Assert.Contains("会员折扣：100%", checkout);
				Assert.Contains("折后金额：￥200<", checkout);
			}
			finally
			{
				RemoveCart();
				DropMembers("MemberID=6020");
				site.Sql("DELETE FROM MemberGroup WHERE GroupName IN ('g6020','g6021')");
			}
		}

		[Fact]
		public void PrepaidCreditsAndDebitsMoveTheBalanceAndDeletingOneReversesIt()
		{
			AddMember(6030, "m6030");
			try
			{
				Browser admin = site.Admin();
				Page add = admin.Get("Admin/AdvancePaymentAdd.aspx");
				Assert.Equal("添加成功", Alert(admin.PostBack(add, F("txtName", "m6030", "txtCost", "50", "txtRemark", "r6030"), "btnAdd")));
				// A negative amount is booked as a debit, so the balance becomes 50 - 20.5 = 29.5.
				Assert.Equal("添加成功", Alert(admin.PostBack(add, F("txtName", "m6030", "txtCost", "-20.5", "txtRemark", "r6031"), "btnAdd")));
				Assert.Equal("没有这个用户,请检查用户名是否正确", Alert(admin.PostBack(add, F("txtName", "nobody6030", "txtCost", "5"), "btnAdd")));
				Assert.Equal("出错,请检查输入是否正确", Alert(admin.PostBack(add, F("txtName", "m6030", "txtCost", "five"), "btnAdd")));

				Browser member = site.NewBrowser();
				member.Login("m6030", "pw6030");
				Assert.Contains("29.50", member.Get("MyAdvancePayment.aspx").Html);

				Page list = admin.PostBack(admin.Get("Admin/AdvancePayment.aspx"), F("txtKeyword", "m6030"), "btnSearch");
				Assert.Contains("r6031", list.Html);
				// Deleting the -20.5 entry reverses it, and the member's balance page shows 50.00
				// again.
				list = admin.DoPostBack(list, RowLink(list, "r6031", "删除"), "");
				Assert.DoesNotContain("r6031", list.Html);
				Assert.Contains("50.00", member.Get("MyAdvancePayment.aspx").Html);
			}
			finally { DropMembers("MemberID=6030"); }
		}

		[Fact]
		public void NewAdminsMenuAndPagesFollowItsPowers()
		{
			AddMember(6040, "m6040");
			try
			{
				Browser admin = site.Admin();
				Page add = admin.Get("Admin/Manager.aspx?Action=Add");
				Assert.Equal("不存在此用户，请重新输入", Alert(admin.PostBack(add, F("txtMemberAccount", "nobody6040"), "btnSave")));
				// A successful save lands on the manager list that contains the new administrator.
				Page list = admin.PostBack(add, F("txtMemberAccount", "m6040"), "btnSave");
				Assert.Contains("m6040", list.Html);
				string adminId = site.Sql("SELECT AdminID FROM Admin WHERE MemberID=6040");

				Browser manager = site.NewBrowser();
				manager.Login("m6040", "pw6040");
				string left = manager.Get("Admin/Left.aspx").Html;
				// The new administrator starts with the order power only (the Power column below
				// begins with OrderManage), so the menu offers order pages and the member page
				// refuses access.
				Assert.Contains("OrderList.aspx", left);
				Assert.DoesNotContain("Member.aspx", left);
				Assert.Equal("您没有此权限，请向超级管理员申请", Alert(manager.Get("Admin/Member.aspx")));

				Page power = admin.Get("Admin/ManagerPower.aspx?AdminID=" + adminId);
				Assert.Contains("m6040 的权限设置", power.Html);
				Assert.Equal("操作已成功", Alert(admin.PostBack(power, F("cbxMemberManage", "on"), "btnSave")));
				// Powers are stored as a string of names, each followed by "|".
				Assert.Equal("OrderManage|MemberManage|", site.Sql("SELECT Power FROM Admin WHERE AdminID=" + adminId));
				left = manager.Get("Admin/Left.aspx").Html;
				Assert.Contains("Member.aspx", left);
				Assert.DoesNotContain("SystemConfig.aspx", left);
				// An empty alert means the page now opens without being refused.
				Assert.Equal("", Alert(manager.Get("Admin/Member.aspx")));
				Assert.Equal("您没有此权限，请向超级管理员申请", Alert(manager.Get("Admin/SystemConfig.aspx")));
				// a credit posted without the AdvancePayment power is refused, not booked
				Page credit = manager.PostBack(admin.Get("Admin/AdvancePaymentAdd.aspx"), F("txtName", "m6040", "txtCost", "50"), "btnAdd");
				Assert.Equal("您没有此权限，请向超级管理员申请", Alert(credit));
				Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM AdvancePayment WHERE MemberID=6040"));

				list = admin.Get("Admin/Manager.aspx?Action=Manage");
				admin.DoPostBack(list, RowLink(list, "m6040", "删除"), "");
				Assert.Equal("", site.Sql("SELECT AdminID FROM Admin WHERE MemberID=6040"));
			}
			finally { DropMembers("MemberID=6040"); }
		}

		[Fact]
		public void SuperAdminCanBeNeitherDeletedNorHaveItsPowersEdited()
		{
			Browser admin = site.Admin();
			Page list = admin.Get("Admin/Manager.aspx?Action=Manage");
			Assert.Equal("此为超级管理员，不能删除", Alert(admin.DoPostBack(list, RowLink(list, "超级管理员", "删除"), "")));
			Page power = admin.Get("Admin/ManagerPower.aspx?AdminID=1");
			Assert.Equal("无法修改超级管理员的权限", Alert(admin.PostBack(power, null, "btnSave")));
			// The Flag and the full power string of the super admin have to be exactly as before
			// the two refused attempts.
			Assert.Equal("3|" + ShellTests.AllPowers, site.Sql("SELECT Flag,Power FROM Admin WHERE AdminID=1"));
		}

		[Fact]
		public void PaymentMethodsShowAtCheckoutWhileEnabled()
		{
			AddMember(6050, "m6050");
			AddCart();
			// This Config column is read before the test and written back in the finally block, so
			// any change the payment pages make to it does not reach other tests.
			string alipay = site.Sql("SELECT AliPaySettings FROM Config WHERE ConfigID=1");
			try
			{
				Browser admin = site.Admin();
				// Changing the interface in the dropdown reloads the form for that interface.
				// Interface 2 needs a user id, while interface 1 lists currencies such as USD.
				Page add = admin.DoPostBack(admin.Get("Admin/Payment.aspx?Action=Add"), "ddlInterface", "", F("ddlInterface", "2"));
				Assert.Equal("用户ID必须提供", Alert(admin.PostBack(add, F("txtName", "PAY6050"), "btnSave")));
				add = admin.DoPostBack(add, "ddlInterface", "", F("ddlInterface", "1"));
				Assert.Contains("value=\"USD\"", add.Html);
				Assert.Equal("成功保存支付方法", Alert(admin.PostBack(add, F("txtName", "PAY6050", "txtDescription", "d6050", "cblSupportCoins$0", "CNY"), "btnSave")));
				// The saved method keeps interface 1, the ticked CNY currency and Status 1
				// (enabled), and it is then offered at checkout.
				Assert.Equal("1|CNY|1", site.Sql("SELECT InterfaceID,SupportCoins,Status FROM Payment WHERE [Name]='PAY6050'"));
				Assert.Contains("PAY6050", Checkout("m6050", "pw6050").Html);

				Page list = admin.Get("Admin/Payment.aspx?Action=Manage");
				string id = site.Sql("SELECT PaymentID FROM Payment WHERE [Name]='PAY6050'");
				// The manage list links each method to Actions.aspx with its current status.
				// Requesting that link with Status=1 sets the status to 0, which removes the
				// method from checkout while cash on delivery is still offered.
				Assert.Contains("PaymentID=" + id + "&Status=1", HttpUtility.HtmlDecode(list.Html));
				admin.Get("Admin/Actions.aspx?Action=ChangePaymentStatus&PaymentID=" + id + "&Status=1");
				Assert.Equal("0", site.Sql("SELECT Status FROM Payment WHERE PaymentID=" + id));
				string checkout = Checkout("m6050", "pw6050").Html;
				Assert.DoesNotContain("PAY6050", checkout);
				Assert.Contains("Cash on delivery", checkout);
			}
			finally
			{
				RemoveCart();
				DropMembers("MemberID=6050");
				site.Sql("DELETE FROM Payment WHERE [Name]='PAY6050'");
				site.Sql("UPDATE Config SET AliPaySettings='" + alipay + "' WHERE ConfigID=1");
			}
		}

		[Fact]
		public void ShippingFormulaAndAreaPriceGiveTheCheckoutFee()
		{
			AddMember(6060, "m6060");
			AddCart();
			try
			{
				Browser admin = site.Admin();
				Page add = admin.Get("Admin/Shipping.aspx?Action=Add");
				Assert.Equal("输入的公式有误，请重新输入", Alert(admin.PostBack(add, F("txtName", "S6060", "txtPrice", "ceil(W)"), "btnSave")));
				Assert.Equal("使用Access版本不能使用ceil函数", Alert(admin.PostBack(add, F("txtName", "S6060", "txtPrice", "C(W)"), "btnSave")));
				// The calculate button evaluates the formula with test values: 5 + 3 × 2 + 1 / 4 =
				// 11.25.
				Assert.Equal("计算结果为：11.25", Alert(admin.PostBack(add, F("txtPrice", "5+W*2+Q/4", "txtWeight", "3", "txtTotalPrice", "50", "txtQuantity", "1"), "btnCount")));
				Assert.Equal("成功保存配送方式", Alert(admin.PostBack(add, F("txtName", "S6060", "txtPrice", "5+W*2+Q/4"), "btnSave")));
				string shipping = site.Sql("SELECT ShippingID FROM Shipping WHERE [Name]='S6060'");

				Page area = admin.Get("Admin/ShippingArea.aspx?Action=Add");
				// The new area is placed under area 1, and the manage list shows it as a child
				// with the ├ prefix.
				Assert.Equal("成功保存配送地区", Alert(admin.PostBack(area, F("txtName", "A6060", "txtCode", "A6", "ddlArea", "1"), "btnSave")));
				string areaId = site.Sql("SELECT ShippingAreaID FROM ShippingArea WHERE [Name]='A6060'");
				Assert.Contains("├A6060", admin.Get("Admin/ShippingArea.aspx?Action=Manage").Html);

				// The price grid lists the subareas of area 1 for the chosen shipping method.
				// Saving the row stores the fixed expression "20" for A6060.
				Page prices = admin.PostBack(admin.Get("Admin/ShippingPrice.aspx"), F("ddlArea", "1", "ddlShipping", shipping), "btnSet");
				Assert.Contains("China->A6060", prices.Html);
				admin.DoPostBack(prices, RowLink(prices, "China->A6060", "保存此行"), "", F(RowInput(prices, "China->A6060"), "20"));
				Assert.Equal("20", site.Sql("SELECT ShippingExpression FROM ShippingPrice WHERE ShippingAreaID=" + areaId + " AND ShippingID=" + shipping));

				// two of 500 g = 1 kg: Beijing uses the default 5+W*2+Q/4, A6060 its own 20
				Browser member = site.NewBrowser();
				member.Login("m6060", "pw6060");
				member.Cookies.Add(new Uri(site.BaseUrl), new Cookie("MeltaRo_CartID", "cart-6001"));
				Page checkout = member.Get("Checkout.aspx");
				// The default formula gets W = 1 and Q = 2, so 5 + 1 × 2 + 2 / 4 = 7.5.
				Assert.Matches(@"S6060\[[^\]]*<b>7.5</b>", checkout.Html);
				// Choosing A6060 as the subarea reprices the shipping method with that area's own
				// expression, 20.
				checkout = member.DoPostBack(checkout, "ddlSubAreas", "", F("ddlSubAreas", areaId));
				Assert.Matches(@"S6060\[[^\]]*<b>20</b>", checkout.Html);

				Page test = admin.DoPostBack(admin.Get("Admin/PriceTest.aspx"), "ddlTopAreas", "", F("ddlTopAreas", "1"));
				// The price test page has to agree with the checkout for the same area.
				test = admin.PostBack(test, F("ddlSubAreas", areaId, "txtWeight", "1", "txtPrice", "200", "txtQuantity", "2"), "btnTest");
				Assert.Contains("S6060</td><td>20</td>", test.Html);
			}
			finally
			{
				RemoveCart();
				DropMembers("MemberID=6060");
				// The ShippingPrice rows refer to the shipping method, so they are deleted before
				// the Shipping row.
				site.Sql("DELETE FROM ShippingPrice WHERE ShippingID IN (SELECT ShippingID FROM Shipping WHERE [Name]='S6060')");
				site.Sql("DELETE FROM Shipping WHERE [Name]='S6060'");
				site.Sql("DELETE FROM ShippingArea WHERE [Name]='A6060'");
			}
		}

		[Fact]
		public void DefaultCurrencySignShowsAtCheckoutAndCannotBeDeleted()
		{
			AddMember(6070, "m6070");
			AddCart();
			try
			{
				Browser admin = site.Admin();
				// Picking USD fills in its sign, as the next line checks; a non-numeric rate is
				// refused.
				Page add = admin.DoPostBack(admin.Get("Admin/Currency.aspx?Action=Add"), "ddlName", "", F("ddlName", "USD"));
				Assert.Equal("U.S.＄", Browser.FormFields(add.Html)["txtSign"]);
				Assert.Equal("汇率必须为合法数值", Alert(admin.PostBack(add, F("txtRate", "x"), "btnSave")));
				Assert.Equal("成功保存货币信息", Alert(admin.PostBack(add, F("txtRate", "6.8"), "btnSave")));
				string id = site.Sql("SELECT CurrencyID FROM [Currency] WHERE Code='USD'");

				// This Actions request for USD's id returns to the manage list, and USD is still
				// there: the checkout prices in its sign and the grid delete is refused as a
				// deletion of the default currency.
				Page list = admin.Get("Admin/Actions.aspx?Action=DeleteCurrency&CID=" + id);
				Assert.EndsWith("/Admin/Currency.aspx?Action=Manage", list.Url);
				Assert.Contains("U.S.＄100.00", Checkout("m6070", "pw6070").Html);
				Assert.Equal("不能删除默认货币", Alert(admin.DoPostBack(list, RowLink(list, "USD", "删除"), "")));

				// Only after this Actions request for currency 1 does the grid delete of USD
				// succeed, and the checkout falls back to the ￥ sign.
				admin.Get("Admin/Actions.aspx?Action=DeleteCurrency&CID=1");
				list = admin.DoPostBack(list, RowLink(list, "USD", "删除"), "");
				Assert.Equal("", site.Sql("SELECT CurrencyID FROM [Currency] WHERE Code='USD'"));
				Assert.Contains("￥100.00", Checkout("m6070", "pw6070").Html);
			}
			finally
			{
				RemoveCart();
				DropMembers("MemberID=6070");
				// Every currency other than 1 is removed and currency 1 is made the default again,
				// whatever state the steps above stopped in.
				site.Sql("DELETE FROM [Currency] WHERE CurrencyID<>1");
				site.Sql("UPDATE [Currency] SET IsDefault=1 WHERE CurrencyID=1");
			}
		}

		[Fact]
		public void SystemConfigRenamesTheShopClosesItAndTurnsTheLoginCaptchaOn()
		{
			// The whole Config table is copied into a snapshot, and the finally block empties
			// Config and refills it from that copy.
			site.Sql("CREATE TABLE Config6000 AS SELECT * FROM Config");
			try
			{
				Browser admin = site.Admin();
				Page page = admin.Get("Admin/SystemConfig.aspx");
				// The site name is required, so an empty value is refused.
				Assert.Equal("带*项必须填写", Alert(admin.PostBack(page, F("txtSiteName", ""), "btnSave")));
				// This one save renames the shop, sets the shop-stop option with a closing
				// message, and sets ddlCode to 1; a fresh visitor then sees the new name and the
				// message.
				Page saved = admin.PostBack(page, F("txtSiteName", "Shop6080", "ddlShopStop", "0", "txtShopStopWords", "Closed6080", "ddlCode", "1"), "btnSave");
				Assert.Contains("修改成功", saved.Html);
				// no licences.licx / copyright.licx is shipped: the licence part stays empty (free edition)
				Assert.Equal("1|||1", site.Sql("SELECT Settings FROM Config WHERE ConfigID=1"));

				string home = site.NewBrowser().Get("Default.aspx").Html;
				Assert.Contains("<h1>Shop6080</h1>", home);
				Assert.Contains("Closed6080", home);

				Browser b = site.NewBrowser();
				// Loading CheckCode.aspx first gives the session a captcha. Logging in with the
				// correct password but a wrong code must then fail, so the admin menu does not
				// return 200.
				b.Get("CheckCode.aspx");
				b.Post("Login.aspx", F("memberName", "admin", "memberPass", "admin", "keepLogin", "0", "logincode", "wrong"));
				Assert.NotEqual(200, b.Get("Admin/Left.aspx").Status);
			}
			finally
			{
				site.Sql("DELETE FROM Config");
				site.Sql("INSERT INTO Config SELECT * FROM Config6000");
				site.Sql("DROP TABLE Config6000");
			}
		}

		[Fact]
		public void ChosenTemplateServesTheHomePage()
		{
			string folder = Path.Combine(site.SiteDir, "Template", "t6090");
			Directory.CreateDirectory(folder);
			// A throwaway template folder is created on disk, with a settings.xml (name and
			// description) and a Default.aspx that prints a marker and the site name.
			File.WriteAllText(Path.Combine(folder, "settings.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<templates>\n"
				+ "  <template name=\"T6090\" description=\"D6090\" image=\"template.jpg\" />\n</templates>\n");
			File.WriteAllText(Path.Combine(folder, "Default.aspx"), "<%@ Page language=\"c#\" AutoEventWireup=\"false\" Inherits=\"quatetra.TempTrans\" %>\n"
				+ "<html><body>Home6090 <%= config.SiteName %></body></html>\n");
			Browser admin = site.Admin();
			try
			{
				Page add = admin.Get("Admin/Template.aspx?Action=Add");
				// A folder that does not exist under the template directory is refused. The real
				// folder fills the name from settings.xml, and saving it registers the template.
				Assert.Contains("该文件夹不在模板目录", admin.PostBack(add, F("txtFolder", "none6090"), "btnGetTemInfo").Html);
				Page info = admin.PostBack(add, F("txtFolder", "t6090"), "btnGetTemInfo");
				Assert.Equal("T6090", Browser.FormFields(info.Html)["txtTName"]);
				Assert.Contains("D6090", info.Html);
				Page list = admin.PostBack(info, null, "btnSave");
				Assert.EndsWith("Template.aspx?Action=Manage", list.Url);
				// Adding the same folder a second time, even under a different name, is refused.
				Assert.Contains("该模板已经添加", admin.PostBack(add, F("txtFolder", "t6090", "txtTName", "again"), "btnSave").Html);

				list = admin.DoPostBack(list, RowLink(list, "t6090", "使用此模板"), "");
				Assert.Contains("成功更新系统模板", list.Html);
				Assert.Contains("Home6090", site.NewBrowser().Get("Default.aspx").Html);

				// The ">default<" pattern matches the default template's cell exactly, not just
				// any row whose text contains "default".
				list = admin.DoPostBack(list, RowLink(list, ">default<", "使用此模板"), "");
				Assert.DoesNotContain("Home6090", site.NewBrowser().Get("Default.aspx").Html);
				admin.DoPostBack(list, RowLink(list, "t6090", "删除"), "");
				Assert.Equal("", site.Sql("SELECT TemplateID FROM Template WHERE Folder='t6090'"));
			}
			finally
			{
				// TemplateFolder is reset even if the switch back to default failed, because the
				// folder is deleted on the next line.
				site.Sql("UPDATE Config SET TemplateFolder='default' WHERE ConfigID=1");
				site.Sql("DELETE FROM Template WHERE Folder='t6090'");
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void CacheViewerFlushMakesTheShopReadTheEditedLanguageFile()
		{
			string file = Path.Combine(site.SiteDir, "Languages", "zh-cn", "Resources.xml");
			string original = File.ReadAllText(file);
			Browser admin = site.Admin();
			try
			{
				Browser shopper = site.NewBrowser();
				// This first request loads the language resources into the cache before the file
				// is edited.
				shopper.Get("Login.aspx");
				File.WriteAllText(file, original.Replace("\"LoginButtonLogin\">登录<", "\"LoginButtonLogin\">登录6100<"));
				// The shop keeps serving the cached text after the file changes.
				Assert.DoesNotContain("登录6100", shopper.Get("Login.aspx").Html);

				Page cache = admin.Get("Admin/CacheViewer.aspx");
				Assert.Contains("Resourcezh-CN", cache.Html);
				// Clearing only the Resourcezh-CN cache entry makes the next request read the
				// edited file again.
				cache = admin.DoPostBack(cache, RowLink(cache, "Resourcezh-CN", "清除"), "");
				Assert.DoesNotContain("Resourcezh-CN", cache.Html);
				Assert.Contains("登录6100", shopper.Get("Login.aspx").Html);
			}
			finally
			{
				File.WriteAllText(file, original);
				// The original file is restored and the whole cache is emptied, so later requests
				// read the restored text.
				admin.DoPostBack(admin.Get("Admin/CacheViewer.aspx"), "lbRemoveAll", "");
			}
		}

		[Fact]
		public void RestoringABackupUndoesLaterChangesAndPathsOutsideOrTakenAreRefused()
		{
			string backup = Path.Combine(site.SiteDir, "App_Data", "b6110.cs");
			Browser admin = site.Admin();
			try
			{
				Page page = admin.Get("Admin/SystemBackup.aspx");
				// Relative paths that climb out of the site are refused for both backup and
				// restore.
				Assert.Equal("备份路径不正确", Alert(admin.PostBack(page, F("txtFilePath", "../b6110.cs"), "btnBackupDB")));
				Assert.Equal("备份路径不正确", Alert(admin.PostBack(page, F("txtFilePath", "../../etc/passwd"), "btnRestoreDB")));
				Assert.Contains("数据库备份成功", admin.PostBack(page, F("txtFilePath", "App_Data/b6110.cs"), "btnBackupDB").Html);
				Assert.True(File.Exists(backup));
				// An existing backup file is never overwritten.
				Assert.Equal("该文件已经存在，请输入别的文件名", Alert(admin.PostBack(page, F("txtFilePath", "App_Data/b6110.cs"), "btnBackupDB")));

				// The member is added after the backup is taken, so restoring the backup has to
				// remove it.
				AddMember(6110, "m6110");
				Assert.True(site.CanLogIn("m6110", "pw6110"));
				Assert.Contains("succ", admin.PostBack(page, F("txtFilePath", "App_Data/b6110.cs"), "btnRestoreDB").Html);
				Assert.Equal("", site.Sql("SELECT MemberID FROM Member WHERE MemberID=6110"));
				Assert.False(site.CanLogIn("m6110", "pw6110"));
			}
			finally
			{
				// This delete covers the case where the restore did not remove the member.
				DropMembers("MemberID=6110");
				File.Delete(backup);
			}
		}

		[Fact]
		public void VisitStatSettingsPointTheBackOfficeStatsLink()
		{
			Browser admin = site.Admin();
			try
			{
				Assert.Contains("href=\"VisitStat.aspx\" target=\"main\">流量统计<", admin.Get("Admin/Left.aspx").Html);
				Assert.Contains("VisitStatManage.aspx", admin.Get("Admin/VisitStat.aspx").Html);
				Page page = admin.Get("Admin/VisitStatManage.aspx");
				// Choosing rb1 fills in that tool's login address; saving with a code stores the
				// tool name, code and address in Config.
				page = admin.DoPostBack(page, "rb1", "", F("stat", "rb1"));
				Assert.Equal("http://www.51.la/login.asp", Browser.FormFields(page.Html)["txtLoginLine"]);
				Assert.Equal("保存成功", Alert(admin.PostBack(page, F("txtCode", "code6120"), "btnSave")));
				Assert.Equal("我要啦-流量统计|code6120|http://www.51.la/login.asp", site.Sql("SELECT StatsToolName,StatsCode,StatsLoginUrl FROM Config WHERE ConfigID=1"));
				// The stats code appears on the shop's home page, and the admin menu's stats link
				// now points at the saved login address.
				Assert.Contains("code6120", site.NewBrowser().Get("Default.aspx").Html);
				Assert.Contains("href=\"http://www.51.la/login.asp\" target=\"main\">流量统计<", admin.Get("Admin/Left.aspx").Html);
				Assert.Equal("rb1", Browser.FormFields(admin.Get("Admin/VisitStatManage.aspx").Html)["stat"]);

				// Clearing the settings sends the menu link back to the local VisitStat.aspx.
				Assert.Equal("清除成功", Alert(admin.PostBack(admin.Get("Admin/VisitStatManage.aspx"), null, "btnCancel")));
				Assert.Contains("href=\"VisitStat.aspx\" target=\"main\">流量统计<", admin.Get("Admin/Left.aspx").Html);
			}
			finally { site.Sql("UPDATE Config SET StatsToolName='',StatsCode='',StatsLoginUrl='' WHERE ConfigID=1"); }
		}

		[Fact]
		public void ListedIpIsRefusedEveryPageOthersAreNot()
		{
			Browser admin = site.Admin();
			try
			{
				Page page = admin.Get("Admin/FiltrateIP.aspx");
				// An IP made only of whitespace is refused as empty.
				Assert.Equal("IP不能为空!", Alert(admin.PostBack(page, F("txtIP", " "), "btnSubmit")));
				page = admin.PostBack(page, F("txtIP", "10.0.61.30"), "btnSubmit");
				Assert.Contains("10.0.61.30", page.Html);
				// Blocking another address leaves the test browsers unaffected.
				Assert.Equal(200, site.NewBrowser().Get("Default.aspx").Status);

				page = admin.DoPostBack(page, RowLink(page, "10.0.61.30", "删除"), "");
				Assert.Equal("", site.Sql("SELECT FiltrateID FROM FiltrateIP WHERE IP='10.0.61.30'"));
				admin.PostBack(page, F("txtIP", "127.0.0.1"), "btnSubmit");
				foreach (string url in new[] { "Default.aspx", "Login.aspx", "Admin/FiltrateIP.aspx" })
				{
					Page refused = site.NewBrowser().Get(url);
					Assert.Equal(403, refused.Status);
					Assert.Contains("您的IP已被禁止访问本站", refused.Html);
				}
			}
			finally { site.Sql("DELETE FROM FiltrateIP WHERE IP IN ('10.0.61.30','127.0.0.1')"); }
			// Once the rows are removed in finally, the home page must answer 200 again.
			Assert.Equal(200, site.NewBrowser().Get("Default.aspx").Status);
		}

		[Fact]
		public void RegistrationMailUsesTheEditedTemplate()
		{
			SmtpSink mail = site.Mail;
			string original = site.Sql("SELECT Centent FROM Email WHERE EmailID=1");
			try
			{
				Browser admin = site.Admin();
				Page page = admin.Get("Admin/Email.aspx?type=1");
				Assert.Contains("注册邮件", page.Html);
				// The editor field has to show the stored template unchanged before it is edited.
				Assert.Equal(original, Browser.FormFields(page.Html)["ftbContent"]);
				// [Name] and [Password] in the template are replaced with the registering member's
				// details, as the mail checked below shows.
				Assert.Equal("保存成功", Alert(admin.PostBack(page, F("ftbContent", "Hi6130 [Name] / [Password]"), "btnSave")));

				Browser shopper = site.NewBrowser();
				Page register = shopper.Get("MemberRegister.aspx");
				int before = mail.Messages.Count;
				shopper.PostBack(register, F("txtName", "m6130", "txtPassword", "p6130", "txtPassword2", "p6130",
					"txtEmail", "m6130@example.com", "txtQuestion", "q", "txtAnswer", "a"), "btnRegister");
				// The test waits at most 50 × 100 ms = 5 s for a new message to arrive.
				for (int i = 0; i < 50 && mail.Messages.Count == before; i++) System.Threading.Thread.Sleep(100);
				string sent;
				// The last message is read while holding a lock on the list, so it is not read in
				// the middle of another access under that lock.
				lock (mail.Messages) sent = mail.Messages[mail.Messages.Count - 1];
				Assert.Contains("m6130@example.com", sent);
				Assert.Contains("Hi6130 m6130 / p6130", sent);
			}
			finally
			{
				// Single quotes are doubled so that the original text survives inside the SQL
				// string literal.
				site.Sql("UPDATE Email SET Centent='" + original.Replace("'", "''") + "' WHERE EmailID=1");
				DropMembers("[Name]='m6130'");
			}
		}
	}
}
