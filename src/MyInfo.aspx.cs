/*
 * Lets the signed-in member edit contact details and the password-recovery question and answer. On
 * the first request, Page_Load fills the boxes from the current member. The button handler
 * validates the email and question fields, saves them through MemberDB.UpdateMember, and refreshes
 * Session["CurrentUser"] from the database. GetLevel turns a group ID into a label for the markup.
 */
namespace quatetra
{
	using System;
	using System.Configuration;

	public class MyInfo : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtQuestion;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQQ;
		protected System.Web.UI.WebControls.TextBox txtICQ;
		protected System.Web.UI.WebControls.TextBox txtMSN;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.WebControls.TextBox txtEmail;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(WebUtils.CurrentUser==null)
				Response.Redirect("Login.aspx?ReturnUrl=/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyInfo.aspx");
			else
			{
				ConfigDB configDB=new ConfigDB();
				config=configDB.GetSystemConfig();

				if(WebUtils.CurrentUser!=null)
				{
					user=WebUtils.CurrentUser;
					if(WebUtils.CurrentUser.Name=="anonymous")
					{
						Response.Write(GetResourceString("MsgPleaseSignInFirst"));
						Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
						Response.End();
					}
				}
				
				// Filling the boxes only on the first request keeps the member's edits from being
				// overwritten before btnRegister_Click reads them on postback.
				if(!IsPostBack)
				{
					txtAnswer.Text=user.Answer;
					txtQuestion.Text=user.Question;
					txtICQ.Text=user.ICQ;
					txtMSN.Text=user.MSN;
					txtQQ.Text=user.QQ;
					txtEmail.Text=user.Email;
				}
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			if (cssMember.Trim()=="")
				return defaultCss;
			else
				return cssMember;
		}

		public string GetTitlePic(string picMember,string title)
		{
			if(picMember.Trim()!="")
			{
				return "<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				return "<span class=tt>"+title+"</span>";
			}
		}

		public string GetLevel(string groupID)
		{
			// Group "0" gives the NormalMember label with no lookup. Any other value must parse as
			// an int; its group's Discount is divided by 10 and shown with one decimal place. For
			// example, Discount "85" gives "8.5" inside the DiscountInfo format, after the group
			// name.
			if(groupID=="0")
				return GetResourceString("NormalMember");
			else
			{
				MemberGroupDB memberGroupDB=new MemberGroupDB();
				MemberGroupDetails memberGroupDetails=memberGroupDB.GetMemberGroupDetails(int.Parse(groupID));

				return memberGroupDetails.GroupName+string.Format(GetResourceString("DiscountInfo"),string.Format("{0:f1}",decimal.Parse(memberGroupDetails.Discount)/10)); 
			}
		}

		public ConfigDetails config=new ConfigDetails();
		public MemberDetails user=new MemberDetails();

		public string GetItemPic(string picMember,string title)
		{
			if(picMember.Trim()!="")
			{
				return "<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				return "<img src=images/items.gif border=0>";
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			int errorCount=0;
			
			int posA=txtEmail.Text.IndexOf("@");
			int posB=txtEmail.Text.LastIndexOf(".");
			int posC=txtEmail.Text.IndexOf(" ");
			int Len=txtEmail.Text.Length;

			if(posA<1||posB<posA||Len-posB<=2||posC!=-1)
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgEmailIncorrect")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyInfo.aspx"));
			}
			
			if(txtQuestion.Text==""||txtAnswer.Text=="")
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgQuestionAndAnswerRequest")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyInfo.aspx"));
			}

			// Both checks always run, and each failure writes its own message and redirect; the
			// update happens only when neither failed.
			if(errorCount==0)
			{
				MemberDB memberDB=new MemberDB();
				// The arguments go in the order answer, question, ICQ, MSN, QQ, email, all
				// trimmed, keyed by the current user's member ID.
				memberDB.UpdateMember(WebUtils.CurrentUser.MemberID,txtAnswer.Text.Trim(),txtQuestion.Text.Trim(),txtICQ.Text.Trim(),txtMSN.Text.Trim(),txtQQ.Text.Trim(),txtEmail.Text.Trim());											

				// Re-reading the member from the database replaces the object stored under this
				// session key, so it matches the row just saved.
				Session["CurrentUser"]=memberDB.GetMemberDetails(WebUtils.CurrentUser.MemberID);
				
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyInfo.aspx"));
			}
		}
	}
}
