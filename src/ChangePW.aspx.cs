/*
 * Lets a signed-in member change the password. Page_Load sends visitors without a session user to
 * Login with a return address, and ends the response for a user named anonymous. On submit, the
 * MD5 hash of the old password is checked against the session user's stored hash before the new
 * hash is saved and the session user is reloaded.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	/// ChangePW 的摘要说明。
	/// </summary>
	public class ChangePW : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtOldPW;
		protected System.Web.UI.WebControls.TextBox txtNewPW;
		protected System.Web.UI.WebControls.TextBox txtCPW;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(WebUtils.CurrentUser!=null)
			{
				//取得系统设置情况
				ConfigDB configDB=new ConfigDB();
				config=configDB.GetSystemConfig();
			
				if (WebUtils.CurrentUser!=null)
				{
					user=WebUtils.CurrentUser;
					if (WebUtils.CurrentUser.Name=="anonymous")
					{
						Response.Write(GetResourceString("MsgPleaseSignInFirst"));
						Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx"));
						Response.End();
					}
				}
			}
			else
			{
				// The return address brings the visitor back to this page after signing in.
				Response.Redirect("Login.aspx?ReturnUrl=/" + ConfigurationSettings.AppSettings["ShopFolder"] + "ChangePW.aspx");
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		#region Web 窗体设计器生成的代码

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			return cssMember.Trim()==""?defaultCss:cssMember;
		}

		public string GetTitlePic(string picMember,string title)
		{

			if (picMember.Trim()!="")
				return  "<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				return "<span class=tt>" + title + "</span>";
		}

		/// <summary>
		/// Works like GetTitlePic, but shows a generic item image without alt text when no picture
		/// is set.
		/// </summary>
		public string GetItemPic(string picMember,string title)
		{
			if (picMember.Trim()!="")
				return  "<img src=" + picMember + " border=0 alt=" + title + ">";
			else
				return "<img src=images/items.gif border=0>";
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN:该调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			MeltaRoMD5 pMD5 = new MeltaRoMD5();
			// The trimmed old password, hashed with length 16, must equal the stored Password, and
			// the new password must not be empty. Both failures and a confirmation mismatch show
			// the same message.
			if (pMD5.MD5Encrypt(txtOldPW.Text.Trim(),16)!=WebUtils.CurrentUser.Password
				|| txtNewPW.Text=="")
			{
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPasswordIncorrect")));
				Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "ChangePW.aspx"));
				return;
			}

			if (txtNewPW.Text!=txtCPW.Text)
			{
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPasswordIncorrect")));
				Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "ChangePW.aspx"));
				return;
			}
			
			MemberDB myUser= new MemberDB();
			// Saves the hash of the trimmed new password, then reloads the member into
			// Session["CurrentUser"] so the session copy carries the new hash.
			myUser.UpdatePW(WebUtils.CurrentUser.MemberID,pMD5.MD5Encrypt(txtNewPW.Text.Trim(),16));
			Session["CurrentUser"] = myUser.GetMemberDetails(WebUtils.CurrentUser.MemberID);
			Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));
			Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "ChangePW.aspx"));
		}

		/// <summary>
		/// Public for the markup; user is set in Page_Load only for a signed-in visitor.
		/// </summary>
		public ConfigDetails config=new ConfigDetails();	
		public MemberDetails user=new MemberDetails();

}
}
