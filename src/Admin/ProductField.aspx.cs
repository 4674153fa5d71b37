/*
 * Maintains the list of product fields in a grid with add, edit, update, cancel and delete. Each
 * request first checks that the current member's power string contains "ProductField" and ends the
 * response otherwise. Every grid handler changes the edit index or the data, then calls
 * BindProductFields to redraw. Adding a field redirects back to the page.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
	public class ProductField : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgCustomField;
		protected System.Web.UI.WebControls.TextBox txtFieldValues;
		protected System.Web.UI.WebControls.RadioButton rbtNotMultiple;
		protected System.Web.UI.WebControls.RadioButton rbtIsMultiple;
		protected System.Web.UI.WebControls.Button btnCancel;

		protected System.Web.UI.WebControls.TextBox txtFieldName;
		protected System.Web.UI.WebControls.CheckBox cbAddToAdvSearch;
		protected System.Web.UI.WebControls.RadioButton rbNotMultiple;
		protected System.Web.UI.WebControls.RadioButton rbIsMultiple;
		protected System.Web.UI.WebControls.Button btnSubmit;

	#region 页面初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB a=new AdminDB();
			// Permission is a substring test on the Power text; if "ProductField" is absent, a
			// message and a redirect script are written and Response.End stops the rest of the
			// page.
			if (a.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductField")<0)
				{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
				}

			// Attached on every request so the checkbox always calls the client-side advsearch
			// function when clicked.
			cbAddToAdvSearch.Attributes.Add("onClick","advsearch()");
			
			
			if(!IsPostBack)
			{
				BindProductFields();
			
			}
		}
		#endregion
		
		#region 控件绑定事件
		/// <summary>
		/// Binds an open reader to the grid and closes it only after DataBind has read every row.
		/// </summary>
		private void BindProductFields()
		{
			ProductFieldDB oProdField =new ProductFieldDB();

			OleDbDataReader oReader=oProdField.GetProductFields();

			this.dgCustomField.DataSource=oReader;
			this.dgCustomField.DataBind();
			oReader.Close();
		}
	
		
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
			this.dgCustomField.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomField_CancelCommand);
			this.dgCustomField.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomField_EditCommand);
			this.dgCustomField.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomField_UpdateCommand);
			this.dgCustomField.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomField_DeleteCommand);
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			ProductFieldDB oProdField=new ProductFieldDB();
			// The name and values are passed as typed, without trimming.
			oProdField.AddProductField(txtFieldName.Text,txtFieldValues.Text,cbAddToAdvSearch.Checked,rbIsMultiple.Checked);

			// Redirecting starts a fresh request, so the first-load binding runs again and the
			// form comes back empty.
			Response.Redirect("ProductField.aspx?Action=Manage");
		}

		private void dgCustomField_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Setting the edit index before rebinding makes the grid render that row with its edit
			// template.
			dgCustomField.EditItemIndex=e.Item.ItemIndex;
			BindProductFields();

		}

		private void dgCustomField_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The field id comes from DataKeys for the clicked row; the edit template must contain
			// the fieldName, fieldValues, cbxAddToAdvSearch and rbtIsMultiple controls.
			int FieldID=int.Parse(dgCustomField.DataKeys[e.Item.ItemIndex].ToString());

			TextBox txtField=(TextBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("fieldName");
			TextBox txtFieldValues=(TextBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("fieldValues");
			CheckBox cbAddToSearch=(CheckBox)dgCustomField.Items[e.Item.ItemIndex].FindControl("cbxAddToAdvSearch");
			RadioButton rbtIsMultiple=(RadioButton)dgCustomField.Items[e.Item.ItemIndex].FindControl("rbtIsMultiple");
			ProductFieldDB oProdField=new ProductFieldDB();
			
			// Full-width commas are turned into ASCII commas, so "a，b" is stored as "a,b".
			oProdField.UpdateProductField(FieldID,txtField.Text.Trim(),txtFieldValues.Text.Trim().Replace("，",","),cbAddToSearch.Checked,rbtIsMultiple.Checked);
			
									
			
			// -1 takes the grid out of edit mode before the redraw.
			dgCustomField.EditItemIndex=-1;
			BindProductFields();
		}

		private void dgCustomField_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{	
			dgCustomField.EditItemIndex=-1;
			BindProductFields();
		}

		private void dgCustomField_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The row's field id comes from DataKeys, and the grid is rebound after deleting it.
			int FieldID=int.Parse(dgCustomField.DataKeys[e.Item.ItemIndex].ToString());
			ProductFieldDB oProdField=new ProductFieldDB();
			oProdField.DeleteProductField(FieldID);
			
			BindProductFields();
		}
	}
}
