/*
 * Serves a login captcha as a GIF. Page_Load picks a random code and stores only CodeHash of it in
 * the LoginCode cookie. It then draws the plain code on a 50x20 white bitmap and writes the image
 * bytes as the whole response, so the code itself reaches the client only as pixels.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace quatetra
{
	/// <summary>
	/// 登录验证码：生成随机码，把它加上 SecurityKey 的 MD5 写入 LoginCode Cookie，并输出验证码图片。
	/// </summary>
	public class CheckCode : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Next excludes its upper bound, so the code is always 1000-9999, four digits.
			string code = new Random().Next(1000, 10000).ToString();
			Response.Cookies.Add(new HttpCookie("LoginCode", CodeHash(code)));

			Bitmap image = new Bitmap(50, 20);
			Graphics g = Graphics.FromImage(image);
			g.Clear(Color.White);
			g.DrawString(code, new Font("Arial", 11, FontStyle.Bold), Brushes.DarkBlue, 2, 1);
			MemoryStream ms = new MemoryStream();
			image.Save(ms, ImageFormat.Gif);
			g.Dispose();
			image.Dispose();

			Response.ClearContent();
			Response.ContentType = "image/gif";
			Response.BinaryWrite(ms.ToArray());
			Response.End();
		}

		// LoginCode Cookie 中保存的值：验证码加上 SecurityKey 的 MD5，Login 用它核对输入的验证码
		public static string CodeHash(string code)
		{
			return new MeltaRoMD5().MD5Encrypt(code + ConfigurationSettings.AppSettings["SecurityKey"], 32);
		}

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
	}
}
