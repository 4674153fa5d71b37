/*
 * Checks storefront pages as a new shopper against one data set, which the first instance of the
 * class inserts and later tests reuse. Block cuts the HTML of one data list out of the page by its
 * element id, and Cart builds the start of a product's cart link, so assertions look only at that
 * block. Tests that change Config, the advert slot or the cart restore or delete what they changed
 * in a finally block. The seeded rows themselves stay for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace quatetra.Tests
{
	// Storefront: home-page blocks, catalog pages, bulletins, polls, the pop-up advert and the software-download page.
	// Rows inserted here use ids 1000-1999.
	[Collection("site")]
	public class StorefrontTests
	{
		private readonly SiteFixture site;
		/// <summary>
		/// xUnit builds a new instance for every test, so the flag is static and the lock keeps two
		/// constructors from seeding at once.
		/// </summary>
		private static readonly object seedLock = new object();
		private static bool seeded;

		public StorefrontTests(SiteFixture site)
		{
			this.site = site;
			lock (seedLock)
			{
				// If Seed throws, seeded stays false and the next test's constructor tries again.
				if (!seeded) Seed();
				seeded = true;
			}
		}

		// Categories: 1001 phones (page size 2) with child 1003 smart phones, 1002 accessories, 1004 empty.
		// Products: 1001 commend (1001), 1002 hot, out of stock (1001), 1003 special (1002), 1004 commend+hot (1003),
		// 1005 not for sale (1002).
		private void Seed()
		{
			// ProductPageSize 2 on 1001 makes its list two pages for its three products, its own
			// two plus 1004 from child 1003. ChildIDs ties 1003 to its parent.
			site.Sql("INSERT INTO Category (CategoryID,[Name],ParentID,ProductPageSize,InBar,InNav,ParentPath,ChildIDs,Depth,Child,Sort) VALUES "
				+ "(1001,'SF手机',0,2,1,1,'0','1001,1003',0,1,1001),(1002,'SF配件',0,20,1,1,'0','1002',0,0,1002),"
				+ "(1003,'SF智能机',1001,20,0,1,'0,1001','1003',1,0,1003),(1004,'SF空分类',0,20,0,1,'0','1004',0,0,1004)");
			// 1005 has IsForSale 0, and the tests expect it on no page; 1002's Storage 0 makes it
			// the out-of-stock product.
			site.Sql("INSERT INTO Product (ProductID,[Name],MarketPrice,MemberPrice,Storage,IsForSale,IsCommend,IsHot,IsSpecialOffer,Sort,Hits) VALUES "
				+ "(1001,'SF甲手机',1200,999,5,1,1,0,0,1,900001),(1002,'SF乙手机',2200,1999,0,1,0,1,0,2,900002),"
				+ "(1003,'SF丙耳机',120,99,3,1,0,0,1,3,900003),(1004,'SF丁智能机',3200,2999,7,1,1,1,0,4,900004),"
				+ "(1005,'SF戊停售',10,9,1,0,1,1,1,5,900005)");
			site.Sql("INSERT INTO CatProduct (CategoryID,ProductID) VALUES (1001,1001),(1001,1002),(1002,1003),(1003,1004),(1002,1005)");
			site.Sql("INSERT INTO Article (ArticleID,Title,Content,ArticleCategoryID,AddTime) VALUES "
				+ "(1001,'SF公告一','SF公告一的内容',1,'2024-05-01 10:00:00'),(1002,'SF公告二','SF公告二的内容',1,'2024-05-02 10:00:00')");
			// Items are separated by char(13) and Vote holds one count per item in the same order;
			// Multiple 1 makes poll 1002 show checkboxes.
			site.Sql("INSERT INTO Poll (PollID,Title,Items,Vote,Multiple,inIndex) VALUES "
				+ "(1001,'SF颜色调查','红色'||char(13)||'蓝色'||char(13)||'绿色','0,0,0',0,1),"
				+ "(1002,'SF品牌调查','甲牌'||char(13)||'乙牌','3,1',1,1)");
			site.Sql("INSERT INTO Link (LinkID,[Name],Url,Remark,Logo,Sort,Home,Passed) VALUES (1001,'SF友站','http://example.com/','',  '',1,1,1)");
			site.Sql("INSERT INTO AD (ADID,[Name],Content,IsOpen,AdType) VALUES (1001,'SF侧栏','<b>SF侧栏广告</b>',1,2)");
			// Status 1 is the review that shows in the home page's Guest1_dgList block.
			site.Sql("INSERT INTO Review (ReviewID,UserName,Body,Status,AddTime) VALUES (1001,'SF访客','SF留言内容',1,'2099-01-01 00:00:00')");
			// CategoryType 4 makes this a help category, which the home page links as
			// HelpList.aspx with the article id.
			site.Sql("INSERT INTO ArticleCategory (ArticleCategoryID,CategoryName,CategoryType,Sort,Status) VALUES (1001,'SF购物指南',4,1,1)");
			site.Sql("INSERT INTO Article (ArticleID,Title,Content,ArticleCategoryID) VALUES (1003,'SF如何购物','',1001)");
			site.Sql("INSERT INTO Orders (OrderID,MemberID,OrderNo) VALUES (1001,1,'SF1001')");
			// An order line of 900000 units puts product 1002 first in the top-sellers block.
			site.Sql("INSERT INTO OrderProduct (OrderProductID,OrderID,ProductID,Quantity,ProductName) VALUES (1001,1001,1002,900000,'SF乙手机')");
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) VALUES (1001,'SF工具',0,'0','1001',1),(1002,'SF游戏',0,'0','1002',2)");
			// AllHits 50 and 5 are the counts the software page prints after each name.
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,SoftVer,CategoryID,CategoryName,AllHits) VALUES "
				+ "(1001,'SF压缩工具','1.0',1001,'SF工具',50),(1002,'SF小游戏','2.0',1002,'SF游戏',5)");
		}

		// The HTML of the element with this id up to its first closing table (the DataLists here hold no nested table).
		private static string Block(string html, string id)
		{
			// The id attribute is searched for with its quotes, so a longer id that merely starts
			// with the same text is not matched.
			int at = html.IndexOf("id=\"" + id + "\"");
			Assert.True(at >= 0, id + " is missing");
			// If no </table> follows, IndexOf gives -1 and Substring throws.
			return html.Substring(at, html.IndexOf("</table>", at) - at);
		}

		/// <summary>
		/// The trailing quote closes the single-quoted href, so Cart(id) + "&gt;name" matches
		/// exactly that product's link text.
		/// </summary>
		private static string Cart(string pid) { return "ShoppingCart.aspx?pid=" + pid + "'"; }

		[Fact]
		public void HomePageShowsEachBlockWithTheShopData()
		{
			// Raises every home-block size to 100 so the seeded products and bulletins are not
			// pushed out by other rows; the finally block puts back 8 and 5.
			site.Sql("UPDATE Config SET NewProductSizeInIndex=100, HotProductSizeInIndex=100, CommendProductSizeInIndex=100, "
				+ "DiscountProductSizeInIndex=100, BulletinSizeInIndex=100 WHERE ConfigID=1");
			try
			{
				Browser b = site.NewBrowser();
				b.Cookies.Add(new Uri(site.BaseUrl), new System.Net.Cookie("MeltaRo_CartID", "sf-cart-1001"));
				// Two units of 1001 at member price 999 give the 2 items and 1998.00 total checked
				// below.
				site.Sql("INSERT INTO ShoppingCart (RecordID,CartID,Quantity,ProductID) VALUES (1001,'sf-cart-1001',2,1001)");
				Page home = b.Get("Default.aspx");
				Assert.Equal(200, home.Status);
				string html = home.Html;

				string commend = Block(html, "CommendProduct1_dlCommendProductts");
				Assert.Contains(Cart("1001") + ">SF甲手机", commend);
				Assert.Contains("SF丁智能机", commend);
				Assert.DoesNotContain("SF乙手机", commend);
				string hot = Block(html, "HotProduct1_dlHotProducts");
				Assert.Contains(Cart("1002") + ">SF乙手机", hot);
				Assert.DoesNotContain("SF甲手机", hot);
				string special = Block(html, "SpecialProduct1_dlSpecialProducts");
				Assert.Contains(Cart("1003") + ">SF丙耳机", special);
				Assert.DoesNotContain("SF丁智能机", special);
				Assert.Contains("SF丁智能机", Block(html, "NewProduct1_dlNewProducts"));
				// 1002 is the top seller because of the seeded order line, so its link is followed
				// by rank 1.
				Assert.Matches(new Regex(Regex.Escape(Cart("1002")) + @">SF乙手机</a><br>\s*第1名"), Block(html, "TopSaleProduct1_dlTopSaleProductts"));
				Assert.Contains(Cart("1004") + ">SF丁智能机", Block(html, "CustomProducts1_dlCustomProductts"));
				Assert.DoesNotContain("SF戊停售", html);
				Assert.Contains("会员价：￥999.00", commend);

				Assert.Contains("<a href='Bulletin.aspx?id=1002'>SF公告二</a>[2024-05-02]", html);
				Assert.Contains("<a href='List.aspx?CatID=1001'><b>SF手机</b></a> --- <a href='List.aspx?CatID=1003'>SF智能机</a>", html);
				Assert.Contains("<a href='List.aspx?CatID=1001'>SF手机</a>", Block(html, "NavBar1_dlTopNav"));
				Assert.Contains("action='PollView.aspx?pollID=1001'", html);
				// Radio values count items from 0, so 蓝色, the second item, has value 1.
				Assert.Contains("<input type=radio value=1 name=item>蓝色", html);
				Assert.Contains("function pophtml(id)", html);
				Assert.Contains(">SF友站</a>", html);
				Assert.Contains("<b>SF侧栏广告</b>", html);
				Assert.Contains("SF留言内容", Block(html, "Guest1_dgList"));
				Assert.Contains("HelpList.aspx?id=1001&aid=1003", html);
				Assert.Contains("商品数量：2 件", html);
				Assert.Contains("合计金额：1998.00", html);
				Assert.Contains("href=\"SoftDown.aspx\"", html);
				Assert.Contains("Copyright", html);
				// With AliPaySettings off, no payment button is rendered; turning it on adds one
				// per product, pointing at the chosen button image.
				Assert.DoesNotContain("AliPay.aspx", html);

				site.Sql("UPDATE Config SET AliPaySettings='1|alipay_2.gif' WHERE ConfigID=1");
				Assert.Contains("<a href='AliPay.aspx?Pid=1003' target=_blank><img src='upload/alipay_buttons/alipay_2.gif' border=0></a>",
					Block(b.Get("Default.aspx").Html, "SpecialProduct1_dlSpecialProducts"));
				// the buttons Admin/Payment offers load
				Assert.Equal(200, b.Get("upload/alipay_buttons/alipay_1.gif").Status);
				Assert.Equal(200, b.Get("upload/alipay_buttons/alipay_2.gif").Status);
			}
			finally
			{
				site.Sql("DELETE FROM ShoppingCart WHERE RecordID=1001");
				site.Sql("UPDATE Config SET AliPaySettings='0|' WHERE ConfigID=1");
				site.Sql("UPDATE Config SET NewProductSizeInIndex=8, HotProductSizeInIndex=8, CommendProductSizeInIndex=8, "
					+ "DiscountProductSizeInIndex=8, BulletinSizeInIndex=5 WHERE ConfigID=1");
			}
		}

		[Fact]
		public void LoginBoxOnTheHomePageLogsTheShopperInAndShowsTheCodeOnlyWhenCaptchaIsOn()
		{
			Browser b = site.NewBrowser();
			string html = b.Get("Default.aspx").Html;
			Assert.Contains("<form action=\"Login.aspx\" method=\"post\">", html);
			Assert.Contains("<td>请输入密码</td><td><input type=\"password\" name=\"memberPass\"", html);
			Assert.Contains("<td>请输入密码</td><td><input type=\"password\" name=\"txtPass\"", b.Get("Login.aspx").Html);
			// With the code check off, its row is rendered but hidden.
			Assert.Contains("<tr style=\"display:none\"><td><img src=\"CheckCode.aspx\"", html);
			// Requests the code image, as the page's img tag would, before posting the login.
			b.Get("CheckCode.aspx");
			// An empty logincode is accepted while the code check is off.
			var f = new Dictionary<string, string> { { "memberName", "admin" }, { "memberPass", "admin" }, { "keepLogin", "0" }, { "logincode", "" } };
			Assert.EndsWith("/Default.aspx", b.Post("Login.aspx", f).Url);
			Assert.Equal(200, b.Get("Admin/Left.aspx").Status);

			// The last field of Settings switches the code row on; the finally block sets it back
			// to 0.
			site.Sql("UPDATE Config SET Settings='1|||1' WHERE ConfigID=1");
			try
			{
				Assert.Contains("<tr style=\"display:\"><td><img src=\"CheckCode.aspx\"", site.NewBrowser().Get("Default.aspx").Html);
			}
			finally { site.Sql("UPDATE Config SET Settings='1|||0' WHERE ConfigID=1"); }
		}

		[Fact]
		public void ListShowsTheProductsOfTheCategoryAndItsChildrenPageByPage()
		{
			Browser b = site.NewBrowser();
			Page first = b.Get("List.aspx?CatID=1001");
			Assert.Equal(200, first.Status);
			string products = Block(first.Html, "dlProducts");
			Assert.Contains(Cart("1004") + ">SF丁智能机", products);
			Assert.Contains(Cart("1001") + ">SF甲手机", products);
			Assert.DoesNotContain("SF乙手机", products);
			Assert.DoesNotContain("SF丙耳机", first.Html);
			// Three products at two per page give two pages.
			Assert.Contains("第1/2页，当前显示第1 - 2条，共3条", first.Html);
			Assert.Contains("→ <a href='List.aspx?CatID=1001'>SF手机</a>", first.Html);
			Assert.Contains("<a href='List.aspx?CatID=1003'>SF智能机</a>", Block(first.Html, "dlSubCatList"));

			// The next-page link is HTML-encoded, so &amp; is turned back into & before it is
			// requested.
			Page second = b.Get(Regex.Match(first.Html, "id=\"hplNext\" href=\"([^\"]*)\"").Groups[1].Value.Replace("&amp;", "&"));
			Assert.Contains(Cart("1002") + ">SF乙手机", Block(second.Html, "dlProducts"));
			Assert.DoesNotContain("SF甲手机", second.Html);

			// A child category shows only its own products, and its breadcrumb runs through the
			// parent.
			Page child = b.Get("List.aspx?CatID=1003");
			Assert.Contains("→ <a href='List.aspx?CatID=1001'>SF手机</a> → <a href='List.aspx?CatID=1003'>SF智能机</a>", child.Html);
			Assert.DoesNotContain("SF甲手机", child.Html);
		}

		[Fact]
		public void ListJumpBoxGoesToTheTypedPageAndRefusesAPageBeyondTheLast()
		{
			Browser b = site.NewBrowser();
			Page list = b.Get("List.aspx?CatID=1001");
			Page jumped = b.PostBack(list, new Dictionary<string, string> { { "txtGOPage", "2" } }, "btnGo");
			Assert.EndsWith("/List.aspx?CatID=1001&Page=2", jumped.Url);
			Assert.Contains("SF乙手机", jumped.Html);

			// The category has only two pages, so page 3 is refused and the shopper is sent back
			// to the list.
			Page refused = b.PostBack(list, new Dictionary<string, string> { { "txtGOPage", "3" } }, "btnGo");
			Assert.Contains("alert(\"输入有误\")", refused.Html);
			Assert.Contains("this.location = \"/List.aspx?CatID=1001\"", refused.Html);
		}

		[Fact]
		public void ListOfAnEmptyCategoryShowsNoProductAndAnUnknownCategoryFails()
		{
			Browser b = site.NewBrowser();
			// With no products the data list is not rendered at all.
			Page empty = b.Get("List.aspx?CatID=1004");
			Assert.Equal(200, empty.Status);
			Assert.DoesNotContain("id=\"dlProducts\"", empty.Html);
			Assert.Contains("<div style=\"display:none\">", empty.Html);
			Assert.Contains("共0条", empty.Html);

			// The code reads the unknown category's empty ParentPath / ChildIDs without a check: the request fails.
			Page unknown = b.Get("List.aspx?CatID=1999");
			Assert.Equal(500, unknown.Status);
			Assert.Contains("NullReferenceException", unknown.Html);
			Assert.DoesNotContain("SF甲手机", unknown.Html);
		}

		[Fact]
		public void ListOtherShowsOnlyTheProductsOfTheChosenKind()
		{
			Browser b = site.NewBrowser();
			Page hot = b.Get("ListOther.aspx?Type=hot");
			Assert.Contains("→ 热卖商品", hot.Html);
			Assert.Contains(Cart("1002") + ">SF乙手机", hot.Html);
			Assert.Contains("SF丁智能机", hot.Html);
			Assert.DoesNotContain("SF甲手机", hot.Html);
			Assert.DoesNotContain("SF戊停售", hot.Html);

			// Only 1003 is a special offer among the products for sale.
			string special = b.Get("ListOther.aspx?Type=special").Html;
			Assert.Contains("SF丙耳机", special);
			Assert.DoesNotContain("SF乙手机", special);

			// An unknown type sets no filter: every product for sale.
			string any = b.Get("ListOther.aspx?Type=other").Html;
			Assert.Contains("SF甲手机", any);
			Assert.Contains("SF丙耳机", any);
			Assert.DoesNotContain("SF戊停售", any);
		}

		[Fact]
		public void PriceListShowsTheCategoryAndOutOfStockWhenStorageAlertIsTwo()
		{
			Browser b = site.NewBrowser();
			Page price = b.Get("Price.aspx?CatID=1001");
			Assert.Contains("<option selected=\"selected\" value=\"1001\">├SF手机</option>", price.Html);
			// The grid shows the member price, 1999.00 for 1002.
			Assert.Contains("<td>1999.00</td>", Block(price.Html, "dgList"));
			Assert.DoesNotContain("SF丙耳机", price.Html);

			Page other = b.PostBack(price, new Dictionary<string, string> { { "ddlCategory", "1002" } }, "btnGo");
			Assert.EndsWith("/Price.aspx?CatID=1002", other.Url);
			Assert.Contains("SF丙耳机", other.Html);
			Assert.DoesNotContain("SF乙手机", other.Html);

			// With StorageAlert 2, a product with Storage 0 shows 缺货 in the stock column; the
			// finally block sets the value back to 1.
			site.Sql("UPDATE Config SET StorageAlert=2 WHERE ConfigID=1");
			try
			{
				string alert = Block(b.Get("Price.aspx?CatID=1001").Html, "dgList");
				Assert.Matches(new Regex("SF乙手机</a></td><td>.*?</td><td>2200.00</td><td>缺货</td>"), alert);
				Assert.Contains("<td>999.00</td>", alert);
			}
			finally { site.Sql("UPDATE Config SET StorageAlert=1 WHERE ConfigID=1"); }
		}

		[Fact]
		public void CategoryPageShowsEachTopCategoryWithItsChildren()
		{
			string html = site.NewBrowser().Get("Category.aspx").Html;
			// The child list is a nested table whose generated id carries the parent's item index,
			// so the pattern matches any index.
			Assert.Matches(new Regex("<a href='List.aspx\\?CatID=1001'><b>SF手机</b></a>\\s*<table id=\"CatNav1_dlNavList_ctl\\d+_dlChild_\\d+\"[^>]*>\\s*<tr>\\s*<td><a href='List.aspx\\?CatID=1003'>SF智能机</a>"), html);
			Assert.Contains("<b>SF空分类</b>", html);
		}

		[Fact]
		public void BulletinPageShowsTheChosenBulletin()
		{
			Browser b = site.NewBrowser();
			Page page = b.Get("Bulletin.aspx?id=1001");
			Assert.Equal(200, page.Status);
			Assert.Contains("<h3>SF公告一</h3>", page.Html);
			Assert.Contains("SF公告一的内容", page.Html);
			Assert.DoesNotContain("SF公告二", page.Html);
			Assert.Contains("<a href='List.aspx?CatID=1002'>SF配件</a>", Block(page.Html, "dlTopNav"));
		}

		[Fact]
		public void PollVoteIsCountedOnceAndShowsTheResultBars()
		{
			Browser b = site.NewBrowser();
			// Viewing the poll shows the third item with value 2 and counts nothing.
			Assert.Contains("<input type=radio value=2 name=item>绿色", b.Get("PollView.aspx?pollID=1001").Html);
			Assert.Equal("0,0,0", site.Sql("SELECT Vote FROM Poll WHERE PollID=1001"));

			// One vote for item 1 makes it 100% of the votes, drawn as a 200-pixel bar.
			Page voted = b.Post("PollView.aspx?pollID=1001", new Dictionary<string, string> { { "item", "1" } });
			Assert.Equal("0,1,0", site.Sql("SELECT Vote FROM Poll WHERE PollID=1001"));
			Assert.Contains("蓝色</td><td align=left width=60%><img src='images/voteBar_l.gif'><img src='images/voteBar_m.gif' width=200 height=20>", voted.Html);
			Assert.Contains("100.00%&nbsp;(1)", voted.Html);

			// A second vote from the same browser is refused and the counts stay.
			Page again = b.Post("PollView.aspx?pollID=1001", new Dictionary<string, string> { { "item", "2" } });
			Assert.Contains("alert(\"您已经投过票了\")", again.Html);
			Assert.Equal("0,1,0", site.Sql("SELECT Vote FROM Poll WHERE PollID=1001"));

			site.NewBrowser().Post("PollView.aspx?pollID=1001", new Dictionary<string, string> { { "item", "2" } });
			// Two new browsers vote on items 2 and 0, so each item has 1 of 3 votes: 33.33%.
			Page third = site.NewBrowser().Post("PollView.aspx?pollID=1001", new Dictionary<string, string> { { "item", "0" } });
			Assert.Equal("1,1,1", site.Sql("SELECT Vote FROM Poll WHERE PollID=1001"));
			Assert.Contains("33.33%&nbsp;(1)", third.Html);
			Assert.Contains("PollID=1001'>SF颜色调查</a></td><td>3</td>", site.NewBrowser().Get("PollList.aspx").Html);
		}

		[Fact]
		public void MultipleChoicePollCountsEachTickedItemAndViewingDoesNotVote()
		{
			Browser b = site.NewBrowser();
			Assert.Contains("<input type=checkbox value=1 name=item>乙牌", b.Get("Default.aspx").Html);
			// type=view shows the totals, 3+1=4, without voting.
			Page view = b.Get("PollView.aspx?type=view&PollID=1002");
			Assert.Contains("<b>总票数:4</b>", view.Html);
			Assert.Equal("3,1", site.Sql("SELECT Vote FROM Poll WHERE PollID=1002"));

			// "0,1" ticks both items, and each count goes up by one.
			b.Post("PollView.aspx?pollID=1002", new Dictionary<string, string> { { "item", "0,1" } });
			Assert.Equal("4,2", site.Sql("SELECT Vote FROM Poll WHERE PollID=1002"));
		}

		[Fact]
		public void PopUpAdvertShowsSlotThreeAndTheHomePageOpensItOnlyWhenOpen()
		{
			Assert.DoesNotContain("PopAD.aspx", site.NewBrowser().Get("Default.aspx").Html);
			// Slot 3 is the pop-up advert; while it is closed the home page has no window.open
			// call.
			site.Sql("UPDATE AD SET IsOpen=1, Content='<p>SF弹出广告</p>' WHERE ADID=3");
			try
			{
				Browser b = site.NewBrowser();
				Assert.Contains("window.open('PopAD.aspx', 'popad', 'width=300,height=200,top=100,left=100')", b.Get("Default.aspx").Html);
				Assert.Contains("<div style=\"width:300px;height:200px\"><p>SF弹出广告</p></div>", b.Get("PopAD.aspx").Html);
			}
			finally { site.Sql("UPDATE AD SET IsOpen=0, Content='' WHERE ADID=3"); }
		}

		[Fact]
		public void SoftwarePageListsTheSoftwareOfTheChosenCategory()
		{
			Browser b = site.NewBrowser();
			string all = b.Get("SoftDown.aspx").Html;
			Assert.Contains("<a href='SoftDown.aspx?CatID=1002'>SF游戏</a>", all);
			Assert.Contains("SF压缩工具", Block(all, "SoftList1_dlSoftList"));
			// The hit count from AllHits is printed in brackets after the name.
			Assert.Contains("·SF压缩工具 (50)", all);

			string games = b.Get("SoftDown.aspx?CatID=1002").Html;
			Assert.Contains("SF小游戏 2.0", Block(games, "SoftList1_dlSoftList"));
			// The category filter leaves out the other category's software.
			Assert.DoesNotContain("SF压缩工具", games);
			Assert.Contains("·SF小游戏 (5)", games);
		}
	}
}
