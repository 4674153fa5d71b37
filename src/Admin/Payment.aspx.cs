/*
 * Administers the payment methods that the shop's checkout offers: listing and deleting them, and
 * adding or editing one through a form whose fields depend on the chosen payment interface. Every
 * request first loads site configuration record 1 and checks that the admin's power string
 * contains "Payment". The Action query value then picks the mode: "Manage" binds the grid, while
 * "Add" and "Modify" prepare the form. Changing the interface dropdown rebuilds the currency
 * checklist and toggles the key, Alipay and Paypal panels through InitSupportCoins. Saving
 * validates per interface and stores the payment. It also rewrites the Alipay button setting as
 * "switch|image".
 */
namespace quatetra.Admin
{
	using System;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;


	public class Payment : System.Web.UI.Page
	{
		/// <summary>
		/// Replaced on every request in Page_Load by configuration record 1, so InitAliPaySetting
		/// must run after that load to see the saved Alipay switch and button image.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DataGrid dgPayment;
		protected System.Web.UI.WebControls.TextBox txtUserID;
		protected System.Web.UI.WebControls.TextBox txtPrivateKey;
		protected System.Web.UI.WebControls.DropDownList ddlInterface;
		protected System.Web.UI.WebControls.CheckBoxList cblSupportCoins;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Literal ltrPaymentInfo;
		protected System.Web.UI.WebControls.Panel pnlKeys;
		protected System.Web.UI.WebControls.DropDownList ddlAliPaySetting;
		protected System.Web.UI.WebControls.Panel pnlAliPaySettings;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.Panel pnlPaypal;
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// Wires the Load and control event handlers before the base class raises Init, so
			// Page_Load and the postback handlers run later in the page lifecycle.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.dgPayment.DeleteCommand += new DataGridCommandEventHandler(this.dgPayment_DeleteCommand);
			this.ddlInterface.SelectedIndexChanged += new System.EventHandler(this.ddlInterface_SelectedIndexChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB c = new ConfigDB();
            config = c.GetConfigDetails(1);
			
			AdminDB adminDB=new AdminDB();
			AdminDetails adminDetails=adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			// This is a substring test, so "Payment" anywhere inside the power string grants
			// access; -1 means it is absent.
			if(adminDetails.Power.IndexOf("Payment")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				// Ending the response stops the page here, so the message and the redirect script
				// are all the browser receives.
				Response.End();
			}

			// The form is filled only on the first GET; on postbacks the controls keep their
			// posted values and the click handlers do the work.
			if(!IsPostBack) 
            {
				if(Request.QueryString["Action"] != null) 
                {
					switch(Request.QueryString["Action"].Trim()) 
                    {
						case "Manage":
							lblAction.Text="支付方法管理";
							this.BindPayments();
							break;
						case "Add":
							this.InitAliPaySetting();
							lblAction.Text="支付方法添加";
							break;
						case "Modify":
                            this.InitAliPaySetting();
							PaymentDB paymentDB=new PaymentDB();
							// A missing or non-numeric PaymentID in the query string throws here,
							// before any field is filled.
							PaymentDetails paymentDetails=paymentDB.GetPaymentDetails(int.Parse(Request.QueryString["PaymentID"].Trim()));
							lblAction.Text="支付方法修改";
							txtName.Text=paymentDetails.Name;
							ddlInterface.SelectedValue=paymentDetails.InterfaceID.ToString();
							txtUserID.Text=paymentDetails.UserID;
							txtPrivateKey.Text=paymentDetails.PrivateKey;
							txtDescription.Text=paymentDetails.Description;
                            // The email box is filled from UserID because, for interfaces 4 and 5,
                            // btnSave_Click stores the email address in the UserID slot.
                            txtEmail.Text = paymentDetails.UserID;
							
							// SupportCoins is stored as comma-joined currency codes such as
							// "CNY,USD". InitSupportCoins must rebuild the checklist for this
							// interface before the matching items can be ticked.
							string[] arySupport=paymentDetails.SupportCoins.Split(new char[]{','});
							//load checkboxlist of support coins.
							this.InitSupportCoins(paymentDetails.InterfaceID.ToString());
							//set the value of checkboxlist selected.
							foreach(string s in arySupport)
							{
								// Ticks each checklist item whose value equals a stored code. A
								// stored code that the interface's list does not offer is silently
								// dropped.
								foreach(ListItem li in cblSupportCoins.Items)
								{
									if(li.Value == s)
										li.Selected = true;
								}
							}
							break;
						default:
							// Any other Action value shows an error label and fills nothing.
							lblAction.Text="<font color=red>非法操作</font>";
							break;
					}
				}
			}
		}

