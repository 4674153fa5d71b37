/*
 * Loads the system configuration and the current admin's record for the admin menu. It also offers
 * two helpers: GetUrl falls back to VisitStat.aspx for an empty URL, and IsPowerIncluded tells
 * whether the admin's Power string contains a given right.
 */
namespace quatetra.Admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OleDb;
	using quatetra;
    using PayPal.Web.Controls;
	
	/// <summary>
	///		Left 的摘要说明。
	/// </summary>
	public class Left : System.Web.UI.Page
	{
		public ConfigDetails config=new ConfigDetails();
        public AdminDetails admin = new AdminDetails();

		private void Page_Load(object sender, System.EventArgs e)
		{
			ConfigDB cDB = new ConfigDB(); 
			config=cDB.GetSystemConfig();
            AdminDB adminDB = new AdminDB();
            // Both public fields are replaced here. IsPowerIncluded reads admin, so it reflects
            // the current user only after Page_Load has run.
            admin = adminDB.GetAdminDetailsFromMemberID(WebUtils.CurrentUser.MemberID);	
		}

        public string GetUrl(string url)
        {
			if (url=="") 
				return "VisitStat.aspx";
			else
				return url;
        }

        public bool IsPowerIncluded(string power)
        {
            // A culture-sensitive substring test: a right matches if its text appears anywhere in
            // Power.
            if (admin.Power.IndexOf(power)>=0)
                return true;
            else
                return false;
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
	}
}
