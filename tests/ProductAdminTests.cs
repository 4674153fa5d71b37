/*
 * Drives the back office through an admin Browser and checks pages and database rows for the
 * product list, product add and edit, Excel import, product options, attribute fields and
 * categories. Each test inserts its own rows with fixed ids in its range through Category and
 * Product, which build SQL from their arguments. Row, RowButtons and Link pull control names and
 * links out of rendered grids. For the import tests, Sheet pads rows to 21 columns, Xls writes
 * them as workbook records through Record, and Compound and DirEntry wrap that record stream in a
 * compound file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

using static quatetra.Tests.Shared;

namespace quatetra.Tests
{
	// Back office: products, Excel import, product options and attribute fields, categories (ids 5000-5999).
	[Collection("site")]
	public class ProductAdminTests
	{
		private readonly SiteFixture site;
		public ProductAdminTests(SiteFixture site) { this.site = site; }

		/// <summary>
		/// A small PNG kept in memory; tests write it into the site's upload folders and compare
		/// saved files against it byte for byte.
		/// </summary>
		private static readonly byte[] Png = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAgAAAAECAIAAAA8r+mnAAAAEUlEQVR4nGM4ISeHFTFQTwIAbv4ggUBHKgEAAAAASUVORK5CYII=");

		private static Dictionary<string, Tuple<string, byte[]>> Files(string name, string fileName, byte[] data)
		{
			// Maps a form field name to its file name and bytes for PostBackFiles. Callers add
			// further fields to the returned map, as the related-image upload does.
			Dictionary<string, Tuple<string, byte[]>> d = new Dictionary<string, Tuple<string, byte[]>>();
			d[name] = Tuple.Create(fileName, data);
			return d;
		}

		private void Category(int id, string name, int parentID = 0, string childIDs = null, string customField = "")
		{
			// Builds a one- or two-level row: Category(5212, "PCE-子", 5211) gives ParentPath
			// '0,5211', Depth 1, ChildIDs '5212' and Sort 5212. ParentPath assumes the parent is
			// top-level, and names go into the SQL as they are, so they must not contain a quote.
			site.Sql("INSERT INTO Category (CategoryID,Name,ParentID,ParentPath,Depth,ChildIDs,Sort,CustomField) VALUES (" + id + ",'" + name + "',"
				+ parentID + ",'" + (parentID == 0 ? "0" : "0," + parentID) + "'," + (parentID == 0 ? 0 : 1) + ",'" + (childIDs ?? id.ToString()) + "',"
				+ id + ",'" + customField + "')");
		}

		// A product (ProductNo N+id, Sort id, prices 10/9), with the columns set in "extra" ("Col=value,...") and in a category.
		private void Product(int id, string name, string extra = "", int catID = 0)
		{
			// Both images start as nopic.gif, the shared placeholder that the edit tests rely on.
			site.Sql("INSERT INTO Product (ProductID,Name,ProductNo,Sort,MarketPrice,MemberPrice,ThumbnailImg,ProductImg) VALUES ("
				+ id + ",'" + name + "','N" + id + "'," + id + ",10,9,'nopic.gif','nopic.gif')");
			// extra is pasted in as a SET clause, for example "IsVirtual=1,IsHot=1".
			if (extra != "") site.Sql("UPDATE Product SET " + extra + " WHERE ProductID=" + id);
			if (catID != 0) site.Sql("INSERT INTO CatProduct (CategoryID,ProductID) VALUES (" + catID + "," + id + ")");
		}

		// The grid row (its name prefix, e.g. dgProductList$ctl03) whose HTML holds the marker.
		private static string Row(string html, string grid, string marker)
		{
			// Splits the page at each <tr and takes the first piece that holds the marker, so the
			// marker must be unique to that row. An empty string comes back when that piece has no
			// control of the grid.
			foreach (string tr in html.Split(new[] { "<tr" }, StringSplitOptions.None))
				if (tr.Contains(marker)) return Regex.Match(tr, Regex.Escape(grid) + @"\$ctl\d+").Value;
			throw new Exception("no row with " + marker);
		}

		// The __doPostBack targets of the LinkButtons in the grid row holding the marker, in order.
		private static List<string> RowButtons(string html, string grid, string marker)
		{
			// The page renders postback quotes as &#39;, so targets are matched in that form.
			// Index 0 is the row's first button and index 1 its second, as the calls below use
			// them.
			foreach (string tr in html.Split(new[] { "<tr" }, StringSplitOptions.None))
				if (tr.Contains(marker))
					return Regex.Matches(tr, @"__doPostBack\(&#39;(" + Regex.Escape(grid) + @"\$[^&]+)&#39;").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
			throw new Exception("no row with " + marker);
		}

		private static string Link(string html, string start)
		{
			// The href value comes back still HTML-encoded, so callers whose links carry &amp;
			// decode it themselves.
			Match m = Regex.Match(html, "href=\"(" + Regex.Escape(start) + "[^\"]*)\"");
			Assert.True(m.Success, "no link " + start);
			return m.Groups[1].Value;
		}

		// ---- Product list (Product.aspx) ----

		[Fact]
		public void ProductListSearchesByKeywordAndCategoryAndSavesEditedPrices()
		{
			Category(5011, "PL-类");
			Product(5011, "PLS-甲", "", 5011);
			Product(5012, "PLS-乙");
			Browser b = site.Admin();
			Page list = b.Get("Admin/Product.aspx");
			// Search redirects to a URL carrying the category, and only products in 5011 that
			// match the keyword are listed.
			Page found = b.PostBack(list, F("txtKeyword", "PLS-", "ddlCategory", "5011"), "btnSearch");
			Assert.Contains("CatID=5011", found.Url);
			Assert.Contains("PLS-甲", found.Html);
			Assert.DoesNotContain("PLS-乙", found.Html);

			string row = Row(found.Html, "dgProductList", "ProductID=5011\"");
			// The grid's price boxes are named after the row prefix. The saved page shows the new
			// value, and 88 reads back as 88.0.
			Page saved = b.PostBack(found, F(row + "$txtMarketPrice", "99.5", row + "$txtMemberPrice", "88"), "btnSavePrice");
			Assert.Contains("操作成功", saved.Html);
			Assert.Equal("99.5|88.0", site.Sql("SELECT MarketPrice,MemberPrice FROM Product WHERE ProductID=5011"));
			Assert.Contains("value=\"99.5\"", saved.Html);
		}

		[Fact]
		public void ProductListBulkDeleteHidesTheProductAndRemovesItsImagesCartsAndFavourites()
		{
			Product(5013, "PLD-删", "ThumbnailImg='pld5013_s.png',ProductImg='pld5013_b.png'");
			Product(5014, "PLD-留");
			string upload = Path.Combine(site.SiteDir, "Upload");
			File.WriteAllBytes(Path.Combine(upload, "pld5013_s.png"), Png);
			File.WriteAllBytes(Path.Combine(upload, "pld5013_b.png"), Png);
			site.Sql("INSERT INTO ShoppingCart (RecordID,CartID,ProductID) VALUES (5013,'cart5013',5013)");
			site.Sql("INSERT INTO ShoppingCartProductItems (ItemID,RecordID,FieldItemID) VALUES (5013,5013,0)");
			site.Sql("INSERT INTO Favorite (FavoriteID,MemberID,ProductID) VALUES (5013,1,5013)");

			Browser b = site.Admin();
			Page list = b.Get("Admin/Product.aspx?keyword=PLD-");
			// Ticking the row's chkItem box and pressing btnDelete removes only that product.
			Page after = b.PostBack(list, F(Row(list.Html, "dgProductList", "ProductID=5013\"") + "$chkItem", "on"), "btnDelete");
			Assert.DoesNotContain("PLD-删", after.Html);
			Assert.Contains("PLD-留", after.Html);
			// Delete hides the product with Status -1 and keeps the row, while the other product
			// stays at 1.
			Assert.Equal("-1", site.Sql("SELECT Status FROM Product WHERE ProductID=5013"));
			Assert.Equal("1", site.Sql("SELECT Status FROM Product WHERE ProductID=5014"));
			// Both image files in Upload are removed, together with the product's cart rows, cart
			// option rows and favourites.
			Assert.False(File.Exists(Path.Combine(upload, "pld5013_s.png")) || File.Exists(Path.Combine(upload, "pld5013_b.png")));
			Assert.Equal("0|0|0", site.Sql("SELECT (SELECT COUNT(*) FROM ShoppingCart WHERE ProductID=5013),"
				+ "(SELECT COUNT(*) FROM ShoppingCartProductItems WHERE RecordID=5013),(SELECT COUNT(*) FROM Favorite WHERE ProductID=5013)"));
		}

		[Fact]
		public void ProductListMoveUpSwapsTheProductWithTheOneAboveIt()
		{
			Product(5015, "PLM-a");
			Product(5016, "PLM-b");
			Browser b = site.Admin();
			Page list = b.Get("Admin/Product.aspx?keyword=PLM-");
			// The list is ordered by Sort descending, so 5016 shows above 5015.
			Assert.True(list.Html.IndexOf("PLM-b") < list.Html.IndexOf("PLM-a"));
			string row = Row(list.Html, "dgProductList", "ProductID=5015\"");
			// imgU is an image button: posting its .x and .y coordinates counts as the click, so
			// no button name is sent.
			Page after = b.PostBack(list, F(row + "$imgU.x", "1", row + "$imgU.y", "1"), null);
			Assert.True(after.Html.IndexOf("PLM-a") < after.Html.IndexOf("PLM-b"));
			// Moving 5015 up swaps the two Sort values.
			Assert.Equal("5016|5015", site.Sql("SELECT (SELECT Sort FROM Product WHERE ProductID=5015),(SELECT Sort FROM Product WHERE ProductID=5016)"));
		}

		[Fact]
		public void ProductFlagsToggleThroughTheActionsLinksOfTheList()
		{
			Product(5017, "PLF-标");
			Browser b = site.Admin();
			// Each entry holds the link's Action and id parameter as the page writes them (PID or
			// pid), the column it toggles, and that column's value after one click.
			string[][] flags = {
				new[] { "ChangePCommend&PID", "IsCommend", "1" }, new[] { "ChangePSpecial&PID", "IsSpecialOffer", "1" },
				new[] { "ChangePHot&PID", "IsHot", "1" }, new[] { "ChangePVirtual&PID", "IsVirtual", "1" },
				new[] { "ChangeProductIsForSale&pid", "IsForSale", "0" }, new[] { "ChangeProductStatus&pid", "Status", "0" } };
			Page list = b.Get("Admin/Product.aspx?keyword=PLF-");
			foreach (string[] f in flags)
			{
				// The link prefix ends with "=5017&", so it cannot match an id that only starts
				// with 5017. Each click redirects back to the list with the keyword kept.
				list = b.Get("Admin/" + Link(list.Html, "Actions.aspx?Action=" + f[0] + "=5017&"));
				Assert.Contains("Product.aspx?keyword=PLF-", list.Url);
				Assert.Equal(f[2], site.Sql("SELECT " + f[1] + " FROM Product WHERE ProductID=5017"));
			}
			b.Get("Admin/" + Link(list.Html, "Actions.aspx?Action=ChangePCommend&PID=5017&"));
			// A second ChangePCommend click clears IsCommend again, so the links flip the flag.
			Assert.Equal("0|0", site.Sql("SELECT IsCommend,Status FROM Product WHERE ProductID=5017"));
			// A browser with no admin login is stopped with 403 by the /admin/ check in Global,
			// and Status is not changed.
			Assert.Equal(403, site.NewBrowser().Get("Admin/Actions.aspx?Action=ChangeProductStatus&pid=5017&Status=0").Status);
			Assert.Equal("0", site.Sql("SELECT Status FROM Product WHERE ProductID=5017"));
		}

		[Fact]
		public void ProductAndCategoryListsRefuseAnAdminWithoutThePower()
		{
			Product(5018, "PLP-权限");
			string power = site.Sql("SELECT Power FROM Admin WHERE AdminID=1");
			// OrderManage alone still leaves Power non-null, so Global lets the request through
			// and the product and category pages refuse it themselves. The finally puts the saved
			// Power back.
			site.Sql("UPDATE Admin SET Power='OrderManage|' WHERE AdminID=1");
			try
			{
				Browser b = site.Admin();
				Page products = b.Get("Admin/Product.aspx?keyword=PLP-");
				Assert.Contains("您没有此权限", products.Html);
				Assert.DoesNotContain("PLP-权限", products.Html);
				Page categories = b.Get("Admin/Category.aspx");
				Assert.Contains("您没有此权限", categories.Html);
				Assert.DoesNotContain("dgCategoryList", categories.Html);
			}
			finally { site.Sql("UPDATE Admin SET Power='" + power + "' WHERE AdminID=1"); }
		}

		// ---- Adding and editing a product (ProductAdd.aspx) ----

		[Fact]
		public void ProductAddedWithImagesAndTwoCategoriesShowsInBothCategoryLists()
		{
			Category(5001, "PA-甲类");
			Category(5002, "PA-乙类");
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx");
			Dictionary<string, Tuple<string, byte[]>> files = Files("File2", "big.png", Png);
			files["relatedImg1"] = Tuple.Create("more.png", Png);
			// cbxFromBigPic with a width of 40 makes the server draw the thumbnail from File2.
			Page saved = b.PostBackFiles(form, F("txtName", "PA-新商品", "txtMarketPrice", "30", "txtMemberPrice", "25",
				"lbxCategories", "5001\n5002", "cbxFromBigPic", "on", "txtPicWidth", "40"), "btnSave", files);
			Assert.Contains("成功添加商品", saved.Html);

			string[] p = site.Sql("SELECT ProductID,ThumbnailImg,ProductImg,RelatedImgs FROM Product WHERE Name='PA-新商品'").Split('|');
			// Both chosen categories get a CatProduct row.
			Assert.Equal("5001\n5002", site.Sql("SELECT CategoryID FROM CatProduct WHERE ProductID=" + p[0] + " ORDER BY CategoryID"));
			string upload = Path.Combine(site.SiteDir, "Upload");
			Assert.Equal(Png, File.ReadAllBytes(Path.Combine(upload, p[2])));
			byte[] thumb = File.ReadAllBytes(Path.Combine(upload, p[1]));
			// The thumbnail is a separate file that begins with the JPEG marker bytes FF D8, while
			// ProductImg is the uploaded PNG unchanged.
			Assert.True(p[1] != p[2] && thumb[0] == 0xFF && thumb[1] == 0xD8, "the thumbnail is a JPEG drawn from the big picture");
			// RelatedImgs holds the name of the single related image, which is stored under
			// Upload/relatedImgs.
			Assert.Equal(Png, File.ReadAllBytes(Path.Combine(upload, "relatedImgs", p[3])));

			foreach (string cat in new[] { "5001", "5002" })
			{
				Page shop = site.NewBrowser().Get("List.aspx?CatID=" + cat);
				Assert.Contains("PA-新商品", shop.Html);
				Assert.Contains("Upload/" + p[1], shop.Html);
				Assert.Contains("PA-新商品", b.Get("Admin/Product.aspx?CatID=" + cat).Html);
			}
		}

		[Fact]
		public void ProductAddStoresTheAttributeValuesOfTheChosenCategorysFields()
		{
			// Category 5003's CustomField '5301' links it to this attribute field, whose values
			// are 红 and 蓝.
			site.Sql("INSERT INTO ProductField (ProductFieldID,FieldName,FieldValues) VALUES (5301,'PA-颜色','红,蓝')");
			Category(5003, "PA-属性类", 0, null, "5301");
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx");
			// Picking the category by postback renders the field's drop-down list, and the list's
			// name is then read from the page.
			form = b.DoPostBack(form, "lbxCategories", "", F("lbxCategories", "5003"));
			Assert.Contains("PA-颜色", form.Html);
			string list = Regex.Match(form.Html, @"name=""(dlProductFields\$ctl\d+\$ddlFieldValues)""").Groups[1].Value;
			Page saved = b.PostBackFiles(form, F("txtName", "PA-属性商品", "txtMarketPrice", "30", "txtMemberPrice", "25", list, "蓝"), "btnSave", null);
			Assert.Contains("成功添加商品", saved.Html);
			// Each field is stored as |fieldID|value, here |5301|蓝.
			Assert.Equal("|5301|蓝", site.Sql("SELECT CustomFieldValues FROM Product WHERE Name='PA-属性商品'"));
			// saved without a picture: the shop shows the placeholder, which loads
			Assert.Contains("<img src='Upload/nopic.gif'", site.NewBrowser().Get("List.aspx?CatID=5003").Html);
			// With no upload the product keeps Upload/nopic.gif, which the site serves.
			Assert.Equal(200, site.NewBrowser().Get("Upload/nopic.gif").Status);

			Page edit = b.Get("Admin/ProductAdd.aspx?ProductID=" + site.Sql("SELECT ProductID FROM Product WHERE Name='PA-属性商品'"));
			// Opening the product again preselects the stored value.
			Assert.Contains("<option selected=\"selected\" value=\"蓝\">", edit.Html);
		}

		[Fact]
		public void ProductEditReplacesTheCategoriesAndKeepsImagesAndFlags()
		{
			Category(5004, "PE-旧类");
			Category(5005, "PE-新类");
			Product(5020, "PE-旧名", "Unit='个',ThumbnailImg='pe_s.gif',ProductImg='pe_b.gif',IsVirtual=1,IsHot=1", 5004);
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx?ProductID=5020");
			Assert.Contains("value=\"PE-旧名\"", form.Html);
			// Posting only a new name and category, with no files, keeps the images and flags.
			Page saved = b.PostBackFiles(form, F("txtName", "PE-新名", "lbxCategories", "5005"), "btnSave", null);
			Assert.Contains("成功修改商品", saved.Html);
			Assert.Equal("PE-新名|pe_s.gif|pe_b.gif|1|1", site.Sql("SELECT Name,ThumbnailImg,ProductImg,IsVirtual,IsHot FROM Product WHERE ProductID=5020"));
			// The old link to category 5004 is replaced rather than kept alongside the new one.
			Assert.Equal("5005", site.Sql("SELECT CategoryID FROM CatProduct WHERE ProductID=5020"));

			// a new thumbnail for a product whose thumbnail is still the shared placeholder leaves the placeholder in place
			Product(5021, "PE-无小图", "Unit='个',ProductImg='pe_b.gif'", 5004);
			Page noThumb = b.Get("Admin/ProductAdd.aspx?ProductID=5021");
			// After File1 is uploaded as the new thumbnail, the shared nopic.gif file still
			// exists, since other products point at it.
			Assert.Contains("成功修改商品", b.PostBackFiles(noThumb, F("lbxCategories", "5004"), "btnSave", Files("File1", "small.png", Png)).Html);
			Assert.True(File.Exists(Path.Combine(site.SiteDir, "Upload", "nopic.gif")));
		}

		[Fact]
		public void ProductEditLinksARelatedProductAndDeletesARelatedImage()
		{
			Category(5009, "PER-类");
			Product(5022, "PER-商品", "Unit='个',RelatedImgs='per1.png,per2.png'", 5009);
			Product(5023, "PER-关联品");
			string related = Path.Combine(site.SiteDir, "Upload", "relatedImgs");
			File.WriteAllBytes(Path.Combine(related, "per1.png"), Png);
			File.WriteAllBytes(Path.Combine(related, "per2.png"), Png);
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx?ProductID=5022");
			Assert.Contains("relatedImgs/per2.png", form.Html);
			// The first button of per1's row deletes that image at once: its name leaves
			// RelatedImgs and its file leaves relatedImgs.
			form = b.DoPostBack(form, RowButtons(form.Html, "dgRelatedImgs", "relatedImgs/per1.png")[0], "");
			Assert.Equal("per2.png", site.Sql("SELECT RelatedImgs FROM Product WHERE ProductID=5022"));
			Assert.False(File.Exists(Path.Combine(related, "per1.png")));

			// btnAbout searches products by txtAboutKey and lists the matches for linking.
			form = b.PostBack(form, F("txtAboutKey", "PER-关联"), "btnAbout");
			string row = Row(form.Html, "dgProductList", "PER-关联品");
			// Ticking the match and saving stores its id in RelatedProductIDs, while RelatedImgs
			// keeps per2.png.
			Assert.Contains("成功修改商品", b.PostBackFiles(form, F(row + "$chkItem", "on"), "btnSave", null).Html);
			Assert.Equal("5023|per2.png", site.Sql("SELECT RelatedProductIDs,RelatedImgs FROM Product WHERE ProductID=5022"));
			Page again = b.Get("Admin/ProductAdd.aspx?ProductID=5022");
			// The edit page shows the linked product checked in its dgAbout row.
			Assert.Contains("checked=\"checked\"", again.Html.Split(new[] { "<tr" }, StringSplitOptions.None).First(tr => tr.Contains("dgAbout$") && tr.Contains("PER-关联品")));
		}

		[Fact]
		public void ProductAddRefusesABadPriceAndAProductWithoutACategory()
		{
			Category(5006, "PR-类");
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx");
			// A non-numeric market price is refused.
			Page bad = b.PostBackFiles(form, F("txtName", "PR-拒绝", "txtMarketPrice", "abc", "txtMemberPrice", "1", "lbxCategories", "5006"), "btnSave", null);
			Assert.Contains("价格填写不正确", bad.Html);
			// Valid prices with no category selected are refused too.
			Page none = b.PostBackFiles(form, F("txtName", "PR-拒绝", "txtMarketPrice", "2", "txtMemberPrice", "1", "lbxCategories", ""), "btnSave", null);
			Assert.Contains("请至少选择一个分类", none.Html);
			// Neither refused post created a product.
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Product WHERE Name='PR-拒绝'"));
		}

		[Fact]
		public void AddingAndImportingStopAtTheFreeEditionsProductCount()
		{
			Category(5007, "PCAP-类");
			// A recursive CTE inserts 150 rows with ids 5800 to 5949, so the table holds at least
			// the 150 products the cap allows.
			site.Sql("WITH RECURSIVE n(i) AS (SELECT 5800 UNION ALL SELECT i+1 FROM n WHERE i<5949) "
				+ "INSERT INTO Product (ProductID,Name,Sort) SELECT i,'PCAP-'||i,i FROM n");
			try
			{
				Browser b = site.Admin();
				Page form = b.Get("Admin/ProductAdd.aspx");
				Page refused = b.PostBackFiles(form, F("txtName", "PCAP-新", "txtMarketPrice", "2", "txtMemberPrice", "1", "lbxCategories", "5007"), "btnSave", null);
				Assert.Contains("最多只能添加150个产品", refused.Html);
				Page import = b.Get("Admin/ProductAdd_excel.aspx");
				// The one-row import is refused with the same cap message.
				Page imported = b.PostBackFiles(import, null, "btnUpload", Files("excel1", "cap.xls", Xls(Sheet(new object[] { 5007.0, "PCAP-X1", "PCAP-导入" }))));
				Assert.Contains("最多只能添加150个产品", imported.Html);
				// Nothing was added by either path, and the finally removes the 150 rows so that
				// other adds still succeed.
				Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Product WHERE Name IN ('PCAP-新','PCAP-导入')"));
			}
			finally { site.Sql("DELETE FROM Product WHERE ProductID BETWEEN 5800 AND 5949"); }
		}

		// ---- Excel import (ProductAdd_excel.aspx) ----

		[Fact]
		public void ExcelImportAddsEachRowOfSheet1AsAProduct()
		{
			Category(5101, "PX-导入类");
			// The columns are category, number, name, intro, amount, price, member price, cost,
			// weight and stock, then 特价, 推荐 and 热卖 as 是 or 否; Sheet fills in the rest.
			byte[] xls = Xls(Sheet(
				new object[] { 5101.0, "PX-01", "PX-红茶", "红茶简介", "", 12.5, 11.0, 8.0, 0.5, 10.0, "否", "是", "否" },
				new object[] { 5101.0, "PX-02", "PX-绿茶", "绿茶简介", "", 20.0, 18.0, 9.0, 1.0, 5.0, "是", "否", "是" },
				new object[] { 5101.0, "PX-03", "PX-花茶", "花茶简介", "", 30.0, 27.5, 9.0, 1.0, 0.0, "否", "否", "否" }));
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd_excel.aspx");
			Page done = b.PostBackFiles(form, null, "btnUpload", Files("excel1", "goods.xls", xls));
			// The page reports progress through a pgbMain bar that reaches 100.
			Assert.Contains("id=\"pgbMain\"", done.Html);
			Assert.Contains("setPgb('pgbMain', '100')", done.Html);
			Assert.Contains("执行完毕", done.Html);
			// 是 maps to 1 and 否 to 0: row PX-02 has 特价 是, 推荐 否 and 热卖 是, which gives IsCommend 0,
			// IsHot 1 and IsSpecialOffer 1. ProductImg takes the main image x.jpg from column 17.
			Assert.Equal("PX-01|PX-红茶|红茶简介|12.5|11.0|10|1|0|0|x.jpg\nPX-02|PX-绿茶|绿茶简介|20.0|18.0|5|0|1|1|x.jpg\nPX-03|PX-花茶|花茶简介|30.0|27.5|0|0|0|0|x.jpg",
				site.Sql("SELECT ProductNo,Name,ShortDesc,MarketPrice,MemberPrice,Storage,IsCommend,IsHot,IsSpecialOffer,ProductImg FROM Product WHERE ProductNo LIKE 'PX-%' ORDER BY ProductNo"));
			Page list = b.Get("Admin/Product.aspx?CatID=5101");
			Assert.Contains("PX-红茶", list.Html);
			Assert.Contains("PX-花茶", list.Html);
		}

		// Header row and data rows of the 21 sheet columns ProductAdd_excel reads; columns a row leaves out are "否",
		// except main image (17) "x.jpg" and the numbers display sequence (16) and rank (20).
		private static object[][] Sheet(params object[][] data)
		{
			List<object[]> rows = new List<object[]>();
			rows.Add(new object[] { "类别", "编号", "名称", "简介", "金额", "价格", "会员价", "成本", "重量", "库存", "特价", "推荐", "热卖",
				"批量", "评论", "折扣", "排序", "主图", "地址", "类型", "排名" });
			foreach (object[] d in data)
			{
				object[] row = new object[21];
				// A column the row leaves out gets 1.0 at 16 and 20, "x.jpg" at 17, 1.0 below 10
				// and "否" otherwise, so the one-row import in the cap test gets 1.0 for intro
				// through stock.
				for (int i = 0; i < 21; i++) row[i] = i < d.Length ? d[i] : i == 16 || i == 20 ? (object)1.0 : i == 17 ? "x.jpg" : i < 10 ? (object)1.0 : "否";
				rows.Add(row);
			}
			return rows.ToArray();
		}

		// A minimal BIFF8 workbook as Excel 97-2003 saves it: an OLE2 compound file whose "Workbook" stream holds the
		// globals (BOF, BOUNDSHEET "Sheet1", SST, EOF) and the sheet (BOF, DIMENSIONS, LABELSST and NUMBER cells, EOF).
		private static byte[] Xls(object[][] rows)
		{
			// String cells get their SST index from their place in this list, in the order the
			// cells are written, so a repeated string such as 否 gets an entry each time.
			List<string> strings = new List<string>();
			MemoryStream sheet = new MemoryStream();
			BinaryWriter s = new BinaryWriter(sheet);
			Record(s, 0x0809, w => { w.Write((ushort)0x600); w.Write((ushort)0x10); w.Write(0x07CC0DBB); w.Write(0); w.Write(6); });
			// The row and column extents come from rows.Length and the header's width, so every
			// row should be as wide as rows[0], and an empty rows array throws here.
			Record(s, 0x0200, w => { w.Write(0); w.Write(rows.Length); w.Write((ushort)0); w.Write((ushort)rows[0].Length); w.Write((ushort)0); });
			for (int r = 0; r < rows.Length; r++)
				for (int c = 0; c < rows[r].Length; c++)
				{
					object v = rows[r][c];
					if (v is string) strings.Add((string)v);
					// A string cell stores its SST index, and anything else is unboxed as a
					// double. Numbers must therefore be boxed doubles such as 5101.0, since
					// unboxing a boxed int throws InvalidCastException.
					Record(s, v is string ? 0x00FD : 0x0203, w =>
					{
						w.Write((ushort)r); w.Write((ushort)c); w.Write((ushort)0);
						if (v is string) w.Write(strings.Count - 1); else w.Write((double)v);
					});
				}
			// A record with an empty body ends the sheet.
			Record(s, 0x000A, w => { });

			MemoryStream book = new MemoryStream();
			BinaryWriter g = new BinaryWriter(book);
			// This BOF differs from the sheet's only in its second field.
			Record(g, 0x0809, w => { w.Write((ushort)0x600); w.Write((ushort)0x05); w.Write(0x07CC0DBB); w.Write(0); w.Write(6); });
			// Points at the BOUNDSHEET body, just past its 4-byte id and length, where the sheet's
			// offset goes once the length of the globals is known.
			long sheetOffset = book.Position + 4;
			// The offset is written as 0 for now, and 6 is the length of the ASCII name Sheet1.
			Record(g, 0x0085, w => { w.Write(0); w.Write((byte)0); w.Write((byte)0); w.Write((byte)6); w.Write((byte)0); w.Write(Encoding.ASCII.GetBytes("Sheet1")); });
			// Written after all cells, so it holds every string in cell order. Each string is
			// written as its char count, a flag byte of 1 and its UTF-16 bytes.
			Record(g, 0x00FC, w =>
			{
				w.Write(strings.Count); w.Write(strings.Count);
				foreach (string t in strings) { w.Write((ushort)t.Length); w.Write((byte)1); w.Write(Encoding.Unicode.GetBytes(t)); }
			});
			Record(g, 0x000A, w => { });
			// The sheet starts where the globals end, so their length is the offset patched into
			// BOUNDSHEET. The writer then returns to the end and appends the sheet records.
			long sheetStart = book.Position;
			g.Seek((int)sheetOffset, SeekOrigin.Begin);
			g.Write((int)sheetStart);
			g.Seek(0, SeekOrigin.End);
			g.Write(sheet.ToArray());
			return Compound(book.ToArray());
		}

		private static void Record(BinaryWriter w, int id, Action<BinaryWriter> body)
		{
			// The body goes into its own stream first so that its length is known for the header:
			// a 2-byte id, a 2-byte length, then the body. Because of the ushort cast, a body must
			// stay under 65536 bytes.
			MemoryStream m = new MemoryStream();
			body(new BinaryWriter(m));
			w.Write((ushort)id); w.Write((ushort)m.Length); w.Write(m.ToArray());
		}

		// An OLE2 compound file (version 3, 512-byte sectors) of one stream "Workbook": sector 0 the FAT, sector 1 the
		// directory, then the stream, at least 4096 bytes so that it lives in normal sectors.
		private static byte[] Compound(byte[] stream)
		{
			// The stream gets no fewer than 8 sectors. A 1,000-byte stream gives (1000 + 511) /
			// 512 = 2, which is raised to 8, and that makes a 5,632-byte file of header, FAT,
			// directory and 8 stream sectors.
			int n = Math.Max(8, (stream.Length + 511) / 512);
			byte[] file = new byte[512 * (3 + n)];
			BinaryWriter h = new BinaryWriter(new MemoryStream(file));
			// The compound-file signature, then 16 zero bytes.
			h.Write(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }); h.Write(new byte[16]);
			h.Write((ushort)0x3E); h.Write((ushort)3); h.Write((ushort)0xFFFE); h.Write((ushort)9); h.Write((ushort)6); h.Write(new byte[6]);
			h.Write(0); h.Write(1); h.Write(1); h.Write(0); h.Write(4096); h.Write(-2); h.Write(0); h.Write(-2); h.Write(0);
			// The first of the header's 109 FAT slots names sector 0, and the rest stay at -1.
			h.Write(0); for (int i = 1; i < 109; i++) h.Write(-1);
			// The 128 FAT entries fill sector 0. Entry 0 is -3 and entry 1 is -2, which closes the
			// directory's one-sector chain. Stream sector 2+i points to 3+i until the last one
			// ends with -2; with n = 8, sectors 2 to 8 point to 3 to 9. The 128 entries therefore
			// allow n of at most 126.
			h.Write(-3); h.Write(-2); for (int i = 0; i < n; i++) h.Write(i == n - 1 ? -2 : 3 + i); for (int i = 2 + n; i < 128; i++) h.Write(-1);
			// Root Entry's child 1 is the Workbook entry that follows it. Workbook starts at
			// sector 2 with the padded size 512 * n, and two blank entries fill the directory
			// sector to four 128-byte entries.
			DirEntry(h, "Root Entry", 5, 1, -2, 0);
			DirEntry(h, "Workbook", 2, -1, 2, 512 * n);
			DirEntry(h, "", 0, -1, 0, 0);
			DirEntry(h, "", 0, -1, 0, 0);
			// Sector k starts at file offset 512 * (k + 1) because of the header, so sector 2
			// begins at 512 * 3.
			Array.Copy(stream, 0, file, 512 * 3, stream.Length);
			return file;
		}

		private static void DirEntry(BinaryWriter h, string name, byte type, int child, int start, int size)
		{
			// Each entry is 128 bytes: a 64-byte UTF-16 name, its byte length with terminator
			// ("Workbook" gives (8 + 1) * 2 = 18, a blank name 0), the type, a byte 1, two -1
			// fields, the child, 36 zero bytes, the start sector, the size and a final 0. A name
			// longer than 32 characters does not fit the 64 bytes, and GetBytes throws.
			byte[] n = new byte[64];
			Encoding.Unicode.GetBytes(name, 0, name.Length, n, 0);
			h.Write(n); h.Write((ushort)(name == "" ? 0 : (name.Length + 1) * 2)); h.Write(type); h.Write((byte)1);
			h.Write(-1); h.Write(-1); h.Write(child); h.Write(new byte[36]); h.Write(start); h.Write(size); h.Write(0);
		}

		// ---- Product options (ProductCustomField.aspx) ----

		[Fact]
		public void ProductOptionsAndTheirPricedItemsAreAddedUpdatedAndDeleted()
		{
			Product(5030, "PO-商品");
			Browser b = site.Admin();
			Page page = b.Get("Admin/ProductCustomField.aspx?ProductID=5030");
			// ddlCustomFieldNames 0 with txtNewFieldName creates a new option field, and ddlTypes
			// 1 takes a typed item and price, which the page shows as name,price.
			page = b.PostBack(page, F("ddlCustomFieldNames", "0", "ddlTypes", "1", "txtNewFieldName", "PO-颜色", "txtNewFieldValue", "PO-红色", "txtPrice", "5"), "btnSubmit");
			Assert.Contains("PO-红色,5", page.Html);
			string fieldID = site.Sql("SELECT ProductCustomFieldID FROM ProductCustomField WHERE ProductID='5030'");
			// Choosing the existing field's id adds the second item to that field and raises
			// ItemNum to 2.
			page = b.PostBack(page, F("ddlCustomFieldNames", fieldID, "ddlTypes", "1", "txtNewFieldValue", "PO-蓝色", "txtPrice", "6"), "btnSubmit");
			Assert.Equal("PO-红色|5.0\nPO-蓝色|6.0", site.Sql("SELECT ItemName,Price FROM CustomFieldItem WHERE FieldID=" + fieldID + " ORDER BY CustomFieldItemID"));
			Assert.Equal("2", site.Sql("SELECT ItemNum FROM ProductCustomField WHERE ProductCustomFieldID=" + fieldID));

			string row = Row(page.Html, "dgCustomField", "PO-红色");
			// Posting the row's CustomField name and isMultiple box with its first button saves
			// both.
			page = b.DoPostBack(page, RowButtons(page.Html, "dgCustomField", "PO-红色")[0], "", F(row + "$CustomField", "PO-颜色二", row + "$isMultiple", "on"));
			Assert.Contains("您的操作已成功", page.Html);
			Assert.Equal("PO-颜色二|1", site.Sql("SELECT FieldName,Multiple FROM ProductCustomField WHERE ProductCustomFieldID=" + fieldID));

			// The Actions link is HTML-encoded, so &amp; is turned back into & before following
			// it; after the delete the browser lands back on the options page.
			page = b.Get("Admin/" + Link(page.Html, "Actions.aspx?Action=DeleteFieldItem&ItemID=").Replace("&amp;", "&"));
			Assert.Contains("ProductCustomField.aspx", page.Url);
			Assert.DoesNotContain("PO-红色", page.Html);
			Assert.Contains("PO-蓝色", page.Html);

			// With the red item gone, the blue row's second button deletes the field, and its
			// remaining items go with it.
			page = b.DoPostBack(page, RowButtons(page.Html, "dgCustomField", "PO-蓝色")[1], "");
			Assert.DoesNotContain("PO-蓝色", page.Html);
			Assert.Equal("0|0", site.Sql("SELECT (SELECT COUNT(*) FROM ProductCustomField WHERE ProductID='5030'),(SELECT COUNT(*) FROM CustomFieldItem WHERE FieldID=" + fieldID + ")"));
		}

		[Fact]
		public void ANewProductOptionCanTakeItemsThatExistAlready()
		{
			// An item of another product's field (FieldID 5040 for product 5041) that product 5042
			// can take over.
			site.Sql("INSERT INTO CustomFieldItem (CustomFieldItemID,ProductID,FieldID,ItemName,Price) VALUES (5040,'5041',5040,'PK-加厚',7)");
			Product(5042, "PK-商品");
			Browser b = site.Admin();
			Page page = b.Get("Admin/ProductCustomField.aspx?ProductID=5042");
			// ddlTypes 2 switches the form to a checkbox list of existing items, each labelled
			// name,price元.
			page = b.DoPostBack(page, "ddlTypes", "", F("ddlTypes", "2"));
			Match item = Regex.Match(page.Html, @"name=""(cblItems\$\d+)"" value=""([^""]*)"" />\s*<label[^>]*>PK-加厚,7元<");
			Assert.True(item.Success, "the existing item is offered");
			// Ticking the existing item together with a new field name gives product 5042 a PK-材质
			// field that holds PK-加厚 at 7.
			page = b.PostBack(page, F("ddlCustomFieldNames", "0", "txtNewFieldName", "PK-材质", item.Groups[1].Value, item.Groups[2].Value), "btnSubmit");
			Assert.Equal("PK-材质|PK-加厚|7.0", site.Sql("SELECT f.FieldName,i.ItemName,i.Price FROM ProductCustomField f JOIN CustomFieldItem i "
				+ "ON i.FieldID=f.ProductCustomFieldID WHERE f.ProductID='5042'"));
			Assert.Contains("PK-加厚,7", page.Html);
		}

		[Fact]
		public void OptionsAddedWhileAddingAProductFollowTheSavedProduct()
		{
			Category(5008, "PT-类");
			Browser b = site.Admin();
			Page form = b.Get("Admin/ProductAdd.aspx");
			// The add page manages options under product id 0 until the product exists.
			Assert.Contains("ManageCustomFields(\"0\")", form.Html);
			Page options = b.Get("Admin/ProductCustomField.aspx?ProductID=0");
			b.PostBack(options, F("ddlCustomFieldNames", "0", "ddlTypes", "1", "txtNewFieldName", "PT-尺寸", "txtNewFieldValue", "PT-大", "txtPrice", "3"), "btnSubmit");
			Page saved = b.PostBackFiles(form, F("txtName", "PT-商品", "txtMarketPrice", "30", "txtMemberPrice", "25", "lbxCategories", "5008"), "btnSave", null);
			Assert.Contains("成功添加商品", saved.Html);
			string id = site.Sql("SELECT ProductID FROM Product WHERE Name='PT-商品'");
			// Saving the product moves both the field and its item from id 0 to the new product
			// id.
			Assert.Equal(id + "|PT-尺寸|" + id + "|PT-大", site.Sql("SELECT f.ProductID,f.FieldName,i.ProductID,i.ItemName FROM ProductCustomField f "
				+ "JOIN CustomFieldItem i ON i.FieldID=f.ProductCustomFieldID WHERE f.FieldName='PT-尺寸'"));
			Assert.Contains("PT-大", b.Get("Admin/ProductCustomField.aspx?ProductID=" + id).Html);
		}

		// ---- Attribute fields (ProductField.aspx) ----

		[Fact]
		public void ProductFieldsAreAddedEditedAndDeleted()
		{
			Browser b = site.Admin();
			Page page = b.Get("Admin/ProductField.aspx");
			// newMultiple is a radio group posted as rbIsMultiple and stored as IsMultiple 1, and
			// the ticked cbAddToAdvSearch stores 1.
			page = b.PostBack(page, F("txtFieldName", "PF-材质", "txtFieldValues", "棉,麻", "cbAddToAdvSearch", "on", "newMultiple", "rbIsMultiple"), "btnSubmit");
			Assert.Contains("Action=Manage", page.Url);
			Assert.Contains("PF-材质", page.Html);
			Assert.Equal("棉,麻|1|1", site.Sql("SELECT FieldValues,AddToAdvSearch,IsMultiple FROM ProductField WHERE FieldName='PF-材质'"));

			// The first button opens the row for editing, after which the row is found by its name
			// box, value="PF-材质".
			page = b.DoPostBack(page, RowButtons(page.Html, "dgCustomField", "PF-材质")[0], "");
			string row = Row(page.Html, "dgCustomField", "value=\"PF-材质\"");
			page = b.DoPostBack(page, RowButtons(page.Html, "dgCustomField", "value=\"PF-材质\"")[0], "",
				F(row + "$fieldValues", "棉，麻，丝", row + "$multiple", "rbtNotMultiple"));
			// Full-width commas in the new values are saved as ASCII commas, so 棉，麻，丝 becomes
			// 棉,麻,丝.
			Assert.Equal("棉,麻,丝|0", site.Sql("SELECT FieldValues,IsMultiple FROM ProductField WHERE FieldName='PF-材质'"));
			Assert.Contains("棉,麻,丝", page.Html);

			// The saved row's second button deletes the field.
			page = b.DoPostBack(page, RowButtons(page.Html, "dgCustomField", "棉,麻,丝")[1], "");
			Assert.DoesNotContain("PF-材质", page.Html);
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM ProductField WHERE FieldName='PF-材质'"));
		}

		// ---- Categories (Category.aspx, CategoryAdd.aspx) ----

		[Fact]
		public void CategoriesAddedUnderAParentShowInTheTreeAndDeleteTakesTheChildren()
		{
			Browser b = site.Admin();
			Page add = b.Get("Admin/CategoryAdd.aspx");
			// ddlCategory 0 makes a top-level category.
			Assert.Contains("添加成功", b.PostBack(add, F("txtName", "PC-父类", "ddlCategory", "0", "txtProductPageSize", "12"), "btnSave").Html);
			string parent = site.Sql("SELECT CategoryID FROM Category WHERE Name='PC-父类'");
			add = b.Get("Admin/CategoryAdd.aspx");
			Assert.Contains("添加成功", b.PostBack(add, F("txtName", "PC-子类", "ddlCategory", parent, "ynInNav", "0"), "btnSave").Html);
			string child = site.Sql("SELECT CategoryID FROM Category WHERE Name='PC-子类'");
			// The child gets its ParentID, Depth 1 and InNav 0 from ynInNav, and the parent's
			// ChildIDs grow to parent,child.
			Assert.Equal(parent + "|1|0|" + parent + "," + child, site.Sql("SELECT c.ParentID,c.Depth,c.InNav,p.ChildIDs FROM Category c, Category p "
				+ "WHERE c.CategoryID=" + child + " AND p.CategoryID=" + parent));

			Page list = b.Get("Admin/Category.aspx");
			// The child is drawn under its parent, indented with a full-width space and ├.
			Assert.Contains("　├<a href=\"CategoryAdd.aspx?CategoryID=" + child + "\"", list.Html);
			Assert.True(list.Html.IndexOf("PC-父类") < list.Html.IndexOf("PC-子类"));

			// Deleting the parent with its row's first button removes the child as well.
			list = b.DoPostBack(list, RowButtons(list.Html, "dgCategoryList", "CategoryID=" + parent + "\"")[0], "");
			Assert.DoesNotContain("PC-父类", list.Html);
			Assert.DoesNotContain("PC-子类", list.Html);
			Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM Category WHERE CategoryID IN (" + parent + "," + child + ")"));
		}

		[Fact]
		public void CategoryEditRefusesTheCategoryItselfOrItsChildAsParent()
		{
			Category(5211, "PCE-父", 0, "5211,5212");
			Category(5212, "PCE-子", 5211);
			Category(5213, "PCE-别");
			Browser b = site.Admin();
			Page edit = b.Get("Admin/CategoryAdd.aspx?CategoryID=5211");
			Assert.Contains("value=\"PCE-父\"", edit.Html);
			// Both the child 5212 and 5211 itself are refused as the parent, and the name and
			// ParentID stay unchanged.
			foreach (string parent in new[] { "5212", "5211" })
			{
				Page refused = b.PostBack(edit, F("ddlCategory", parent, "txtName", "PCE-改"), "btnSave");
				Assert.Contains("不能选择类别自身以及其子类别作为父级类别", refused.Html);
			}
			Assert.Equal("PCE-父|0", site.Sql("SELECT Name,ParentID FROM Category WHERE CategoryID=5211"));
			Assert.Contains("修改成功", b.PostBack(edit, F("ddlCategory", "5213", "txtName", "PCE-改"), "btnSave").Html);
			// Moving 5211 under 5213 gives it Depth 1, and its child's ParentPath becomes
			// 0,5213,5211.
			Assert.Equal("PCE-改|5213|1|0,5213,5211", site.Sql("SELECT c.Name,c.ParentID,c.Depth,s.ParentPath FROM Category c, Category s WHERE c.CategoryID=5211 AND s.CategoryID=5212"));
		}

		[Fact]
		public void CategoryTogglesAndSortGoThroughTheActionsLinksOfTheList()
		{
			Category(5221, "PCT-父", 0, "5221,5222,5223");
			Category(5222, "PCT-一", 5221);
			Category(5223, "PCT-二", 5221);
			Browser b = site.Admin();
			Page list = b.Get("Admin/Category.aspx");
			// Each Actions link redirects back to the category list.
			foreach (string action in new[] { "ChangeInNav", "ChangeInBar", "ChangeCatActive" })
			{
				list = b.Get("Admin/" + Link(list.Html, "Actions.aspx?Action=" + action + "&CatID=5222&"));
				Assert.EndsWith("/Admin/Category.aspx", list.Url);
			}
			// After one click each, InNav, InBar and IsActive read 0, 1 and 0.
			Assert.Equal("0|1|0", site.Sql("SELECT InNav,InBar,IsActive FROM Category WHERE CategoryID=5222"));
			// A second ChangeInNav sets InNav back to 1, so the links flip the flag.
			b.Get("Admin/" + Link(list.Html, "Actions.aspx?Action=ChangeInNav&CatID=5222&"));
			Assert.Equal("1", site.Sql("SELECT InNav FROM Category WHERE CategoryID=5222"));

			Assert.True(list.Html.IndexOf("PCT-一") < list.Html.IndexOf("PCT-二"));
			// Type=U moves 5223 up by swapping the Sort values of the two siblings, so 5222 now
			// has 5223 and 5223 has 5222.
			list = b.Get("Admin/" + Link(list.Html, "Actions.aspx?Action=ChangeCatSort&CatID=5223&Type=U"));
			Assert.True(list.Html.IndexOf("PCT-二") < list.Html.IndexOf("PCT-一"));
			Assert.Equal("5223|5222", site.Sql("SELECT (SELECT Sort FROM Category WHERE CategoryID=5222),(SELECT Sort FROM Category WHERE CategoryID=5223)"));
		}
	}
}
