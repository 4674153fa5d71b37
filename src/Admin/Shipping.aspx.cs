/*
 * Admin page for listing, adding, editing and deleting shipping methods, driven by the Action
 * query value. On the first GET, Page_Load fills either the grid or the edit fields. btnSave_Click
 * later reads the same Action, plus ShippingID for edits, to choose between AddShipping and
 * UpdateShipping. The price field holds a formula, which both save and btnCount_Click check
 * against one character pattern and, unless the DbType setting is SqlServer, against any letter C.
 * btnCount_Click then evaluates the formula with sample weight, total price and quantity through
 * ShippingPriceDB, and a delete from the grid redirects back to the Manage view so the list
 * reloads.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Dundas.Charting.WebControl;
using quatetra;

namespace quatetra.Admin
{
	/// <summary>
	/// Shipping 的摘要说明。
	/// </summary>
	public class Shipping : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.DataGrid dgShipping;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtPrice;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtWeight;
		protected System.Web.UI.WebControls.TextBox txtTotalPrice;
		protected System.Web.UI.WebControls.TextBox txtQuantity;
		protected System.Web.UI.WebControls.Button btnCount;
		protected System.Web.UI.WebControls.Button btnCancel;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Without an Action value the page renders with nothing filled in.
				if (Request.QueryString["Action"] != null)
				{
					ShippingDB shipping = new ShippingDB();
					switch (Request.QueryString["Action"].Trim())
					{
						case "Manage":
							lblAction.Text = "配送方式管理";
							// The reader is closed right after DataBind, which has already turned
							// its rows into grid items.
							OleDbDataReader reader = shipping.GetShippings();
                            dgShipping.DataSource = reader;
                            dgShipping.DataBind();
							reader.Close();
							// Hover handlers are added after binding, because the grid items exist
							// only from then on.
							for (int i = 0; i < dgShipping.Items.Count; i++)
							{
								dgShipping.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
								dgShipping.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
							}
							break;
						case "Add":
							lblAction.Text ="配送方式添加";
							break;
						case "Modify":
							// ShippingID must be an integer in the query string; otherwise
							// int.Parse throws before any field is filled.
							ShippingDetails ShippingDetails = shipping.GetShippingDetails(int.Parse(Request.QueryString["ShippingID"]));
							txtName.Text = ShippingDetails.Name;
							txtPrice.Text = ShippingDetails.Price;
							txtDescription.Text = ShippingDetails.Description;
							lblAction.Text = "配送方式修改";
							break;
						default:
							lblAction.Text = "<font color=red>非法操作</font>";
							break;
					}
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
			this.dgShipping.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShipping_DeleteCommand);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnCount.Click += new System.EventHandler(this.btnCount_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Shipping.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Saving needs the Action from the URL, so a postback from a page without one does
			// nothing.
			if (Request.QueryString["Action"] != null)
			{
				if (txtName.Text == "")
				{
					Response.Write(WebUtils.ShowMsg("支付名称必须提供"));
				}
                else if (txtPrice.Text == "")
                {
                    Response.Write(WebUtils.ShowMsg("默认价格必须提供"));
                }
                else
                {
                    // Accepts only bracket characters, digits, the letters W, P, Q and C in either
                    // case, and characters in the range + through /, so arithmetic signs pass. The
                    // outer repetition allows no further characters.
                    Regex r = new Regex(@"^(^[\]\[\}\{\)\(0-9WwPpQqCc\+-\/\*]*)+$");
                    Match m = r.Match(txtPrice.Text.Trim());
                    if (!m.Success)
                    {
                        Response.Write(WebUtils.ShowMsg("输入的公式有误，请重新输入"));
                    }
                    else if (ConfigurationSettings.AppSettings["DbType"].Trim() != "SqlServer" && txtPrice.Text.ToLower().IndexOf("c") >= 0)
                    {
                        Response.Write(WebUtils.ShowMsg("使用Access版本不能使用ceil函数"));
                    }
                    else
                    {
                        ShippingDB shipping = new ShippingDB();
                        int ShippingID = 0;
                        // Any other Action leaves ShippingID at 0, which falls through to the else
                        // branch below.
                        switch (Request.QueryString["Action"].Trim())
                        {
                            case "Add":
                                ShippingID = shipping.AddShipping(txtName.Text.Trim(), txtPrice.Text.Trim(), txtDescription.Text.Trim());
                                break;
                            case "Modify":
                                ShippingID = shipping.UpdateShipping(int.Parse(Request.QueryString["ShippingID"].Trim()), txtName.Text.Trim(), txtPrice.Text.Trim(), txtDescription.Text.Trim());
                                break;
                        }
                        // A positive ID means success, so a message is written followed by the
                        // redirect script from WebUtils. Otherwise the raw number is written to
                        // the response.
                        if (ShippingID > 0)
                        {
                            Response.Write(WebUtils.ShowMsg("成功保存配送方式"));
                            Response.Write(WebUtils.Redirect("Shipping.aspx?Action=Manage"));
                        }
                        else
                            Response.Write(ShippingID.ToString());
                    }
                }
			}
		}

		private void btnCount_Click(object sender, System.EventArgs e)
		{
			// All three sample inputs must parse as numbers. Parsing happens before the formula is
			// checked, so a bad sample value stops the handler before any message is shown.
			decimal Weight = decimal.Parse(txtWeight.Text.Trim());
			decimal TotalPrice = decimal.Parse(txtTotalPrice.Text.Trim());
			int Quantity = int.Parse(txtQuantity.Text.Trim());
			string Expression=txtPrice.Text.Trim();

            // Same pattern and C check as btnSave_Click; keep the two in step when changing the
            // allowed formula syntax.
            Regex r = new Regex(@"^(^[\]\[\}\{\)\(0-9WwPpQqCc\+-\/\*]*)+$");
            Match m = r.Match(txtPrice.Text.Trim());
            if (!m.Success)
            {
                Response.Write(WebUtils.ShowMsg("输入的公式有误，请重新输入"));
            }
            else if (ConfigurationSettings.AppSettings["DbType"].Trim() != "SqlServer" && txtPrice.Text.ToLower().IndexOf("c") >= 0)
            {
                Response.Write(WebUtils.ShowMsg("使用Access版本不能使用ceil偏大取整函数"));
            }
            else
            {
                ShippingPriceDB shippingprice = new ShippingPriceDB();
                Response.Write(WebUtils.ShowMsg("计算结果为：" + shippingprice.CountExpression(Weight, TotalPrice, Quantity, Expression)));
            }
		}

		private void dgShipping_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			ShippingDB shipping = new ShippingDB();
			// DataKeys is indexed by the clicked row's ItemIndex, which gives the key of that
			// shipping method.
			shipping.DeleteShipping(int.Parse(dgShipping.DataKeys[e.Item.ItemIndex].ToString()));
			// Redirecting rather than rebinding reloads the list through the Manage branch of
			// Page_Load.
			Response.Redirect("Shipping.aspx?Action=Manage");
		}
	}
}
