/*
 * Signs shop members in. On every load the page fetches the system configuration, fills the
 * keep-login choices and the button captions from resource strings, and reads the fourth
 * '|'-separated field of Settings to decide whether a verification code is required. A first
 * request can sign in straight from raw posted form fields through BindLogin. A postback goes
 * through btnLogin_Click, which compares the hashed code with the LoginCode cookie, calls
 * MemberDB.MemberLogin and stores the member details in Session["CurrentUser"]. btnBuyNow_Click
 * signs in a fixed anonymous account instead, and successful sign-ins go to ReturnUrl when
 * IsLocalReturnUrl accepts it, or to the shop's Default.aspx.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra
{
	/// <summary>
	///		Login 的摘要说明。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton lbtLogin;
		protected System.Web.UI.WebControls.DataList dlTopNav;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.TextBox txtPass;
		protected System.Web.UI.WebControls.TextBox logincode;
		protected System.Web.UI.WebControls.DropDownList ddlKeepLogin;
		protected System.Web.UI.WebControls.Button btnLogin;
        protected System.Web.UI.WebControls.Button btnBuyNow;

        /// <summary>
        /// Page_Load replaces this on every request, and the click handlers read it afterwards
        /// because postback events run after Load.
        /// </summary>
        public ConfigDetails config = new ConfigDetails();
        /// <summary>
        /// Set to "none" only when the code field is "0"; in every other case it stays "".
        /// </summary>
        public string NeedCode = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
            ConfigDB config_db = new ConfigDB();
            // This must come before the Settings checks below and before any click handler reads
            // config.
            config=config_db.GetSystemConfig();
            // ddlKeepLogin needs at least five items, because indexes 0 to 4 are set
            // unconditionally.
            ddlKeepLogin.Items[0].Text = GetResourceString("LoginTextKeep1Hour");
            ddlKeepLogin.Items[1].Text = GetResourceString("LoginTextKeep1Day");
            ddlKeepLogin.Items[2].Text = GetResourceString("LoginTextKeep1Week");
            ddlKeepLogin.Items[3].Text = GetResourceString("LoginTextKeep1Month");
            ddlKeepLogin.Items[4].Text = GetResourceString("LoginTextKeep1Year");
            btnLogin.Text = GetResourceString("LoginButtonLogin");
            btnBuyNow.Text = GetResourceString("LoginButtonBuyNow");
            try
			{
				// Example: Settings "a|b|c|0" splits into four parts, index 3 is "0", so NeedCode
				// becomes "none". With fewer than four parts the exception is swallowed and
				// NeedCode stays "".
				if(config.Settings.Split('|')[3].ToString()=="0")
					NeedCode="none";
			}
			catch
			{
			}
			// 在此处放置用户代码以初始化页面
			if(IsPostBack==false)
			{
                if (Request.QueryString["ReturnUrl"] != null)
                {
                    // Only the last path segment is compared, ignoring case: "/shop/CheckOut.aspx"
                    // yields "checkout.aspx" and shows the buy-now button, but
                    // "/shop/Checkout.aspx?x=1" yields "checkout.aspx?x=1" and hides it.
                    string[] arr1 = Request.QueryString["ReturnUrl"].ToString().Split('/');
                    string file = arr1[arr1.Length - 1];
                    if (file.ToLower() == "checkout.aspx")
                        btnBuyNow.Visible = true;
                    else
                        btnBuyNow.Visible = false;
                }
                else
                    btnBuyNow.Visible = false;
				
				// A direct sign-in on a first request needs the LoginCode cookie. When the code
				// field is "1", the posted logincode must hash to the cookie value; any other
				// field value skips the code check.
				if(Request.Cookies["LoginCode"]!=null)
				{
					if(config.Settings.Split('|')[3].ToString()=="1")
					{
						if(CheckCode.CodeHash(Request.Form["logincode"])==Request.Cookies["LoginCode"].Value)
							BindLogin();
					}
					else
						BindLogin();
				}
				
			}
		}

		private void BindLogin()
		{
			// Uses raw form fields rather than the server controls, and does nothing when
			// memberName is absent. If keepLogin is missing or not an integer, the parse throws.
			if(Request.Form["memberName"]!=null)
			{
				// Put user code to initialize the page here
				string memberName = Request.Form["memberName"].Trim();
				string memberPass = Request.Form["memberPass"].Trim();
				int keepLogin = int.Parse(Request.Form["keepLogin"].Trim());
				DateTime expirationtime;

				// 0 means one hour and any other value means that many days, so 7 gives now plus
				// seven days.
				if(keepLogin==0)
				{
					expirationtime=DateTime.Now.AddHours(1);
				}
				else
				{
					expirationtime=DateTime.Now.AddDays(keepLogin);
				}

				MemberDB member_db = new MemberDB();

				// A positive ID means success; zero or a negative value falls through to the error
				// message.
				int memberID = member_db.MemberLogin(memberName, memberPass);

				if (memberID > 0)
				{
					Session["CurrentUser"] = member_db.GetMemberDetails(memberID);

					// Response.Redirect ends the request here, so no code after it runs.
					Response.Redirect("Default.aspx");
				}
				else
				{
					Response.Write(WebUtils.ShowMsg(GetResourceString("MsgAccountOrPasswordIncorrect")));
				}
			}
		}

        public string GetResourceString(string str)
        {
            return WebUtils.GetString(str);
        }

        private static bool IsLocalReturnUrl(string url)
        {
            string u = url.Trim();
            Uri parsed;
            if (u.StartsWith("//") || u.StartsWith("\\") || u.StartsWith("/\\"))
                return false;
            return Uri.TryCreate(u, UriKind.Relative, out parsed);
        }
		public void BindTopNav()
		{
			CategoryDB nav = new CategoryDB();
			OleDbDataReader dr= nav.GetCategoriesInBar();
			dlTopNav.DataSource = dr;
			// The reader stays open until DataBind has copied its rows, and only then is it
			// closed.
			dlTopNav.DataBind();
			dr.Close();
		}
		
		public string GetNavLink(string categoryID,string categoryName,string url)
		{
			// A blank url falls back to the category list, so ID 5 gives "List.aspx?CatID=5".
			if(url.Trim()=="")
				url="List.aspx?CatID="+categoryID;
			return "<a href='"+url+"'>"+categoryName+"</a>";
		}

		public string GetTitlePic(string picMember,string title)
		{
			// A non-blank picMember renders an image with the title as alt text; otherwise the
			// title is shown in a span with class tt.
			return (picMember.Trim()!="")?"<img src="+picMember+" border=0 alt="+title+">":"<span class=tt>"+title+"</span>";

		}


		private bool AdminAuthentication(int memberID)
		{
			AdminDB admin_db = new AdminDB();
			// Returns true whenever AdminDB reports a non-zero admin count for the member held in
			// the current session.
			if( (admin_db.GetAdminCount(WebUtils.CurrentUser.MemberID)) !=0 )
			{
				return true;
			}
			else
			{
				return false;
			}
            
		}
        public string GetFrameCss(string cssMember, string defaultCss)
        {
            // Only a blank check uses the trimmed value; a non-blank cssMember is returned as
            // given.
            return (cssMember.Trim() == "" ? defaultCss : cssMember);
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
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            this.btnBuyNow.Click += new EventHandler(btnBuyNow_Click);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            MemberDB member_db = new MemberDB();
            // The buy-now path succeeds only if an account with these fixed credentials exists.
            int memberID = member_db.MemberLogin("anonymous", "anonymous");

            if (memberID > 0)
            {
                Session["CurrentUser"] = member_db.GetMemberDetails(memberID);
                if (Context.Request["ReturnUrl"] != null && IsLocalReturnUrl(Context.Request["ReturnUrl"]))
                    Context.Response.Redirect(Context.Request["ReturnUrl"]);
                else
                    Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx");
                
            }
            else
            {
                Response.Write(WebUtils.ShowMsg(GetResourceString("MsgAnonymousNotAllow")));
                Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx");
            }
            
        }

		private void btnLogin_Click(object sender, System.EventArgs e)
		{
			// Without the LoginCode cookie, a click just reloads Login.aspx.
			if(Request.Cookies["LoginCode"]!=null)
			{
				if(config.Settings.Split('|')[3].ToString()=="1")
				{
					// The trimmed code typed into the logincode box is hashed and must equal the
					// cookie value.
					if(CheckCode.CodeHash(logincode.Text.Trim())==Request.Cookies["LoginCode"].Value)
					{
						// Put user code to initialize the page here
						string memberName = txtName.Text.Trim();
						string memberPass = txtPass.Text.Trim();
						// The selected value uses the same mapping as BindLogin: 0 is one hour,
						// otherwise days.
						int keepLogin = int.Parse(ddlKeepLogin.SelectedValue.Trim());
						DateTime expirationtime;

						if(keepLogin==0)
						{
							expirationtime=DateTime.Now.AddHours(1);
						}
						else
						{
							expirationtime=DateTime.Now.AddDays(keepLogin);
						}

						MemberDB member_db = new MemberDB();

						int memberID = member_db.MemberLogin(memberName, memberPass);

						if (memberID > 0)
						{
							Session["CurrentUser"] = member_db.GetMemberDetails(memberID);
							
                            // Context.Request looks ReturnUrl up across query string, form,
                            // cookies and server variables.
                            if (Context.Request["ReturnUrl"] != null && IsLocalReturnUrl(Context.Request["ReturnUrl"]))
                                Context.Response.Redirect(Context.Request["ReturnUrl"]);
                            else
                                Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx");
						}
						else
						{
							Response.Write(WebUtils.ShowMsg(GetResourceString("MsgAccountOrPasswordIncorrect")));
                            // The message and WebUtils.Redirect output are written into the page
                            // instead of issuing a server redirect, so the message is emitted
                            // before the redirect markup.
                            Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Login.aspx"));
						}

					}
					else
					{
						Response.Write(WebUtils.ShowMsg(GetResourceString("MsgCodeIncorrect")));
                        Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Login.aspx"));
					}
				}
				else
				{
					// Put user code to initialize the page here
					string memberName = txtName.Text.Trim();
					// When no code is required, these are the same sign-in steps without the hash
					// comparison.
					string memberPass = txtPass.Text.Trim();
					int keepLogin = int.Parse(ddlKeepLogin.SelectedValue.Trim());
					DateTime expirationtime;

					if(keepLogin==0)
					{
						expirationtime=DateTime.Now.AddHours(1);
					}
					else
					{
						expirationtime=DateTime.Now.AddDays(keepLogin);
					}

					MemberDB member_db = new MemberDB();

					int memberID = member_db.MemberLogin(memberName, memberPass);

					if (memberID > 0)
					{
						Session["CurrentUser"] = member_db.GetMemberDetails(memberID);
						if (Context.Request["ReturnUrl"] != null && IsLocalReturnUrl(Context.Request["ReturnUrl"]))
                            Context.Response.Redirect(Context.Request["ReturnUrl"]);
                        else
						Context.Response.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Default.aspx");
					}
					else
					{
						Response.Write(WebUtils.ShowMsg(GetResourceString("MsgAccountOrPasswordIncorrect")));
                        Response.Write(WebUtils.Redirect("/" + ConfigurationSettings.AppSettings["ShopFolder"] + "Login.aspx"));
					}
				}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
	}
}
