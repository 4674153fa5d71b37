/*
 * Lets an administrator edit the shipping price formulas for one top-level shipping area, its
 * sub-areas and one shipping method. Both drop-down lists are filled on first load and preselected
 * from the ShippingAreaID and ShippingID query values. btnSet_Click redirects with the chosen pair
 * in the query string, and the next load then builds the formula grid. Each grid row carries an
 * "areaID,shippingID" key; btnSave_Click and the grid's edit command split it back apart, check
 * the row's formula with CheckExpression and store it with ShippingPriceDB.UpdateShippingPrice.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Configuration;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;

namespace quatetra.Admin
{
	/// <summary>
	/// 配送价格
	/// </summary>
	public class ShippingPrice : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddlArea;
		protected System.Web.UI.WebControls.DropDownList ddlShipping;
		protected System.Web.UI.WebControls.Button btnSet;
		protected System.Web.UI.WebControls.DataGrid dgShippingPrice;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lblInfo;
		protected System.Web.UI.WebControls.Label lblAction;
	
		
		/// <summary>
		/// The lists and grid are bound only on the first request. On postback the save and edit
		/// handlers read the grid rows and DataKeys that ASP.NET restores from view state. The grid
		/// is built only when both query values are present.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				BindShippingInfos();
				if (Request.QueryString["ShippingID"]!=null && Request.QueryString["ShippingAreaID"]!=null)
					BindShippingPrice();
			}
		}

		/// <summary>
		/// Returns the shipping method's display text. When nothing has been chosen, this is the
		/// placeholder item's text.
		/// </summary>
		public string GetShippingName()
		{
			return ddlShipping.SelectedItem.Text;
		}

		/// <summary>
		/// Builds a three-column table: a composite key, a display name and the stored formula. The
		/// first row is the selected area itself and the following rows are its sub-areas. Each
		/// formula is fetched with a separate GetShippingPriceExpression call. Both query values go
		/// through int.Parse, so a non-numeric value throws here.
		/// </summary>
		private void BindShippingPrice()
		{
			int ShippingID=int.Parse(Request.QueryString["ShippingID"].Trim());  //当前选择的配送方式
			int ShippingAreaID=int.Parse(Request.QueryString["ShippingAreaID"].Trim());  //当前选择的配送区域
			ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			DataTable dTable=new DataTable();
			//创建表头
			dTable.Columns.Add(new DataColumn("PriceID",typeof(string)));
			dTable.Columns.Add(new DataColumn("AreaName",typeof(string)));
			dTable.Columns.Add(new DataColumn("Expression",typeof(string)));
			DataRow dRow=dTable.NewRow();
			//绑定当前的配送区域
			dRow[0]=ShippingAreaID.ToString() +","+ ShippingID.ToString();
			dRow[1]=shippingAreaDB.GetShippingAreaName(ShippingAreaID);
			dRow[2]=shippingPriceDB.GetShippingPriceExpression(ShippingAreaID,ShippingID);
			dTable.Rows.Add(dRow);
			//绑定二级区域
			OleDbDataReader sReader= shippingAreaDB.GetSubAreasForPrice(ShippingAreaID);
			while (sReader.Read())
			{
				dRow=dTable.NewRow();
				dRow[0]=sReader.GetInt32(0).ToString() + "," + ShippingID.ToString();
				dRow[1]=shippingAreaDB.GetShippingAreaName(sReader.GetInt32(2)) +"->" + sReader.GetString(1);
				dRow[2]=shippingPriceDB.GetShippingPriceExpression(sReader.GetInt32(0),ShippingID);
				dTable.Rows.Add(dRow);
			}
			sReader.Close();
			//输出到datagrid
			if (dTable.Rows.Count>0)
			{
				btnSave.Visible=true;
				//标题
				dgShippingPrice.Columns[1].HeaderText = "“" + ddlShipping.SelectedItem.Text + "”的对应配送公式";		
				dgShippingPrice.DataSource=dTable.DefaultView;			
				dgShippingPrice.DataBind();				
				//提示
				lblInfo.Text="您正在设定<b>" + ddlArea.SelectedItem.Text + "</b>与<b>" + ddlShipping.SelectedItem.Text + "</b>的配送公式";		
			}
			else
			{
				btnSave.Visible=false;
				lblInfo.Text="您选择的地区没有数据";
			}
			dTable.Clear();
		}

		/// <summary>
		/// Fills the area list from GetTopShippingAreas and the method list from GetShippings. Each
		/// list starts with a "0" placeholder. The option whose ID matches the query value is
		/// preselected, so the lists stay in step with the grid after btnSet_Click redirects.
		/// </summary>
		private void BindShippingInfos()
		{
			//绑定配送区域
			ShippingAreaDB shippingAreaDB=new ShippingAreaDB();
			OleDbDataReader aReader=shippingAreaDB.GetTopShippingAreas();
			ddlArea.Items.Clear();
			ListItem iList=new ListItem("==请选择配送区域==","0");
			ddlArea.Items.Add(iList);
			int ShippingAreaID=0;
			if (Request.QueryString["ShippingAreaID"]!=null)
				ShippingAreaID=int.Parse(Request.QueryString["ShippingAreaID"].Trim());
			while(aReader.Read())
			{
				iList=new ListItem(aReader.GetString(1),aReader.GetInt32(0).ToString());
				ddlArea.Items.Add(iList);	
				if (aReader.GetInt32(0) == ShippingAreaID)
					iList.Selected=true;		
			}
			aReader.Close();
			//绑定配送方式
			ShippingDB shippingDB=new ShippingDB();
			OleDbDataReader cReader=shippingDB.GetShippings();
			ddlShipping.Items.Clear();
			iList=new ListItem("==请选择配送方式==","0");
			ddlShipping.Items.Add(iList);
			int ShippingID=0;
			if (Request.QueryString["ShippingID"]!=null)
				ShippingID=int.Parse(Request.QueryString["ShippingID"].Trim());
			while(cReader.Read())
			{
				iList=new ListItem(cReader.GetString(1),cReader.GetInt32(0).ToString());
				ddlShipping.Items.Add(iList);
				if (cReader.GetInt32(0)==ShippingID)
					iList.Selected=true;		
			}
			cReader.Close();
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
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.dgShippingPrice.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgShippingPrice_EditCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			// A value of "0" means the placeholder is still selected. The non-short-circuit |
			// evaluates both comparisons, which gives the same result here.
			if (ddlArea.SelectedValue.Trim()=="0" | ddlShipping.SelectedValue.Trim()=="0")
				Response.Write(WebUtils.ShowMsg("需要选择配送区域和配送方式！"));	
			else
				Response.Redirect("ShippingPrice.aspx?ShippingAreaID="+ ddlArea.SelectedValue +"&ShippingID="+ ddlShipping.SelectedValue);					
		}		


		/// <summary>
		/// Walks every grid row and saves each formula that passes CheckExpression. Rows that fail
		/// are reported and skipped. On a non-SqlServer DbType, a formula containing "c" (the ceil
		/// function) stops the loop, so later rows are not saved.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i < dgShippingPrice.Items.Count;i ++)
			{
				string keys =dgShippingPrice.DataKeys[i].ToString();
				string [] key=keys.Split(new Char[]{','});				
				int ShippingAreaID=int.Parse(key[0]);
				int ShippingID=int.Parse(key[1]);
				ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
				TextBox txtExpression=(TextBox)dgShippingPrice.Items[i].FindControl("txtExpression");				
				if(CheckExpression(txtExpression.Text))
				{
					if(ConfigurationSettings.AppSettings["DbType"].Trim()!="SqlServer" && txtExpression.Text.ToLower().IndexOf("c")>=0)
					{
						Response.Write("使用Access版本不能使用ceil偏大取整函数");
						break;
					}
					shippingPriceDB.UpdateShippingPrice(ShippingAreaID,ShippingID,txtExpression.Text);
				}
				else
					Response.Write("公式<font color=red>"+Server.HtmlEncode(txtExpression.Text)+"</font>不符合要求，此记录没有更新<br>");
			}

			// This message is written after the loop however many rows were skipped or left
			// unsaved.
			Response.Write("成功修改配送公式");
		}

		/// <summary>
		/// Accepts only strings made of square, curly and round brackets, digits, the letters W, P,
		/// Q and C in either case, and the characters in the +-to-/ range plus *. An empty string
		/// also matches because of the * quantifier.
		/// </summary>
		private bool CheckExpression(string express)
		{
			Regex reg=new Regex("^(^[\\]\\[\\}\\{\\)\\(0-9WwPpQqCc\\+-\\/\\*]*)+$");
			Match ma=reg.Match(express);
			return ma.Success;
		}

		/// <summary>
		/// Saves a single row's formula with the same check as btnSave_Click, but without the
		/// DbType ceil test.
		/// </summary>
		private void dgShippingPrice_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string keys =dgShippingPrice.DataKeys[e.Item.ItemIndex].ToString();
			string [] key=keys.Split(new Char[]{','});				
			int ShippingAreaID=int.Parse(key[0]);
			int ShippingID=int.Parse(key[1]);
			ShippingPriceDB shippingPriceDB=new ShippingPriceDB();
			TextBox txtExpression=(TextBox)dgShippingPrice.Items[e.Item.ItemIndex].FindControl("txtExpression");						
			if(CheckExpression(txtExpression.Text))
				shippingPriceDB.UpdateShippingPrice(ShippingAreaID,ShippingID,txtExpression.Text);
			else
				Response.Write("公式<font color=red>"+Server.HtmlEncode(txtExpression.Text)+"</font>不符合要求，此记录没有更新<br>");
		}
	}
}
