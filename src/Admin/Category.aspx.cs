/*
 * Shows the sorted product category list for admins with the ProductCategory permission and
 * deletes categories. BindCategoryList binds the DataTable from GetSortCategories to the grid and
 * adds hover colours. GetVisibility passes a row's sort, parent ID and type to CategoryDB and
 * returns its answer. A delete removes the category, runs ResetAllCategory, and rebinds the grid.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Data;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	/// <summary>
	///	Category 的摘要说明。
	/// </summary>
	public class Category : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgCategoryList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB ad = new AdminDB();
			if(ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("ProductCategory") < 0){
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
            
			if(!Page.IsPostBack) 
				BindCategoryList();
		}

		private void BindCategoryList()    // 绑定商品栏目
		{
			CategoryDB categoryDB = new CategoryDB();
			// Only the first of the four flags is true for this listing.
			DataTable categoryList = categoryDB.GetSortCategories(true,false,false,false);
			dgCategoryList.DataSource = categoryList.DefaultView;
			dgCategoryList.DataBind();
			for(int i=0;i<dgCategoryList.Items.Count;i++)
			{
				dgCategoryList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgCategoryList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			// The table can be cleared here because the grid has already built its rows from the
			// view during DataBind.
			categoryList.Clear();
		}

		public string GetVisibility(string sort, string parentID, string type)
		{
			CategoryDB categoryDB = new CategoryDB();
			// sort and parentID must be numeric text, since int.Parse throws otherwise; type is
			// passed through as given.
			return categoryDB.GetCatArrayVisibility(int.Parse(sort), int.Parse(parentID), type);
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
			this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int categoryID = int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString());
			CategoryDB categoryDB = new CategoryDB();
			categoryDB.DeleteCategory(categoryID);
			// ResetAllCategory runs after the deletion and before the rebind, so the grid shows
			// the data as it stands after the reset.
			categoryDB.ResetAllCategory();
			BindCategoryList();

			ConfigDB configDB = new ConfigDB();
		}
	}
}
