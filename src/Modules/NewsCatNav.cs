using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for NewsCatNav.
	/// </summary>
	public class NewsCatNav : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlLeftNav;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public void BindLeftNewsNav()
		{
			NewsCategoryDB ncDB = new NewsCategoryDB();
			// A missing CatID gives 0. A non-numeric one throws FormatException.
			int categoryID = Request.QueryString["CatID"] != null?int.Parse(Request.QueryString["CatID"]):0;
			int rootID = ncDB.GetRootID(categoryID);

			// Categories are taken under the root of the current one, so every category in one
			// tree gets the same list.
			DataTable dtLeft = ncDB.GetSortCategories(true,rootID);
			dlLeftNav.DataSource = dtLeft.DefaultView;		
			dlLeftNav.DataBind();
			// Binding has already built the items, so clearing the table here does not empty the
			// list.
			dtLeft.Clear();
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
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
