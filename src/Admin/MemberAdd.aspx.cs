/*
 * Adds a member, or edits one when the MemberID query value is present, for users holding the
 * MemberManage power. In edit mode, the first load copies the stored member into the form after
 * the group list has been filled. Saving without a MemberID runs a chain of form checks, each of
 * which writes a message and returns on failure, then checks that the name and email are unused
 * before calling AddMember. Saving with a MemberID runs only the uniqueness checks and calls one
 * of two UpdateMember overloads, depending on whether the password text changed, carrying the
 * other fields over from the stored record.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
	/// <summary>
	/// MemberAdd 的摘要说明。
	/// </summary>
	public class MemberAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtPassword2;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.CheckBox cbxHideEmail;
		protected System.Web.UI.WebControls.TextBox txtQuestion;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQQ;
		protected System.Web.UI.WebControls.TextBox txtICQ;
		protected System.Web.UI.WebControls.TextBox txtMSN;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.DropDownList ddlGroup;
		protected System.Web.UI.WebControls.TextBox txtScore;

		MemberDB memberDB = new MemberDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面	
			AdminDB adminDB = new AdminDB();
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberManage") < 0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if (!IsPostBack)	
			{
				// Filled before Bind, because Bind selects the member's group by its value in this
				// list.
				BindMemberGroup();
				if (Request.QueryString["MemberID"] != null)
					Bind();																		
			}
		}

		private void BindMemberGroup() {
			this.ddlGroup.Items.Clear();
			// The entry with value "0" comes first, so a new member defaults to group "0".
			ListItem item1 = new ListItem("普通会员组", "0");
			ddlGroup.Items.Add(item1);
			MemberGroupDB memberGroupDB = new MemberGroupDB();
			System.Data.OleDb.OleDbDataReader myDataReader = memberGroupDB.GetMemberGroups();
			while (myDataReader.Read())
			{
				item1 = new ListItem(myDataReader[1].ToString(), myDataReader[0].ToString());
				this.ddlGroup.Items.Add(item1);
			}
			myDataReader.Close();
		}

		private void Bind()
		{
			MeltaRoMD5 MD5 = new MeltaRoMD5();
			// int.Parse throws when MemberID is not numeric.
			MemberDetails memberDetails = memberDB.GetMemberDetails(int.Parse(Request.QueryString["MemberID"]));

			this.lbTitle.Text = "会员编辑";
			this.txtName.Text = memberDetails.Name;
			this.txtPassword.Text = memberDetails.Password;
			this.txtPassword2.Text = memberDetails.Password;
			this.txtEmail.Text = memberDetails.Email;
			this.cbxHideEmail.Checked = memberDetails.HideEmail;
			this.txtQuestion.Text = memberDetails.Question;
			this.txtAnswer.Text = memberDetails.Answer;
			this.txtScore.Text = memberDetails.Score.ToString();
			this.txtQQ.Text = memberDetails.QQ;
			this.txtICQ.Text = memberDetails.ICQ;
			this.txtMSN.Text = memberDetails.MSN;
			// The setter needs an existing item with that value, so a GroupId with no matching
			// entry from BindMemberGroup fails here.
			this.ddlGroup.SelectedValue = memberDetails.GroupId;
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// A missing MemberID means a new member is being added.
			if (Request.QueryString["MemberID"] == null) {
				if (this.txtName.Text == "")
				{
					Response.Write(WebUtils.ShowMsg("用户名必须填写"));
					return;
				}                    				
				if (this.txtPassword.Text == "" || this.txtPassword.Text != this.txtPassword2.Text) {
					Response.Write(WebUtils.ShowMsg("密码填写不正确"));
					return;
				}
				int atIndex = this.txtEmail.Text.IndexOf("@");
				int dotIndex = this.txtEmail.Text.LastIndexOf(".");
				int spaceIndex = this.txtEmail.Text.IndexOf(" ");
				int length = this.txtEmail.Text.Length;
				if (atIndex < 1 || dotIndex < atIndex || length - dotIndex <= 2 || spaceIndex != -1) { 
					Response.Write(WebUtils.ShowMsg("Email填写不正确"));
					return;
				} 		
				if (this.txtQuestion.Text == "" || this.txtAnswer.Text == "")	{
					Response.Write(WebUtils.ShowMsg("找回密码问题和找回密码答案必须填写"));
					return;
				}
				// The question and answer must differ, compared exactly as typed.
				if (this.txtQuestion.Text == this.txtAnswer.Text) {
					Response.Write(WebUtils.ShowMsg("找回密码问题和找回密码答案不能相同"));
					return;
				}
				try {
					// The score is parsed here only to reject non-numeric input before any
					// database call; it is parsed again for AddMember.
					int score = int.Parse(this.txtScore.Text.Trim());
				}
				catch {
					Response.Write(WebUtils.ShowMsg("积分填写不正确"));
					return;
				}


				// Name and email uniqueness is checked only after every form check has passed.
				if (memberDB.MemberNameExist(this.txtName.Text.Trim())) {
					Response.Write(WebUtils.ShowMsg("用户名已被使用，请重新选择"));
					return;
				}										
				if (memberDB.MemberEmailExist(this.txtEmail.Text.Trim())) {
					Response.Write(WebUtils.ShowMsg("电子邮件地址已被使用，请重新选择"));
					return;
				}
				// Form fields are passed trimmed; the remaining arguments are fixed values, the
				// name repeated and the current time.
				int memberID = memberDB.AddMember(this.txtName.Text.Trim(),  
					this.txtPassword.Text.Trim(), 
					this.txtEmail.Text.Trim(), 
					this.cbxHideEmail.Checked, 
					this.ddlGroup.SelectedItem.Value,
					"",
					DateTime.Now, 
					this.txtQQ.Text.Trim(),
					this.txtICQ.Text.Trim(),
					this.txtMSN.Text.Trim(),
					this.txtQuestion.Text.Trim(),
					this.txtAnswer.Text.Trim(), 
					true,
					DateTime.Now,
					this.txtName.Text.Trim(),
					DateTime.Now,
					1,
					"nophoto.gif",
					"暂无自我介绍",
					0,
					int.Parse(this.txtScore.Text.Trim()),
					1);
				Response.Write(WebUtils.ShowMsg("添加成功"));

			}					
			else {   //编辑
				// In edit mode only the two uniqueness checks below guard the save, and int.Parse
				// on the score throws on non-numeric text.
				MemberDetails memberDetails = memberDB.GetMemberDetails(int.Parse(Request.QueryString["MemberID"]));
				if (memberDB.MemberNameExist(this.txtName.Text.Trim(), int.Parse(Request.QueryString["MemberID"]))) {
					Response.Write(WebUtils.ShowMsg("用户名已被使用，请重新选择"));
					return;
				}										
				// The non-short-circuit & evaluates both sides. The error appears only when the
				// email is reported as taken and also differs, ignoring case, from this member's
				// current email.
				if (memberDB.MemberEmailExist(this.txtEmail.Text.Trim(), int.Parse(Request.QueryString["MemberID"])) & memberDetails.Email.ToLower() != this.txtEmail.Text.Trim().ToLower()) {
					Response.Write(WebUtils.ShowMsg("电子邮件地址已被使用，请重新选择"));
					return;
				}
				// The password is compared trimmed and lowercased, so stored "Abc" and typed "abc
				// " count as unchanged and the overload without a password is used. A changed
				// password is passed on in lowercase.
				string password2 = txtPassword.Text.Trim().ToLower();	//	新密码
				if (this.txtPassword.Text.Trim().ToLower() != memberDetails.Password.Trim().ToLower())
					memberDB.UpdateMember(int.Parse(Request.QueryString["MemberID"]), 
						this.txtName.Text.Trim(),
						password2,
						this.txtEmail.Text.Trim(), 
						this.cbxHideEmail.Checked, 
						this.ddlGroup.SelectedItem.Value,
						memberDetails.Remarks,
						memberDetails.AddDate, 
						this.txtQQ.Text.Trim(),
						this.txtICQ.Text.Trim(),
						this.txtMSN.Text.Trim(),
						this.txtQuestion.Text.Trim(),
						this.txtAnswer.Text.Trim(), 
						memberDetails.Sex,
						memberDetails.Birthday,
						memberDetails.Realname,
						memberDetails.LastLog,
						memberDetails.LogTimes,
						memberDetails.Photo,
						memberDetails.Introduction,
						int.Parse(this.txtScore.Text.Trim()),
						memberDetails.AdvancePayment,
						memberDetails.Status);
				else {
					// Takes the same fields as the call above, minus the password, so the stored
					// password is not part of this update.
					memberDB.UpdateMember(int.Parse(Request.QueryString["MemberID"]),
						this.txtName.Text.Trim(),
						this.txtEmail.Text.Trim(), 
						this.cbxHideEmail.Checked, 
						this.ddlGroup.SelectedItem.Value,
						memberDetails.Remarks,
						memberDetails.AddDate, 
						this.txtQQ.Text.Trim(),
						this.txtICQ.Text.Trim(),
						this.txtMSN.Text.Trim(),
						this.txtQuestion.Text.Trim(),
						this.txtAnswer.Text.Trim(), 
						memberDetails.Sex,
						memberDetails.Birthday,
						memberDetails.Realname,
						memberDetails.LastLog,
						memberDetails.LogTimes,
						memberDetails.Photo,
						memberDetails.Introduction,
						int.Parse(this.txtScore.Text.Trim()),
						memberDetails.AdvancePayment,
						memberDetails.Status);
				}            				
				Response.Write(WebUtils.ShowMsg("编辑成功"));
			}
		}

		/// <summary>
		/// Adding goes back to an empty add form, and editing goes back to the member list.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (Request.QueryString["MemberID"] == null)
				Response.Redirect("MemberAdd.aspx");
			else
				Response.Redirect("Member.aspx");
		}
	}
}
