/*
 * Handles a payment gateway's return call. It reads the order number, status, amount, currency,
 * remarks and digest from the request, checks the digest against the configured key, and sets
 * status_msg from the outcome; no order is updated here.
 */
using System;
using System.Data;
using System.Web;
using System.Security.Cryptography;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using cn.com.chinabank.CBSecurity;

namespace quatetra
{
	/// <summary>
	///
	/// PayOnlineReceive 的摘要说明
	/// 此页面必须通过页面地址http://www.你的域名.cn/admin/PayOnlineReceive.aspx直接访问
	/// 否则网银在线平台会拒绝接收此页面所反馈的支付信息
	/// </summary>
	public class PayOnlineReceive : System.Web.UI.Page
	{
		//页面返回参数
		protected string v_oid;			//商户的定单号码，需要时可以返回
		protected string v_pstatus;
		protected string v_pstring; 
		protected string v_pmode;
		protected string v_md5str; 
		protected string v_amount; 		//订单支付金额
		protected string v_moneytype;
		protected string remark1;
		protected string remark2;
		
		protected string status_msg;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, EventArgs e)
		{
			v_oid=Request["v_oid"]; 		//获得订单号
			v_pstatus=Request["v_pstatus"];
			v_pstring=Request["v_pstring"];
			v_pmode=Request["v_pmode"];
			v_md5str=Request["v_md5str"];
			v_amount=Request["v_amount"];
			v_moneytype=Request["v_moneytype"];
			remark1=Request["remark1"];
			remark2=Request["remark2"];

			//验证MD5摘要
			//MD5加密规则：md5(v_oid+v_pstatus+v_amount+v_moneytype+key)
			//在商户管理平台上的【MD5私钥】文本框中填写的内容
			//而不是网银平台登陆密钥
			
			string md5_str = v_oid+v_pstatus+v_amount+v_moneytype+System.Configuration.ConfigurationSettings.AppSettings["PayOnlineMD5Key"];
						
			bool md5Result = MD5Util.verifyMD5(md5_str,v_md5str);
			int payStatus;
			try
			{
				// A non-numeric status and a failed digest both end as -1, so either case yields
				// the digest-error message.
				payStatus=Int32.Parse(v_pstatus);	//交易状态
				if (!md5Result)
				{
					payStatus=-1;
				}
			}
			catch
			{
				payStatus=-1;
			}		
			
			switch(payStatus)
			{
				case -1:
					status_msg = "MD5校验码错误！";
					break;
				// Status codes 20 and 30 both show the gateway's own text from v_pstring.
				case 20:
					status_msg = v_pstring;
					break;
				case 30:
					status_msg = v_pstring;
					break;
				// Any other code returns with status_msg left null.
				default:
					return;
			}
		
		}

		public string GetResourceString(string str)
		{
			return WebUtils.GetString(str);
		}
	}
}
