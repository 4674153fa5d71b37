/*
 * Serves as a signed single sign-on endpoint that adds, updates, logs in, logs out or deactivates
 * a member named in the query string, then redirects to returnUrl. Page_Load runs only when
 * action, name and Md5Info are all present and Md5Info matches a hash of the name plus the
 * configured SecurityKey. AdminAuthentication chooses the role data for the login ticket. The
 * session and forms cookie carry the login state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Web.Security;
namespace quatetra
{
	/// <summary>
	/// MeltaRoUpi 的摘要说明。
	/// </summary>
	public class MeltaRoUpi : System.Web.UI.Page
	{

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置使用代码以初始化页面
			if ((Request.QueryString["action"]!=null) && (Request.QueryString["name"]!=null) && (Request.QueryString["Md5Info"]!=null))
			{

				MeltaRoMD5 x = new MeltaRoMD5();

				String name = Request.QueryString["name"].Trim();
				String requestMD5 = Request.QueryString["Md5Info"].Trim().ToLower();

				// The name followed by the trimmed SecurityKey app setting is hashed, and the
				// supplied hash's length is passed too. The lower-cased result must equal the
				// lower-cased Md5Info exactly, so case does not matter. A missing SecurityKey
				// setting throws here.
				String md5 = x.MD5Encrypt(name + ConfigurationSettings.AppSettings["SecurityKey"].Trim(),requestMD5.Length).ToLower();

				if (md5==requestMD5)
				{
					MemberDB mi = new MemberDB();
					switch (Request.QueryString["action"].Trim().ToLower())
					{
						case "adduser":
							if (   (Request.QueryString["pass"]!=null)
								&& (Request.QueryString["question"]!=null)
								&& (Request.QueryString["answer"]!=null)
								&& (Request.QueryString["email"]!=null)
								&& (Request.QueryString["sex"]!=null)
								)
							{
								// An existing name is left unchanged, yet the same "add user done"
								// text is written either way.
								if (!mi.MemberNameExist(name))
									mi.AddMemberPassEncrypted(name,Request.QueryString["pass"].Trim(),Request.QueryString["email"].Trim(),true,"0","",DateTime.Now,
									"","","",Request.QueryString["question"].Trim(),Request.QueryString["answer"].Trim(),true,DateTime.Now,name,DateTime.Now,1,"nophoto.gif","暂无自我介绍",0m,0,1);
								Response.Write("add user done");
							}							
							break;
						case "updatepass":
							if (   (Request.QueryString["pass"]!=null)
								&& (Request.QueryString["question"]!=null)
								&& (Request.QueryString["answer"]!=null)
								)
							{
								// The stored record is loaded so its ICQ, MSN and QQ values are
								// passed back unchanged. Unlike adduser, the pass, answer and
								// question values are not trimmed.
								MemberDetails md = mi.GetMemberDetails(mi.GetMemberIDByName(name));
								mi.UpdateMemberForUpi(name,Request.QueryString["pass"],Request.QueryString["answer"],Request.QueryString["question"],md.ICQ,md.MSN,md.QQ);

							}
							else Response.Redirect("index.aspx");
							break;
						case "loginuser":
							if (Request.QueryString["pass"]!=null)
							{
								// A positive ID means the name and password matched, and nothing
								// is set otherwise.
								int memberID = mi.MemberLogin(name,Request.QueryString["pass"].Trim());

								if (memberID>0)
								{
									// The ticket expires one hour after login and its cookie is
									// not persistent.
									DateTime datExpiry = DateTime.Now.AddHours(1);
									Session["CurrentUser"] = mi.GetMemberDetails(memberID);
									string strUserData = "Member";
									// The roles travel as comma-separated user data in the ticket,
									// for example "Admin,Member" for an administrator.
									if (AdminAuthentication(memberID))
										strUserData = "Admin,Member";
									FormsAuthenticationTicket authTicket = new FormsAuthenticationTicket(1,memberID.ToString(),DateTime.Now,datExpiry,false,strUserData);
									string strCookieStr = FormsAuthentication.Encrypt(authTicket);
									HttpCookie authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, strCookieStr);
									this.Context.Response.Cookies.Add(authCookie);
								}
							}
							break;

						case "logoutuser":
							Session["CurrentUser"] = null;
							FormsAuthentication.SignOut();
							Session.Abandon();
							break;

						case "modifyinfo":
							if (   (Request.QueryString["pass"]!=null)
								&& (Request.QueryString["question"]!=null)
								&& (Request.QueryString["answer"]!=null)
								&& (Request.QueryString["email"]!=null)
								&& (Request.QueryString["sex"]!=null)
								)
							{
								MemberDetails md = mi.GetMemberDetails(mi.GetMemberIDByName(name));
								// The pass and sex parameters must be present, but only answer,
								// question and email reach UpdateMember. The contact fields come
								// from the stored record.
								mi.UpdateMember(md.MemberID,Request.QueryString["answer"],Request.QueryString["question"],md.ICQ,md.MSN,md.QQ,Request.QueryString["email"]);
							}
							break;

						case "deleteuser":
							// This sets the member's status to -1 through the ID looked up by
							// name.
							mi.UpdateMemberStatus(mi.GetMemberIDByName(name),-1);
							break;
						default:
							// An unrecognised action only shows errmsg when one was supplied.
							if (Request.QueryString["errmsg"]!=null)
								WebUtils.ShowMsg(Request.QueryString["errmsg"].ToString());
							break;
					}
				}
				else
				{
					// A hash mismatch skips every action and at most shows errmsg.
					if (Request.QueryString["errmsg"]!=null)
						WebUtils.ShowMsg(Request.QueryString["errmsg"].ToString());
				}
			}
			// This is reached by every path that has not already redirected, including requests
			// missing the required parameters.
			Response.Redirect(Request.QueryString["returnUrl"].ToString());
		}
		/// <summary>
		/// 得到模板Value
		/// </summary>
		/// <param name="str">模板Id</param>
		/// <returns></returns>
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
			
		}
		private bool AdminAuthentication(int memberID)
		{
			AdminDB ai = new AdminDB();
			int adminCount = ai.GetAdminCount(memberID);
			// Any nonzero count, not just a positive one, counts as administrator.
			if (adminCount!=0)
				return true;
			else
				return false;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
