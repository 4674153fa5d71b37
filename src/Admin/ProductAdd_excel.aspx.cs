/*
 * Imports products in bulk from an uploaded Excel workbook. The upload click handler saves the
 * .xls file under ../Upload and reads its Sheet1 through the Jet OLE DB provider into a DataSet.
 * It then calls InsertProduct once per row while streaming a progress page and per-row script
 * calls to the browser. InsertProduct checks the licence before every row, ending the whole
 * response when a free licence has reached its product limit or a paid one has expired; otherwise
 * it maps fixed column positions onto ProductDB.AddProduct. GetPercentage turns the loop counter
 * into the value sent to the progress bar.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.OleDb;

using System.IO;

namespace quatetra.Admin
{
	public class ProductAdd_excel : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button btnUpload;

		public ConfigDetails config = new ConfigDetails();

		private ConfigDB configDB = new ConfigDB();

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.HtmlControls.HtmlInputFile excel1;
	
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on every request, postbacks included, so the configuration is loaded before the
			// upload click handler fires.
			config = configDB.GetSystemConfig();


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
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
     	/// <summary>
     	/// Reads row index of the first table purely by column position: 0 category ID, 1 product
     	/// code, 2 name, 3 short description, 5 price, 6 member price, 8 weight, 9 stock, 10 to 15
     	/// yes/no flags and 17 main image. Columns 4, 7 and 16 are not read. Returns the new
     	/// product ID, or 0 when AddProduct throws.
     	/// </summary>
     	public int InsertProduct(DataSet ds, int index)
		{	
		
			ProductDB productDB = new ProductDB();

			// Checked once per row rather than once per upload, so a free-version limit reached
			// partway through stops the import at that row.
			LicxDetails licxDetails = configDB.ValidateLicense(Request.Url.ToString());
			if(!licxDetails.Licensed)
			{
				int count = productDB.GetProductNum();
				if(count >= licxDetails.ProductNum)
				{
					Response.Write(WebUtils.ShowMsg("您使用的是免费版本，最多只能添加"+ licxDetails.ProductNum.ToString() +"个产品！如需添加更多的产品,请与我们联系！"));
					// Response.End ends the request, so the loop in btnUpload_Click never reaches
					// the remaining rows and the finishing script is not written.
					Response.End();
				}
			}
			else
			{
		
				// ExpireDate must be text that DateTime.Parse accepts under the server culture;
				// otherwise this throws outside the try below.
				if(DateTime.Now > DateTime.Parse(licxDetails.ExpireDate))
				{
					Response.Write(WebUtils.ShowMsg("您的版本已过期，如需添加更多的产品,请与我们联系！"));
					Response.End();
				}
		
			}

			bool isBargainProducts;
			// A flag is true only when the cell text is exactly 是; blank cells, padded text or
			// anything else count as false.
			if(ds.Tables[0].Rows[index][10].ToString()=="是")
				isBargainProducts = true;
			else
				isBargainProducts = false;

			bool isOffer;
			if(ds.Tables[0].Rows[index][11].ToString()=="是")
				isOffer = true;
			else
				isOffer = false;

			bool isPopProducts;
			if(ds.Tables[0].Rows[index][12].ToString()=="是")
				isPopProducts = true;
					else
				isPopProducts = false;

			bool isVolume;
			if(ds.Tables[0].Rows[index][13].ToString()=="是")
				isVolume = true;
			else
				isVolume = false;

			// Column 15 feeds the single-item discount flag and column 14 the access flag, the
			// reverse of the order these locals are declared in.
			bool isDicount;
			if(ds.Tables[0].Rows[index][15].ToString()=="是")
				isDicount = true;
			else
				isDicount = false;

			bool isAccess;
			if(ds.Tables[0].Rows[index][14].ToString()=="是")
				isAccess = true;
			else
				isAccess = false;

					
			// Stays 0 when AddProduct throws, which is how the caller sees a failed row.
			int ID = 0;
			try
			{
				// The numeric cells are parsed inside the try, so a blank or non-numeric weight,
				// price, member price or stock cell sends the row to the catch instead of aborting
				// the import.
				ID = productDB.AddProduct(
					ds.Tables[0].Rows[index][2].ToString(), //name
					ds.Tables[0].Rows[index][0].ToString(), //categoryID
					ds.Tables[0].Rows[index][1].ToString(), //productcode
					"", "", //brand, customFieldValues
					ds.Tables[0].Rows[index][3].ToString(), //shortdec
					"", //unit
					decimal.Parse(ds.Tables[0].Rows[index][8].ToString().Trim()), //weight
					decimal.Parse(ds.Tables[0].Rows[index][5].ToString().Trim()),	//产品价格
					decimal.Parse(ds.Tables[0].Rows[index][6].ToString().Trim()), //会员价
					0, //score
					"nopic.gif", //thumbnail
					ds.Tables[0].Rows[index][17].ToString().Trim(), //mainImgUrl
					" ", //content
					int.Parse(ds.Tables[0].Rows[index][9].ToString()), // store
					-1, //miniNum
					true, //isForSale
					isOffer,
					isPopProducts,
					isBargainProducts,
					DateTime.Now, //addTIme
					1,				//status
					false, //driect，
					isAccess,  //access
					isDicount,	//单品优惠	
					"",
					"",
					1	//min
					);
			}
			catch
			{
				// The message uses index + 1, so DataSet row 0 is reported as row 1; the loop then
				// carries on with the next row.
				Response.Write(WebUtils.ShowMsg("第" + (index + 1).ToString() + "行产品导入失败，请检查该行数据！"));
			}
			return ID;
		}
		/// <summary>
		/// Adds one to currentValue before dividing, and the caller already passes i + 1. With 4
		/// rows, i = 0 gives (0+1+1)*100/4 = 50, and i = 3 gives 125, clamped to 100. Integer
		/// division truncates, and results below 1 are raised to 1. A maxValue of 0 would divide by
		/// zero, but the loop only calls this when rows exist.
		/// </summary>
		public int GetPercentage(int currentValue, int maxValue)
		{
			currentValue++;
			int percentage = currentValue * 100 / maxValue;
			if (percentage <= 0) percentage = 1;
			if (percentage > 100) percentage = 100;
			return percentage;
		}

		private void btnUpload_Click(object sender, System.EventArgs e)
		{
			HttpPostedFile postedfile = excel1.PostedFile;

			// The file name is the date as yyyy-MM-dd followed by the current member's ID, so
			// repeat uploads by the same member on the same day write to the same file.
			string mypath = DateTime.Now.ToString("yyyy-MM-dd")+WebUtils.CurrentUser.MemberID.ToString();
			
			// A request with no file or an empty one does nothing at all.
			if (postedfile.ContentLength>0)
			{
				//获取扩展名
				string shortname = Path.GetExtension(postedfile.FileName).ToLower();
				
				string newfilename=mypath+shortname;
            
				// Only .xls passes; anything else, including .xlsx, gets the alert below.
				if (shortname.ToLower()==".xls")
				{
					postedfile.SaveAs(Server.MapPath("../Upload/"+newfilename));

					string strConn="Provider=Microsoft.Jet.Oledb.4.0;Data Source="+Server.MapPath("../Upload/"+newfilename)+";Extended Properties=Excel 8.0";
					OleDbConnection myConn=new OleDbConnection(strConn);

					// Only a worksheet named Sheet1 is read; a workbook without that sheet makes
					// Fill throw.
					OleDbDataAdapter myCommand=new OleDbDataAdapter("Select * from [Sheet1$]", myConn);

					DataSet myDataSet=new DataSet();
					myCommand.Fill(myDataSet,"Book1");

					Label1.Text = newfilename;

					
					// Overwritten by each row's result, so after the loop it holds the ID from the
					// last row only.
					int value = 1;
					
					#region Initialization for progress bar
				
					//
					// Initialization for progress bar...
					//
					string HTML_TEMPLATE = Path.Combine(Server.MapPath("."), "progressbar.htm");
					// The template is written and flushed before any row is imported, so the
					// browser shows the bar first. It must define the setPgb and addLog functions
					// that the scripts below call.
					StreamReader template = new StreamReader(HTML_TEMPLATE);
					string html = template.ReadToEnd();
					Response.Write(html);
					Response.Flush();

					Random rand = new Random();

					#endregion						
				
					int per;
					int i;

					int maxCount = myDataSet.Tables[0].Rows.Count;
					for(i=0;i<myDataSet.Tables[0].Rows.Count;i++)
					{
						value = InsertProduct(myDataSet,i);

						#region Controlling the progress bar
							//
							// Setting the progress percentage and write a seperator to the script
							// output stream
							//
							per = GetPercentage(i+1, maxCount);
							// Each row sends a small script that moves the pgbMain bar and appends
							// a step line to logMain. The script is flushed at once, so progress
							// appears while rows are still being inserted.
							string script = "<script>setPgb('pgbMain', '" + per +"'); ";
							script += "addLog('logMain', '<br/>执行步骤 #"+(i+1).ToString ()+" ');</script>";
							Response.Write(script);
							Response.Flush();	
							#endregion
					}

					#region Cleaning up
						//
						// Setting the final progress percentage (which is (100))
						// Writing a finish message to the script output stream
						//
						Response.Write( "<script>setPgb('pgbMain', '100'); addLog('logMain', '<br/><br/><b>执行完毕 !</b>');</script>");
						Response.Flush();

					#endregion

					// Decided by the last row's return value only: the success message and
					// redirect are written whenever that ID is not 1, including when it is 0 after
					// a failure.
					if(value!= 1)
					{
						Response.Write(WebUtils.ShowMsg("上传成功！"));
						Response.Write(WebUtils.Redirect("ProductAdd_excel.aspx"));
					}
				}
				else
					Response.Write("<script>alert('请选择一个execl文件！')</script>");				
			
			}
		}
	}
}
