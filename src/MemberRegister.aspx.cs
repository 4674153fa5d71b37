/*
 * Handles new-member sign-up. btnRegister_Click runs every validation rule and writes a message
 * plus a redirect back to this page for each failure; it creates the member only when no rule
 * failed. The redirect carries the entered fields in the query string, so BindInfo can refill the
 * form on the next first load. After a successful insert, the new member's details go into
 * Session["CurrentUser"] and a welcome email built from template 1 is attempted. Page_Load loads
 * the system configuration on every request so the markup can read config.
 */
namespace quatetra
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Configuration;

	public class MemberRegister : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtPassword2;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtQuestion;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.TextBox txtQQ;
		protected System.Web.UI.WebControls.TextBox txtICQ;
		protected System.Web.UI.WebControls.TextBox txtMSN;
		protected System.Web.UI.WebControls.CheckBox cbxHideEmail;
		protected System.Web.UI.WebControls.Button btnRegister;
		protected System.Web.UI.WebControls.DataList dlTopNav;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();

			if(!IsPostBack)
				BindInfo();
		}

		private void BindInfo()
		{
			// This runs only when a name parameter is present, which the query string built in
			// btnRegister_Click always carries. The password boxes are not refilled because that
			// query string leaves them out.
			if(Request.QueryString["name"]!=null)
			{
				txtName.Text=Request.QueryString["name"];
				txtEmail.Text=Request.QueryString["email"];
				// emailCheck=1 checks the hide-email box; any other value, or no value, clears it.
				cbxHideEmail.Checked = Request.QueryString["emailCheck"]=="1"?true:false;
				txtQuestion.Text=Request.QueryString["question"];
				txtAnswer.Text=Request.QueryString["answer"];
				txtQQ.Text=Request.QueryString["qq"];
				txtICQ.Text=Request.QueryString["icq"];
				txtMSN.Text=Request.QueryString["msn"];
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public void BindTopNav()
		{
			CategoryDB categoryDB = new CategoryDB();
			OleDbDataReader myReader = categoryDB.GetCategoriesInBar();
			dlTopNav.DataSource =myReader;
			dlTopNav.DataBind();
			myReader.Close();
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

		public string GetNavLink(string categoryID,string categoryName,string url)
		{
			// A blank url falls back to List.aspx?CatID=<categoryID>; a null url would throw on
			// Trim.
			if(url.Trim()=="")
				url="List.aspx?CatID="+categoryID;

			return "<a href='"+url+"'>"+categoryName+"</a>";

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
			// errorCount only gates AddMember. Each failing check writes its own message and
			// redirect, so one response can carry several of them.
			int errorCount=0;
			
			MemberDB memberDB=new MemberDB();

			string ParaStr="";
			ParaStr+="?name="+txtName.Text.Trim();
			ParaStr+="&email="+txtEmail.Text.Trim();
			ParaStr+="&emailCheck="+(cbxHideEmail.Checked==true?"1":"0");
			ParaStr+="&question="+txtQuestion.Text.Trim();
			ParaStr+="&answer="+txtAnswer.Text.Trim();
			ParaStr+="&qq="+txtQQ.Text.Trim();
			ParaStr+="&icq="+txtICQ.Text.Trim();
			ParaStr+="&msn="+txtMSN.Text.Trim();
			

			if(txtName.Text=="")
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("LoginAccountRequest")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}

			if(txtPassword.Text==""||txtPassword.Text!=txtPassword2.Text)
				{
					errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("LoginPasswordRequest")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
				}

			int posA=txtEmail.Text.IndexOf("@");
			int posB=txtEmail.Text.LastIndexOf(".");
			int posC=txtEmail.Text.IndexOf(" ");
			int Len=txtEmail.Text.Length;

			if(posA<1||posB<posA||Len-posB<=2||posC!=-1)
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgEmailIncorrect")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}
			
			if(txtQuestion.Text==""||txtAnswer.Text=="")
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("FindOutPasswordQuestionAndAnswerIsNeed")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}

			// An empty question and an empty answer are also equal, so that case adds a second
			// error on top of the required-field one.
			if(txtQuestion.Text==txtAnswer.Text)
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("FindOutPasswordQuestionAndAnswerNoSame")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}

			// The name and email existence checks run even when earlier checks failed, and each
			// one that fails adds its own message.
			if(memberDB.MemberNameExist(txtName.Text.Trim()))
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("MemberNameExist")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}

			if(memberDB.MemberEmailExist(txtEmail.Text.Trim()))
			{
				errorCount++;
				Response.Write(WebUtils.ShowMsg(GetResourceString("MemberEmailExist")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberRegister.aspx"+ParaStr));
			}
			

			if(errorCount==0)
			{
				// The argument list is positional and must follow MemberDB.AddMember's parameter
				// order. The current time is passed three times and the trimmed name twice.
				int addedMemberID=memberDB.AddMember(txtName.Text.Trim(),txtPassword.Text.Trim(),txtEmail.Text.Trim(),cbxHideEmail.Checked,"0","",System.DateTime.Now,txtQQ.Text.Trim(),txtICQ.Text.Trim(),txtMSN.Text.Trim(),txtQuestion.Text.Trim(),txtAnswer.Text.Trim(),true,System.DateTime.Now,txtName.Text.Trim(),System.DateTime.Now,1,"nophoto.gif","暂无自我介绍",0,0,1);

				// An ID of zero or below is treated as a failed insert.
				if(addedMemberID>0)
				{
					Session["CurrentUser"]=memberDB.GetMemberDetails(addedMemberID);

					Response.Write(WebUtils.ShowMsg(GetResourceString("RegisterSuccess")));
						
					// The welcome mail uses email template 1 with [Name], [Password] and [AddTime]
					// replaced. Any exception is swallowed, so a mail failure does not undo the
					// completed registration.
					try
					{
						EmailDB emailDB=new EmailDB();
						EmailDetails emailDetails=emailDB.GetEmailDetails(1);
						WebUtils.SendEMail(txtEmail.Text.Trim(),"注册信息",emailDetails.Centent.Replace("[Name]",txtName.Text.Trim()).Replace("[Password]",txtPassword.Text.Trim()).Replace("[AddTime]",System.DateTime.Now.ToString()));
					}
					catch
					{}
						

					Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
				}
				else
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("RegisterError")));
					Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
				}
			}
		}

		public string GetNavList()
		{
			string strNav="";
			CategoryDB categoryDB = new CategoryDB();
			OleDbDataReader myReader = categoryDB.GetSubCategories(0); 
			while(myReader.Read())
			{
				strNav+="<a href='List.aspx?CatID="+myReader["CategoryID"].ToString()+"'><b>"+myReader["Name"].ToString()+"</b></a> --- ";
				// One child query runs per top-level category while the outer reader is still
				// open.
				OleDbDataReader childReader=categoryDB.GetSubCategories(int.Parse(myReader["CategoryID"].ToString()));
				while(childReader.Read())
				{
					strNav+="<a href='List.aspx?CatID="+childReader["CategoryID"].ToString()+"'>"+childReader["Name"].ToString()+"</a> ";
				}
				childReader.Close();
				strNav+="<br>";
			}
			myReader.Close();

			return strNav;
		}

		public ConfigDetails config=new ConfigDetails();
	}
}
