// Stand-in for FreeTextBoxControls.FreeTextBox (FreeTextBox.dll, a rich-text editor that is not served here):
// renders its Text in a plain textarea and takes the posted value back. Only the members the code calls.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	public class FreeTextBox : WebControl, IPostBackDataHandler
	{
		public string Text
		{
			get { object o = ViewState["Text"]; return o == null ? "" : (string)o; }
			set { ViewState["Text"] = value; }
		}

		public string ImageGalleryPath
		{
			get { return (string)ViewState["ImageGalleryPath"]; }
			set { ViewState["ImageGalleryPath"] = value; }
		}

		public string ToolbarLayout
		{
			get { return (string)ViewState["ToolbarLayout"]; }
			set { ViewState["ToolbarLayout"] = value; }
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null) Page.RegisterRequiresPostBack(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<textarea id=\"" + ClientID + "\" name=\"" + UniqueID + "\" rows=\"12\" cols=\"80\">"
				+ HttpUtility.HtmlEncode(Text) + "</textarea>");
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Text) return false;
			Text = posted;
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
		}
	}
}
