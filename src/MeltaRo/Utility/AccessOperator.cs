namespace MeltaRo.Utility
{
	/// <summary>
	/// AccessOperator 的摘要说明。
	/// </summary>




	public class AccessOperator
	{
		/// <summary>
		/// The class has no members or state beyond this empty constructor.
		/// </summary>
		public AccessOperator()
		{
		}
	}
}
