/*
 * Lists members in a paged grid, filtered by keyword, search field and member group, for users
 * holding the MemberManage power. Every bind re-queries the full result, clamps the grid's page
 * index to the last page, binds, updates the pager text and adds hover colours to the rows. Row
 * deletion and bulk deletion both set a member's status to -1 and skip the member whose key is 1.
 * Another action toggles a member's status between 1 and 0, and every change is followed by a
 * rebind.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

namespace quatetra.Admin
{
	/// <summary>
	/// Member 的摘要说明。
	/// </summary>
	public class Member : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtKeyword;
		protected System.Web.UI.WebControls.DropDownList ddlSearch;
		protected System.Web.UI.WebControls.Button btnSearch;
		protected System.Web.UI.WebControls.DataGrid dgList;
		protected System.Web.UI.WebControls.DropDownList ddlGroup;
		protected System.Web.UI.HtmlControls.HtmlInputHidden funcID;
		protected System.Web.UI.WebControls.LinkButton ChangeMemberStatus;
		protected System.Web.UI.WebControls.Label lblPager;
		protected System.Web.UI.WebControls.TextBox txtPage;
		protected System.Web.UI.WebControls.Button btnJump;
		protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
		protected System.Web.UI.WebControls.Button btnDelete;
		MemberDB memberDB = new MemberDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面	
			AdminDB adminDB = new AdminDB();
			// Uses the same substring test and Response.End stop as the manager pages, here for
			// the MemberManage power.
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberManage") < 0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!IsPostBack)	
			{
				// The group list has to be filled before Bind, because Bind reads
				// ddlGroup.SelectedItem.
				BindMemberGroup();																	
                Bind();
			}
		}
		private void BindMemberGroup() {
			this.ddlGroup.Items.Clear();
			// The entry with value "0" comes first, so the default selection passes "0" as the
			// group filter.
			ListItem item = new ListItem("全部会员组", "0");
			this.ddlGroup.Items.Add(item);
			MemberGroupDB memberGroupDB = new MemberGroupDB();
			System.Data.OleDb.OleDbDataReader myDataReader = memberGroupDB.GetMemberGroups();
			while (myDataReader.Read())
			{
				// Column 1 of the reader gives the shown text and column 0 gives the value.
				item = new ListItem(myDataReader[1].ToString(), myDataReader[0].ToString());
				this.ddlGroup.Items.Add(item);
			}
			myDataReader.Close();
		}

		private void Bind()
		{
			// The three filter values come straight from the search controls, so paging and
			// jumping keep whatever filter is currently entered.
			System.Data.DataTable dt = memberDB.GetMembers(txtKeyword.Text.Trim(), ddlSearch.SelectedItem.Value, ddlGroup.SelectedItem.Value).Tables[0];

			// Gives the index of the last page, rounded up. For example, 25 rows with PageSize 10
			// give (25+9)/10-1 = 2, and 0 rows give -1, which is raised to 0. Lowering
			// CurrentPageIndex keeps the grid on an existing page after a new search or after
			// deletions shrink the result.
			int lastPage = Math.Max((dt.Rows.Count + dgList.PageSize - 1) / dgList.PageSize - 1, 0);
			if (dgList.CurrentPageIndex > lastPage) dgList.CurrentPageIndex = lastPage;
			dgList.DataSource = dt;
			dgList.DataBind();

			// The page number is passed one-based.
			SetPagerInfo("dgList", dt.Rows.Count, dgList.CurrentPageIndex+1, dgList.PageSize);	

			for (int i = 0; i < dgList.Items.Count; i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
		}
		/// <summary>
		/// Counts pages by ceiling division: 25 rows of 10 give 2 remainder 5, so 3 pages, and 0
		/// rows give 0 pages. It also stores in the controlID hidden field the ID of the grid that
		/// the jump box acts on.
		/// </summary>
		private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize) {
			this.controlID.Value = controlID;
			int pageCount = total / pagesize;
			int remainder =	 total % pagesize;//取余数
			if(remainder!=0)	pageCount++;
			lblPager.Text = "会员总数：<font color=blue>" + total.ToString() + "</font>个，一共<font color=blue>" + pageCount.ToString() + "</font>页，当前页：<font color=red>" + currentPage + "</font>";
		}
		/// <summary>
		/// funcID carries the member ID as text. A status of 1 becomes 0, and any other status
		/// becomes 1.
		/// </summary>
		public void ChangeMemberStatus_Click(Object sender, EventArgs e) {
			int memberID = int.Parse(funcID.Value);
			MemberDetails memberDetails = memberDB.GetMemberDetails(memberID);
			memberDB.UpdateMemberStatus(memberID, memberDetails.Status==1 ? 0 : 1);
			Bind();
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
			this.dgList.DeleteCommand += new DataGridCommandEventHandler(this.dgList_DeleteCommand);

			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// A new search always starts on the first page.
			dgList.CurrentPageIndex = 0;
			Bind();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Key 1 is refused; any other member gets status -1 rather than a delete call.
			if(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString())!=1)
			{
				memberDB.UpdateMemberStatus(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()), -1);
				Bind();
			}
			else
				Response.Write(WebUtils.ShowMsg("超级管理员不可以删除"));
		}

		private void btnJump_Click(object sender, System.EventArgs e)
		{
			// Finds the grid by the ID that SetPagerInfo stored, then turns the one-based page
			// number typed in the box into an index.
			DataGrid dg = (DataGrid)this.FindControl(controlID.Value.Trim());
			try
			{
				dg.CurrentPageIndex = int.Parse(txtPage.Text.Trim())-1;
				// Bind lowers an index past the last page to the last page.
				Bind();
			}
			catch
			{
				// Any failure, such as non-numeric text, writes a message and a script that steps
				// the browser back one page.
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
				Response.Write("<script language=javascript>history.back(1)</script>");
			}
		}

		private void dgList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			this.dgList.CurrentPageIndex = e.NewPageIndex;
            Bind();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			int selectedCount = 0;
			for (int i = 0; i < dgList.Items.Count; i++)
			{
				CheckBox deleteCheckbox;
				deleteCheckbox = (CheckBox)dgList.Items[i].FindControl("deleteCheckbox");
				// Rows with key 1 are skipped even when ticked, and they are not counted.
				if (deleteCheckbox.Checked && int.Parse(dgList.DataKeys[i].ToString()) != 1)
				{
					selectedCount = selectedCount + 1;
					memberDB.UpdateMemberStatus(int.Parse(dgList.DataKeys[i].ToString()), -1);
				}
			}

			// No rebind happens when nothing was counted, including when only key 1 was ticked; a
			// message is shown instead.
			if (selectedCount != 0)
			{
				Bind();
			}
			else
				Response.Write(WebUtils.ShowMsg("请选择会员再进行删除操作"));
		}
	}
}
