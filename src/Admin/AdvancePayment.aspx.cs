/*
 * Lists advance payment records for admins with the AdvancePayment power, either all of them or
 * one member's when a member name is entered. Bind loads the table, binds the paged grid and
 * refreshes the pager label. The search, page change, jump and delete handlers all set the page
 * index first and then call Bind. SetPagerInfo stores the grid id in a hidden field, and
 * btnJump_Click uses it later to find the grid.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace quatetra.Admin
{
    /// <summary>
    /// AdvancePayment 的摘要说明。
    /// </summary>
    public class AdvancePayment : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected System.Web.UI.WebControls.TextBox txtKeyword;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Label lblPager;
        protected System.Web.UI.WebControls.TextBox txtPage;
        protected System.Web.UI.WebControls.Button btnJump;
        protected System.Web.UI.HtmlControls.HtmlInputHidden controlID;
        /// <summary>
        /// Shared by Bind and the delete handler for reading, deleting and listing payment records.
        /// </summary>
        private AdvancePaymentDB  payment = new AdvancePaymentDB();
        private MemberDB memberDB= new MemberDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            AdminDB admin = new AdminDB();
            AdminDetails a = admin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
            if (a.Power.IndexOf("AdvancePayment") < 0)
            {
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
			 // The grid is bound only on the first request. Postbacks rebind through the handlers
			 // after they change the page index or search.
			 if (!IsPostBack)
                 Bind();
        }

        private void Bind()
        {
            DataTable dt = payment.GetPaymentsTable();
            if (txtKeyword.Text != "")
            {
                // A name that does not exist shows a message and returns before DataBind. The grid
                // then keeps the rows from view state, and the pager label is not updated.
                if (memberDB.MemberNameExist(txtKeyword.Text.Trim()))
                    dt = payment.GetPaymentsTable(memberDB.GetMemberIDByName(txtKeyword.Text.Trim()));
                else
                {
                    Response.Write(WebUtils.ShowMsg("没有这个用户"));
                    return;
                }
            }

           dgList.DataSource = dt;
            dgList.DataBind();
            // The total is the row count of the whole table, and the current page is shown
            // one-based, as CurrentPageIndex + 1.
            SetPagerInfo("dgList", dt.Rows.Count, dgList.CurrentPageIndex + 1, dgList.PageSize);
        }


        /// <summary>///
        /// 设置分页信息///
        /// </summary>///
        /// <param name="controlID">传入DataGrid的ID</param>///
        /// <param name="total">记录总数</param>///
        /// <param name="currentPage">当前页</param>///
        /// <param name="pagesize">每页显示记录数</param>
        private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
        {
            this.controlID.Value = controlID;
            // Integer division plus one page for any remainder. For example, 23 records at 10 per
            // page gives 2, then 3 pages. A total of 0 gives 0 pages, and a page size of 0 throws.
            int pageCount = total / pagesize;
            if (total % pagesize != 0) pageCount++;
            lblPager.Text = "记录总数：<font color=blue>" + total + "</font>条，一共<font color=blue>" + pageCount + "</font>页，当前页：<font color=red>" + currentPage + "</font>";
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
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
            this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
            this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {

            int id = int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString());
            // The details must be read before the record is deleted. The member's balance is then
            // lowered by that record's amount, which undoes the credit that adding it made.
            AdvancePaymentDetails d = payment.GetAdvancePaymentDetails(id);
            memberDB.UpdateMemberAdvancePayment(d.MemberID, -d.AdvancePayment);
            payment.DeleteAdvancePayment(id);
            // If the only row on a later page is deleted, the grid steps back one page so Bind
            // does not land on a page that no longer exists.
            if(dgList.Items.Count==1 && dgList.CurrentPageIndex>0)
                dgList.CurrentPageIndex--;
            Bind();
        }
        private void btnSearch_Click(object sender, EventArgs e)
        {
            dgList.CurrentPageIndex = 0;
            Bind();
        }

        private void btnJump_Click(object sender, EventArgs e)
        {
            // The hidden field holds the grid id that SetPagerInfo wrote, "dgList" here.
            DataGrid dg = (DataGrid)(this.FindControl((this.controlID.Value).Trim()));
            try
            {
                // Entered pages are one-based. A non-number, or a page outside the grid's range,
                // throws and ends in the catch, which shows a message and sends the browser back.
                dg.CurrentPageIndex = int.Parse(txtPage.Text.Trim()) - 1;
                Bind();
            }
            catch
            {
                Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));
                Response.Write("<script language=javascript>history.back(1)</script>");
            }
        }

        private void dgList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {
            this.dgList.CurrentPageIndex = e.NewPageIndex;
             Bind();
        }
    }
}
