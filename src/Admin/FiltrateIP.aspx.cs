/*
 * Manages a list of filtered IP addresses: admins with "IP" in their Power string can view it in a
 * paged DataGrid, add an entry and delete one. Every change rebinds the grid through BinddgList,
 * which reads fresh rows from FiltrateIPDB and adds hover colours to each row.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using quatetra;
	using PayPal.Web.Controls;

	/// <summary>
	///		过滤IP
	/// </summary>
	public class FiltrateIP : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtIP;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.DataGrid dgList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB = new AdminDB();
			if(adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("IP")<0)
			{
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!this.Page.IsPostBack)
			{
				BinddgList();
			}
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
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.dgList.PageIndexChanged+=new DataGridPageChangedEventHandler(dgList_PageIndexChanged);
			this.dgList.DeleteCommand+=new DataGridCommandEventHandler(dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	
		private void BinddgList()
		{
			FiltrateIPDB fiDB=new FiltrateIPDB();
            // The reader is closed once DataBind has turned its rows into grid items.
            OleDbDataReader sReader = fiDB.GetFiltrateIPs();
			dgList.DataSource=sReader;
			dgList.DataBind();
			sReader.Close();

			//改变背景色
			for(int i=0; i<this.dgList.Items.Count; i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// Only empty or all-space input is rejected, and the trimmed text is what gets stored.
			if(txtIP.Text.Trim()=="")
			{
                Response.Write(WebUtils.ShowMsg("IP不能为空!"));
			}
			else
			{
				FiltrateIPDB fiDB=new FiltrateIPDB();
				fiDB.AddFiltrateIP(txtIP.Text.Trim());
                Response.Write(WebUtils.ShowMsg("添加成功!"));
				BinddgList();
			}
		
		}

		private void dgList_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			dgList.CurrentPageIndex=e.NewPageIndex;
			BinddgList();
		}

		private void dgList_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			FiltrateIPDB fiDB=new FiltrateIPDB();
			// DataKeys holds the key of each row on the current page, indexed by the clicked
			// item's ItemIndex.
			fiDB.DeleteFiltrateIP(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
            try
            {
                // DataGrid throws when CurrentPageIndex is past the last page, which happens after
                // removing the only row on the last page. The catch steps back and binds again.
                // Example: index 3 becomes 2, while index 1 or 0 becomes 0.
                BinddgList();
            }
            catch	//删除后如果出现空白页，则返回上一页
            {
                if (dgList.CurrentPageIndex > 1)
                    dgList.CurrentPageIndex = dgList.CurrentPageIndex - 1;
                else	//若是第一页，则设为第0页
                    dgList.CurrentPageIndex = 0;
                BinddgList();
            }
		}
	}
}
