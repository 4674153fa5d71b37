/*
 * Lets an administrator edit one of the site's email templates in a rich-text editor, chosen by
 * the numeric "type" in the query string. Page_Load first points the editor's image gallery at the
 * configured upload folder. It then turns away admins whose Power string lacks "Email", and on the
 * first request loads the stored template plus a title and a help list of placeholders.
 * btnSave_Click writes the editor text back under the same type, either inserting or updating.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using System.Configuration;
	using FreeTextBoxControls;
	using quatetra;
	using PayPal.Web.Controls;

	/// <summary>
	///		Email 的摘要说明。
	/// </summary>
	public class Email : System.Web.UI.Page
	{
		protected FreeTextBoxControls.FreeTextBox ftbContent;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lbHelp;
		protected System.Web.UI.WebControls.Label lbTitle;
		/// <summary>
		/// Public, and overwritten in Page_Load with the stored system configuration, whose Path
		/// feeds the gallery path.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			config=new ConfigDB().GetSystemConfig();
			ftbContent.ImageGalleryPath = ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";

			AdminDB adminDB = new AdminDB();
			// IndexOf is a plain substring test. Response.End stops the request after the message
			// and redirect script are written, so nothing below runs for an admin without the
			// right.
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Email")<0)
			{
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!IsPostBack)
			{
				string type = Request.QueryString["type"];

				EmailDB emailDB = new EmailDB();
				EmailDetails emailDetails = emailDB.GetEmailDetails(int.Parse(type));
				
				ftbContent.Text = emailDetails.Centent;

				// Types 1 to 5 each set a title and list the placeholders that template supports.
				// Any other value leaves both labels as the markup declares them.
				if(type=="1")
				{
					lbTitle.Text="注册邮件";
                    lbHelp.Text = "[Name]代表用户名<br>[Password]代表密码<br>[AddTime]代表注册时间";
				}
				if(type=="2")
				{
					lbTitle.Text="忘记密码";
					lbHelp.Text="[Password]代表密码";
				}
				if(type=="3")
				{
					lbTitle.Text="订单邮件";
                    lbHelp.Text = "[OrderNumber]代表订单号<br>[Pay]代表需付款<br>[Order]代表订单内容";
                }
				if(type=="4")
				{
					lbTitle.Text="库存警告";
					lbHelp.Text="[ProductName]代表商品名称<br>[ProductID]代表商品ID<br>[Storage]代表库存量";
				}
				if(type=="5")
				{
					lbTitle.Text="留言反馈";
					lbHelp.Text="[Review]代表顾客留言<br>[Reply]代表商家回复";
				}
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
			EmailDB emailDB = new EmailDB();
            // The query-string type stays in the URL across the postback. A count of 0 means no
            // row exists yet for that type, so it inserts; otherwise it updates.
            if (emailDB.GetEmailIDCount(int.Parse(Request.QueryString["type"])) == 0) emailDB.AddEmail(int.Parse(Request.QueryString["type"]), ftbContent.Text);
            else emailDB.UpdateEmail(int.Parse(Request.QueryString["type"]), ftbContent.Text);
            Response.Write(WebUtils.ShowMsg("保存成功"));
		}
	}
}
