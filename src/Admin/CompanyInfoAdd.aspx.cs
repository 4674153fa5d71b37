/*
 * Adds or edits a company information entry, and a CompanyInfoID in the query string selects edit
 * mode. On first load the category dropdown is bound before the stored entry is read, because
 * selecting the entry's category needs the items to be present. Saving requires a title and a real
 * category, then calls AddCompanyInfo or UpdateCompanyInfo and shows a message without leaving the
 * page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
    /// <summary>
    /// 添加/编辑企业信息
    /// </summary>
    public class CompanyInfoAdd : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbTitle;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected FreeTextBoxControls.FreeTextBox ftbContent;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnCancel;

        CompanyInfoCatDB catDB = new CompanyInfoCatDB();
        CompanyInfoDB infoDB = new CompanyInfoDB();
        public ConfigDetails config = new ConfigDetails();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Site config is reloaded on every request, postbacks included, to build the editor's
            // image gallery path from the VirtualDir setting and the configured site path.
            config = new ConfigDB().GetSystemConfig();
            ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/uploadfiles";
            if (!IsPostBack)
            {
                BindCategory();
                if (Request.QueryString["CompanyInfoID"] != null)
                {
                    lbTitle.Text = "企业信息编辑";

                    CompanyInfoDetails details = infoDB.GetCompanyInfoDetails(int.Parse(Request.QueryString["CompanyInfoID"]));
                    // Relies on BindCategory above having added an item for every category, since
                    // SelectedValue must match an existing item value.
                    ddlCategory.SelectedValue = details.CompanyInfoCatID.ToString();
                    txtName.Text = details.InfoTitle;
                    ftbContent.Text = details.InfoContent;
                }
            }
        }
        /// <summary>
        /// 给下拉菜单赋值以指定企业信息类别，ddlCategory
        /// </summary>
        private void BindCategory()
        {
            // Cleared first so that binding again does not duplicate items. The placeholder valued
            // "0" is what btnSave_Click rejects as no category chosen.
            ddlCategory.Items.Clear();

            System.Data.OleDb.OleDbDataReader dr = catDB.GetCompanyInfoCats();
            ListItem defaultItem = new ListItem("请选择企业信息类别", "0");
            ddlCategory.Items.Add(defaultItem);
            while (dr.Read())
            {
                ListItem item = new ListItem(dr["CategoryName"].ToString(), dr["CompanyInfoCatID"].ToString());
                ddlCategory.Items.Add(item);
            }
            dr.Close();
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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

        }
        #endregion

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (txtName.Text == "")
                Response.Write(WebUtils.ShowMsg("信息标题必须填写"));
            else
            {
                if (Request.QueryString["CompanyInfoID"] == null)
                {
                    // The category check is repeated in both branches. Add trims the title, while
                    // the update path passes it as typed. Both pass the editor content untrimmed,
                    // followed by the literal values 1 and 1.
                    if (ddlCategory.SelectedItem.Value == "0")
                    {
                        Response.Write(WebUtils.ShowMsg("请先选择类别"));
                    }
                    else
                    {
                        int companyInfoID = infoDB.AddCompanyInfo(txtName.Text.Trim(), ftbContent.Text, int.Parse(ddlCategory.SelectedItem.Value), 1, 1);
                        Response.Write(WebUtils.ShowMsg("添加成功!"));

                    }
                }
                else
                {
                    if (ddlCategory.SelectedItem.Value == "0")
                    {
                        Response.Write(WebUtils.ShowMsg("请先选择类别"));
                    }
                    else
                    {
                        CompanyInfoDetails info = infoDB.GetCompanyInfoDetails(int.Parse(Request.QueryString["CompanyInfoID"]));
                        infoDB.UpdateCompanyInfo(int.Parse(Request.QueryString["CompanyInfoID"]), txtName.Text, ftbContent.Text, int.Parse(ddlCategory.SelectedItem.Value), 1, 1);
                        Response.Write(WebUtils.ShowMsg("保存成功!"));
                    }
                }
            }
        }

        /// <summary>
        /// In edit mode this returns to the list; in add mode it reloads this page with an empty
        /// form.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (Request.QueryString["CompanyInfoID"] != null)
                Response.Redirect("CompanyInfo.aspx");
            else
                Response.Redirect("CompanyInfoAdd.aspx");
        }
    }
}
