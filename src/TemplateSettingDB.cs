/*
 * Finds the active site template and describes it as a TemplateSettings object.
 * GetCurrentTemplateFolder reads the folder name from row 1 of Config. The parameterless
 * GetTemplateSettings then returns a cached object per folder from the ASP.NET cache, building one
 * with the folder overload on a miss. The cached entry depends on that folder's settings.xml, so
 * editing the file evicts it and the next call rebuilds it. TransFile, CssItem and PicItem are
 * plain string holders referenced from TemplateSettings, and none of their fields is set in this
 * file.
 */
using System;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// Holds one string per page or page module. Objects built by GetTemplateSettings(string) leave
	/// TransferFiles null.
	/// </summary>
	public class TransFile
	{
		public string Default;
		public string Index;
		public string List;
		public string Show;
		public string Bulletin;
		public string ChangePW;
		public string Guest;
		public string HelpList;
		public string Links;
		public string MemberCenter;
		public string MemberRegister;
		public string MyAdvancePayment;
		public string MyFavorite;
		public string MyInfo;
		public string MyOrders;
		public string News;
		public string NewsDetail;
		public string NewsList;
		public string Login;
		public string Search;
		public string LinkAdd;
		public string OrderFeedback;
		public string MemberLostpass;
		public string ModulesLoginForm;
		public string ModulesNewProduct;
		public string ModulesBulletin;
		public string ModulesCatNav;
		public string ModulesCommendProduct;
		public string ModulesHeader;
		public string ModulesHelper;
		public string ModulesHotProduct;
		public string ModulesLeftNav;
		public string ModulesLink;
		public string ModulesMemberMenu;
		public string ModulesNavBar;
		public string ModulesNewsList;
		public string ModulesPoll;
		public string ModulesSmallCart;
	}

	/// <summary>
	/// Holds one string per style item. CssItems stays null in objects built by
	/// GetTemplateSettings(string).
	/// </summary>
	public class CssItem
	{
		public string CssMember;
		public string CssSiteInfo;
		public string CssLeftNav;
		public string CssPCommend;
		public string CssPHot;
		public string CssPNew;
		public string CssCatNav;
		public string CssSubCatList;
		public string CssProduct;
		public string CssContent;
		public string CssLeftCart;
		public string CssLeftNews;
		public string CssLeftPoll;
		public string CssPoll;
		public string CssLeftLink;
		public string CssBulletin;
		public string CssChangePW;
		public string CssGuest;
		public string CssLeftHelp;
		public string CssHelp;
		public string CssLinkAdd;
		public string CssLink;
		public string CssProductList;
		public string CssLogin;
		public string CssLeftMemberCenter;
		public string CssMemberCenter;
		public string CssMemberOrder;
		public string CssMemberBalance;
		public string CssMemberFavorite;
		public string CssMemberInfo;
		public string CssMemberChangePassword;
		public string CssMemberLogout;
		public string CssMemberFeedback;
		public string CssLeftMemberFeedback;
		public string CssGetPassword;
		public string CssNews;
		public string CssLeftNewList;
		public string CssNewList;
		public string CssNewDetails;
		public string CssProductSearch;
		public string CssRegister;
	}

	/// <summary>
	/// Holds one string per image item. PicItems is likewise left null by
	/// GetTemplateSettings(string).
	/// </summary>
	public class PicItem
	{
		public string PicNavSeparator;
		public string PicMember;
		public string PicSiteInfo;
		public string PicLeftNav;
		public string PicPCommend;
		public string PicPHot;
		public string PicPNew;
		public string PicCatNav;
		public string PicCatOpen;
		public string PicCatClose;
		public string PicSubCatList;
		public string PicProduct;
		public string PicHelpOpen;
		public string PicHelpClose;
		public string PicCartClear;
		public string PicCartChange;
		public string PicCartContinue;
		public string PicCartNext;
		public string PicContent;
		public string PicLeftCart;
		
		public string PicLeftNews;
		public string PicLeftPoll;
		public string PicPoll;
		
		public string PicLeftLink;
		public string PicBulletin;
		
		public string PicChangePW;
		public string PicGuest;
		public string PicLeftHelp;
		public string PicHelp;
		public string PicLinkAdd;
		public string PicLink;
		
		public string PicProductList;
		
		public string PicLogin;
		
		public string PicLeftMemberCenter;
		public string PicMemberCenter;
		public string PicMemberOrder;
		public string PicMemberBalance;
		public string PicMemberFavorite;
		public string PicMemberInfo;
		public string PicMemberChangePassword;
		public string PicMemberLogout;
		public string PicMemberFeedback;
		public string PicLeftMemberFeedback;
		public string PicGetPassword;
		public string PicNews;
		public string PicLeftNewList;
		public string PicNewList;
		public string PicNewDetails;
		

		public string PicProductSearch;

		public string PicRegister;
	}

	/// <summary>
	/// Describes one template. GetTemplateSettings(string) sets Folder, Name, Image, Description
	/// and StyleFilePath and nothing else.
	/// </summary>
	public class TemplateSettings
	{
		public string Folder;
		public string Name;
		public string Image;
		public string Description;
		public TransFile TransferFiles;
		public string StyleFilePath;
		public CssItem CssItems;
		public PicItem PicItems;
	}

	/// <summary>
    /// 模板文件操作类
	/// </summary>
	public class TemplateSettingDB
	{
		/// <summary>
		/// 获取当前客户端正在使用的模板文件夹
		/// </summary>
		/// <returns>模板文件夹名称</returns>
		public string GetCurrentTemplateFolder()
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand = new OleDbCommand("SELECT TemplateFolder FROM Config WHERE	ConfigID = 1",myConnection);
			myConnection.Open();
			// A NULL TemplateFolder comes back as an empty string through ToString, and the cache
			// key is then just "TemplateSettings".
			string myOptions = myCommand.ExecuteScalar().ToString();
			myConnection.Close();
			return myOptions;
		}
        
		/// <summary>
		/// 读取当前模板目录的设置到TemplateSettings对象中
		/// </summary>
		/// <returns>返回TemplateSettings对象</returns>
		public TemplateSettings GetTemplateSettings()
		{
			// Must run inside an ASP.NET request, because HttpContext.Current provides the cache.
			// The object created here is replaced in both branches.
			TemplateSettings models =  new TemplateSettings();
			// The folder is read from the database on every call, cached or not, because it forms
			// the cache key. Switching the configured folder therefore uses a different key at
			// once.
			string templateFolder = GetCurrentTemplateFolder();
			//判断是否存在模板缓存..存在则直接使用 否则重新建立
			if(System.Web.HttpContext.Current.Cache["TemplateSettings" + templateFolder] != null)
			{
                // A hit returns the shared cached instance itself, so any change a caller makes to
                // it is seen by later callers.
                models = (TemplateSettings)System.Web.HttpContext.Current.Cache["TemplateSettings" + templateFolder];
			}
			else
			{
				// On a miss the object is built from the folder name alone. settings.xml is not
				// read here; it only serves as the dependency below.
				models = GetTemplateSettings(templateFolder);
				//创建文件依赖关系 当依赖文件发生变化时 该项缓存自动刷新
                string strFilePath = System.AppDomain.CurrentDomain.BaseDirectory + @System.Configuration.ConfigurationSettings.AppSettings["VirtualDir"] + @"Template/" + templateFolder + "/settings.xml";
                // The path joins the application base directory, the VirtualDir app setting and
                // Template/<folder>/settings.xml, with every slash turned into a backslash. The
                // entry is added with a 30-minute sliding expiration, no absolute expiry and High
                // priority. Cache.Add keeps any entry another request stored first under the same
                // key.
                System.Web.Caching.CacheDependency fileDependency = new System.Web.Caching.CacheDependency(strFilePath.Replace(@"/", @"\"));
				//添加缓存
                System.Web.HttpContext.Current.Cache.Add("TemplateSettings" + templateFolder, models, fileDependency, DateTime.MaxValue, new TimeSpan(0, 30, 0), System.Web.Caching.CacheItemPriority.High, null);
			}

			return models;
		}

		/// <summary>
		/// 读取某指定模板目录的设置文件到TemplateSettings对象中
		/// </summary>
		/// <param name="templateFolder">模板目录名称</param>
		/// <returns>返回TemplateSettings对象</returns>
		public TemplateSettings GetTemplateSettings(string templateFolder)
		{
			TemplateSettings models =  new TemplateSettings();
			// Name and Description simply repeat the folder name, and Image is a fixed file name.
			models.Name = templateFolder;
			models.Folder = templateFolder;
			models.Image = "template.jpg";
			models.Description = templateFolder;
			// The style sheet path is relative, so folder "blue" gives "Template/blue/style.css".
			models.StyleFilePath = "Template/" + templateFolder + "/style.css";
			return models;
		}
	}
}
