/*
 * Adds a new poll or, when PollID is in the query string, edits an existing one. Items are typed
 * one per line, stored with "\r" separators, and turned back into "\r\n" when shown for editing.
 * Every save writes a fresh vote string of zeros with one entry per item, so editing a poll resets
 * its counts. A confirm prompt on the save button warns about this.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;



	public class PollAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.DropDownList ddlinIndex;
		protected System.Web.UI.WebControls.DropDownList ddlMultiple;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtItem;
		protected System.Web.UI.WebControls.TextBox txtTitle;
        PollDB pollDB = new PollDB();
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB=new AdminDB();
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			if(adminDetails.Power.IndexOf("Poll")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}		
			if(!Page.IsPostBack && Request.QueryString["PollID"] != null)
			{
                this.BindDetail();
                // Warns that saving an edit resets the votes, because btnSave_Click always writes
                // an all-zero vote string.
                btnSave.Attributes.Add("onclick", "javascript:return confirm('本次操作将初始化投票数据,确认修改吗？');");
			}
		}

		private void BindDetail()
		{
            PollDetails pollDetails = pollDB.GetPollDetails(Int32.Parse(Request.QueryString["PollID"]));
			lbTitle.Text="投票编辑";
			txtTitle.Text = pollDetails.Title;
			// Items are stored with bare "\r" separators, so each becomes "\r\n" to show one item
			// per line in the text box.
			txtItem.Text = pollDetails.Items.Replace("\r","\r\n");
			ddlMultiple.SelectedValue=pollDetails.Multiple ? "True" : "False";
			ddlinIndex.SelectedValue=pollDetails.inIndex ? "True" : "False";
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(txtTitle.Text == "")
				Response.Write(WebUtils.ShowMsg("内容必须填写"));
			else if(txtItem.Text == "")
				Response.Write(WebUtils.ShowMsg("投票项必须填写"));
			else 
			{
				string s=txtItem.Text.Trim();
				// Splitting the "\r\n" text on '\r' leaves a leading '\n' on later pieces, but the
				// piece count still equals the line count. For example, "A\r\nB\r\nC" gives 3
				// pieces and v becomes "0,0,0".
				string[] ar=s.Split('\r');
				string v="";
				for(int i=0;i<=ar.Length-1;i++)
					v+="0,";
                // Split always returns at least one element, so v always ends with a comma that is
                // removed here.
                if (ar.Length != 0) v = v.Remove(v.Length - 1, 1);

                // No PollID means a new poll. Otherwise the existing poll is overwritten with the
                // new title, items, zeroed votes and both flags.
                if (Request.QueryString["PollID"] == null)
                {
                    pollDB.AddPoll(txtTitle.Text.Trim(),
                        txtItem.Text.Trim().Replace("\r\n", "\r"),
                        v,
                        Boolean.Parse(ddlMultiple.SelectedItem.Value),
                        Boolean.Parse(ddlinIndex.SelectedItem.Value)
                    );
                }
                else
                {
                    PollDetails pollDetails = pollDB.GetPollDetails(Int32.Parse(Request.QueryString["PollID"]));
                    pollDB.UpdatePoll(Int32.Parse(Request.QueryString["PollID"]),
                        txtTitle.Text.Trim(),
                        txtItem.Text.Trim().Replace("\r\n", "\r"),
                        v,
                        Boolean.Parse(ddlMultiple.SelectedItem.Value),
                        Boolean.Parse(ddlinIndex.SelectedItem.Value)
                    );
                }

                ConfigDB config = new ConfigDB();
                Response.Write(WebUtils.ShowMsg("操作成功!"));
			}
		}
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel clears the add form by reloading it, or leaves edit mode back to the poll
            // list.
            if (Request.QueryString["PollID"] == null)
            {
                Response.Redirect("PollAdd.aspx");
            }
            else
            {
                Response.Redirect("Poll.aspx");
            }
        }
    }
}
