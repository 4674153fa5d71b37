/*
 * Binds a product list to a DataList chosen by name at call time, so one host can drive several
 * lists in this control's markup. Page_Load does nothing, so config is never loaded here and keeps
 * its default values. GetCurrency gives templates the default currency sign.
 */
namespace quatetra.Modules
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		CustomProducts 的摘要说明。
	/// </summary>
	public class CustomProducts : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList dlCustomProductts;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		/// <summary>
		/// 绑定自定义商品列表
		/// </summary>
		/// <param name="catID">类别号</param>
		/// <param name="topNum">显示数</param>
		/// <param name="controlName">控件名称</param>
		/// <param name="sort">根据哪个排序</param>
		public void BindCustomProductList(int catID,int topNum,string controlName,string sort)
		{
			// If controlName matches no control here, FindControl returns null and the next line
			// throws.
			DataList control=(DataList)this.FindControl(controlName);
			ProductDB pd=new ProductDB();
			// catID, sort and topNum are passed straight to GetTopList; the reader is closed after
			// DataBind, and then the list is made visible.
			System.Data.OleDb.OleDbDataReader dr=pd.GetTopList(catID,sort,topNum);
			control.DataSource=dr;
			control.DataBind();
			dr.Close();
			control.Visible=true;
		}

		public ConfigDetails config=new ConfigDetails();

		public string GetCurrency()
		{
			CurrencyDB cd=new CurrencyDB();
			return cd.GetDefaultCurrencySign();
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
