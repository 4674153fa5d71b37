/*
 * Lists help articles for admins with the Article power, filtered by keyword and by a category
 * dropdown. Page_Load fills the dropdown before the first Bind, because Bind reads the selected
 * category. Search, paging and delete each rebind through Bind, which always asks for article type
 * 3 in descending order.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace quatetra.Admin
{
    /// <summary>
    /// Article 的摘要说明。
    /// </summary>
    public class Article : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox txtKeyword;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DataGrid dgList;
        protected System.Web.UI.WebControls.Button btnSearch;
        private ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
        private ArticleDB articleDB = new ArticleDB();

        private void Page_Load(object sender, System.EventArgs e)
        {

            AdminDB ad = new AdminDB();
            AdminDetails admin = ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
            if (admin.Power.IndexOf("Article") < 0)
            {
                Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
                Response.Write(WebUtils.Redirect("Main.aspx"));
                Response.End();
            }
            // BindCategory has to run first. Bind reads ddlCategory.SelectedItem, and in an empty
            // dropdown that is null.
            if (!IsPostBack)
            {
                BindCategory();
                Bind();
            }
        }


        /// <summary>
        /// 创建分类下拉菜单
        /// </summary>
        private void BindCategory()
        {
            ddlCategory.Items.Clear();
            // Only categories of type 3 are loaded, the same type that Bind requests.
            OleDbDataReader dr = articleCategoryDB.GetArticleCategorysByType(3);
            // The placeholder item has value "0", which Bind passes as the category when nothing
            // is chosen.
            ListItem li = new ListItem("请选择文章类别", "0");
            ddlCategory.Items.Add(li);
            while (dr.Read())
            {
                li = new ListItem(dr["CategoryName"].ToString(), dr["ArticleCategoryID"].ToString());
                ddlCategory.Items.Add(li);
            }
            dr.Close();
        }

        private void Bind()
        {
            // The keyword is trimmed, the category id comes from the dropdown value, and then the
            // fixed type 3 and "desc" order are passed.
            DataTable dt = articleDB.GetArticlesTable(txtKeyword.Text.Trim(), int.Parse(ddlCategory.SelectedItem.Value), 3, "desc");
            dgList.DataSource = dt;
            dgList.DataBind();
            for (int i = 0; i < dgList.Items.Count; i++)
            {
                dgList.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
                dgList.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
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
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.dgList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgList_PageIndexChanged);
            this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            Bind();
        }


        private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
        {
            // The article id is read from DataKeys by the clicked row's index, the same way the
            // other grids on these pages read it.
            articleDB.DeleteArticle(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
            ArticleDetails articleDetails = articleDB.GetArticleDetails(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));
            // ResetAllCategory runs after every delete.
            articleDB.ResetAllCategory();
            // If the last row of a later page is deleted, the grid steps back one page before
            // rebinding.
            if(dgList.Items.Count==1 && dgList.CurrentPageIndex>0)
                dgList.CurrentPageIndex--;
            Bind();
        }


        private void dgList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
        {
            // Bind reapplies the current keyword and category, so the filter stays in place across
            // page changes.
            this.dgList.CurrentPageIndex = e.NewPageIndex;
            Bind();
        }

    }
}
