/*
 * Renders approved links in two ways. GetLinks builds one HTML string with a vertically scrolling
 * marquee of logo or text links, and BindLinkList binds the same rows to dlLinks. Page_Load loads
 * config, which gives GetLinks the logo height and width. Enc and SafeUrl escape the text and
 * allow only some URL schemes.
 */
namespace quatetra.Modules {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    ///		Link 的摘要说明。
    /// </summary>
    public class Link : System.Web.UI.UserControl {
        protected System.Web.UI.WebControls.DataList dlLink;
        protected System.Web.UI.WebControls.DataList dlLinks;

        public string GetResourceString(string str) {
            return WebUtils.GetString(str);
        }

        public ConfigDetails config = new ConfigDetails();

        private void Page_Load(object sender, System.EventArgs e) {
            // 在此处放置用户代码以初始化页面
            ConfigDB cfg = new ConfigDB();
            config = cfg.GetSystemConfig();
        }

        public string GetLinks() {
            LinkDB ld = new LinkDB();
            string links = "<marquee direction=up onmouseover=this.stop() onmouseout=this.start() scrollamount=1 scrolldelay=4 width=100%><table width=100% cellspacing=0 cellpadding=0><tr><td align=center>";
            // "pass" and 1 go to GetLinks, the same arguments that BindLinkList uses.
            System.Data.OleDb.OleDbDataReader dr = ld.GetLinks("pass", 1);
            while (dr.Read()) {
                // A non-empty Logo gives an image link sized from config; otherwise the link shows
                // the Name text. Url and Logo go through SafeUrl and then Enc, and Remark and Name
                // go through Enc, before being placed inside single-quoted attributes.
                if (dr["Logo"].ToString() != "")
                    links += "<a href='" + Enc(SafeUrl(dr["Url"].ToString())) + "' target=_blank title='" + Enc(dr["Remark"].ToString()) + "'><img src='" + Enc(SafeUrl(dr["Logo"].ToString())) + "' border='0' hight=" + config.LinkLogoHeight + " width=" + config.LinkLogoWidth + "></a><br>";
                else
                    links += "<a href='" + Enc(SafeUrl(dr["Url"].ToString())) + "' target=_blank title='" + Enc(dr["Remark"].ToString()) + "'>" + Enc(dr["Name"].ToString()) + "</a><br>";
            }
            dr.Close();
            links += "</td></tr></table></marquee>";
            return links;

        }
        private static string Enc(string s) {
            // HTML-encodes the text, and the Replace turns any remaining single quote into &#39;,
            // so a value such as O'Neil cannot end a single-quoted attribute early.
            return HttpUtility.HtmlEncode(s).Replace("'", "&#39;");
        }

        private static string SafeUrl(string url) {
            string u = url.Trim();
            int colon = u.IndexOf(':');
            if (colon < 0) return u;
            int stop = u.IndexOfAny(new char[] { '/', '?', '#' });
            if (stop >= 0 && stop < colon) return u;
            string scheme = u.Substring(0, colon).ToLowerInvariant();
            if (scheme == "http" || scheme == "https" || scheme == "ftp" || scheme == "mailto") return u;
            return "#";
        }

        public string GetTitlePic(string picMember, string title) {
            string pic;
            // Returns an img tag when a picture path is set, otherwise the title in a span; a path
            // of only spaces counts as empty.
            if (picMember.Trim() != "") {
                pic = "<img src=" + picMember + " border=0 alt=" + title + ">";
            } else {
                pic = "<span class=tt>" + title + "</span>";
            }
            return pic;
        }
        public string GetFrameCss(string cssMember, string defaultCss) {
            return cssMember.Trim() == "" ? defaultCss : cssMember;
        }

        /// <summary>
        /// 绑定友情链接
        /// </summary>
        public void BindLinkList() {
            LinkDB ld = new LinkDB();
            System.Data.OleDb.OleDbDataReader dr = ld.GetLinks("pass", 1);
            dlLinks.DataSource = dr;
            dlLinks.DataBind();
            // The reader is closed after DataBind has copied the rows into the list items.
            dr.Close();

        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
