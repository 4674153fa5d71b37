/*
 * Test harness for the site. SiteFixture copies web/ into a temporary directory, skipping .db
 * files and bin directories, picks a free port, starts ./start there under setsid, and polls until
 * Default.aspx answers 200. Tests then reach the site through Browser objects, each with its own
 * cookie jar. A Browser rebuilds WebForms posts from the page's scraped HTML, and Sql changes or
 * reads the copy's SQLite database through python3. SmtpSink collects the mail the site sends, and
 * Shared holds small helpers. Dispose stops the started process group and deletes the copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace quatetra.Tests
{
	// Starts the real site once through ./start, on a free port, serving a copy of web/ with a fresh database.
	public class SiteFixture : IDisposable
	{
		/// <summary>
		/// Root is the directory holding quatetra.csproj; BaseUrl ends in '/' so that relative
		/// paths resolve beneath it.
		/// </summary>
		public readonly string Root, SiteDir, BaseUrl;
		private readonly Process process;

		public SiteFixture()
		{
			Root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(Root, "quatetra.csproj"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
			// A new Guid per fixture keeps each run's copy apart from the others.
			SiteDir = Path.Combine(Path.GetTempPath(), "quatetra-site-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(Root, "web"), SiteDir);
			// Binding to port 0 makes the OS choose a free port; the listener is stopped at once
			// so that ./start can bind the same port.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			BaseUrl = "http://127.0.0.1:" + port + "/";
			// setsid starts ./start in its own session, which is what lets Dispose signal the
			// whole process group by this process's id.
			ProcessStartInfo psi = new ProcessStartInfo("setsid", "./start " + port);
			psi.WorkingDirectory = Root;
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["SITE_DIR"] = SiteDir;
			process = Process.Start(psi);
			// Polls every 500 ms for up to four minutes. A WebException with no response, as when
			// nothing listens yet, is swallowed, and a non-200 answer just keeps waiting; it gives
			// up early if the process has exited.
			DateTime until = DateTime.Now.AddMinutes(4);
			while (true)
			{
				try
				{
					if (new Browser(BaseUrl).Get("Default.aspx").Status == 200) break;
				}
				catch (WebException) { }
				if (DateTime.Now > until || process.HasExited) throw new Exception("the site did not start");
				System.Threading.Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Recursive: .db files are skipped at every level, and so is any directory named bin.
		/// </summary>
		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from))
				if (!f.EndsWith(".db")) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from))
				if (Path.GetFileName(d) != "bin") Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		public Browser NewBrowser() { return new Browser(BaseUrl); }

		/// <summary>
		/// Success is judged the same way as in the tests, by the URL the login post ends at after
		/// redirects.
		/// </summary>
		public bool CanLogIn(string name, string password)
		{
			return NewBrowser().Login(name, password).Url.EndsWith("/Default.aspx");
		}

		private SmtpSink mail;
		// The SMTP listener, started on first use; Config's SmtpServer then points at it.
		public SmtpSink Mail
		{
			get
			{
				// Only the first access starts the listener and rewrites Config, so the SMTP
				// server is set once per fixture.
				if (mail == null)
				{
					mail = new SmtpSink();
					Sql("UPDATE Config SET SmtpServer='127.0.0.1', SmtpMailbox='shop@example.com' WHERE ConfigID=1");
				}
				return mail;
			}
		}

		// A browser logged in as the seeded administrator.
		public Browser Admin()
		{
			Browser b = NewBrowser();
			// The login result is not checked; the browser is returned either way.
			b.Login("admin", "admin");
			return b;
		}

		// Runs SQL on the site's database (test setup and checks).
		public string Sql(string sql)
		{
			// The python one-liner connects to the copy's database, runs the single statement,
			// commits, and prints the rows with '|' between values and a newline between rows. For
			// example, rows (1,'a') and (2,'b') come back as "1|a\n2|b", and statements with no
			// rows give "". Double quotes in sql are backslash-escaped so the statement stays one
			// argument.
			ProcessStartInfo psi = new ProcessStartInfo("python3", "-c \"import sqlite3,sys; c=sqlite3.connect(sys.argv[1]); r=c.execute(sys.argv[2]).fetchall(); c.commit(); print('\\n'.join('|'.join(str(v) for v in row) for row in r))\" \""
				+ Path.Combine(SiteDir, "App_Data/quatetra.db") + "\" \"" + sql.Replace("\"", "\\\"") + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
			{
				// Output is read to the end before WaitForExit, so a full stdout pipe cannot leave
				// the child blocked.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output.Trim();
			}
		}

		public void Dispose()
		{
			// The negative id addresses the process group, so children of ./start get TERM too;
			// the fixture then waits at most ten seconds.
			Process.Start("kill", "-TERM -- -" + process.Id).WaitForExit();
			process.WaitForExit(10000);
			try { Directory.Delete(SiteDir, true); } catch (IOException) { }
		}
	}

	// A small SMTP listener on 127.0.0.1:25 (the port System.Web.Mail uses): keeps every message it is sent.
	public class SmtpSink
	{
		/// <summary>
		/// Each entry is the DATA lines up to the lone "." joined with line breaks. The accept
		/// thread adds under lock(Messages), so readers on other threads should lock it too.
		/// </summary>
		public readonly List<string> Messages = new List<string>();
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 25);

		public SmtpSink()
		{
			listener.Start();
			// A background thread does not keep the test process alive after the tests end.
			new System.Threading.Thread(Accept) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Serves one connection at a time, in order, answering each line as it arrives until QUIT
		/// or a closed stream.
		/// </summary>
		private void Accept()
		{
			while (true)
			{
				using (TcpClient c = listener.AcceptTcpClient())
				using (StreamReader r = new StreamReader(c.GetStream()))
				using (StreamWriter w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
				{
					w.WriteLine("220 sink");
					string line, auth = null;
					while ((line = r.ReadLine()) != null)
					{
						string cmd = line.ToUpper();
						// AUTH LOGIN takes two more lines. After the username line it replies with
						// a second 334 prompt and moves to PASS; after the password line it
						// replies 235 and clears the state. The credentials themselves are
						// ignored, any other AUTH form is accepted at once, and unknown commands
						// get 250.
						if (auth != null) { w.WriteLine(auth == "LOGIN" ? "334 UGFzc3dvcmQ6" : "235 ok"); auth = auth == "LOGIN" ? "PASS" : null; }
						else if (cmd.StartsWith("AUTH LOGIN")) { w.WriteLine("334 VXNlcm5hbWU6"); auth = "LOGIN"; }
						else if (cmd.StartsWith("AUTH")) w.WriteLine("235 ok");
						else if (cmd.StartsWith("DATA"))
						{
							w.WriteLine("354 go");
							StringBuilder m = new StringBuilder();
							while ((line = r.ReadLine()) != null && line != ".") m.AppendLine(line);
							lock (Messages) Messages.Add(m.ToString());
							w.WriteLine("250 ok");
						}
						else if (cmd.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
						else w.WriteLine("250 ok");
					}
				}
			}
		}
	}

	// Helpers the test classes share (imported with "using static quatetra.Tests.Shared;").
	public static class Shared
	{
		// Form fields from name/value pairs.
		public static Dictionary<string, string> F(params string[] kv)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			// Arguments are read in pairs, so F("a","1","b","2") gives {a:1, b:2}; a repeated key
			// keeps the later value.
			for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
			return d;
		}

		// Lower-case hex MD5 of the UTF-8 text.
		public static string Md5(string text)
		{
			StringBuilder sb = new StringBuilder();
			// Two lowercase hex digits per byte, so the result is always 32 characters.
			foreach (byte b in System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}

		// The password as MemberDB stores it (MeltaRoMD5.MD5Encrypt(pwd, 16)).
		public static string Hash(string password) { return Md5(password).Substring(8, 16); }

		// The __doPostBack target of the grid link with the given text in the row that shows the given text.
		public static string RowLink(Page page, string rowText, string linkText)
		{
			// The lazy pattern takes each <tr> up to the first </tr> after it. Each row is
			// HTML-decoded before matching so that encoded quotes in the __doPostBack call become
			// plain ones. linkText is inserted into the pattern as regex text.
			foreach (Match tr in Regex.Matches(page.Html, @"<tr\b.*?</tr>", RegexOptions.Singleline))
			{
				string row = HttpUtility.HtmlDecode(tr.Value);
				Match m = Regex.Match(row, @"__doPostBack\('([^']+)',\s*'[^']*'\)""[^>]*>" + linkText + "<");
				if (row.Contains(rowText) && m.Success) return m.Groups[1].Value;
			}
			throw new Exception("no " + linkText + " link in the row of " + rowText + ":\n" + page);
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<SiteFixture> { }

	public class Page
	{
		/// <summary>
		/// Status and Url describe the final response after any redirects the request followed.
		/// </summary>
		public int Status;
		public string Url, Html;

		public override string ToString() { return Url + "\n" + Html; }
	}

	// A browser: keeps the session cookie, GETs pages and posts WebForms forms back with their fields.
	public class Browser
	{
		/// <summary>
		/// Shared by every request of this browser, it holds the session cookie and the LoginCode
		/// cookie.
		/// </summary>
		public readonly CookieContainer Cookies = new CookieContainer();
		private readonly string baseUrl;

		public Browser(string baseUrl) { this.baseUrl = baseUrl; }

		public Page Get(string path)
		{
			return Send((HttpWebRequest)WebRequest.Create(new Uri(new Uri(baseUrl), path)), null, null);
		}

		public Page Post(string path, IDictionary<string, string> fields)
		{
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> f in fields)
				body.Append((body.Length > 0 ? "&" : "") + HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value ?? ""));
			return Send((HttpWebRequest)WebRequest.Create(new Uri(new Uri(baseUrl), path)), Encoding.UTF8.GetBytes(body.ToString()),
				"application/x-www-form-urlencoded");
		}

		// Posts the page's form back as a browser would: its current fields, the changes given, and the button pressed.
		public Page PostBack(Page page, IDictionary<string, string> changes, string button)
		{
			// Scraped fields come first, then changes override them, and the button's name is
			// added with "x" as the value of the pressed submit control. The form goes to
			// page.Url, the URL the page finally came from.
			Dictionary<string, string> fields = FormFields(page.Html);
			if (changes != null) foreach (KeyValuePair<string, string> c in changes) fields[c.Key] = c.Value;
			if (button != null) fields[button] = "x";
			return Post(page.Url, fields);
		}

		// Posts the form back as multipart/form-data, as a form with file inputs does: its fields, the changes, the button,
		// then every file input of the page in page order with the (file name, content) given for its name, or empty.
		// A value of several lines is sent once per line (the options picked in a multi-select list).
		public Page PostBackFiles(Page page, IDictionary<string, string> changes, string button, IDictionary<string, Tuple<string, byte[]>> files)
		{
			Dictionary<string, string> fields = FormFields(page.Html);
			if (changes != null) foreach (KeyValuePair<string, string> c in changes) fields[c.Key] = c.Value;
			if (button != null) fields[button] = "x";
			string boundary = "----quatetra" + Guid.NewGuid().ToString("N");
			MemoryStream body = new MemoryStream();
			Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
			foreach (KeyValuePair<string, string> f in fields)
				foreach (string v in f.Value.Split('\n'))
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + v + "\r\n");
			foreach (Match m in Regex.Matches(page.Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
			{
				string name = Attr(m.Value, "name");
				Tuple<string, byte[]> file;
				if (name == null || (Attr(m.Value, "type") ?? "").ToLower() != "file") continue;
				// A file input with no entry in files is sent with an empty file name and zero
				// bytes.
				if (files == null || !files.TryGetValue(name, out file)) file = Tuple.Create("", new byte[0]);
				write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"; filename=\"" + file.Item1
					+ "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
				body.Write(file.Item2, 0, file.Item2.Length);
				write("\r\n");
			}
			write("--" + boundary + "--\r\n");
			return Send((HttpWebRequest)WebRequest.Create(page.Url), body.ToArray(), "multipart/form-data; boundary=" + boundary);
		}

		// Posts back as a LinkButton or AutoPostBack control does through __doPostBack.
		public Page DoPostBack(Page page, string target, string argument, IDictionary<string, string> changes = null)
		{
			Dictionary<string, string> all = new Dictionary<string, string>();
			if (changes != null) foreach (KeyValuePair<string, string> c in changes) all[c.Key] = c.Value;
			// These two keys are set after the changes, so they win over any value given there; no
			// button is added.
			all["__EVENTTARGET"] = target;
			all["__EVENTARGUMENT"] = argument;
			return PostBack(page, all, null);
		}

		public static Dictionary<string, string> FormFields(string html)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
			{
				// An input with no type counts as text; buttons and file inputs are left out,
				// since only the pressed button or a real file part is posted.
				string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
				if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
				if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, @"\bchecked\b", RegexOptions.IgnoreCase)) continue;
				// Only checked checkboxes and radios are kept, and a checked checkbox without a
				// value gets "on". When several inputs share a name, as in a radio group, the last
				// kept one wins.
				fields[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : "");
			}
			foreach (Match m in Regex.Matches(html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Groups[1].Value, "name");
				if (name != null) fields[name] = HttpUtility.HtmlDecode(m.Groups[2].Value);
			}
			foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Groups[1].Value, "name");
				if (name == null) continue;
				MatchCollection options = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
				foreach (Match o in options)
					if (Regex.IsMatch(o.Value, @"\bselected\b", RegexOptions.IgnoreCase)) fields[name] = Attr(o.Value, "value");
				if (!fields.ContainsKey(name) && options.Count > 0) fields[name] = Attr(options[0].Value, "value");
			}
			return fields;
		}

		public static string Attr(string tag, string name)
		{
			// Takes the attribute's first occurrence, whether its value is in double quotes,
			// single quotes or bare, and returns the value HTML-decoded, or null when the
			// attribute is absent.
			Match m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
			if (!m.Success) return null;
			return HttpUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
		}

		// Logs in through Login.aspx as its form does (the page's captcha image sets the LoginCode cookie).
		public Page Login(string name, string password)
		{
			// Login.aspx is fetched first, then CheckCode.aspx so that the LoginCode cookie
			// exists. No logincode field is posted, so this path fits the captcha-off setting.
			Get("Login.aspx");
			Get("CheckCode.aspx");
			Dictionary<string, string> f = new Dictionary<string, string>();
			f["memberName"] = name;
			f["memberPass"] = password;
			f["keepLogin"] = "0";
			return Post("Login.aspx", f);
		}

		public Page Send(HttpWebRequest req, byte[] body, string contentType)
		{
			req.CookieContainer = Cookies;
			req.Timeout = 120000;
			if (body != null)
			{
				req.Method = "POST";
				req.ContentType = contentType;
				req.ContentLength = body.Length;
				using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
			}
			HttpWebResponse res;
			// An error status that comes with a response is turned into a Page so tests can assert
			// on it; only failures with no response, such as a refused connection, are rethrown.
			try { res = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e)
			{
				if (e.Response == null) throw;
				res = (HttpWebResponse)e.Response;
			}
			using (res)
			using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
				return new Page { Status = (int)res.StatusCode, Url = res.ResponseUri.ToString(), Html = r.ReadToEnd() };
		}
	}
}
