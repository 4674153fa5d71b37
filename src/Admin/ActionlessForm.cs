namespace ActionlessForm
{
	using System.Web.UI;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 建立一个无Action的Form
	/// </summary>
	public class Form : System.Web.UI.HtmlControls.HtmlForm	// 一定要从 HtmlForm 入手对 ASPNET 的 FORM 进行修改。
	{
		/// <summary>
		/// Writes name and method first, then the remaining attributes, then id last; each written
		/// key is removed so it isn't rendered twice.
		/// </summary>
		protected override void RenderAttributes(HtmlTextWriter writer)
		{
			writer.WriteAttribute("name", this.Name); //NAME在ID前
			Attributes.Remove("name");
			writer.WriteAttribute("method", Method); //method 在 action 前
			Attributes.Remove("method");
			// With no action attribute the browser posts the form back to the page's own URL.
			Attributes.Remove("action");		//删除action

		
			Attributes.Render(writer);
			if (ID != null)
				writer.WriteAttribute("id", this.ClientID ); //NAME在ID前
		}
	}
}
