/*
 * xUnit tests of the back office content pages, driven as the admin and checked both in the
 * database and on the storefront pages a shopper sees. Each fact adds its own rows through the
 * admin forms, finds their ids by their unique CA names with site.Sql, then edits, reorders,
 * toggles and deletes them, reading the home page after each step. Row, Button and Href cut one
 * table row out of a page and take a postback target or a link from it, as the admin would click.
 * Facts that change shared rows, the fixed adverts and the admin's powers, put them back in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// Back office content: articles, help, bulletins, newsletters, news, company information, links, adverts, polls.
	// Rows inserted directly here use ids 7000-7999; rows the admin pages add are found by their CA... names.
	[Collection("site")]
	public class ContentAdminTests
	{
		private readonly SiteFixture site;
		public ContentAdminTests(SiteFixture site) { this.site = site; }

		/// <summary>
		/// Builds the alert("...") text the pages write, so that a page can be searched for its
		/// message.
		/// </summary>
		private static string Alert(string msg) { return "alert(\"" + msg + "\")"; }

		// The HTML of the grid row (or table row) holding the marker.
		private static string Row(string html, string marker)
		{
			// Splitting on "<tr" makes each piece run from one row to the next; the first piece
			// holding the marker wins, so markers must be unique on the page.
			foreach (string tr in html.Split(new[] { "<tr" }, StringSplitOptions.None))
				if (tr.Contains(marker)) return tr;
			throw new Exception("no row with " + marker);
		}

		// The __doPostBack target of the n-th LinkButton in the row holding the marker.
		private static string Button(string html, string marker, int n = 0)
		{
			// LinkButtons render __doPostBack(&#39;target&#39;, ...) with the quotes HTML-encoded;
			// n picks the nth in the row, for example 1 for the second button.
			return Regex.Matches(Row(html, marker), @"__doPostBack\(&#39;([^&]+)&#39;")[n].Groups[1].Value;
		}

		// The href (decoded) of the row's link whose URL holds the part, as the admin clicks it.
		private static string Href(string html, string marker, string part)
		{
			// Escape makes the part match literally, and the decoded href turns &amp; into &
			// before the link is requested.
			Match m = Regex.Match(Row(html, marker), "href=\"([^\"]*" + Regex.Escape(part) + "[^\"]*)\"");
			Assert.True(m.Success, "no link " + part + " by " + marker);
			return HttpUtility.HtmlDecode(m.Groups[1].Value);
		}

		/// <summary>
		/// A fresh browser, so the home page is seen as a shopper who is not logged in.
		/// </summary>
		private string Home() { return site.NewBrowser().Get("Default.aspx").Html; }

		[Fact]
		public void ArticlesAddedInTheBackOfficeShowInTheNewsBlockAndGoWithTheirCategory()
		{
			Browser b = site.Admin();
			Page catForm = b.Get("Admin/ArticleCategoryAdd.aspx");
			Assert.Contains(Alert("分类名必须填写"), b.PostBack(catForm, F("txtName", ""), "btnSave").Html);
			// ftbAD is the editor field of the category's advert; the list and the detail pages
			// are read later.
			Assert.Contains(Alert("添加成功!"), b.PostBack(catForm, F("txtName", "CA文章类甲", "ftbAD", "<b>CA类广告</b>"), "btnSave").Html);
			b.PostBack(catForm, F("txtName", "CA文章类乙", "ynNewWindow", "1"), "btnSave");
			// Article categories are stored with CategoryType 3, and help categories, in the next
			// fact, with 4.
			string catA = site.Sql("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='CA文章类甲' AND CategoryType=3");
			string catB = site.Sql("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='CA文章类乙' AND CategoryType=3");
			// The editor stub writes its text HTML-encoded into a textarea, so the saved markup
			// shows as &lt;b&gt;.
			Assert.Contains("&lt;b&gt;CA类广告&lt;/b&gt;", b.Get("Admin/ArticleCategoryAdd.aspx?CategoryID=" + catA).Html);

			Page form = b.Get("Admin/ArticleAdd.aspx");
			Assert.Contains(Alert("文章标题必须填写"), b.PostBack(form, F("txtName", "", "ddlCategory", catA), "btnSave").Html);
			// Category 0 in the dropdown means no category chosen and is refused.
			Assert.Contains(Alert("请先选择文章类别"), b.PostBack(form, F("txtName", "CA无类文章", "ddlCategory", "0"), "btnSave").Html);
			Assert.Contains(Alert("添加成功!"), b.PostBack(form, F("txtName", "CA文章一", "ddlCategory", catA, "ftbContent", "<p>CA正文一</p>"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA文章二", "ddlCategory", catB, "ftbContent", "<p>CA正文二</p>"), "btnSave");
			// An empty result means no row: the refused article was not saved.
			Assert.Equal("", site.Sql("SELECT ArticleID FROM Article WHERE Title='CA无类文章'"));
			string a1 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA文章一'");
			string a2 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA文章二'");
			// Number counts a category's articles; catA holds only the first one.
			Assert.Equal("1", site.Sql("SELECT [Number] FROM ArticleCategory WHERE ArticleCategoryID=" + catA));

			string list = b.Get("Admin/Article.aspx").Html;
			Assert.Contains("<td>CA文章一</td><td>CA文章类甲</td>", list);
			Assert.Contains("<td>CA文章二</td><td>CA文章类乙</td>", list);
			// Searching by catB lists the second article only.
			Page search = b.PostBack(b.Get("Admin/Article.aspx"), F("ddlCategory", catB), "btnSearch");
			Assert.Contains("CA文章二", search.Html);
			Assert.DoesNotContain("CA文章一", search.Html);

			string home = Home();
			Assert.Contains("<a href='NewsDetail.aspx?nid=" + a1 + "'>CA文章一</a>", home);
			Assert.Contains("<a href='NewsDetail.aspx?nid=" + a2 + "'>CA文章二</a>", home);
			Page detail = site.NewBrowser().Get("NewsDetail.aspx?nid=" + a1);
			Assert.Contains("<h3>CA文章一</h3>", detail.Html);
			// The detail page shows the article's date as today's date in yyyy-MM-dd form and its
			// body unencoded.
			Assert.Contains("<div>" + DateTime.Now.ToString("yyyy-MM-dd") + "</div>", detail.Html);
			Assert.Contains("<p>CA正文一</p>", detail.Html);

			Page edit = b.Get("Admin/ArticleAdd.aspx?ArticleID=" + a1);
			Assert.Contains("value=\"CA文章一\"", edit.Html);
			// Only the title is changed; the other fields keep the values the edit page was filled
			// with.
			Assert.Contains(Alert("保存成功!"), b.PostBack(edit, F("txtName", "CA文章一改"), "btnSave").Html);
			Assert.Contains(">CA文章一改</a>", Home());

			// deleting a category deletes its articles
			Page cats = b.Get("Admin/ArticleCategory.aspx");
			// The category row's first button is its delete.
			b.DoPostBack(cats, Button(cats.Html, "CA文章类乙"), "");
			Assert.Equal("", site.Sql("SELECT ArticleID FROM Article WHERE ArticleID=" + a2));
			Assert.DoesNotContain("CA文章二", Home());
		}

		[Fact]
		public void HelpShowsInTheHelperBlockBySortAndOnlyForCategoriesInTheNav()
		{
			Browser b = site.Admin();
			Page catForm = b.Get("Admin/HelpCategoryAdd.aspx");
			Assert.Contains(Alert("分类名必须填写"), b.PostBack(catForm, F("txtName", ""), "btnSave").Html);
			Assert.Contains(Alert("操作成功!"), b.PostBack(catForm, F("txtName", "CA帮助甲"), "btnSave").Html);
			b.PostBack(catForm, F("txtName", "CA帮助乙", "ynNewWindow", "1"), "btnSave");
			string catA = site.Sql("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='CA帮助甲' AND CategoryType=4");
			string catB = site.Sql("SELECT ArticleCategoryID FROM ArticleCategory WHERE CategoryName='CA帮助乙' AND CategoryType=4");

			Page form = b.Get("Admin/HelpAdd.aspx");
			Assert.Contains(Alert("文章标题必须填写"), b.PostBack(form, F("txtName", "", "ddlCategory", catA), "btnSave").Html);
			Assert.Contains(Alert("请先选择帮助类别"), b.PostBack(form, F("txtName", "CA无类帮助", "ddlCategory", "0"), "btnSave").Html);
			Assert.Contains(Alert("添加成功!"), b.PostBack(form, F("txtName", "CA帮助文一", "ddlCategory", catA, "ftbContent", "CA帮助内容一"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA帮助文二", "ddlCategory", catB, "ftbContent", "二"), "btnSave");
			b.PostBack(form, F("txtName", "CA帮助文三", "ddlCategory", catA, "ftbContent", "CA帮助内容三"), "btnSave");
			string h1 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA帮助文一'");
			string h2 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA帮助文二'");
			Assert.Equal("1", site.Sql("SELECT [Number] FROM ArticleCategory WHERE ArticleCategoryID=" + catB));

			string home = Home();
			// A category saved without ynNewWindow links its articles with target _self.
			Assert.Contains("<a href='HelpList.aspx?id=" + catA + "&aid=" + h1 + "' target='_self'><font color='#808080'>CA帮助文一</font>", home);
			// ynNewWindow 1 makes both the category link and its articles' links open with target
			// _blank.
			Assert.Contains("<a href='HelpList.aspx?id=" + catB + "' target=_blank>CA帮助乙</a>", home);
			Assert.Contains("<a href='HelpList.aspx?id=" + catB + "&aid=" + h2 + "' target='_blank'><font color='#808080'>CA帮助文二</font>", home);
			// The help page lists every article of the category but shows the body of the aid
			// article only.
			Page help = site.NewBrowser().Get("HelpList.aspx?id=" + catA + "&aid=" + h1);
			Assert.Contains(">CA帮助文一</a>", help.Html);
			Assert.Contains(">CA帮助文三</a>", help.Html);
			Assert.DoesNotContain("CA帮助文二", help.Html);
			Assert.Contains("<h3>CA帮助文一</h3>\n<div>CA帮助内容一</div>", help.Html);
			Assert.DoesNotContain("CA帮助内容三", help.Html);
			// With no reordering yet, the categories show in the order they were added.
			Assert.True(home.IndexOf("CA帮助甲") < home.IndexOf("CA帮助乙"));

			// the first category's up arrow is hidden, the second one moves up
			Page cats = b.Get("Admin/HelpCategory.aspx");
			Assert.Contains("visibility:visible\" href=\"Actions.aspx?Action=ChangeHelpSort&CategoryID=" + catB + "&Type=U\"", cats.Html);
			// Links in the list are relative to Admin/, hence the prefix.
			b.Get("Admin/" + Href(cats.Html, "CA帮助乙", "ChangeHelpSort&CategoryID=" + catB + "&Type=U"));
			home = Home();
			Assert.True(home.IndexOf("CA帮助乙") < home.IndexOf("CA帮助甲"));

			// out of the nav: gone from the Helper block
			Page moved = b.Get("Admin/" + Href(b.Get("Admin/HelpCategory.aspx").Html, "CA帮助甲", "ChangeHelpInNav"));
			Assert.EndsWith("/Admin/HelpCategory.aspx", moved.Url);
			Assert.Equal("0", site.Sql("SELECT Status FROM ArticleCategory WHERE ArticleCategoryID=" + catA));
			Assert.DoesNotContain("CA帮助甲", Home());

			// deleting a help article lowers its category's count
			Page list = b.Get("Admin/Help.aspx");
			b.DoPostBack(list, Button(list.Html, "CA帮助文二"), "");
			// Deleting the only article of catB brings its Number from 1 to 0.
			Assert.Equal("0", site.Sql("SELECT [Number] FROM ArticleCategory WHERE ArticleCategoryID=" + catB));
			Assert.DoesNotContain("CA帮助文二", Home());
		}

		[Fact]
		public void BulletinsShowOnTheHomeTickerAndTheBulletinPage()
		{
			Browser b = site.Admin();
			Page form = b.Get("Admin/BulletinAdd.aspx");
			Assert.Contains(Alert("公告标题必须填写"), b.PostBack(form, F("txtName", ""), "btnSave").Html);
			Assert.Contains(Alert("操作成功!"), b.PostBack(form, F("txtName", "CA公告一", "ftbContent", "<p>CA公告一内容</p>"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA公告二", "ftbContent", "CA公告二内容"), "btnSave");
			// Bulletins are stored as articles of category 1.
			string id1 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA公告一' AND ArticleCategoryID=1");
			string id2 = site.Sql("SELECT ArticleID FROM Article WHERE Title='CA公告二' AND ArticleCategoryID=1");

			string home = Home();
			Assert.Contains("<a href='Bulletin.aspx?id=" + id1 + "'>CA公告一</a>", home);
			Assert.Contains("<a href='Bulletin.aspx?id=" + id2 + "'>CA公告二</a>", home);
			Page shown = site.NewBrowser().Get("Bulletin.aspx?id=" + id1);
			Assert.Contains("<h3>CA公告一</h3>", shown.Html);
			Assert.Contains("<p>CA公告一内容</p>", shown.Html);

			Page found = b.PostBack(b.Get("Admin/Bulletin.aspx"), F("txtKeyword", "CA公告二"), "btnSearch");
			Assert.Contains("BulletinAdd.aspx?ArticleID=" + id2, found.Html);
			// The closing quote stops id1 from matching as the start of a longer id, for example
			// 12 inside 123.
			Assert.DoesNotContain("BulletinAdd.aspx?ArticleID=" + id1 + "\"", found.Html);

			Page edit = b.Get("Admin/BulletinAdd.aspx?ArticleID=" + id2);
			b.PostBack(edit, F("txtName", "CA公告二改"), "btnSave");
			Assert.Contains("<a href='Bulletin.aspx?id=" + id2 + "'>CA公告二改</a>", Home());

			Page list = b.Get("Admin/Bulletin.aspx");
			// The row's first button deletes the bulletin.
			b.DoPostBack(list, Button(list.Html, "CA公告一"), "");
			Assert.DoesNotContain("CA公告一", Home());
		}

		[Fact]
		public void NewsletterIsMailedToEveryMemberWhoTookIt()
		{
			SmtpSink mail = site.Mail;
			// Two members have HideEmail 1 and one has 0; the mail checks below expect the first
			// two to get the newsletter.
			site.Sql("INSERT INTO Member (MemberID,[Name],[Password],Email,HideEmail,Status) VALUES "
				+ "(7001,'ca7001','x','ca7001@example.com',1,1),(7002,'ca7002','x','ca7002@example.com',1,1),(7003,'ca7003','x','ca7003@example.com',0,1)");
			Browser b = site.Admin();
			Page form = b.Get("Admin/PublicationAdd.aspx");
			Assert.Contains(Alert("会刊标题必须填写"), b.PostBack(form, F("txtName", ""), "btnSave").Html);
			Assert.Contains(Alert("添加成功!"), b.PostBack(form, F("txtName", "CA会刊一", "ftbContent", "<p>CA会刊正文一</p>"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA会刊二", "ftbContent", "<p>CA会刊正文二</p>"), "btnSave");
			// Newsletters are stored as articles of category 2.
			Assert.Equal("2", site.Sql("SELECT ArticleCategoryID FROM Article WHERE Title='CA会刊一'"));

			Page list = b.Get("Admin/Publication.aspx");
			Assert.Contains("CA会刊二", list.Html);
			// Button 0 of a newsletter row sends it; button 1, used below, deletes it.
			Page sent = b.DoPostBack(list, Button(list.Html, "CA会刊一", 0), "");
			Assert.Contains(Alert("会刊发送成功"), sent.Html);
			List<string> got;
			// The message list is locked while it is read, as it is shared with the mail sink.
			lock (mail.Messages) got = mail.Messages.Where(m => m.Contains("CA会刊正文一")).ToList();
			// Single proves each of the two members got exactly one mail of this newsletter.
			Assert.Single(got, m => m.Contains("ca7001@example.com"));
			Assert.Single(got, m => m.Contains("ca7002@example.com"));
			Assert.DoesNotContain(got, m => m.Contains("ca7003@example.com"));
			// The mails go out from the shop's address.
			Assert.Contains(got, m => m.Contains("From:") && m.Contains("<shop@example.com>"));

			list = b.Get("Admin/Publication.aspx");
			b.DoPostBack(list, Button(list.Html, "CA会刊二", 1), "");
			Assert.DoesNotContain("CA会刊二", b.Get("Admin/Publication.aspx").Html);
		}

		[Fact]
		public void NewsWithItsCategoryTreeShowsInTheNewsBlocks()
		{
			Browser b = site.Admin();
			Page add = b.Get("Admin/NewsCategory.aspx?Action=Add");
			Assert.Contains(Alert("操作已成功"), b.PostBack(add, F("txtCategoryName", "CA新闻根"), "btnSave").Html);
			string root = site.Sql("SELECT CategoryID FROM News_Category WHERE CategoryName='CA新闻根'");
			b.PostBack(b.Get("Admin/NewsCategory.aspx?Action=Add&CategoryID=" + root), F("txtCategoryName", "CA新闻子"), "btnSave");
			string child = site.Sql("SELECT CategoryID FROM News_Category WHERE CategoryName='CA新闻子'");
			// For a root with id 5 and a child with id 6 this reads 5|1|0,5|5: parent 5, depth 1,
			// path 0,5, root 5.
			Assert.Equal(root + "|1|0," + root + "|" + root, site.Sql("SELECT ParentID,Depth,ParentPath,RootID FROM News_Category WHERE CategoryID=" + child));
			// The root's ChildIDs lists itself followed by its child, for example 5,6.
			Assert.Equal(root + "," + child, site.Sql("SELECT ChildIDs FROM News_Category WHERE CategoryID=" + root));

			// the quick edit of the list renames a category
			Page manage = b.Get("Admin/NewsCategory.aspx?Action=Manage");
			// The grid row name is taken from the row whose input holds the child's name, and its
			// categoryName field is renamed through btnModifyUp.
			string row = Regex.Match(Row(manage.Html, "value=\"CA新闻子\""), @"dgCategoryList\$ctl\d+").Value;
			b.PostBack(manage, F(row + "$categoryName", "CA新闻子类"), "btnModifyUp");
			Assert.Equal("CA新闻子类", site.Sql("SELECT CategoryName FROM News_Category WHERE CategoryID=" + child));

			Page form = b.Get("Admin/NewsAdd.aspx");
			// PostBackFiles with no files posts the news form as multipart; an empty title is
			// refused.
			Assert.Contains(Alert("请输入文章标题"), b.PostBackFiles(form, F("txtTitle", "", "ddlNewsCategories", child), "btnSave", null).Html);
			var pic = new Dictionary<string, Tuple<string, byte[]>> { { "File1", Tuple.Create("ca.gif", new byte[] { 71, 73, 70, 56 }) } };
			// cbxIsTop marks the news as top, and File1 uploads a picture named ca.gif.
			Page saved = b.PostBackFiles(form, F("txtTitle", "CA新闻一", "ddlNewsCategories", child, "txtAuthor", "CA作者", "cbxIsTop", "on",
				"ftbContent", "<p>CA新闻正文</p>"), "btnSave", pic);
			Assert.Contains(Alert("操作成功"), saved.Html);
			b.PostBackFiles(form, F("txtTitle", "CA新闻二", "ddlNewsCategories", root, "ftbContent", "二"), "btnSave", null);
			string[] n1 = site.Sql("SELECT ArticleID,CategoryName,Writer,IsTop,images,UserName FROM News_Article WHERE Title='CA新闻一'").Split('|');
			// The news row copies the category's current name, the writer and IsTop 1.
			Assert.Equal(new[] { "CA新闻子类", "CA作者", "1" }, n1.Skip(1).Take(3));
			Assert.EndsWith("ca.gif", n1[4]);
			Assert.Equal("admin", n1[5]);
			// The stored image name ends in ca.gif, and the file lands under Upload/uploadfiles in
			// the site folder.
			Assert.True(File.Exists(Path.Combine(site.SiteDir, "Upload/uploadfiles", n1[4])));
			// The root counts 2: its own news and the news of its child.
			Assert.Equal("2", site.Sql("SELECT ArticleNum FROM News_Category WHERE CategoryID=" + root));

			string home = Home();
			Assert.Contains("<a href='NewsShow.aspx?NewsID=" + n1[0] + "'>CA新闻一</a>", home);
			Assert.Contains(">CA新闻二</a>", home);
			Assert.Contains("<a href='NewsList.aspx?id=" + root + "'>CA新闻根</a>", home);
			Page show = site.NewBrowser().Get("NewsShow.aspx?NewsID=" + n1[0]);
			Assert.Contains("<h3>CA新闻一</h3>", show.Html);
			Assert.Contains("CA作者", show.Html);
			Assert.Contains("<p>CA新闻正文</p>", show.Html);
			// The root's list also shows the child's news, while the child's list shows only its
			// own.
			string rootList = site.NewBrowser().Get("NewsList.aspx?id=" + root).Html;
			Assert.Contains("<a href='NewsShow.aspx?NewsID=" + n1[0] + "' title='CA新闻一'>CA新闻一</a>", rootList);
			Assert.Contains(">CA新闻二</a>", rootList);
			string childList = site.NewBrowser().Get("NewsList.aspx?id=" + child).Html;
			Assert.Contains(">CA新闻一</a>", childList);
			Assert.DoesNotContain("CA新闻二", childList);

			// Keyword, category and page size in the query narrow the admin list to the single
			// news of the child.
			Page found = b.Get("Admin/News.aspx?keyword=CA新闻&CatID=" + child + "&PageSize=5");
			Assert.Contains("新闻总数：<font color=blue>1</font>", found.Html);
			Page edit = b.Get("Admin/NewsAdd.aspx?NewsID=" + n1[0]);
			Assert.Contains("value=\"CA作者\"", edit.Html);
			b.PostBackFiles(edit, F("txtTitle", "CA新闻一改"), "btnSave", null);
			// Saving without a new file keeps the stored image.
			Assert.EndsWith("ca.gif", site.Sql("SELECT images FROM News_Article WHERE ArticleID=" + n1[0]));

			// bulk delete of the ticked rows
			Page list = b.Get("Admin/News.aspx?keyword=CA新闻");
			// The tick box name is taken from the row of the renamed news; btnDelete removes the
			// ticked rows only.
			string tick = Regex.Match(Row(list.Html, "CA新闻一改"), "name=\"([^\"]*chkItem)\"").Groups[1].Value;
			b.PostBack(list, F(tick, "on"), "btnDelete");
			Assert.Equal("", site.Sql("SELECT ArticleID FROM News_Article WHERE ArticleID=" + n1[0]));
			// The root's count drops from 2 to 1.
			Assert.Equal("1", site.Sql("SELECT ArticleNum FROM News_Category WHERE CategoryID=" + root));
			home = Home();
			Assert.DoesNotContain("CA新闻一改", home);
			Assert.Contains(">CA新闻二</a>", home);
		}

		[Fact]
		public void CompanyInformationIsListedByCategoryAndGoesWithIt()
		{
			// no storefront page in the code shows company information: checked through the admin list
			Browser b = site.Admin();
			Page catForm = b.Get("Admin/CompanyInfoCatAdd.aspx");
			Assert.Contains(Alert("分类名必须填写"), b.PostBack(catForm, F("txtName", ""), "btnSave").Html);
			Assert.Contains(Alert("添加成功!"), b.PostBack(catForm, F("txtName", "CA关于我们"), "btnSave").Html);
			b.PostBack(catForm, F("txtName", "CA联系方式"), "btnSave");
			string catA = site.Sql("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='CA关于我们'");
			string catB = site.Sql("SELECT CompanyInfoCatID FROM CompanyInfoCat WHERE CategoryName='CA联系方式'");

			Page form = b.Get("Admin/CompanyInfoAdd.aspx");
			Assert.Contains(Alert("信息标题必须填写"), b.PostBack(form, F("txtName", "", "ddlCategory", catA), "btnSave").Html);
			// Category 0 means none chosen, and the information is refused.
			Assert.Contains(Alert("请先选择类别"), b.PostBack(form, F("txtName", "CA无类信息", "ddlCategory", "0"), "btnSave").Html);
			Assert.Contains(Alert("添加成功!"), b.PostBack(form, F("txtName", "CA公司简介", "ddlCategory", catA, "ftbContent", "<p>CA成立于2000年</p>"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA联系电话", "ddlCategory", catB, "ftbContent", "010-7000"), "btnSave");
			Assert.Equal("", site.Sql("SELECT CompanyInfoID FROM CompanyInfo WHERE InfoTitle='CA无类信息'"));
			string info = site.Sql("SELECT CompanyInfoID FROM CompanyInfo WHERE InfoTitle='CA公司简介'");

			string list = b.Get("Admin/CompanyInfo.aspx").Html;
			Assert.Contains("<td>CA公司简介</td><td>CA关于我们</td>", list);
			Assert.Contains("<td>CA联系电话</td><td>CA联系方式</td>", list);
			Page edit = b.Get("Admin/CompanyInfoAdd.aspx?CompanyInfoID=" + info);
			// The stored body comes back HTML-encoded in the editor's textarea.
			Assert.Contains("&lt;p&gt;CA成立于2000年&lt;/p&gt;", edit.Html);
			Assert.Contains(Alert("保存成功!"), b.PostBack(edit, F("txtName", "CA公司简介改"), "btnSave").Html);
			Page catEdit = b.Get("Admin/CompanyInfoCatAdd.aspx?CategoryID=" + catB);
			// The second category is renamed; the delete below finds it by its new name.
			Assert.Contains(Alert("保存成功!"), b.PostBack(catEdit, F("txtName", "CA联络"), "btnSave").Html);
			Assert.Contains("<td>CA公司简介改</td><td>CA关于我们</td>", b.Get("Admin/CompanyInfo.aspx").Html);

			Page cats = b.Get("Admin/CompanyInfoCat.aspx");
			b.DoPostBack(cats, Button(cats.Html, "CA联络"), "");
			// Deleting a category removes its information too.
			Assert.Equal("", site.Sql("SELECT CompanyInfoID FROM CompanyInfo WHERE InfoTitle='CA联系电话'"));
			Assert.DoesNotContain("CA联系电话", b.Get("Admin/CompanyInfo.aspx").Html);
		}

		[Fact]
		public void LinksShowOnTheHomePageOnlyWhenApprovedAndOnHome()
		{
			Browser b = site.Admin();
			Page form = b.Get("Admin/LinkAdd.aspx");
			Assert.Contains(Alert("网站名称必须填写"), b.PostBack(form, F("txtName", ""), "btnSave").Html);
			Assert.Contains(Alert("操作成功!"), b.PostBack(form, F("txtName", "CA友站甲", "txtUrl", "http://a.example/", "cbTop", "on"), "btnSave").Html);
			b.PostBack(form, F("txtName", "CA友站乙", "txtUrl", "http://b.example/", "txtremark", "CA说明"), "btnSave");
			// cbTop on stores the link with Home 1, and it is stored with Passed 1.
			Assert.Equal("1|1", site.Sql("SELECT Home,Passed FROM Link WHERE [Name]='CA友站甲'"));

			string home = Home();
			Assert.Contains("<a href='http://a.example/' target=_blank title=''>CA友站甲</a>", home);
			// The second link, added without cbTop, stays off the home page.
			Assert.DoesNotContain("CA友站乙", home);

			string pass = b.Get("Admin/Link.aspx?type=pass").Html;
			// ChangeLinkHome puts the link on the home page and sends the admin back to the
			// approved list.
			Page back = b.Get("Admin/" + Href(pass, "CA友站乙", "ChangeLinkHome"));
			Assert.EndsWith("/Admin/Link.aspx?type=pass", back.Url);
			home = Home();
			Assert.Contains("<a href='http://b.example/' target=_blank title='CA说明'>CA友站乙</a>", home);
			// Links on the home page follow their order of addition until one is moved.
			Assert.True(home.IndexOf("CA友站甲") < home.IndexOf("CA友站乙"));

			// ChangeLinkSort, taken from the list page returned above, moves the second link ahead
			// of the first.
			b.Get("Admin/" + Href(back.Html, "CA友站乙", "ChangeLinkSort"));
			home = Home();
			Assert.True(home.IndexOf("CA友站乙") < home.IndexOf("CA友站甲"));

			// withdrawn approval: in the waiting list and off the home page until approved again
			b.Get("Admin/" + Href(b.Get("Admin/Link.aspx?type=pass").Html, "CA友站甲", "ChangeLinkInNav"));
			Assert.DoesNotContain("CA友站甲", Home());
			string waiting = b.Get("Admin/Link.aspx?type=nopass").Html;
			Assert.Contains("CA友站甲", waiting);
			// A link waiting for approval also shows on the back office main page.
			Assert.Contains("CA友站甲", b.Get("Admin/Main.aspx").Html);
			b.Get("Admin/" + Href(waiting, "CA友站甲", "ChangeLinkInNav"));
			Assert.Contains(">CA友站甲</a>", Home());

			Page list = b.Get("Admin/Link.aspx?type=pass");
			b.DoPostBack(list, Button(list.Html, "CA友站乙"), "");
			Assert.DoesNotContain("CA友站乙", Home());
		}

		[Fact]
		public void AdvertsShowInTheSideBlockAndThePopUpWindowWhenOpen()
		{
			Browser b = site.Admin();
			Page add = b.Get("Admin/AD.aspx?ADID=0");
			// A new advert can be a side advert, and its form has no size fields.
			Assert.Contains("<option value=\"2\">侧边广告</option>", add.Html);
			Assert.DoesNotContain("txtWidth", add.Html);
			Assert.Contains(Alert("操作成功"), b.PostBack(add, F("txtName", "CA侧栏甲", "ddlAdType", "2", "ftbContent", "<i>CA侧栏广告甲</i>", "cbOpen", "on"), "btnSave").Html);
			b.PostBack(add, F("txtName", "CA侧栏乙", "ddlAdType", "2", "ftbContent", "<i>CA侧栏广告乙</i>"), "btnSave");
			b.PostBack(add, F("txtName", "CA自定义", "ddlAdType", "3", "ftbContent", "CA自定义广告", "cbOpen", "on"), "btnSave");
			// A type 3 advert is stored open but is not shown on the home page.
			Assert.Equal("3|1", site.Sql("SELECT AdType,IsOpen FROM AD WHERE [Name]='CA自定义'"));

			string home = Home();
			Assert.Contains("<div><i>CA侧栏广告甲</i></div>", home);
			// The second side advert was saved without cbOpen, so it is closed and not shown.
			Assert.DoesNotContain("CA侧栏广告乙", home);
			Assert.DoesNotContain("CA自定义广告", home);

			string list = b.Get("Admin/AD.aspx").Html;
			// Custom adverts are listed in their own grid, dgCustomADList.
			Assert.Contains("CA自定义", list.Substring(list.IndexOf("id=\"dgCustomADList\"")));
			// ChangeADInNav opens the closed side advert, and it then shows on the home page.
			b.Get("Admin/" + Href(list, "CA侧栏乙", "ChangeADInNav"));
			Assert.Contains("<div><i>CA侧栏广告乙</i></div>", Home());

			try
			{
				Page pop = b.Get("Admin/AD.aspx?ADID=3");
				// Slot 3 is the pop-up and has size and position fields.
				Assert.Contains("name=\"txtWidth\"", pop.Html);
				Assert.Contains(Alert("输入不正确"), b.PostBack(pop, F("txtWidth", ""), "btnSave").Html);
				// The refused save left the slot as seeded: width 300 and closed.
				Assert.Equal("300|0", site.Sql("SELECT ADWidth,IsOpen FROM AD WHERE ADID=3"));
				b.PostBack(pop, F("txtName", "CA弹出", "ftbContent", "<p>CA弹出广告</p>", "cbOpen", "on",
					"txtWidth", "420", "txtHigth", "310", "txtTop", "7", "txtLeft", "9"), "btnSave");
				Browser shopper = site.NewBrowser();
				// Once open, the home page opens PopAD.aspx with the saved size and position, and
				// that page shows the content in a box of that size.
				Assert.Contains("window.open('PopAD.aspx', 'popad', 'width=420,height=310,top=7,left=9')", shopper.Get("Default.aspx").Html);
				Assert.Contains("<div style=\"width:420px;height:310px\"><p>CA弹出广告</p></div>", shopper.Get("PopAD.aspx").Html);
				// the fixed slots only take a name, content and open flag
				Page slot = b.Get("Admin/AD.aspx?ADID=1");
				Assert.DoesNotContain("txtWidth", slot.Html);
				b.PostBack(slot, F("txtName", "CA固定", "ftbContent", "CA固定广告"), "btnSave");
				// Slot 1 keeps width 0 and type 1 and, saved without cbOpen, is closed and not
				// shown.
				Assert.Equal("CA固定|0|1", site.Sql("SELECT [Name],ADWidth,AdType FROM AD WHERE ADID=1"));
				Assert.DoesNotContain("CA固定广告", Home());
				// This save only ticks cbOpen; the content saved before is kept.
				b.PostBack(b.Get("Admin/AD.aspx?ADID=1"), F("cbOpen", "on"), "btnSave");
				b.PostBack(b.Get("Admin/AD.aspx?ADID=2"), F("ftbContent", "CA固定广告二", "cbOpen", "on"), "btnSave");
				home = Home();
				Assert.Contains("<div>CA固定广告</div>", home);
				Assert.Contains("<div>CA固定广告二</div>", home);
			}
			finally
			{
				// The fixed slots go back to their seeded, closed state so that other facts do not
				// see these adverts.
				site.Sql("UPDATE AD SET [Name]='Popup AD', Content='', ADWidth=300, ADHight=200, ADTop=100, ADLeft=100, IsOpen=0 WHERE ADID=3");
				site.Sql("UPDATE AD SET [Name]='Static AD 1', Content='', IsOpen=0 WHERE ADID=1");
				site.Sql("UPDATE AD SET Content='', IsOpen=0 WHERE ADID=2");
			}

			Page ads = b.Get("Admin/AD.aspx");
			// The row's first button deletes the side advert.
			b.DoPostBack(ads, Button(ads.Html, "CA侧栏甲"), "");
			Assert.DoesNotContain("CA侧栏广告甲", Home());
		}

		[Fact]
		public void PollsShowInTheHomeBoxAndEditingOneResetsItsVotes()
		{
			Browser b = site.Admin();
			Page form = b.Get("Admin/PollAdd.aspx");
			// Poll items are given one per line; a missing title or missing items are refused.
			Assert.Contains(Alert("内容必须填写"), b.PostBack(form, F("txtTitle", "", "txtItem", "甲\r\n乙"), "btnSave").Html);
			Assert.Contains(Alert("投票项必须填写"), b.PostBack(form, F("txtTitle", "CA无项调查", "txtItem", ""), "btnSave").Html);
			Assert.Contains(Alert("操作成功!"), b.PostBack(form, F("txtTitle", "CA颜色调查", "txtItem", "CA红\r\nCA绿\r\nCA蓝"), "btnSave").Html);
			b.PostBack(form, F("txtTitle", "CA手机调查", "txtItem", "CA苹果\r\nCA安卓", "ddlMultiple", "True", "ddlinIndex", "False"), "btnSave");
			string p1 = site.Sql("SELECT PollID FROM Poll WHERE Title='CA颜色调查'");
			string p2 = site.Sql("SELECT PollID FROM Poll WHERE Title='CA手机调查'");
			// Vote holds one count per item, and a new poll is single-choice (Multiple 0) and
			// shown on the home page (inIndex 1).
			Assert.Equal("0,0,0|0|1", site.Sql("SELECT Vote,Multiple,inIndex FROM Poll WHERE PollID=" + p1));

			string home = Home();
			Assert.Contains("action='PollView.aspx?pollID=" + p1 + "'", home);
			// Items are numbered from 0, so the third colour is value 2.
			Assert.Contains("<input type=radio value=2 name=item>CA蓝", home);
			Assert.DoesNotContain("CA手机调查", home);

			Browser shopper = site.NewBrowser();
			// A vote for item 1 raises the second count.
			shopper.Post("PollView.aspx?pollID=" + p1, F("item", "1"));
			Assert.Equal("0,1,0", site.Sql("SELECT Vote FROM Poll WHERE PollID=" + p1));

			// editing asks first, then starts the count again
			Page edit = b.Get("Admin/PollAdd.aspx?PollID=" + p1);
			// The edit page asks for confirmation before saving.
			Assert.Contains("return confirm(", edit.Html);
			Assert.Contains("value=\"CA颜色调查\"", edit.Html);
			b.PostBack(edit, F("txtTitle", "CA颜色调查二", "txtItem", "CA红\r\nCA绿\r\nCA蓝\r\nCA黑"), "btnSave");
			// Saving the edit with four items starts every count again at 0.
			Assert.Equal("0,0,0,0", site.Sql("SELECT Vote FROM Poll WHERE PollID=" + p1));
			Assert.Contains("<b>总票数:0</b>", site.NewBrowser().Get("PollView.aspx?type=view&PollID=" + p1).Html);

			string polls = b.Get("Admin/Poll.aspx").Html;
			// Both toggle links come from the same list page; ChangePollMultiple makes the first
			// poll use check boxes, and ChangePollinIndex puts the second on the home page.
			b.Get("Admin/" + Href(polls, "CA颜色调查二", "ChangePollMultiple"));
			b.Get("Admin/" + Href(polls, "CA手机调查", "ChangePollinIndex"));
			home = Home();
			Assert.Contains("<input type=checkbox value=3 name=item>CA黑", home);
			Assert.Contains("action='PollView.aspx?pollID=" + p2 + "'", home);

			Page list = b.Get("Admin/Poll.aspx");
			b.DoPostBack(list, Button(list.Html, "CA手机调查"), "");
			// The row's first button deletes the poll.
			Assert.Equal("", site.Sql("SELECT PollID FROM Poll WHERE PollID=" + p2));
			Assert.DoesNotContain("CA手机调查", Home());
		}

		[Fact]
		public void ContentPagesRefuseAnAdminWithoutTheirPower()
		{
			Browser b = site.Admin();
			// The form is fetched before the powers are cut, so its postback below carries valid
			// page state.
			Page form = b.Get("Admin/BulletinAdd.aspx");
			// Leaves the admin with only the OrderManage power; finally restores every power
			// afterwards.
			site.Sql("UPDATE Admin SET Power='OrderManage|' WHERE AdminID=1");
			try
			{
				foreach (string page in new[] { "Article", "ArticleAdd", "ArticleCategory", "ArticleCategoryAdd", "Help", "HelpAdd",
					"HelpCategory", "HelpCategoryAdd", "Bulletin", "BulletinAdd", "Publication", "PublicationAdd", "Link", "LinkAdd",
					"AD", "Poll", "PollAdd" })
				{
					// Each content page answers with the refusal alert and a redirect to
					// Main.aspx.
					Page p = b.Get("Admin/" + page + ".aspx");
					Assert.Contains(Alert("您没有此权限，请向超级管理员申请"), p.Html);
					Assert.Contains("this.location = \"Main.aspx\"", p.Html);
				}
				// a page that ends the response there saves nothing
				b.PostBack(form, F("txtName", "CA越权公告"), "btnSave");
				Assert.Equal("", site.Sql("SELECT ArticleID FROM Article WHERE Title='CA越权公告'"));
			}
			finally { site.Sql("UPDATE Admin SET Power='" + ShellTests.AllPowers + "' WHERE AdminID=1"); }
		}
	}
}
