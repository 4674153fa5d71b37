/*
 * Lists company information categories in a grid and deletes a category together with its entries.
 * A delete first removes each entry that GetCompanyInfos returns for the category, then the
 * category itself, then binds the grid again.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace quatetra.Admin
{
    /// <summary>
    /// 企业信息分类管理页
    /// </summary>
    public class CompanyInfoCat : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid dgCategoryList;

        CompanyInfoCatDB catDB = new CompanyInfoCatDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
                Bind();
        }

        private void Bind()
        {
            System.Data.OleDb.OleDbDataReader dr = catDB.GetCompanyInfoCats();
            // The reader serves as the data source, so it is closed only after DataBind has read
            // it. The hover colours are attached afterwards because the grid items exist only once
            // bound.
            dgCategoryList.DataSource = dr;
            dgCategoryList.DataBind();
            dr.Close();

            for (int i = 0; i < dgCategoryList.Items.Count; i++)
            {
                dgCategoryList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgCategoryList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.dgCategoryList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCategoryList_DeleteCommand);

        }
        #endregion

        private void dgCategoryList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            CompanyInfoDB infoDB = new CompanyInfoDB();
            // The category ID is read from DataKeys at the clicked row's index. Entries are
            // deleted one by one while this reader is still open, and the category row is removed
            // only after the loop.
            System.Data.OleDb.OleDbDataReader dr = infoDB.GetCompanyInfos(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
            while (dr.Read())
            {
                infoDB.DeleteCompanyInfo(int.Parse(dr["CompanyInfoID"].ToString()));
            }
            dr.Close();


            catDB.DeleteCompanyInfoCat(int.Parse(dgCategoryList.DataKeys[e.Item.ItemIndex].ToString()));
            Bind();
        }
    }
}
