/*
 * Shows and clears entries of the ASP.NET application Cache for admins with the Cache permission.
 * BindGrid enumerates the cache, filters keys through IncludeInList, and wraps each entry in a
 * CachedItem holding its key, type name and element count, then binds these to the grid. A single
 * row is removed through the grid's item command. RemoveAllCaches removes every included key,
 * writes the current time to allpages.txt under the CachePath setting, and rebinds. Each of the
 * five update buttons runs RemoveAllCaches and then prints a message naming one page.
 */
namespace quatetra.Admin
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		CacheViewer 的摘要说明。
	/// </summary>
	public class CacheViewer : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal litCount;
		protected System.Web.UI.WebControls.LinkButton lbRemoveAll;
		protected System.Web.UI.WebControls.DataGrid dgCachedItems;
		protected System.Web.UI.WebControls.LinkButton lbtUpdate;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateList;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateNews;
		protected System.Web.UI.WebControls.LinkButton lbtUpdatePrice;
		protected System.Web.UI.WebControls.LinkButton lbtUpdateSearch;
		protected System.Web.UI.WebControls.HyperLink hlRefresh;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB ad = new AdminDB();
			if(ad.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Cache") < 0){
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			if (!this.IsPostBack)
			{
				// The refresh link points back at this exact URL, including its query string.
				hlRefresh.NavigateUrl = Request.RawUrl;
				BindGrid();
			}
		}

		private void BindGrid()
		{
			ArrayList items = new ArrayList();

			IDictionaryEnumerator cacheEnumerator = Cache.GetEnumerator();

			while(cacheEnumerator.MoveNext())
			{
				// An exception for one entry is swallowed, so the listing continues with the next
				// entry.
				try
				{
					if (IncludeInList(cacheEnumerator.Key.ToString()))
					{
                        // Values implementing IList report their Count, while others use the
                        // two-argument constructor and show 0. The "Licenses" key is never listed,
                        // although RemoveAllCaches does not skip it.
                        IList list = (cacheEnumerator.Value as IList);

                        if (cacheEnumerator.Key.ToString() != "Licenses")
                            if (list != null)
                                items.Add( new CachedItem(cacheEnumerator.Key.ToString(), cacheEnumerator.Value.GetType().ToString(), list.Count));
                            else
                                items.Add(new CachedItem(cacheEnumerator.Key.ToString(), cacheEnumerator.Value.GetType().ToString()));
					}
				}
				catch {}
			}

			litCount.Text = items.Count.ToString();
			dgCachedItems.DataSource = items;
			dgCachedItems.DataBind();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbRemoveAll.Click += new System.EventHandler(this.lbRemoveAll_Click);
			this.dgCachedItems.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgCachedItems_ItemCreated);
			this.dgCachedItems.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgCachedItems_ItemCommand);
			this.lbtUpdate.Click += new System.EventHandler(this.lbtUpdate_Click);
			this.lbtUpdateList.Click += new System.EventHandler(this.lbtUpdateList_Click);
			this.lbtUpdateNews.Click += new System.EventHandler(this.lbtUpdateNews_Click);
			this.lbtUpdatePrice.Click += new System.EventHandler(this.lbtUpdatePrice_Click);
			this.lbtUpdateSearch.Click += new System.EventHandler(this.lbtUpdateSearch_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dgCachedItems_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The key is read from the row's CacheItemName literal. If the row has none, nothing
			// is removed, but the grid is still rebound.
			Literal name = (Literal) e.Item.FindControl("CacheItemName");

			if (name != null)
				Cache.Remove(name.Text);

			BindGrid();
		}

		private void dgCachedItems_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Only data rows get a number. ItemIndex is zero-based, so the first row shows 1.
			if (e.Item.ItemType ==  ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)
				((Literal) e.Item.FindControl("Counter")).Text = (e.Item.ItemIndex + 1).ToString();
		}

		private bool IncludeInList(string text)
		{
			bool result = true;

			// These are case-insensitive prefix tests. "system.web.x" matches "System" on its
			// first 6 characters and is excluded, while a key shorter than the prefix, such as
			// "Sys", does not match and stays.
			if (String.Compare(text, 0, "ISAPIWo", 0, 7, true) == 0)
				result = false;

			if (String.Compare(text, 0, "System", 0, 6, true) == 0)
				result = false;

			return result;
		}

		public class CachedItem
		{
			private string _cacheKey;
			private string _cacheType;
			private string _count;

			public CachedItem(){}

			public CachedItem(string key, string type, int count)
			{
				CacheKey = key;
				CacheType = type;
				// Count is stored as text and has no setter, so it is fixed at construction.
				_count = count.ToString();
			}

			public CachedItem(string key, string type) : this(key, type, 0){}

			public string CacheKey
			{
				get{ return _cacheKey; }
				set{ _cacheKey = value; }
			}

			public string CacheType
			{
				get{ return _cacheType; }
				set{ _cacheType = value; }
			}

			public string Count
			{
				get{ return _count; }
			}
		}

		public void lbRemoveAll_Click(object sender, System.EventArgs e)
		{
			RemoveAllCaches();
		}

		private void RemoveAllCaches()
		{
			IDictionaryEnumerator cacheEnumerator = Cache.GetEnumerator();

			while (cacheEnumerator.MoveNext())
			{
				try
				{
					if (IncludeInList(cacheEnumerator.Key.ToString()))
						Cache.Remove(cacheEnumerator.Key.ToString());
				}
				catch {}
			}

			try
			{
				// The path is the application base directory, then the CachePath setting, then
				// "allpages.txt". For example, "C:\site\" with "cache\" gives
				// "C:\site\cache\allpages.txt".
				string allpagesfile = AppDomain.CurrentDomain.BaseDirectory + System.Configuration.ConfigurationSettings.AppSettings["CachePath"] + "allpages.txt";
			
				//写入更新时间
				FileStream fresh = new FileStream(allpagesfile, FileMode.OpenOrCreate, FileAccess.Write);
				BinaryWriter w = new BinaryWriter(fresh);
				// BinaryWriter writes the time text with a length prefix. Any failure to open or
				// write the file is ignored, and the grid is still rebound.
				w.Write( DateTime.Now.ToString() );
				w.Close();
				fresh.Close();
			}
			catch
			{}

			BindGrid();
		}

		private void lbtUpdate_Click(object sender, System.EventArgs e)
		{
			ConfigDB cd = new ConfigDB();
			// All five update handlers do the same full cache clear; only the page name in the
			// printed message differs.
			this.RemoveAllCaches();
			this.Response.Write("<div align=center>成功更新Default.aspx</div>");
		}

		private void lbtUpdateList_Click(object sender, System.EventArgs e)
		{
			ConfigDB cd = new ConfigDB();
			this.RemoveAllCaches();
			this.Response.Write("<div align=center>成功更新List.aspx</div>");
		}

		private void lbtUpdateNews_Click(object sender, System.EventArgs e)
		{
			ConfigDB cd = new ConfigDB();
			this.RemoveAllCaches();
			this.Response.Write("<div align=center>成功更新NewsIndex.aspx</div>");
		}

		private void lbtUpdatePrice_Click(object sender, System.EventArgs e)
		{
			ConfigDB cd = new ConfigDB();
			this.RemoveAllCaches();
			this.Response.Write("<div align=center>成功更新Price.aspx</div>");
		}

		private void lbtUpdateSearch_Click(object sender, System.EventArgs e)
		{
			ConfigDB cd = new ConfigDB();
			this.RemoveAllCaches();
			this.Response.Write("<div align=center>成功更新Search.aspx</div>");
		}
	}
}
