/*
 * Drives an admin order list: it checks that the current admin's Power string contains
 * "OrderManage", hides the manager and delete controls depending on the admin's Flag, and binds
 * the orders that match query-string filters to a paged grid. The search button turns the form
 * inputs into a query string and redirects to this page, so the filters live only in the URL and
 * are read again on every bind. Each row gets a drop-down of normal admins with the order's
 * manager preselected, which btnUpdateManagers_Click saves row by row. Paging, jump and delete
 * handlers change the page index and then call BindOrderList again. Public helpers format the
 * shipping, payment, member, amount and status text shown in the grid.
 */
#region
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.OleDb;
#endregion
namespace quatetra.Admin
{
	/// <summary>
	///		OrderList 的摘要说明。
	/// </summary>
	public class OrderList : System.Web.UI.Page
	{	
		protected TextBox txtKeyword;
		protected DataGrid dgOrderList;
		protected DropDownList ddlKeyType;
		protected TextBox txtDateFrom;
		protected TextBox txtDateTo;
		protected DropDownList ddlConfirmed;
		protected DropDownList ddlPayed;
		protected DropDownList ddlShipped;
		protected DropDownList ddlFinished;
		protected DropDownList ddlCancelled;
		protected Label lblPager;
		protected Label lblTitleInfo;
		protected TextBox txtPage;
		protected Button btnJump;
		/// <summary>
		/// Holds the ID of the grid that the pager serves; SetPagerInfo sets it and btnJump_Click
		/// reads it.
		/// </summary>
		protected HtmlInputHidden controlID;
		protected Button btnUpdateManagers;
		protected Button btnDelete;
		protected Button btnSearch;
		protected HtmlInputHidden Hidden1;
		protected Button bt_print;

		#region "页面装载"
		/// <summary>
		/// 页面装载
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A substring test on the Power string. Without "OrderManage" the page writes a
			// message and a script redirect, and Response.End stops any further processing.
			AdminDB myAdmin = new AdminDB();
			if(myAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderManage") < 0) 
			{
				Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
				Response.Write(WebUtils.Redirect("Main.aspx"));
				Response.End();
			}

			//获取登陆的管理员的权限
			AdminDetails myAdminInfo = myAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			//超级管理员可以更改订单权限
			if(myAdminInfo.Flag!=3)
			{
				// Only admins with Flag 3 keep the manager column and the update button.
				dgOrderList.Columns[0].Visible=false;
				this.btnUpdateManagers.Visible=false;
			}

			// Binding runs only on the first request; the postback handlers call BindOrderList
			// themselves.
			if(!IsPostBack)
			{
				if(Session["keys"]==null)Session["keys"]="";
				// When filtering by a managing admin, the heading shows that admin's name.
				if(Request.QueryString["AdminMemberID"]!=null)
				{
					MemberDB myMember = new MemberDB();
					lblTitleInfo.Text = "--正在查看<font color=red>" 
						+ myMember.GetMemberNameByMemberID(int.Parse(Request.QueryString["AdminMemberID"])) 
						+ "</font>所管理的订单";
				}
				BindOrderList();
				BindKeys();
			}
		}

		// 只允许数值或布尔值进入查询条件
		private static string SqlNumber(string value)
		{
			// Returns the trimmed value only if it parses as an int or a bool, and "0" otherwise:
			// " 1 " gives "1", "true" gives "true", and "abc" or null gives "0".
			int iValue;
			bool bValue;
			if(value != null && (int.TryParse(value.Trim(), out iValue) || bool.TryParse(value.Trim(), out bValue)))
				return value.Trim();
			return "0";
		}

		// 转义查询条件中的字符串
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value stays inside its quoted literal ("O'Neil"
			// becomes "O''Neil"); null becomes "".
			return value == null ? "" : value.Replace("'", "''");
		}
		
