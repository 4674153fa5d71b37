/*
 * Static helpers for the shop's pages. It reads localized strings from per-culture XML resource
 * files kept in the ASP.NET cache, and keeps the signed-in member in session. It builds HTML
 * fragments for help links, ads and news lists, builds small script snippets, and sends mail
 * through System.Web.Mail. Data access goes to ConfigDB, MemberDB, ArticleCategoryDB, ADDB and
 * NewsDB objects created on each call. GetString and CurrentUser read HttpContext.Current, so they
 * need a live request.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data; 
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Web.Mail;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
 
namespace quatetra
{
	/// <summary>
	/// WebUtils 的摘要说明。
	/// </summary>
	public class WebUtils
	{ 
		/// <summary>
		/// Holds no state; every other member is static.
		/// </summary>
		public WebUtils()
		{
		}

		#region Language

		/// <summary>
		/// Returns the string associated with the key from the current user's culture.  Returns the
		/// name of the resource root element if the key is not found.
		/// </summary>
		public static string GetString(string name)
		{
			// The current thread culture picks both the cache key and the file. For example,
			// "en-US" gives key "Resourceen-US" and "Languages/en-US/Resources.xml".
			CultureInfo ci = CultureInfo.CurrentCulture;

			string v = "";

			//try to get the hashtable out of the cache 
			Hashtable resources = (Hashtable)HttpContext.Current.Cache["Resource" + ci.Name];
			if (resources == null)
			{
				resources = new Hashtable();

				string path = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Languages/" + ci.Name + "/Resources.xml";

				// If no file exists for the culture, the zh-cn file is used instead.
				if(!File.Exists(path)) 
					path = System.AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["ShopFolder"] + "Languages/zh-cn/Resources.xml";


				XmlDocument doc = new XmlDocument();
				// With no resolver, the load does not fetch external resources such as DTDs
				// referenced by the file.
				doc.XmlResolver = null;
				// If loading from the ShopFolder path fails, the same lookup is retried under
				// VirtualDir. That second load is not guarded, so its exception reaches the
				// caller.
				try
				{ 
					doc.Load(path); 
				}
				catch
				{
					string webdir = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"];
					path = System.AppDomain.CurrentDomain.BaseDirectory + webdir+"Languages/"+ci.Name+"/Resources.xml";

					if(!File.Exists(path)) 
						path = System.AppDomain.CurrentDomain.BaseDirectory + webdir +  "Languages/zh-cn/Resources.xml";

					doc.Load(path); 
				}
				// The table holds just this one document. It is then cached with a dependency on
				// whichever file path was actually loaded, with slashes turned to backslashes. The
				// entry is dropped when that file changes or after 30 minutes without use.
				resources.Add(ci.Name, doc);

				//need a dependency on the file 
				HttpContext.Current.Cache.Add ("Resource" + ci.Name, resources, new CacheDependency(path.Replace("/", "\\")), System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan (0, 30, 0), CacheItemPriority.High, null); 
			}
			

			XmlDocument vdoc = resources[ci.Name] as XmlDocument;

			// Takes the document's second child node as the root element, which presumes the first
			// node is the XML declaration.
			XmlNode Root = vdoc.ChildNodes[1];

			// A linear scan comparing each entry's name attribute case-insensitively. Comment
			// nodes are skipped, and every other child is expected to carry a name attribute.
			foreach(XmlNode xn in Root.ChildNodes)
			{ 
				if (xn.NodeType != XmlNodeType.Comment)
				{ 
					if (xn.Attributes["name"].Value.ToLower() == name.ToLower())
					{ 
						string xVal = xn.InnerText; 
						// Runs of line breaks and tabs each become one space. For example,
						// "Hello\r\n\tWorld" becomes "Hello  World" with two spaces.
						xVal = Regex.Replace(xVal, @"[\r\n]+", " ", RegexOptions.IgnoreCase);
						xVal = Regex.Replace(xVal, @"[\t]+", " ", RegexOptions.IgnoreCase);

						v = xVal;
						break;
					} 
				} 
			}
			// A missing key, or an entry with empty text, yields the root element's name instead
			// of an empty string.
			if(v=="")v=vdoc.ChildNodes[1].Name;
			return v;

		}
		
		/// <summary>
		/// 取得默认的Language
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultLanguage()
		{
			ConfigDB c=new ConfigDB();
			return c.GetDefaultLanguage();
		}

		#endregion

		#region HttpContext Current User
		// Take the user out of the CurrentUser session variable.
		// If it is not set and the request is authenticated, load the member by the identity name.

		public static MemberDetails CurrentUser 
		{
			get 
			{
				MemberDB mdb = new MemberDB();
				HttpContext context  = HttpContext.Current;
				HttpSessionState session = context.Session;


				// The member is loaded once per session, and only for authenticated requests. The
				// identity name must be the numeric member ID, or int.Parse throws. Anonymous
				// users with nothing in session get null.
				if (session["CurrentUser"] == null && context.User.Identity.Name != string.Empty)
				{
					session["CurrentUser"] = mdb.GetMemberDetails(int.Parse(context.User.Identity.Name));
				}

				return (MemberDetails) session["CurrentUser"];
			}
		}
		#endregion
		
		#region Help function
		/// <summary>
		/// GetHelp(): 返回页面底部的帮助信息
		/// </summary>
		/// <param name="compart"></param>
		/// <returns></returns>
		public static string GetHelp(string compart)
		{
			string content="";
			ArticleCategoryDB db=new ArticleCategoryDB();
			OleDbDataReader dr=db.GetArticleCategorys(4,1);
			while(dr.Read())
			{
				// The NewWindow column is compared as the string "True"; any other value opens the
				// link in the same window.
				string target=dr["NewWindow"].ToString()=="True"?"_blank":"_self";
				// Categories without a Url link to HelpList.aspx with their ID; the rest link to
				// their own Url.
				if(dr["Url"].ToString()=="")
					content+="<a href='HelpList.aspx?id="+dr["ArticleCategoryID"].ToString()+"' target="+target+">"+dr["CategoryName"].ToString()+"</a>"+compart;
				else
					content+="<a href='"+dr["Url"]+"' target="+target+">"+dr["CategoryName"].ToString()+"</a>"+compart;
				
			}
			// The reader is closed only when the loop finishes without throwing.
			dr.Close();
			try
			{
				// Strips the trailing separator. With compart " | ", "A | B | " becomes "A | B".
				// When content is shorter than compart, for example "" because no rows came back,
				// Remove throws, and the empty catch returns content unchanged.
				if(content.Remove(0,content.Length-compart.Length)==compart)
					content=content.Remove(content.Length-compart.Length,compart.Length);
			}
			catch{}
			return content;
		}
		#endregion
		
		#region GetAD
		public static ADDetails ADInfo(int adID)
		{
			ADDB ad=new ADDB();
            // Returns the ad details whether or not the ad is open, unlike GetAD.
            return ad.GetADDetails(adID);
		}
		
		/// <summary>
		/// GetAD(): 返回广告信息
		/// </summary>
		/// <param name="adID"></param>
		/// <returns></returns>
		public static string GetAD(int adID)
		{
			ADDB ad=new ADDB();
			ADDetails addetail=ad.GetADDetails(adID);
            // Closed ads render as an empty string, so templates can place the call
            // unconditionally.
            if (addetail.IsOpen)
			    return addetail.Content;
			else
				return "";
		}
		#endregion
		
		#region GetNews: 返回新闻信息共用模块
		/// <summary>
		/// GetNews():返回新闻信息
		/// </summary>
		/// <param name="categoryID"></param>
		/// <param name="topNumber"></param>
		/// <param name="tlen"></param>
		/// <param name="image"></param>
		/// <param name="order"></param>
		/// <param name="sort"></param>
		/// <returns></returns>
		public static string GetNews(int categoryID,int topNumber,int tlen,string image,string order,string sort)
		{
			string content="<table width=100%>";
			string criteria="";
			// The caller's order column is used only if it is a plain identifier and sort is ASC
			// or DESC in any case. Otherwise it falls back to newest ArticleID first. Rows with
			// IsTop set always come first.
			if(order!=null && sort!=null && order!="" && sort!=""
				&& Regex.IsMatch(order, @"^[A-Za-z_][A-Za-z0-9_]*$")
				&& (sort.ToUpper()=="ASC" || sort.ToUpper()=="DESC"))
				criteria="Order By IsTop DESC,"+order+" "+sort;
			else
				criteria="Order By IsTop DESC,ArticleID DESC";
			// Any failure during the query or row building is swallowed, and the rows built so far
			// are returned inside a closed table.
			try
			{
				NewsDB news=new NewsDB();
				// Column 0 of each row is used as the news ID and column 1 as the title.
				DataTable dt=news.SearchNews("",categoryID,topNumber,criteria).Tables[0];
				for(int i=0;i<dt.Rows.Count;i++)
				{
					content+=image==""?"<tr><td>":"<tr><td><img src='images/"+image+"'> ";
					string title=dt.Rows[i][1].ToString();
					// A tlen of 0 means no truncation. With tlen 5, "Summer Sale" shows as
					// "Summe...", while the full title stays in the link's title attribute.
					if(tlen!=0)
						if(title.Length>tlen)
							title=dt.Rows[i][1].ToString().Remove(tlen,dt.Rows[i][1].ToString().Length-tlen)+"...";
					content+="<a href='NewsShow.aspx?NewsID="+dt.Rows[i][0]+"' title='"+dt.Rows[i][1].ToString()+"'>"+title+"</a></td></tr>";
				}
			}
			catch{}
			content+="</table>";
			return content;
		}

		/// <summary>
		/// GetNewsImage():返回新闻类别别中fileurl值不为空的带有新闻链接的图片
		/// </summary>
		/// <param name="categoryID"></param>
		/// <returns></returns>
		public static string GetNewsImage(int categoryID)
		{
			NewsDB news=new NewsDB();
			// Empty when the category has no image. Otherwise the image links to the news item
			// whose ID GetNewsID returns for the same category.
			if(news.GetNewsImage(categoryID)!="")
				return "<a href='NewsShow.aspx?NewsID="+news.GetNewsID(categoryID)+"'><img src='upload/uploadfiles/"+news.GetNewsImage(categoryID)+"' border=0></a>";
			else
				return "";

		}
		#endregion
		
		#region Others
		public static string CloseWindow()
		{
			// The following helpers return script markup for the caller to write into the page;
			// nothing here runs it.
			return "<script language=javascript>window.close();</script>";
		}
		public static string Redirect(string url)
		{
			// The url is placed between double quotes as given.
			return "<script language=javascript>this.location = \"" + url + "\";</script>";
		}
		public static string RedirectParent(string url)
		{
			return "<script language=javascript>parent.location = \"" + url + "\";</script>";
		}
		public static string ShowMsg(string msg)
		{
			return "<script language=javascript>alert(\""+msg+"\");</script>";
		}
		#endregion

		#region E-mail
		/// <summary>
		/// SendEMail(): 发送EMail给某人（根据系统设置中的EMail服务器设置）
		/// </summary>
		/// <param name="to">要发送到的地址</param>
		/// <param name="subject">发送的标题</param>
		/// <param name="body">发送的消息体</param>
		public static void SendEMail(string to, string subject, string body)
		{
			// Settings are read from storage again for every message sent.
			ConfigDB sc = new ConfigDB();
			ConfigDetails scd = sc.GetSystemConfig();

			System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();  

			// The display name of the sender is the subject, and the address is the configured
			// mailbox.
			msg.From = "\"" + subject + "\" <" + scd.SmtpMailbox + ">";
			msg.BodyFormat = MailFormat.Html;
			// These CDO fields turn on basic SMTP authentication, using the account and password
			// from the configuration.
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1");
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername",scd.SmtpAccount);
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword",scd.SmtpPassword);

			// SmtpServer is a static setting shared across the process, so it is assigned again
			// before each send.
			System.Web.Mail.SmtpMail.SmtpServer = scd.SmtpServer; 
			
			msg.To = to;
			// The subject is prefixed with the site name, for example "MyShop-Order confirmation".
			msg.Subject = scd.SiteName + "-" + subject;
			msg.Body = body;
			// Send throws on delivery failure, and nothing here catches it.
			System.Web.Mail.SmtpMail.Send(msg);
		}

		/// <summary>
		/// SendEMail(): 发送EMail给系统开发商，用于发送系统中的错误信息
		/// </summary>
		/// <param name="body">发送的消息体</param>
		public static void SendErrorEMail(string body)
		{
			// Uses fixed sender, server and credentials instead of the stored configuration.
			System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();  

			msg.From = "\"quatetra.Net 1.0错误信息\" <shopmailer@mail.example>";
			msg.BodyFormat = MailFormat.Html;
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1");
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername","shopmailer");
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword","SMTP_PASSWORD_PLACEHOLDER");

			System.Web.Mail.SmtpMail.SmtpServer = "smtp.163.com";  
			// Recipients go in Bcc, so no recipient sees the others' addresses.
			msg.Bcc = "developer1@mail.example,developer2@mail.example";
			msg.Subject = "quatetra.Net 1.0错误信息";
			msg.Body = body;
			System.Web.Mail.SmtpMail.Send(msg);
		}

		/// <summary>
		/// SendFeedbackEMail(): 发送EMail给系统开发商，用于使用反馈
		/// </summary>
		/// <param name="body">发送的消息体</param>
		public static void SendFeedbackEMail(string to, string subject, string body)
		{
			// Same fixed settings as SendErrorEMail, but it sends to the caller's address and uses
			// the subject without a site prefix.
			System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();  

			msg.From = "\"quatetra.Net 1.0使用反馈信息\" <shopmailer@mail.example>";
			msg.BodyFormat = MailFormat.Html;
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1");
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername","shopmailer");
			msg.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword","SMTP_PASSWORD_PLACEHOLDER");

			System.Web.Mail.SmtpMail.SmtpServer = "smtp.163.com";  
			msg.To = to;
			msg.Subject = subject;
			msg.Body = body;
			System.Web.Mail.SmtpMail.Send(msg);
		}
		#endregion
	} 
}
