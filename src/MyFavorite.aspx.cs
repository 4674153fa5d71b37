/*
 * Shows the signed-in member's saved favorites in a DataGrid with a per-row delete command and an
 * add-to-cart command. Page_Load applies the same login and anonymous checks as the other member
 * pages and loads config on every request, which the cart command relies on. The grid is bound
 * only on the first request.
 */
namespace quatetra
{
	using System;
	using System.Configuration;

	public class MyFavorite : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dgList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(WebUtils.CurrentUser==null)
				Response.Redirect("Login.aspx?ReturnUrl=/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyFavorite.aspx");
			else
			{
				ConfigDB configDB=new ConfigDB();
				config=configDB.GetSystemConfig();

				if(WebUtils.CurrentUser!=null)
				{
					user=WebUtils.CurrentUser;
					if(WebUtils.CurrentUser.Name=="anonymous")
					{
						Response.Write(GetResourceString("MsgPleaseSignInFirst"));
						Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"Default.aspx"));
						Response.End();
					}
				}

				if(!IsPostBack) Bind();
			}
		}

		private void Bind()
		{
			FavoriteDB favoriteDB=new FavoriteDB();
			// Rows come from FavoriteDB for the current member's ID, and row hover colours are
			// added after binding.
			dgList.DataSource=favoriteDB.GetFavoritesTable(WebUtils.CurrentUser.MemberID);
			dgList.DataBind();
			
			for(int i=0;i<dgList.Items.Count;i++)
			{
				dgList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#ffffff'");
			}
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}

		public string GetFrameCss(string cssMember,string defaultCss)
		{
			if (cssMember.Trim()=="")
				return defaultCss;
			else
				return cssMember;
		}

		public ConfigDetails config=new ConfigDetails();
		public MemberDetails user=new MemberDetails();

		public string GetTitlePic(string picMember,string title)
		{
			if(picMember.Trim()!="")
			{
				return "<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				return "<span class=tt>"+title+"</span>";
			}
		}

		public string GetItemPic(string picMember,string title)
		{
			if(picMember.Trim()!="")
			{
				return "<img src="+picMember+" border=0 alt="+title+">";
			}
			else
			{
				return "<img src=images/items.gif border=0>";
			}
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
			this.dgList.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_UpdateCommand);
			this.dgList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgList_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dgList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			FavoriteDB favoriteDB=new FavoriteDB();
			// DataKeys[ItemIndex] gives the favorite's ID for the clicked row. The redirect
			// reloads the page as a fresh request, so Bind shows the list without that row.
			favoriteDB.DeleteFavorite(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));

			Response.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyFavorite.aspx");
		}

		private void dgList_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Page_Load has already filled config by the time this postback event runs. When
			// ShopStop is true, the favorite's product opens in a ShoppingCart.aspx popup;
			// otherwise ShopStopWords is shown in an alert. Both paths redirect back here.
			if(config.ShopStop)
			{
				FavoriteDB favoriteDB=new FavoriteDB();
				FavoriteDetails favoriteDetails=favoriteDB.GetFavoriteDetails(int.Parse(dgList.DataKeys[e.Item.ItemIndex].ToString()));

				// The popup URL goes two levels up from the current page and passes the product ID
				// as pid.
				Response.Write("<script language=javascript>window.open('../../ShoppingCart.aspx?pid="+favoriteDetails.ProductID.ToString()+"','shopcat','width=700,height=650,scrollbars=yes');</script>");
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyFavorite.aspx"));
			}
			else
			{
				Response.Write("<script language=javascript>alert('"+config.ShopStopWords+"');</script>");
				Response.Write(WebUtils.Redirect("/"+ConfigurationSettings.AppSettings["ShopFolder"]+"MyFavorite.aspx"));
			}
		}
	}
}
