/*
 * Edits the download links of one software item, chosen by the sid query value, in a grid with num
 * rows. BindLinkList fills the grid with the stored links and pads it with blank rows.
 * btnFinish_Click then adds, updates or deletes a link for each row and closes the popup window.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using quatetra;
namespace quatetra.Admin
{
    /// <summary>
    /// 软件下载链接编辑页
    /// </summary>
    public class SoftwareLinks :System.Web.UI.Page
    {
	
		/// <summary>
		/// Shared by loading and saving, and created anew for each request.
		/// </summary>
		SoftLinkDB slDB = new SoftLinkDB();

		protected System.Web.UI.WebControls.DataGrid dgLinkList;
		protected System.Web.UI.WebControls.Button btnFinish;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Both sid and num are required; otherwise the page shows a message and closes its
				// window.
				if(Request.QueryString["sid"]!=null && Request.QueryString["num"]!=null)
					BindLinkList();
				else
				{
					Response.Write(WebUtils.ShowMsg("非法操作"));
					Response.Write(WebUtils.CloseWindow());
				}
			}
		}

		private void BindLinkList()
		{
			int iNum = int.Parse(Request.QueryString["num"]);
			int iSid = int.Parse(Request.QueryString["sid"]);
			// An sid of 0 is replaced by the ID from ShoppingCartDB.GetTempID. That ID is then
			// used both for reading links and as the SoftID of the blank rows.
			if(iSid == 0)
			{
				ShoppingCartDB tempDb = new ShoppingCartDB();
				iSid = tempDb.GetTempID();
			}

			System.Data.OleDb.OleDbDataReader dr = slDB.GetSoftLinks(iSid);
		
			int i=0;
			DataTable dtLink = new DataTable();
			dtLink.Columns.Add(new DataColumn("LinkID", typeof(Int32)));
			dtLink.Columns.Add(new DataColumn("LinkName", typeof(string)));
			dtLink.Columns.Add(new DataColumn("LinkUrl", typeof(string)));
			dtLink.Columns.Add(new DataColumn("SoftID", typeof(Int32)));

			DataRow dr1 ;
			while(dr.Read())
			{
				dr1 = dtLink.NewRow();
				dr1[0] = dr.GetInt32(0);
				dr1[1] = dr.GetString(1);
				dr1[2] = dr.GetString(2);
				// Reader column 5 supplies SoftID; columns 3 and 4 are not read.
				dr1[3] = dr.GetInt32(5);
				dtLink.Rows.Add(dr1);
				i++;
			}
			dr.Close();
		
			// Pads the grid to num rows: num 5 with 2 stored links adds 3 blank rows with LinkID
			// 0. If the stored links already reach num, none are added.
			for(int k=0; k<iNum-i; k++)
			{
				DataRow newDr = dtLink.NewRow();
				newDr[0] = 0;
				newDr[1] = "";
				newDr[2] = "";
				newDr[3] = iSid;
				dtLink.Rows.Add(newDr);
			}

			dgLinkList.DataSource = dtLink.DefaultView;
			dgLinkList.DataBind();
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
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			int iSid = int.Parse(Request.QueryString["sid"]);
			if(iSid == 0)
			{
				ShoppingCartDB tempDb = new ShoppingCartDB();
				iSid = tempDb.GetTempID();
			}
			
			for(int i=0; i<dgLinkList.Items.Count; i++)
			{
				TextBox txtLinkName = (TextBox)dgLinkList.Items[i].FindControl("txtLinkName");
				TextBox txtLinkUrl = (TextBox)dgLinkList.Items[i].FindControl("txtLinkUrl");
				int iLinkID = int.Parse(dgLinkList.DataKeys[i].ToString());
				string strLinkName = txtLinkName.Text.Trim();
				string strLinkUrl = txtLinkUrl.Text.Trim();

				// A stored link (LinkID not 0) is updated when both name and URL are filled, and
				// deleted otherwise. A blank row is added only when both are filled; otherwise it
				// is ignored.
				if(iLinkID!=0)
				{
					if(strLinkName!="" && strLinkUrl!="")
						slDB.UpdateSoftLink(iLinkID, strLinkName, strLinkUrl, System.DateTime.Now, iSid, 1, 0);
					else
						slDB.DeleteSoftLink(iLinkID);
				}
				else
				{
					if(strLinkName!="" && strLinkUrl!="")
						slDB.AddSoftLink(strLinkName, strLinkUrl, 0, System.DateTime.Now, iSid, 1, 0);
				}
				
			}
			Response.Write( "<script language=javascript>window.close();opener.focus();</script>" );
		}
    }
}
