/*
 * Manages member groups by listing them in a grid and moving members between two groups picked in
 * two drop-downs. Page_Load first checks the current admin's Power text for "MemberGroup". On the
 * first load it fills both drop-downs and then calls Bind. Bind rebuilds the grid and both member
 * list boxes from the current drop-down choices. Every handler (the move buttons, drop-down
 * changes and grid delete) writes to the database first and then calls Bind to redraw.
 */
namespace quatetra.Admin
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data;
    using System.Data.OleDb;
    
	public class MemberGroup : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;
		protected System.Web.UI.WebControls.ListBox lb1;
		protected System.Web.UI.WebControls.ListBox lb2;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.DropDownList ddl1;
		protected System.Web.UI.WebControls.DropDownList ddl2;
		private MemberGroupDB groupDB = new MemberGroupDB();
		private MemberDB memberDB = new MemberDB();

		public MemberGroupDetails group = new MemberGroupDetails();		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB=new AdminDB();	
			// This is a substring test, so any Power text containing "MemberGroup" passes;
			// Response.End stops the rest of the page once the message and redirect script are
			// written.
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("MemberGroup")<0)
			{
				Page.Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Page.Response.Write(WebUtils.Redirect("Main.aspx"));
				Page.Response.End();
			}


			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				BindMemberGroup();
				Bind();
			}
		}

		private void BindMemberGroup()
		{
			// Clearing first keeps repeated calls from adding duplicates. The same ListItem
			// objects go into both lists, and a fixed entry with value 0 always comes first.
			ddl1.Items.Clear();
			ddl2.Items.Clear();

			ListItem ls0=new ListItem("普通会员","0");
			ddl1.Items.Add(ls0);
			ddl2.Items.Add(ls0);

			MemberGroupDB memberGroupDB=new MemberGroupDB();
            OleDbDataReader dr=memberGroupDB.GetMemberGroups();		

			while(dr.Read())
			{
				// Column 1 becomes the display text and column 0 the value.
				ListItem ls1=new ListItem(dr[1].ToString(),dr[0].ToString());
				ddl1.Items.Add(ls1);
				ddl2.Items.Add(ls1);
			}
			dr.Close();
		}




		private void Bind()
		{
            OleDbDataReader dr=groupDB.GetMemberGroups();
			// The reader is needed only while DataBind runs, so it is closed right after.
			dgList.DataSource=dr;
			dgList.DataBind();
			dr.Close();

			//为每行加入显示鼠标所在行的背景颜色的事件  
			for(int i =0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");   
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");  
			}

			// Depends on BindMemberGroup having filled both drop-downs; the value-0 entry
			// guarantees each has a selected item on first load.
			DataTable dtMemberlist1=memberDB.GetMembersByGroupID(ddl1.SelectedItem.Value).Tables[0];
			DataTable dtMemberlist2=memberDB.GetMembersByGroupID(ddl2.SelectedItem.Value).Tables[0];

			lb1.Items.Clear();
			if(dtMemberlist1.Rows.Count!=0)
			{
				for(int i=0;i<dtMemberlist1.Rows.Count;i++)
				{
					// Column 0 becomes the item value, which the move buttons parse as an int
					// member ID.
					ListItem ls=new ListItem(dtMemberlist1.Rows[i][1].ToString(),dtMemberlist1.Rows[i][0].ToString());
					lb1.Items.Add(ls);
				}
			}

			lb2.Items.Clear();
			if(dtMemberlist2.Rows.Count!=0)
			{
				for(int i=0;i<dtMemberlist2.Rows.Count;i++)
				{
					ListItem ls=new ListItem(dtMemberlist2.Rows[i][1].ToString(),dtMemberlist2.Rows[i][0].ToString());
					lb2.Items.Add(ls);
				}
			}
		}

		public string GetNumber(string groupID)
		{
			// A non-numeric group ID makes Int32.Parse throw FormatException.
			return groupDB.GetMemberCount(Int32.Parse(groupID)).ToString();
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
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.ddl1.SelectedIndexChanged += new System.EventHandler(this.ddl1_SelectedIndexChanged);
			this.ddl2.SelectedIndexChanged += new System.EventHandler(this.ddl2_SelectedIndexChanged);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// Every selected member in lb1 is set to ddl2's group. For example, two members
			// selected while ddl2 shows group 3 both get group 3, and Bind then lists them in lb2.
			foreach(ListItem ls in lb1.Items)
			{
				if(ls.Selected)
					memberDB.UpdateMemberGroupID(int.Parse(ls.Value),ddl2.SelectedItem.Value);

			}
			Bind();
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// Mirrors Button1_Click: selected lb2 members go to the group chosen in ddl1.
			foreach(ListItem ls in lb2.Items)
			{
				if(ls.Selected)
				{
					memberDB.UpdateMemberGroupID(int.Parse(ls.Value),ddl1.SelectedItem.Value);
				}
			}
			Bind();
		}

		private void ddl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Bind();
		}

		private void ddl2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Bind();
		}

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The group's key from DataKeys goes first to UpdateMemberGroupID and then to
			// DeleteMemberGroup; Bind afterwards redraws the grid and both lists.
			memberDB.UpdateMemberGroupID(dgList.DataKeys[e.Item.ItemIndex].ToString());
			groupDB.DeleteMemberGroup(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
			Bind();
		}

		
	}
}
