/*
 * Lists software records for administration, with keyword and category filtering, paging and
 * deletion. Filter state lives in the query string: btnSearch_Click redirects with keyword, CatID
 * and PageSize, and SearchSoftware reads them back on each rebind. The page-change, single-row
 * delete, bulk delete and page-jump handlers all adjust CurrentPageIndex and then call
 * SearchSoftware, which rebinds the full result and refreshes the pager text. The PreRender
 * handler then writes a select-all script built from the client IDs of the rows just bound.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
namespace quatetra.Admin
{
	/// <summary>
	/// 管理软件
	/// </summary>
	public class Software : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.Button btnSearch;
		
		protected System.Web.UI.WebControls.DataGrid dgSoftwareList;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.WebControls.TextBox txtPageSize;
		/// <summary>
		/// Hidden field that SetPagerInfo fills with the grid's control ID.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
		
			
		private void Page_Load(object sender, System.EventArgs e)
		{			
			if(!IsPostBack)
			{
				BindCategories();
				SearchSoftware();
			}			
		}

		/// <summary>
		/// Builds the category filter from GetSortCategories. Each name is indented with one
		/// full-width space per Depth level, so a depth-2 category shows as two spaces followed by
		/// "├Name". The entry matching the CatID query value is preselected.
		/// </summary>
		private void BindCategories()
		{
			SoftCategoryDB categoryDB=new SoftCategoryDB();
			ddlCategory.Items.Clear();
			ListItem iList=new ListItem("所有类别","0");
			ddlCategory.Items.Add(iList);
			DataTable dTable=categoryDB.GetSortCategories(true);
			for(int i=0;i<dTable.Rows.Count;i++)
			{	
				string categoryChar="";
				for(int j=0;j<(int)dTable.Rows[i]["Depth"];j++)			 
					categoryChar=categoryChar + "　";								
				ListItem item=new ListItem(categoryChar + "├" + dTable.Rows[i]["CategoryName"].ToString(),dTable.Rows[i]["CategoryID"].ToString());
				ddlCategory.Items.Add(item);
				if(Request.QueryString["CatID"]!=null && dTable.Rows[i]["CategoryID"].ToString()==Request.QueryString["CatID"])
					item.Selected=true;
			}
			dTable.Clear();
		}

		/// <summary>
		/// Rebinds the grid from the query-string filters. An empty or missing CatID means category
		/// 0, which matches the "所有类别" item. The whole result set is bound, and the DataGrid pages
		/// it using CurrentPageIndex and PageSize.
		/// </summary>
		private void SearchSoftware()
		{
			int totalRecords = 0;
			string Keyword = Request.QueryString["keyword"];			
			int categoryID = 0;
			if(Request.QueryString["CatID"]!="" && Request.QueryString["CatID"]!=null)
			{
				categoryID=int.Parse(Request.QueryString["CatID"].Trim());
			}
			SoftInfoDB softDB=new SoftInfoDB();
			string strSQL="Order By IsCommend DESC,SoftID DESC";
			DataSet dataset=softDB.SearchSoftwares(Keyword,categoryID,totalRecords,strSQL);
			DataTable dTable=dataset.Tables[0];
			//传递当前页大小
			if(Request.QueryString["PageSize"]!=null)
			{
				try
				{
					// If PageSize does not parse, the grid falls back to 20 rows per page. The raw
					// text is still echoed into txtPageSize.
					dgSoftwareList.PageSize=int.Parse(Request.QueryString["PageSize"]);
				}
				catch{dgSoftwareList.PageSize=20;}
				txtPageSize.Text=Request.QueryString["PageSize"];
			}
			dgSoftwareList.DataSource=dTable;
			dgSoftwareList.DataBind();
			// The total passed here is the row count of the whole result set, not of the current
			// page.
			SetPagerInfo("dgSoftwareList",dTable.Rows.Count,dgSoftwareList.CurrentPageIndex + 1,dgSoftwareList.PageSize);
			for (int i=0;i<dgSoftwareList.Items.Count;i++)
			{
				dgSoftwareList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgSoftwareList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			// After a redirect the keyword box is empty, so it is refilled from the query string
			// to show the active filter.
			if(txtKeyword.Text.Trim()=="")
				txtKeyword.Text=Request.QueryString["keyword"];
		}

		/// <summary>
		/// Rounds the page count up. For example, 45 records at 20 per page gives 45/20 = 2 with
		/// remainder 5, so 3 pages. The parameter controlID hides the field of the same name, which
		/// is why the field is reached through this.
		/// </summary>
		private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
		{

			this.controlID.Value = controlID;

			int totalPage = total / pagesize;
			if (total % pagesize != 0)
			{
				totalPage ++;
			}
			lblPager.Text = "软件总数：<font color=blue>" + total + "</font>个，一共<font color=blue>" + totalPage + "</font>页，当前页：<font color=red>" + currentPage + "</font>";
		}



		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dgSoftwareList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgSoftwareList_PageIndexChanged);
			this.dgSoftwareList.PreRender += new System.EventHandler(this.dgSoftwareList_PreRender);
			this.dgSoftwareList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgSoftwareList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Runs after any event handler has rebound the grid, so the script lists the checkboxes of
		/// the rows now on screen. It finds the header row in the grid's inner table and writes
		/// checkStatus, which copies chkAll's state to every row's chkItem. The script block is
		/// registered only once per page.
		/// </summary>
		private void dgSoftwareList_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				foreach(DataGridItem myItem in this.dgSoftwareList.Controls[0].Controls)
				{
					if (myItem.ItemType == ListItemType.Header)
					{
						CheckBox myCheckAll = (CheckBox)myItem.FindControl("chkAll");            
						StringBuilder myScript = new StringBuilder("<script language='javascript'> \n");
						myScript.Append("    function checkStatus() { \n");
						myScript.Append("        var bAll = true; \n");
						myScript.Append("        bAll = document.all('" + myCheckAll.ClientID + "').checked; \n");
						for (int i = 0; i < dgSoftwareList.Items.Count; i++) 
						{
							myScript.Append("        document.all('" + dgSoftwareList.Items[i].Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
						}
						myScript.Append("    } \n");
						myScript.Append("</script> \n");
						if (!this.Page.IsClientScriptBlockRegistered("checkStatus")) 
						{
							this.Page.RegisterClientScriptBlock("checkStatus", myScript.ToString());
						}
						myCheckAll.Attributes.Add("onclick", "checkStatus()");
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

		private void dgSoftwareList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			dgSoftwareList.CurrentPageIndex = e.NewPageIndex;
			SearchSoftware();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Software.aspx?keyword=" + Server.UrlEncode(txtKeyword.Text.Trim())+ "&CatID=" + ddlCategory.SelectedValue + "&PageSize=" + txtPageSize.Text);
		}

		/// <summary>
		/// Deletes the clicked row by its DataKey. If that was the only row on a page after the
		/// first, the grid steps back a page so the rebind does not target an empty page.
		/// </summary>
		private void dgSoftwareList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int SoftID=int.Parse(dgSoftwareList.DataKeys[e.Item.ItemIndex].ToString());
			SoftInfoDB softDB=new SoftInfoDB();
			softDB.DeleteSoftInfo(SoftID);
			if(dgSoftwareList.Items.Count==1 && dgSoftwareList.CurrentPageIndex>0)
				dgSoftwareList.CurrentPageIndex--;
			SearchSoftware();
		}

		/// <summary>
		/// Deletes every checked row. If all rows on the current page were deleted, the grid moves
		/// back one page; for example, clearing all 5 rows on page 3 leaves page 2 showing.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			SoftInfoDB softDB=new SoftInfoDB();
			int deleteCounts=0;
			for(int i=0;i<dgSoftwareList.Items.Count;i++)
			{
				CheckBox chkBox=(CheckBox)dgSoftwareList.Items[i].FindControl("chkItem");
				if(chkBox.Checked)
				{
					deleteCounts++;
					softDB.DeleteSoftInfo(int.Parse(dgSoftwareList.DataKeys[i].ToString()));
				}
			}
			if(deleteCounts==dgSoftwareList.Items.Count && dgSoftwareList.CurrentPageIndex>0)
				dgSoftwareList.CurrentPageIndex--;
			SearchSoftware();
		}

		/// <summary>
		/// The page number the user types is 1-based, so "3" becomes index 2. The catch covers both
		/// a non-numeric entry and any failure while rebinding.
		/// </summary>
		private void btnJump_Click(object sender, System.EventArgs e)
		{
			try
			{
				dgSoftwareList.CurrentPageIndex=int.Parse(txtPage.Text) - 1;
				SearchSoftware();
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("请输入正确数值"));
			}
		}
	}
}
