/*
 * Page that loads the system configuration on each load and then runs a page from the configured
 * template folder, writing that page's output into the current response. Trans picks the file from
 * a short keyword, and TransFile takes a file name directly. Both read config.TemplateFolder,
 * which Page_Load fills. They should therefore be called after the Load event, for example from
 * rendering markup; earlier calls see the fresh ConfigDetails from the field initializer.
 */
using System;
using System.Data.SqlClient; 
using System.Web; 

namespace quatetra
{
	/// <summary>
	/// Summary description for TempTrans.
	/// </summary> 
	public class TempTrans : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the configuration that TransFile and Trans build paths from. It is replaced with
		/// stored settings in Page_Load, so until then it is an unfilled ConfigDetails.
		/// </summary>
		public ConfigDetails config = new ConfigDetails();

		#region public page void ================================================================================
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			ConfigDB sc = new ConfigDB();
			// Runs on every request, so template folder changes in the stored configuration take
			// effect on the next page load.
			config = sc.GetSystemConfig();
		}
		
		public void TransFile(string page)
		{
			// The page name is appended as given, extension included. For example, folder "blue"
			// and page "list.aspx" give "Template/blue/list.aspx". Server.Execute runs that page,
			// puts its output into this response, and then returns here.
			Server.Execute("Template/" + config.TemplateFolder +  "/" + page);
		}

		public void Trans(string type)
		{ 
			string TemplateFolder = config.TemplateFolder;
			// The keyword is trimmed and lowercased before matching, so " List " selects "list". A
			// null type throws here.
			switch (type.Trim().ToLower())
			{
				//旧的模板引擎
				case "temp":
					 // Unlike every other case, this runs Default.aspx relative to the current
					 // request path rather than inside the template folder.
					 Server.Execute("Default.aspx");
					 break;
					 
				//新系统首页模板引擎
				case "default":
					Server.Execute("Template/"  + TemplateFolder +  "/Default.aspx");
					break;

				case "index":
					// Same target as "default", so both keywords render the template folder's
					// Default.aspx.
					Server.Execute("Template/"  + TemplateFolder +  "/Default.aspx");
					break;

				case "list":
					Server.Execute("Template/"  + TemplateFolder +  "/list.aspx");
					break;

				case "category":
					Server.Execute("Template/"  + TemplateFolder +  "/category.aspx");
					break;

				case "listother":
					Server.Execute("Template/"  + TemplateFolder +  "/listother.aspx");
					break;

				case "show":
					Server.Execute("Template/"  + TemplateFolder +  "/show.aspx");
					break;

				case "bulletin":
					Server.Execute("Template/"  + TemplateFolder +  "/bulletin.aspx");
					break;

				case "changepw":
					// Case labels are lowercase, but the target file names keep their mixed case.
					Server.Execute("Template/"  + TemplateFolder +  "/ChangePW.aspx");
					break;

				case "guest":
					Server.Execute("Template/"  + TemplateFolder +  "/Guest.aspx");
					break;

				case "helplist":
					Server.Execute("Template/"  + TemplateFolder +  "/HelpList.aspx");
					break;

				case "links":
					Server.Execute("Template/"  + TemplateFolder +  "/Links.aspx");
					break;

				case "membercenter":
					Server.Execute("Template/"  + TemplateFolder +  "/MemberCenter.aspx");
					break;

				case "memberregister":
					Server.Execute("Template/"  + TemplateFolder +  "/MemberRegister.aspx");
					break;

				case "myadvancepayment":
					Server.Execute("Template/"  + TemplateFolder +  "/MyAdvancePayment.aspx");
					break;

				case "myfavorite":
					Server.Execute("Template/"  + TemplateFolder +  "/MyFavorite.aspx");
					break;

				case "myinfo":
					Server.Execute("Template/"  + TemplateFolder +  "/MyInfo.aspx");
					break;

				case "myorders":
					Server.Execute("Template/"  + TemplateFolder +  "/MyOrders.aspx");
					break;

				case "news":
					Server.Execute("Template/"  + TemplateFolder +  "/News.aspx");
					break;

				case "newsdetail":
					Server.Execute("Template/"  + TemplateFolder +  "/NewsDetail.aspx");
					break;

				case "newslist":
					Server.Execute("Template/"  + TemplateFolder +  "/NewsList.aspx");
					break;

				case "login":
					Server.Execute("Template/"  + TemplateFolder +  "/Login.aspx");
					break;

				case "search":
					Server.Execute("Template/"  + TemplateFolder +  "/Search.aspx");
					break;

				case "linkadd":
					Server.Execute("Template/"  + TemplateFolder +  "/LinkAdd.aspx");
					break;

				case "orderfeedback":
					Server.Execute("Template/"  + TemplateFolder +  "/OrderFeedback.aspx");
					break;
				
				case "memberlostpass":
					Server.Execute("Template/"  + TemplateFolder +  "/MemberLostpass.aspx");
					break;

				case "commendproducts":	//推荐商品列表
					Server.Execute("Template/"  + TemplateFolder +  "/CommendProducts.aspx");
					break;
			
				case "newproducts":
					Server.Execute("Template/"  + TemplateFolder +  "/NewProducts.aspx");
					break;

				case "specialproducts":
					Server.Execute("Template/"  + TemplateFolder +  "/SpecialProducts.aspx");
					break;

				case "hotproducts":
					Server.Execute("Template/"  + TemplateFolder +  "/HotProducts.aspx");
					break;

//Module Templates
//loginfrom
				case "modulesloginform":
					// Keywords with the "modules" prefix map to files in the template's Modules
					// subfolder. For example, "ModulesCatNav" becomes
					// "Template/<folder>/Modules/CatNav.aspx".
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/LoginForm.aspx");
					break;

//newproduct
				case "modulesnewproduct":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/NewProduct.aspx");
					break;

//bulletin
				case "modulesbulletin":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/Bulletin.aspx");
					break;
				
//catnav
				case "modulescatnav":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/CatNav.aspx");
					break;

//commendproduct
				case "modulescommendproduct":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/CommendProduct.aspx");
					break;

//header
				case "modulesheader":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/Header.aspx");
					break; 

//helper
				case "moduleshelper"	:
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/Helper.aspx");
					break; 

//hotproduct
				case "moduleshotproduct":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/HotProduct.aspx");
					break; 

//leftnav
				case "modulesleftnav":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/LeftNav.aspx");
					break; 

//link
				case "moduleslink":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/Link.aspx");
					break; 

//membermenu
				case "modulesmembermenu":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/MemberMenu.aspx");
					break; 

//navbar
				case "modulesnavbar":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/NavBar.aspx");
					break; 

//newslist
				case "modulesnewslist":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/NewsList.aspx");
					break; 

//poll
				case "modulespoll":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/Poll.aspx");
					break; 

//smallcart
				case "modulessmallcart":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/SmallCart.aspx");
					break; 

//leftnav with topcat
				case "modulesleftnavtop2level":
					Server.Execute("Template/"  + TemplateFolder +  "/Modules/LeftNavTop2Level.aspx");
					break; 

				default:
					// An unmatched keyword is used as the file name with its original casing and
					// spacing, not the trimmed lowercase form. The caller must therefore include
					// the extension: "about.aspx" runs "Template/<folder>/about.aspx".
					Server.Execute("Template/"  + TemplateFolder +  "/"+type);
					break;
			}
		}
		#endregion public void
		
		#region Web Form Designer generated code =============================================================
		/// <summary>
		/// OnInit
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so Page_Load is attached to Load before base.OnInit
			// raises Init.
			base.OnInit(e);
		} 
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			Load += new System.EventHandler(Page_Load);
		}
		#endregion
	} 
}
