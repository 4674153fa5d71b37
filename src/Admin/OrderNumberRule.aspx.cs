/*
 * Edits the order number rule stored under config ID 1 as a pipe-separated string with three
 * fields: pattern, time format and number length.
 */
namespace quatetra.Admin
{
	using System;

	/// <summary>
	/// Summary description for OrderNumberRule.
	/// </summary>
	public class OrderNumberRule : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.TextBox txtOrderNumberRule;
    protected System.Web.UI.WebControls.TextBox txtTimeFormat;
    protected System.Web.UI.WebControls.TextBox txtOrderNum;
    protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
      AdminDB existAdmin = new AdminDB();
      if (existAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderNumberRule")<0)
      {
        Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
        Response.Write(WebUtils.Redirect("Main.aspx"));
        Response.End();
      }

      // Filling the boxes only on the first request keeps user input for the save postback.
      if(!IsPostBack)
      {
        ConfigDB configDB = new ConfigDB();
        
        string orderNumberRule=configDB.GetOrderNumberRule(1);
      
        string[] ar = orderNumberRule.Split('|');

        // With fewer than three fields the stored rule is reset to defaults, and the text boxes
        // stay empty for this request.
        if (ar.Length>2)
        {
          txtOrderNumberRule.Text = ar[0].ToString();
          txtTimeFormat.Text = ar[1].ToString();
          txtOrderNum.Text = ar[2].ToString();
        }
        else
          configDB.UpdateOrderNumberRule(1,"{Area}{Time}{Number}","yymmdd",6);  //重置为默认值
      }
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
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    private void btnSave_Click(object sender, System.EventArgs e)
    {
      ConfigDB configDB = new ConfigDB();
      // A non-numeric or empty length box makes int.Parse throw before anything is saved.
      configDB.UpdateOrderNumberRule(1, txtOrderNumberRule.Text.Trim(), txtTimeFormat.Text.Trim(), int.Parse(txtOrderNum.Text.Trim()));
      Response.Write(WebUtils.ShowMsg("设置成功"));
    }
	}
}
