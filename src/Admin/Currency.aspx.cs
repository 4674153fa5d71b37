/*
 * Manages currencies from one page whose Action query value picks the mode. Manage binds the grid,
 * Add shows an empty form, Modify fills the form from the currency given by CID, and any other
 * value only shows an error label. Users without the Currency right are sent away before any mode
 * runs. Saving validates code, sign and rate, adds or updates through CurrencyDB, and makes the
 * saved currency the default when the box is checked.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;


namespace quatetra.Admin
{
	public class Currency : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.TextBox txtSign;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.DataGrid dgCurrency;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtRate;

		CurrencyDB currencyDB=new CurrencyDB();
		protected System.Web.UI.WebControls.DropDownList ddlName;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB adminDB=new AdminDB();
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Currency")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}
			if (!IsPostBack && Request.QueryString["Action"]!=null)
			{
                switch (Request.QueryString["Action"].Trim())
				{
					case "Manage":
						lblAction.Text="货币管理";
						this.BindCurrencies();
						break;
					case "Add":
						lblAction.Text="货币添加";
						break;
					case "Modify":
						lblAction.Text="货币修改";
						CurrencyDetails currency=currencyDB.GetCurrencyDetails(int.Parse(Request.QueryString["CID"].Trim()));
						// The name dropdown is matched by currency code and stays unchanged when
						// no item has that value.
						if (this.ddlName.Items.FindByValue(currency.Code)!=null)
							this.ddlName.SelectedValue=currency.Code;
						txtCode.Text=currency.Code;
						txtSign.Text=currency.Sign;
						txtRate.Text=currency.Rate.ToString();
						cbxDefault.Checked=currency.IsDefault;
						break;
					default:
						lblAction.Text="<font color=red>非法操作</font>";
						break;
				}
            }
		}

		private void BindCurrencies()
		{
			OleDbDataReader currencies=currencyDB.GetCurrencies();
			this.dgCurrency.DataSource=currencies;
			dgCurrency.DataBind();

			for(int i=0;i<dgCurrency.Items.Count;i++)
			{
				dgCurrency.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");   
				dgCurrency.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			currencies.Close();
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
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
			this.dgCurrency.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCurrency_DeleteCommand);
			this.ddlName.SelectedIndexChanged += new System.EventHandler(this.ddlName_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Currency.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (Request.QueryString["Action"]!=null)
			{
				if (txtCode.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("货币代码必须提供"));
				else if (txtSign.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("货币符号必须填写"));
				else if (txtRate.Text.Trim()=="")
					Response.Write(WebUtils.ShowMsg("当前汇率必须填写"));
				else
				{
					try
					{
						// This is only a parse check: a rate that float.Parse rejects stops the
						// save, and the stored value is parsed again as Decimal below.
						float.Parse(this.txtRate.Text.Trim());					
					}
					catch
					{
						Response.Write(WebUtils.ShowMsg("汇率必须为合法数值"));
						return;
					}

					int val=0;
					int currencyID=0;
					switch (Request.QueryString["Action"].Trim())
					{
						case "Add":
							// AddCurrency's return is used both as the success test and as the new
							// currency's ID. The stored name is the dropdown's display text, not
							// its value.
							val=currencyDB.AddCurrency(this.ddlName.SelectedItem.Text.Trim(),txtCode.Text.Trim(),txtSign.Text.Trim(),Decimal.Parse(this.txtRate.Text.Trim()),cbxDefault.Checked);
							currencyID=val;
							break;
						case "Modify":
							val=currencyDB.UpdateCurrency(int.Parse(Request.QueryString["CID"].Trim()),this.ddlName.SelectedItem.Text.Trim(),txtCode.Text.Trim(),txtSign.Text.Trim(),Decimal.Parse(this.txtRate.Text.Trim()),cbxDefault.Checked);
							// For Modify the return value only decides success, and the ID comes
							// from CID. Any other Action leaves val at 0, so nothing is saved and
							// no message appears.
							currencyID=int.Parse(Request.QueryString["CID"].Trim());
							break;
						default:
							break;
					}
					if (val>0)
					{
						// Runs only after a save has reported success, so SetDefaultCurrency
						// receives the added or updated currency's ID.
						if (cbxDefault.Checked) currencyDB.SetDefaultCurrency(currencyID);
						Response.Write(WebUtils.ShowMsg("成功保存货币信息"));
						Response.Write(WebUtils.Redirect("Currency.aspx?Action=Manage"));
					}
				}
			}		
		}

		private void dgCurrency_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int currencyID=int.Parse(dgCurrency.DataKeys[e.Item.ItemIndex].ToString());
			
			CurrencyDetails currency=currencyDB.GetCurrencyDetails(currencyID);
			// The default check comes first, so the default currency gets its own message even
			// when it is the only one. Otherwise a count of 1 blocks the delete, so at least one
			// currency always remains.
			if(currency.IsDefault)
				Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteDefaultCurrencyNotAllow")));
			else if (currencyDB.GetCurrentyNum()==1)
				Response.Write(WebUtils.ShowMsg(GetResourceString("AdminCurrency_DeleteNotAllow")));
			else
			{
				currencyDB.DeleteCurrency(currencyID);
				BindCurrencies();
				Response.Write(WebUtils.ShowMsg(GetResourceString("MsgYourRequestHasBeenCompleted")));
			}
		}

		/// <summary>
		/// Fills code and sign from a fixed table for the chosen entry. "0" empties both, KRW sets
		/// the code with an empty sign, and any value not listed leaves both boxes as they were.
		/// </summary>
		private void ddlName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            switch (ddlName.SelectedValue)
			{
				case "0":
					txtCode.Text="";
					txtSign.Text="";
					break;
				case "CNY":
					txtCode.Text="CNY";
					txtSign.Text="RMB￥";
					break;
				case "HKD":
					txtCode.Text="HKD";
					txtSign.Text="HK＄";
					break;
				case "TWD":
					txtCode.Text="TWD";
					txtSign.Text="TW＄";
					break;
				case "USD":
					txtCode.Text="USD";
					txtSign.Text="U.S.＄";
					break;
				case "EUR":
					txtCode.Text="EUR";
					txtSign.Text="EUR";
					break;
				case "GBP":
					txtCode.Text="GBP";
					txtSign.Text="￡";
					break;
				case "CAD":
					txtCode.Text="CAD";
					txtSign.Text="Can.＄";
					break;
				case "AUD":
					txtCode.Text="AUD";
					txtSign.Text="＄A.";
					break;
				case "KRW":
					txtCode.Text="KRW";
					txtSign.Text="";
					break;
				case "SGD":
					txtCode.Text="SGD";
					txtSign.Text="S.＄";
					break;
				case "JPY":
					txtCode.Text="JPY";
					txtSign.Text="J.￥";
					break;
				default:
					break;
			}
        }
	}
}
