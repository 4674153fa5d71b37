/*
 * Exercises the shop's shell pages end to end through the shared SiteFixture: each test takes a
 * new Browser (or a signed-in one from Admin()), requests pages and checks status, final URL and
 * HTML. Tests that change Config, Admin, Orders or Member rows through Sql undo the change in a
 * finally block, because every class in the "site" collection shares the fixture's database. A
 * non-200 status from Admin/Left.aspx is the sign used for "not signed in to the back office".
 */
using System.Collections.Generic;
using Xunit;

namespace quatetra.Tests
{
	/// <summary>
	/// Every test class in this collection gets the same SiteFixture instance, and xUnit doesn't
	/// run the classes of one collection in parallel, so the row changes here can't overlap another
	/// class's.
	/// </summary>
	[Collection("site")]
	public class ShellTests
	{
		private readonly SiteFixture site;
		public ShellTests(SiteFixture site) { this.site = site; }

		[Fact]
		public void HomePageShowsTheSiteNameFromConfig()
		{
			// The assertion passes only if Default.aspx renders the value stored in config row 1.
			site.Sql("UPDATE Config SET SiteName='Quatetra Test Shop' WHERE ConfigID=1");
			Page home = site.NewBrowser().Get("Default.aspx");
			Assert.Equal(200, home.Status);
			Assert.Contains("Quatetra Test Shop", home.Html);
		}

		[Fact]
		public void LoginWithTheSeededAdminOpensTheShopAsThatMember()
		{
			Browser b = site.NewBrowser();
			Page after = b.Login("admin", "admin");
			Assert.EndsWith("/Default.aspx", after.Url);
			Assert.Contains("订单列表", b.Get("Admin/Left.aspx").Html);
		}

		[Fact]
		public void LoginWithAWrongPasswordIsRefused()
		{
			Browser b = site.NewBrowser();
			Page after = b.Login("admin", "wrong");
			Assert.Contains("用户名或密码错误", after.Html);
			Assert.NotEqual(200, b.Get("Admin/Left.aspx").Status);
		}

		[Fact]
		public void LoginWithTheCaptchaOnNeedsTheCodeOfTheCookie()
		{
			// With the last pipe field set to 1, Login.aspx is expected to check logincode against
			// the LoginCode cookie, as the asserts below show. The finally block sets it back to 0
			// so other tests can sign in without a code.
			site.Sql("UPDATE Config SET Settings='1|||1' WHERE ConfigID=1");
			try
			{
				Browser b = site.NewBrowser();
				b.Get("CheckCode.aspx");
				// The first post sends the code 0, which isn't expected to match the cookie
				// CheckCode.aspx just set, so the login must fail.
				var f = new Dictionary<string, string> { { "memberName", "admin" }, { "memberPass", "admin" }, { "keepLogin", "0" }, { "logincode", "0" } };
				b.Post("Login.aspx", f);
				Assert.NotEqual(200, b.Get("Admin/Left.aspx").Status);
				// the cookie carries the code only as its MD5 with web.config's SecurityKey: one the browser makes itself is refused
				System.Uri site1 = new System.Uri(site.BaseUrl);
				f["logincode"] = "1234";
				b.Cookies.Add(site1, new System.Net.Cookie("LoginCode", "1234"));
				b.Post("Login.aspx", f);
				Assert.NotEqual(200, b.Get("Admin/Left.aspx").Status);
				b.Cookies.Add(site1, new System.Net.Cookie("LoginCode", Shared.Md5("1234quatetra")));  // as CheckCode.aspx sets it for the code 1234
				Assert.EndsWith("/Default.aspx", b.Post("Login.aspx", f).Url);
				Assert.Equal(200, b.Get("Admin/Left.aspx").Status);
			}
			finally { site.Sql("UPDATE Config SET Settings='1|||0' WHERE ConfigID=1"); }
		}

		[Fact]
		public void LogoutEndsTheSessionAndTheAdminOneReturnsToTheBackOffice()
		{
			Browser b = site.Admin();
			// With type=x the redirect lands on Admin/Default.aspx. Left.aspx then refusing the
			// request shows the session has ended.
			Page after = b.Get("Logout.aspx?type=x");
			Assert.EndsWith("/Admin/Default.aspx", after.Url);
			Assert.NotEqual(200, b.Get("Admin/Left.aspx").Status);
		}

		[Fact]
		public void BackOfficeShowsTheMenuByPowerAndTheNewOrdersAndMembers()
		{
			// The fixed ID and order number let the assertions find these rows on Main.aspx and
			// let the finally block delete just them.
			site.Sql("INSERT INTO Orders (OrderID,MemberID,OrderNo,TotalPrice) VALUES (9901,1,'SHELL9901',12.5)");
			site.Sql("INSERT INTO Member (MemberID,[Name],Email) VALUES (9901,'shell9901','shell9901@example.com')");
			try
			{
				Browser b = site.Admin();
				Assert.Contains("Left.aspx", b.Get("Admin/Default.aspx").Html);
				Page main = b.Get("Admin/Main.aspx");
				Assert.Contains("SHELL9901", main.Html);
				Assert.Contains("shell9901", main.Html);
				// The session stays signed in while Power is narrowed, so the following asserts
				// pass only if Left.aspx reads the power list again on this request.
				site.Sql("UPDATE Admin SET Power='OrderManage|' WHERE AdminID=1");
				string left = b.Get("Admin/Left.aspx").Html;
				Assert.Contains("OrderList.aspx", left);
				Assert.DoesNotContain("SystemConfig.aspx", left);
			}
			finally
			{
				// Restores the full list so admin 1 again has every power in AllPowers.
				site.Sql("UPDATE Admin SET Power='" + AllPowers + "' WHERE AdminID=1");
				site.Sql("DELETE FROM Orders WHERE OrderID=9901");
				site.Sql("DELETE FROM Member WHERE MemberID=9901");
			}
		}

		/// <summary>
		/// Each power name ends with a pipe, the same format as the 'OrderManage|' value written
		/// above.
		/// </summary>
		public const string AllPowers = "OrderManage|OrderNumberRule|OrderReview|ProductField|ProductCategory|ProductManage|ProductAdd|Manager|MemberManage|MemberGroup|AdvancePayment|Currency|Payment|Shipping|ShippingArea|ShippingPrice|Bulletin|HelpCategory|Help|ArticleCategory|Article|SystemConfig|SystemBackup|Template|UploadFile|Cache|Link|AD|Publication|ProductReview|GuestReview|Email|Poll|VisitStat|SaleStat|IP|";
	}
}
