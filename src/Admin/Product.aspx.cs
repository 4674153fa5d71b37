/*
 * Serves an admin page that lists, filters, reorders, reprices and deletes products in a paged
 * DataGrid. Page_Load checks the current member's permission string and, on first load, fills the
 * category filter and the grid. Filters travel in the query string: searching redirects with the
 * keyword and CatID, and every rebind reads them back through SearchProducts. Handlers for
 * deleting, saving prices, paging, jumping and sorting change data or the page index first, then
 * call SearchProducts so the grid and pager text reflect the change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
                
namespace quatetra.Admin
{
	/// <summary>
	/// Summary description for Product.
	/// </summary>
	public class Product : System.Web.UI.Page {
		/// <summary>
		/// Supplies Path, the prefix for the upload folders that the delete handlers remove image
		/// files from.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.DataGrid dgProductList;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.Button btnSavePrice;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcType;
		protected System.Web.UI.WebControls.LinkButton ChangeSort;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB a=new AdminDB();
			// Access is granted only when the admin's Power text contains the substring; otherwise
			// the page shows a message, redirects to Main.aspx, and Response.End stops all further
			// processing.
			if(a.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductManage")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}			
			// Binding happens only on the first request; on postbacks the grid comes back from
			// view state, and each event handler rebinds after it acts.
			if(!IsPostBack)
			{
				btnDelete.Attributes.Add("onclick", "javascript:return confirm('确认要删除选中的商品吗？')");
				BindCategories();
				SearchProducts();
			}			
		}

		private void BindCategories()
		{
			ddlCategory.Items.Clear();
			// Value "0" stands for all categories, which matches the categoryID of 0 that
			// SearchProducts uses when CatID is absent.
			ListItem item=new ListItem("全部类别", "0");
			ddlCategory.Items.Add(item);
			CategoryDB sdb=new CategoryDB();
			DataTable dt=sdb.GetSortCategories(true, false, false, false);
			for(int i=0; i<dt.Rows.Count; i++)
			{
				string heading="";
				// Shows nesting by indenting each name with one full-width space per Depth level,
				// so a Depth 2 row appears as two spaces, then ├ and the name.
				for(int j=0; j<(int)dt.Rows[i]["Depth"]; j++)
					heading+="　";
				ListItem item1=new ListItem(heading+"├"+dt.Rows[i]["Name"].ToString(), dt.Rows[i]["CategoryID"].ToString());
				ddlCategory.Items.Add(item1);
				// Preselects the entry whose ID equals the trimmed CatID from the query string, so
				// the filter matches the list being shown.
				if(Request.QueryString["CatID"]!=null && dt.Rows[i]["CategoryID"].ToString()==Request.QueryString["CatID"].Trim())
					item1.Selected=true;
			}
			dt.Clear();
		}

		private void SearchProducts()
		{
			string keyword=Request.QueryString["keyword"];
			int categoryID=0;
			// An empty or missing CatID leaves 0, meaning no category filter; a non-numeric value
			// makes int.Parse throw.
			if(Request.QueryString["CatID"]!="" && Request.QueryString["CatID"]!=null)
				categoryID=int.Parse(Request.QueryString["CatID"].Trim());
			ProductDB pdb=new ProductDB();
			DataTable dt=pdb.SearchProducts(keyword, categoryID).Tables[0];

			dgProductList.DataSource=dt;
			dgProductList.DataBind();
			// Hides the up arrow on the first row and the down arrow on the row whose index equals
			// the last row of the full result.
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				if(i==0)
					((System.Web.UI.WebControls.ImageButton)(dgProductList.Items[i].FindControl("imgU"))).Visible=false;
				if(i==dt.Rows.Count-1)
					((System.Web.UI.WebControls.ImageButton)(dgProductList.Items[i].FindControl("imgD"))).Visible=false;
			}
			// The pager receives the full result count and the 1-based page number, so "page 1"
			// corresponds to CurrentPageIndex 0.
			SetPagerInfo("dgProductList", dt.Rows.Count, dgProductList.CurrentPageIndex+1,dgProductList.PageSize);
			for(int i=0;i<dgProductList.Items.Count; i++)
			{
				dgProductList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgProductList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
			// Refills the keyword box from the query string only when it is empty, so text the
			// user has typed is kept.
			if(txtKeyword.Text.Trim()=="")
				txtKeyword.Text=Request.QueryString["keyword"];
		}

		private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
		{
			// Stores the grid's ID in a hidden field so btnJump_Click can find the grid again on
			// postback.
			this.controlID.Value=controlID;
			// Rounds up: 45 products at 20 per page gives 45/20 = 2 with remainder 5, so 3 pages;
			// 0 products gives 0 pages.
			int pageCount=total/pagesize;
			if(total % pagesize !=0)
				pageCount+=1;
			lblPager.Text="商品总数：<font color=blue>"+total+"</font>个，一共<font color=blue>"+pageCount+"</font>页，当前页：<font color=red>"+currentPage+"</font>";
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnSavePrice.Click += new System.EventHandler(this.btnSavePrice_Click);
			this.dgProductList.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgProductList_ItemCommand);
			this.dgProductList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgProductList_PageIndexChanged);
			this.dgProductList.PreRender += new System.EventHandler(this.dgProductList_PreRender);
			this.dgProductList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgProductList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void	btnSearch_Click(object sender, System.EventArgs e)
		{
			// Redirecting places the filters in the query string, which is the only place
			// SearchProducts and the sort handler read them from.
			Response.Redirect("Product.aspx?Keyword="+Server.UrlEncode(txtKeyword.Text.Trim())+"&CatID="+ddlCategory.SelectedValue);	
		}

		private void btnSavePrice_Click(object sender, System.EventArgs e)
		{
			ProductDB pdb=new ProductDB();
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				// A row whose price text does not parse as decimal is skipped silently, and the
				// success message still appears afterwards.
				try
				{
					TextBox txtMarketPrice=(TextBox)(dgProductList.Items[i].FindControl("txtMarketPrice"));
					TextBox txtMemberPrice=(TextBox)(dgProductList.Items[i].FindControl("txtMemberPrice"));
					int productID=int.Parse(dgProductList.DataKeys[i].ToString());
					pdb.UpdatePrice(productID, decimal.Parse(txtMarketPrice.Text.Trim()), decimal.Parse(txtMemberPrice.Text.Trim()));
				}
				catch{}
			}
			Response.Write(WebUtils.ShowMsg("操作成功"));
			SearchProducts();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			ProductDB pdb=new ProductDB();
			ShoppingCartDB scdb=new ShoppingCartDB();
			FavoriteDB fdb=new FavoriteDB();
			int deleteCounts=0;
			for(int i=0;i<dgProductList.Items.Count;i++)
			{
				CheckBox chkItem=(CheckBox)(dgProductList.Items[i].FindControl("chkItem"));
				if(chkItem.Checked)
				{
					deleteCounts++;
					// File removal sits in its own try, so a missing or locked image does not
					// block the status change and the cleanup below.
					try
					{
						ProductDetails pd=pdb.GetProductDetails(int.Parse(dgProductList.DataKeys[i].ToString()));
						File.Delete(Server.MapPath("../"+config.Path+"Upload/"+pd.ProductImg));
						File.Delete(Server.MapPath("../"+config.Path+"Upload/"+pd.ThumbnailImg));
						if(pd.RelatedImgs!="")
						{
							// RelatedImgs holds comma-separated file names under
							// Upload/relatedImgs; an empty value means there are no related
							// images.
							String[] imglist=pd.RelatedImgs.Split(',');
							for(int j=0;j<imglist.Length;j++)
								File.Delete(Server.MapPath("../"+config.Path+"Upload/relatedImgs/"+imglist[j]));
						}
					}
					catch{}
					// Sets the product's status to -1, then removes the product from shopping
					// carts and favorites.
					pdb.ChangeProductStatus(int.Parse(dgProductList.DataKeys[i].ToString()), -1);
					scdb.RemoveItem(int.Parse(dgProductList.DataKeys[i].ToString()));
					fdb.DeleteFavoriteByProductID(int.Parse(dgProductList.DataKeys[i].ToString()));
				}
			}
			CategoryDB cb=new CategoryDB();
			// Runs once after the loop, not per product.
			cb.ResetAllCategory();
			// If every row on a non-first page was deleted, steps back one page; deleting all 3
			// rows on page index 2 shows index 1.
			if(deleteCounts==dgProductList.Items.Count && dgProductList.CurrentPageIndex>0)
				dgProductList.CurrentPageIndex--;
			SearchProducts();
		}

		private void dgProductList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgProductList.CurrentPageIndex=e.NewPageIndex;
			SearchProducts();
		}

		private void dgProductList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ProductDB pdb=new ProductDB();
			try
			{
				ProductDetails pd=pdb.GetProductDetails(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));
				File.Delete(Server.MapPath("../"+config.Path+"Upload/"+pd.ProductImg));
				File.Delete(Server.MapPath("../"+config.Path+"Upload/"+pd.ThumbnailImg));
				if(pd.RelatedImgs!="")
				{
					String[] imglist=pd.RelatedImgs.Split(',');
					for(int i=0;i<imglist.Length;i++)
						File.Delete(Server.MapPath("../"+config.Path+"Upload/relatedImgs/"+imglist[i]));
				}
			}
			catch{}
			pdb.ChangeProductStatus(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()), -1);
			ShoppingCartDB scdb=new ShoppingCartDB();
			scdb.RemoveItem(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));
			FavoriteDB fdb=new FavoriteDB();
			fdb.DeleteFavoriteByProductID(int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString()));
			CategoryDB cb=new CategoryDB();
			cb.ResetAllCategory();
			// A single-row delete empties the page only when it was the page's last row, so only
			// then does it step back.
			if(dgProductList.Items.Count==1 && dgProductList.CurrentPageIndex>0)
				dgProductList.CurrentPageIndex--;
			SearchProducts();
		}

		private void btnJump_Click(object sender, System.EventArgs e)
		{
			try
			{
				DataGrid dg=(DataGrid)this.FindControl(controlID.Value.Trim());
				// Converts the 1-based entry to an index, so "3" becomes 2; non-numeric text or an
				// unknown grid ID throws and falls into the catch.
				dg.CurrentPageIndex=int.Parse(txtPage.Text.Trim())-1;
				SearchProducts();
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
				// Sends the browser back one history entry after the message.
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}

		private void dgProductList_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ProductDB pdb=new ProductDB();
			string keyword=Request.QueryString["keyword"];
			int categoryID=0;
			// The same query-string filters are passed to ChangeSort so the move happens within
			// the filtered list that the user sees.
			if(Request.QueryString["CatID"]!="" && Request.QueryString["CatID"]!=null)
				categoryID=int.Parse(Request.QueryString["CatID"].Trim());
			if(e.CommandName=="Down")
			{
				int productID=int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString());
				pdb.ChangeSort(productID, "D", keyword, categoryID);
				SearchProducts();
			}
			if(e.CommandName=="Up")
			{
				int productID=int.Parse(dgProductList.DataKeys[e.Item.ItemIndex].ToString());
				pdb.ChangeSort(productID, "U", keyword, categoryID);
				SearchProducts();
			}
		}

		private void dgProductList_PreRender(object sender, EventArgs e)
		{
			try
			{
				// The grid's first child control is its table, and its rows include the header
				// item, which is searched for here.
				foreach(DataGridItem dgItem in dgProductList.Controls[0].Controls)
				{
					if (dgItem.ItemType == ListItemType.Header)
					{
						CheckBox chkAll = (CheckBox)dgItem.FindControl("chkAll");
						StringBuilder script = new StringBuilder("<script language='javascript'> \n");
						script.Append("    function checkStatus() { \n");
						script.Append("        var bAll = true; \n");
						script.Append("        bAll = document.all('" + chkAll.ClientID + "').checked; \n");

						for (int i = 0; i < dgProductList.Items.Count; i++)
						{
							// Writes one line per grid row, setting that row's chkItem to the
							// header checkbox's state through its client ID.
							script.Append("        document.all('" + ((CheckBox)((TableRow)(dgProductList.Items[i])).Cells[0].FindControl("chkItem")).ClientID + "').checked = bAll; \n");         
						}
						script.Append("    } \n");
						script.Append("</script> \n");

						// The key "checkStatus" makes sure the script block is registered at most
						// once per page.
						if (!this.Page.IsClientScriptBlockRegistered("checkStatus")) 
							this.Page.RegisterClientScriptBlock("checkStatus",script.ToString());
						chkAll.Attributes.Add("onclick", "checkStatus()");

						// Only one header exists, so the loop ends once the script is attached.
						break;
					}
				}
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}
	}
}
