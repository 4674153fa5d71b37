/*
 * Adds a link or, when LinkID is in the query string, edits that link's name, URL, remark, logo
 * and top flag. Page_Load checks the "Link" right and fills the form in edit mode on the first
 * request. btnSave_Click requires a name and then adds or updates, and the cancel button returns
 * to the matching page.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using quatetra;
	using PayPal.Web.Controls;

	/// <summary>
	///		LinkAdd 的摘要说明。
	/// </summary>
	public class LinkAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtUrl;
		protected System.Web.UI.WebControls.TextBox txtLogo;
		protected System.Web.UI.WebControls.TextBox txtremark;
		protected System.Web.UI.WebControls.CheckBox cbTop;

		LinkDB linkDB=new LinkDB();
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB = new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Link")<0)
			{
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!IsPostBack)
			{
				if(Request.QueryString["LinkID"]!=null)
					BindDetail();
			}
		}

		private void BindDetail()
		{
			lbTitle.Text="友情链接编辑";
			int linkID=int.Parse(Request.QueryString["LinkID"]);
			LinkDetails linkDetails=linkDB.GetLinkDetails(linkID);
			txtName.Text=linkDetails.Name;
			txtLogo.Text=linkDetails.Logo;
			txtremark.Text=linkDetails.Remark;
			txtUrl.Text=linkDetails.Url;
			cbTop.Checked=linkDetails.Home;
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
			int LinkID=0;

			if(txtName.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("网站名称必须填写"));
			}
			else
			{	
				if(Request.QueryString["LinkID"]==null)
				{
					// New links are stored with the current time, the top flag and a final
					// argument of true.
					LinkID=linkDB.AddLink(txtName.Text.Trim(),txtUrl.Text.Trim(),txtremark.Text.Trim(),txtLogo.Text.Trim(),
						DateTime.Now,cbTop.Checked,true);
				}
				else	//编辑时
				{
					int alinkID=int.Parse(Request.QueryString["LinkID"]);
					// The stored record supplies AddTime, Sort and Passed, so editing changes only
					// the fields on the form and the top flag.
					LinkDetails alinkDetails=linkDB.GetLinkDetails(alinkID);
					LinkID=linkDB.UpdateLink(alinkID,txtName.Text.Trim(),txtUrl.Text.Trim(),txtremark.Text.Trim(),txtLogo.Text.Trim(),
						alinkDetails.AddTime,alinkDetails.Sort,cbTop.Checked,alinkDetails.Passed);
				}	

				ConfigDB cDB = new ConfigDB();
			
				Response.Write(WebUtils.ShowMsg("操作成功!"));
			}			
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Edit mode goes back to the list with the same type filter, and add mode reloads an
			// empty form.
			if(Request.QueryString["LinkID"]!=null)
				Response.Redirect("Link.aspx?type="+Request.QueryString["type"]);
			else
				Response.Redirect("LinkAdd.aspx");
		}
	}
}
