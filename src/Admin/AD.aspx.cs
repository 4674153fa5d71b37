/*
 * Manages site advertisements in an admin page that serves both as a list of ads and as an
 * add/edit form. Page_Load checks that the current admin has the "AD" power and then uses the ADID
 * query value to pick a mode. With an ADID, BindAdInfo fills the form, and btnSave_Click later
 * writes it through ADDB. Without one, three grids are bound to ad types 1, 2 and 3. Grid delete
 * commands remove a row by its data key and rebind only that grid.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;
using System.Web.UI.WebControls;

namespace quatetra.Admin
{
    /// <summary>
    /// AD管理
    /// </summary>
    public class AD : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected FreeTextBoxControls.FreeTextBox ftbContent;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.TextBox txtName;
        protected System.Web.UI.WebControls.CheckBox cbOpen;
        protected System.Web.UI.WebControls.TextBox txtWidth;
        protected System.Web.UI.WebControls.TextBox txtHigth;
        protected System.Web.UI.WebControls.TextBox txtTop;
        protected System.Web.UI.WebControls.TextBox txtLeft;
        protected System.Web.UI.WebControls.Button btnCancel;
        protected System.Web.UI.WebControls.DataGrid dgCustomADList;
        protected System.Web.UI.WebControls.DropDownList ddlAdType;
        protected System.Web.UI.WebControls.DataGrid dgLeftAdList;
        protected System.Web.UI.WebControls.Literal ltrAction;
        /// <summary>
        /// Replaced on every request by the system configuration that Page_Load loads; its Path is
        /// used to build the editor's image gallery path.
        /// </summary>
        public ConfigDetails config = new ConfigDetails();
        /// <summary>
        /// Shared by the binding methods and btnSave_Click. The delete handlers create their own
        /// ADDB instead.
        /// </summary>
        private ADDB adDB = new ADDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            ConfigDB sys = new ConfigDB();
            config = sys.GetSystemConfig();
            // Runs on postbacks too, so the editor keeps its gallery path. The path is the
            // VirtualDir app setting, then config.Path, then "upload/uploadfiles".
            this.ftbContent.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + config.Path + "upload/" + "uploadfiles";
            AdminDB adminDB = new AdminDB();
            AdminDetails admin = adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
            // Power is checked with a substring test. Response.End stops the request, so no data
            // binding happens for an admin without this power.
            if (admin.Power.IndexOf("AD") < 0)
            {
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
            if (!IsPostBack)
            {
                // The mere presence of ADID selects the form view, including ADID=0 for adding.
                // Without it, the page shows the three lists.
                if (Request.QueryString["ADID"] != null)
                    BindAdInfo();
                else
                {
                    BindStaticADs();
                    BindLeftADs();
                    BindCustomADs();
                }
                // The rich-text editor only appears in the form view. The list view leaves it
                // hidden.
                if (Request.QueryString["ADID"] == null)
                    this.ftbContent.Visible = false;
            }

        }

        private void BindAdInfo()
        {
            // ADID "0" means add mode. Any other value must parse as an integer, or int.Parse
            // throws before the form is filled.
            if (Request.QueryString["ADID"] != "0")
            {
                ADDetails ad = adDB.GetADDetails(int.Parse(Request.QueryString["ADID"]));
                this.txtHigth.Text = ad.ADHight.ToString();
                this.txtName.Text = ad.Name;
                this.txtWidth.Text = ad.ADWidth.ToString();
                this.txtTop.Text = ad.ADTop.ToString();
                this.txtLeft.Text = ad.ADLeft.ToString();
                this.ftbContent.Text = ad.Content;
                this.cbOpen.Checked = ad.IsOpen;
                ddlAdType.SelectedValue = ad.AdType.ToString();
                // The type shown comes from the stored ad and is locked, so an edit can never
                // change an ad's type.
                ddlAdType.Enabled = false;
            }
            else
            {
                ltrAction.Text = "添加";
                this.txtName.Text = "";
                this.ftbContent.Text = "";
                this.cbOpen.Checked = false;
                // In add mode the list is rebuilt with only types 2 and 3, so type 1 ads (the
                // static grid) cannot be created from this form.
                ddlAdType.Items.Clear();
                //共2种广告类型
                ListItem liLeft = new ListItem("侧边广告", "2");
                ListItem liCustom = new ListItem("自定义广告", "3");
                ddlAdType.Items.Add(liLeft);
                ddlAdType.Items.Add(liCustom);

            }
        }

        private void BindStaticADs()
        {
            // The argument is the ad type; 1 feeds the static grid. The reader is closed only
            // after DataBind has read it to the end.
            OleDbDataReader dr = adDB.GetADs(1);
            dgList.DataSource = dr;
            dgList.DataBind();
            dr.Close();

            // Each bound row gets hover colours through client-side onMouseOver/onMouseOut
            // attributes.
            for (int i = 0; i < dgList.Items.Count; i++)
            {
                dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
            }
        }


        private void BindCustomADs()
        {
            OleDbDataReader dr = adDB.GetADs(3);
            dgCustomADList.DataSource = dr;
            dgCustomADList.DataBind();
            dr.Close();
            try
            {
                for (int i = 0; i < dgCustomADList.Items.Count; i++)
                {
                    dgCustomADList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                    dgCustomADList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        private void BindLeftADs()
        {
            OleDbDataReader dr = adDB.GetADs(2);
            dgLeftAdList.DataSource = dr;
            dgLeftAdList.DataBind();
            dr.Close();
            try
            {
                for (int i = 0; i < dgLeftAdList.Items.Count; i++)
                {
                    dgLeftAdList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                    dgLeftAdList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
                }
            }
            catch (System.Exception ex)
            {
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
            this.dgLeftAdList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgLeftAdList_DeleteCommand);
            this.dgCustomADList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCustomADList_DeleteCommand);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void dgLeftAdList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            ADDB adb = new ADDB();
            // e.Item.ItemIndex picks this row's key from DataKeys. Only the left-ad grid is
            // rebound; the other grids keep their view state.
            adb.DeleteAD(int.Parse(dgLeftAdList.DataKeys[e.Item.ItemIndex].ToString()));
            BindLeftADs();
        }

        private void dgCustomADList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            ADDB adb = new ADDB();
            adb.DeleteAD(int.Parse(dgCustomADList.DataKeys[e.Item.ItemIndex].ToString()));
            BindCustomADs();
        }


        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                int effectrow = 0;
                // ADID "0" adds a new ad with width, height, top and left all 0 and the type taken
                // from the dropdown. ADID "3" sends the four text box values parsed as integers.
                // Any other ADID sends zeros for all four.
                if (Request.QueryString["ADID"] == "0")//添加 如果是删加广告，那么，宽度高度，坐标都不涉及
                    adDB.AddAD(txtName.Text.Trim(), ftbContent.Text, 0, 0, 0, 0, cbOpen.Checked, int.Parse(ddlAdType.SelectedValue));
                else if (Request.QueryString["ADID"] == "3")//修改自定义广告坐标尺寸数据
                    effectrow = adDB.UpdateAD(int.Parse(Request.QueryString["ADID"]), txtName.Text.Trim(), ftbContent.Text, int.Parse(txtWidth.Text.Trim()), int.Parse(txtHigth.Text.Trim()), int.Parse(txtTop.Text.Trim()), int.Parse(txtLeft.Text.Trim()), cbOpen.Checked);
                else//修改
                    effectrow = adDB.UpdateAD(int.Parse(Request.QueryString["ADID"]), txtName.Text.Trim(), ftbContent.Text, 0, 0, 0, 0, cbOpen.Checked);
                // Reached only if no parse or database call threw. The success message is written
                // before the redirect back to the list.
                Response.Write(WebUtils.ShowMsg("操作成功"));
                Response.Write(WebUtils.Redirect("AD.aspx"));
            }
            catch
            {
                // Catches every exception, including a non-integer in any size box on the ADID "3"
                // path, so nothing is saved and the form stays on screen.
                Response.Write(WebUtils.ShowMsg("输入不正确"));
            }



        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Redirecting without ADID returns to the list view.
            Response.Redirect("AD.aspx");
        }

    }
}
