/*
 * Lists news articles with keyword and category search, paging, and single or bulk deletion. The
 * search criteria live in the query string: btnSearch_Click redirects with keyword, CatID and
 * PageSize, and SearchNews reads them back on every rebind. Page changes and deletes therefore
 * keep the same filter. SetPagerInfo writes the totals line, and the grid's PreRender adds a
 * script so the header check box sets every row check box.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data;
	using System.Text;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class News : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlCategory;
		protected System.Web.UI.WebControls.TextBox txtPageSize;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.WebControls.DataGrid dgNewsList;
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{				
				BindCategories();

				SearchNews();
			}
		}

		private void BindCategories()
		{

			NewsCategoryDB category = new NewsCategoryDB();

			ddlCategory.Items.Clear();
			// Value "0" matches SearchNews's default catID when no CatID is given.
			ListItem listItem = new ListItem("所有类别", "0");
			ddlCategory.Items.Add(listItem);

			DataTable dt = category.GetSortCategories(true);


			for (int i = 0; i < dt.Rows.Count; i++)
			{
				string strChar = "";
				// Adds one full-width space per Depth level, so Depth 2 gives two spaces before
				// the marker and the flat list shows the tree.
				for (int j = 0; j < (int) dt.Rows[i]["Depth"]; j++)
				{
					strChar += "　";
				}

				ListItem item = new ListItem(strChar + "├" + dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
				ddlCategory.Items.Add(item);
				
				// Preselects the category from CatID so the drop-down matches the search after the
				// redirect.
				if (Request.QueryString["CatID"] != null && dt.Rows[i]["CategoryID"].ToString() == Request.QueryString["CatID"])
					item.Selected = true;
			}

			dt.Clear();


		}

		private void SearchNews() 
		{
			string keyword=Request.QueryString["keyword"];
			int catID = 0;
			// A missing or empty CatID leaves catID at 0; a non-numeric CatID throws at int.Parse.
			if (Request.QueryString["CatID"]!="" && Request.QueryString["CatID"] != null)
				catID = int.Parse(Request.QueryString["CatID"].Trim());	
		
			 
			NewsDB newsdb = new NewsDB();

			// Top articles are ordered first, then higher article IDs.
			DataTable dt=newsdb.SearchNews(keyword,catID,0,"Order By IsTop DESC,ArticleID DESC").Tables[0];

			if (Request.QueryString["PageSize"] != null)
			{
				try
				{
					// If the PageSize value does not parse, 20 is used, but the raw text is still
					// echoed into txtPageSize.
					dgNewsList.PageSize = int.Parse(Request.QueryString["PageSize"]);
				}
				catch
				{
					dgNewsList.PageSize = 20;
				}
				txtPageSize.Text = Request.QueryString["PageSize"];
			}

			dgNewsList.DataSource=dt;
			dgNewsList.DataBind();

			// CurrentPageIndex is zero-based, hence the +1 for display.
			SetPagerInfo("dgNewsList", dt.Rows.Count,dgNewsList.CurrentPageIndex + 1,dgNewsList.PageSize);

			//为每行加入显示鼠标所在行的背景颜色的事件  
			for(int i =0;i<dgNewsList.Items.Count;i++)
			{
				dgNewsList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");   
				dgNewsList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");  
			}

			// The box is refilled from the query only when empty, so a typed keyword is not
			// overwritten.
			if(txtKeyword.Text.Trim()=="")
			txtKeyword.Text=Request.QueryString["keyword"];
		}

		private void SetPagerInfo(string controlID, int total, int currentPage,int pagesize) 
		{
			this.controlID.Value = controlID;

			// Ceiling division: 45 articles at 20 per page gives 2 plus 1 for the remainder, 3
			// pages.
			int totalpage = total / pagesize; 
			if (total % pagesize != 0)
				totalpage ++ ;
			lblPager.Text = "新闻总数：<font color=blue>" + total + "</font>个，一共<font color=blue>" + totalpage + "</font>页，当前页：<font color=red>" + currentPage + "</font>";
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
			this.dgNewsList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgNewsList_PageIndexChanged);
			this.dgNewsList.PreRender += new System.EventHandler(this.dgNewsList_PreRender);
			this.dgNewsList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgNewsList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgNewsList_PreRender(object sender, EventArgs e)
		{
			// 在该事件中实现服务器对客户端信息的响应：
			//		在数据绑定中加入客户端响应脚本 

			try
			{
				// Controls[0] is the grid's inner table. The loop returns at the header row, and
				// the "checkStatus" key registers the script only once per page.
				foreach (DataGridItem myItem in dgNewsList.Controls[0].Controls)
				{ 
					if(myItem.ItemType == ListItemType.Header)
					{
						CheckBox chkAll = (CheckBox)myItem.FindControl("chkAll"); // 得到CheckBox控件
						StringBuilder sbScript = new StringBuilder("<script language='javascript'> \n"); // 生成脚本文本
						sbScript.Append("    function checkStatus() { \n");
						sbScript.Append("        var bAll = true; \n");
						sbScript.Append("        bAll = document.all('" + chkAll.ClientID + "').checked; \n");
				
						for(int i = 0; i<dgNewsList.Items.Count; i++)
						{
							// Emits one line per row currently shown, so the script only covers
							// the visible page.
							sbScript.Append("        document.all('" + ((CheckBox)dgNewsList.Items[i].Cells[0].FindControl("chkItem")).ClientID + "').checked = bAll; \n");
						}
						sbScript.Append("    } \n");
						sbScript.Append("</script> \n");

						if(!this.Page.IsClientScriptBlockRegistered("checkStatus"))
							this.Page.RegisterClientScriptBlock("checkStatus", sbScript.ToString());
				
						chkAll.Attributes.Add("onclick", "checkStatus()"); // 触发事件的代码和函数
						return;
					}				
				}
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}


		private void dgNewsList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new index must be set before SearchNews rebinds with it.
			dgNewsList.CurrentPageIndex = e.NewPageIndex;
			SearchNews();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			
			Response.Redirect("News.aspx?keyword="+txtKeyword.Text.Trim()+"&CatID="+ddlCategory.SelectedValue+"&PageSize="+txtPageSize.Text);
		}



		private void btnJump_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Converts the one-based number typed by the user to a zero-based index, so 3
				// becomes 2; parse failures land in the catch.
				dgNewsList.CurrentPageIndex = Int32.Parse(txtPage.Text) - 1;
				SearchNews();
			}
			catch
			{
				Response.Write(WebUtils.ShowMsg("请输入正确数值"));
			}
		}


		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			
			NewsDB newsDB = new NewsDB();
			NewsCategoryDB category = new NewsCategoryDB();
			int deleteCounts = 0;
			for(int i=0; i<dgNewsList.Items.Count; i++)
			{
				CheckBox cb = (CheckBox)dgNewsList.Items[i].FindControl("chkItem");
				if (cb.Checked)
				{
					deleteCounts++;
					// DataKeys is indexed in step with Items, so key i belongs to the article in
					// row i.
					newsDB.DeleteNews(int.Parse(dgNewsList.DataKeys[i].ToString()));
				}
			}
			// Runs once after the loop rather than once per deleted article.
			category.ResetAllNewsCategories();
			// Deleting every row on a later page would leave it empty, so the grid steps back one
			// page; deleting all rows on page 3 shows page 2.
			if (deleteCounts == dgNewsList.Items.Count && dgNewsList.CurrentPageIndex > 0)
				dgNewsList.CurrentPageIndex--;
			SearchNews();
		}

		private void dgNewsList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			NewsDB newsDB = new NewsDB();
			NewsCategoryDB category = new NewsCategoryDB();
			newsDB.DeleteNews(int.Parse(dgNewsList.DataKeys[e.Item.ItemIndex].ToString()));
			category.ResetAllNewsCategories();
			// Applies the same step-back rule when the last remaining row of a later page is
			// deleted.
			if(dgNewsList.Items.Count==1 && dgNewsList.CurrentPageIndex>0)
				dgNewsList.CurrentPageIndex--;
			SearchNews();
		}



		
	}
}
