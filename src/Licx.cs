/*
 * Declares a plain holder for license fields: domain, expiry text, user, product count, licensed
 * flag.
 */
using System.Data.OleDb;
namespace quatetra{
	public class LicxDetails
	{
		public string Domain;
		public string ExpireDate;
		public string UserName;
		public int ProductNum;
		public bool Licensed;
		public LicxDetails(){
		}
	}
}
