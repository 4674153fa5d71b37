/*
 * Admin page for the software category tree, driven by the Action query value: "manage" fills the
 * grid dgCategoryList, while "add" and "modify" hide the grid and show an edit form whose parent
 * dropdown is built by BindCategoryList. Saving posts back to btnSave_Click, which repeats the
 * same Action switch, writes through SoftCategoryDB and then sends the browser back to the manage
 * view. The grid's paired top and bottom buttons share ModifyList and DeleteList.
 * dgCategoryList_PreRender adds a client script that ties the header check box to each row's check
 * box.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace quatetra.Admin
{
    /// <summary>
    /// 软件下载系统-分类管理
    /// </summary>
    public class SoftwareCategory :System.Web.UI.Page
    {
	

		/// <summary>
		/// One SoftCategoryDB per page instance; every read and write on this page goes through it.
		/// </summary>
		SoftCategoryDB scDB = new SoftCategoryDB();

		SoftCategoryDetails softCategory = new SoftCategoryDetails();

		protected System.Web.UI.WebControls.TextBox txtCategoryName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.DropDownList ddlSoftCategories;
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;
		protected System.Web.UI.WebControls.TextBox txtCategoryDesc;
		protected System.Web.UI.WebControls.CheckBox cbxActive;
		protected System.Web.UI.WebControls.Button btnDeleteUp;
		protected System.Web.UI.WebControls.Button btnModifyUp;
		protected System.Web.UI.WebControls.Button btnDeleteDn;
		protected System.Web.UI.WebControls.Button btnModifyDn;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs only on the first request, not on postbacks, so the save handlers read what the
			// user typed rather than reloaded values. With no Action value the page binds nothing.
			if(!Page.IsPostBack && Request.QueryString["Action"]!=null)
                    {
				switch( Request.QueryString["Action"].Trim().ToLower() )
				{
					case "manage":
						BindSoftCategoryList();
						break;
					case "add":
						dgCategoryList.Visible = false;
						BindCategoryList();
						break;
					case "modify":
						dgCategoryList.Visible = false;

						BindCategoryList();
						// int.Parse throws if CategoryID is missing or not numeric, so the modify
						// link has to carry it. The loaded values fill the form, and the parent
						// was already preselected by BindCategoryList.
						softCategory = scDB.GetSoftCategoryDetails(int.Parse(Request.QueryString["CategoryID"]));
						txtCategoryName.Text = softCategory.CategoryName;
						txtCategoryDesc.Text = softCategory.Readme;
						cbxActive.Checked = softCategory.IsActive;

						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// 绑定类别列表
		/// </summary>
		private void BindCategoryList()
		{
			// Cleared first so a repeated call does not append a second copy of the tree.
			ddlSoftCategories.Items.Clear();
			DataTable dt = scDB.GetSortCategories( true );

			// The first item, with value 0, is the top-level choice; its value is passed as the
			// parent ID when saving.
			ListItem li = new ListItem("作为一级分类", "0");
			ddlSoftCategories.Items.Add(li);

			string categoryID = "0";

			// With Action=Add, the given CategoryID itself is preselected, so a new category
			// becomes its child. With Action=Modify, the edited category's parent is preselected.
			// This comparison is case-sensitive, unlike the lowercased switch in Page_Load.
			if(Request.QueryString["CategoryID"]!=null)
			{
				categoryID = Request.QueryString["CategoryID"];
				if(Request.QueryString["Action"]=="Modify") 
					categoryID = scDB.GetParentID(int.Parse(Request.QueryString["CategoryID"])).ToString();
			}

			for( int i=0; i<dt.Rows.Count; i++ )
			{
				string pads = "";
				// Indents by one full-width space per Depth level, so a row with Depth 2 named
				// "Tools" shows as two such spaces, then "├Tools".
				for( int j=0; j<(int)dt.Rows[i]["Depth"]; j++ )
					pads += "　";
				li = new ListItem(pads+"├"+dt.Rows[i]["CategoryName"].ToString(), dt.Rows[i]["CategoryID"].ToString());
				ddlSoftCategories.Items.Add(li);
				if(Request.QueryString["CategoryID"]!=null)
				{
					// IDs are compared as strings, so the query value must match the row's text
					// form exactly.
					if(dt.Rows[i]["CategoryID"].ToString()==categoryID)
						li.Selected = true;
				}
			}
			dt.Clear();
		}

		/// <summary>
		/// 绑定软件类别管理列表
		/// </summary>
		private void BindSoftCategoryList()
		{
			DataTable dt = scDB.GetSortCategories( true );

			// Binds through the table's DefaultView, so rows appear in the order GetSortCategories
			// returns them.
			dgCategoryList.DataSource = dt.DefaultView;
			dgCategoryList.DataBind();

			// Hover colours are added after DataBind, because the grid items exist only from then
			// on.
			for(int i=0; i<dgCategoryList.Items.Count; i++)
			{
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			dt.Clear();
		}

		/// <summary>
		/// Returns the string "true" for any arguments.
		/// </summary>
		public string GetVisibility(string sort, string parentID, string type)
		{
			return "true";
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
			this.btnDeleteUp.Click += new System.EventHandler(this.btnDeleteUp_Click);
			this.btnModifyUp.Click += new System.EventHandler(this.btnModifyUp_Click);
			this.dgCategoryList.PreRender += new System.EventHandler(this.dgCategoryList_PreRender);
			this.btnDeleteDn.Click += new System.EventHandler(this.btnDeleteDn_Click);
			this.btnModifyDn.Click += new System.EventHandler(this.btnModifyDn_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("SoftwareCategory.aspx?Action=Manage");
		}

		/// <summary>
		/// Acts only when Action is present. After either branch it writes a client-side redirect
		/// to the manage view, so the message shows before the page changes.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(null != Request.QueryString["Action"])
			{
				switch(Request.QueryString["Action"].Trim().ToLower() )
				{
					case "add":
						// The parent ID comes from the dropdown; int.Parse throws if the selected
						// value is not numeric.
						scDB.AddSoftCategory(txtCategoryName.Text, int.Parse(ddlSoftCategories.SelectedValue.Trim()), cbxActive.Checked, txtCategoryDesc.Text);
						Response.Write(WebUtils.ShowMsg("操作已成功"));

						break;
					case "modify":
						if(Request.QueryString["CategoryID"]!=null)
						{
							int CategoryID = int.Parse(Request.QueryString["CategoryID"]);
							scDB.UpdateSoftCategory(CategoryID, txtCategoryName.Text, int.Parse(ddlSoftCategories.SelectedValue), cbxActive.Checked, txtCategoryDesc.Text);
							Response.Write(WebUtils.ShowMsg("操作已成功"));
						}
						else
							Response.Write(WebUtils.ShowMsg("请重新操作"));
						break;
					default:
						break;
				}

				Response.Write(WebUtils.Redirect("SoftwareCategory.aspx?Action=Manage"));
			}
		}

		private void dgCategoryList_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				// Controls[0] is the grid's inner table, whose children are the rendered items,
				// header included. The loop stops once the header has been handled.
				foreach(DataGridItem dgItem in dgCategoryList.Controls[0].Controls)
				{		
					if (dgItem.ItemType != ListItemType.Header)	continue;
					CheckBox allCheckBox = (CheckBox)dgItem.FindControl("chkAll");
				
					System.Text.StringBuilder strScript = new System.Text.StringBuilder("<script language='javascript'> \n");
					strScript.Append("    function checkStatus() { \n");
					strScript.Append("        var bAll = true; \n");
					strScript.Append("        bAll = document.all('" + allCheckBox.ClientID + "').checked; \n");
					// Writes one assignment per data row, naming that row's chkItem by its
					// ClientID, so clicking chkAll sets every row's box to its own state.
					for(int i=0; i<this.dgCategoryList.Items.Count; i++)
						strScript.Append("        document.all('" + 
							this.dgCategoryList.Items[i].Cells[0].FindControl("chkItem").ClientID + "').checked" + 
							" = bAll; \n");

					strScript.Append("    } \n");
					strScript.Append("</script> \n");
					// Registered only once per page, under the key "checkStatus".
					if(!this.Page.IsClientScriptBlockRegistered("checkStatus"))
						this.Page.RegisterClientScriptBlock("checkStatus", strScript.ToString());

					allCheckBox.Attributes.Add("onclick","checkStatus()");
					break;
				}
			}
			catch
			{
				// Any failure above, such as a missing chkAll or chkItem, writes a message and a
				// script that sends the browser back one page.
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}

		private void btnModifyUp_Click(object sender, System.EventArgs e)
		{
			ModifyList();
		}
		
		private void btnModifyDn_Click(object sender, System.EventArgs e)
		{
			ModifyList();
		}

		/// <summary>
		/// 修改类别名和升序
		/// </summary>
		private void ModifyList()
		{
			// Saves each grid row with its edited name, sort value and active flag; the row's key
			// comes from DataKeys at the same index. int.Parse throws on an empty or non-numeric
			// sort box, which stops the loop at that row with the earlier rows already saved.
			for(int i=0; i<this.dgCategoryList.Items.Count; i++)
			{
				TextBox txtSort = (TextBox)dgCategoryList.Items[i].FindControl("txtSort");
				TextBox TBName = (TextBox)dgCategoryList.Items[i].FindControl("categoryName");
				CheckBox cbActive = (CheckBox)dgCategoryList.Items[i].FindControl("isActive");

				scDB.UpdateSoftCategory(int.Parse(dgCategoryList.DataKeys[i].ToString()), TBName.Text, int.Parse(txtSort.Text.Trim()), cbActive.Checked);
			}
			// Rebuilds the parent dropdown after all rows are updated.
			BindCategoryList();
		}
		
		private void btnDeleteUp_Click(object sender, System.EventArgs e)
		{
			DeleteList();
		}
		
		private void btnDeleteDn_Click(object sender, System.EventArgs e)
		{
			DeleteList();
		}

		private void DeleteList()
		{
			// Only writes a message; no category is removed.
			Response.Write(WebUtils.ShowMsg("暂不提供删除类别功能"));
		}
    }
}
