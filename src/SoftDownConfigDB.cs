/*
 * Reads and writes six site settings kept as attributes in files/localfiles/softdown.config under
 * the application's base directory. Both methods load the file, take the document's second
 * top-level node and require it to be named config, ignoring case. They then walk the children of
 * that node's first child, matching each element's Name attribute against the six keys without
 * regard to case. GetSoftDownConfig copies the matching Value attributes into a
 * SoftDownConfigDetails, and UpdateSoftDownConfig overwrites them and saves the whole document
 * back to the same path.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Xml;
using System.Xml.XPath;

namespace quatetra
{
	public class SoftDownConfigDB
	{
		public SoftDownConfigDetails GetSoftDownConfig()
		{
			SoftDownConfigDetails softDownConfigDetails=new SoftDownConfigDetails();

			string m_strPath = AppDomain.CurrentDomain.BaseDirectory + "files/localfiles/softdown.config";

			XmlDocument m_Document = new XmlDocument();

			m_Document.Load(m_strPath);

			// Index 1 expects exactly one node, such as the XML declaration, ahead of the root
			// element.
			XmlNode xn= m_Document.ChildNodes[1];

			if(xn.Name.ToLower()=="config")
			{
				XmlNode xn1 = xn.ChildNodes[0];//soft
				foreach (XmlNode xn2 in xn1) 
				{
					// Elements with unknown names are skipped, but a child without a Name
					// attribute makes this line throw.
					switch(xn2.Attributes["Name"].Value.ToLower())
					{
						case "sitename":
							softDownConfigDetails.SiteName =xn2.Attributes["Value"].Value;
							break;
						case "licencetype":
							softDownConfigDetails.LicenceType=xn2.Attributes["Value"].Value;
							break;
						case "softwarelanguage":
							softDownConfigDetails.SoftwareLanguage=xn2.Attributes["Value"].Value;
							break;
						case "softwaretype":
							softDownConfigDetails.SoftwareType=xn2.Attributes["Value"].Value;
							break;
						case "system":
							softDownConfigDetails.System=xn2.Attributes["Value"].Value;
							break;
						case "defaultsystem":
							softDownConfigDetails.DefaultSystem=xn2.Attributes["Value"].Value;
							break;
					}
				}
			}

			// Settings missing from the file stay null.
			return softDownConfigDetails;
		}


		public void UpdateSoftDownConfig(string siteName,string licenceType,string softwareLanguage,string softwareType,string system,string defautlSystem)
		{

			string m_strPath = AppDomain.CurrentDomain.BaseDirectory + "files/localfiles/softdown.config";

			XmlDocument m_Document = new XmlDocument();

			m_Document.Load(m_strPath);

			XmlNode xn= m_Document.ChildNodes[1];

			if(xn.Name.ToLower()=="config")
			{
				XmlNode xn1 = xn.ChildNodes[0];//soft
				foreach (XmlNode xn2 in xn1) 
				{
					switch(xn2.Attributes["Name"].Value.ToLower())
					{
						case "sitename":
							xn2.Attributes["Value"].Value=siteName;
							break;
						case "licencetype":
							xn2.Attributes["Value"].Value=licenceType;
							break;
						case "softwarelanguage":
							xn2.Attributes["Value"].Value=softwareLanguage;
							break;
						case "softwaretype":
							xn2.Attributes["Value"].Value=softwareType;
							break;
						case "system":
							xn2.Attributes["Value"].Value=system;
							break;
						case "defaultsystem":
							xn2.Attributes["Value"].Value=defautlSystem;
							break;
					}
				}
			}

			// Saves even when the root check fails, in which case the file is written back
			// unchanged.
			m_Document.Save(m_strPath);
		}
	}
}
