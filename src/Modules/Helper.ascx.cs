/*
 * Builds the help area as a single-row HTML table. GetHelp reads the help article categories and
 * writes one column per category, each headed by a link and followed by up to four article titles.
 * The three colour arguments set the outer, cell and heading backgrounds, and Page_Load only loads
 * config.
 */
namespace quatetra.Modules
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data;

	/// <summary>
	///		Helper 的摘要说明。
	/// </summary>
	public class Helper : System.Web.UI.UserControl
	{
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public ConfigDetails config=new ConfigDetails();
		public string GetHelp(string bgcolor1,string bgcolor2,string bgcolor3)
		{
			ArticleDB ad=new ArticleDB();

			ArticleCategoryDB acp=new ArticleCategoryDB();
			System.Data.OleDb.OleDbDataReader dr=acp.GetArticleCategorys(4,1);//bottom=1
			string helpStr="<table border=0 cellpadding=0 cellspacing=1 bgcolor="+bgcolor1+" width=100%><tr>";

			while(dr.Read())
			{
				helpStr+="<td align=center valign=top bgcolor="+bgcolor2+"><table border=0 cellpadding=0 cellspacing=0 width=100%><tr><td align=center bgcolor="+bgcolor3+" height=20>◇ ";
				// A NewWindow value of "1" opens the link in a new window; any other value keeps
				// the current one.
				string target=(dr["NewWindow"].ToString()=="1")?"_blank":"_self";
				// A category with no Url links to HelpList.aspx by its id; otherwise the stored
				// Url is used as given.
				if(dr["Url"].ToString()=="")
				{
					helpStr+="<a href='HelpList.aspx?id="+dr["ArticleCategoryID"].ToString()+"' target="+target+">"+dr["CategoryName"].ToString()+"</a></td></tr>";
				}
				else
				{
					helpStr+="<a href='"+dr["Url"]+"' target="+target+">"+dr["CategoryName"].ToString()+"</a></td></tr>";
				}

				string target2="_self";
				if(dr["NewWindow"].ToString()=="1")
					target2="_blank";

				// A second reader is opened for this category while the outer reader is still
				// open, and it is closed before the outer loop moves on. Each title links to
				// HelpList.aspx with both the category id and the article id.
				System.Data.OleDb.OleDbDataReader drinfo=ad.GetArticles("",int.Parse(dr["ArticleCategoryID"].ToString()),4,"asc");
				while(drinfo.Read())
				{
                    helpStr+="<tr><td align=center height=20  bgcolor=#FFFFFF>·<a href='HelpList.aspx?id="+dr["ArticleCategoryID"].ToString()+"&aid="+drinfo["ArticleID"].ToString()+"' target='"+target2+"'><font color='#808080'>"+drinfo["Title"].ToString()+"</font></a></td></tr>";
				}
				drinfo.Close();
				// Closes the inner table and the cell opened for this category, so each category
				// adds exactly one td to the single row.
				helpStr+="</table></td>";
			}
			dr.Close();
			helpStr+="</tr></table>";
			return helpStr;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		// 在此处放置用户代码以初始化页面
			ConfigDB cfg=new ConfigDB();
			config=cfg.GetSystemConfig();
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
