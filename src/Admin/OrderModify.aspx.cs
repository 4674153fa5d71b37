/*
 * Lets an admin with the "OrderManage" power view one order, given by the OrderID query value, and
 * change its five status flags. On load it reads the order, binds its items to a repeater and
 * builds a status string. The save handler compares the flags stored in the database with the
 * checkboxes and adjusts member score and product storage. It then writes the new flags, emails a
 * warning for products at or below their minimum storage, and reloads the page. Page_Load always
 * runs before btnSave_Click, so the order field is filled for the save.
 */
namespace quatetra.Admin
{
	using System;
	using System.Data;
  using System.Data.OleDb;

	/// <summary>
	/// Summary description for OrderModify.
	/// </summary>
	public class OrderModify : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.Repeater rptOrderItems;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.CheckBox cb1;
    protected System.Web.UI.WebControls.CheckBox cb2;
    protected System.Web.UI.WebControls.CheckBox cb3;
    protected System.Web.UI.WebControls.CheckBox cb4;
    protected System.Web.UI.WebControls.CheckBox cb5;
    protected System.Web.UI.WebControls.TextBox txtMessage;
    /// <summary>
    /// Stays a default instance when no OrderID is given, so the checkboxes then reflect default
    /// values.
    /// </summary>
    public OrderDetails order=new OrderDetails();
    public ConfigDetails config=new ConfigDetails();
    public string orderStatus="";

