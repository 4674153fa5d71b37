/*
 * Declares a class whose only member is an empty constructor.
 */
using System.Web;
using System.Data.OleDb;

namespace quatetra
{
	/// <summary>
	/// 针对Access数据库设计
	/// </summary>
	public class AccessOperator
	{
		public AccessOperator()
		{}
	}
}
