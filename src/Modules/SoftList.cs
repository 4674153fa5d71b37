using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for SoftList.
	/// </summary>
	public class SoftList : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		public void BindSoftList(string catID, int topNum, string controlName, string sort, string orderby)
		{
			// controlName must name a DataList found through FindControl on this control. A
			// missing name gives null and fails at DataSource. Another control type throws
			// InvalidCastException.
			DataList all = (DataList)this.FindControl(controlName);

			SoftInfoDB softDB = new SoftInfoDB();
			System.Data.OleDb.OleDbDataReader softList = softDB.GetTopList(catID,topNum,sort,orderby);
			all.DataSource = softList;
			all.DataBind();
			// The reader is closed only after DataBind has read all rows.
			softList.Close();
			all.Visible = true;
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
