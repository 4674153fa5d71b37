/*
 * Drives the member pages of the site through a scripted browser and checks both the rendered HTML
 * and the database rows behind them. Each test seeds its own rows through site.Sql, mostly via
 * AddMember, with IDs and names built from the test's own number. It then opens a fresh Browser,
 * logs in, submits forms with PostBack or DoPostBack, and asserts on alert scripts, redirect URLs
 * and query results. The shared SiteFixture supplies the SQL helper, the mail sink, new browsers
 * and the CanLogIn check; a test that changes Config puts it back in a finally block. The
 * user-sync tests call MeltaRoUpi.aspx with an Md5Info built from the name plus a key, and expect
 * a wrong key to leave the Member table as it was.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// Member area: register, lost password, member centre, profile, password, prepaid ledger, favourites, user sync.
	[Collection("site")]
	public class MemberTests
	{
		/// <summary>
		/// One fixture instance is shared by every class in the "site" collection, and xUnit passes
		/// it in through the constructor, so seeded rows and Config changes are visible to other
		/// tests.
		/// </summary>
		private readonly SiteFixture site;
		public MemberTests(SiteFixture site) { this.site = site; }

		private void AddMember(int id, string name, string password, string groupId = "0", decimal balance = 0)
		{
			// Status is seeded as 1; the sync tests read this column to tell a live member (1)
			// from a deleted one (-1).
			site.Sql("INSERT INTO Member (MemberID,[Name],[Password],Email,GroupId,Question,Answer,AdvancePayment,Status) VALUES ("
				+ id + ",'" + name + "','" + Hash(password) + "','" + name + "@example.com','" + groupId + "','color?','blue'," + balance + ",1)");
		}

		[Fact]
		public void RegisterAddsTheMemberLogsThemInAndSendsTheWelcomeMail()
		{
			SmtpSink mail = site.Mail;
			Browser b = site.NewBrowser();
			Page form = b.Get("MemberRegister.aspx");
			Page done = b.PostBack(form, F("txtName", "reg3100", "txtPassword", "pw3100", "txtPassword2", "pw3100",
				"txtEmail", "reg3100@example.com", "txtQuestion", "pet?", "txtAnswer", "cat", "txtQQ", "3100"), "btnRegister");
			Assert.Contains("alert(\"注册成功\")", done.Html);
			Assert.Contains("this.location = \"/Default.aspx\"", done.Html);

			// site.Sql joins the selected columns with '|', so this expects the hash, the e-mail,
			// group 0, QQ 3100, the question and the answer in that order.
			Assert.Equal(Hash("pw3100") + "|reg3100@example.com|0|3100|pet?|cat", site.Sql(
				"SELECT [Password],Email,GroupId,QQ,Question,Answer FROM Member WHERE [Name]='reg3100'"));
			// The browser never calls Login, so a member centre that shows the name proves that
			// registering also starts the session.
			Assert.Contains("<td>reg3100</td>", b.Get("MemberCenter.aspx").Html);
			Assert.True(site.CanLogIn("reg3100", "pw3100"));

			string message;
			// The search runs under a lock on the list so it reads a consistent set of captured
			// messages.
			lock (mail.Messages) message = mail.Messages.Find(m => m.Contains("To: <reg3100@example.com>"));
			Assert.NotNull(message);
			Assert.Contains("From: ", message);
			Assert.Contains("<shop@example.com>", message);
			Assert.Contains("Welcome reg3100, your password is pw3100", message);
		}

		[Fact]
		public void RegisterRefusesATakenNameOrEmailAndMismatchedPasswordsAndRefillsTheForm()
		{
			Browser b = site.NewBrowser();
			Page form = b.Get("MemberRegister.aspx");
			Dictionary<string, string> ok = F("txtName", "reg3101", "txtPassword", "pw", "txtPassword2", "pw",
				"txtEmail", "reg3101@example.com", "txtQuestion", "pet?", "txtAnswer", "cat");

			// Each case copies the valid form and changes a single field, so each refusal can only
			// come from that one field.
			Dictionary<string, string> taken = new Dictionary<string, string>(ok);
			taken["txtName"] = "admin";
			Page refused = b.PostBack(form, taken, "btnRegister");
			Assert.Contains("alert(\"该用户名已被注册\")", refused.Html);
			Assert.DoesNotContain("注册成功", refused.Html);

			Dictionary<string, string> email = new Dictionary<string, string>(ok);
			email["txtEmail"] = "admin@example.com";
			refused = b.PostBack(form, email, "btnRegister");
			Assert.Contains("alert(\"该电子邮件地址已被注册\")", refused.Html);

			Dictionary<string, string> mismatch = new Dictionary<string, string>(ok);
			mismatch["txtPassword2"] = "other";
			refused = b.PostBack(form, mismatch, "btnRegister");
			Assert.Contains("alert(\"请输入密码，并确认两次输入的密码一致\")", refused.Html);
			// The captured group keeps the whole query string, because the refill check below
			// loads exactly that URL.
			Match back = Regex.Match(refused.Html, "this.location = \"(/MemberRegister.aspx\\?[^\"]*)\"");
			Assert.True(back.Success, refused.Html);

			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Member WHERE [Name]='reg3101'"));
			Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM Member WHERE [Name]='admin'"));
			Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM Member WHERE Email='admin@example.com'"));

			// the page it sends the visitor back to holds what they typed
			Dictionary<string, string> refill = Browser.FormFields(b.Get(back.Groups[1].Value.TrimStart('/')).Html);
			Assert.Equal("reg3101", refill["txtName"]);
			Assert.Equal("reg3101@example.com", refill["txtEmail"]);
			Assert.Equal("pet?", refill["txtQuestion"]);
		}

		[Fact]
		public void LostPasswordAsksTheQuestionRefusesAWrongAnswerAndTheNewPasswordLogsIn()
		{
			AddMember(3020, "lost3020", "old3020");
			Browser b = site.NewBrowser();
			Page step1 = b.Get("MemberLostpass.aspx");
			Assert.Contains("第一步", step1.Html);
			// An unknown name is refused on step one, with no move to step two.
			Assert.Contains("alert(\"该用户名不存在\")", b.PostBack(step1, F("txtAccount", "nobody3020"), "btnSubmit").Html);

			Page step2 = b.PostBack(step1, F("txtAccount", "lost3020"), "btnSubmit");
			// Step two is reached by redirect, with the account name and Step=2 in the query
			// string.
			Assert.EndsWith("/MemberLostpass.aspx?UserName=lost3020&Step=2", step2.Url);
			Assert.Contains("第二步", step2.Html);
			Assert.Contains("color?", step2.Html);

			Page wrong = b.PostBack(step2, F("txtAnswer", "red", "txtPW", "new3020"), "btnSend");
			Assert.Contains("alert(\"密码提示问题的答案不正确\")", wrong.Html);
			// A wrong answer must leave the old password working.
			Assert.True(site.CanLogIn("lost3020", "old3020"));

			Page done = b.PostBack(step2, F("txtAnswer", "blue", "txtPW", "new3020"), "btnSend");
			Assert.Contains("alert(\"密码修改成功\")", done.Html);
			Assert.True(site.CanLogIn("lost3020", "new3020"));
			Assert.False(site.CanLogIn("lost3020", "old3020"));
		}

		[Fact]
		public void MemberCentreShowsTheMemberWithTheMemberMenu()
		{
			AddMember(3030, "home3030", "pw3030", "0", 12.5m);
			Browser b = site.NewBrowser();
			b.Login("home3030", "pw3030");
			Page home = b.Get("MemberCenter.aspx");
			Assert.EndsWith("/MemberCenter.aspx", home.Url);
			Assert.Contains("<td>home3030</td>", home.Html);
			// The seeded balance of 12.5 appears with two decimals.
			Assert.Contains("<td>12.50</td>", home.Html);
			foreach (string link in new[] { "MyInfo.aspx", "ChangePW.aspx", "MyOrders.aspx", "MyFavorite.aspx", "MyAdvancePayment.aspx", "Logout.aspx" })
				Assert.Contains("href=\"" + link + "\"", home.Html);
		}

		[Fact]
		public void MemberPagesSendGuestsToLoginAndTurnAwayTheAnonymousBuyer()
		{
			// Guests are redirected to Login with ReturnUrl set to a slash plus the page they
			// asked for.
			string[] pages = { "MemberCenter.aspx", "MyInfo.aspx", "ChangePW.aspx", "MyAdvancePayment.aspx", "MyFavorite.aspx", "MyOrders.aspx" };
			Browser guest = site.NewBrowser();
			foreach (string p in pages)
				Assert.EndsWith("/Login.aspx?ReturnUrl=/" + p, guest.Get(p).Url);

			Browser anonymous = site.NewBrowser();
			// The shared buy-now account can log in, but every member page answers it with a
			// please-log-in script that goes to the home page.
			anonymous.Login("anonymous", "anonymous");
			foreach (string p in pages)
			{
				Page page = anonymous.Get(p);
				Assert.Contains("请先登录<script language=javascript>this.location = \"/Default.aspx\";</script>", page.Html);
			}
			// the buy-now session cannot change the shared account's password, which every buy-now login needs
			anonymous.PostBack(anonymous.Get("ChangePW.aspx"), F("txtOldPW", "anonymous", "txtNewPW", "taken", "txtCPW", "taken"), "btnSubmit");
			Assert.True(site.CanLogIn("anonymous", "anonymous"));
		}

		[Fact]
		public void MyOrdersListsOnlyTheMembersOwnOrdersEachOpeningItsPrint()
		{
			AddMember(3035, "ord3035", "pw3035");
			AddMember(3036, "ord3036", "pw3036");
			// Orders 3035 and 3036 belong to member 3035 and order 3037 belongs to member 3036, so
			// each member's list must hold only its own rows.
			site.Sql("INSERT INTO Orders (OrderID,MemberID,OrderNo,TotalPrice,ReceiverName) VALUES "
				+ "(3035,3035,'MO3035',12.5,'R3035'),(3036,3035,'MO3036',20,'R3036'),(3037,3036,'MO3037',30,'R3037')");
			Browser b = site.NewBrowser();
			b.Login("ord3035", "pw3035");
			string mine = b.Get("MyOrders.aspx").Html;
			Assert.Contains("<a href=\"OrderPrint.aspx?OrderID=3035\">MO3035</a>", mine);
			Assert.Contains("<td>12.50</td>", mine);
			Assert.Contains("MO3036", mine);
			Assert.DoesNotContain("MO3037", mine);
			Assert.Contains("R3035", b.Get("OrderPrint.aspx?OrderID=3035").Html);

			Browser other = site.NewBrowser();
			other.Login("ord3036", "pw3036");
			string theirs = other.Get("MyOrders.aspx").Html;
			Assert.Contains("MO3037", theirs);
			Assert.DoesNotContain("MO3035", theirs);
		}

		[Fact]
		public void MyInfoShowsTheGroupAndDiscountAndSavesTheProfile()
		{
			// A Discount of '85' is expected to show as 8.5折, the stored value divided by ten.
			site.Sql("INSERT INTO MemberGroup (MemberGroupID,GroupName,Discount) VALUES (3040,'金牌3040','85')");
			AddMember(3040, "info3040", "pw3040", "3040");
			AddMember(3041, "info3041", "pw3041");
			Browser b = site.NewBrowser();
			b.Login("info3040", "pw3040");
			Page info = b.Get("MyInfo.aspx");
			Assert.Contains("金牌3040（8.5折）", info.Html);
			Assert.Equal("info3040@example.com", Browser.FormFields(info.Html)["txtEmail"]);

			// The next two posts are each refused, and the SELECT after them shows that neither
			// the e-mail nor the answer changed.
			Page bad = b.PostBack(info, F("txtEmail", "no-at-sign.com"), "btnRegister");
			Assert.Contains("alert(\"电子邮件地址格式不正确\")", bad.Html);
			Page empty = b.PostBack(info, F("txtAnswer", ""), "btnRegister");
			Assert.Contains("alert(\"请填写密码提示问题和答案\")", empty.Html);
			Assert.Equal("info3040@example.com|blue", site.Sql("SELECT Email,Answer FROM Member WHERE MemberID=3040"));

			Page saved = b.PostBack(info, F("txtEmail", "new3040@example.com", "txtQQ", "3040", "txtMSN", "m@3040", "txtAnswer", "green"), "btnRegister");
			Assert.Contains("alert(\"操作成功\")", saved.Html);
			Assert.Equal("new3040@example.com|3040|m@3040|green", site.Sql("SELECT Email,QQ,MSN,Answer FROM Member WHERE MemberID=3040"));
			Dictionary<string, string> again = Browser.FormFields(b.Get("MyInfo.aspx").Html);
			Assert.Equal("new3040@example.com", again["txtEmail"]);
			Assert.Equal("3040", again["txtQQ"]);

			Browser normal = site.NewBrowser();
			normal.Login("info3041", "pw3041");
			// A member in group 0 has no MemberGroup row, and the page shows the 普通会员 label for
			// it.
			Assert.Contains("普通会员", normal.Get("MyInfo.aspx").Html);
		}

		[Fact]
		public void ChangePasswordRefusesAWrongOldOneOrAMismatchAndTheNewOneLogsIn()
		{
			AddMember(3050, "pw3050", "old3050");
			Browser b = site.NewBrowser();
			b.Login("pw3050", "old3050");
			Page form = b.Get("ChangePW.aspx");
			// A wrong old password and a mismatched confirmation give the same message, so the
			// test checks both cases and then checks that the old password still works.
			Assert.Contains("alert(\"原密码错误，或两次输入的新密码不一致\")",
				b.PostBack(form, F("txtOldPW", "wrong", "txtNewPW", "new3050", "txtCPW", "new3050"), "btnSubmit").Html);
			Assert.Contains("alert(\"原密码错误，或两次输入的新密码不一致\")",
				b.PostBack(form, F("txtOldPW", "old3050", "txtNewPW", "new3050", "txtCPW", "other"), "btnSubmit").Html);
			Assert.True(site.CanLogIn("pw3050", "old3050"));

			Page done = b.PostBack(form, F("txtOldPW", "old3050", "txtNewPW", "new3050", "txtCPW", "new3050"), "btnSubmit");
			Assert.Contains("alert(\"操作成功\")", done.Html);
			Assert.True(site.CanLogIn("pw3050", "new3050"));
			Assert.False(site.CanLogIn("pw3050", "old3050"));
			// the session holds the new password: changing it again checks against that one
			Assert.Contains("alert(\"操作成功\")",
				b.PostBack(b.Get("ChangePW.aspx"), F("txtOldPW", "new3050", "txtNewPW", "third", "txtCPW", "third"), "btnSubmit").Html);
		}

		[Fact]
		public void PrepaidPageShowsTheMembersLedgerAndBalance()
		{
			// A balance of 150 equals 200 + (−50), the sum of this member's two ledger rows; row
			// 3062 belongs to member 3061 and must not be listed.
			AddMember(3060, "pay3060", "pw3060", "0", 150m);
			AddMember(3061, "pay3061", "pw3061");
			site.Sql("INSERT INTO AdvancePayment (AdvancePaymentID,MemberID,AdvancePayment,Remark,WorkPeople,AddTime) VALUES "
				+ "(3060,3060,200,'充值3060','admin','2024-01-02 10:00:00'),(3061,3060,-50,'订单3061','admin','2024-01-03 10:00:00'),"
				+ "(3062,3061,99,'别人3062','admin','2024-01-04 10:00:00')");
			Browser b = site.NewBrowser();
			b.Login("pay3060", "pw3060");
			string html = b.Get("MyAdvancePayment.aspx").Html;
			Assert.Contains("预付款余额：150.00", html);
			Assert.Contains("<td>200.00</td><td>充值3060</td>", html);
			Assert.Contains("<td>-50.00</td><td>订单3061</td>", html);
			// The −50 row has the later AddTime, so a newest-first list puts it above the 200 row.
			Assert.True(html.IndexOf("订单3061") < html.IndexOf("充值3060"), "newest first");
			Assert.DoesNotContain("别人3062", html);
		}

		[Fact]
		public void FavouritesAreListedBoughtThroughTheCartAndRemoved()
		{
			AddMember(3070, "fav3070", "pw3070");
			site.Sql("INSERT INTO Product (ProductID,[Name],MemberPrice) VALUES (3070,'收藏3070',9.5),(3071,'收藏3071',19)");
			// Favourite 3072 belongs to member 1; it shares product 3071 so that removing the
			// member's own 3071 entry can be shown to leave it in place.
			site.Sql("INSERT INTO Favorite (FavoriteID,MemberID,ProductID,AddTime) VALUES (3070,3070,3070,'2024-01-01 00:00:00'),"
				+ "(3071,3070,3071,'2024-01-02 00:00:00'),(3072,1,3071,'2024-01-02 00:00:00')");
			Browser b = site.NewBrowser();
			b.Login("fav3070", "pw3070");
			Page list = b.Get("MyFavorite.aspx");
			Assert.Contains("<td>收藏3070</td><td>9.50</td>", list.Html);
			Assert.Contains("<td>收藏3071</td><td>19.00</td>", list.Html);

			// RowLink finds the link with the given text in the row for that product, and
			// DoPostBack fires it as a postback from the list page.
			Page buy = b.DoPostBack(list, RowLink(list, "收藏3070", "购买"), "");
			Assert.Contains("window.open('../../ShoppingCart.aspx?pid=3070'", buy.Html);

			// ShopStop=0 is the closed state here: the page then shows the ShopStopWords alert in
			// place of opening the cart. The finally block sets it back to 1 so later tests in the
			// collection see an open shop.
			site.Sql("UPDATE Config SET ShopStop=0 WHERE ConfigID=1");
			try
			{
				Page closed = b.DoPostBack(list, RowLink(list, "收藏3070", "购买"), "");
				Assert.DoesNotContain("ShoppingCart.aspx", closed.Html);
				Assert.Contains("alert('" + site.Sql("SELECT ShopStopWords FROM Config WHERE ConfigID=1") + "')", closed.Html);
			}
			finally { site.Sql("UPDATE Config SET ShopStop=1 WHERE ConfigID=1"); }

			Page after = b.DoPostBack(list, RowLink(list, "收藏3071", "删除"), "");
			Assert.EndsWith("/MyFavorite.aspx", after.Url);
			Assert.DoesNotContain("收藏3071", after.Html);
			Assert.Contains("收藏3070", after.Html);
			// The inner ORDER BY fixes the group_concat order, so the expected "3070,3072" means
			// only 3071 was deleted.
			Assert.Equal("3070,3072", site.Sql("SELECT group_concat(FavoriteID) FROM (SELECT FavoriteID FROM Favorite WHERE FavoriteID BETWEEN 3070 AND 3072 ORDER BY 1)"));
		}

		/// <summary>
		/// Builds a sync request: name and returnUrl are URL-encoded, md5Info is added as given,
		/// and more is appended raw, so callers start it with '&amp;'.
		/// </summary>
		private string Upi(string action, string name, string md5Info, string returnUrl, string more = "")
		{
			return "MeltaRoUpi.aspx?action=" + action + "&name=" + HttpUtility.UrlEncode(name) + "&Md5Info=" + md5Info
				+ "&returnUrl=" + HttpUtility.UrlEncode(returnUrl) + more;
		}

		[Fact]
		public void UserSyncAddsLogsInUpdatesLogsOutAndDeletesAMember()
		{
			// The key is the MD5 of the name joined to the site's sync key string; the bad-key
			// test builds one with a different suffix.
			string name = "upi3080", key = Md5(name + "quatetra");
			Browser forum = site.NewBrowser();
			// adduser takes pass already hashed and stores it as sent, as the SELECT below shows,
			// while loginuser is sent the plain password.
			Page added = forum.Get(Upi("adduser", name, key, "/Default.aspx",
				"&pass=" + Hash("pw3080") + "&question=q3080&answer=a3080&email=upi3080@example.com&sex=1"));
			Assert.EndsWith("/Default.aspx", added.Url);
			Assert.Equal(Hash("pw3080") + "|upi3080@example.com|q3080|a3080|0|1", site.Sql(
				"SELECT [Password],Email,Question,Answer,GroupId,Status FROM Member WHERE [Name]='upi3080'"));

			Browser visitor = site.NewBrowser();
			// A fresh browser with no session is logged in by the sync call and then sent to
			// returnUrl.
			Page home = visitor.Get(Upi("loginuser", name, key, "/MemberCenter.aspx", "&pass=pw3080"));
			Assert.EndsWith("/MemberCenter.aspx", home.Url);
			Assert.Contains("<td>upi3080</td>", home.Html);

			forum.Get(Upi("modifyinfo", name, key, "/Default.aspx", "&pass=x&question=q2&answer=a2&email=new3080@example.com&sex=1"));
			Assert.Equal("new3080@example.com|q2|a2", site.Sql("SELECT Email,Question,Answer FROM Member WHERE [Name]='upi3080'"));

			// a 16-character Md5Info is checked against the 16-character hash
			forum.Get(Upi("updatepass", name, key.Substring(8, 16), "/Default.aspx", "&pass=" + Hash("pw2") + "&question=q3&answer=a3"));
			// updatepass stores the hash it is sent, so the new plain password logs in and the old
			// one does not.
			Assert.True(site.CanLogIn(name, "pw2"));
			Assert.False(site.CanLogIn(name, "pw3080"));

			// logoutuser ends the visitor's session, so returning to the member centre is
			// redirected to Login.
			Page after = visitor.Get(Upi("logoutuser", name, key, "/MemberCenter.aspx"));
			Assert.Contains("/Login.aspx?ReturnUrl=/MemberCenter.aspx", after.Url);

			forum.Get(Upi("deleteuser", name, key, "/Default.aspx"));
			// deleteuser keeps the row and sets Status to -1, and such a member can no longer log
			// in.
			Assert.Equal("-1", site.Sql("SELECT Status FROM Member WHERE [Name]='upi3080'"));
			Assert.False(site.CanLogIn(name, "pw2"));
		}

		[Fact]
		public void UserSyncPasswordUpdateWithoutItsFieldsGoesToTheIndexHomePage()
		{
			AddMember(3092, "upi3092", "pw3092");
			// With no pass, question or answer, updatepass ignores returnUrl, goes to index.aspx
			// and leaves the password as it was.
			Page index = site.NewBrowser().Get(Upi("updatepass", "upi3092", Md5("upi3092quatetra"), "/Default.aspx"));
			Assert.EndsWith("/index.aspx", index.Url);
			Assert.Contains("href=\"SoftDown.aspx\"", index.Html);
			Assert.True(site.CanLogIn("upi3092", "pw3092"));
		}

		[Fact]
		public void UserSyncRefusesABadMd5Info()
		{
			AddMember(3090, "upi3090", "pw3090");
			string bad = Md5("upi3090" + "wrongkey");
			Browser forum = site.NewBrowser();
			// With a wrong key the request still goes to returnUrl; the checks below show that
			// nothing was done.
			Assert.EndsWith("/Default.aspx", forum.Get(Upi("deleteuser", "upi3090", bad, "/Default.aspx")).Url);
			// This Md5Info hashes the name with no key, so adduser must create no row, which the
			// count below checks.
			forum.Get(Upi("adduser", "upi3091", Md5("upi3091"), "/Default.aspx",
				"&pass=x&question=q&answer=a&email=upi3091@example.com&sex=1"));
			Page login = forum.Get(Upi("loginuser", "upi3090", bad, "/MemberCenter.aspx", "&pass=pw3090"));
			Assert.Contains("/Login.aspx?ReturnUrl=/MemberCenter.aspx", login.Url);

			Assert.Equal("1", site.Sql("SELECT Status FROM Member WHERE MemberID=3090"));
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Member WHERE [Name]='upi3091'"));
			Assert.True(site.CanLogIn("upi3090", "pw3090"));
		}
	}
}
