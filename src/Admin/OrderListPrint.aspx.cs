/*
 * Prints a list of orders found by the search keys held in Session["keys"], which are passed to
 * OrderDB.SearchOrdersTable and bound to the grid on each load. The public Get* helpers take
 * string field values from the grid's binding expressions and turn them into display text. They do
 * this by parsing IDs and looking up shipping, payment and member records, or by building an HTML
 * status string.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace quatetra.Admin
{
	/// <summary>
	/// Summary description for OrderListPrint.
	/// </summary>
	public class OrderListPrint : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.DataGrid dgOrderList;

    private void Page_Load(object sender, System.EventArgs e)
    {
        // Without keys in session nothing is bound, so the grid renders empty.
        if (Session["keys"]!=null)
            bind(Session["keys"].ToString());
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
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    public void bind(string keys)
    {
      OrderDB orderDB=new OrderDB();
      MemberDB memberDB=new MemberDB();

      DataTable dt;
      // Only the first table of the returned DataSet is shown.
      dt=orderDB.SearchOrdersTable(keys).Tables[0];

      dgOrderList.DataSource=dt;
      dgOrderList.DataBind();
    }

    /// <summary>
    /// Parses both strings as decimals and formats the difference fixed-point. For example, "100.5"
    /// and "30" give 70.50 under a culture with two decimal digits. Non-numeric input throws
    /// FormatException.
    /// </summary>
    public string GetPay(string total,string advance)
    {
      return string.Format("{0:f}",decimal.Parse(total)-decimal.Parse(advance));
    }

    public string GetShippingName(string shippingID)
    {
      ShippingDB shippingDB=new ShippingDB();
      return(shippingDB.GetShippingDetails(int.Parse(shippingID)).Name);
    }

    public string GetPaymentName(string paymentID)
    {
      PaymentDB paymentDB=new PaymentDB();
      return(paymentDB.GetPaymentDetails(int.Parse(paymentID)).Name);
    }

    public string GetMemberName(string memberID)
    {
      MemberDB memberDB=new MemberDB();
      return(memberDB.GetMemberDetails(int.Parse(memberID)).Name);
    }

    /// <summary>
    /// Starts from a fixed default name and keeps it whenever the lookup or the int parse throws,
    /// because the empty catch swallows every exception.
    /// </summary>
    public string GetMember(string orderID)
    {
      string memberName="未指定跟单员";
      OrderDB orderDB=new OrderDB();

      try
      {
        int memberID=orderDB.GetOrderManagerMemberID(int.Parse(orderID));
        MemberDB memberDB=new MemberDB();
        memberName=memberDB.GetMemberNameByMemberID(memberID);

      }
      catch
      {;}

      return(memberName);
    }

    /// <summary>
    /// Builds four bracketed segments, blue when a flag is set and red when it is not. A confirmed
    /// but unpaid, unshipped and unfinished order yields one blue and three red segments. PayStatus
    /// and ShippingStatus count as set when greater than zero.
    /// </summary>
    public string GetStatus(string orderID)
    {
      OrderDB orderDB = new OrderDB();
      OrderDetails orderDetails = orderDB.GetOrderDetails(int.Parse(orderID));

      string orderStatus="";
      orderStatus += (orderDetails.IsConfirmed?"<font color=blue>[" + GetResourceString("OrderConfirmed") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotConfirmed") + "]</font>");
      orderStatus += (orderDetails.PayStatus>0?"<font color=blue>[" + GetResourceString("OrderPayed") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotPayed") + "]</font>");
      orderStatus += (orderDetails.ShippingStatus>0?"<font color=blue>[" + GetResourceString("OrderShipped") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotShipped") + "]</font>");
      orderStatus += (orderDetails.IsFinished?"<font color=blue>[" + GetResourceString("OrderFinished") + "]</font>":"<font color=red>[" + GetResourceString("OrderNotFinished") + "]</font>");
      // A cancelled order replaces the whole string with a single uncoloured segment.
      if (orderDetails.IsCancelled)
        orderStatus = "[" + GetResourceString("OrderCancelled") + "]";

      return(orderStatus);
    }

    public string GetResourceString(string str)
    {
      return(WebUtils.GetString(str));
    }
	}
}
