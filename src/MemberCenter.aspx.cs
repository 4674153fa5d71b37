/*
 * Serves the member home page. Every request without a current user is sent to Login.aspx with a
 * ReturnUrl pointing back here. On the first request for a signed-in member, Page_Load loads the
 * system configuration into config and the member into user for the markup to read. The Get*
 * helpers turn stored CSS names and picture paths into markup, and fall back to defaults when the
 * stored value is blank.
 */
namespace quatetra
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	public class MemberCenter : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList dlTopNav;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(WebUtils.CurrentUser==null)
				Response.Redirect("Login.aspx?ReturnUrl=/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MemberCenter.aspx");
			
			else if(!IsPostBack) 
			{
				ConfigDB configDB=new ConfigDB();
				config=configDB.GetSystemConfig();

				if(WebUtils.CurrentUser!=null)
				{
					user=WebUtils.CurrentUser;
					// The anonymous check runs only on the first request. The anonymous user gets
					// the sign-in message and a redirect to Default.aspx, and Response.End stops
					// the page there so nothing else renders.
					if(user.Name=="anonymous")
					{
						Response.Write(GetResourceString("MsgPleaseSignInFirst"));
						Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
						Response.End();
					}
				}

			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			// A whitespace-only cssMember counts as blank; a null cssMember would throw on Trim.
			if (cssMember.Trim()=="")
				return defaultCss;
			else
				return cssMember;
		}

		public ConfigDetails config=new ConfigDetails();
		public MemberDetails user=new MemberDetails();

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