		private void Page_Load(object sender, System.EventArgs e)
		{
      AdminDB existAdmin = new AdminDB();
      // The power check is a substring search in the admin's Power string. Response.End stops the
      // request when the power is missing.
      if (existAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderManage")<0)
      {
        Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
        Response.Write(WebUtils.Redirect("Main.aspx"));
        Response.End();
      }

      ConfigDB configDB=new ConfigDB();
      config=configDB.GetSystemConfig();

      if (Request.QueryString["OrderID"]!=null)
      {
        OrderDB orderDB = new OrderDB();
        int orderID = int.Parse(Request.QueryString["OrderID"]);
        
        order=orderDB.GetOrderDetails(orderID);

        // The reader is closed only after DataBind, because the repeater reads from it during
        // binding.
        OleDbDataReader dr=orderDB.GetOrderItems(orderID);
        this.rptOrderItems.DataSource=dr;
        this.rptOrderItems.DataBind();
        dr.Close();

        orderStatus += (order.IsConfirmed?"<font color=blue>[" + GetResourceString("OrderConfirmed") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotConfirmed") + "]</font>");
        orderStatus += (order.PayStatus>0?"<font color=blue>[" + GetResourceString("OrderPayed") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotPayed") + "]</font>");
        orderStatus += (order.ShippingStatus>0?"<font color=blue>[" + GetResourceString("OrderShipped") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotShipped") + "]</font>");
        orderStatus += (order.IsFinished?"<font color=blue>[" + GetResourceString("OrderFinished") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotFinished") + "]</font>");
        if (order.IsCancelled)
          orderStatus = "[" + GetResourceString("OrderCancelled") + "]";
      }

      // Checkboxes are set only on the first request, so on postback the user's edits survive and
      // reach btnSave_Click.
      if (!IsPostBack)
      {
        this.cb1.Checked = order.IsConfirmed;
        this.cb2.Checked = (order.PayStatus>0)?true:false;
        this.cb3.Checked = (order.ShippingStatus>0)?true:false;
        this.cb4.Checked = order.IsFinished;
        this.cb5.Checked = order.IsCancelled;
      }
		}

    public string GetResourceString(string str)
    {
      return(WebUtils.GetString(str));
    }

    public string GetItemNames(string orderProductID)
    {
      string itemNames="";
      OrderDB orderDB = new OrderDB();

      // Column ordinal 4 is appended as the item name. Ordinal 5 is a decimal, and a note with its
      // amount is added only when that value is non-zero. An empty reader returns an empty string.
      OleDbDataReader dr=orderDB.GetOrderProductItems(int.Parse(orderProductID));
      if (dr.HasRows)
      {
        itemNames="<font color=blue>";
        while (dr.Read())
          itemNames += dr.GetString(4) + (dr.GetDecimal(5)==0?"":"(加收 " + dr.GetDecimal(5).ToString() + " 元)") + "<br>";
      }
      dr.Close();
      return(itemNames);
    }

    public string GetMemberName(int memberID)
    {
      MemberDB memberDB=new MemberDB();
      return(memberDB.GetMemberDetails(memberID).Name);
    }

    public string GetShippingName(int shippingID)
    {
      ShippingDB shippingDB=new ShippingDB();
      return(shippingDB.GetShippingDetails(shippingID).Name);
    }

    public string GetPaymentName(int paymentID)
    {
      PaymentDB paymentDB=new PaymentDB();
      return(paymentDB.GetPaymentDetails(paymentID).Name);
    }

    public string GetIsDiscount(string isDiscount)
    {
      if (isDiscount=="1")
        return("是");
      else
        return("否");
    }

    /// <summary>
    /// Uses the order loaded in Page_Load. For example, a TotalPrice of 200 and an AdvancePayment
    /// of 50 give 150.00.
    /// </summary>
    public string GetPay()
    {
      decimal temp=order.TotalPrice-order.AdvancePayment;
      return(string.Format("{0:f}",temp));
    }

    public string GetManageHistory()
    {
      if (Request.QueryString["OrderID"]!=null)
      {
        int orderID=int.Parse(Request.QueryString["OrderID"].ToString());
        OrderDB orderDB=new OrderDB();
        return(orderDB.GetOrderManageHistory(orderID));
      }
      else
        return("无订单处理记录");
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    private void btnSave_Click(object sender, System.EventArgs e)
    {
      // Re-reads the order so that the stored flags, not the checkbox values, decide which score
      // and storage changes apply.
      int orderID=int.Parse(Request.QueryString["OrderID"]);

      OrderDB orderDB=new OrderDB();
      OrderDetails orderDetails=orderDB.GetOrderDetails(orderID);

      AdminDB existAdmin = new AdminDB();
      AdminDetails currentAdmin=existAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);

      // The non-short-circuit & evaluates both sides, so the manager lookup always runs. Admins
      // whose Flag is 1 may save only orders whose manager member ID is their own.
      if (currentAdmin.Flag==1 & orderDB.GetOrderManagerMemberID(orderID)!=currentAdmin.MemberID)
      {
        Response.Write(WebUtils.ShowMsg("你没有管理此订单的权限"));
        return;
      }
      
      MemberDB memberDB = new MemberDB();
      ProductDB productDB = new ProductDB();

      //完成时增加会员积分
      if((orderDetails.IsFinished==false) && (cb4.Checked==true))
        memberDB.UpdateMemberScore(order.MemberID,order.Score); //增加会员积分
      
      //作废时减少会员积分
      if((orderDetails.IsFinished==true) && (cb4.Checked==false))
        memberDB.UpdateMemberScore(order.MemberID,-order.Score);

      //发货时减少库存
      if(orderDetails.ShippingStatus!=2 && cb3.Checked)
      {
        // Each item lowers storage by its quantity, so a line with quantity 3 passes -3. This runs
        // only when the stored ShippingStatus is not 2 and the shipped box is checked.
        OleDbDataReader dr=orderDB.GetOrderItems(orderID);
        
        while(dr.Read())
          productDB.UpdateStorage(int.Parse(dr["ProductID"].ToString()),-int.Parse(dr["Quantity"].ToString()));

        dr.Close();
      }

      //(撤消)发货时恢复库存
      if(orderDetails.ShippingStatus==2 && !cb3.Checked)
      {
        // Reverses the decrement by adding each quantity back when a stored status of 2 is
        // unchecked.
        OleDbDataReader dr=orderDB.GetOrderItems(orderID);
          
        while(dr.Read())
          productDB.UpdateStorage(int.Parse(dr["ProductID"].ToString()),int.Parse(dr["Quantity"].ToString()));

        dr.Close();
      }

      //修改订单数据库操作
      orderDB.UpdateOrder(WebUtils.CurrentUser.MemberID,int.Parse(Request.QueryString["OrderID"]),cb1.Checked,(cb2.Checked?2:0),(cb3.Checked?2:0),cb4.Checked,cb5.Checked,"<font color=red>Modified By "+WebUtils.CurrentUser.Name+"("+DateTime.Now.ToString()+")</font><br>" + txtMessage.Text.Trim());

      //检查库存
      OleDbDataReader odr=orderDB.GetOrderItems(orderID);
      // Checks storage after the order update and the storage changes. A product with Storage 5
      // and MiniNum 5 triggers the mail, while a MiniNum of -1 skips the check.
      while(odr.Read())
      {
        // Any exception for one product is swallowed, so the loop continues with the next item.
        try
        {
          ProductDetails prdDetails=productDB.GetProductDetails(int.Parse(odr["ProductID"].ToString()));
          if (prdDetails.MiniNum!=-1 && prdDetails.Storage<=prdDetails.MiniNum)
          {
            EmailDB emailDB = new EmailDB();
            EmailDetails emailDetails=emailDB.GetEmailDetails(4);
            WebUtils.SendEMail(config.Email,"商品库存警告",emailDetails.Centent.Replace("[ProductName]",prdDetails.Name).Replace("[ProductID]",prdDetails.ProductID.ToString()).Replace("[Storage]",prdDetails.Storage.ToString()));
          }
        }
        catch
        {;}
      }
      odr.Close();
      
      Response.Write(WebUtils.ShowMsg("保存成功"));
      // Redirecting back reloads the page, which rebuilds the status string and the checkboxes
      // from the saved data.
      Response.Write(WebUtils.Redirect("OrderModify.aspx?OrderID="+Request.QueryString["OrderID"]));
    }

	}
}