		//取得相应的查询关键词
		private void BindOrderList()
		{
			// bIsWhere makes the first filter start with WHERE and each later one with AND. For
			// example, OrderID=12 with IsPayed=1 gives " WHERE OrderID LIKE '%12%' AND  PayStatus
			// = 1".
			bool bIsWhere = false;
			string sqlWhere = "";
			Hidden1.Value="";
			//订单的查询语句
			if(Request.QueryString["AdminMemberID"] != null) 
			{
				sqlWhere += bIsWhere? " AND " : " WHERE ";
				// LastModify holds the member ID of the admin who manages the order, as the Flag 1
				// filter below also uses it.
				sqlWhere += "LastModify = " + SqlNumber(Request.QueryString["AdminMemberID"]);
				bIsWhere = true;
			}

			if(Request.QueryString["OrderID"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				// LIKE with a wildcard on each side matches any order ID that contains the text.
				sqlWhere += "OrderID LIKE '%" + SqlText(Request.QueryString["OrderID"])+ "%'";
				bIsWhere = true;
			}

			if(Request.QueryString["MemberID"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += "MemberID LIKE '%" + SqlText(Request.QueryString["MemberID"]) + "%'";
				bIsWhere = true;
			}

			if(Request.QueryString["IsConfirmed"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += "IsConfirmed = " + SqlNumber(Request.QueryString["IsConfirmed"]);
				bIsWhere = true;
			}

			if(Request.QueryString["IsPayed"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				// IsPayed filters on the PayStatus column, and IsShipped below filters on
				// ShippingStatus.
				sqlWhere += " PayStatus = " + SqlNumber(Request.QueryString["IsPayed"]);
				bIsWhere = true;
			}
			
			if(Request.QueryString["IsShipped"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += " ShippingStatus = " + SqlNumber(Request.QueryString["IsShipped"]);
				bIsWhere = true;
			}

			if(Request.QueryString["IsFinished"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += " IsFinished = " + SqlNumber(Request.QueryString["IsFinished"]);
				bIsWhere = true;
			}

			if(Request.QueryString["IsCancelled"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += " IsCancelled = " + SqlNumber(Request.QueryString["IsCancelled"]);
				bIsWhere = true;
			}

			if(Request.QueryString["DateFrom"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				// The DbType setting picks the DateDiff syntax; it must be present, since Trim on
				// a missing setting throws. The result is DateFrom minus the order day, so an
				// order placed on the DateFrom day gives 0 and passes, while one placed the day
				// after gives -1 and passes too.
				if(System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim() == "SqlServer")
					sqlWhere += " DateDiff(day, OrderTime, '" + SqlText(Request.QueryString["DateFrom"]) + "') < 1" ;
				else
					sqlWhere += " DateDiff('d', OrderTime, '" + SqlText(Request.QueryString["DateFrom"])+ "') < 1" ;
				bIsWhere = true;
			}

			// The result is DateTo minus the order day; "> -1" keeps orders placed on or before
			// the DateTo day.
			if(Request.QueryString["DateTo"] != null) 
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				if(System.Configuration.ConfigurationSettings.AppSettings["DbType"].Trim() == "SqlServer")
					sqlWhere += " DateDiff(day, OrderTime, '" + SqlText(Request.QueryString["DateTo"]) + "') > -1" ;
				else
					sqlWhere += " DateDiff('d', OrderTime, '" + SqlText(Request.QueryString["DateTo"]) + "') > -1" ;
				bIsWhere = true;
			}
			

			
			//仅仅显示属于当前管理员的订单
			AdminDB myAdmin = new AdminDB();
			OrderDB myOrder = new OrderDB();

			// A Flag 1 admin is limited to their own orders. This clause is ANDed with any
			// AdminMemberID filter, so the two must agree for any row to match.
			AdminDetails myAdminInfo = myAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);
			//AdminAssistant 只能查看自己的订单
			if(myAdminInfo.Flag==1)
			{
				sqlWhere += bIsWhere ? " AND " : " WHERE ";
				sqlWhere += "LastModify = " +myAdminInfo.MemberID;

				//商品跟单员没有改变订单跟单员的功能，也不能删除订单
				dgOrderList.Columns[0].Visible=false;
				// Flag 1 admins also lose column 1 and the delete button.
				this.btnUpdateManagers.Visible=false;
				this.dgOrderList.Columns[1].Visible=false;
				this.btnDelete.Visible=false;
			}

			// The session keeps the full clause built for this request, including the admin
			// restriction.
			Session["keys"]=sqlWhere;
			// The whole result table is bound, and the grid shows only the current page; its row
			// count is the total passed to the pager.
			DataTable orderTable = myOrder.SearchOrdersTable(sqlWhere).Tables[0];
			
			dgOrderList.DataSource = orderTable;
			dgOrderList.DataBind();

			//智能跟单员选择功能的实现
			//取得所有订单管理员资料表
			MemberDB myMember = new MemberDB();
			
			//遍历查询结果显示集，先处理跟单员下拉菜单列表并设置默认值
			foreach(DataGridItem _item in dgOrderList.Items)
			{
				// Each grid row's template must contain a DropDownList named ddlManagers.
				DropDownList ddlManagers = (DropDownList)_item.FindControl("ddlManagers");
				
				//首先清空
				ddlManagers.Items.Clear();
				ListItem myDefListItem = new ListItem("未指定跟单员","0");
				ddlManagers.Items.Add(myDefListItem);

				//查询所有管理员列表
				OleDbDataReader adminsReader = myAdmin.GetNormalAdmins();
				// A new admin reader is opened for every grid row, plus one name lookup per admin,
				// so 20 rows and 5 admins make 20 queries and 100 lookups.
				while(adminsReader.Read())
				{
					ListItem myListItem = new ListItem(myMember.GetMemberNameByMemberID(int.Parse(adminsReader["MemberID"].ToString())),adminsReader["MemberID"].ToString());
					ddlManagers.Items.Add(myListItem);
				}

				// If the order's manager ID is not in the list, setting SelectedValue throws; the
				// exception is swallowed and the "0" entry stays selected.
				try
				{
					ddlManagers.SelectedValue=myOrder.GetOrderManagerMemberID(int.Parse(dgOrderList.DataKeys[_item.ItemIndex].ToString())).ToString();
				}
				catch
				{
				}
				adminsReader.Close();				
			}

			// The page number is shown 1-based, so CurrentPageIndex 0 is displayed as page 1.
			SetPagerInfo("dgOrderList", orderTable.Rows.Count, dgOrderList.CurrentPageIndex+1, dgOrderList.PageSize);

			for(int i=0;i<dgOrderList.Items.Count;i++) 
			{			
				dgOrderList.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'"); 
				dgOrderList.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'"); 
			}
		}

		// 设置分页控件绑定表格名称。idStr参数为表格ID
		private void SetPagerInfo(string controlID, int total, int currentPage, int pagesize)
		{			
			// 赋pager状态值
			this.controlID.Value = controlID;
			
			// Rounds up: 45 orders at 20 per page give 2, plus 1 for the remainder, for 3 pages. A
			// page size of 0 would throw.
			int pageTotal=total/pagesize;
			if(total % pagesize != 0)
				pageTotal ++;

			lblPager.Text = "订单总数：<font color=blue>" + total + "</font>个，一共<font color=blue>" + pageTotal +"</font>页，当前页：<font color=red>" + currentPage +"</font>";
		}

		//绑定关键词
		void BindKeys()
		{
			// Refills the search form from the URL. If both OrderID and MemberID are present,
			// MemberID wins because it is applied last. A status value that is not in its
			// drop-down throws when set.
			if(Request.QueryString["OrderID"]!=null)
			{
				//绑定到相应的选项字段
				ddlKeyType.SelectedIndex=0;
				txtKeyword.Text=Request.QueryString["OrderID"].ToString();
			}

			if(Request.QueryString["MemberID"]!=null)
			{
				//绑定到相应的选项字段
				ddlKeyType.SelectedIndex=1;
				txtKeyword.Text=Request.QueryString["MemberID"].ToString();
			}
			
			//绑定确认状态等查询条件
			if(Request.QueryString["IsConfirmed"]!=null)
				ddlConfirmed.SelectedValue=Request.QueryString["IsConfirmed"].ToString();
			
			if(Request.QueryString["IsPayed"]!=null)
				ddlPayed.SelectedValue=Request.QueryString["IsPayed"].ToString();
			
			if(Request.QueryString["IsShipped"]!=null)
				ddlShipped.SelectedValue=Request.QueryString["IsShipped"].ToString();
			
			if(Request.QueryString["IsFinished"]!=null)
				ddlFinished.SelectedValue=Request.QueryString["IsFinished"].ToString();

			if(Request.QueryString["IsCancelled"]!=null)
				ddlCancelled.SelectedValue=Request.QueryString["IsCancelled"].ToString();
			
			if(Request.QueryString["DateFrom"]!=null)
				txtDateFrom.Text=Request.QueryString["DateFrom"].ToString();
			if(Request.QueryString["DateTo"]!=null)
				txtDateTo.Text=Request.QueryString["DateTo"].ToString();			
		}

		#endregion

		#region "页面公共方法"
		/// <summary>
		/// 页面公共方法
		/// 取得配送方式名称
		/// </summary>		
		public string GetShippingName(string shippingID)
		{
			// The grid template passes IDs as strings; a non-numeric ID throws FormatException.
			ShippingDB myShipping = new ShippingDB();
			return myShipping.GetShippingDetails(int.Parse(shippingID)).Name;
		}

		/// <summary>
		/// 页面公共方法
		/// 取得付款方式名称
		/// </summary>
		public string GetPaymentName(string paymentID)
		{
			PaymentDB myPayment = new PaymentDB();
			return myPayment.GetPaymentDetails(int.Parse(paymentID)).Name;
		}
		
		/// <summary>
		/// 取得会员(购买者)名称
		/// </summary>
		public string GetMemberName(string memberID)
		{
			MemberDB myMember = new MemberDB();
			return myMember.GetMemberDetails(int.Parse(memberID)).Name;
		}

		/// <summary>
		/// 取得应付金额
		/// </summary>
		public string GetPay(string total, string advance)
		{
			// Total minus advance with two decimals: "100.5" and "20" give "80.50". Parsing and
			// formatting follow the current culture.
			return string.Format("{0:f}", decimal.Parse(total) - decimal.Parse(advance));
		}

		/// <summary>
		/// 取得订单状态
		/// </summary>
		public string GetStatus(string orderID)
		{
			// Builds four bracketed labels, blue when the step is done and red when not; PayStatus
			// and ShippingStatus count as done when above 0. A cancelled order replaces all four
			// with one label.
			OrderDB myOrder = new OrderDB();
			OrderDetails myOrderDetails = myOrder.GetOrderDetails(int.Parse(orderID));
			
			string strTemp = "";
			strTemp += myOrderDetails.IsConfirmed? "<font color=blue>" + "[" + GetResourceString("OrderConfirmed") + "]" +"</font>" : "<font color=red>" + "[" + GetResourceString("OrderNotConfirmed") + "]" +"</font>";
			strTemp += myOrderDetails.PayStatus > 0 ? "<font color=blue>" + "[" + GetResourceString("OrderPayed") + "]" +"</font>" : "<font color=red>" + "[" + GetResourceString("OrderNotPayed") + "]" +"</font>";
			strTemp += myOrderDetails.ShippingStatus > 0 ? "<font color=blue>" + "[" + GetResourceString("OrderShipped") + "]" + "</font>" : "<font color=red>" + "[" + GetResourceString("OrderNotShipped") + "]" + "</font>";
			strTemp += myOrderDetails.IsFinished ? "<font color=blue>" + "[" + GetResourceString("OrderFinished") + "]" + "</font>" : "<font color=red>" + "[" + GetResourceString("OrderNotFinished") + "]" + "</font>";
			if(myOrderDetails.IsCancelled) strTemp = "[" + GetResourceString("OrderCancelled") + "]";

			return strTemp;
		}

		/// <summary>
		/// Looks up display text by key through WebUtils.GetString.
		/// </summary>
		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
		#endregion
		
		#region "Web 窗体设计器生成的代码"
		/// <summary>
		/// Handlers are attached before base.OnInit, so Load and the click events reach them.
		/// </summary>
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
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnUpdateManagers.Click += new System.EventHandler(this.btnUpdateManagers_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.bt_print.Click += new System.EventHandler(this.bt_print_Click);
			this.dgOrderList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgOrderList_PageIndexChanged);
			this.dgOrderList.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgOrderList_DeleteCommand);
			this.btnJump.Click += new System.EventHandler(this.btnJump_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		

		#region "按钮事件"
		/// <summary>
		/// 按钮事件
		/// 查询
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// The key type's value becomes the parameter name, giving for example
			// "OrderID=123&IsPayed=1". An empty keyword still adds "OrderID=", which makes
			// BindOrderList add a LIKE '%%' filter.
			string sQuery="";
			
			//查询关键词
			sQuery= ddlKeyType.SelectedValue +"="+ this.txtKeyword.Text.Trim();
			
			// Index 0 in each status drop-down means no filter.
			sQuery+= this.ddlConfirmed.SelectedIndex > 0 ? "&IsConfirmed=" + ddlConfirmed.SelectedValue: "";
			sQuery+= this.ddlPayed.SelectedIndex > 0 ? "&IsPayed=" + ddlPayed.SelectedValue : "";
			sQuery+= this.ddlShipped.SelectedIndex > 0 ? "&IsShipped=" + ddlShipped.SelectedValue  : "";
			sQuery+= this.ddlFinished.SelectedIndex > 0 ? "&IsFinished=" + ddlFinished.SelectedValue: "";
			sQuery+= this.ddlCancelled.SelectedIndex > 0 ? "&IsCancelled=" + ddlCancelled.SelectedValue : "";
			if(Request.QueryString["AdminMemberID"] != null) sQuery += "&AdminMemberID="+ Request.QueryString["AdminMemberID"];


			// Dates are added only when both boxes are filled; the redirect is a fresh request, so
			// paging starts at the first page.
			if(txtDateFrom.Text != "" && txtDateTo.Text != ""){								
				sQuery += "&DateFrom=" + txtDateFrom.Text.Trim() + "&DateTo=" + txtDateTo.Text.Trim();
			}
			
			Response.Redirect("OrderList.aspx?" + sQuery);
		}

		/// <summary>
		/// 单条删除
		/// </summary>
		private void dgOrderList_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) 
		{
			// The order's products and reviews are deleted before the order itself.
			OrderDB myOrder = new OrderDB();
			myOrder.DeleteOrderProduct(int.Parse(dgOrderList.DataKeys[e.Item.ItemIndex].ToString()));
			myOrder.DeleteOrderReviews(int.Parse(dgOrderList.DataKeys[e.Item.ItemIndex].ToString()));
			myOrder.DeleteOrder(int.Parse(dgOrderList.DataKeys[e.Item.ItemIndex].ToString()));
			// Deleting the only row on a later page moves back one page, so the page index is not
			// left past the last page.
			if(dgOrderList.Items.Count==1 && dgOrderList.CurrentPageIndex>0)
				dgOrderList.CurrentPageIndex--;
			BindOrderList();
		}

		/// <summary>
		/// 页面跳转
		/// </summary>
		private void btnJump_Click(object sender, System.EventArgs e)
		{
			// The grid is found by the ID stored in SetPagerInfo. A typed "3" becomes index 2.
			// Non-numeric input, or an index that binding rejects, is caught by the same try
			// block.
			DataGrid dg = (DataGrid)FindControl(this.controlID.Value.Trim());	
			try
			{
				dg.CurrentPageIndex = int.Parse(txtPage.Text.Trim()) -1;				
				BindOrderList();
			}
			catch
			{				
				Response.Write(WebUtils.ShowMsg("请检查是否输入有误"));				
				Response.Write("<script language=javascript>history.back(1)</script>");
			}	
		}		
		#endregion

		#region "列表操作"
		/// <summary>
		/// 列表事件
		/// </summary>		
		private void dgOrderList_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The new index must be set before rebinding for the grid to show that page.
			dgOrderList.CurrentPageIndex = e.NewPageIndex;
			BindOrderList();
		}	
		#endregion	

		#region"修改订单跟单员"

		/// <summary>
		/// 更新订单跟单员
		/// </summary>
		private void btnUpdateManagers_Click(object sender, System.EventArgs e)
		{
			// Each row's selection is saved, with "0" meaning no manager; the grid is not rebound
			// afterwards.
			OrderDB myOrder = new OrderDB();

			//遍历item并且开始更新订单管理员
			foreach(DataGridItem _item in dgOrderList.Items)
			{
				DropDownList ddlManagers = (DropDownList)_item.FindControl("ddlManagers");				
				myOrder.UpdateOrderManager(int.Parse(dgOrderList.DataKeys[_item.ItemIndex].ToString()), int.Parse(ddlManagers.SelectedValue.Trim()));
			}	
		}	
		#endregion		

		#region "删除订单"
		/// <summary>
		/// Every grid row must contain a CheckBox named deleteCheckbox. After any deletion the grid
		/// returns to the first page; with nothing checked only a message is written.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			OrderDB myOrder = new OrderDB();
			int counter = 0;
			for(int i=0;i<dgOrderList.Items.Count;i++) 
			{
				CheckBox chkTemp = (CheckBox)dgOrderList.Items[i].FindControl("deleteCheckbox");							
				if(chkTemp.Checked) 
				{					
					counter += 1;
					myOrder.DeleteOrderProduct(int.Parse(dgOrderList.DataKeys[i].ToString()));
					myOrder.DeleteOrderReviews(int.Parse(dgOrderList.DataKeys[i].ToString()));
					myOrder.DeleteOrder(int.Parse(dgOrderList.DataKeys[i].ToString()));
				}
			}

			if(counter!=0)
			{
				dgOrderList.CurrentPageIndex = 0;
				BindOrderList();				
			}
			else
				Response.Write(WebUtils.ShowMsg("请先选择订单再进行删除操作"));				
		}
		#endregion

		#region"打印订单"
		private void bt_print_Click(object sender, System.EventArgs e)
		{
			// Opens the print page in a separate window by writing a client-side script into the
			// response.
			Response.Write ( "<script>window.open('OrderListPrint.aspx','print','top=0,left=0, toolbar=no, menubar=no,resizable=yes,location=no,status=no')</script>"); 
		}
		#endregion
	}
}
