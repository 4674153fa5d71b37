/*
 * Manages the custom fields attached to one product and the priced items under each field. The
 * product id comes from the ProductID query parameter, and the value 0 switches to the id returned
 * by ShoppingCartDB.GetShoppingCartId. The first request fills the field grid, the field-name
 * dropdown and the checkbox list of existing items. Submitting either creates a new field
 * (dropdown value 0) or adds items to the chosen field. The items are either one typed value with
 * a price (type 1) or the checked entries of the existing-item list. The grid's update and delete
 * commands change a field, and every change ends by rebinding the grid and the dropdown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace quatetra.Admin
{
	public class ProductCustomField : System.Web.UI.Page
	{
	
		#region 变量申明
		protected System.Web.UI.WebControls.DataGrid dgCustomField;
		protected System.Web.UI.WebControls.TextBox txtNewFieldName;
		protected System.Web.UI.WebControls.TextBox txtNewFieldValue;
		protected System.Web.UI.WebControls.CheckBox cbxMultiple;
		protected System.Web.UI.WebControls.CheckBox cbxCountable;
		protected System.Web.UI.WebControls.Button btnSubmit;
		protected System.Web.UI.WebControls.CheckBox cbxSelected;
		protected System.Web.UI.WebControls.DropDownList ddlCustomFieldNames;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtShopProductID;
		protected System.Web.UI.WebControls.DropDownList ddlTypes;
		protected System.Web.UI.WebControls.Panel pnlType1;
		protected System.Web.UI.WebControls.Panel pnlType2;
		/// <summary>
		/// Each entry's value has the form "name,price", built in BindExistFieldItems and split
		/// again in btnSubmit_Click.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBoxList cblItems;
		#endregion
		protected System.Web.UI.WebControls.Repeater rptCustomField;
		
		#region 页面
	

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, postbacks included, so the client-side newCustomField
			// handler is attached whenever the dropdown renders.
			ddlCustomFieldNames.Attributes.Add("onchange","newCustomField()");
		
			// Binding runs only on the first request; the submit and grid handlers rebind the grid
			// and dropdown themselves after changing data.
			if (!IsPostBack)
			{
				BindCustomField();

				BindCustomFieldNames();
				
				BindExistFieldItems();

			
			}
		}

		#endregion
		
		private void BindExistFieldItems()
		{
			this.cblItems.Items.Clear();
			
			ProductDB pdb = new ProductDB();
			
			DataTable dt = pdb.GetExistFieldItems();
			
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// Item names must not contain a comma, because btnSubmit_Click reads element 0 of
				// the comma split as the name and element 1 as the price; for example "Red" at
				// 12.50 gives the value "Red,12.50".
				ListItem li = new ListItem(dt.Rows[i]["ItemName"].ToString() + "," + dt.Rows[i]["Price"].ToString()+"元",dt.Rows[i]["ItemName"].ToString() + "," + dt.Rows[i]["Price"].ToString());
			
				cblItems.Items.Add(li);
			}
		}
		
		public void BindCustomField()
		{
			string productID="";
			
			// The ProductID parameter must be present, since Trim on a missing value throws;
			// btnSubmit_Click and BindCustomFieldNames resolve the id the same way.
			if(Request.QueryString["ProductID"].Trim()=="0")
			{
				ShoppingCartDB cart = new ShoppingCartDB();

				productID=cart.GetShoppingCartId();
			}
			else
			{
				productID=Request.QueryString["ProductID"];
			}
			
			ProductDB oProduct=new ProductDB();

			// The reader is bound straight into the grid and must stay open until DataBind has
			// consumed it, which is why Close comes after the bind.
			OleDbDataReader oReader=oProduct.GetProductCustomFields(productID.Trim());

			this.dgCustomField.DataSource=oReader;
			this.dgCustomField.DataBind();
			oReader.Close();

		}

		private void BindCustomFieldNames()
		{
			string productID="";
			
			if(Request.QueryString["ProductID"].Trim()=="0")
			{
				ShoppingCartDB cart = new ShoppingCartDB();

				productID=cart.GetShoppingCartId();
			}
			else
			{
				productID=Request.QueryString["ProductID"];
			}
			
			ProductDB oProduct=new ProductDB();

			ddlCustomFieldNames.Items.Clear();
			
			// The value 0 is the marker btnSubmit_Click checks to decide between creating a new
			// field and adding items to an existing one.
			ListItem newFiled = new ListItem("新建扩展属性名==>","0");

			ddlCustomFieldNames.Items.Add(newFiled);

			OleDbDataReader oReader=oProduct.GetProductCustomFields(productID.Trim());

			while(oReader.Read())
			{
				// Column 0 is read as the field's integer id and column 2 as its display name, so
				// this depends on the column order of the reader GetProductCustomFields returns.
				ListItem li = new ListItem(oReader.GetString(2),oReader.GetInt32(0).ToString());

				ddlCustomFieldNames.Items.Add(li);
			}
		
			oReader.Close();
		}

		/// <summary>
		/// Parses fieldID as an int, so an empty or non-numeric string throws FormatException.
		/// </summary>
		public DataTable GetFieldItems(string fieldID)
		{
			ProductDB pdb = new ProductDB();
			
			return pdb.GetFieldItems(int.Parse(fieldID));
		}
		

		

	

		#region 控件绑定事件
	
		protected override void OnInit(EventArgs e)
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
			this.dgCustomField.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomField_ItemCommand);
			this.ddlTypes.SelectedIndexChanged += new System.EventHandler(this.ddlTypes_SelectedIndexChanged);
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		#endregion
		
		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			string productID="";
			
			if(Request.QueryString["ProductID"].Trim()=="0")
			{
				ShoppingCartDB cart = new ShoppingCartDB();

				productID=cart.GetShoppingCartId();
			}
			else
			{
				productID=Request.QueryString["ProductID"];
			}
			
			ProductDB oProduct = new ProductDB();
			
			// Chooses between creating a field and extending the field whose id is the selected
			// dropdown value.
			if(ddlCustomFieldNames.SelectedValue.Trim()=="0")
			{
				if(ddlTypes.SelectedValue=="1")
				{
					// int.Parse and decimal.Parse throw on empty or non-numeric text; resetting
					// the price and shop product id boxes to 0 at the end keeps a follow-up submit
					// parseable.
					oProduct.AddProductCustomField(productID,txtNewFieldName.Text.Trim(),cbxMultiple.Checked,cbxCountable.Checked,1,int.Parse(txtShopProductID.Text.Trim()),txtNewFieldValue.Text.Trim(),decimal.Parse(txtPrice.Text.Trim()),cbxSelected.Checked);
				}
				else
				{
					// This overload returns the new field's id, which each checked item below is
					// attached to.
					int newFieldID=oProduct.AddProductCustomField(productID,txtNewFieldName.Text.Trim(),cbxMultiple.Checked,cbxCountable.Checked,1,int.Parse(txtShopProductID.Text.Trim()));
					
					foreach(ListItem li in cblItems.Items)
					{
						if(li.Selected==true)
						{
							// For example "Red,12.50" splits into "Red" and "12.50", which become
							// the item name and its decimal price.
							string[] itemDetails = li.Value.Split(',');
							
							oProduct.AddCustomFieldItem(int.Parse(txtShopProductID.Text.Trim()),productID,newFieldID,itemDetails[0],decimal.Parse(itemDetails[1].Trim()),this.cbxSelected.Checked);
						}
					}
				}
			}
			else
			{
				if(ddlTypes.SelectedValue=="1")
				{					
		
					// The dropdown value is the field id that BindCustomFieldNames read from
					// column 0.
					oProduct.AddCustomFieldItem(int.Parse(txtShopProductID.Text.Trim()),productID,int.Parse(ddlCustomFieldNames.SelectedValue.Trim()),txtNewFieldValue.Text.Trim(),decimal.Parse(txtPrice.Text.Trim()),this.cbxSelected.Checked);
				}
				else
				{
					foreach(ListItem li in cblItems.Items)
					{
						if(li.Selected==true)
						{
							string[] itemDetails = li.Value.Split(',');

							oProduct.AddCustomFieldItem(int.Parse(txtShopProductID.Text.Trim()),productID,int.Parse(ddlCustomFieldNames.SelectedValue.Trim()),itemDetails[0],decimal.Parse(itemDetails[1].Trim()),this.cbxSelected.Checked);
						}
					}
				}
			}

			
			
			// Text inputs are reset but the checkbox selections in cblItems are left as they were.
			this.txtNewFieldName.Text="";
			this.txtNewFieldValue.Text="";
			this.txtPrice.Text="0";
			this.txtShopProductID.Text="0";
			// Rebinding both lists makes a newly created field appear in the grid and in the
			// dropdown.
			this.BindCustomField();
			this.BindCustomFieldNames();
		}

		private void dgCustomField_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ProductDB oProduct=new ProductDB();
			// Lower-casing lets "Update" and "update" match; any other command skips the switch
			// but still rebinds and shows the message.
			switch(e.CommandName.ToLower())
			{
				case "update":

					TextBox oFieldName=(TextBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("CustomField");
					CheckBox oIsMultiple=(CheckBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("isMultiple");
					CheckBox oIsCountable=(CheckBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("isCountable");			
					// DataKeys, indexed by the clicked row, supplies the field id; the row's
					// template must contain the CustomField, isMultiple and isCountable controls.
					oProduct.UpdateProductCustomField(int.Parse(dgCustomField.DataKeys[e.Item.ItemIndex].ToString()),oFieldName.Text.Trim(),oIsMultiple.Checked,oIsCountable.Checked);
						
					break;
				case "delete":
					oProduct.DeleteProductCustomField(int.Parse(dgCustomField.DataKeys[e.Item.ItemIndex].ToString()));
					break;

			}
			BindCustomField();
			BindCustomFieldNames();
			
			// The success message is written for every command that reaches this handler.
			Response.Write(WebUtils.ShowMsg("您的操作已成功"));
		}

		private void ddlTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Type 1 shows the panel with a single typed value and price; any other type shows the
			// checkbox list of existing items, matching the two branches in btnSubmit_Click.
			if(this.ddlTypes.SelectedValue=="1")
			{
				this.pnlType1.Visible = true;
				
				this.pnlType2.Visible=false;
			}
			else
			{
				this.pnlType1.Visible = false;
				
				this.pnlType2.Visible=true;
			}
		}
		

		
	}
}
