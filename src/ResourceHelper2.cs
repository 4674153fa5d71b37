/*
 * Loads a per-culture Resources.xml from the Languages folder under the configured shop folder and
 * looks up strings in it by name. The culture comes from the session's cultureName and defaults to
 * zh-cn; a missing culture file falls back to the zh-cn file. PrepareResource must run before
 * GetString, which reads the cached document for the current culture.
 */
namespace quatetra
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	
	using System.Web.SessionState;
	using System.Xml;
	using System.Configuration;


	public class ResourceHelper2
	{		
		private Hashtable _ResourceXmlDocs = null;
		private readonly string ROOT_PATH="Languages/";		
		/// <summary>
		/// The session is captured when the instance is created, so it has to be built during a
		/// request that has session state.
		/// </summary>
		private HttpSessionState session =HttpContext.Current.Session;

		public ResourceHelper2(System.Web.UI.Page page)
		{			
		}		

		protected System.Globalization.CultureInfo CurrentCulture
		{
			get
			{				
				if(session["cultureName"]!=null)
					return System.Globalization.CultureInfo.CreateSpecificCulture(session["cultureName"].ToString());				
				else
					return System.Globalization.CultureInfo.CreateSpecificCulture("zh-cn");
			}
		}

		public void PrepareResource()
		{
			if(_ResourceXmlDocs==null)            
				_ResourceXmlDocs = new Hashtable();           

			string resctPath = System.AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["ShopFolder"] + ROOT_PATH + CurrentCulture.Name + "/Resources.xml";
			if (!System.IO.File.Exists(resctPath))
				resctPath = System.AppDomain.CurrentDomain.BaseDirectory + ConfigurationSettings.AppSettings["ShopFolder"] + ROOT_PATH + "zh-cn" + "/Resources.xml";

			System.Xml.XmlDocument xmlDoc=new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the file are not fetched.
			xmlDoc.XmlResolver=null;
			xmlDoc.Load(resctPath);
			// Hashtable.Add throws if this culture is already cached, so the method is called once
			// per culture on an instance; the fallback zh-cn document is still stored under the
			// current culture's name.
			_ResourceXmlDocs.Add(CurrentCulture.Name,xmlDoc);
		}

		public string GetString(string name)
		{
			System.Globalization.CultureInfo ci=System.Globalization.CultureInfo.CurrentCulture;
			string strText="";

			XmlDocument doc = _ResourceXmlDocs[CurrentCulture.Name] as XmlDocument;
			// ChildNodes[1] is taken as the root element, on the assumption that an XML
			// declaration comes first; each non-comment child needs a name attribute, which is
			// compared case-insensitively.
			XmlNode resourceXMLNode = doc.ChildNodes[1];

			foreach (XmlNode node in resourceXMLNode.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Comment) continue;
				if (node.Attributes["name"].Value.ToLower()==name.ToLower())
				{
					string iText=node.InnerText;
					iText=System.Text.RegularExpressions.Regex.Replace(iText,@"[\r\n]+"," ",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					iText=System.Text.RegularExpressions.Regex.Replace(iText,@"[\t]+"," ",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					strText=iText;
					break;
				}				
			}

			// When nothing matches, or the match has empty text, the root element's name is
			// returned instead.
			if(strText=="")
				strText=doc.ChildNodes[1].Name;

			return strText;
		}

	}
}
