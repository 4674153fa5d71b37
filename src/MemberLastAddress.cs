using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// MemberDB最近发货地址 的摘要说明
	/// </summary>
	public class MemberLastAddress
	{
		/// <summary>
		/// Buyer and receiver fields are kept separate, so delivery details can differ from the
		/// buyer's own.
		/// </summary>
		public string BuyerName;
		public string BuyerPhone; //电话
		public string BuyerEmail;
		public string BuyerAddress;//顾客收货地址
		public string BuyerPostalcode;//顾客收货地邮编
		public string ReceiverName;
		public string ReceiverPhone; //电话
		public string ReceiverEmail;
		public string ReceiverAddress;//顾客收货地址
		public string ReceiverPostalcode;//顾客收货地邮编
	}
}
