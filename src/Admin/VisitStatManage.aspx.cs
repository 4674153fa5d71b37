/*
 * Admin page for the visit-statistics settings: tool name, stats code and login URL. On the first
 * request Page_Load copies the stored values from ConfigDB.GetSystemConfig into the controls. The
 * radio handlers set lbName and txtLoginLine to preset values. btnSave_Click saves lbName, txtCode
 * and the trimmed URL through UpdateConfig, so lbName carries the radio choice through to the
 * save. btnCancel_Click blanks the controls and saves empty strings.
 */
namespace quatetra.Admin {
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class VisitStatManage : System.Web.UI.Page {
		protected System.Web.UI.WebControls.RadioButton rb1;
		protected System.Web.UI.WebControls.RadioButton rb2;
		protected System.Web.UI.WebControls.TextBox txtCode;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Label lbName;
		protected System.Web.UI.WebControls.TextBox txtLoginLine;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.WebControls.RadioButton rb4;
		protected System.Web.UI.WebControls.RadioButton rb3;

		private void Page_Load(object sender, System.EventArgs e) {
			// This runs only on the first request, so a postback keeps the user's edits instead of
			// reloading the stored values.
			if (!IsPostBack) {
				ConfigDB configDB = new ConfigDB();
				ConfigDetails systemConfig = configDB.GetSystemConfig();
				this.txtCode.Text = systemConfig.StatsCode;
				this.txtLoginLine.Text = systemConfig.StatsLoginUrl;
				// rb4 is not compared, so a stored name that matches none of rb1 to rb3 leaves
				// those three unchecked while lbName still shows it.
				this.rb1.Checked = (this.rb1.Text == systemConfig.StatsToolName) ? true : false;
				this.rb2.Checked = (this.rb2.Text == systemConfig.StatsToolName) ? true : false;
				this.rb3.Checked = (this.rb3.Text == systemConfig.StatsToolName) ? true : false;
				this.lbName.Text = systemConfig.StatsToolName;
			}
		}

	#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.rb1.CheckedChanged += new System.EventHandler(this.rb1_CheckedChanged);
			this.rb2.CheckedChanged += new System.EventHandler(this.rb2_CheckedChanged);
			this.rb3.CheckedChanged += new System.EventHandler(this.rb3_CheckedChanged);
			this.rb4.CheckedChanged += new System.EventHandler(this.rb4_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// When the selection changed, ASP.NET raises this before btnSave_Click in the same
		/// postback. The preset URL therefore replaces any URL typed by hand before it is saved.
		/// </summary>
		private void rb1_CheckedChanged(object sender, System.EventArgs e) {
			this.lbName.Text = "我要啦-流量统计";
			this.txtLoginLine.Text = "http://www.51.la/login.asp";
		}

		private void rb2_CheckedChanged(object sender, System.EventArgs e) {
			this.lbName.Text = "武林榜-流量统计";
			this.txtLoginLine.Text = "http://www.50bang.com";
		}

		private void rb3_CheckedChanged(object sender, System.EventArgs e) {
			this.lbName.Text = "一统统计";
			this.txtLoginLine.Text = "http://beta.1tong.com.cn/?m=index";
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			ConfigDB configDB = new ConfigDB();
			configDB.UpdateConfig(1, this.lbName.Text, this.txtCode.Text, this.txtLoginLine.Text.Trim());
			Response.Write(WebUtils.ShowMsg("保存成功"));
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.txtCode.Text = "";
			this.txtLoginLine.Text = "";
			this.rb1.Checked = false;
			this.rb2.Checked = false;
			this.rb3.Checked = false;
			this.lbName.Text = "";
			ConfigDB configDB = new ConfigDB();
			configDB.UpdateConfig(1, "", "", "");
			Response.Write(WebUtils.ShowMsg("清除成功"));
		}

		/// <summary>
		/// Clears the URL so that one can be typed for a tool that has no preset.
		/// </summary>
		private void rb4_CheckedChanged(object sender, System.EventArgs e) {
			this.lbName.Text = "其它";
			this.txtLoginLine.Text = "";
		}
	}
}
