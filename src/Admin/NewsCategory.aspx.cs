/*
 * Runs an admin page that lists, adds and edits news categories, picking its mode from the Action
 * query value (manage, add or modify) on first load. Manage mode binds the category grid, where
 * rows can be deleted one at a time or by checkbox, and their sort, name and active values can be
 * saved in bulk. Add and modify hide the grid and fill a parent-category drop-down indented by
 * depth. Save writes through the shared NewsCategoryDB instance, calls ResetAllNewsCategories and
 * then sends a client-side redirect back to manage mode.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text;

	/// <summary>
	///		NewsCategory 的摘要说明。
	/// </summary>
	public class NewsCategory : System.Web.UI.Page
	{
		#region "页面变量声明"
		// 声明模块公共变量
		protected Button btnDeleteUp;
		protected Button btnModifyUp;
		protected DataGrid dgCategoryList;
		protected Button btnDeleteDn;
		protected Button btnModifyDn;
		protected TextBox txtCategoryName;
		protected TextBox txtCategoryDesc;
		protected CheckBox cbxActive;
		protected Button btnSave;
		protected DropDownList ddlNewsCategories;
		protected Button btnBack;
		/// <summary>
		/// One data-access instance per request, shared by every handler on the page.
		/// </summary>
		private NewsCategoryDB ncDB = new NewsCategoryDB();
		private NewsCategoryDetails newsCategory = new NewsCategoryDetails();

		#endregion

		#region "页面载入"
		/// <summary>
		/// 页面载入
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding happens only on the first request that carries an Action; postbacks skip
			// this, so the handlers work with the rows and values posted back.
			if(!IsPostBack && Request.QueryString["Action"] != null) 
			{
				// Trim and lowercase let "Manage" or " modify " match; an unknown Action leaves
				// every control unbound.
				switch(Request.QueryString["Action"].Trim().ToLower())
				{
					case "manage":
						BindNewsCategoryList();
						break;
					case "add":
						dgCategoryList.Visible=false;
						BindCategoryList();
						break;
					case "modify":
						dgCategoryList.Visible=false;
						BindCategoryList();
						// Modify needs a numeric CategoryID in the query string; int.Parse throws
						// if it is missing or not a number.
						newsCategory = ncDB.GetNewsCategoryDetails(int.Parse(Request.QueryString["CategoryID"]));
						txtCategoryName.Text = newsCategory.CategoryName;
						txtCategoryDesc.Text = newsCategory.Readme;
						cbxActive.Checked = newsCategory.IsActive;
						break;
					default:
						break;
				}
			}
		}		

		/// <summary>
		/// 绑定分类列表(列表操作方式)
		/// </summary>
		private void BindNewsCategoryList()
		{
			// The grid and the drop-down are both filled from this sorted table; BindCategoryList
			// reads its Depth, CategoryName and CategoryID columns.
			DataTable dt = ncDB.GetSortCategories(true);
			dgCategoryList.DataSource = dt.DefaultView;
			dgCategoryList.DataBind();

			// Row attributes can only be added after DataBind, because the grid items exist only
			// once binding has run.
			for(int i=0;i<dgCategoryList.Items.Count;i++) 
			{			
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'"); 
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'"); 
			}
			// The grid has already built its items, so clearing the table afterwards leaves the
			// rendered rows in place.
			dt.Clear();
		}

		/// <summary>
		/// 绑定分类列表(添加和修改操作方式)
		/// </summary>
		private void BindCategoryList()
		{
			// Clearing first keeps repeated calls from adding duplicate entries.
			ddlNewsCategories.Items.Clear();

			DataTable dt = ncDB.GetSortCategories(true);

			// This entry is always first and has the value "0", which the save handler sends as
			// the parent ID of a top-level category.
			ListItem mListItem = new ListItem("作为一级分类","0");
			ddlNewsCategories.Items.Add(mListItem);

			// With no CategoryID in the query string, no item is marked selected, so the "0" entry
			// shows by default.
			string sParentID = "0";
			
			// 如果是添加子类则取得其父分类号
			if(Request.QueryString["CategoryID"] != null) 
			{			
				// In add mode CategoryID is the parent to add under. In modify mode it is replaced
				// by the edited category's parent, so editing category 7 whose parent is 3
				// preselects item "3".
				sParentID = Request.QueryString["CategoryID"];
				// 如果是修改则取当前分类的父分类号
				if(string.Compare(Request.QueryString["Action"], "Modify", true) == 0) sParentID = ncDB.GetParentID(int.Parse(Request.QueryString["CategoryID"])).ToString();
			}

			for(int i=0; i<dt.Rows.Count; i++) 
			{
				string strSpace="";
				// Each depth level adds one full-width space, so a Depth of 2 puts two spaces
				// before "├". The cast needs the Depth column to hold Int32 values.
				for(int j=0; j<(Int32)dt.Rows[i]["Depth"]; j++) strSpace +="　";
				ListItem mListItem2 = new ListItem(strSpace + "├" + dt.Rows[i]["CategoryName"].ToString(),dt.Rows[i]["CategoryID"].ToString());
				ddlNewsCategories.Items.Add(mListItem2);

				// 如果是编辑状态则需要处理选中状态
				if(Request.QueryString["CategoryID"] != null && dt.Rows[i]["CategoryID"].ToString() == sParentID) mListItem2.Selected = true;
			}		
			dt.Clear();
		}
		#endregion
		#region "Web 窗体设计器生成的代码"
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and click handlers are attached
		/// before those events fire.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnDeleteUp.Click += new System.EventHandler(this.btnDeleteUp_Click);
			this.btnModifyUp.Click += new System.EventHandler(this.btnModifyUp_Click);
			this.dgCategoryList.PreRender += new System.EventHandler(this.dgCategoryList_PreRender);
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.btnDeleteDn.Click += new System.EventHandler(this.btnDeleteDn_Click);
			this.btnModifyDn.Click += new System.EventHandler(this.btnModifyDn_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region "列表操作"

		/// <summary>
		/// 删除事件
		/// </summary>
		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			// The row's data key is the category ID; the grid is rebound afterwards so the deleted
			// row disappears.
			int iCategoryID = int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString());
			ncDB.DeleteNewsCategory(iCategoryID);
			BindNewsCategoryList();
		}
		#endregion
		
		#region "页面功能事件"
		/// <summary>
		/// 删除选中的项
		/// </summary>
		private void btnDeleteUp_Click(object sender, System.EventArgs e)
		{
			DeleteList();
		}

		/// <summary>
		/// 删除选中的项
		/// </summary>
		private void btnDeleteDn_Click(object sender, System.EventArgs e)
		{
			DeleteList();
		}

		/// <summary>
		/// 删除选中的项
		/// </summary>
		private void DeleteList()
		{
			// Every grid row must contain a CheckBox named chkItem. Checked rows are deleted one
			// at a time, and the grid is rebound only once, at the end.
			for(int i=0;i<dgCategoryList.Items.Count;i++) 
			{
				CheckBox chkTemp = (CheckBox)dgCategoryList.Items[i].FindControl("chkItem");							
				if(chkTemp.Checked) 
				{
					int iCategoryID = int.Parse(dgCategoryList.DataKeys[i].ToString());
					ncDB.DeleteNewsCategory(iCategoryID);
				}
			}
			BindNewsCategoryList();
		}

		/// <summary>
		/// 处理所有的修改
		/// </summary>
		private void btnModifyUp_Click(object sender, System.EventArgs e)
		{
			ModifyList();
		}

		/// <summary>
		/// 处理所有的修改
		/// </summary>
		private void btnModifyDn_Click(object sender, System.EventArgs e)
		{
			ModifyList();
		}

		/// <summary>
		/// 处理所有的修改
		/// </summary>
		private void ModifyList()
		{
			// Every row is written, whether or not it changed. A txtSort value that does not parse
			// as an int throws, and the rows before it have already been saved.
			for(int i=0;i<dgCategoryList.Items.Count;i++) 
			{			
				TextBox txtTemp = (TextBox)dgCategoryList.Items[i].FindControl("txtSort");
				TextBox txtName = (TextBox)dgCategoryList.Items[i].FindControl("categoryName");
				CheckBox chkActive = (CheckBox)dgCategoryList.Items[i].FindControl("isActive");
				ncDB.UpdateNewsCategory(int.Parse(dgCategoryList.DataKeys[i].ToString()), txtName.Text, int.Parse(txtTemp.Text.Trim()), chkActive.Checked);
			}
			BindCategoryList();
		}

		/// <summary>
		/// 保存事件
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Save does nothing without an Action in the query string.
			if(Request.QueryString["Action"] != null) 
			{
				switch(Request.QueryString["Action"].Trim().ToLower())
				{
					case "add":
						// The parent ID comes from the drop-down, where "0" means top level.
						ncDB.AddNewsCategory(txtCategoryName.Text, int.Parse(ddlNewsCategories.SelectedValue.Trim()), cbxActive.Checked, txtCategoryDesc.Text);
						Response.Write(WebUtils.ShowMsg("操作已成功"));
						break;
					case "modify":
						if(Request.QueryString["CategoryID"] != null)
						{					
							int iCategoryID = int.Parse(Request.QueryString["CategoryID"]);
							ncDB.UpdateNewsCategoryInfo(iCategoryID, txtCategoryName.Text, int.Parse(ddlNewsCategories.SelectedValue), cbxActive.Checked, txtCategoryDesc.Text);
							Response.Write(WebUtils.ShowMsg("操作已成功"));
						} else Response.Write(WebUtils.ShowMsg("请重新操作"));
						break;
					default:
						break;
				}
				// The reset runs after any Action value, including one that matches neither case.
				// The redirect is written into the response after the message, unlike the
				// server-side redirect in btnBack_Click.
				ncDB.ResetAllNewsCategories();
				Response.Write(WebUtils.Redirect("NewsCategory.aspx?Action=Manage"));
			}
		}

		/// <summary>
		/// 返回事件
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("NewsCategory.aspx?Action=Manage");
		}
		#endregion
		#region "全选处理"
		/// <summary>
		/// 全选复选框
		/// </summary>
		private void dgCategoryList_PreRender(object sender, System.EventArgs e)
		{
			// Any failure while building the script writes an error message and a script that
			// steps the browser back.
			try
			{
				// 加入"全选"复选框的处理代码
				foreach(DataGridItem _ditem in dgCategoryList.Controls[0].Controls)
				{
					if(_ditem.ItemType == ListItemType.Header)
					{
						CheckBox _cball = (CheckBox)_ditem.FindControl("chkAll");
						StringBuilder _jscript = new StringBuilder("<script language='javascript'> \n");
						_jscript.Append("    function checkStatus() { \n");						
						_jscript.Append("        var bAll = true; \n");
						_jscript.Append("        bAll = document.all('" + _cball.ClientID + "').checked; \n");
						for(int i=0;i<dgCategoryList.Items.Count;i++)
						{
							// One assignment is written per data row, using the ClientID of the
							// chkItem in the row's first cell, so three rows give three lines.
							_jscript.Append("        document.all('" + ((TableRow)dgCategoryList.Items[i]).Cells[0].FindControl("chkItem").ClientID + "').checked = bAll; \n");
						}
						_jscript.Append("    } \n");
						_jscript.Append("</script> \n");
						// The key check registers the script block at most once per request.
						if(!this.Page.IsClientScriptBlockRegistered("checkStatus")) this.Page.RegisterClientScriptBlock("checkStatus",_jscript.ToString());
						_cball.Attributes.Add("onclick","checkStatus()");
						// Only one header exists, so the search stops once it is found.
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
		#endregion

	}
}
