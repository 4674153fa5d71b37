using System.Data.OleDb;
namespace quatetra{
	/// <summary>
	/// Plain holder with no logic, so every field keeps its type default until assigned: null
	/// strings, 0 numbers, false flags.
	/// </summary>
	public class ConfigDetails
	{
		public int ConfigID;
		public string SiteName;
		public string SiteUrl;
		public string CompanyName;
		public string Linkman;
		public string Phone;
		public string Mobile;
		public string Email;
		public string Postalcode;
		public string Address;
		public string SiteLogo;
		public string SiteTitle;
		public string MetaDescription;
		public string MetaKeywords;
		public string Copyright;
		public string SmtpServer;
		public string SmtpAccount;
		public string SmtpPassword;
		public string SmtpMailbox;
		/// <summary>
		/// Held as a string, so no numeric check happens on this field here.
		/// </summary>
		public string SmtpPort;
		public bool SmtpValidate;
		public string SmtpCode;
		public string DateFormat;
		public int MarkUnit;
		public bool ShopStop;
		public string ShopStopWords;
		public bool UseCache;
		public int CacheTime;
		public bool LinkAllowApply;
		public int LinkLogoWidth;
		public int LinkLogoHeight;
		public string UploadType;
		public int MaxFileSize;
		public int ProductPageSize;
		public int BulletinSizeInIndex;
		public int NewProductSizeInIndex;
		public int HotProductSizeInIndex;
		public int CommendProductSizeInIndex;
		public int DiscountProductSizeInIndex;
		public string Language;
		public string TemplateFolder;
		public string StatsToolName;
		public string StatsCode;
		public string StatsLoginUrl;
		public string DefaultHeadAD;
		public int StorageAlert;
		public bool AliPayOpen;
		public string AliPayButtonImage;
		public string Settings;
		public string Path;
		public ConfigDetails(){
		}
	}

	/// <summary>
	/// A subset of ConfigDetails with the same field names and types, leaving out the SMTP, shop,
	/// upload, stats and payment settings.
	/// </summary>
	public class WebsiteConfigDetails
	{
		public string SiteName;
		public string SiteUrl;
		public string CompanyName;
		public string Linkman;
		public string Phone;
		public string Mobile;
		public string Email;
		public string Postalcode;
		public string Address;
		public string SiteLogo;
		public string SiteTitle;
		public string Copyright;
		public bool UseCache;
		public int CacheTime;
		public string Language;
		public string TemplateFolder;
		public string DefaultHeadAD;
		public WebsiteConfigDetails(){
		}
	}
}
