using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for Top2LevelNav.
	/// </summary>
	public class Top2LevelNav : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		/// <summary>
		/// One line per category returned for 0: its name in bold, then its direct subcategories on
		/// the same line. Deeper levels are not shown.
		/// </summary>
		public string GetNavList()
		{
			string navcati = "";
			CategoryDB categoryDB = new CategoryDB();
			System.Data.OleDb.OleDbDataReader level1 = categoryDB.GetSubCategories(0);
			while(level1.Read())
			{
				navcati += "<a href='List.aspx?CatID="+level1["CategoryID"].ToString()+"'><b>"+HttpUtility.HtmlEncode(level1["Name"].ToString())+"</b></a> --- ";
				// A second reader is opened while level1 is still open. level2 is closed before
				// level1 moves on, so one inner reader is open at a time.
				System.Data.OleDb.OleDbDataReader level2 = categoryDB.GetSubCategories(int.Parse(level1["CategoryID"].ToString()));
				while(level2.Read())
				{
					navcati += "<a href='List.aspx?CatID="+level2["CategoryID"].ToString()+"'>"+HttpUtility.HtmlEncode(level2["Name"].ToString())+"</a> ";
				}
				level2.Close();
				navcati +="<br>";
			}
			level1.Close();
			return navcati;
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
