namespace quatetra
{
	/// <summary>
	/// SoftCategoryDetails 的摘要说明。
	/// </summary>
	public class SoftCategoryDetails
	{
		/// <summary>
		/// 软件类别ID
		/// </summary>
		public int CategoryID;
		/// <summary>
		/// 类别名称
		/// </summary>
		public string CategoryName;
		/// <summary>
		/// 父类ID
		/// </summary>
		public int ParentID;
		/// <summary>
		/// 父类路径
		/// </summary>
		public string ParentPath;
		/// <summary>
		/// 子类IDS
		/// </summary>
		public string ChildIDs;
		/// <summary>
		/// 分类深度
		/// </summary>
		public int Depth;
		/// <summary>
		/// 根ID
		/// </summary>
		public int RootID;
		/// <summary>
		/// 排序
		/// </summary>
		public int Sort;
		/// <summary>
		/// 子类数
		/// </summary>
		public int Child;
		/// <summary>
		/// 自述
		/// </summary>
		public string Readme;
		/// <summary>
		/// A plain field with no checks; a new instance starts with IsActive false until it is set.
		/// </summary>
		public bool IsActive;
		/// <summary>
		/// Starts at 0, and nothing in this class keeps it in step with any real count.
		/// </summary>
		public int SoftwareNum;
	}
}
