/*
 * Moderates either product reviews or guest messages in one paged grid, chosen by the type query
 * parameter. BindReviews redraws the grid after every edit, update, cancel, delete or page change.
 * GetScore, GetProductName and GetMemberName format values for the grid's templates. Updating can
 * email the reply to the reviewer through email template 5. Bulk delete removes every checked row
 * on the current page.
 */
using System;
using System.Web;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace quatetra.Admin
{
	public class Review : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbTitle;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.DataGrid dgReviews;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				BindReviews();
			}
		}
		#region 定义页面函数
		private void BindReviews()
		{
			ReviewDB oReview = new ReviewDB();

			// Only type=product lists product reviews; any other value, including a missing one,
			// lists guest messages, hides column 1 and changes the title.
			if(Request.QueryString["type"]=="product")
			{
				this.dgReviews.DataSource=oReview.GetProductReviewsTable();
				this.dgReviews.DataBind();
			}
			else
			{
				this.dgReviews.DataSource=oReview.GetGuest();
				this.dgReviews.DataBind();
				dgReviews.Columns[1].Visible=false;
				this.lbTitle.Text="留言管理";
			}
			
			// Hover colours are attached after DataBind, once the grid items exist.
			for(int i=0;i<dgReviews.Items.Count;i++)
			{
				dgReviews.Items[i].Attributes.Add("onMouseOver","this.style.backgroundColor='#EDF6FF'");
				dgReviews.Items[i].Attributes.Add("onMouseOut","this.style.backgroundColor='#f3f3f3'");
			}
			
		}
		/// <summary>
		/// Only type=guest returns an empty string; a score of "0" returns the "none" label, and
		/// for example "4" returns "&lt;br&gt;评分：4".
		/// </summary>
		public string GetScore(string score)
		{
			if(Request.QueryString["type"]=="guest")
				return "";
			else if(score == "0")
				return "<br>评分：无";
			else
				return "<br>评分：" + score ;
		}
		/// <summary>
		/// Any failure, from parsing pId or from the lookup, yields an empty name instead of an
		/// exception.
		/// </summary>
		public string GetProductName(string pId)
		{

			try
			{
				int productId = int.Parse(pId);
				ProductDB productDb = new ProductDB();
				return productDb.GetProductName(productId);
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// "0" shows the anonymous label, and any other value must be numeric or int.Parse throws.
		/// </summary>
		public string GetMemberName(string memberId)
		{
			MemberDB mdb = new MemberDB();
			if(memberId!="0")
				return mdb.GetMemberNameByMemberID(int.Parse(memberId));
			else
				return "匿名";
		}
		#endregion
		
		#region 页面初始化控件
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
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.dgReviews.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.dgReviews_PageIndexChanged);
			this.dgReviews.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_CancelCommand);
			this.dgReviews.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_EditCommand);
			this.dgReviews.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_UpdateCommand);
			this.dgReviews.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgReviews_DeleteCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		#endregion

		private void dgReviews_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The checkbox is looked up only after rebinding, because the edit template's controls
			// exist only once the row is bound in edit mode.
			dgReviews.EditItemIndex = e.Item.ItemIndex;
			BindReviews();
			
			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");

			ReviewDB oReview = new ReviewDB();
			int reviewId = int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			ReviewDetails reviewDetails = oReview.GetReviewDetails(reviewId);
			// A status of 1 ticks the active box; any other status leaves the template's default.
			if(reviewDetails.Status==1)
				cbxActive.Checked = true;
		}

		private void dgReviews_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			dgReviews.EditItemIndex=-1;
			BindReviews();
		}

		private void dgReviews_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int reviewId = int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());
			TextBox txtBody=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtBody");
			TextBox txtReply=(TextBox)dgReviews.Items[e.Item.ItemIndex].FindControl("txtReply");
			CheckBox cbxSendEmail=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxSendEmail");
			CheckBox cbxActive=(CheckBox)dgReviews.Items[e.Item.ItemIndex].FindControl("cbxActive");

			ConfigDB configdb =new ConfigDB();
			ConfigDetails configdetails = configdb.GetSystemConfig();

			// The checkbox maps to status 1 when ticked and 0 otherwise.
			int iActive=0;
			if(cbxActive.Checked)
				iActive=1;
			ReviewDB oReview = new ReviewDB();
			// The stored review is read before saving, and its Email field is the recipient of the
			// reply.
			ReviewDetails reviewDetails = oReview.GetReviewDetails(reviewId);
			oReview.UpdateReview(reviewId,txtBody.Text.Trim(),txtReply.Text.Trim(),iActive);

			if(cbxSendEmail.Checked==true)
				{
				try
				{
					EmailDB DB=new EmailDB();
					EmailDetails details = DB.GetEmailDetails(5);
					// Template 5's Centent text has [Review] and [Reply] replaced with the edited
					// body and reply; a send failure is swallowed so the save still completes.
					WebUtils.SendEMail(reviewDetails.Email,"来自" + configdetails.SiteName + "的留言反馈",details.Centent.Replace("[Review]",txtBody.Text.Trim()).Replace("[Reply]",txtReply.Text.Trim()));
				}
				catch{}
				}

			dgReviews.EditItemIndex=-1;
			BindReviews();
		}

		private void dgReviews_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			int reviewId = int.Parse(dgReviews.DataKeys[e.Item.ItemIndex].ToString());

			ReviewDB oReview = new ReviewDB();
			oReview.DeleteReview(reviewId);
			// If the deleted row was the only one on a later page, the grid steps back one page
			// (for example from page 3 to page 2) so the redraw does not show an empty page.
			if(dgReviews.Items.Count==1 && dgReviews.CurrentPageIndex>0)
				dgReviews.CurrentPageIndex--;
			BindReviews();
			ConfigDB configdb =new ConfigDB();
		}

		private void dgReviews_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			// The page index is set before rebinding so the new page's rows are loaded.
			dgReviews.CurrentPageIndex = e.NewPageIndex;
			BindReviews();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			ReviewDB oReview=new ReviewDB();
			int deleteCounts=0;
			// Only rows on the current page are checked, and DataKeys[i] gives each row's review
			// id.
			for(int i=0;i<this.dgReviews.Items.Count;i++)
			{
				CheckBox cbDelete=(CheckBox)dgReviews.Items[i].FindControl("deleteCheckbox");
				if(cbDelete.Checked==true)
				{
					deleteCounts=deleteCounts+1;
					oReview.DeleteReview(int.Parse(dgReviews.DataKeys[i].ToString()));					
				}
			}
			// If every row on a later page was deleted, the grid steps back one page before
			// redrawing.
			if(deleteCounts==dgReviews.Items.Count && dgReviews.CurrentPageIndex>0)
				dgReviews.CurrentPageIndex--;
			// When nothing was checked, the grid is not rebound and a prompt is shown instead.
			if(deleteCounts!=0)
				BindReviews();
			else
				Response.Write(WebUtils.ShowMsg("请选择留言再进行删除操作"));

		}
	}
}
