/*
 * Lists administrator accounts and lets a user holding the Manager power add or remove them. Every
 * request first checks the current member's admin record for that power and ends the response when
 * it is missing. On first load the Action query value picks the heading, and only Manage binds the
 * grid. Adding looks a member up by name and creates an admin row for it, and deleting removes a
 * row by its grid key unless its Flag is 3 or more.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
	/// <summary>
	/// Manager 的摘要说明。
	/// </summary>
	public class Manager : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.DataGrid dgAdmin;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtMemberAccount;
		protected System.Web.UI.WebControls.Button btnCancel;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面	
			AdminDB adminDB = new AdminDB();
			// The test is a substring search of the Power string, so "Manager" counts as held
			// wherever it occurs in it.
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Manager") < 0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				// Response.End stops the request here, so nothing below runs for a user without
				// the power.
				Response.End();
			}
			
			if (!IsPostBack)
			{
				if (Request.QueryString["Action"]!= null)
				{
					switch (Request.QueryString["Action"].Trim())
					{
						case "Manage":
							lblAction.Text = "管理员管理";
							BindManagers();						
							break;
						// Add and Modify only set the heading; neither of them binds the grid.
						case "Add":
							lblAction.Text = "管理员添加";
							break;
						case "Modify":
							lblAction.Text = "管理员修改";
							break;
						default :
							lblAction.Text = "<font color=red>非法操作</font>";
							break;
					}
				}
			}
		}
		private void BindManagers()
		{
			AdminDB adminDB = new AdminDB();
			System.Data.OleDb.OleDbDataReader myDataReader1 = adminDB.GetAdmins();			
			dgAdmin.DataSource = myDataReader1;
			dgAdmin.DataBind();
			// The reader is closed only after DataBind has read every row from it.
			myDataReader1.Close();
		}
		/// <summary>
		/// Takes the ID as text and parses it with int.Parse, which throws on a non-numeric value.
		/// </summary>
		public string GetMemberAccount(string memberID)
		{
			// 通过获取到的memberID得到对应会员的名称
			MemberDB memberDB = new MemberDB();
			return memberDB.GetMemberNameByMemberID(int.Parse(memberID));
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
			this.dgAdmin.DeleteCommand += new DataGridCommandEventHandler(this.dgAdmin_DeleteCommand);
			this.btnSave.Click += new EventHandler(this.btnSave_Click) ;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e) {
			Response.Redirect("Manager.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			MemberDB memberDB = new MemberDB();
			int memberID = memberDB.GetMemberIDByName(this.txtMemberAccount.Text.Trim());
			// A member counts as found only when the returned ID is positive; every new admin row
			// gets the fixed arguments 1 and "OrderManage".
			if (memberID > 0) {
				AdminDB adminDB = new AdminDB();
				adminDB.AddAdmin(1,"OrderManage", memberID);
				Response.Redirect("Manager.aspx?Action=Manage");
			}
			else
				Response.Write(WebUtils.ShowMsg("不存在此用户，请重新输入"));
		}

		private void dgAdmin_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// DataKeys holds one key per grid row, indexed the same way as the clicked item.
			int adminID = int.Parse(dgAdmin.DataKeys[e.Item.ItemIndex].ToString());
			AdminDB adminDB = new AdminDB();
			// Records whose Flag is 3 or more cannot be deleted; ManagerPower uses the same
			// threshold to guard power edits.
			if (adminDB.GetAdminDetails(adminID).Flag < 3) 
			{
				adminDB.DeleteAdmin(adminID);
				this.BindManagers();
			}
			else
				Response.Write(WebUtils.ShowMsg("此为超级管理员，不能删除"));
		}
	}
}
