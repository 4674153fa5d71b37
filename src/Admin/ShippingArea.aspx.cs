/*
 * Admin page for a tree of shipping areas, with list, add and edit views chosen by the Action
 * query value. BindSubAreasToDataTable builds the list depth first, recursing from parent 0 so
 * each area is followed by all of its descendants. The add and edit views offer a parent
 * drop-down: a top-level choice with value 0, then the areas from GetTopShippingAreas.
 * btnSave_Click sends the chosen value as the parent to AddShippingArea or UpdateShippingArea, and
 * a delete from the grid rebinds the list in place.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Dundas.Charting.WebControl;
using quatetra;

namespace quatetra.Admin
{
	/// <summary>
	/// ShippingArea 的摘要说明。
	/// </summary>
	public class ShippingArea : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DataGrid dgShippingArea;
		protected System.Web.UI.WebControls.DropDownList ddlArea;
		protected System.Web.UI.WebControls.Label lblNotify;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                if (Request.QueryString["Action"] != null)
                {
                    ShippingAreaDB shippingArea = new ShippingAreaDB();
                    switch (Request.QueryString["Action"].Trim())
                    {
                        case "Manage":
                            lblAction.Text = "配送地区管理";
                            BindShippingArea();
                            break;
                        case "Add":
                            lblAction.Text = "配送地区添加";
                            OleDbDataReader reader = shippingArea.GetTopShippingAreas();
                            ddlArea.Items.Clear();
                            // Value 0 stands for top level and is added first, so it is selected
                            // by default.
                            ListItem item0 = new ListItem("作为一级地区", "0");
                            ddlArea.Items.Add(item0);
                            ListItem item2;
                            while (reader.Read())
                            {
                                // Column 1 of the reader becomes the item text and column 0 the
                                // item value.
                                item2 = new ListItem(reader.GetString(1), reader.GetInt32(0).ToString());
                                ddlArea.Items.Add(item2);
                            }
                            reader.Close();
                            break;
                        case "Modify":
                            lblAction.Text = "配送地区修改";
                            ShippingAreaDetails ShippingAreaDetails = shippingArea.GetShippingAreaDetails(int.Parse(Request.QueryString["ShippingAreaID"]));
                            txtName.Text = ShippingAreaDetails.Name;
                            txtCode.Text = ShippingAreaDetails.Code;
                            OleDbDataReader reader2 = shippingArea.GetTopShippingAreas();
                            ddlArea.Items.Clear();
                            ListItem item10 = new ListItem("作为一级地区", "0");
                            ddlArea.Items.Add(item10);
                            ListItem item20;
                            while (reader2.Read())
                            {
                                item20 = new ListItem(reader2.GetString(1), reader2.GetInt32(0).ToString());
                                ddlArea.Items.Add(item20);
                                // Preselects the current parent. When ParentID is 0 no top area
                                // matches, so the first item, value 0, stays selected.
                                if (ShippingAreaDetails.ParentID == reader2.GetInt32(0))
                                    item20.Selected = true;
                            }
                            reader2.Close();

                            // A top-level area that has sub-areas gets a disabled drop-down and a
                            // note. The list keeps value 0 selected, so the area stays at top
                            // level.
                            if (ShippingAreaDetails.ParentID == 0)
                            {
                                int SubAreaCount = shippingArea.GetSubAreaCount(ShippingAreaDetails.ShippingAreaID);
                                if (SubAreaCount > 0)
                                {
                                    this.ddlArea.Enabled = false;
                                    lblNotify.Text = " * 此地区有子类地区，只能作为一级地区";
                                }
                            }

                            txtDescription.Text = ShippingAreaDetails.Description;
                            break;
                        default:
                            lblAction.Text = "<font color=red>非法操作</font>";
                            break;
                    }
                }
            }
        }

        private void BindShippingArea()
        {
            // Columns are built by hand to hold the flattened tree; their order matches the dr[0]
            // to dr[3] writes below.
            DataTable dtAreas = new DataTable();
            dtAreas.Columns.Add(new DataColumn("ShippingAreaID", typeof(int)));
            dtAreas.Columns.Add(new DataColumn("Name", typeof(string)));
            dtAreas.Columns.Add(new DataColumn("Code", typeof(string)));
            dtAreas.Columns.Add(new DataColumn("Description", typeof(string)));
            BindSubAreasToDataTable(0, dtAreas);
            dgShippingArea.DataSource = dtAreas.DefaultView;
            dgShippingArea.DataBind();

            // The grid has already created its items from the table, so clearing the table here
            // does not empty the grid.
            dtAreas.Clear();
            for (int i = 0; i < dgShippingArea.Items.Count; i++)
            {
                dgShippingArea.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgShippingArea.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
        }

        /// <summary>
        /// Appends each child of parentID, then recurses into that child before reading the next
        /// one. For a root A with child B and a root C, the rows come out as A, B, C. Each level
        /// keeps its own reader open until its loop ends.
        /// </summary>
        private void BindSubAreasToDataTable(int parentID, DataTable dtAreas)
        {
            ShippingAreaDB shippingArea = new ShippingAreaDB();
            OleDbDataReader reader = shippingArea.GetSubAreas(parentID);
            while (reader.Read())
            {
                DataRow dr = dtAreas.NewRow();
                dr[0] = reader.GetInt32(0);
                // Rows whose fourth column is 0 get the plain name. All others get the same single
                // prefix, whatever their depth.
                if (reader.GetInt32(3) == 0)
                    dr[1] = reader.GetString(1);
                else
                    dr[1] = "　├" + reader.GetString(1);
                // The code column is read with GetValue and ToString, while columns 1 and 4 are
                // read with GetString.
                dr[2] = reader.GetValue(2).ToString();
                dr[3] = reader.GetString(4);
                dtAreas.Rows.Add(dr);

                BindSubAreasToDataTable(reader.GetInt32(0), dtAreas);
            }
            reader.Close();
        }
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent wires the delete, save, cancel and load handlers before
			// base.OnInit runs.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dgShippingArea.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShippingArea_DeleteCommand);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("ShippingArea.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (Request.QueryString["Action"] != null)
			{
				// Only the name is required; code and description may be empty.
				if (txtName.Text == "")
				{
					Response.Write(WebUtils.ShowMsg("地区名称必须填写"));
					return;
				}
				ShippingAreaDB shippingArea = new ShippingAreaDB();
				int ShippingAreaID = 0;
				switch (Request.QueryString["Action"].Trim())
				{
					case "Add":
						// The drop-down value is parsed as the parent ID, and 0 makes a top-level
						// area.
						ShippingAreaID = shippingArea.AddShippingArea(txtName.Text.Trim(), txtCode.Text.Trim(), int.Parse(ddlArea.SelectedValue.Trim()), txtDescription.Text.Trim());
						break;
					case "Modify":
						// GetTopShippingAreas also returns the area being edited when it is top
						// level, so the list can offer it as its own parent. That choice is
						// refused here.
						if (int.Parse(Request.QueryString["ShippingAreaID"].Trim()) == int.Parse(ddlArea.SelectedValue.Trim()))
						{
							Response.Write(WebUtils.ShowMsg("不能作为自己的子地区，请重新选择！"));
							return;
						}
						ShippingAreaID = shippingArea.UpdateShippingArea(int.Parse(Request.QueryString["ShippingAreaID"].Trim()), txtName.Text.Trim(), txtCode.Text.Trim(), int.Parse(ddlArea.SelectedValue.Trim()), txtDescription.Text.Trim());
						break;
				}
				// A positive ID means success. Otherwise, including any Action other than Add or
				// Modify, the number is written out raw.
				if (ShippingAreaID > 0)
				{
					Response.Write(WebUtils.ShowMsg("成功保存配送地区"));
					Response.Write(WebUtils.Redirect("ShippingArea.aspx?Action=Manage"));
				}
				else
					Response.Write(ShippingAreaID.ToString());
			}
		}

		private void dgShippingArea_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The key of the clicked row comes from DataKeys by its ItemIndex.
			int ID = int.Parse(dgShippingArea.DataKeys[e.Item.ItemIndex].ToString());
			ShippingAreaDB shippingArea = new ShippingAreaDB();
			shippingArea.DeleteShippingArea(ID);
			// The list is rebuilt from the database right away instead of redirecting.
			BindShippingArea();
		}
	}
}
