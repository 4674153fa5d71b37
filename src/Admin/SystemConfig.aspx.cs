/*
 * Admin page that edits the site-wide configuration stored as record 1. Page_Load first checks
 * that the current member's power string contains "SystemConfig". It then points three rich-text
 * editors at an upload gallery and, on the first request only, fills every control from the stored
 * record. btnSave_Click checks that required fields are filled and that numeric fields parse as
 * integers. It then rebuilds the '|'-separated Settings string, writes all values back through
 * ConfigDB.UpdateConfig and may empty shopping carts and favorites. Finally it calls further
 * ConfigDB updates and RemoveAllCaches.
 */
using System;
using System.Data.OleDb;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace quatetra.Admin
{
	/// <summary>
	/// 后台系统配置
	/// </summary>
	public class SystemConfig : System.Web.UI.Page
	{
		/// <summary>
		/// configDB serves both Page_Load and btnSave_Click. config1 is reloaded on every request,
		/// postbacks included, because the editor gallery paths below read its Path.
		/// </summary>
		ConfigDB configDB=new ConfigDB();
		public ConfigDetails config1 =new ConfigDetails();

		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtSiteName;
		protected System.Web.UI.WebControls.TextBox txtSiteUrl;
		protected System.Web.UI.WebControls.TextBox txtLinkman;
		protected System.Web.UI.WebControls.TextBox txtMobile;
		protected System.Web.UI.WebControls.TextBox txtPhone; 
		protected System.Web.UI.WebControls.TextBox txtCompanyName;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtAddress; 
		protected System.Web.UI.WebControls.TextBox txtPostalcode;
		protected System.Web.UI.WebControls.DropDownList ddlLanguages;
		protected System.Web.UI.WebControls.DropDownList ddlScores;
		protected System.Web.UI.WebControls.DropDownList ddlUseCache;
		protected System.Web.UI.WebControls.DropDownList ddlTemplates;
		protected System.Web.UI.WebControls.TextBox txtCacheTime;
		protected System.Web.UI.WebControls.TextBox txtSmtpServer;
		protected System.Web.UI.WebControls.TextBox txtSmtpAccount;
		protected System.Web.UI.WebControls.TextBox txtSmtpMailbox;
		protected System.Web.UI.WebControls.TextBox txtSmtpPassword;
		protected System.Web.UI.WebControls.TextBox txtSmtpPort;
		protected System.Web.UI.WebControls.DropDownList ddlSmtpValidation;
		protected System.Web.UI.WebControls.TextBox txtLogo;
		protected System.Web.UI.WebControls.DropDownList ddlShopStop;
		protected System.Web.UI.WebControls.TextBox txtShopStopWords;
		protected System.Web.UI.WebControls.TextBox txtProductPageSize;
		protected System.Web.UI.WebControls.DropDownList ddlLinkAllowApply;
		protected System.Web.UI.WebControls.TextBox txtLinkLogoHeight;
		protected System.Web.UI.WebControls.TextBox txtLinkLogoWidth;
		protected System.Web.UI.WebControls.TextBox txtCommendProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtHotProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtNewProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtDiscountProductSizeInIndex;
		protected System.Web.UI.WebControls.TextBox txtDateFormat;
		protected System.Web.UI.WebControls.TextBox txtSiteTitle;
		protected System.Web.UI.WebControls.TextBox txtHeadAd;
		protected System.Web.UI.WebControls.TextBox txtMetaDesc;
		protected System.Web.UI.WebControls.TextBox txtMetaKeywords;
		protected System.Web.UI.WebControls.TextBox txtMarkUnit;
		protected System.Web.UI.WebControls.TextBox txtBulletinSizeInIndex;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected FreeTextBoxControls.FreeTextBox ftbLogo;
		protected FreeTextBoxControls.FreeTextBox ftbAD;
		protected System.Web.UI.WebControls.RadioButton rb1;
		protected System.Web.UI.WebControls.RadioButton rb2;
		protected System.Web.UI.WebControls.RadioButton rb3;
		protected System.Web.UI.WebControls.CheckBox cbxSendBugs;
		protected System.Web.UI.WebControls.DropDownList ddlReviewPass;
		protected FreeTextBoxControls.FreeTextBox ftbCopyright;
		protected System.Web.UI.WebControls.DropDownList ddlCode;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB admin = new AdminDB();
			// IndexOf is a substring test, so any power string that contains "SystemConfig"
			// anywhere passes. Response.End stops the page before any later step runs.
			if(admin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("SystemConfig")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			} 

			// These attributes make the dropdowns call the client-side functions ShopStop and
			// CacheTime when their selection changes.
			ddlShopStop.Attributes.Add("onchange","ShopStop()");
			ddlUseCache.Attributes.Add("onchange","CacheTime()");

			config1=configDB.GetSystemConfig();

            ftbCopyright.ToolbarLayout= "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
            // The gallery path is the VirtualDir app setting, then config1.Path, then
            // "upload/uploadfiles". It is set on every request, so the editors keep it on
            // postbacks too.
            ftbCopyright.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path +"upload/uploadfiles";

            ftbAD.ToolbarLayout= "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
            ftbAD.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path +"upload/uploadfiles";

            ftbLogo.ToolbarLayout= "FontForeColorsMenu,fontsizesmenu;bold,italic,underline,RemoveFormat;CreateLink,Unlink,insertimagefromgallery,InsertFlash,InsertTable";
            ftbLogo.ImageGalleryPath = System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"]+config1.Path +"upload/uploadfiles";

			// Controls are filled only on the first request, so the values the user posts are
			// still there when btnSave_Click reads them.
			if(!IsPostBack)//绑定基本项
			{
				////模板绑定
				TemplateDB tdb=new TemplateDB();

				// Clearing first stops DataBind from appending a second copy of the template list.
				this.ddlTemplates.Items.Clear();

				OleDbDataReader dr = tdb.GetTemplates();

				// Each item shows a template's Name and uses its Folder as the value, which is
				// what UpdateConfig later receives from ddlTemplates.SelectedValue. The reader is
				// closed only after DataBind has consumed it.
				ddlTemplates.DataSource=dr;
				ddlTemplates.DataTextField="Name";
				ddlTemplates.DataValueField="Folder";
				ddlTemplates.DataBind();
				dr.Close();

				////基本配置绑定

				ConfigDetails config=configDB.GetConfigDetails(1);

				this.txtSiteName.Text=config.SiteName;
				this.txtSiteUrl.Text=config.SiteUrl;
				this.txtCompanyName.Text=config.CompanyName;
				this.txtLinkman.Text=config.Linkman;
				this.txtPhone.Text=config.Phone;
				this.txtMobile.Text=config.Mobile;
				this.txtEmail.Text=config.Email;
				this.txtPostalcode.Text=config.Postalcode;
				this.txtAddress.Text=config.Address;
				this.ftbCopyright.Text=config.Copyright;
				// Boolean settings map to the dropdown values "1" and "0". btnSave_Click maps them
				// back by comparing with "1".
				this.ddlShopStop.SelectedValue=config.ShopStop?"1":"0";
				this.txtShopStopWords.Text=config.ShopStopWords;
				this.ddlScores.SelectedValue=config.MarkUnit.ToString();
				this.ddlLanguages.SelectedValue=config.Language.Trim();
				try
				{
					// If the stored folder is not among the bound templates, setting SelectedValue
					// throws. The exception is swallowed, so the list keeps its default selection.
					this.ddlTemplates.SelectedValue=config.TemplateFolder.ToString();
				}
				catch
				{}
				this.ddlUseCache.SelectedValue=config.UseCache?"1":"0";
				this.txtCacheTime.Text=config.CacheTime.ToString();
				this.txtProductPageSize.Text=config.ProductPageSize.ToString();
				this.ddlLinkAllowApply.SelectedValue=config.LinkAllowApply?"1":"0";
				this.txtLinkLogoHeight.Text=config.LinkLogoHeight.ToString();
				this.txtLinkLogoWidth.Text=config.LinkLogoWidth.ToString();
				this.txtSmtpServer.Text=config.SmtpServer;
				this.txtSmtpAccount.Text=config.SmtpAccount;
				this.txtSmtpMailbox.Text=config.SmtpMailbox;
				this.txtSmtpPassword.Text=config.SmtpPassword;
				this.txtSmtpPort.Text=config.SmtpPort;
				this.ddlSmtpValidation.SelectedValue=config.SmtpValidate?"1":"0";
				this.txtSiteTitle.Text=config.SiteTitle;
				this.ftbLogo.Text=config.SiteLogo;
                this.ftbAD.Text=config.DefaultHeadAD;
				this.txtMetaDesc.Text=config.MetaDescription;
				this.txtMetaKeywords.Text=config.MetaKeywords;
				this.txtBulletinSizeInIndex.Text=config.BulletinSizeInIndex.ToString();
				this.txtCommendProductSizeInIndex.Text=config.CommendProductSizeInIndex.ToString();
				this.txtHotProductSizeInIndex.Text=config.HotProductSizeInIndex.ToString();
				this.txtNewProductSizeInIndex.Text=config.NewProductSizeInIndex.ToString();
				this.txtDiscountProductSizeInIndex.Text=config.DiscountProductSizeInIndex.ToString(); 
				// StorageAlert 1, 2 or 3 checks the matching radio button. Any other value leaves
				// all three unchecked.
				this.rb1.Checked=config.StorageAlert==1?true:false;
				this.rb2.Checked=config.StorageAlert==2?true:false;
				this.rb3.Checked=config.StorageAlert==3?true:false;
				try
				{
					// Settings is '|'-separated: slot 0 feeds ddlReviewPass and slot 3 feeds
					// ddlCode. For example, "1|0|0|2" selects "1" here and "2" below. A missing
					// slot or a value not in the list falls back to the first item.
					this.ddlReviewPass.SelectedValue=config.Settings.Split('|')[0].ToString();
				}
				catch
				{ this.ddlReviewPass.SelectedIndex=0;}
				try
				{
					// If Settings has fewer than four slots, or slot 3 is not a listed value,
					// ddlCode keeps its default selection.
					this.ddlCode.SelectedValue=config.Settings.Split('|')[3].ToString();
				}
				catch
				{}
			}

		}

		#region Web 窗体 ASP.NET 生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and Click handlers are attached
		/// before those events fire.
		/// </summary>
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion	  
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Main.aspx");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Only txtCacheTime is trimmed here. A whitespace-only value in the other boxes passes
			// this test but is then rejected by AllInts.
			if(this.txtSiteName.Text==""||this.txtCacheTime.Text.Trim()==""||this.txtProductPageSize.Text==""||this.txtLinkLogoHeight.Text==""||this.txtLinkLogoWidth.Text==""||this.txtBulletinSizeInIndex.Text==""||this.txtCommendProductSizeInIndex.Text==""||this.txtHotProductSizeInIndex.Text==""||this.txtNewProductSizeInIndex.Text==""||this.txtDiscountProductSizeInIndex.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("带*项必须填写"));
			}
			else if(!AllInts(this.txtCacheTime,this.txtLinkLogoWidth,this.txtLinkLogoHeight,this.txtProductPageSize,this.txtBulletinSizeInIndex,this.txtNewProductSizeInIndex,this.txtHotProductSizeInIndex,this.txtCommendProductSizeInIndex,this.txtDiscountProductSizeInIndex))
			{
				Response.Write(WebUtils.ShowMsg("数字项必须填写整数"));
			}
			else
			{
				configDB.UpdateSettings();
				// Settings is re-read from record 1 after UpdateSettings runs, and only slots 0
				// and 3 are replaced. All other slots are written back unchanged.
				string tempSettings=configDB.GetConfigDetails(1).Settings;             
				string[] strSetting= tempSettings.Split('|');
                string settings="";
				strSetting[0]=this.ddlReviewPass.SelectedItem.Value;
				try
				{
					// When the stored string has fewer than four slots, indexing slot 3 throws and
					// the code value is not stored.
					strSetting[3]=this.ddlCode.SelectedItem.Value;
				}
				catch
				{}
				// Each slot is followed by '|'. For example, slots ["1","0","0","2"] become
				// "1|0|0|2|".
				for(int m=0;m< strSetting.Length ;m++)
				{
					settings=settings+ strSetting[m]+"|";
				}
                // The arguments are positional and must follow UpdateConfig's parameter order.
                // int.Parse cannot fail on the text boxes here because AllInts has already
                // accepted them. The storage-alert value resolves to 1 for rb1, 2 for rb2, and 3
                // otherwise.
                int result = configDB.UpdateConfig(1,this.txtSiteName.Text.Trim(),this.txtSiteUrl.Text.Trim(),this.txtCompanyName.Text.Trim(),this.txtLinkman.Text.Trim(),this.txtPhone.Text.Trim(),this.txtMobile.Text.Trim(),this.txtEmail.Text.Trim(),this.txtPostalcode.Text.Trim(),this.txtAddress.Text.Trim(),
					this.ftbLogo.Text.Trim(),this.txtSiteTitle.Text.Trim(),this.txtMetaDesc.Text.Trim(),this.txtMetaKeywords.Text.Trim(),this.ftbCopyright.Text.Trim(),this.txtSmtpServer.Text.Trim(),this.txtSmtpAccount.Text.Trim(),this.txtSmtpPassword.Text.Trim(),this.txtSmtpMailbox.Text.Trim(),
					this.txtSmtpPort.Text.Trim(),this.ddlSmtpValidation.SelectedValue=="1"?true:false,"","",int.Parse(this.ddlScores.SelectedValue),this.ddlShopStop.SelectedValue=="1"?true:false,this.txtShopStopWords.Text.Trim(),
					this.ddlUseCache.SelectedValue=="1"?true:false,int.Parse(this.txtCacheTime.Text.Trim()),this.ddlLinkAllowApply.SelectedValue=="1"?true:false,int.Parse(this.txtLinkLogoWidth.Text.Trim()),int.Parse(this.txtLinkLogoHeight.Text.Trim()),"",0,int.Parse(this.txtProductPageSize.Text.Trim()),
					int.Parse(this.txtBulletinSizeInIndex.Text.Trim()),int.Parse(this.txtNewProductSizeInIndex.Text.Trim()),int.Parse(this.txtHotProductSizeInIndex.Text.Trim()),int.Parse(this.txtCommendProductSizeInIndex.Text.Trim()),int.Parse(this.txtDiscountProductSizeInIndex.Text.Trim()),this.ddlLanguages.SelectedValue,this.ddlTemplates.SelectedValue,
					this.ftbAD.Text,rb1.Checked==true?1:rb2.Checked==true?2:3,settings);
            
				
				// This runs after the config is saved: rb2 empties shopping carts, rb3 empties
				// carts and favorites, and rb1 clears nothing.
				if(this.rb2.Checked)//清空购物车
				{
					ShoppingCartDB sdb=new ShoppingCartDB();
					sdb.RemoveItem();

				}
				if(this.rb3.Checked)//清空购物车&收藏夹
				{
					ShoppingCartDB sdb=new ShoppingCartDB();
					sdb.RemoveItem();
					
					FavoriteDB fdb=new FavoriteDB();
					fdb.DeleteFavorite();
				} 
			
				configDB.UpdateCopyright();
				configDB.UpdateLicense();
				RemoveAllCaches();
                Response.Write("<font color=red>修改成功</font>");
			}
		}
		
		/// <summary>
		/// Walks the whole application Cache and removes every key that IncludeInList accepts. An
		/// exception on one entry is swallowed, so the loop continues with the next key.
		/// </summary>
		private void RemoveAllCaches()
		{  
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			while (CacheEnum.MoveNext())
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
					{
						Cache.Remove(CacheEnum.Key.ToString());
					}
				}
				catch{}
			}
            
			//save cache reset time
			try
			{
			// The reset time goes to allpages.txt under the CachePath app setting, relative to the
			// application base directory. Any failure while writing it is ignored.
			string FileLocation = AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";			
			FileStream fs = new System.IO.FileStream(FileLocation,System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);			
			// BinaryWriter.Write(string) writes a length prefix before the text, so readers must
			// use the matching BinaryReader.ReadString.
			w.Write(DateTime.Now.ToString());
			w.Close();         
			fs.Close(); 
			}
			catch{}
		}		

		/// <summary>
		/// Trims each box and stops at the first one that does not parse. For example, "12 " passes
		/// and "1.5" fails. With no boxes at all, it returns true.
		/// </summary>
		private bool AllInts(params TextBox[] boxes)
		{
			int n;
			foreach(TextBox box in boxes)
			{
				if(!int.TryParse(box.Text.Trim(),out n))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Case-insensitive prefix test. Keys starting with "ISAPIWo" or "System" are kept, so
		/// "System.Web.X" and "isapiworker" return false, while "ProductList" returns true and is
		/// removed.
		/// </summary>
		private bool IncludeInList(string text)
		{
			if(String.Compare(text,0,"ISAPIWo",0,7,true)==0)
			{
				return false;
			}
			if(String.Compare(text,0,"System",0,6,true)==0)
			{
				return false;
			}
			return true;
		}
	} 
}
