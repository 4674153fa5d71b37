/*
 * Performs single admin actions named by the Action query value. Each action reads its ids and
 * flags from the query string, makes one database change and redirects to the page that lists the
 * affected items. Most actions toggle a flag: the current value is read from the link and the
 * opposite is stored. A few product flags instead store the value they are given. Nothing here
 * catches errors. A missing parameter makes Trim throw, and a non-numeric id makes int.Parse
 * throw, before any redirect happens.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace quatetra.Admin
{
    public class Actions : System.Web.UI.Page
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Request.QueryString["Action"] != null)
            {
                ConfigDB CDB = new ConfigDB();
                ProductDB ptb = new ProductDB();
                ArticleCategoryDB articleCategoryDB = new ArticleCategoryDB();
                LinkDB ldb = new LinkDB();
                ADDB adb = new ADDB();
                PollDB pdb = new PollDB();
                CategoryDB catDB = new CategoryDB();
                string op = Request.QueryString["Action"].Trim();
                // These are declared before the switch because the switch body is one scope. Later
                // cases reuse id and newStatus, and ChangeLinkSort reuses Type from
                // ChangeHelpSort, assigning each one before using it.
                int fid, n, id;
                CurrencyDB cu;
                switch (op)
                {
                    case "DeleteFieldItem":
                        // ItemID names the custom field item to delete. pid is passed through only
                        // to return to that product's custom field page.
                        fid = int.Parse(Request.QueryString["ItemID"].Trim());
                        ptb.DeleteCustomFieldItem(fid);
                        Response.Redirect("ProductCustomField.aspx?productID=" + Request.QueryString["pid"]);
                        break;
                    case "DeleteCurrency":
                        cu = new CurrencyDB();
                        // Calls SetDefaultCurrency with the CID value, then returns to the
                        // currency management view.
                        cu.SetDefaultCurrency(int.Parse(Request.QueryString["CID"].Trim()));
                        Response.Redirect("Currency.aspx?Action=Manage");
                        break;
                    case "ChangeInNav":
                        // Status carries the current value as the text "True" or anything else.
                        // For example, Status=True stores false, and Status=False stores true. The
                        // next two cases follow the same rule.
                        catDB.ChangeInNavStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeInBar":
                        catDB.ChangeInBarStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeCatActive":
                        catDB.ChangeActiveStatus(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Status"].Trim() == "True" ? false : true);
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeCatSort":
                        // Type is passed unchanged to ChangeCatSort, which decides how the
                        // category moves in the sort order.
                        catDB.ChangeCatSort(int.Parse(Request.QueryString["CatID"].Trim()), Request.QueryString["Type"].Trim());
                        Response.Redirect("Category.aspx");
                        break;
                    case "ChangeProductStatus":
                        // Inverts a numeric status: 0 becomes 1, and any other number becomes 0.
                        // For example, Status=5 stores 0.
                        int productStatus = int.Parse(Request.QueryString["Status"].Trim()) == 0 ? 1 : 0;
                        ptb.ChangeProductStatus(int.Parse(Request.QueryString["pid"].Trim()), productStatus);
                        // Keyword and CatID are copied back into the URL so the product list
                        // returns with the same filter.
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangeProductIsForSale":
                        int forSale = int.Parse(Request.QueryString["IsForSale"].Trim()) == 0 ? 1 : 0;
                        ptb.ChangeProductIsForSale(int.Parse(Request.QueryString["pid"].Trim()), forSale);
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePCommend":
                        // Unlike the toggles above, this maps the flag directly and without regard
                        // to case: "true" or "TRUE" stores 1, and anything else stores 0. The
                        // three cases after it work the same way.
                        int commend = Request.QueryString["IsCommend"].Trim().ToLower() == "true" ? 1 : 0;
                        ptb.ChangeProductCommend(int.Parse(Request.QueryString["PID"].Trim()), commend);
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePSpecial":
                        int special = Request.QueryString["IsSpecial"].Trim().ToLower() == "true" ? 1 : 0;
                        ptb.ChangeProductSpecial(int.Parse(Request.QueryString["PID"].Trim()), special);
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePHot":
                        int hot = Request.QueryString["IsHot"].Trim().ToLower() == "true" ? 1 : 0;
                        ptb.ChangeProductHot(int.Parse(Request.QueryString["PID"].Trim()), hot);
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePVirtual":
                        int virt = Request.QueryString["IsVirtual"].Trim().ToLower() == "true" ? 1 : 0;
                        ptb.ChangeProductVirtual(int.Parse(Request.QueryString["PID"].Trim()), virt);
                        Response.Redirect("Product.aspx?keyword=" + Request.QueryString["Keyword"] + "&CatID=" + Request.QueryString["CatID"]);
                        break;
                    case "ChangePaymentStatus":
                        PaymentDB paymentDB = new PaymentDB();
                        int paymentID = int.Parse(Request.QueryString["PaymentID"].Trim());
                        int newStatus;
                        // String toggle: Status "1" stores 0, and every other value, including "0"
                        // or "2", stores 1. The link, ad and poll cases below use the same rule.
                        newStatus = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        paymentDB.ChangePaymentStatus(paymentID, newStatus);
                        Response.Redirect("Payment.aspx?Action=Manage");
                        break;
                    case "ChangeHelpSort":
                        //改变文章分类排序
                        id = int.Parse(Request.QueryString["CategoryID"].Trim());
                        // Type is passed unchanged to articleCategoryDB.ChangeSort, the same way
                        // category sorting works.
                        string Type = Request.QueryString["Type"].Trim();
                        articleCategoryDB.ChangeSort(id, Type);
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case "ChangeHelpInNav":
                        id = int.Parse(Request.QueryString["CatID"].Trim());
                        newStatus = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        articleCategoryDB.ChangeInNavStatus(id, newStatus);
                        Response.Redirect("HelpCategory.aspx");
                        break;
                    case "ChangeLinkSort":
                        //改变链接排序
                        id = int.Parse(Request.QueryString["LinkID"].Trim());
                        Type = Request.QueryString["Type"].Trim();
                        ldb.ChangeSort(id, Type);
                        // passType is copied back as the type parameter so the link list reopens
                        // on the same link type.
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeLinkInNav":
                        id = int.Parse(Request.QueryString["LinkID"].Trim());
                        newStatus = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        ldb.ChangeInNavStatus(id, newStatus);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeLinkHome":
                        id = int.Parse(Request.QueryString["LinkID"].Trim());
                        newStatus = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        // Same "1"-to-0 toggle, applied through ChangeInNavHome.
                        ldb.ChangeInNavHome(id, newStatus);
                        Response.Redirect("Link.aspx?type=" + Request.QueryString["passType"]);
                        break;
                    case "ChangeADInNav":
                        int adId = int.Parse(Request.QueryString["ADID"].Trim());
                        newStatus = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        // Flips the ad's status through ADDB.ChangeInNavStatus and returns to the
                        // ad list page.
                        adb.ChangeInNavStatus(adId, newStatus);
                        Response.Redirect("AD.aspx");
                        break;
                    case "ChangePollMultiple":
                        // PollID is parsed without Trim, so surrounding spaces make int.Parse
                        // throw. The poll-on-index case below does the same.
                        int PollID = int.Parse(Request.QueryString["PollID"]);
                        n = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        pdb.UpdatePollMultiple(PollID, n);
                        Response.Redirect("Poll.aspx");
                        break;
                    case "ChangePollinIndex":
                        int PollID2 = int.Parse(Request.QueryString["PollID"]);
                        int n3 = Request.QueryString["Status"].Trim() == "1" ? 0 : 1;
                        pdb.UpdatePollinIndex(PollID2, n3);
                        Response.Redirect("Poll.aspx");
                        break;
                    case "ClearCache":
                        // This branch only writes the message and the redirect back to Main.aspx.
                        // It makes no database call.
                        Response.Write(WebUtils.ShowMsg("缓存已清除"));
                        Response.Write(WebUtils.Redirect("Main.aspx"));
                        break;
                    default:
                        // An unknown Action value does nothing and leaves an empty response.
                        break;
                }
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
