/*
 * Adds or edits a product category; a CategoryID in the query string switches the page to edit
 * mode on every request. Page_Load checks the user's right, sets up the three rich-text editors,
 * and on first load fills the form from the stored category or from site defaults. It then binds
 * the parent lists and the product-field checkboxes, so the category field is loaded before
 * BindParentCategory reads its ParentID. Saving validates the name, writes through CategoryDB,
 * calls ResetAllCategory and then clears the application cache with RemoveAllCaches.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;


namespace quatetra.Admin
{
	public class CategoryAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtImgMouseout;
		protected System.Web.UI.WebControls.TextBox txtImgMouseover;
		protected System.Web.UI.WebControls.DropDownList ynInBar;
		protected System.Web.UI.WebControls.DropDownList ynInNav;
		public ConfigDetails config=new ConfigDetails();
		protected System.Web.UI.WebControls.Button btnCancel;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		protected FreeTextBoxControls.FreeTextBox ftbLogo;
		protected FreeTextBoxControls.FreeTextBox ftbTopAD;
		protected System.Web.UI.WebControls.TextBox txtProductPageSize;
		protected System.Web.UI.WebControls.Button btnSave;
		CategoryDetails category=new CategoryDetails();
		protected System.Web.UI.WebControls.DropDownList ddlCategories;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.CheckBoxList cblProductFields;
		protected System.Web.UI.WebControls.Label lblAction;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB=new AdminDB();
			// The right is a substring test on the Power text, so any Power string containing
			// "ProductCategory" passes. On failure the message and redirect script are written,
			// and Response.End stops the page before anything below runs.
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductCategory")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			ConfigDB cdb=new ConfigDB();
			config=cdb.GetSystemConfig();
			// Applied on every request, postbacks included. The gallery path is the VirtualDir app
			// setting, then the configured site path, then the upload folder.
			ftbAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbAD.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";
			ftbLogo.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbLogo.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";
			ftbTopAD.ToolbarLayout="FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
			ftbTopAD.ImageGalleryPath=System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config.Path+"upload/uploadfiles";
			if (!IsPostBack)
			{
				if (Request.QueryString["CategoryID"]!=null)
				{
					lblAction.Text="修改";
					CategoryDB categoryDB=new CategoryDB();
					category=categoryDB.GetCategoryDetails(int.Parse(Request.QueryString["CategoryID"].Trim()));

					txtName.Text=category.Name;
					txtProductPageSize.Text=category.ProductPageSize.ToString();
					// True maps to index 0 and false to index 1, while btnSave_Click treats a
					// SelectedValue of "1" as true. A flag therefore keeps its value through an
					// edit only when the first item of each list has the value "1".
					ynInBar.SelectedIndex=category.InBar?0:1;
					ynInNav.SelectedIndex=category.InNav?0:1;
					this.ftbLogo.Text=category.Logo;
					this.ftbAD.Text=category.ProductAd;
					this.ftbTopAD.Text=category.HeadAd;
				}
				else
				{
					// A new category starts with ynInBar at index 1 and ynInNav at index 0. Its
					// logo, head ad and page size come from the site configuration, and the
					// product ad editor starts empty.
					ynInBar.SelectedIndex=1;
					ynInNav.SelectedIndex=0;
					this.ftbLogo.Text=config.SiteLogo;
					this.ftbTopAD.Text=config.DefaultHeadAD;
					this.txtProductPageSize.Text=config.ProductPageSize.ToString();
				}
				BindParentCategory();
				BindProductFields();
			}
		}

		/// <summary>
		/// Fills the checkboxes with every product field, using FieldName as text and
		/// ProductFieldID as value. The reader is closed once DataBind has consumed it. In edit
		/// mode the fields the category already uses are then checked.
		/// </summary>
		private void BindProductFields()
		{
			ProductFieldDB productFieldDB=new ProductFieldDB();
			OleDbDataReader fields=productFieldDB.GetProductFields();
	
			cblProductFields.DataSource=fields;
			cblProductFields.DataTextField="FieldName";
			cblProductFields.DataValueField="ProductFieldID";
			cblProductFields.DataBind();
			fields.Close();
			if (Request.QueryString["CategoryID"]!=null)
				SelectProductFields(int.Parse(Request.QueryString["CategoryID"]));
		}

		/// <summary>
		/// Clears every checkbox, then checks each one whose value equals an entry of the
		/// category's '|'-separated CustomField, so "3|7" checks the items valued 3 and 7. An ID of
		/// 0 leaves all cleared, which is what the "0" entry of ddlCategories does.
		/// </summary>
		private void SelectProductFields(int catID)
		{
			foreach(ListItem li in cblProductFields.Items)
				li.Selected=false;

			if (catID!=0)
			{
				CategoryDB cdb=new CategoryDB();
				string[] fields=cdb.GetCategoryDetails(catID).CustomField.Split('|');
				foreach(string s in fields)
				{
					foreach(ListItem li in cblProductFields.Items)
					{
						if (li.Value==s) li.Selected=true;
					}
				}
			
			}
		}

		/// <summary>
		/// Both dropdowns start with an entry valued "0": top level for ddlCategory, none for
		/// ddlCategories. Each row is indented by one full-width space per Depth level, so Depth 2
		/// and Name "Shoes" shows as two spaces followed by "├Shoes".
		/// </summary>
		private void BindParentCategory()
		{
			ddlCategory.Items.Clear();
			CategoryDB categoryDB=new CategoryDB();
			DataTable categoies=categoryDB.GetSortCategories(true,false,false,false);

			ListItem item=new ListItem("作为一级分类","0");
			ddlCategory.Items.Add(item);

            ListItem item0 = new ListItem("-无-", "0");
            ddlCategories.Items.Add(item0);
			for (int i=0;i<categoies.Rows.Count;i++)
			{
				string tmp="";
				int j;
				for (j=0;j<(int)categoies.Rows[i]["Depth"];j++)
					tmp+="　";
				ListItem i1=new ListItem(tmp+"├"+categoies.Rows[i]["Name"].ToString(),categoies.Rows[i]["CategoryID"].ToString());
				this.ddlCategory.Items.Add(i1);
				this.ddlCategories.Items.Add(i1);
                
				if (Request.QueryString["CategoryID"]!=null)
				{
                    
					// In edit mode the row matching the loaded category's ParentID is selected. A
					// category saved with parent "0" matches no row and keeps the first entry.
					if (categoies.Rows[i]["CategoryID"].ToString()==category.ParentID.ToString())
						i1.Selected=true;
				}
	
			}
			categoies.Clear();
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.ddlCategories.SelectedIndexChanged += new System.EventHandler(this.ddlCategories_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("分类名必须填写"));
			else
			{
				// Checked field IDs are joined with '|' and the trailing separator is removed, so
				// 3 and 7 give "3|7|" and then "3|7". With nothing checked the string stays empty.
				string customFields="";
				foreach(ListItem li in cblProductFields.Items)
				{
					if (li.Selected) customFields+=li.Value+"|";
				}
				if (customFields.Length>0) customFields=customFields.Remove(customFields.Length-1,1);

				CategoryDB categoryDB=new CategoryDB();						
				if (Request.QueryString["CategoryID"]==null)
				{
					int categoryID=categoryDB.AddCategory(this.txtName.Text.Trim(),customFields,int.Parse(ddlCategory.SelectedValue.Trim()),true,0,int.Parse(txtProductPageSize.Text.Trim()),ynInBar.SelectedValue.Trim()=="1",ynInNav.SelectedValue.Trim()=="1","",this.ftbLogo.Text.Trim(),this.ftbAD.Text.Trim(),this.ftbTopAD.Text.Trim(),DateTime.Now,0);
					categoryDB.ResetAllCategory();
					Response.Write(WebUtils.ShowMsg("添加成功"));
					Response.Write(WebUtils.Redirect("Category.aspx"));
				}
				else
				{
					int categoryID=int.Parse(Request.QueryString["CategoryID"].Trim());
					string parentID=ddlCategory.SelectedValue.Trim();
					
					// Rejects any chosen parent listed in the category's comma-separated ChildIDs.
					// For example, ChildIDs "5,8,9" with parent "8" shows the message and returns,
					// so UpdateCategory, ResetAllCategory and the cache clearing are all skipped.
					string[] childIDs=categoryDB.GetCategoryDetails(categoryID).ChildIDs.Split(',');
					foreach (string id in childIDs)
					{
						if (id.Trim()==parentID) 
						{
							Response.Write(WebUtils.ShowMsg("不能选择类别自身以及其子类别作为父级类别，请重新选择"));
							return;
						}
					}

					categoryDB.UpdateCategory(categoryID,this.txtName.Text.Trim(),customFields,int.Parse(parentID),true,"","",int.Parse(txtProductPageSize.Text.Trim()),0,0,0,0,false,ynInBar.SelectedValue.Trim()=="1",ynInNav.SelectedValue.Trim()=="1","",this.ftbLogo.Text.Trim(),this.ftbAD.Text.Trim(),this.ftbTopAD.Text.Trim(),DateTime.Now,0);
					categoryDB.ResetAllCategory();
					
					ConfigDB cdb=new ConfigDB();
					
					
					Response.Write(WebUtils.ShowMsg("修改成功"));
					Response.Write(WebUtils.Redirect("Category.aspx"));
				}
				RemoveAllCaches();
			}
		}

		/// <summary>
		/// Removes each cache entry whose key fails IncludeInList, ignoring any error per entry. It
		/// then writes the current time into allpages.txt under the CachePath folder, and a file
		/// error there is swallowed as well.
		/// </summary>
		private  void  RemoveAllCaches()
		{
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			while (CacheEnum.MoveNext())
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
						Cache.Remove(CacheEnum.Key.ToString());
				}
                catch
                {
                }
			}
			try
			{
				string FTitle=AppDomain.CurrentDomain.BaseDirectory+System.Configuration.ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";
				System.IO.FileStream afile=new System.IO.FileStream(FTitle,System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.Write);
				System.IO.BinaryWriter w =new System.IO.BinaryWriter(afile);
				w.Write(System.DateTime.Now.ToString());
				w.Close();
				afile.Close();
			}
            catch
            {
            }
		}

		private bool IncludeInList(string text)
		{
			// A case-insensitive test on the first 7 or 6 characters. A key shorter than the
			// prefix compares unequal, so it is removed.
			if (string.Compare(text,0,"ISAPIWo",0,7,true)==0||string.Compare(text,0,"System",0,6,true)==0)
				return false;
			return true;
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Category.aspx");
		}



		/// <summary>
		/// Holds a cache key, a type label and a count. The count is stored as text, set only
		/// through a constructor, and is 0 when the two-argument constructor is used.
		/// </summary>
		public class CachedItem
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;

			public CachedItem()
			{}

			public CachedItem(string key, string type, int count)
			{
				CacheKey = key;
				CacheType = type;
				_count = count.ToString();
			}
			public CachedItem(string key, string type)
				: this(key, type, 0)
			{}
			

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

		/// <summary>
		/// Checks the product fields used by the category picked in ddlCategories; its "0" entry
		/// clears every checkbox.
		/// </summary>
		private void ddlCategories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectProductFields(int.Parse(this.ddlCategories.SelectedValue));
		}
	}
}
