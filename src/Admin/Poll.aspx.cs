/*
 * Lists polls in a grid and deletes them, for admins whose power string contains "Poll". The grid
 * is bound only on the first request; after a delete it is rebound from the database so the
 * removed row disappears.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;


	public class Poll : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;
        PollDB pollDB=new PollDB();
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{this.dgList.DeleteCommand += new DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB=new AdminDB();
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			// A substring test on the power string, as on the other admin pages; Response.End
			// stops the request when "Poll" is absent.
			if(adminDetails.Power.IndexOf("Poll")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if(!Page.IsPostBack)
				this.Bind();
		}

		private void Bind()
		{
			OleDbDataReader result=pollDB.GetPolls();
			dgList.DataSource=result;
			dgList.DataBind();
			// Closed after DataBind, which reads every row from the open reader.
			result.Close();
			for(int i = 0; i<dgList.Items.Count; i++) 
			{
				dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
		}
        private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // The row index picks the poll ID from DataKeys; rebinding shows the grid without it.
            pollDB.DeletePoll(Int32.Parse(dgList.DataKeys[(int)e.Item.ItemIndex].ToString()));
            this.Bind();
        }
	}
}
