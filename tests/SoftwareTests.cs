/*
 * Drives the software-download back office and the storefront's download pages through a browser
 * from the shared SiteFixture, then checks each page's effect with SQL through site.Sql. Submit
 * and Browser.PostBack post forms, Row and Name pull a DataGrid row and its control names out of
 * the HTML, and AddCategory and AddSoftware go through the same pages an admin would. Tests that
 * let the pages number new rows call Reserve first so the ids land above 8000. Every test that
 * seeds or adds rows ends in Cleanup, which removes them by id range or name prefix; the config
 * test instead restores the values it read before changing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// The software-download section's back office (Software, SoftwareAdd, SoftwareLinks, SoftwareCategory, SoftwareConfig)
	// and the storefront's download blocks. Rows here use ids 8000-8999 and names starting with "SW8".
	[Collection("site")]
	public class SoftwareTests
	{
		/// <summary>
		/// Shared by every test class in the "site" xUnit collection, which also keeps those
		/// classes from running in parallel against the same database.
		/// </summary>
		private readonly SiteFixture site;
		public SoftwareTests(SiteFixture site) { this.site = site; }

		// The pages number new rows Max(id)+1: a base row at 8000 (while the test runs) keeps them in this test's range.
		private void Reserve()
		{
			// The INSERT ... SELECT ... WHERE adds the base row only while the table's highest id
			// is below 8000. For example, with MAX(CategoryID)=12 it inserts 8000 and the next
			// page-made category gets 8001. If the table is already at 8000 or more, nothing is
			// added and a second call is harmless.
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) SELECT 8000,'SW8 base',0,'0','8000',8000 WHERE (SELECT IFNULL(MAX(CategoryID),0) FROM SoftDown_Category) < 8000");
			// The base program sits in the base category 8000, and its IsActive is -1, the same
			// value SeedList gives its hidden program.
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID,IsActive) SELECT 8000,'SW8 base',8000,-1 WHERE (SELECT IFNULL(MAX(SoftID),0) FROM SoftDown_SoftInfo) < 8000");
			// The base link is attached to the base program 8000, so Cleanup's SoftID range also
			// catches it.
			site.Sql("INSERT INTO SoftDown_SoftLink (LinkID,LinkName,SoftID) SELECT 8000,'SW8 base',8000 WHERE (SELECT IFNULL(MAX(LinkID),0) FROM SoftDown_SoftLink) < 8000");
		}

		/// <summary>
		/// Rows are matched by id range or by the "SW8" name prefix, so rows the pages numbered
		/// outside 8000-8999 are still removed. This happens when Reserve added nothing because the
		/// table was already past 8000. Links go first, then programs, then categories.
		/// </summary>
		private void Cleanup()
		{
			// The SoftID range also removes links left under the temporary id 8999 that the pop-up
			// stores before a program is saved.
			site.Sql("DELETE FROM SoftDown_SoftLink WHERE LinkID BETWEEN 8000 AND 8999 OR SoftID BETWEEN 8000 AND 8999 OR LinkName LIKE 'SW8%'");
			site.Sql("DELETE FROM SoftDown_SoftInfo WHERE SoftID BETWEEN 8000 AND 8999 OR SoftName LIKE 'SW8%'");
			site.Sql("DELETE FROM SoftDown_Category WHERE CategoryID BETWEEN 8000 AND 8999 OR CategoryName LIKE 'SW8%'");
		}

		// Posts the page's form back like Browser.PostBack; a change to null leaves the field out (an unticked box).
		private static Page Submit(Browser b, Page page, Dictionary<string, string> changes, string button)
		{
			// Starts from every field the page's form already carries, hidden state included, so
			// controls the test leaves alone post back their current values.
			Dictionary<string, string> fields = Browser.FormFields(page.Html);
			foreach (KeyValuePair<string, string> c in changes)
				if (c.Value == null) fields.Remove(c.Key); else fields[c.Key] = c.Value;
			// ASP.NET raises a button's click only when the button's name is in the posted data;
			// the value itself is not read.
			fields[button] = "x";
			return b.Post(page.Url, fields);
		}

		// The table row of a DataGrid holding the given text.
		private static string Row(string html, string text)
		{
			// Singleline lets the lazy .*? run across line breaks and stop at the first </tr>, so
			// each match is one row. Rows are tried in page order and the first one containing the
			// text wins.
			foreach (Match m in Regex.Matches(html, @"<tr\b.*?</tr>", RegexOptions.Singleline))
				if (m.Value.Contains(text)) return m.Value;
			// The message carries the whole page so a failing test shows what was rendered.
			throw new Exception("no row with " + text + " in\n" + html);
		}

		/// <summary>
		/// Returns the full posted name of the control in the row whose name ends in "$" plus id.
		/// For example, with id "txtSort" and a row holding name="dgList$ctl03$txtSort", it returns
		/// "dgList$ctl03$txtSort". If there is no such control it returns an empty string.
		/// </summary>
		private static string Name(string row, string id)
		{
			return Regex.Match(row, @"name=""([^""]*\$" + id + @")""").Groups[1].Value;
		}

		// Adds a category through SoftwareCategory.aspx?Action=Add (under parentID when given, as the list's "添加子类" link does).
		private string AddCategory(Browser b, string name, string parentID)
		{
			// Passing CategoryID preselects that parent in the form's drop-down, as the
			// CategoriesAreAddedAsATreeAndMovedByEditing test checks.
			Page add = b.Get("Admin/SoftwareCategory.aspx?Action=Add" + (parentID == null ? "" : "&CategoryID=" + parentID));
			Page saved = b.PostBack(add, F("txtCategoryName", name, "txtCategoryDesc", "d"), "btnSave");
			Assert.Contains("操作已成功", saved.Html);
			// The page chooses the id, so the name is looked up to find it; names must be unique
			// among categories for this to return one value.
			return site.Sql("SELECT CategoryID FROM SoftDown_Category WHERE CategoryName='" + name + "'");
		}

		// Adds a program as the back office does: the links pop-up (sid=0: under the temporary id of the admin's cart
		// cookie) and then the add form.
		private string AddSoftware(Browser b, string name, string categoryID, params string[] links)
		{
			// The links come as name/url pairs, so num is half the array length: four strings ask
			// the pop-up for two rows.
			Page popup = b.Get("Admin/SoftwareLinks.aspx?sid=0&num=" + links.Length / 2);
			Dictionary<string, string> rows = new Dictionary<string, string>();
			for (int i = 0; i < links.Length; i += 2)
			{
				// Row N of the grid posts as dgLinkList$ctl0N, counting from 1. With the "0"
				// written into the name, only rows one to nine match.
				rows["dgLinkList$ctl0" + (i / 2 + 1) + "$txtLinkName"] = links[i];
				rows["dgLinkList$ctl0" + (i / 2 + 1) + "$txtLinkUrl"] = links[i + 1];
			}
			// The pop-up answers a successful Finish with a script that closes the window; by then
			// the links are stored under the temporary id.
			Assert.Contains("window.close()", b.PostBack(popup, rows, "btnFinish").Html);
			Page add = b.Get("Admin/SoftwareAdd.aspx");
			// The add form is posted with no link fields; the program picks up the links the
			// pop-up stored under the same browser's temporary id.
			Page saved = b.PostBack(add, F("txtSoftwareName", name, "txtSoftwareVersion", "1.0", "ddlSoftCategories", categoryID,
				"txtSoftSize", "300", "rblLicenceType", "免费软件", "rblSoftwareType", "国产软件"), "btnSave");
			// This page reports success with 操作成功, while the category page uses 操作已成功.
			Assert.Contains("操作成功", saved.Html);
			return site.Sql("SELECT SoftID FROM SoftDown_SoftInfo WHERE SoftName='" + name + "'");
		}

		// A browser logged in as admin whose cart cookie gives the temporary link id 0x2327 = 8999.
		private Browser AdminWithTempID()
		{
			// The cookie is added on top of the fixture's admin login; with it, the pop-up's sid=0
			// links go under SoftID 8999 and Cleanup's range covers them.
			Browser b = site.Admin();
			b.Cookies.Add(new Uri(site.BaseUrl), new Cookie("MeltaRo_CartID", "00000000-2327-0000-0000-000000000000", "/"));
			return b;
		}

		[Fact]
		public void ConfigSavesTheSectionListsThatTheAddFormOffers()
		{
			Browser b = site.Admin();
			Page config = b.Get("Admin/SoftwareConfig.aspx");
			Dictionary<string, string> original = Browser.FormFields(config.Html);
			// Pins the stock value so the test knows the starting state, which the finally block
			// writes back.
			Assert.Equal("Win98,Win2000,WinXP,Win2003,Linux", original["txtSystem"]);
			try
			{
				// The default system must be one of the listed systems; the add form then ticks
				// it, so SW8Unix appears checked at index 1.
				Page saved = b.PostBack(config, F("txtSystem", "SW8Dos,SW8Unix,SW8Mac", "txtDefaultSystem", "SW8Unix",
					"txtLicenceType", "SW8Free,SW8Paid", "txtSoftwareLanguage", "SW8Lang", "txtSoftwareType", "SW8Type"), "btnSave");
				Assert.Contains("修改成功", saved.Html);
				Assert.Contains("value=\"SW8Dos,SW8Unix,SW8Mac\"", b.Get("Admin/SoftwareConfig.aspx").Html);

				string add = b.Get("Admin/SoftwareAdd.aspx").Html;
				// Checkbox-list items are named cblSystems$0, $1 and so on, in the order of the
				// comma list saved here.
				Assert.Contains("name=\"cblSystems$0\" value=\"SW8Dos\"", add);
				Assert.Contains("name=\"cblSystems$1\" checked=\"checked\" value=\"SW8Unix\"", add);
				Assert.Contains("name=\"rblLicenceType\" value=\"SW8Paid\"", add);
				Assert.Contains("value=\"SW8Lang\"", add);
				Assert.Contains("name=\"rblSoftwareType\" value=\"SW8Type\"", add);
				// WinXP, one of the stock systems, disappearing shows that the add form builds its
				// lists from the saved config.
				Assert.DoesNotContain("WinXP", add);
			}
			finally
			{
				// Reloads the page so the restore posts fresh form state, then writes back every
				// value read before the change.
				Page again = b.Get("Admin/SoftwareConfig.aspx");
				b.PostBack(again, F("txtSystem", original["txtSystem"], "txtDefaultSystem", original["txtDefaultSystem"],
					"txtLicenceType", original["txtLicenceType"], "txtSoftwareLanguage", original["txtSoftwareLanguage"],
					"txtSoftwareType", original["txtSoftwareType"], "txtSiteName", original["txtSiteName"]), "btnSave");
			}
		}

		[Fact]
		public void CategoriesAreAddedAsATreeAndMovedByEditing()
		{
			Browser b = site.Admin();
			try
			{
				// Reserve must run before AddCategory so the ids the page assigns, Max(id)+1, fall
				// in this test's range.
				Reserve();
				string tools = AddCategory(b, "SW8 Tools", null);
				string games = AddCategory(b, "SW8 Games", null);
				Assert.Contains("<option selected=\"selected\" value=\"" + tools + "\">", b.Get("Admin/SoftwareCategory.aspx?Action=Add&CategoryID=" + tools).Html);
				string zip = AddCategory(b, "SW8 Zip", tools);
				// A child added under tools gets ParentPath "0,"+tools, Depth 1 and ChildIDs
				// holding only its own id; for example, tools=8001 and zip=8003 give "SW8
				// Zip|8001|0,8001|1|8003".
				Assert.Equal("SW8 Zip|" + tools + "|0," + tools + "|1|" + zip, site.Sql("SELECT CategoryName,ParentID,ParentPath,Depth,ChildIDs FROM SoftDown_Category WHERE CategoryID=" + zip));
				// Adding the child also appends its id to the parent's ChildIDs.
				Assert.Equal(tools + "," + zip, site.Sql("SELECT ChildIDs FROM SoftDown_Category WHERE CategoryID=" + tools));

				// The edit form shows the category with its parent chosen; saving under another parent moves it.
				Page edit = b.Get("Admin/SoftwareCategory.aspx?Action=Modify&CategoryID=" + zip);
				Assert.Contains("value=\"SW8 Zip\"", edit.Html);
				Assert.Contains("<option selected=\"selected\" value=\"" + tools + "\">", edit.Html);
				// Changing the drop-down to games moves the category, and the rename goes through
				// in the same save.
				Page saved = b.PostBack(edit, F("txtCategoryName", "SW8 Archivers", "ddlSoftCategories", games), "btnSave");
				Assert.Contains("SoftwareCategory.aspx?Action=Manage", saved.Html);
				// Path and depth are rebuilt from the new parent.
				Assert.Equal("SW8 Archivers|" + games + "|0," + games + "|1", site.Sql("SELECT CategoryName,ParentID,ParentPath,Depth FROM SoftDown_Category WHERE CategoryID=" + zip));
				// The old parent's ChildIDs falls back to its own id once the child has moved
				// away.
				Assert.Equal(tools, site.Sql("SELECT ChildIDs FROM SoftDown_Category WHERE CategoryID=" + tools));

				// The list shows the tree: the child right under its parent, indented.
				string list = b.Get("Admin/SoftwareCategory.aspx?Action=Manage").Html;
				// The child is listed after its new parent, which is what the tree order requires.
				Assert.True(list.IndexOf("value=\"SW8 Games\"") < list.IndexOf("value=\"SW8 Archivers\""));
				// Depth 1 is drawn as a full-width space and the ├ branch before the name box.
				Assert.Contains("　├<input type=\"text\" value=\"SW8 Archivers\"", list);
			}
			finally { Cleanup(); }
		}

		[Fact]
		public void CategoryListSavesNamesSortAndStateButRefusesToDelete()
		{
			// Inserted with an explicit id, so no Reserve is needed here.
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort,IsActive) VALUES (8001,'SW8 One',0,'0','8001',8001,1)");
			try
			{
				Browser b = site.Admin();
				Page list = b.Get("Admin/SoftwareCategory.aspx?Action=Manage");
				string row = Row(list.Html, "value=\"SW8 One\"");
				// Setting the isActive field to null drops it from the post, as an unticked
				// checkbox would be; the page then saves IsActive 0.
				Page saved = Submit(b, list, F(Name(row, "categoryName"), "SW8 Renamed", Name(row, "txtSort"), "8005",
					Name(row, "isActive"), null), "btnModifyDn");
				Assert.Equal(200, saved.Status);
				Assert.Equal("SW8 Renamed|8005|0", site.Sql("SELECT CategoryName,Sort,IsActive FROM SoftDown_Category WHERE CategoryID=8001"));

				list = b.Get("Admin/SoftwareCategory.aspx?Action=Manage");
				row = Row(list.Html, "value=\"SW8 Renamed\"");
				// Ticks the row's checkbox and presses the delete button; the page answers with a
				// refusal message and leaves the row in place.
				Page refused = b.PostBack(list, F(Name(row, "chkItem"), "on"), "btnDeleteUp");
				Assert.Contains("暂不提供删除类别功能", refused.Html);
				Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM SoftDown_Category WHERE CategoryID=8001"));
			}
			finally { Cleanup(); }
		}

		[Fact]
		public void LinksPopupAddsChangesAndRemovesTheMirrorsOfADownload()
		{
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID) VALUES (8001,'SW8 Prog',0)");
			site.Sql("INSERT INTO SoftDown_SoftLink (LinkID,LinkName,Address,SoftID) VALUES (8001,'SW8 A','http://a.example/p.zip',8001)");
			site.Sql("INSERT INTO SoftDown_SoftLink (LinkID,LinkName,Address,SoftID) VALUES (8002,'SW8 B','http://b.example/p.zip',8001)");
			try
			{
				Browser b = site.Admin();
				// Its rows: the two mirrors, then empty rows up to num.
				Page popup = b.Get("Admin/SoftwareLinks.aspx?sid=8001&num=3");
				Assert.Contains("value=\"http://a.example/p.zip\"", popup.Html);
				Assert.Contains("value=\"SW8 B\"", popup.Html);
				Assert.Equal(3, Regex.Matches(popup.Html, "txtLinkUrl\"").Count);

				// Row 1 gets a new address, row 2's name is blanked and the empty row 3 is filled
				// in. After Finish, a row with an empty name is gone, the others are updated in
				// place, and a filled new row is inserted.
				Page done = b.PostBack(popup, F("dgLinkList$ctl01$txtLinkUrl", "http://a.example/p2.zip",
					"dgLinkList$ctl02$txtLinkName", "", "dgLinkList$ctl03$txtLinkName", "SW8 C", "dgLinkList$ctl03$txtLinkUrl", "http://c.example/p.zip"), "btnFinish");
				Assert.Contains("window.close();opener.focus();", done.Html);
				// Ordering by LinkID shows that A kept its row while B was removed and C added
				// after it.
				Assert.Equal("SW8 A|http://a.example/p2.zip\nSW8 C|http://c.example/p.zip",
					site.Sql("SELECT LinkName,Address FROM SoftDown_SoftLink WHERE SoftID=8001 ORDER BY LinkID"));
				// The add form shows how many mirrors the program has.
				Assert.Contains("value=\"2\" size=\"3\" name=\"txtLinkNum\"", b.Get("Admin/SoftwareAdd.aspx?SoftID=8001").Html);

				// Without sid and num the pop-up refuses and closes.
				Page bad = b.Get("Admin/SoftwareLinks.aspx");
				Assert.Contains("非法操作", bad.Html);
				Assert.Contains("window.close()", bad.Html);
			}
			finally { Cleanup(); }
		}

		[Fact]
		public void AddedSoftwareTakesItsTemporaryLinksAndEditingShowsAndKeepsItsValues()
		{
			// 8001 has the child 8002, and 8003 is a separate top category, so the counts below
			// can show a parent including its child's software.
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) VALUES (8001,'SW8 Tools',0,'0','8001,8002',8001)");
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,Sort) VALUES (8002,'SW8 Zip',8001,'0,8001','8002',1,8002)");
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) VALUES (8003,'SW8 Games',0,'0','8003',8003)");
			try
			{
				// Reserve keeps the SoftID the add page assigns inside 8000-8999.
				Reserve();
				Browser b = AdminWithTempID();
				Page popup = b.Get("Admin/SoftwareLinks.aspx?sid=0&num=2");
				b.PostBack(popup, F("dgLinkList$ctl01$txtLinkName", "SW8 Mirror1", "dgLinkList$ctl01$txtLinkUrl", "http://m1.example/z.zip",
					"dgLinkList$ctl02$txtLinkName", "SW8 Mirror2", "dgLinkList$ctl02$txtLinkUrl", "http://m2.example/z.zip"), "btnFinish");
				// Before the program exists, its links are stored under the temporary id 8999.
				Assert.Equal("2", site.Sql("SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=8999"));

				Page add = b.Get("Admin/SoftwareAdd.aspx");
				// The form ticks the configured default system before anything is posted.
				Assert.Contains("name=\"cblSystems$2\" checked=\"checked\" value=\"WinXP\"", add.Html);
				// Size 3 with the MB unit is stored in KB, 3 × 1024 = 3072. The cbxCommend "on"
				// value is saved as IsCommend 1, and UserName comes from the logged-in admin.
				Page saved = b.PostBack(add, F("txtSoftwareName", "SW8 Zipper", "txtSoftwareVersion", "2.1", "ddlSoftCategories", "8002",
					"txtSoftSize", "3", "SizeUnit", "rbtMB", "cblSystems$4", "Linux", "cbxSoftwareLanguages$2", "英文",
					"rblSoftwareLevel", "5", "rblLicenceType", "共享软件", "rblSoftwareType", "国外软件", "cbxCommend", "on",
					"txtAuthorEmail", "a@example.com", "txtSoftwareDesc", "packs files", "txtImages", "sw8.gif", "txtLogo", "sw8logo.gif"), "btnSave");
				Assert.Contains("this.location = \"Software.aspx\"", saved.Html);
				string id = site.Sql("SELECT SoftID FROM SoftDown_SoftInfo WHERE SoftName='SW8 Zipper'");
				// CategoryName is copied from the chosen category row, here SW8 Zip.
				Assert.Equal("2.1|8002|SW8 Zip|3072|Win2000,WinXP,Linux|英文|5|共享软件|国外软件|1|0|admin|a@example.com|packs files",
					site.Sql("SELECT SoftVer,CategoryID,CategoryName,SoftSize,System,Lang,Rank,LicenceType,SoftType,IsCommend,IsTop,UserName,AuthorEmail,Content FROM SoftDown_SoftInfo WHERE SoftID=" + id));
				// Saving moves the temporary links to the new program's id.
				Assert.Equal("SW8 Mirror1\nSW8 Mirror2", site.Sql("SELECT LinkName FROM SoftDown_SoftLink WHERE SoftID=" + id + " ORDER BY LinkID"));
				// The category counts take in the child categories' software.
				Assert.Equal("1|1|0", site.Sql("SELECT (SELECT SoftwareNum FROM SoftDown_Category WHERE CategoryID=8001),(SELECT SoftwareNum FROM SoftDown_Category WHERE CategoryID=8002),(SELECT SoftwareNum FROM SoftDown_Category WHERE CategoryID=8003)"));

				// The edit form shows what was saved (size in KB) and saving it moves the program.
				Page edit = b.Get("Admin/SoftwareAdd.aspx?SoftID=" + id);
				Assert.Contains("value=\"SW8 Zipper\"", edit.Html);
				Assert.Contains("value=\"3072\" size=\"8\"", edit.Html);
				Assert.Contains("<option selected=\"selected\" value=\"8002\">", edit.Html);
				Assert.Contains("name=\"cblSystems$4\" checked=\"checked\" value=\"Linux\"", edit.Html);
				Assert.Contains("name=\"rblLicenceType\" value=\"共享软件\" checked=\"checked\"", edit.Html);
				Assert.Contains("value=\"2\" size=\"3\" name=\"txtLinkNum\"", edit.Html);
				Assert.Contains("SoftwareLinks.aspx?sid=" + id + "&num=", edit.Html);
				// The edit form is posted with its current values except version, category and the
				// recommend box, which is left out so that it is saved as 0.
				Submit(b, edit, F("txtSoftwareVersion", "2.2", "ddlSoftCategories", "8003", "cbxCommend", null), "btnSave");
				Assert.Equal("2.2|8003|SW8 Games|3072|Win2000,WinXP,Linux|英文|0",
					site.Sql("SELECT SoftVer,CategoryID,CategoryName,SoftSize,System,Lang,IsCommend FROM SoftDown_SoftInfo WHERE SoftID=" + id));
				// Moving the program takes it out of 8001's count and adds it to 8003's.
				Assert.Equal("0|1", site.Sql("SELECT (SELECT SoftwareNum FROM SoftDown_Category WHERE CategoryID=8001),(SELECT SoftwareNum FROM SoftDown_Category WHERE CategoryID=8003)"));
				// Links and images already saved with the program stay as they were when the
				// program is edited.
				Assert.Equal("2", site.Sql("SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=" + id));
				Assert.Equal("sw8.gif|sw8logo.gif", site.Sql("SELECT Images,SoftViewImg FROM SoftDown_SoftInfo WHERE SoftID=" + id));
			}
			finally { Cleanup(); }
		}

		/// <summary>
		/// Seeds a tree of 8001 with child 8002 plus 8003; ZipTool is recommended, Hidden is
		/// IsActive -1 and is not shown by the list, and Editor and ZipTool each have one link.
		/// </summary>
		private void SeedList()
		{
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) VALUES (8001,'SW8 Tools',0,'0','8001,8002',8001)");
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Depth,Sort) VALUES (8002,'SW8 Zip',8001,'0,8001','8002',1,8002)");
			site.Sql("INSERT INTO SoftDown_Category (CategoryID,CategoryName,ParentID,ParentPath,ChildIDs,Sort) VALUES (8003,'SW8 Games',0,'0','8003',8003)");
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID,CategoryName,IsCommend) VALUES (8001,'SW8 Editor',8001,'SW8 Tools',0)");
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID,CategoryName,IsCommend) VALUES (8002,'SW8 ZipTool',8002,'SW8 Zip',1)");
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID,CategoryName,IsCommend) VALUES (8003,'SW8 ZipGame',8003,'SW8 Games',0)");
			site.Sql("INSERT INTO SoftDown_SoftInfo (SoftID,SoftName,CategoryID,CategoryName,IsActive) VALUES (8004,'SW8 Hidden',8001,'SW8 Tools',-1)");
			site.Sql("INSERT INTO SoftDown_SoftLink (LinkID,LinkName,SoftID) VALUES (8001,'SW8 L1',8001)");
			site.Sql("INSERT INTO SoftDown_SoftLink (LinkID,LinkName,SoftID) VALUES (8002,'SW8 L2',8002)");
		}

		/// <summary>
		/// Collects, in page order, the names of SW8 programs whose link text comes right after
		/// SoftID=n"&gt;, joined with commas.
		/// </summary>
		private static string Names(string html)
		{
			return string.Join(",", Regex.Matches(html, @"SoftID=\d+"">(SW8 [^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		[Fact]
		public void SoftwareListSearchesByKeywordAndCategoryTreeAndPages()
		{
			try
			{
				SeedList();
				Browser b = site.Admin();
				Page list = b.Get("Admin/Software.aspx");
				// Keyword and a parent category: the child category's software is found, recommended first.
				Page found = b.PostBack(list, F("txtKeyword", "SW8", "ddlCategory", "8001", "txtPageSize", "20"), "btnSearch");
				Assert.Contains("Software.aspx?keyword=SW8&CatID=8001&PageSize=20", found.Url);
				// Category 8001 takes in its child 8002, so ZipTool is found; it comes first
				// because it is recommended. ZipGame sits in another category and Hidden is not
				// listed.
				Assert.Equal("SW8 ZipTool,SW8 Editor", Names(found.Html));
				Assert.Contains("<option selected=\"selected\" value=\"8001\">", found.Html);
				// CatID=0 searches every category, so the keyword "SW8 Zip" matches ZipTool and
				// ZipGame but not Editor.
				Assert.Equal("SW8 ZipTool,SW8 ZipGame", Names(b.Get("Admin/Software.aspx?keyword=SW8%20Zip&CatID=0").Html));

				// One per page: the pager and the jump box move through the pages; a page past the end is refused.
				Page first = b.Get("Admin/Software.aspx?keyword=SW8&CatID=8001&PageSize=1");
				Assert.Equal("SW8 ZipTool", Names(first.Html));
				Assert.Contains("一共<font color=blue>2</font>页", first.Html);
				// The pager link's postback target is HTML-encoded with &#39; quotes; the pattern
				// takes the target of the link whose text is 2.
				string pager = Regex.Match(first.Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">2</a>").Groups[1].Value;
				Page second = b.DoPostBack(first, pager, "");
				Assert.Equal("SW8 Editor", Names(second.Html));
				Assert.Contains("当前页：<font color=red>2</font>", second.Html);
				Assert.Equal("SW8 Editor", Names(b.PostBack(first, F("txtPage", "2"), "btnJump").Html));
				// Page 0 is out of range and the jump box refuses it with a message.
				Assert.Contains("请输入正确数值", b.PostBack(first, F("txtPage", "0"), "btnJump").Html);
			}
			finally { Cleanup(); }
		}

		[Fact]
		public void SoftwareListDeletesOneOrTheCheckedOnesWithTheirLinks()
		{
			try
			{
				SeedList();
				Browser b = site.Admin();
				Page list = b.Get("Admin/Software.aspx?keyword=SW8");
				// The first postback link in Editor's row is the single-row delete; its target is
				// taken from between the encoded quotes.
				string target = Regex.Match(Row(list.Html, ">SW8 Editor<"), @"__doPostBack\(&#39;([^&]*)&#39;").Groups[1].Value;
				Page after = b.DoPostBack(list, target, "");
				Assert.Equal("SW8 ZipTool,SW8 ZipGame", Names(after.Html));
				// Deleting a program also deletes its links.
				Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=8001"));

				// The bulk delete removes only the ticked rows.
				Page bulk = b.PostBack(after, F(Name(Row(after.Html, ">SW8 ZipTool<"), "chkItem"), "on"), "btnDelete");
				Assert.Equal("SW8 ZipGame", Names(bulk.Html));
				// Hidden (8004) survives because it is not listed, so it cannot be ticked; ZipGame
				// was not ticked.
				Assert.Equal("8003\n8004", site.Sql("SELECT SoftID FROM SoftDown_SoftInfo WHERE SoftID BETWEEN 8001 AND 8004 ORDER BY SoftID"));
				Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=8002"));
			}
			finally { Cleanup(); }
		}

		[Fact]
		public void TwoProgramsAddedInTwoCategoriesShowInTheDownloadBlocksByCategoryAndByHits()
		{
			try
			{
				Reserve();
				// Each AddSoftware stores its links under the temporary id 8999 before saving, and
				// the save moves them to the new program.
				Browser b = AdminWithTempID();
				string tools = AddCategory(b, "SW8 Utilities", null);
				string games = AddCategory(b, "SW8 Arcade", null);
				string editor = AddSoftware(b, "SW8 Notepad", tools, "SW8 North", "http://n.example/np.zip", "SW8 South", "http://s.example/np.zip");
				string game = AddSoftware(b, "SW8 Pinball", games, "SW8 East", "http://e.example/pb.zip");
				// The counts show that the first save took its links away from the temporary id,
				// so the second program got only its own.
				Assert.Equal("2|1", site.Sql("SELECT (SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=" + editor + "),(SELECT COUNT(*) FROM SoftDown_SoftLink WHERE SoftID=" + game + ")"));
				// Downloads counted (nothing in the code counts them: set as the counter would).
				site.Sql("UPDATE SoftDown_SoftInfo SET AllHits=900000 WHERE SoftID=" + editor);
				// Pinball gets one more hit than Notepad, so it should rank first.
				site.Sql("UPDATE SoftDown_SoftInfo SET AllHits=900001 WHERE SoftID=" + game);

				Browser shopper = site.NewBrowser();
				Page all = shopper.Get("SoftDown.aspx");
				Assert.Equal(200, all.Status);
				Assert.Contains("SoftDown.aspx?CatID=" + tools, all.Html);
				Assert.Contains("SW8 Utilities", all.Html);
				Assert.Contains("SoftDown.aspx?CatID=" + games, all.Html);
				Assert.Contains("SW8 Arcade", all.Html);
				// The search starts at the ranking heading so the order is checked inside that
				// block and not in the category lists above it.
				string hot = all.Html.Substring(all.Html.IndexOf("下载排行"));
				Assert.True(hot.IndexOf("SW8 Pinball") >= 0 && hot.IndexOf("SW8 Pinball") < hot.IndexOf("SW8 Notepad"), hot);

				string byCategory = shopper.Get("SoftDown.aspx?CatID=" + tools).Html;
				Assert.Contains("SW8 Notepad", byCategory);
				// A category filter keeps out the other category's program.
				Assert.DoesNotContain("SW8 Pinball", byCategory);
			}
			finally { Cleanup(); }
		}
	}
}
