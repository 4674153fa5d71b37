using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
	/// <summary>
	/// 公司信息管理页
	/// </summary>
	public class CompanyInfo : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;


		CompanyInfoCatDB catDB = new CompanyInfoCatDB(); 
		CompanyInfoDB infoDB = new CompanyInfoDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			// On postback the rows and DataKeys come from view state; the delete handler rebinds
			// after deleting.
			if(!IsPostBack)
				Bind();
			
		}
		private void Bind()
		{
			DataTable myDataTable=infoDB.GetCompanyInfosTable();
			dgList.DataSource=myDataTable;
			dgList.DataBind();

			// Repeated after every DataBind, since binding builds new rows without these
			// attributes.
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");   
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Looks up the key by row position among the rows the user saw.
			int infoID=int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
			infoDB.DeleteCompanyInfo(infoID);
			Bind();
		}
	}
}
