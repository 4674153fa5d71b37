/*
 * Renders the top navigation bar. BindTopNav fills the dlTopNav list with the categories
 * CategoryDB returns for the bar. GetNavName supplies the label for each fixed slot from 1 to 10,
 * and wraps it in red bold when the last segment of the current request URL matches that slot's
 * page. Page_Load does nothing, so the list is bound only when BindTopNav is called.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for NavBar.
	///	</summary>
	public class NavBar : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlTopNav;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public void BindTopNav()
		{
			CategoryDB categoryDB = new CategoryDB();
			// The reader is closed right after DataBind, because DataBind reads all rows at once
			// and the list does not hold on to it.
			OleDbDataReader categoryList = categoryDB.GetCategoriesInBar();
			dlTopNav.DataSource = categoryList;
			dlTopNav.DataBind();
			categoryList.Close();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		
		public string GetNavName(int i)
		{
			string reqstr = Request.Url.ToString().Replace("http://","");
			string[] formurl = reqstr.Split('/');
			string formname = formurl[formurl.Length-1].ToLower();
			
			string str = "";
			// Any number outside 1 to 10 matches no case and returns an empty string. Cases 1 and
			// 9 are never highlighted.
			switch(i)
			{
				case 1: 
					str = "网站首页"; 
					break;
				case 2:
					if( formname == "list.aspx" )
						str = "<font color=red><b>新机速递</b></font>";
					else
						str = "新机速递";
					break;
				case 3:
					if( formname == "price.aspx" )
						str = "<font color=red><b>报价大全</b></font>";
					else 
					{
						// Case 3 cuts at '?', so price.aspx with any query string still
						// highlights. The other cases compare the whole segment, so an added or
						// reordered parameter stops their highlight.
						string formname1 = formname.Split('?')[0];
						if( formname1.Trim() == "price.aspx" )
							str = "<font color=red><b>报价大全</b></font>";
						else
							str = "报价大全";
					}
					break;
				case 4:
					if( formname == "list.aspx?catid=19" )
						str = "<font color=red><b>精品配件</b></font>";
					else
						str = "精品配件";
					break;
				case 5:
					if( formname == "newslist.aspx?id=12" )
						str = "<font color=red><b>行内新闻</b></font>";
					else
						str = "行内新闻";
					break;
				case 6:
					if( formname == "newslist.aspx?id=13" )
						str = "<font color=red><b>手机导购</b></font>";
					else
						str = "手机导购";
					break;
				case 7:
					if( formname == "newslist.aspx?id=14" )
						str = "<font color=red><b>手机评测</b></font>";
					else
						str = "手机评测";
					break;
				case 8:
					if( formname == "newslist.aspx?id=16" )
						str = "<font color=red><b>下载中心</b></font>";
					else
						str = "下载中心";
					break;
				case 9:
					str = "动感论坛";
					break;
				case 10:
					if( formname == "list.aspx?catid=18" )
						str = "<font color=red><b>手机大全</b></font>";
					else
						str = "手机大全";
					break;
			}
			return str;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
