/*
 * Shows and saves the powers of one admin record as 36 checkboxes, with the record chosen by the
 * AdminID query value. Access needs the Manager power, checked the same way as on Manager. On
 * first load the record is read into currentAdmin, and each box is ticked if its power name occurs
 * in the record's Power string. On save, the ticked boxes are turned back into a string of names,
 * each followed by '|', and stored unless the record's Flag is 3 or more. The same 36 name-to-box
 * pairs appear in Page_Load, btnSave_Click and cbxSelectAll_CheckedChanged, so adding a power
 * means editing all three.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace quatetra.Admin
{
	/// <summary>
	/// ManagerPower 的摘要说明。
	/// </summary>
	public class ManagerPower : System.Web.UI.Page
	{
		/// <summary>
		/// Each permission box stands for the power name equal to its own name without the cbx
		/// prefix, as the mappings in Page_Load and btnSave_Click show.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cbxOrderManage;
		protected System.Web.UI.WebControls.CheckBox cbxOrderNumberRule;
		protected System.Web.UI.WebControls.CheckBox cbxOrderReview;
		protected System.Web.UI.WebControls.CheckBox cbxProductField;
		protected System.Web.UI.WebControls.CheckBox cbxProductManage;
		protected System.Web.UI.WebControls.CheckBox cbxProductAdd;
		protected System.Web.UI.WebControls.CheckBox cbxManager;
		protected System.Web.UI.WebControls.CheckBox cbxMemberManage;
		protected System.Web.UI.WebControls.CheckBox cbxCurrency;
		protected System.Web.UI.WebControls.CheckBox cbxPayment;
		protected System.Web.UI.WebControls.CheckBox cbxShipping;
		protected System.Web.UI.WebControls.CheckBox cbxShippingArea;
		protected System.Web.UI.WebControls.CheckBox cbxShippingPrice;
		protected System.Web.UI.WebControls.CheckBox cbxBulletin;
		protected System.Web.UI.WebControls.CheckBox cbxHelpCategory;
		protected System.Web.UI.WebControls.CheckBox cbxHelp;
		protected System.Web.UI.WebControls.CheckBox cbxArticleCategory;
		protected System.Web.UI.WebControls.CheckBox cbxArticle;
		protected System.Web.UI.WebControls.CheckBox cbxSystemConfig;
		protected System.Web.UI.WebControls.CheckBox cbxSystemBackup;
		protected System.Web.UI.WebControls.CheckBox cbxTemplate;
		protected System.Web.UI.WebControls.CheckBox cbxUploadFile;
		protected System.Web.UI.WebControls.CheckBox cbxCache;
		protected System.Web.UI.WebControls.CheckBox cbxLink;
		protected System.Web.UI.WebControls.CheckBox cbxPublication;
		protected System.Web.UI.WebControls.CheckBox cbxProductReview;
		protected System.Web.UI.WebControls.CheckBox cbxGuestReview;
		protected System.Web.UI.WebControls.CheckBox cbxEmail;
		protected System.Web.UI.WebControls.CheckBox cbxPoll;
		protected System.Web.UI.WebControls.CheckBox cbxVisitStat;
		protected System.Web.UI.WebControls.CheckBox cbxSaleStat;
		protected System.Web.UI.WebControls.CheckBox cbxIP;
		/// <summary>
		/// Only drives the other boxes through cbxSelectAll_CheckedChanged; its own state is never
		/// written into the saved power string.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox cbxSelectAll;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.CheckBox cbxProductCategory;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.CheckBox cbxMemberGroup;
		protected System.Web.UI.WebControls.CheckBox cbxAdvancePayment;
		protected System.Web.UI.WebControls.CheckBox cbxAD;
		/// <summary>
		/// Created anew with each page instance, so neither field keeps anything between requests.
		/// </summary>
		AdminDB adminDB = new AdminDB();
		/// <summary>
		/// Holds a fresh AdminDetails until Page_Load replaces it with the AdminID's record on a
		/// first, non-postback load; on postbacks it keeps the fresh instance.
		/// </summary>
		AdminDetails currentAdmin = new AdminDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Manager") < 0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			// Boxes are filled only on the first load, so on a postback the ticks restored from
			// the posted form are not overwritten before btnSave_Click reads them.
			if (!IsPostBack)
				if (Request.QueryString["AdminID"]!= null)
				{
					// int.Parse throws when AdminID is not numeric.
					int adminID = int.Parse(Request.QueryString["AdminID"].Trim());
					// Has to be loaded before the IsPowerIncluded calls below, because each of
					// them reads currentAdmin.Power.
					currentAdmin = this.adminDB.GetAdminDetails(adminID);
					MemberDB memberDB = new MemberDB();
					// The heading is built from the member name behind the record's MemberID.
					this.lblAction.Text = memberDB.GetMemberNameByMemberID(adminDB.GetAdminDetails(adminID).MemberID) + " 的权限设置";
					// Each power is looked up separately by its name, in the same order as the
					// powerArray indices in btnSave_Click.
					this.cbxOrderManage.Checked = this.IsPowerIncluded("OrderManage");
					this.cbxOrderNumberRule.Checked = this.IsPowerIncluded("OrderNumberRule");
					this.cbxOrderReview.Checked = this.IsPowerIncluded("OrderReview");
					this.cbxProductField.Checked = this.IsPowerIncluded("ProductField");
					this.cbxProductCategory.Checked = this.IsPowerIncluded("ProductCategory");
					this.cbxProductManage.Checked = this.IsPowerIncluded("ProductManage");
					this.cbxProductAdd.Checked = this.IsPowerIncluded("ProductAdd");
					this.cbxManager.Checked = this.IsPowerIncluded("Manager");
					this.cbxMemberManage.Checked = this.IsPowerIncluded("MemberManage");
					this.cbxMemberGroup.Checked = this.IsPowerIncluded("MemberGroup");
					this.cbxAdvancePayment.Checked = this.IsPowerIncluded("AdvancePayment");
					this.cbxCurrency.Checked = this.IsPowerIncluded("Currency");
					this.cbxPayment.Checked = this.IsPowerIncluded("Payment");
					this.cbxShipping.Checked = this.IsPowerIncluded("Shipping");
					this.cbxShippingArea.Checked = this.IsPowerIncluded("ShippingArea");
					this.cbxShippingPrice.Checked = this.IsPowerIncluded("ShippingPrice");
					this.cbxBulletin.Checked = this.IsPowerIncluded("Bulletin");
					this.cbxHelpCategory.Checked = this.IsPowerIncluded("HelpCategory");
					this.cbxHelp.Checked = this.IsPowerIncluded("Help");
					this.cbxArticleCategory.Checked = this.IsPowerIncluded("ArticleCategory");
					this.cbxArticle.Checked = this.IsPowerIncluded("Article");
					this.cbxSystemConfig.Checked = this.IsPowerIncluded("SystemConfig");
					this.cbxSystemBackup.Checked = this.IsPowerIncluded("SystemBackup");
					this.cbxTemplate.Checked = this.IsPowerIncluded("Template");
					this.cbxUploadFile.Checked = this.IsPowerIncluded("UploadFile");
					this.cbxCache.Checked = this.IsPowerIncluded("Cache");
					this.cbxLink.Checked = this.IsPowerIncluded("Link");
					this.cbxAD.Checked = this.IsPowerIncluded("AD");
					this.cbxPublication.Checked = this.IsPowerIncluded("Publication");
					this.cbxProductReview.Checked = this.IsPowerIncluded("ProductReview");
					this.cbxGuestReview.Checked = this.IsPowerIncluded("GuestReview");
					this.cbxEmail.Checked = this.IsPowerIncluded("Email");
					this.cbxPoll.Checked = this.IsPowerIncluded("Poll");
					this.cbxVisitStat.Checked = this.IsPowerIncluded("VisitStat");
					this.cbxSaleStat.Checked = this.IsPowerIncluded("SaleStat");
					this.cbxIP.Checked = this.IsPowerIncluded("IP");

				}
				else {
					Response.Write(WebUtils.ShowMsg("获取管理员信息出错，请重新操作"));
					Response.Write(WebUtils.Redirect("Main.aspx"));
				}
		
		}

		/// <summary>
		/// Returns false when there is no AdminID in the query. Otherwise the answer is whether the
		/// name occurs anywhere in currentAdmin.Power as a substring; the string is not split on
		/// '|' first.
		/// </summary>
		private bool IsPowerIncluded(string power) {
			if (Request.QueryString["AdminID"] != null) {
				if (currentAdmin.Power.IndexOf(power) >=0 )
					return true;
				else
					return false;
			}
			else
				return false;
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
			this.cbxSelectAll.CheckedChanged += new System.EventHandler(this.cbxSelectAll_CheckedChanged);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string power;
			// Has one slot per permission box, 36 in all. Each slot holds the name plus '|' when
			// the box is ticked and an empty string otherwise, so the slot order fixes the order
			// of names in the stored string.
			string[] powerArray = new string[36];
			powerArray[0] = this.cbxOrderManage.Checked ? "OrderManage|" : "";
			powerArray[1] = this.cbxOrderNumberRule.Checked ? "OrderNumberRule|" : "";
			powerArray[2] = this.cbxOrderReview.Checked ? "OrderReview|" : "";
			powerArray[3] = this.cbxProductField.Checked ? "ProductField|" : "";
			powerArray[4] = this.cbxProductCategory.Checked ? "ProductCategory|" : "";
			powerArray[5] = this.cbxProductManage.Checked ? "ProductManage|" : "";
			powerArray[6] = this.cbxProductAdd.Checked ? "ProductAdd|" : "";
			powerArray[7] = this.cbxManager.Checked ? "Manager|" : "";
			powerArray[8] = this.cbxMemberManage.Checked ? "MemberManage|" : "";
			powerArray[9] = this.cbxMemberGroup.Checked ? "MemberGroup|" : "";
			powerArray[10] = this.cbxAdvancePayment.Checked ? "AdvancePayment|" : "";
			powerArray[11] = this.cbxCurrency.Checked ? "Currency|" : "";
			powerArray[12] = this.cbxPayment.Checked ? "Payment|" : "";
			powerArray[13] = this.cbxShipping.Checked ? "Shipping|" : "";
			powerArray[14] = this.cbxShippingArea.Checked ? "ShippingArea|" : "";
			powerArray[15] = this.cbxShippingPrice.Checked ? "ShippingPrice|" : "";
			powerArray[16] = this.cbxBulletin.Checked ? "Bulletin|" : "";
			powerArray[17] = this.cbxHelpCategory.Checked ? "HelpCategory|" : "";
			powerArray[18] = this.cbxHelp.Checked ? "Help|" : "";
			powerArray[19] = this.cbxArticleCategory.Checked ? "ArticleCategory|" : "";
			powerArray[20] = this.cbxArticle.Checked ? "Article|" : "";
			powerArray[21] = this.cbxSystemConfig.Checked ? "SystemConfig|" : "";
			powerArray[22] = this.cbxSystemBackup.Checked ? "SystemBackup|" : "";
			powerArray[23] = this.cbxTemplate.Checked ? "Template|" : "";
			powerArray[24] = this.cbxUploadFile.Checked ? "UploadFile|" : "";
			powerArray[25] = this.cbxCache.Checked ? "Cache|" : "";
			powerArray[26] = this.cbxLink.Checked ? "Link|" : "";
			powerArray[27] = this.cbxAD.Checked ? "AD|" : "";
			powerArray[28] = this.cbxPublication.Checked ? "Publication|" : "";
			powerArray[29] = this.cbxProductReview.Checked ? "ProductReview|" : "";
			powerArray[30] = this.cbxGuestReview.Checked ? "GuestReview|" : "";
			powerArray[31] = this.cbxEmail.Checked ? "Email|" : "";
			powerArray[32] = this.cbxPoll.Checked ? "Poll|" : "";
			powerArray[33] = this.cbxVisitStat.Checked ? "VisitStat|" : "";
			powerArray[34] = this.cbxSaleStat.Checked ? "SaleStat|" : "";
			powerArray[35] = this.cbxIP.Checked ? "IP|" : "";

			// Concat adds nothing for empty slots. With only OrderManage and Help ticked the
			// result is "OrderManage|Help|", and with nothing ticked it is an empty string, which
			// is still saved.
			power = String.Concat(powerArray);
			if (Request.QueryString["AdminID"]!= null)
			{
				// The record is identified again from the query, since currentAdmin is not loaded
				// on a postback; int.Parse throws on a non-numeric value.
				int adminID = int.Parse(Request.QueryString["AdminID"].Trim());
				// Reads the record fresh to check its Flag. A Flag of 3 or more leaves the stored
				// powers unchanged and only shows a message.
				if (adminDB.GetAdminDetails(adminID).Flag < 3) 
				{
					// Overwrites the whole power string, so any power name stored but not
					// represented by a box here is dropped.
					adminDB.UpdateAdminPower(adminID, power);
					Response.Write(WebUtils.ShowMsg("操作已成功"));
					Response.Write(WebUtils.Redirect("Manager.aspx?Action=Manage"));
				}
				else
					Response.Write(WebUtils.ShowMsg("无法修改超级管理员的权限"));
			}
            else
			{
				// Reached when the save postback arrives without an AdminID in the query.
				Response.Write(WebUtils.ShowMsg("获取管理员信息出错，请重新操作"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
			}
		}

		/// <summary>
		/// Makes every permission box follow cbxSelectAll.
		/// </summary>
		private void cbxSelectAll_CheckedChanged(object sender, System.EventArgs e)
		{
			bool flag = this.cbxSelectAll.Checked;
			// The chained assignment passes flag from right to left through all 36 permission
			// boxes, so each one ends up equal to cbxSelectAll. Boxes can still be changed one by
			// one before saving.
			this.cbxOrderManage.Checked = this.cbxOrderNumberRule.Checked = this.cbxOrderReview.Checked = this.cbxProductField.Checked = this.cbxProductCategory.Checked = this.cbxProductManage.Checked = this.cbxProductAdd.Checked = this.cbxManager.Checked = this.cbxMemberManage.Checked = this.cbxMemberGroup.Checked = this.cbxAdvancePayment.Checked = this.cbxCurrency.Checked = this.cbxPayment.Checked = this.cbxShipping.Checked = this.cbxShippingArea.Checked = this.cbxShippingPrice.Checked = this.cbxBulletin.Checked = this.cbxHelpCategory.Checked = this.cbxHelp.Checked = this.cbxArticleCategory.Checked = this.cbxArticle.Checked = this.cbxSystemConfig.Checked = this.cbxSystemBackup.Checked = this.cbxTemplate.Checked = this.cbxUploadFile.Checked = this.cbxCache.Checked = this.cbxLink.Checked = this.cbxAD.Checked = this.cbxPublication.Checked = this.cbxProductReview.Checked = this.cbxGuestReview.Checked = this.cbxEmail.Checked = this.cbxPoll.Checked = this.cbxVisitStat.Checked = this.cbxSaleStat.Checked = this.cbxIP.Checked = flag;
		}
	}
}