		/// <summary>
		/// Selects the button-image option whose value matches the configured image, ignoring case;
		/// when AliPayOpen is false the dropdown keeps its default selection.
		/// </summary>
		private void InitAliPaySetting()
		{
			if(config.AliPayOpen)
			{
				foreach(ListItem li in ddlAliPaySetting.Items)
				{
					if(li.Value.ToLower()==config.AliPayButtonImage.ToLower())
						li.Selected=true;
				}
			}
		}

		/// <summary>
		/// Maps an interface ID string to its display name. Any ID not listed, including "6" that
		/// InitSupportCoins handles, yields an empty string.
		/// </summary>
		public string GetInterfaceName(string interfaceID)
		{
			string Name="";
			switch(interfaceID)
			{
				case "1":
					Name="网下支付";
					break;
				case "2":
					Name="支付宝支付";
					break;
				case "3":
					Name="网银在线支付";
					break;
				case "4":
					Name="Paypal支付";
					break;
                case "5":
                    Name = "贝宝支付";
                    break;
			}
			return Name;
		}

		private void BindPayments()
		{
			PaymentDB paymentDB=new PaymentDB();
			OleDbDataReader result=paymentDB.GetPayments();
			dgPayment.DataSource=result;
			dgPayment.DataBind();
			// The reader is closed only after DataBind has read every row, because the grid pulls
			// its rows from the open reader during binding.
			result.Close();

			for(int i = 0; i<dgPayment.Items.Count; i++) 
            {
				// Adds client-side row highlighting on hover, restoring the default grey
				// background when the pointer leaves.
				dgPayment.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgPayment.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
		}

		/// <summary>
		/// Clears the currency checklist, then sets panel visibility and refills the currencies for
		/// the given interface. For example, "3" shows the key panel and offers CNY and USD.
		/// </summary>
		private void InitSupportCoins(string interfaceID)
		{
			cblSupportCoins.Items.Clear();
			switch(interfaceID)
			{
				// "0" is the unselected placeholder, so every interface-specific part of the form
				// is hidden.
				case "0":
					cblSupportCoins.Visible=false;
					ltrPaymentInfo.Text="";
					pnlKeys.Visible=false;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = false;
					break;
				case "1":
					ltrPaymentInfo.Text="线下支付";
					pnlKeys.Visible=false;
					cblSupportCoins.Visible=true;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = false;
					AddItemToCoins("CNY", "人民币", cblSupportCoins);
                    AddItemToCoins("HKD", "港币", cblSupportCoins);
                    AddItemToCoins("TWD", "新台币", cblSupportCoins);
                    AddItemToCoins("USD", "美元", cblSupportCoins);
                    AddItemToCoins("EUR", "欧元", cblSupportCoins);
                    AddItemToCoins("GBP", "英磅", cblSupportCoins);
                    AddItemToCoins("CAD", "加拿大元", cblSupportCoins);
                    AddItemToCoins("AUD", "澳元", cblSupportCoins);
                    AddItemToCoins("KRW", "韩元", cblSupportCoins);
                    AddItemToCoins("SGD", "新加波元", cblSupportCoins);
                    AddItemToCoins("JPY", "日元", cblSupportCoins);
					break;
				case "2":
					// Hooks the client-side ShowAlipayButton function so the button preview
					// changes without a postback.
					ddlAliPaySetting.Attributes.Add("onchange","ShowAlipayButton()");
					ltrPaymentInfo.Text="支付宝支付";
					pnlKeys.Visible=true;
                    pnlAliPaySettings.Visible = true;
					cblSupportCoins.Visible=true;
                    pnlPaypal.Visible = false;
					AddItemToCoins("CNY", "人民币", cblSupportCoins);
					break;
				case "3":
					ltrPaymentInfo.Text="网银支付接口(国内)";
					pnlKeys.Visible=true;
					cblSupportCoins.Visible=true;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = false;
					AddItemToCoins("CNY", "人民币", cblSupportCoins);
                    AddItemToCoins("USD", "美元", cblSupportCoins);
					break;
				case "4":
					ltrPaymentInfo.Text="Paypal支付接口";
					pnlKeys.Visible=false;
					cblSupportCoins.Visible=true;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = true;
					AddItemToCoins("CNY", "人民币", cblSupportCoins);
					AddItemToCoins("USD", "美元", cblSupportCoins);
					break;
                case "5":
                    ltrPaymentInfo.Text = "贝宝支付接口";
                    pnlKeys.Visible = false;
                    cblSupportCoins.Visible = true;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = true;
                    AddItemToCoins("CNY", "人民币", cblSupportCoins);
                    AddItemToCoins("USD", "美元", cblSupportCoins);
                    break;
                case "6":
			        ltrPaymentInfo.Text="网银支付接口(国外)";
			        pnlKeys.Visible=true;
			        cblSupportCoins.Visible=true;
                    pnlAliPaySettings.Visible = false;
                    pnlPaypal.Visible = false;
					AddItemToCoins("CNY", "人民币", cblSupportCoins);
                    AddItemToCoins("USD", "美元", cblSupportCoins);
			        break;
				// An unknown ID leaves the checklist empty and the panels as they were.
				default:
					break;
			}
		}

		/// <summary>
		/// The text is what the admin sees; the value is the currency code that btnSave_Click joins
		/// into SupportCoins.
		/// </summary>
		private void AddItemToCoins(string liValue, string liText, CheckBoxList cblCoins)
		{
			ListItem li=new ListItem(liText,liValue);
			cblCoins.Items.Add(li);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Payment.aspx?Action=Manage");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Checks run in order and stop at the first failure: an interface must be chosen and a
			// name must be given.
			if(ddlInterface.SelectedValue=="0")
				Response.Write(WebUtils.ShowMsg("请选择支付接口"));
			else if(txtName.Text=="")
				Response.Write(WebUtils.ShowMsg("支付名称必须提供"));
			else
			{
				// Interface 2 needs both a user ID and a private key, and returns early if either
				// is blank.
				if(ddlInterface.SelectedValue=="2")
				{
					if(txtUserID.Text=="")
					{
						Response.Write(WebUtils.ShowMsg("用户ID必须提供"));
						return;
					}
					if(txtPrivateKey.Text=="")
					{
						Response.Write(WebUtils.ShowMsg("私钥必须提供"));
						return;
					}
				}

                // Interfaces 4 and 5 need the email account instead, since it is saved in place of
                // the user ID.
                if(ddlInterface.SelectedValue=="4" || ddlInterface.SelectedValue=="5")
                   if(txtEmail.Text=="")
				    {
						Response.Write(WebUtils.ShowMsg("Email帐号必须提供"));
						return;
					}
				
				// Without an Action in the query string nothing is saved and no message is shown.
				if (Request.QueryString["Action"] != null) 
				{
					PaymentDB paymentDB=new PaymentDB();
					int ret=0;
					//collect support coins.
					string supportCoins="";
					foreach(ListItem li in cblSupportCoins.Items)
						if(li.Selected)
							supportCoins += li.Value + ",";
					// Drops the trailing comma: ticking CNY and USD builds "CNY,USD," and stores
					// "CNY,USD". With nothing ticked the value stays empty.
					if(supportCoins.Length>0)
						supportCoins = supportCoins.Remove(supportCoins.Length - 1 ,1);					
					switch(Request.QueryString["Action"].Trim())
					{
						case "Add":
                            // For interfaces 4 and 5 the email text is passed in the user ID
                            // position; all other interfaces pass txtUserID.
                            if (ddlInterface.SelectedItem.Value != "4" && ddlInterface.SelectedItem.Value != "5")
								ret=paymentDB.AddPayment(txtName.Text.Trim(),
								int.Parse(ddlInterface.SelectedValue.Trim()),
								txtUserID.Text.Trim(),
								txtPrivateKey.Text.Trim(),
								supportCoins,
								txtDescription.Text.Trim(),
								1);
							else 
								ret=paymentDB.AddPayment(txtName.Text.Trim(),
									int.Parse(ddlInterface.SelectedValue.Trim()),
									txtEmail.Text.Trim(),
									txtPrivateKey.Text.Trim(),
									supportCoins,
									txtDescription.Text.Trim(),1);			
							break;
						case "Modify":
                            if (ddlInterface.SelectedItem.Value != "4" && ddlInterface.SelectedItem.Value != "5")
								ret=paymentDB.UpdatePayment(int.Parse(Request.QueryString["PaymentID"].Trim()),
								txtName.Text.Trim(),
								int.Parse(ddlInterface.SelectedValue.Trim()),
								txtUserID.Text.Trim(),
								txtPrivateKey.Text.Trim(),
								supportCoins,
								txtDescription.Text.Trim());
							else 
								ret=paymentDB.UpdatePayment(int.Parse(Request.QueryString["PaymentID"].Trim()),
									txtName.Text.Trim(),
									int.Parse(ddlInterface.SelectedValue.Trim()),
									txtEmail.Text.Trim(),
									txtPrivateKey.Text.Trim(),
									supportCoins,
									txtDescription.Text.Trim());
							break;
					}

					// Runs after any save, whatever the interface. Option "0" turns the switch off
					// and is also stored as the image, giving "0|0", while any other option stores
					// "1|value".
					string alipaySwitch=ddlAliPaySetting.SelectedValue=="0"?"0":"1";
					string alipayImage=ddlAliPaySetting.SelectedValue;
					ConfigDB config=new ConfigDB();
					config.UpdateAliPayConfig(alipaySwitch+"|"+alipayImage);

					// A positive return means the database call succeeded. Otherwise the raw
					// return value is written to the page, which is 0 when the Action matched
					// neither case.
					if(ret>0)
					{
						Response.Write(WebUtils.ShowMsg("成功保存支付方法"));
						Response.Write(WebUtils.Redirect("Payment.aspx?Action=Manage"));
					}
					else 
						Response.Write(ret.ToString());
				}
			}
		}

		private void ddlInterface_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//change the coins checkboxlist for the interface.
			InitSupportCoins(ddlInterface.SelectedValue);
			// Runs after InitSupportCoins has already set the panels, and sets the info text and
			// the key panel again. For "3" this replaces the label with one without the domestic
			// suffix.
			switch(ddlInterface.SelectedValue)
			{
				case "0":
					ltrPaymentInfo.Text="";
					pnlKeys.Visible=false;
					break;
				case "1":
					ltrPaymentInfo.Text="线下支付";
					pnlKeys.Visible=false;
					break;
				case "2":
					ltrPaymentInfo.Text="支付宝支付";
					pnlKeys.Visible=true;
					break;
				case "3":
					ltrPaymentInfo.Text="网银支付接口";
					pnlKeys.Visible=true;
					break;
				case "4":
					ltrPaymentInfo.Text="Paypal接口";
					pnlKeys.Visible=false;
					pnlPaypal.Visible=true;
                    break;
                case "5":
			        ltrPaymentInfo.Text="贝宝接口";
			        pnlKeys.Visible=false;
			        pnlPaypal.Visible=true;
			        break;
				default:
					break;
			}
		}

		private void dgPayment_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			PaymentDB paymentDB = new PaymentDB();
			// DataKeys holds each row's payment ID in grid order, so the clicked row's index
			// selects the record. Rebinding afterwards removes the deleted row from the grid.
			paymentDB.DeletePayment(int.Parse(dgPayment.DataKeys[(int)e.Item.ItemIndex].ToString()));
			this.BindPayments();		
		}
	}
}
