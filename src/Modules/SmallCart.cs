using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace quatetra.Modules
{
	/// <summary>
	///		Summary description for SmallCart.
	/// </summary>
	public class SmallCart : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetTitlePic(string picMember, string title)
		{
			string picStr;			
			if(picMember.Trim()!="")
			{
				picStr="<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				picStr="<span class=tt>"+title+"</span>";
			}
			return picStr;
		}

		public string GetFrameCss(string cssMember, string defaultCss)
		{
			return (cssMember.Trim()==""?defaultCss:cssMember);
		}

		public string GetTotalQuantity()
		{
			ShoppingCartDB shoppingCart = new ShoppingCartDB();
			// Each call creates its own ShoppingCartDB and looks up the cart id again.
			string cartId = shoppingCart.GetShoppingCartId();
			return shoppingCart.GetTotalQuantity(cartId).ToString();
		}

		public string GetTotal()
		{
			ShoppingCartDB shoppingCart = new ShoppingCartDB();
			string cartId = shoppingCart.GetShoppingCartId();
			// f2 always gives two decimals, so 12.5 becomes "12.50". The decimal separator follows
			// the current culture.
			return string.Format("{0:f2}",shoppingCart.GetTotalPrice(cartId));
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
