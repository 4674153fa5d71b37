/*
 * Adds a new software record, or edits an existing one when a SoftID query value is present. On
 * every request Page_Load loads that record into softInfo. On the first load it fills the text
 * fields and calls the Bind methods, which build option lists from comma-separated settings in the
 * download configuration and preselect entries from softInfo, or from configured defaults for a
 * new record. btnSave_Click reads the form back, joins multi-select choices into comma-separated
 * strings, and then either updates the record or inserts a new one and calls SoftLinkDB before
 * sending the user back to Software.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace quatetra.Admin
{
	/// <summary>
	/// 添加软件
	/// </summary>
	public class SoftwareAdd : System.Web.UI.Page
	{
		
		#region 变量定义

		/// <summary>
		/// Shared by the Bind methods, each of which calls GetSoftDownConfig again.
		/// </summary>
		SoftDownConfigDB softConfigDB = new SoftDownConfigDB();
		SoftInfoDB siDB = new SoftInfoDB();
		/// <summary>
		/// Stays a default, empty instance unless Page_Load finds a SoftID. The Bind methods read
		/// it only in edit mode.
		/// </summary>
		SoftInfoDetails softInfo = new SoftInfoDetails();			

		#endregion

		#region IE生成的代码
		
		protected System.Web.UI.WebControls.TextBox txtSoftwareName;
		protected System.Web.UI.WebControls.TextBox txtSoftwareVersion;
		protected System.Web.UI.WebControls.DropDownList ddlSoftCategories;

		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtSoftSize;
		protected System.Web.UI.WebControls.CheckBoxList cblSystems;
		protected System.Web.UI.WebControls.TextBox Textbox4;
		protected System.Web.UI.WebControls.RadioButton rbtKB;
		protected System.Web.UI.WebControls.RadioButton rbtMB;
		protected System.Web.UI.WebControls.CheckBox cbxCommend;
		protected System.Web.UI.WebControls.CheckBox cbxTop;
		protected System.Web.UI.WebControls.TextBox txtAuthorWebsite;
		protected System.Web.UI.WebControls.TextBox txtAuthorEmail;
		protected System.Web.UI.WebControls.TextBox txtRegisterUrl;
		
		protected System.Web.UI.WebControls.TextBox txtLogo;
		
		protected System.Web.UI.WebControls.TextBox txtSoftwareDesc;
		protected System.Web.UI.WebControls.RadioButtonList rblSoftwareLevel;
		protected System.Web.UI.WebControls.RadioButtonList rblLicenceType;
		protected System.Web.UI.WebControls.RadioButtonList rblSoftwareType;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.CheckBoxList cbxSoftwareLanguages;
		protected System.Web.UI.WebControls.TextBox txtLinkNum;
		protected System.Web.UI.WebControls.TextBox txtImages;
		
		private void Page_Load(object sender, System.EventArgs e)
		{								
			// The record is loaded on postbacks too, before the IsPostBack check. A non-numeric
			// SoftID throws here.
			if(Request.QueryString["SoftID"]!=null)
				softInfo=siDB.GetSoftInfoDetails(int.Parse(Request.QueryString["SoftID"]));
			if (!Page.IsPostBack)
			{			
				if(Request.QueryString["SoftID"]!=null)
				{
					txtSoftwareName.Text = softInfo.SoftName;
					txtSoftwareDesc.Text = softInfo.Content;
					txtSoftwareVersion.Text = softInfo.SoftVer;
					txtSoftSize.Text = softInfo.SoftSize.ToString();
					txtAuthorWebsite.Text = softInfo.SoftFrom;
					txtAuthorEmail.Text = softInfo.AuthorEmail;
					txtRegisterUrl.Text = softInfo.RegURL;
					txtImages.Text = softInfo.Images;
					txtLogo.Text = softInfo.SoftViewImg;
					cbxCommend.Checked = softInfo.IsCommend;
					cbxTop.Checked = softInfo.IsTop;
					//下载链接数
					SoftLinkDB softLinkDB=new SoftLinkDB();
					// In edit mode the link count field shows the number of existing links. A new
					// record starts at 1.
					txtLinkNum.Text=softLinkDB.GetSoftLinkCount(softInfo.SoftID).ToString();
				}
				else
					txtLinkNum.Text="1";
				// These run after softInfo is loaded, because each one reads it in edit mode to
				// preselect the stored values.
				BindSoftwareCategoryList();
				BindSoftwareSystem();
				BindSoftwareLevel();
				BindLicenceType();
				BindSoftwareType();
				BindSoftwareLanguage();
			}			
		}

		private void BindSoftwareCategoryList()
		{
			SoftCategoryDB categoryDB=new SoftCategoryDB();
			ddlSoftCategories.Items.Clear();
			DataTable dTable=categoryDB.GetSortCategories(true);
			for(int i=0;i<dTable.Rows.Count;i++)
			{	
				string categoryChar="";
				for(int j=0;j<(int)dTable.Rows[i]["Depth"];j++)			 
					categoryChar=categoryChar + "　";								
				ListItem item=new ListItem(categoryChar + "├" + dTable.Rows[i]["CategoryName"].ToString(),dTable.Rows[i]["CategoryID"].ToString());
				ddlSoftCategories.Items.Add(item);
				// Preselects the stored category in edit mode. For a new record, the list's
				// default selection is left as is.
				if(Request.QueryString["SoftID"]!=null && dTable.Rows[i]["CategoryID"].ToString()==softInfo.CategoryID.ToString())
					item.Selected=true;
			}
			dTable.Clear();
		}

		/// <summary>
		/// Offers every configured platform as a checkbox. The preselected ones come from
		/// DefaultSystem for a new record, or from the record's System list when editing. The match
		/// ignores case and surrounding spaces, so config "Win2000, WinXP" with default "winxp"
		/// checks WinXP. Item text keeps any spaces from the split.
		/// </summary>
		private void BindSoftwareSystem()
		{
			cblSystems.Items.Clear();	
			SoftDownConfigDetails softConfigDetails=softConfigDB.GetSoftDownConfig();	
			//运行平台
			string[] systems;
			//获取允许的软件运行平台
			string systemStr=softConfigDetails.System;
			systems=systemStr.Split(new Char[]{','});
			//获取默认的(软件原始资料)
			string[] DefaultSystem;			
			if(Request.QueryString["SoftID"] == null)				
				DefaultSystem=softConfigDetails.DefaultSystem.Split(new Char[]{','});
			else
				DefaultSystem=softInfo.System.Split(new Char[]{','});
			//绑定备选系统			
			foreach(string system in systems)
			{	
				ListItem sItem=new ListItem(system,system);
				bool isDefault=false;
				foreach(string defaultSys in DefaultSystem)
				{
					if(system.Trim().ToLower()==defaultSys.Trim().ToLower())
						isDefault=true;
				}
				sItem.Selected=isDefault;
				cblSystems.Items.Add(sItem);				
			}
		}
		/// <summary>
		/// Offers ratings 1 to 5. The default is 3 for a new record, or the stored Rank when
		/// editing. A Rank outside 1 to 5 leaves nothing selected.
		/// </summary>
		private void BindSoftwareLevel()
		{
			rblSoftwareLevel.Items.Clear();
			int softLevel=3;
			if(Request.QueryString["SoftID"] != null)
				softLevel=softInfo.Rank;
			for(int i=1;i<6;i++)
			{
				ListItem iListItem=new ListItem(i.ToString() + "星",i.ToString());
				if(i==softLevel)
					iListItem.Selected=true;
				rblSoftwareLevel.Items.Add(iListItem);
			}
		}
		/// <summary>
		/// Builds licence options from the configured list. The stored value is used for
		/// preselection only in edit mode. The comparison ignores case but, unlike
		/// BindSoftwareSystem, does not trim spaces.
		/// </summary>
		private void BindLicenceType()
		{
			rblLicenceType.Items.Clear();			
			SoftDownConfigDetails softConfigDetails=softConfigDB.GetSoftDownConfig();	
			//协议类型
			string[] licenceTypes;
			//获取允许的协议类型
			string licenceTypeStr=softConfigDetails.LicenceType;
			licenceTypes=licenceTypeStr.Split(new Char[]{','});
			//获取默认的(软件原始资料)
			string[] DefaultLecinceType;
			if(Request.QueryString["SoftID"] == null)
				DefaultLecinceType="".Split(new Char[]{','});
			else
				DefaultLecinceType=softInfo.LicenceType.Split(new Char[]{','});				
			foreach(string licenceType in licenceTypes)
			{	
				ListItem lItem=new ListItem(licenceType,licenceType);
				foreach(string defaultLic in DefaultLecinceType)
				{
					if(defaultLic.ToLower()==licenceType.ToLower())
						lItem.Selected=true;
				}
				rblLicenceType.Items.Add(lItem);				
			}			
		}
		/// <summary>
		/// Uses the same pattern as BindLicenceType, with the configured software types and the
		/// record's SoftType.
		/// </summary>
		private void BindSoftwareType()
		{
			rblSoftwareType.Items.Clear();			
			SoftDownConfigDetails softConfigDetails=softConfigDB.GetSoftDownConfig();	
			//软件类型
			string[] softTypes;
			//获取允许的软件类型
			string softTypeStr=softConfigDetails.SoftwareType;
			softTypes=softTypeStr.Split(new Char[]{','});
			//获取默认的(软件原始资料)
			string[] DefaultSoftType;
			if(Request.QueryString["SoftID"]==null)
				DefaultSoftType="".Split(new Char[]{','});
			else
				DefaultSoftType=softInfo.SoftType.Split(new Char[]{','});				
			foreach(string softType in softTypes)
			{	
				ListItem softItem=new ListItem(softType,softType);
				foreach(string defaultType in DefaultSoftType)
				{
					if(defaultType.ToLower()==softType.ToLower())
						softItem.Selected=true;
				}
				rblSoftwareType.Items.Add(softItem);				
			}			
		}
		/// <summary>
		/// Uses the same pattern, with the configured languages and the record's Lang list.
		/// </summary>
		private void BindSoftwareLanguage()
		{
			cbxSoftwareLanguages.Items.Clear();			
			SoftDownConfigDetails softConfigDetails=softConfigDB.GetSoftDownConfig();	
			//软件语种
			string[] softLanguages;
			//获取允许的软件语种
			string softLangStr=softConfigDetails.SoftwareLanguage;
			softLanguages=softLangStr.Split(new Char[]{','});
			//获取默认的(软件原始资料)
			string[] DefaultSoftLang;
			if(Request.QueryString["SoftID"]==null)
				DefaultSoftLang="".Split(new Char[]{','});
			else
				DefaultSoftLang=softInfo.Lang.Split(new Char[]{','});				
			foreach(string softLang in softLanguages)
			{	
				ListItem langItem=new ListItem(softLang,softLang);
				foreach(string defaultLang in DefaultSoftLang)
				{
					if(defaultLang.ToLower()==softLang.ToLower())
						langItem.Selected=true;
				}
				cbxSoftwareLanguages.Items.Add(langItem);				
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		#endregion

		/// <summary>
		/// Reads every field and saves it. SoftID in the query string selects update; otherwise a
		/// new record is inserted. The category name is looked up from the selected ID and stored
		/// with it. The current user's name is recorded as the editor.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			#region 获取数据
			//软件分类
			SoftCategoryDB softCategoryDB=new SoftCategoryDB();
			string SoftwareName=txtSoftwareName.Text.Trim();
			string SoftwareVersion=txtSoftwareVersion.Text.Trim();		
			int CategoryID=int.Parse(ddlSoftCategories.SelectedValue);			
			string CategoryName=softCategoryDB.GetSoftCategoryDetails(CategoryID).CategoryName;
			//软件大小			
			int SoftSize = rbtMB.Checked ? int.Parse(txtSoftSize.Text.Trim()) * 1024 : int.Parse(txtSoftSize.Text.Trim());
			//软件系统
			string System = "";
			foreach(ListItem iItem in cblSystems.Items)
			{
				if(iItem.Selected)
					System=System + iItem.Text + ",";				
			}
			// Drops the trailing comma left by the loop, so checking Win2000 and WinXP stores
			// "Win2000,WinXP". With nothing checked, the stored value is an empty string.
			System= System.Length>0 ? System.Remove(System.Length-1,1):"";
			//等级
			int SoftwareLevel=int.Parse(rblSoftwareLevel.SelectedValue);
			//协议类型
			string LicenceType=rblLicenceType.SelectedValue.Trim();
			//软件类型
			string SoftType=rblSoftwareType.SelectedValue.Trim();
			//软件语种
			string Lang="";
			foreach(ListItem langItem in cbxSoftwareLanguages.Items)
			{
				if(langItem.Selected)
					Lang=Lang + langItem.Text + ",";				
			}
			Lang= Lang.Length>0 ? Lang.Remove(Lang.Length-1,1):"";
			//推荐
			bool IsCommend=cbxCommend.Checked;
			//置顶
			bool IsTop=cbxTop.Checked;
			string SoftFrom=txtAuthorWebsite.Text;
			string AuthorEmail=txtAuthorEmail.Text;
			string RegUrl=txtRegisterUrl.Text;
			string Images=txtImages.Text;
			string Logo=txtLogo.Text;
			string Content=txtSoftwareDesc.Text;
			#endregion
			SoftInfoDB softInfoDB=new SoftInfoDB();
			if(Request.QueryString["SoftID"]!=null)
				softInfoDB.UpdateSoftInfo(int.Parse(Request.QueryString["SoftID"]),SoftwareName,SoftwareVersion,Content,Images,Logo,SoftFrom,LicenceType,Lang,SoftType,SoftSize,System,SoftwareLevel,WebUtils.CurrentUser.Name,IsCommend,IsTop,CategoryID,CategoryName,RegUrl,AuthorEmail);
			else
			{
				// Beyond the form values, the insert passes the current time for each date
				// argument and fixed constants for the counters and flags.
				int SoftID=softInfoDB.AddSoftInfo(SoftwareName,SoftwareVersion,Content,Images,Logo,SoftFrom,LicenceType,Lang,SoftType,SoftSize,System,SoftwareLevel,DateTime.Now,0,
				DateTime.Now,0,DateTime.Now,0,DateTime.Now,0,WebUtils.CurrentUser.Name,true,IsCommend,50,0,IsTop,0,CategoryID,CategoryName,RegUrl,AuthorEmail,1);
				SoftLinkDB softLinkDB=new SoftLinkDB();
				ShoppingCartDB cartDB=new ShoppingCartDB();
				// Once the new SoftID exists, it is passed to UpdateSoftLinks together with the
				// temporary ID from ShoppingCartDB.
				softLinkDB.UpdateSoftLinks(SoftID,cartDB.GetTempID());
				
			}
			#region 返回
			// Both the message and the redirect output are written into the response, so the
			// message is sent along with the redirect markup.
			Response.Write(WebUtils.ShowMsg("操作成功"));
			Response.Write(WebUtils.Redirect("Software.aspx"));
			#endregion 
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Software.aspx");
		}
	}
}
