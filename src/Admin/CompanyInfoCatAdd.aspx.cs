/*
 * Adds or edits the name of a company information category, and a CategoryID in the query string
 * selects edit mode. On first load the name is filled from the stored category. Saving requires a
 * name, then updates or inserts it and shows a message while staying on this page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace quatetra.Admin
{
    /// <summary>
    /// 添加/编辑企业信息类别
    /// </summary>
    public class CompanyInfoCatAdd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnCancel;


        CompanyInfoCatDB catDB = new CompanyInfoCatDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["CategoryID"] != null)
                    BindDetail();
            }
        }
        private void BindDetail()
        {
            lbTitle.Text = "企业信息类别编辑";

            // The raw query value is parsed with int.Parse, so a non-numeric CategoryID throws.
            int categoryID = int.Parse(Request.QueryString["CategoryID"]);
            CompanyInfoCatDetails catDetails = catDB.GetCompanyInfoCatDetails(categoryID);

            txtName.Text = catDetails.CategoryName;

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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("CompanyInfoCat.aspx");
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The empty check uses the untrimmed text, so a name made only of spaces passes it.
            // The add path then stores the name trimmed, while the update path stores it as typed.
            if (txtName.Text == "")
                Response.Write(WebUtils.ShowMsg("分类名必须填写"));
            else
            {
                if (Request.QueryString["CategoryID"] != null)
                {

                    int categoryID = int.Parse(Request.QueryString["CategoryID"]);
                    CompanyInfoCatDetails catDetails = catDB.GetCompanyInfoCatDetails(categoryID);

                    // Passes the literal values 1 and 1 after the name, the same as the add call
                    // below.
                    catDB.UpdateCompanyInfoCat(categoryID, txtName.Text, 1, 1);
                    Response.Write(WebUtils.ShowMsg("保存成功!"));

                }
                else
                {
                    catDB.AddCompanyInfoCat(txtName.Text.Trim(), 1, 1);
                    Response.Write(WebUtils.ShowMsg("添加成功!"));
                }
            }
        }
    }
}
