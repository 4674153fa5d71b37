/*
 * Edits the download-system settings. On the first request, Page_Load copies the six fields
 * returned by SoftDownConfigDB.GetSoftDownConfig into text boxes. btnSave_Click writes the six box
 * values back through UpdateSoftDownConfig and then shows a message.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace quatetra.Admin
{
    /// <summary>
    /// 软件下载系统设置页
    /// </summary>
    public class SoftwareConfig :System.Web.UI.Page
    {
	
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtSiteName;
		protected System.Web.UI.WebControls.TextBox txtLicenceType;
		protected System.Web.UI.WebControls.TextBox txtSoftwareLanguage;
		protected System.Web.UI.WebControls.TextBox txtSoftwareType;
		protected System.Web.UI.WebControls.TextBox txtSystem;
		protected System.Web.UI.WebControls.TextBox txtDefaultSystem;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Filling the boxes only on the first request keeps a postback from overwriting the
			// user's edits before btnSave_Click reads them.
			if(!IsPostBack)
			{
				SoftDownConfigDB db = new SoftDownConfigDB();
				SoftDownConfigDetails scDetails = db.GetSoftDownConfig();
				txtSiteName.Text = scDetails.SiteName;
				txtLicenceType.Text = scDetails.LicenceType;
				txtSoftwareLanguage.Text = scDetails.SoftwareLanguage;
				txtSoftwareType.Text = scDetails.SoftwareType;
				txtSystem.Text = scDetails.System;
				txtDefaultSystem.Text = scDetails.DefaultSystem;
			}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SoftDownConfigDB db = new  SoftDownConfigDB();

			// Arguments go in the same order the boxes were filled, and values are passed exactly
			// as typed, without trimming.
			db.UpdateSoftDownConfig(txtSiteName.Text,txtLicenceType.Text, 
				txtSoftwareLanguage.Text, txtSoftwareType.Text, txtSystem.Text, txtDefaultSystem.Text);

			Response.Write( WebUtils.ShowMsg("修改成功"));

		}
    }
}
