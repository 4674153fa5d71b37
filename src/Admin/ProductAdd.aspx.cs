/*
 * Lets an administrator create a product or, when a ProductID query value is present, edit the
 * existing one. Page_Load loads the system configuration and, for edits, the product record. On
 * the first request it also fills the form, category list, custom-field rows, related images and
 * related products. btnSave_Click checks the inputs and stores uploaded images under the
 * configured Upload folder. It then builds the category, custom-field and related-product strings,
 * calls AddProduct or UpdateProduct, and clears cache entries. The product and config fields are
 * reloaded in every Page_Load and read by the binding and save handlers, which ASP.NET runs after
 * Load on postback.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Configuration;


namespace quatetra.Admin 
{

	/// <summary>
	/// Code-behind for the product add/edit form. Edit mode is chosen in every method by checking
	/// whether the ProductID query value exists.
	/// </summary>
	public class ProductAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtName;

		/// <summary>
		/// Thumbnail width in pixels. It is checked and used only when cbxFromBigPic is ticked.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtPicWidth;
		protected System.Web.UI.WebControls.Button btnSave;

		/// <summary>
		/// Thumbnail upload. File2 is the big image. btnSave_Click skips Request.Files entries 0
		/// and 1 on the assumption that they are these two inputs.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.WebControls.CheckBox cbxNeedAlert;
		/// <summary>
		/// Stock alert threshold. It is saved as -1 when cbxNeedAlert is unticked, and Page_Load
		/// reverses that mapping.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtMininum;
		protected System.Web.UI.WebControls.TextBox txtStorage;
		protected System.Web.UI.WebControls.TextBox txtProductNo;
		protected System.Web.UI.WebControls.TextBox txtShortDesc;

		protected System.Web.UI.WebControls.TextBox txtUnit;

		protected System.Web.UI.WebControls.TextBox txtBrand;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtMarketPrice;
		protected System.Web.UI.WebControls.TextBox txtMemberPrice;
		protected System.Web.UI.WebControls.TextBox txtScore;
		protected System.Web.UI.WebControls.CheckBox cbxForSale;
		protected System.Web.UI.WebControls.CheckBox cbxCommend;
		protected System.Web.UI.WebControls.CheckBox cbxSpecialOffer;
		protected System.Web.UI.WebControls.CheckBox cbxHot;
		protected System.Web.UI.WebControls.CheckBox cbxIsCard;
		protected System.Web.UI.WebControls.CheckBox cbxCanReview;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.CheckBox cbxDiscount;
		/// <summary>
		/// When ticked, the thumbnail is generated from the big image at txtPicWidth width instead
		/// of taken from File1.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cbxFromBigPic;

		protected FreeTextBoxControls.FreeTextBox ftbContent;
		/// <summary>
		/// Multi-select category list. Its selected items decide which custom-field rows
		/// BindFieldValues shows and which category IDs are saved.
		/// </summary>
		protected System.Web.UI.WebControls.ListBox lbxCategories;
		protected System.Web.UI.WebControls.Repeater rptCustomField;

		protected System.Web.UI.WebControls.TextBox Textbox6;
		protected System.Web.UI.WebControls.Label lblCustomField;
		protected System.Web.UI.WebControls.Label lblTitleInfo;
		protected System.Web.UI.WebControls.Button Button1;

		protected System.Web.UI.WebControls.TextBox txtAboutKey;
		protected System.Web.UI.WebControls.Button btnAbout;
		/// <summary>
		/// Search results from btnAbout. Rows with chkItem ticked become related products on save,
		/// as do ticked rows of dgAbout.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid dgProductList;
		protected System.Web.UI.WebControls.DataGrid dgAbout;
		/// <summary>
		/// One item per custom field. DataKeys are parsed as field IDs, and each item holds a
		/// ddlFieldValues drop-down and a txtFieldValue text box.
		/// </summary>
		protected System.Web.UI.WebControls.DataList dlProductFields;
		protected System.Web.UI.WebControls.DataGrid dgRelatedImgs;
	
		/// <summary>
		/// Minimum purchase quantity. It is parsed on save and passed last to AddProduct and
		/// UpdateProduct.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtMin;

		/// <summary>
		/// Stays an empty ProductDetails for a new product. Page_Load replaces it with the stored
		/// record whenever ProductID is present, including on postbacks.
		/// </summary>
		private ProductDetails product = new ProductDetails();
		/// <summary>
		/// Reloaded in every Page_Load. Its Path is joined into every upload folder this page reads
		/// or writes.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{	
			ConfigDB cd = new ConfigDB();
			config = cd.GetSystemConfig();

			// The rich-text editor's image gallery is the VirtualDir app setting, then
			// config.Path, then upload/uploadfiles.
			ftbContent.ImageGalleryPath =  ConfigurationSettings.AppSettings["VirtualDir"] + config.Path+ "upload/uploadfiles";

			lblCustomField.Text = "<a href='#' onclick='ManageCustomFields(\"0\");'>附件管理</a>";
			if (Request.QueryString["ProductID"] != null)
			{
				lblCustomField.Text = "<a href='#' onclick='ManageCustomFields(\"" + Request.QueryString["ProductID"] + "\");'>附件管理</a>"; 
				ProductDB pd = new ProductDB();
				// A ProductID that is not an integer makes int.Parse throw here, before any
				// control is filled.
				product = pd.GetProductDetails(int.Parse(Request.QueryString["ProductID"].Trim()));
			}
			// Binds the fields of one category given in the query. The first-request block below
			// then calls BindFieldValues(), which rebinds the same DataList from the list
			// selection.
			if (Request.QueryString["product_category_id"] != null && !Page.IsPostBack)
				BindFieldValues(int.Parse(Request.QueryString["product_category_id"]));
			if (!Page.IsPostBack)
			{
				if (Request.QueryString["ProductID"] != null)
				{
					lblTitleInfo.Text = "商品修改";
					txtName.Text = product.Name;
					txtProductNo.Text = product.ProductNo;
					txtBrand.Text = product.Brand;
					txtShortDesc.Text = product.ShortDesc;
					txtUnit.Text = product.Unit;
					txtWeight.Text = product.Weight.ToString();
					txtMarketPrice.Text = product.MarketPrice.ToString();
					txtMemberPrice.Text = product.MemberPrice.ToString();
					txtScore.Text = product.Score.ToString();
					// MiniNum of -1 encodes "no stock alert". For example, -1 gives an unticked
					// box and "0" in the text box, while 5 gives a ticked box and "5".
					cbxNeedAlert.Checked = product.MiniNum != -1;
					txtStorage.Text = product.Storage.ToString();
					txtMininum.Text = product.MiniNum == -1 ? "0" : product.MiniNum.ToString();
					cbxIsCard.Checked = product.IsVirtual;
					cbxForSale.Checked = product.IsForSale;
					cbxCommend.Checked = product.IsCommend;
					cbxSpecialOffer.Checked = product.IsSpecialOffer;
					cbxHot.Checked = product.IsHot;
					cbxCanReview.Checked = product.CanReview;
					ftbContent.Text = product.Description;
					cbxDiscount.Checked = product.IsDiscount;
					txtMin.Text = product.Min.ToString();
					// RelatedImgs is a comma-separated list of file names under
					// Upload/relatedImgs.
					BindRelatedImgs(product.RelatedImgs);
					ProductDB pd = new ProductDB();
					// Any failure while loading related products is swallowed, leaving dgAbout
					// partly bound or unbound.
					try
					{
						dgAbout.DataSource = pd.GetRelatedProducts(product.RelatedProductIDs);
						dgAbout.DataBind();
						// Every current related product is pre-ticked. Save keeps only ticked
						// rows, so unticking a row removes that link.
						for(int i = 0;i < dgAbout.Items.Count; i++)
						{
							CheckBox cb = (CheckBox)dgAbout.Items[i].FindControl("chkItem1");
							cb.Checked = true;
						}
					}
					catch 
					{}
				}
				else 
				{
					// For a new product, clears temporary custom-field data stored under the value
					// GetShoppingCartId returns.
					ProductDB pd = new ProductDB();
					ShoppingCartDB customer = new ShoppingCartDB();
					pd.ClearTempCustomField(customer.GetShoppingCartId());
				}

				// BindParentCategory must run first, because BindFieldValues reads the selected
				// items that it sets.
				BindParentCategory();
				BindFieldValues();
				cbxFromBigPic.Attributes.Add("onClick","SetThumbnail()");
				cbxNeedAlert.Attributes.Add("onClick","CheckAlert()");
			}
		}

		/// <summary>
		/// Builds the union of custom fields over all selected categories. Each category's
		/// CustomField holds field IDs separated by '|'. For example, categories with "3|5" and
		/// "5|7" yield rows for fields 3, 5 and 7.
		/// </summary>
		private void BindFieldValues()
		{
			CategoryDB customer = new CategoryDB();
			DataTable dt = new DataTable();
			ProductFieldDB cl = new ProductFieldDB();

			dt.Columns.Add(new DataColumn("FieldID", typeof(int)));
			dt.Columns.Add(new DataColumn("FieldName", typeof(string)));
			dt.Columns.Add(new DataColumn("FieldValues", typeof(string)));
	
			foreach (ListItem li in lbxCategories.Items)
			{
				if (li.Selected)
				{
					// A piece that is not a number, such as the single "" that an empty
					// CustomField splits into, makes int.Parse throw. That skips the rest of that
					// category and moves on to the next selected one.
					try
					{
						string[] AllField = customer.GetCategoryDetails(int.Parse(li.Value)).CustomField.Split('|');
						foreach (string s1 in AllField)
						{
							bool match = false;
							foreach(DataRow dr1 in dt.Rows)
								if (dr1["FieldID"].ToString() == s1) match = true;
					
							// Duplicates are found by comparing the ID as text against rows
							// already added. IDs for which IsProductFieldExist is false are left
							// out.
							if (! match && cl.IsProductFieldExist(int.Parse(s1)))
							{
								ProductFieldDetails cld = cl.GetProductFieldDetails(int.Parse(s1));
								DataRow dr = dt.NewRow();
								dr[0] = cld.ProductFieldID;
								dr[1] = cld.FieldName;
								dr[2] = cld.FieldValues;
								dt.Rows.Add(dr);
							}
						}
					}
					catch
					{}
				}
			}

			dlProductFields.DataSource = dt.DefaultView;
			dlProductFields.DataBind();

			// For each row, the drop-down's onchange passes the row index to SelectFieldValue. The
			// drop-down lists the option "0" ("use other value") first, then the field's
			// comma-separated values.
			for(int i = 0; i < dlProductFields.Items.Count; i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue(" + i.ToString() + ")");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");

				string CurValue = ""; 
				if (Request.QueryString["ProductID"] != null)
				{
					// For edits, the stored value goes into the text box and also selects the
					// matching option. For example, with values "Red,Blue", a stored "Blue"
					// selects Blue. A stored "Green" matches nothing, so the first option "0"
					// stays selected and save reads the text box.
					CurValue = GetFieldValue(product.CustomFieldValues, fieldID);
					txtFieldValue.Text = CurValue;
				}

				ListItem li1 = new ListItem("使用其它值==>","0");
				ddlFieldValues.Items.Add(li1);
	
				string[] aryFieldValues = cl.GetProductFieldValues(fieldID).Split(',');
				foreach(string s1 in aryFieldValues)
				{
					ListItem li = new ListItem(s1);
					ddlFieldValues.Items.Add(li);
					if (CurValue == s1) li.Selected = true;
				}
			}
		}

		/// <summary>
		/// Linear search of the product's field-value table by FieldID. Returns "" when there is no
		/// match or when anything throws, such as a null table or a missing column.
		/// </summary>
		private string GetFieldValue(DataTable dtFieldValues, int fieldID)
		{
			try
			{					
				foreach(DataRow dr in dtFieldValues.Rows)
					if (dr["FieldID"].ToString() == fieldID.ToString())
						return dr["FieldValue"].ToString();

				return "";
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Fills the category list in the order GetSortCategories returns. Each name gets one
		/// full-width space per Depth level and a "├" marker, so a Depth 2 category shows two
		/// spaces first.
		/// </summary>
		private void BindParentCategory()
		{
			lbxCategories.Items.Clear();
			CategoryDB customer = new CategoryDB();
			DataTable dt = customer.GetSortCategories(true, false, false, false);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string pad = "";
				for (int j = 0; j < (int)dt.Rows[i]["Depth"]; j++)
					pad += "　"; 
				ListItem li = new ListItem(pad + "├" + dt.Rows[i]["Name"].ToString(),dt.Rows[i]["CategoryID"].ToString());
				lbxCategories.Items.Add(li);

				// In edit mode this runs one IsCatProductExist query per category to pre-select
				// the product's current categories.
				if (Request.QueryString["ProductID"] != null)
				{
					CatProductDB cp = new CatProductDB();
					if (cp.IsCatProductExist(int.Parse(dt.Rows[i]["CategoryID"].ToString()), product.ProductID))
						li.Selected = true;
				}
			}
			dt.Clear();
		}

		/// <summary>
		/// Turns a comma-separated name list into rows of the img column, trimming names and
		/// dropping blank ones. For example, "a.jpg, ,b.png" yields a.jpg and b.png.
		/// </summary>
		public void BindRelatedImgs(string relatedImgs)
		{
			try
			{
				string SourceString = relatedImgs;
				string[] strS;
				strS = SourceString.Split(',') ;
				DataTable dt = new DataTable();
				dt.Columns.Add(new DataColumn("img", typeof(string)));
				for (int i = 0; i < strS.Length; i++)
				{
					if (strS[i].Trim() != "")
					{
						DataRow dr = dt.NewRow();
						dr[0] = strS[i].Trim();
						dt.Rows.Add(dr);
					}
				}
				// Split always returns at least one element, so the grid is bound on every call
				// that reaches here, with an empty table when the string is empty. A null string
				// throws in Split, the exception is caught, and the grid keeps its previous
				// binding.
				if (strS.Length > 0)
				{
					dgRelatedImgs.DataSource = dt;
					dgRelatedImgs.DataBind();
				}
			}
			catch {}
		}
		/// <summary>
		/// Same binding as BindFieldValues() but for a single category ID. A bad field ID ends the
		/// loop, and the rows found so far are still bound.
		/// </summary>
		private void BindFieldValues(int categoryID)
		{
			CategoryDB customer = new CategoryDB();
			DataTable dt = new DataTable();
			ProductFieldDB cl = new ProductFieldDB();

			dt.Columns.Add(new DataColumn("FieldID", typeof(int)));
			dt.Columns.Add(new DataColumn("FieldName", typeof(string)));
			dt.Columns.Add(new DataColumn("FieldValues", typeof(string)));
	
			try
			{
				string[] AllField = customer.GetCategoryDetails(categoryID).CustomField.Split('|');
				foreach (string s1 in AllField)
				{
					bool match = false;
					foreach(DataRow dr1 in dt.Rows)
						if (dr1["FieldID"].ToString() == s1) match = true;
						
					if (! match && cl.IsProductFieldExist(int.Parse(s1)))
					{
						ProductFieldDetails cld = cl.GetProductFieldDetails(int.Parse(s1));
						DataRow dr = dt.NewRow();
						dr[0] = cld.ProductFieldID;
						dr[1] = cld.FieldName;
						dr[2] = cld.FieldValues;
						dt.Rows.Add(dr);
					}
				}
			}
			catch
			{}

			dlProductFields.DataSource = dt.DefaultView;
			dlProductFields.DataBind();

			for(int i = 0; i < dlProductFields.Items.Count; i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				ddlFieldValues.Attributes.Add("onchange","SelectFieldValue(" + i.ToString() + ")");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");

				string CurValue = ""; 
				if (Request.QueryString["ProductID"] != null)
				{
					CurValue = GetFieldValue(product.CustomFieldValues, fieldID);
					txtFieldValue.Text = CurValue;
				}

				ListItem li1 = new ListItem("使用其它值==>","0");
				ddlFieldValues.Items.Add(li1);
	
				string[] aryFieldValues = cl.GetProductFieldValues(fieldID).Split(',');
				foreach(string s1 in aryFieldValues)
				{
					ListItem li = new ListItem(s1);
					ddlFieldValues.Items.Add(li);
					if (CurValue == s1) li.Selected = true;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Event handlers must be attached before base.OnInit so that they are in place for Load
		/// and the postback events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbxCategories.SelectedIndexChanged += new System.EventHandler(this.lbxCategories_SelectedIndexChanged);
			this.dgRelatedImgs.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgRelatedImgs_DeleteCommand);
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The required fields are checked in this order, and only the first empty one is
			// reported.
			if (txtName.Text == "") 
				Response.Write (quatetra.WebUtils.ShowMsg("商品名称必须填写"));
			else if (txtUnit.Text == "") 
				Response.Write (quatetra.WebUtils.ShowMsg("商品单位必须填写"));
			else if (txtMarketPrice.Text == "") 
				Response.Write (quatetra.WebUtils.ShowMsg("市场价格必须填写"));
			else if (txtMemberPrice.Text == "") 
				Response.Write (quatetra.WebUtils.ShowMsg("会员价格必须填写"));
			else 
			{
				// Both prices are parsed only to check their format. The saved values are parsed
				// again as decimal in the AddProduct/UpdateProduct call.
				float marketPrice;
				try
				{
					marketPrice = float.Parse(txtMarketPrice.Text.Trim());
					marketPrice = float.Parse(txtMemberPrice.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("价格填写不正确"));
					return;
				}

				decimal productWeight;
				try
				{
					// Weight is required in practice: a blank box fails decimal.Parse and stops
					// the save.
					productWeight = decimal.Parse(txtWeight.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("单位重量填写不正确"));
					return;
				}

				int score = 0;
				try
				{
					score = int.Parse(txtScore.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("积分填写不正确"));
					return;
				}

				int storage = 0;
				try
				{
					storage = int.Parse(txtStorage.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("库存数量填写不正确"));
					return;
				}

				int minimum = 0;
				try
				{
					minimum = int.Parse(txtMininum.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("库存警告数量填写不正确"));
					return;
				}

				int min = 0;
				try
				{
					min = int.Parse(txtMin.Text.Trim());
				}
				catch
				{
					Response.Write (quatetra.WebUtils.ShowMsg("最低购买量填写不正确"));
					return;
				}

				// Encodes every field as "|id|value", replacing '|' inside a value with '.' so the
				// separator stays unambiguous. For example, field 3 "A|B" and field 7 "Red" give
				// "|3|A.B|7|Red". The option "0" means the text box value is used.
				string customProperties = "";
				for(int i = 0; i < dlProductFields.Items.Count; i++)
				{
					int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
					DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
					TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
					string fieldValue = (ddlFieldValues.SelectedValue == "0") ?  txtFieldValue.Text : ddlFieldValues.SelectedValue;
					customProperties += "|" + fieldID.ToString() + "|" + fieldValue.Replace("|",".");
				}

				// Collects selected category IDs with a trailing comma and then removes it, giving
				// for example "2,5". The length - 1 removal is safe only because the empty case
				// returns first.
				string cateString = "";
				bool Selected = false;
				foreach (ListItem li in lbxCategories.Items)
				{
					if (li.Selected) 
					{	
						cateString += li.Value + ",";
						Selected = true;
					}
				}
				if (!Selected)
				{
					Response.Write(quatetra.WebUtils.ShowMsg("请至少选择一个分类"));
					return;
				}
				cateString = cateString.Remove(cateString.Length - 1, 1);    

				// The pattern accepts only digit strings that begin with 1-9, such as 120, and
				// rejects 0, 012 and blanks.
				if (cbxFromBigPic.Checked && ! SimplexRegex.IsMatch(txtPicWidth.Text.Trim(),@"^[1-9]*[1-9][0-9]*$"))
				{
					Response.Write(quatetra.WebUtils.ShowMsg("缩略图宽度不正确"));
					return;
				}

				HttpPostedFile file1 = File1.PostedFile;
				HttpPostedFile file2 = File2.PostedFile;
				// Only the extension is checked, and only for uploads that have content.
				if ((file2.ContentLength > 0 && !IsImageFile(file2.FileName)) || (file1.ContentLength > 0 && !IsImageFile(file1.FileName)))
				{
					Response.Write(quatetra.WebUtils.ShowMsg("图片格式不正确"));
					return;
				}
				// "hh" is the 12-hour clock field. The big and small images share this prefix and
				// differ by the _b and _s suffixes plus each upload's own extension.
				string prefixName = "product_" + DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss");
				string fileName2 = "nopic.gif";
				string fileName1 = "nopic.gif";
              
				// New product: a thumbnail upload is used only when a big image is also uploaded.
				// Otherwise both names stay nopic.gif.
				if (Request.QueryString["ProductID"] == null)
				{
					if (file2.ContentLength > 0)
					{
						fileName2 = prefixName + "_b" + Path.GetExtension(file2.FileName);
						File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + fileName2);

						if (cbxFromBigPic.Checked)
						{
							int width = int.Parse( txtPicWidth.Text.Trim());
							fileName1 = prefixName + "_s" + Path.GetExtension(file2.FileName);
							// Reads the big image saved just above, so its SaveAs must come first.
							GetThumbnailImage(width,Server.MapPath("../" + config.Path + "Upload/") + fileName2,Server.MapPath("../" + config.Path + "Upload/") + fileName1);
						}
						else if (file1.ContentLength > 0)
						{
							fileName1 = prefixName + "_s" + Path.GetExtension(file1.FileName);
							File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + fileName1);
						}
					}
				}
				else
				{
					if (file2.ContentLength > 0)
					{
						if (product.ProductImg != "nopic.gif")
							File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ProductImg));

						fileName2 = prefixName + "_b" + Path.GetExtension(file2.FileName);
						File2.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + fileName2);

						if (cbxFromBigPic.Checked)
						{
							if (product.ThumbnailImg != "nopic.gif")
							{
								try
								{
									File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
								}
								catch {}
							}
							int width = int.Parse( txtPicWidth.Text.Trim());
							fileName1 = prefixName + "_s" + Path.GetExtension(file2.FileName);
							GetThumbnailImage(width,Server.MapPath("../" + config.Path + "Upload/") + fileName2,Server.MapPath("../" + config.Path + "Upload/") + fileName1);
						}
						else if (file1.ContentLength > 0)
						{
							if (product.ThumbnailImg != "nopic.gif")
							{
								try
								{
									File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
								}
								catch {}
							}
							fileName1 = prefixName + "_s" + Path.GetExtension(file1.FileName);
							File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + fileName1);
						}
						else
							fileName1 = product.ThumbnailImg;
					}
					else
					{
						if (file1.ContentLength > 0)
						{
							if (product.ThumbnailImg != "nopic.gif")
							{
								try
								{
									File.Delete(Server.MapPath("../" + config.Path + "Upload/" + product.ThumbnailImg));
								}
								catch {}
							}
							fileName1 = prefixName + "_s" + Path.GetExtension(file1.FileName);
							File1.PostedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/") + fileName1);
						}
						else
							fileName1 = product.ThumbnailImg;
						fileName2 = product.ProductImg;
					}
				}

				ConfigDB configDB = new ConfigDB();
				ProductDB cd = new ProductDB();
						
				// Related product IDs are gathered from the ticked rows of both the search grid
				// and the current-related grid.
				string relatedProductIDs = "";
				for(int i = 0; i < dgProductList.Items.Count; i ++)
				{	
					CheckBox chkRemove = (CheckBox)dgProductList.Items[i].FindControl("chkItem");
					if (chkRemove.Checked) relatedProductIDs += dgProductList.DataKeys[i].ToString()+ ",";
				}
				for(int i = 0; i < dgAbout.Items.Count; i++)
				{
					CheckBox chkRemove = (CheckBox)dgAbout.Items[i].FindControl("chkItem1");
					if (chkRemove.Checked) relatedProductIDs += dgAbout.DataKeys[i].ToString() + ",";
				}
				// Remove(0, Length - 1) leaves only the last character. For example, "4,9," leaves
				// ",", so the trailing comma is cut, giving "4,9".
				if (relatedProductIDs != "" && relatedProductIDs.Remove(0,relatedProductIDs.Length-1) == ",") 
					relatedProductIDs = relatedProductIDs.Remove(relatedProductIDs.Length-1,1);

				string tm ="";
				HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;
				int FilesCount = uploadFiles.Count;
				// Starts at index 2 because File1 and File2 are handled above. This relies on them
				// being the first two file inputs in the posted form.
				for (int i = 2; i < uploadFiles.Count; i++)
				{
					HttpPostedFile postedFile = uploadFiles[i] ;
					if(uploadFiles[i].ContentLength > 0 && IsImageFile(postedFile.FileName))
					{
						// The number in the name is i - 1, so the first extra upload gets _1.
						// Non-image uploads are skipped without a message.
						string image = "relatedImgs_"+DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") + "_" + (i-1) + Path.GetExtension(postedFile.FileName);
						tm += image + ",";
						postedFile.SaveAs(Server.MapPath("../" + config.Path + "Upload/relatedImgs/") + image);
					}
				}
				if (tm.Length > 0) tm = tm.Remove(tm.Length - 1,1);
				if (Request.QueryString["ProductID"] == null)
				{
					// Only new products are limited. When not licensed, adding stops once the
					// stored product count reaches ProductNum. For example, with a limit of 50 and
					// 50 products, the add is refused.
					LicxDetails licxDetails = configDB.ValidateLicense(Request.Url.ToString());
					if(!licxDetails.Licensed)
					{
						int prodnum = cd.GetProductNum();
						if(prodnum >= licxDetails.ProductNum)
						{
						Response.Write(quatetra.WebUtils.ShowMsg("您使用的是免费版本，最多只能添加" + licxDetails.ProductNum.ToString() 
							+ "个产品！如需添加更多的产品,请与我们联系！"));
							return;
						}
					}

					int currentProductID = cd.AddProduct(txtName.Text.Trim(),cateString,
						txtProductNo.Text.Trim(),txtBrand.Text.Trim(),customProperties,
						txtShortDesc.Text.Trim(),txtUnit.Text.Trim(),
						decimal.Parse(txtWeight.Text.Trim()),decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),
						int.Parse(txtScore.Text.Trim()),fileName1,fileName2,ftbContent.Text.Trim(),
						int.Parse(txtStorage.Text.Trim()),(cbxNeedAlert.Checked ? int.Parse(txtMininum.Text.Trim()) : -1),
						cbxForSale.Checked,cbxCommend.Checked,
						cbxHot.Checked,cbxSpecialOffer.Checked,
						DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,
						relatedProductIDs,tm,
						int.Parse(txtMin.Text.Trim()));
					// Called with the ID AddProduct returns, so it must follow AddProduct.
					cd.AddProductFields(currentProductID);

					Response.Write("<div align=center>成功添加商品</div>");
				}
				else
				{
					// New related images are appended to the stored list. For example, "a.jpg"
					// plus new "b.jpg" gives "a.jpg,b.jpg". With an empty stored list, only the
					// new names are kept.
					string AllRelatedImgs = tm;
					if (product.RelatedImgs.Length > 0)
						AllRelatedImgs = product.RelatedImgs + (tm.Length > 0 ? "," + tm : "");
					cd.UpdateProduct(int.Parse(Request.QueryString["ProductID"].Trim()), cateString,txtName.Text.Trim(),
						txtProductNo.Text.Trim(),txtBrand.Text.Trim(),customProperties,
						txtShortDesc.Text.Trim(),
						txtUnit.Text.Trim(),decimal.Parse(txtWeight.Text.Trim()),
						decimal.Parse(txtMarketPrice.Text.Trim()),decimal.Parse(txtMemberPrice.Text.Trim()),int.Parse(txtScore.Text.Trim()),
						fileName1,fileName2,ftbContent.Text.Trim(),
						int.Parse(txtStorage.Text.Trim()),(cbxNeedAlert.Checked ? int.Parse(txtMininum.Text.Trim()) : -1),
						cbxForSale.Checked,cbxCommend.Checked,
						cbxHot.Checked,cbxSpecialOffer.Checked,
						DateTime.Now,1,cbxIsCard.Checked,cbxCanReview.Checked,cbxDiscount.Checked,
						relatedProductIDs,AllRelatedImgs,
						int.Parse(txtMin.Text.Trim()));
					Response.Write("<div align=center><font color=red>成功修改商品</font></div>");
					BindRelatedImgs(AllRelatedImgs);
				}
				
				// Runs after both add and update so that cached pages are dropped.
				RemoveAllCaches();
		
			}
		}

		/// <summary>
		/// Removes every cache entry that IncludeInList accepts, with each removal in its own try
		/// so that one failure does not stop the loop. It then writes the current time to
		/// allpages.txt in the CachePath folder under the application base directory.
		/// </summary>
		private void RemoveAllCaches()
		{							
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
		
			while (CacheEnum.MoveNext())
			{
				try
				{                    
					if(IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
				catch
				{
				}
			}

			try
			{
				string fileNameBase = AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["CachePath"];
				string fileName = fileNameBase + "allpages.txt";
				FileStream fs = new FileStream(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
				BinaryWriter w = new BinaryWriter(fs);
				// BinaryWriter.Write(string) writes a length prefix followed by the text.
				w.Write(DateTime.Now.ToString());
				w.Close();
				fs.Close();
            }
			catch
			{}
		}

		/// <summary>
		/// Compares the first 7 or 6 characters without regard to case. For example, "system.x" and
		/// "ISAPIWorker" return false, while "ProductList" returns true.
		/// </summary>
		private bool IncludeInList(string text)
		{
			if(String.Compare(text, 0, "ISAPIWo", 0, 7, true) == 0)
			{
				return false;
			}
			else if(String.Compare(text, 0, "System", 0, 6, true) == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Draws a watermark onto an image and saves the result as JPEG. A watermark wider or
		/// taller than the image produces an alert script and no output file, and any exception is
		/// swallowed.
		/// </summary>
		private void AddWaterMark(string originalFilename, string watermarkPic, string newfilename, string position) 
		{
			try 
			{
				// Load the images from disks.
				System.Drawing.Image image = System.Drawing.Image.FromFile(originalFilename);
				System.Drawing.Image watermark = System.Drawing.Image.FromFile(watermarkPic);

				if (watermark.Width > image.Width | watermark.Height > image.Height)
				{
					Response.Write("<script language=javascript>alert('水印图片宽度或高度大于产品图片！');</script>");
					image.Dispose();
					watermark.Dispose();
					return;
				}

				// x and y are the bottom-right offsets. For an 800x600 image and a 100x50 mark, x
				// = 700 and y = 550. CT halves both to 350 and 275, and any unknown position code
				// falls back to bottom-right.
				int x = image.Width - watermark.Width;
				int y = image.Height - watermark.Height;

				int x1,y1;
				switch (position)
				{
					case "LT":
						x1 =0;
						y1 =0;
						break;
					case "LB":
						x1 =0;
						y1 =y;
						break;
					case "RT":
						x1 =x;
						y1 =0;
						break;
					case "RB":
						x1 =x;
						y1 =y;
						break;
					case "CT":
						x1 =x / 2;
						y1 =y / 2;
						break;
					default:
						x1 =x;
						y1 =y;
						break;
				}
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
				g.InterpolationMode = InterpolationMode.High;
				g.SmoothingMode = SmoothingMode.HighQuality;
				// Draw the image to the output stream.
				g.DrawImage(watermark, new System.Drawing.Rectangle(x1, y1, watermark.Width, watermark.Height),
					new System.Drawing.Rectangle(0, 0, watermark.Width, watermark.Height), GraphicsUnit.Pixel);
				g.Save();
				// Save the image to disks.
				image.Save(newfilename, System.Drawing.Imaging.ImageFormat.Jpeg);

				//Dispose all the objects.
				image.Dispose();
				watermark.Dispose();
				g.Dispose();
			}
			catch {}
		}
		/// <summary>
		/// Checks the lower-cased extension, so "Photo.JPG" passes. A name with no extension yields
		/// "" and fails.
		/// </summary>
		private bool IsImageFile(string fileName)
		{
			string ext = Path.GetExtension(fileName).ToLower();
			return ext == ".jpg" || ext == ".jpeg" || ext == ".gif" || ext == ".png" || ext == ".bmp";
		}

		// Saves a resized copy of an image
		private void GetThumbnailImage(int width, string originalFilename, string strGoodFile)
		{
			// The height scales by integer arithmetic, multiplying before dividing. For example, a
			// 1600x1200 image at width 220 gives 1200 * 220 / 1600 = 165.
			System.Drawing.Image Mypic = System.Drawing.Image.FromFile(originalFilename);	
			int varHeight =Mypic.Height ;
			int varWidth =Mypic.Width ;
			int reHeight = 0;
			int reWidth = 0;		
			// Figure out the ratio
			
			reHeight = varHeight * width/varWidth;
			reWidth = width;

			//Size
			Size sz = new Size(reWidth,reHeight);

			// Create a new bitmap with new ratio
			System.Drawing.Image newImage = new System.Drawing.Bitmap(sz.Width, sz.Height);
			// Create a new graphics object from the new bitmap
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImage);
			g.InterpolationMode = InterpolationMode.High;
			// The canvas is cleared to white first, so transparent areas of the source come out
			// white. The file is written as JPEG whatever extension strGoodFile carries.
			g.SmoothingMode = SmoothingMode.HighQuality;
			//Clear
			g.Clear(Color.White);
			// Draw the passed in image onto the bitmap
			g.DrawImage(Mypic, new System.Drawing.Rectangle(0,0,newImage.Width, newImage.Height), new System.Drawing.Rectangle(0, 0, Mypic.Width,Mypic.Height), GraphicsUnit.Pixel);
			//Save
			newImage.Save(strGoodFile, System.Drawing.Imaging.ImageFormat.Jpeg);	
			//clean
			g.Dispose();
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Returns to the product list without saving.
			Response.Redirect("Product.aspx");
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{		
			GetThumbnailImage(220,
				@"D:\Inetpub\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\product_2005-07-12-12-03-52_b.jpg",
				@"D:\Inetpub\wwwroot\MeltaRo1x\MeltaRo_WebUI\Upload\product_2005-07-12-12-03-52_bb.jpg");
		}

		#region 附件管理
		/// <summary>
		/// Searches by keyword with categoryID left at 0 and lists the first result table. Rows
		/// ticked there are stored as related products when the form is saved.
		/// </summary>
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			string keywords = txtAboutKey.Text.Trim();
			int categoryID = 0;
			ProductDB cd = new ProductDB();
			DataTable dt = cd.SearchProducts(keywords, categoryID).Tables[0];
			dgProductList.DataSource = dt;
			dgProductList.DataBind();
		}

		/// <summary>
		/// Finds the header row among the grid's rendered rows and registers a checkStatus script,
		/// once per page. The script sets every row's chkItem to the state of the header's chkAll,
		/// and it stops at the first header found.
		/// </summary>
		private void dgProductList_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach (DataGridItem di in dgProductList.Controls[0].Controls)
				{
					if(di.ItemType == ListItemType.Header)
					{
						CheckBox cb = (CheckBox)di.FindControl("chkAll");
						StringBuilder sb = new StringBuilder("<script language='javascript'> \n");
						sb.Append("    function checkStatus() { \n");
						sb.Append("        var bAll = true; \n");
						sb.Append("        bAll = document.all('" + cb.ClientID + "').checked; \n");
						for (int i=0; i < dgProductList.Items.Count; i++)
							sb.Append("        document.all('" + dgProductList.Items[i].Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
						sb.Append("    } \n");
						sb.Append("</script> \n");

						if (! this.Page.IsClientScriptBlockRegistered("checkStatus"))
							this.Page.RegisterClientScriptBlock("checkStatus", sb.ToString());
						
						cb.Attributes.Add("onclick","checkStatus()");
						return;		
					}
				}
			}
			catch {}
		}

		/// <summary>
		/// Same as dgProductList_PreRender for dgAbout, using chkAll1, chkItem1 and the separate
		/// name checkStatus1 so that both scripts can sit on one page.
		/// </summary>
		private void dgAbout_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach (DataGridItem di in dgAbout.Controls[0].Controls)
				{
					if(di.ItemType == ListItemType.Header)
					{
						CheckBox cb = (CheckBox)di.FindControl("chkAll1");
						StringBuilder sb = new StringBuilder("<script language='javascript'> \n");
						sb.Append("    function checkStatus1() { \n");
						sb.Append("        var bAll = true; \n");
						sb.Append("        bAll = document.all('" + cb.ClientID + "').checked; \n");
						for (int i=0; i < dgAbout.Items.Count; i++)
							sb.Append("        document.all('" + dgAbout.Items[i].Cells[0].FindControl("chkItem1").ClientID + "').checked = bAll; \n");
						sb.Append("    } \n");
						sb.Append("</script> \n");

						if (! this.Page.IsClientScriptBlockRegistered("checkStatus1"))
							this.Page.RegisterClientScriptBlock("checkStatus1", sb.ToString());
						
						cb.Attributes.Add("onclick","checkStatus1()");
						return;		
					}
				}
			}
			catch {}
		}
		#endregion
		
		/// <summary>
		/// Writes the item count, then the custom-field string built in a format like the save's,
		/// but with a leading space and a comma after each entry. The final Remove drops the last
		/// comma, so one field 3 "Red" prints " |3|Red".
		/// </summary>
		private void Button2_Click(object sender, System.EventArgs e)
		{
			Response.Write(dlProductFields.Items.Count.ToString() + "<br>");
			
			string customProperties = " ";
			for(int i = 0; i < dlProductFields.Items.Count; i++)
			{
				int fieldID = int.Parse(dlProductFields.DataKeys[i].ToString());
				DropDownList ddlFieldValues = (DropDownList)dlProductFields.Items[i].FindControl("ddlFieldValues");
				TextBox txtFieldValue = (TextBox)dlProductFields.Items[i].FindControl("txtFieldValue");
				string fieldValue = (ddlFieldValues.SelectedValue == "0") ?  txtFieldValue.Text : ddlFieldValues.SelectedValue;
				customProperties += "|" + fieldID.ToString() + "|" + fieldValue + ",";
			}
			Response.Write(customProperties.Remove(customProperties.Length - 1, 1));
		}

		private void lbxCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebuilds the custom-field rows for the new category selection.
			BindFieldValues();
		}

		/// <summary>
		/// Reloads the stored list and drops the entry at the clicked row's index. For example,
		/// "a.jpg,b.jpg,c.jpg" with row 1 clicked becomes "a.jpg,c.jpg". It then deletes that row's
		/// file, saves the remaining list and rebinds. Row indexes line up with the list because
		/// BindRelatedImgs keeps its order.
		/// </summary>
		private void dgRelatedImgs_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ProductDB productDB = new ProductDB();
			string AllImgs =productDB.GetProductDetails(int.Parse(Request.QueryString["ProductID"])).RelatedImgs;
			int lengthOfArray = AllImgs.Split(',').Length;
			string[] imgs;
			imgs = AllImgs.Split(',') ;
			string remainingImgs = "";
			for (int i = 0; i < lengthOfArray; i++)
			{
				if (e.Item.ItemIndex != i && imgs[i].Trim() != "")
					remainingImgs += imgs[i] + ",";
			}
			if (remainingImgs.Length > 0)
				remainingImgs = remainingImgs.Remove(remainingImgs.Length - 1,1);
			File.Delete(Server.MapPath("../" + config.Path + "Upload/relatedImgs/" + dgRelatedImgs.DataKeys[e.Item.ItemIndex].ToString()));
			productDB.UpdateRelatedImgs(int.Parse(Request.QueryString["ProductID"]),remainingImgs);

			BindRelatedImgs(remainingImgs);
		}

		/// <summary>
		/// Plain holder for a cache key, a type and a count. Count is stored as text and has no
		/// setter, so only the constructors set it. The two-argument constructor uses 0, and the
		/// empty one leaves all three null.
		/// </summary>
		public class CachedItem 
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;
			
			public CachedItem() {}
			
			public CachedItem(string key, string type, int count) 
			{
				CacheKey = key;
				CacheType = type;
				_count = count.ToString();
			}
			
			public CachedItem(string key, string type) : this(key, type, 0) 
			{
			}
			
			public string CacheKey
			{
				get { return _cacheKey; }
				set { _cacheKey = value; }
			}
			
			public string CacheType
			{
				get { return _cacheType; }
				set { _cacheType = value; }
			}

			public string Count 
			{
				get { return _count; }
			}
			
		}
}
}
