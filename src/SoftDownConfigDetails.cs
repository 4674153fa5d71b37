/*
 * Holds the six site settings that SoftDownConfigDB reads from softdown.config.
 */
namespace quatetra
{
	public class SoftDownConfigDetails
	{
		public string SiteName;
		public string LicenceType;
		public string SoftwareLanguage;
		public string SoftwareType;
		public string System;
		public string DefaultSystem;
	}
}
