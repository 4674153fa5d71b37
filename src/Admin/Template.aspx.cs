/*
 * Admin page for template records: it lists them, adds and modifies them, and selects the active
 * one. Page_Load checks the "Template" power, then on the first request dispatches on the Action
 * query value. Manage binds the grid, Add only sets the title, and Modify loads the record and
 * reads its folder's settings.xml. A folder is accepted only if it exists under the application's
 * VirtualDir "Template/" directory and contains settings.xml. Name, description and preview image
 * come from the file's first "template" element. Saving adds or updates by Action and redirects to
 * Manage, while the grid's Choose command writes the folder into the site config and clears
 * caches.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.Web; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Collections;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.UI;
using System.IO;
using System.Xml;
namespace quatetra.Admin
{
	/// <summary>
	/// 模板管理
	/// </summary>
	public class Template : System.Web.UI.Page
	{

		/// <summary>
		/// Inline style string that keeps the display:none value until btnGetTemInfo_Click replaces
		/// it after a settings.xml has been read.
		/// </summary>
		public string IsTemplate="style='display:none'";
		string Action;
		protected System.Web.UI.WebControls.Label lblAction;
		protected System.Web.UI.WebControls.DataGrid dgTemplate;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox txtFolder;
		protected System.Web.UI.WebControls.TextBox txtTName;
		protected System.Web.UI.WebControls.Image imgTemplateImage;
		protected System.Web.UI.WebControls.Button btnGetTemInfo;
		protected System.Web.UI.WebControls.Label lblDescription;
		protected System.Web.UI.WebControls.Button btnCancel; 
		protected System.Web.UI.WebControls.Panel pnlTemplateInfo;

		private void Page_Load(object sender, System.EventArgs e)
		{
			AdminDB admin = new AdminDB();
			// Substring test on the member's power string. Response.End stops the request when
			// "Template" is absent.
			if(admin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("Template")<0)
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			} 

			// Dispatch happens only on the first request that carries an Action. Postbacks are
			// handled by the event handlers, and a request without Action does nothing here.
			if(!IsPostBack && Request.QueryString["Action"] != null)
			{
				switch(Request.QueryString["Action"].Trim())
				{
					case "Manage":
						lblAction.Text="模板管理";
						BindTemplates();
						return;
					case "Add":
						lblAction.Text="模板添加";
						return;
					case "Modify":
						lblAction.Text="修改模板";
						// Modify expects an integer TemplateID in the query string.
						int templateID=int.Parse(Request.QueryString["TemplateID"].Trim());
						TemplateDB td=new TemplateDB();
						TemplateDetails temp_td=td.GetTemplateDetials(templateID);
						this.txtFolder.Text=temp_td.Folder;
						this.txtTName.Text=temp_td.Name;
						SetTemplateInfo(temp_td.Folder);
						return;
				}
			}
		}

		/// <summary>
		/// Binds the template reader and closes it after DataBind. Hover colors are added
		/// afterwards because grid Items exist only once binding has produced them. The delete and
		/// Choose handlers call this again to refresh the grid.
		/// </summary>
		private void BindTemplates()
		{
			
			TemplateDB tempdb=new TemplateDB();
			OleDbDataReader dr=tempdb.GetTemplates();
			dgTemplate.DataSource=dr;
			dgTemplate.DataBind();
			dr.Close();

			for(int i=0;i<dgTemplate.Items.Count;i++)
			{
				dgTemplate.Items[i].Attributes.Add("onMouseOver", "this.style.backgroundColor='#EDF6FF'");
				dgTemplate.Items[i].Attributes.Add("onMouseOut", "this.style.backgroundColor='#f3f3f3'");
			}
		}
		
		//获取当前模板文件夹下settings.xml的信息
		private void SetTemplateInfo(string folderName)
		{
			// An empty folder name leaves the description and image untouched.
			if(folderName!="")
			{  
				// For folder "blue", this checks BaseDirectory + VirtualDir + "Template/blue", and
				// then ".../Template/blue/settings.xml".
				string path=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName;  
				if(!Directory.Exists(path))
				{ 
					Response.Write("<div align=center>该文件夹不在模板目录，请检查</div>");
				}
				else
				{
					string filepath=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName+"/settings.xml";
					
					if(!File.Exists(filepath))
					{ 
						Response.Write("<div align=center>该模板配置文件不存在，请检查</div>");
					}
					else
					{ 
						XmlDocument doc = new XmlDocument();
						// With no resolver, the document loads without fetching any external
						// resource it references.
						doc.XmlResolver = null;
						doc.Load(filepath);
						
						// ChildNodes[1] takes the second top-level node as root. That is the root
						// element when the file begins with an XML declaration.
						XmlNode root= doc.ChildNodes[1];
						
						// Now, iterate through the nodes.	
						foreach (XmlNode node in root.ChildNodes)
						{
							// Only the first child named "template" (any case) is used. Its
							// description and image attributes must both be present.
							if (node.Name.ToLower() =="template")
							{  
								lblDescription.Text = node.Attributes["description"].Value; 
								string iUrl = node.Attributes["image"].Value;  
								string ImageUrl = iUrl.ToLower().StartsWith("http://")?iUrl:Request.ApplicationPath+"/Template/"+folderName+"/"+iUrl; 
								imgTemplateImage.ImageUrl = ImageUrl; 
								break;
							}
						}  
					}
				}
			}
	    }
		

		/// <summary>
		/// Queries the current template folder on each call and compares it case-insensitively. It
		/// returns the published-icon img tag for a match, or an empty string otherwise.
		/// </summary>
		public string IsCurrentTemplate(string folder)
		{

			TemplateSettingDB tsdb=new TemplateSettingDB();
			string currentFolder=tsdb.GetCurrentTemplateFolder();

			if(currentFolder.ToLower()==folder.ToLower())
			{
				return "<img src='images/publish_True.png' border=0>";
			}
			else
			{
				return "";
			}

		}

		#region Web 窗体 ASP.NET 生成的代码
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
			this.dgTemplate.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgTemplate_DeleteCommand);
			this.dgTemplate.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgTemplate_ItemCommand);
			this.btnGetTemInfo.Click += new System.EventHandler(this.btnGetTemInfo_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// DataKeys, indexed by the clicked row, yields the template ID to delete. The grid is then
		/// rebound to drop that row.
		/// </summary>
		private void dgTemplate_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
 
			TemplateDB tempdb=new TemplateDB();
			tempdb.DeleteTemplate(int.Parse(dgTemplate.DataKeys[e.Item.ItemIndex].ToString()));
			BindTemplates();         

		}

		/// <summary>
		/// Repeats SetTemplateInfo's folder and settings.xml checks, but also fills txtTName from
		/// the name attribute and reveals the info block through IsTemplate.
		/// </summary>
		private void btnGetTemInfo_Click(object sender, System.EventArgs e)
		{
			if(this.txtFolder.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("文件名必须提供"));
			}
			else
			{
				string folderName=this.txtFolder.Text.Trim();
				if(folderName!="")
				{
					string path=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName;  
					if(!Directory.Exists(path))
					{ 
						Response.Write("<div align=center>该文件夹不在模板目录，请检查</div>");
					}
					else
					{
						string filepath=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName+"/settings.xml";
						
						if(!File.Exists(filepath))
						{ 
							Response.Write("<div align=center>该模板配置文件不存在，请检查</div>");
						}
						else
						{ 
							XmlDocument doc = new XmlDocument();
							doc.XmlResolver = null;
							doc.Load(filepath);
							
							XmlNode root= doc.ChildNodes[1];
							
							// Now, iterate through the nodes.	
							foreach (XmlNode node in root.ChildNodes)
							{
								if (node.Name.ToLower() =="template")
								{  
									txtTName.Text = node.Attributes["name"].Value;  
									lblDescription.Text = node.Attributes["description"].Value; 
									string iUrl = node.Attributes["image"].Value;
									string ImageUrl = iUrl.ToLower().StartsWith("http://")?iUrl:Request.ApplicationPath+"/Template/"+folderName+"/"+iUrl; 
									imgTemplateImage.ImageUrl = ImageUrl; 
									break;
								}
							}  

							IsTemplate="style='display:'''";
						}
					}
				}
			}
		}

		/// <summary>
		/// The folder and settings.xml checks return early on failure, so no record is written for
		/// a missing folder. Action comes from the page's query string on the postback.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if(this.txtFolder.Text=="")
			{
				Response.Write(WebUtils.ShowMsg("文件名必须提供"));
			}
			else
			{
				string folderName=this.txtFolder.Text.Trim();
				
				if(folderName!="")
				{  
					string path=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName;  
					if(!Directory.Exists(path))
					{ 
						Response.Write("<div align=center>该文件夹不在模板目录，请检查</div>");
						return;
					}
					else
					{
						string filepath=AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["VirtualDir"]+"Template/"+folderName+"/settings.xml";
						
						if(!File.Exists(filepath))
						{ 
							Response.Write("<div align=center>该模板配置文件不存在，请检查</div>");
							return;
						}
					}
				} 

				TemplateDB db=new TemplateDB();

				switch(Request.QueryString["Action"].Trim())
				{
					case "Add":
						if(this.txtTName.Text=="")
						{
							Response.Write(WebUtils.ShowMsg("模板名称必须提供"));
							return;
						}

						// IsTemplateExist is checked by folder name, so a folder can be added only
						// once.
						if(db.IsTemplateExist(folderName))
						{
							Response.Write("<div align=center>该模板已经添加，请检查</div>");
							return;
						}

						db.AddTemplate(this.txtTName.Text.Trim(),folderName,1);

						// Response.Redirect ends the response, so the break after it is not
						// reached.
						Response.Redirect("Template.aspx?Action=Manage");						

						break;
					case "Modify":

						if(this.txtTName.Text=="")
							Response.Write(WebUtils.ShowMsg("模板名称必须提供"));
						else
						{ 
							
							// Modify keeps the record ID from the query string and rewrites its
							// name and folder.
							db.UpdateTemplate(int.Parse(Request.QueryString["TemplateID"].Trim()),this.txtTName.Text.Trim(),folderName,1);
							Response.Redirect("Template.aspx?Action=Manage");

						} 
						
						break;
				}
			}
		} 

		/// <summary>
		/// "Preview" only writes the row index. "Choose" looks up the row's template by its data
		/// key and stores that template's folder in the site config. It then rebinds the grid so
		/// IsCurrentTemplate marks the new row, and clears caches so pages render with the new
		/// template.
		/// </summary>
		private void dgTemplate_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(e.CommandName=="Preview")
			{  
				Response.Write(e.Item.ItemIndex.ToString());
			}
			else if(e.CommandName=="Choose")
			{
                ConfigDB cdb=new ConfigDB();
				TemplateDB tdb=new TemplateDB(); 
				cdb.UpdateConfigTemplate(tdb.GetTemplateDetials(int.Parse(this.dgTemplate.DataKeys[e.Item.ItemIndex].ToString())).Folder); 
				BindTemplates();
				RemoveAllCaches();
                Response.Write("<font color=red>成功更新系统模板！</font>"); 
			}
		}

		/// <summary>
		/// Removes every Cache entry whose key IncludeInList accepts, ignoring per-entry failures.
		/// It then writes the current time, length-prefixed, to allpages.txt under the CachePath
		/// app setting, and ignores any write failure.
		/// </summary>
		private void RemoveAllCaches()
		{  
			System.Collections.IDictionaryEnumerator CacheEnum = Cache.GetEnumerator();
			while (CacheEnum.MoveNext())
			{
				try
				{
					if (IncludeInList(CacheEnum.Key.ToString()))
					{
						Cache.Remove(CacheEnum.Key.ToString());
					}
				}
				catch{}
			}
            
			//save cache reset time
			try
			{
			string FileLocation = AppDomain.CurrentDomain.BaseDirectory+ConfigurationSettings.AppSettings["CachePath"]+"allpages.txt";			
			FileStream fs = new System.IO.FileStream(FileLocation,System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
			System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);			
			w.Write(DateTime.Now.ToString());
			w.Close();         
			fs.Close(); 
			}
			catch{}
		}		

		/// <summary>
		/// Case-insensitive prefix test: keys starting with "ISAPIWo" or "System" are kept in
		/// Cache, and every other key is removed.
		/// </summary>
		private bool IncludeInList(string text)
		{
			if(String.Compare(text,0,"ISAPIWo",0,7,true)==0)
			{
				return false;
			}
			if(String.Compare(text,0,"System",0,6,true)==0)
			{
				return false;
			}
			return true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel returns to the template list rather than to Main.aspx.
			Response.Redirect("Template.aspx?Action=Manage");
		}
	}
}
