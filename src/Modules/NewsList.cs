/*
 * Builds news link lists as HTML strings that the host page writes out. Both GetNews overloads
 * read up to topNumber articles of one category through ArticleDB and append one line per article
 * that links to NewsDetail.aspx by ArticleID. The second overload adds an icon and a tooltip with
 * the full title, and it shortens long titles. GetTitlePic and GetFrameCss choose between a
 * configured picture or CSS value and a fallback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for NewsList.
	/// </summary>
	public class NewsList : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember, string title)
		{
			string picStr;			
			// Because of Trim, a picMember made only of spaces counts as empty and yields the
			// span.
			if(picMember.Trim()!="")
			{
				picStr="<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				picStr="<span class=tt>"+title+"</span>";
			}
			return picStr;
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			// A blank cssMember returns defaultCss unchanged.
			return (cssMember.Trim()==""?defaultCss:cssMember);
		}

		public string GetNews(int categoryID, int topNumber)
		{
			string newsList="";
			ArticleDB articlelDB = new ArticleDB();
			System.Data.OleDb.OleDbDataReader newsDR = articlelDB.GetNews(categoryID,topNumber);
			// When there are no rows, the result is an empty string. The reader is closed after
			// the loop in either case.
			while(newsDR.Read())
			{
				newsList+=" ·<a href='NewsDetail.aspx?nid="+newsDR["ArticleID"].ToString()+"'>"+HttpUtility.HtmlEncode(newsDR["Title"].ToString())+"</a><br>";
			}
			newsDR.Close();
			return newsList;
		}

		public string GetNews(int categoryID, int topNumber, string picUrl, int titleNumber)
		{
			string newsList="";
			ArticleDB articlelDB = new ArticleDB();
			System.Data.OleDb.OleDbDataReader newsDR = articlelDB.GetNews(categoryID,topNumber);
			while(newsDR.Read())
			{
				// A title longer than titleNumber is cut to titleNumber characters and given
				// "...". For example, with titleNumber 10, a 14-character title keeps its first 10
				// characters and shows 13 in all. The title attribute always carries the full
				// title, attribute-encoded. A negative titleNumber makes Remove throw.
				newsList+=" <img src='"+picUrl+"' border=0><a href='NewsDetail.aspx?nid="+newsDR["ArticleID"].ToString()+ "' title=\"" + HttpUtility.HtmlAttributeEncode(newsDR["Title"].ToString()) + "\">"+ HttpUtility.HtmlEncode(newsDR["Title"].ToString().Length>titleNumber ? newsDR["Title"].ToString().Remove(titleNumber, newsDR["Title"].ToString().Length-titleNumber)+"..." : newsDR["Title"].ToString()) +"</a><br>";
			}
			newsDR.Close();
			return newsList;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
