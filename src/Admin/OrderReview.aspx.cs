/*
 * Lists order reviews in a paged DataGrid for admins with the "OrderReview" power. Each grid
 * command (edit, cancel, update, delete, page change) first changes the grid state or the database
 * and then calls BindReviews. The grid is bound only on the first load, so without that rebind a
 * postback would not show the new state.
 */
namespace quatetra.Admin
{
	using System;
  using System.Web.UI.WebControls;

	/// <summary>
	/// Summary description for OrderReview.
	/// </summary>
	public class OrderReview : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.Label lbTitle;
    protected System.Web.UI.WebControls.DataGrid dgReviews;

		private void Page_Load(object sender, System.EventArgs e)
		{
      AdminDB existAdmin = new AdminDB();
      if (existAdmin.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID).Power.IndexOf("OrderReview")<0)
      {
        Response.Write(WebUtils.ShowMsg("您没有此权限，请向超级管理员申请"));
        Response.Write(WebUtils.Redirect("Main.aspx"));
        Response.End();
      }

      if (!IsPostBack)
        BindReviews();
		}

    /// <summary>
    /// Hover handlers are attached after DataBind because the grid items exist only once binding
    /// has run.
    /// </summary>
    private void BindReviews()
    {
      OrderReviewDB reviewDB=new OrderReviewDB();

      dgReviews.DataSource=reviewDB.GetOrderReviewsTable();
      dgReviews.DataBind();

      for(int i=0;i<dgReviews.Items.Count;i++)
      {
        dgReviews.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
        dgReviews.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
      }
    }

    /// <summary>
    /// Falls back to the raw ID text when parsing or the lookup throws.
    /// </summary>
    public string GetOrderNo(string orderID)
    {
      try
      {
        OrderDB orderDB=new OrderDB();
        return(orderDB.GetOrderNo(int.Parse(orderID)));
      }
      catch
      {
        return(orderID);
      }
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
      this.dgReviews.PageIndexChanged += new DataGridPageChangedEventHandler(this.dgReviews_PageIndexChanged);
      this.dgReviews.CancelCommand += new DataGridCommandEventHandler(this.dgReviews_CancelCommand);
      this.dgReviews.EditCommand += new DataGridCommandEventHandler(this.dgReviews_EditCommand);
      this.dgReviews.UpdateCommand += new DataGridCommandEventHandler(this.dgReviews_UpdateCommand);
      this.dgReviews.DeleteCommand += new DataGridCommandEventHandler(this.dgReviews_DeleteCommand);
      this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

    private void dgReviews_CancelCommand(object source, DataGridCommandEventArgs e)
    {
      dgReviews.EditItemIndex=-1;
      BindReviews();
    }

    private void dgReviews_DeleteCommand(object source, DataGridCommandEventArgs e)
    {
      // DataKeys is indexed by the row's position on the current page, which gives the review ID.
      int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());

      OrderReviewDB reviewDB = new OrderReviewDB();
      reviewDB.DeleteOrderReview(reviewID);

      // When the last row on a page other than the first is deleted, the grid steps back one page.
      // Otherwise it would rebind to a page index that no longer exists.
      if (dgReviews.Items.Count==1 && dgReviews.CurrentPageIndex>0)
        dgReviews.CurrentPageIndex--;

      BindReviews();
    }

    private void dgReviews_EditCommand(object source, DataGridCommandEventArgs e)
    {
      dgReviews.EditItemIndex=e.Item.ItemIndex;
      BindReviews();
    }

    private void dgReviews_UpdateCommand(object source, DataGridCommandEventArgs e)
    {
      int reviewID=int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
      // The text boxes exist only in the row in edit mode, so the cast assumes that the update
      // comes from that row.
      TextBox txtBody=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtBody");
      TextBox txtReply=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtReply");

      OrderReviewDB reviewDB = new OrderReviewDB();
      reviewDB.UpdateOrderReview(reviewID,txtBody.Text.Trim(),txtReply.Text.Trim());

      // Leaves edit mode before rebinding, so the saved row shows as a normal item.
      dgReviews.EditItemIndex=-1;
      BindReviews();
    }

    private void dgReviews_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
    {
      dgReviews.CurrentPageIndex=e.NewPageIndex;
      BindReviews();
    }
	}
}
