/*
 * Runs a two-step password reset. Step one takes an account name; if it exists, it copies that
 * member's ID, question, answer and email into session keys starting with LostPW and reloads the
 * page with Step=2. Step two compares the typed answer with the session copy and, on a match,
 * stores a hashed new password for the session's member ID. GetTitle picks the heading from the
 * Step query value, and the nav helpers build category links from CategoryDB readers.
 */
namespace quatetra
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	public class MemberLostpass : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlTopNav;
		protected System.Web.UI.WebControls.TextBox txtAccount;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.TextBox txtAnswer;
		protected System.Web.UI.WebControls.Button btnSend;
		protected System.Web.UI.WebControls.TextBox txtPW;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB configDB=new ConfigDB();
			config=configDB.GetSystemConfig();

			try
			{
				// If there is no current user, reading Name throws and the empty catch lets the
				// page render anyway. An anonymous user gets a message and a redirect written into
				// the response, and processing continues because Response.End is not called.
				if(WebUtils.CurrentUser.Name=="anonymous")
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("MsgPleaseSignInFirst")));
					Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
				}
			}
			catch(Exception)
			{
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
			// DataBind reads every row from the open reader, so Close has to come after it.
			dlTopNav.DataSource =myReader;
			dlTopNav.DataBind();
			myReader.Close();
		}

		public string GetNavLink(string categoryID,string categoryName,string url)
		{
			if(url.Trim()=="")
				url="List.aspx?CatID="+categoryID;

			return "<a href='"+url+"' >"+categoryName+"</a>";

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
		

		public string GetTitle()
		{
			string tempStr="";
			// No Step value picks the step-one title and "2" picks the step-two title; any other
			// value leaves the title empty.
			if(Request.QueryString["Step"]==null) tempStr=GetResourceString("MemberLostpassSetup1");
			if(Request.QueryString["Step"]=="2") tempStr=GetResourceString("MemberLostpassSetup2");

			return tempStr;
		}

		public string GetNavList()
		{
			string strNav="";
			CategoryDB categoryDB = new CategoryDB();
			OleDbDataReader myReader = categoryDB.GetSubCategories(0); 
			while(myReader.Read())
			{
				// Each top-level category (parent 0) becomes a bold link followed by " --- ", then
				// one plain link per child category, then a <br>. A child reader is opened for
				// each parent while the outer reader is still open.
				strNav+="<a href='List.aspx?CatID="+myReader["CategoryID"].ToString()+"'><b>"+myReader["Name"].ToString()+"</b></a> --- ";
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
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSend_Click(object sender, System.EventArgs e)
		{
			// A missing LostPWAnswer, as when step one was never done in this session, fails the
			// check and sends the user back to step one. The comparison is exact and
			// case-sensitive after only the typed answer is trimmed.
			if(Session["LostPWAnswer"]!=null && txtAnswer.Text.Trim()==Session["LostPWAnswer"].ToString())
			{
				try
				{
					MemberDB memberDB=new MemberDB();
					MemberDetails memberDetail=memberDB.GetMemberDetails(int.Parse(Session["LostPWMemberID"].ToString()));

					MeltaRoMD5 md5String=new MeltaRoMD5();
					// The trimmed new password goes through MeltaRoMD5.MD5Encrypt with the
					// argument 16, and that result is what UpdatePW stores for the member ID held
					// in the session.
					memberDB.UpdatePW(int.Parse(Session["LostPWMemberID"].ToString()),md5String.MD5Encrypt(txtPW.Text.Trim(),16));
				
					Response.Write(WebUtils.ShowMsg(GetResourceString("ChangePWSuccess")));
					Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
				}
				catch
				{
					// Any exception above, such as a non-numeric LostPWMemberID or a database
					// error, ends here with the generic Error message.
					Response.Write(WebUtils.ShowMsg(GetResourceString("Error")));
					Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
				}
			}
			else
			{
				Response.Write(WebUtils.ShowMsg(GetResourceString("AnswerNoCorrect")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberLostpass.aspx"));
			}
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			MemberDB memberDB=new MemberDB();
			if(memberDB.MemberNameExist(txtAccount.Text.Trim()))
			{
				MemberDetails memberDetail=memberDB.GetMemberDetails(memberDB.GetMemberIDByName(txtAccount.Text.Trim()));

				Session["LostPWMemberID"]=memberDetail.MemberID;
				Session["LostPWQuestion"]=memberDetail.Question;
				Session["LostPWAnswer"]=memberDetail.Answer;
				Session["LostPWEmail"]=memberDetail.Email;
				// Step=2 switches GetTitle to the second heading, and the trimmed account name
				// travels along as UserName.
				Response.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberLostpass.aspx?UserName="+txtAccount.Text.Trim()+"&Step=2");
			}
			else
			{
				Response.Write(WebUtils.ShowMsg(GetResourceString("UserNameInexistence")));
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberLostpass.aspx"));
			}
		}
	}
}
