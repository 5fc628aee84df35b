using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Analysis;
using SyviNia.Vantage.WebModule.Code;
using Xunit;

namespace SyviNia.Tests.Web
{
	/// <summary>
	/// The web module served as README starts it (014's run-site: fastcgi-mono-server4 behind
	/// nginx on 127.0.0.1), on a fresh data folder whose settings name the built-in admin
	/// "admin" / "secret". Stopped again when the tests are done.
	/// </summary>
	public class SiteFixture : IDisposable
	{
		public readonly string BaseUrl;
		private readonly string runDir = Path.Combine(Path.GetTempPath(), "vantage-web-" + Guid.NewGuid().ToString("N"));
		private readonly string script;
		private readonly int port = 18000 + (Process.GetCurrentProcess().Id % 500) * 2;

		public SiteFixture()
		{
			string dir = Path.GetDirectoryName(new Uri(typeof(SiteFixture).Assembly.CodeBase).LocalPath);
			while (!Directory.Exists(Path.Combine(dir, "014_SyviNiaVantageWebModule")))
				dir = Path.GetDirectoryName(dir);
			script = Path.Combine(dir, "014_SyviNiaVantageWebModule", "run-site");
			Start();
			BaseUrl = "http://127.0.0.1:" + port;
		}

		/// <summary>
		/// (Re)starts the site on the settings above, written afresh once the application has ended
		/// (it writes its own settings as it ends).
		/// </summary>
		public void Start()
		{
			Run("stop");
			string data = Path.Combine(runDir, "data");
			Directory.CreateDirectory(data);
			PropertyBag properties = new PropertyBag();
			properties["Configured"] = true;
			properties["AuthMode"] = "BuiltIn";
			properties["AdminUser"] = "admin";
			properties["AdminPass"] = new PasswordHandler(5506461676715658833L).Store("admin", "secret");
			using (XmlWriter writer = XmlWriter.Create(Path.Combine(data, "Vantage Web Module.Settings")))
			{
				writer.WriteStartElement("Settings");
				properties.Write(writer);
				writer.WriteEndElement();
			}

			Run("start");
		}

		/// <summary>
		/// Stops the site as run-site stop does (the application ends) and starts it again.
		/// </summary>
		public void Restart()
		{
			Run("stop");
			Run("start");
		}

		public string DataFile(string name)
		{
			return Path.Combine(runDir, "data", name);
		}

		private void Run(string action)
		{
			ProcessStartInfo info = new ProcessStartInfo("/bin/bash", "\"" + script + "\" " + action);
			info.UseShellExecute = false;
			info.EnvironmentVariables["RUN_DIR"] = runDir;
			info.EnvironmentVariables["WEB_PORT"] = port.ToString();
			info.EnvironmentVariables["FCGI_PORT"] = (port + 1).ToString();
			using (Process process = Process.Start(info))
			{
				if (!process.WaitForExit(90000))
					process.Kill();
			}
		}

		public void Dispose()
		{
			Run("stop");
			try { Directory.Delete(runDir, true); } catch (IOException) { }
		}
	}

	public class SiteTests : IClassFixture<SiteFixture>
	{
		private const string Ns = "http://www.syvinia.com/wsdl/vantagewebmodule";
		private readonly SiteFixture site;
		private readonly CookieContainer cookies = new CookieContainer();

		public SiteTests(SiteFixture site)
		{
			this.site = site;
		}

		private string Send(string path, string method, string contentType, string body, string soapAction, out string finalUrl)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(site.BaseUrl + path);
			request.Method = method;
			request.Timeout = 120000;
			request.CookieContainer = cookies;
			if (soapAction != null)
				request.Headers["SOAPAction"] = "\"" + Ns + "/" + soapAction + "\"";
			if (body != null)
			{
				request.ContentType = contentType;
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				using (Stream stream = request.GetRequestStream())
					stream.Write(bytes, 0, bytes.Length);
			}
			HttpWebResponse response;
			try { response = (HttpWebResponse)request.GetResponse(); }
			catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				finalUrl = response.ResponseUri.ToString();
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// The hidden state fields of a page's form, as the start of the form data to post back.
		/// </summary>
		private static StringBuilder HiddenFields(string page)
		{
			StringBuilder form = new StringBuilder();
			foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				form.Append(m.Groups[1].Value).Append('=').Append(HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value))).Append('&');
			return form;
		}

		/// <summary>
		/// Posts the log-in form of Default.aspx (with its hidden state fields); returns the page
		/// reached.
		/// </summary>
		private string LogIn(string password, out string finalUrl)
		{
			StringBuilder form = HiddenFields(Send("/Default.aspx", "GET", null, null, null, out finalUrl));
			form.Append("usernameBox=admin&passwordBox=").Append(HttpUtility.UrlEncode(password)).Append("&loginButton=Log+in");
			return Send("/Default.aspx", "POST", "application/x-www-form-urlencoded", form.ToString(), null, out finalUrl);
		}

		private XmlDocument Soap(string action, string parameters)
		{
			string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
				+ action + " xmlns=\"" + Ns + "\">" + parameters + "</" + action + "></soap:Body></soap:Envelope>";
			string url;
			XmlDocument document = new XmlDocument();
			document.LoadXml(Send("/Service.asmx", "POST", "text/xml; charset=utf-8", envelope, action, out url));
			return document;
		}

		private static string Value(XmlDocument document, string localName)
		{
			XmlNodeList nodes = document.GetElementsByTagName(localName, Ns);
			if (nodes.Count == 0)
				nodes = document.GetElementsByTagName(localName);
			return nodes.Count > 0 ? nodes[0].InnerText : null;
		}

		[Fact]
		public void LogInPage_AdminGetsWelcome_WrongPasswordRefused()
		{
			string url;
			string refused = LogIn("wrong", out url);
			Assert.Contains("The specified credentials were not accepted.", refused);
			Assert.EndsWith("/Default.aspx", url);

			string welcome = LogIn("secret", out url);
			Assert.EndsWith("/Welcome.aspx", url);
			Assert.Contains("Built-In Administrator", welcome);
		}

		[Fact]
		public void Service_VersionAndLogin()
		{
			Assert.Equal("6", Value(Soap("ModuleServiceVersion", ""), "ModuleServiceVersionResult"));

			XmlDocument refused = Soap("Login", "<username>admin</username><password>wrong</password><computer>test</computer>");
			Assert.Equal("false", Value(refused, "LoginResult"));
			Assert.Equal("The specified credentials were not accepted.", Value(refused, "error"));

			Assert.Equal("true", Value(Soap("Login", "<username>admin</username><password>secret</password><computer>test</computer>"), "LoginResult"));
			Assert.Equal("true", Value(Soap("Heartbeat", ""), "HeartbeatResult"));
		}

		/// <summary>
		/// A table filtered and sorted at once shows the matching rows in order; a column with
		/// empty cells sorts with them last when descending.
		/// </summary>
		[Fact]
		public void WebTable_FilterWithSortShowsMatchingRows_EmptyCellsSortLast()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Site", typeof(string));
			table.Columns.Add("Hits", typeof(long));
			table.Rows.Add("b.com", 5L);
			table.Rows.Add("a.com", DBNull.Value);
			table.Rows.Add("ab.com", 7L);
			table.Rows.Add("c.com", 1L);

			WebTable filtered = new WebTable(new DataView(table));
			filtered.Filter = "a";
			filtered.SortColumn = 0;
			filtered.SortDirection = 1;
			Assert.Equal(2, filtered.Count);
			Assert.Equal("a.com", filtered.Value(0, 0));
			Assert.Equal("ab.com", filtered.Value(1, 0));

			WebTable byHits = new WebTable(new DataView(table));
			byHits.SortColumn = 1;
			byHits.SortDirection = -1;
			string[] order = new string[byHits.Count];
			for (int i = 0; i < order.Length; i++)
				order[i] = (string)byHits.Value(i, 0);
			Assert.Equal(new[] { "ab.com", "b.com", "c.com", "a.com" }, order);
		}

		/// <summary>
		/// A summary whose key column follows a date or total column, with empty totals: the row
		/// path is named by the key, and the alias view merges the rows per group.
		/// </summary>
		[Fact]
		public void AnalysisTable_KeyAfterOtherColumns_PathNameAndAliasMerge()
		{
			QueryDataTable first = new QueryDataTable(new QueryDefinition(typeof(SyviNia.Tests.Reports.WebHit), new[]
			{
				new Column("[DateTime]", "First", Aggregate.Min),
				new Column("[User]", "User", Aggregate.None),
			}));
			first.Columns.Add("First", typeof(DateTime));
			first.Columns.Add("User", typeof(string));
			first.Rows.Add(new DateTime(2024, 1, 2), "alice");
			AnalysisRoot root = new AnalysisRoot("Users", typeof(SyviNia.Tests.Reports.WebHit), new Guid[0], "", new SummaryInfo[0], new AggregateInfo[0]);
			Assert.Equal("alice", new AnalysisState(null, root).BuildPath(root.RootPath, "Users", new DataView(first), new[] { 0 }).Name);

			QueryDataTable bytes = new QueryDataTable(new QueryDefinition(typeof(SyviNia.Tests.Reports.WebHit), new[]
			{
				new Column("[Bytes]", "Bytes", Aggregate.Sum),
				new Column("[User]", "User", Aggregate.None),
			}));
			bytes.Columns.Add("Bytes", typeof(long));
			bytes.Columns.Add("User", typeof(string));
			bytes.Rows.Add(DBNull.Value, "alice");
			bytes.Rows.Add(100L, "bob");
			bytes.Rows.Add(DBNull.Value, "dave");
			bytes.Rows.Add(50L, "carol");
			Aliases aliases = new Aliases();
			aliases.Add(new StringAlias("Departments", null, "", new[]
			{
				new StringAliasEntry("Staff", new[] { "alice", "bob", "dave" }),
				new StringAliasEntry("Sales", "carol"),
			}));
			FieldInfo field = typeof(VantageWeb).GetField("aliases", BindingFlags.NonPublic | BindingFlags.Static);
			field.SetValue(null, aliases);
			try
			{
				AliasedQueryDataTable aliased = AliasedQueryDataTable.Apply("Departments", bytes);
				Assert.Equal(2, aliased.Rows.Count);
				Assert.Equal(100L, aliased.Rows.Find("Staff")["Bytes"]);
				Assert.Equal(50L, aliased.Rows.Find("Sales")["Bytes"]);
			}
			finally
			{
				field.SetValue(null, null);
			}
		}

		/// <summary>
		/// A template analysis made for 1-2 January from a template whose root keeps hits over 10
		/// bytes: the saved analysis's filter keeps only the hit that passes both.
		/// </summary>
		[Fact]
		public void CreateTemplateTask_SavedFilterKeepsDateRangeAndTemplateFilter()
		{
			string data = Path.Combine(Path.GetTempPath(), "vantage-task-" + Guid.NewGuid().ToString("N"));
			Guid guid = Guid.NewGuid();
			Storage storage = Storage.Create(Path.Combine(data, "Storages", guid.ToString()));
			storage.CreateTable(typeof(SyviNia.Tests.Reports.WebHit));
			using (StorageImporter importer = storage.GetImporter())
				foreach (int[] hit in new[] { new[] { 1, 100 }, new[] { 1, 5 }, new[] { 3, 100 } })
					importer.Write(new SyviNia.Tests.Reports.WebHit { DateTime = new DateTime(2020, 1, hit[0], 10, 0, 0), Host = "a.com", User = "alice", Bytes = hit[1] });
			storage.Commit();
			Directory.CreateDirectory(Path.Combine(data, "Analyses"));

			Type paths = typeof(VantageWeb).Assembly.GetType("SyviNia.Vantage.WebModule.Code.VantagePaths");
			object dataPaths = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(paths);
			paths.GetField("dataPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dataPaths, data);
			WebStorages storages = new WebStorages();
			storages.Add("hits", guid, new[] { typeof(SyviNia.Tests.Reports.WebHit) }, new DateTime(2020, 1, 1), new DateTime(2020, 1, 3), new Organization.Access(), "");
			string[] names = { "paths", "settings", "storages", "analyses" };
			object[] values = { dataPaths, new Settings(), storages, new WebAnalyses() };
			object[] saved = new object[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				FieldInfo field = typeof(VantageWeb).GetField(names[i], BindingFlags.NonPublic | BindingFlags.Static);
				saved[i] = field.GetValue(null);
				field.SetValue(null, values[i]);
			}
			try
			{
				LoginInfo admin = (LoginInfo)typeof(LoginInfo).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null).Invoke(new object[] { "admin" });
				typeof(LoginInfo).GetField("isAdmin", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(admin, true);
				AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode(null, "root", null, new FilterDefinition("[Bytes] > 10"));
				new AnalysisTemplateTreeNode(root, "Hosts", new QueryDefinition(typeof(SyviNia.Tests.Reports.WebHit), new[]
				{
					new Column("[Host]", "Host", Aggregate.None),
					new Column(Column.All, "Hits", Aggregate.Count),
				}), new FilterDefinition());
				AnalysisTemplate template = new AnalysisTemplate("Hosts", new Tree(root, typeof(AnalysisTemplateTreeNode)), typeof(SyviNia.Tests.Reports.WebHit));

				new CreateTemplateTask(admin, new DateTime(2020, 1, 1), new DateTime(2020, 1, 2), "", template).Process();

				AnalysisRoot analysis = (AnalysisRoot)XmlSupport.Read(Directory.GetFiles(Path.Combine(data, "Analyses"))[0], typeof(AnalysisRoot));
				int kept = 0;
				using (MultiStorageMultiTableReader reader = new MultiStorageMultiTableReader(new[] { storage }, typeof(SyviNia.Tests.Reports.WebHit), analysis.Filter))
					while (reader.MoveNext())
						kept++;
				Assert.Equal(1, kept);
			}
			finally
			{
				for (int i = 0; i < names.Length; i++)
					typeof(VantageWeb).GetField(names[i], BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, saved[i]);
				Directory.Delete(data, true);
			}
		}

		/// <summary>
		/// Options > Users: a group's Report permission set to Deny and saved with "Apply to
		/// children" holds for the group, and a person in a subgroup who allowed it before now
		/// inherits the Deny.
		/// </summary>
		[Fact]
		public void UsersPage_SavedPermissionHoldsForGroupAndItsChildren()
		{
			Organization organization = new Organization();
			organization.Add(new Organization.Person { Name = "carol", GroupPath = new[] { "Staff", "Team" } });
			XmlSupport.Write(site.DataFile("Vantage Web Module.Organization"), organization);
			PermissionSet permissions = new PermissionSet();
			permissions.ByQualified("person:carol")["Report"] = PermissionMode.Allow;
			XmlSupport.Write(site.DataFile("Vantage Web Module.Permissions"), permissions);
			site.Restart();
			string url;
			LogIn("secret", out url);
			string page = Send("/Options/Users.aspx", "GET", null, null, null, out url);
			Func<string, string> select = node => Send("/Options/Users.aspx", "POST", "application/x-www-form-urlencoded", HiddenFields(page)
				.Replace("__EVENTTARGET=&", "__EVENTTARGET=ctl00%24ContentPlaceHolder1%24usersTree&").Replace("__EVENTARGUMENT=&", "__EVENTARGUMENT=sel%7C" + node + "&").ToString(), null, out url);

			page = select("0");
			StringBuilder form = HiddenFields(page);
			foreach (Match m in Regex.Matches(page, "name=\"([^\"]+)\" value=\"(PermissionRadio\\d+)\" checked"))
				form.Append(HttpUtility.UrlEncode(m.Groups[1].Value)).Append('=').Append(m.Groups[1].Value.EndsWith("$Report") ? "PermissionRadio15" : m.Groups[2].Value).Append('&');
			form.Append("ctl00%24ContentPlaceHolder1%24childInheritBox=on&ctl00%24ContentPlaceHolder1%24saveButton=Save");
			page = Send("/Options/Users.aspx", "POST", "application/x-www-form-urlencoded", form.ToString(), null, out url);
			Assert.Contains("value=\"PermissionRadio15\" checked=\"checked\"", page);

			page = select("0_0_0");
			Assert.Contains(">carol<", page);
			Assert.Contains("value=\"PermissionRadio15\" checked=\"checked\"", page);
		}

		/// <summary>
		/// The Proxy page leaves writing the settings file to the application's end: once run-site
		/// stop has ended the application, the saved proxy is in the file.
		/// </summary>
		[Fact]
		public void ProxyPage_SavedProxyIsInTheSettingsFileAfterTheApplicationEnds()
		{
			string url;
			LogIn("secret", out url);
			StringBuilder form = HiddenFields(Send("/Options/Proxy.aspx", "GET", null, null, null, out url));
			form.Append("ctl00%24ContentPlaceHolder1%24proxy=proxySpecifiedRadio&ctl00%24ContentPlaceHolder1%24proxyHostBox=proxy.test")
				.Append("&ctl00%24ContentPlaceHolder1%24proxyPortBox=3128&ctl00%24ContentPlaceHolder1%24saveButton=Save");
			Assert.Contains("Proxy options saved", Send("/Options/Proxy.aspx", "POST", "application/x-www-form-urlencoded", form.ToString(), null, out url));

			site.Restart();
			XmlDocument settings = new XmlDocument();
			settings.Load(site.DataFile("Vantage Web Module.Settings"));
			Assert.Equal("proxy.test", settings.SelectSingleNode("//property[@name='ProxyHost']")?.InnerText);
			Assert.Equal("3128", settings.SelectSingleNode("//property[@name='ProxyPort']")?.InnerText);
		}

		/// <summary>
		/// A fresh data folder holds no registration, so the evaluation counts as over: transfers
		/// and new reports are refused with a SOAP fault, and no report is stored.
		/// </summary>
		[Fact]
		public void Service_TransferAndCreateReport_RefusedWhileUnlicensed()
		{
			Assert.Equal("true", Value(Soap("Login", "<username>admin</username><password>secret</password><computer>test</computer>"), "LoginResult"));

			Assert.Contains("Web Module has expired", Value(Soap("TransferOpen", "<direction>Upload</direction>"), "faultstring"));
			Assert.Contains("Web Module has expired", Value(Soap("CreateReport",
				"<title>t</title><type>Analysis</type><attribution></attribution><uploadGuid>"
				+ Guid.NewGuid() + "</uploadGuid>"), "faultstring"));
		}

		/// <summary>
		/// Options > Maintenance > "Reset initial configuration state" clears the configured flag:
		/// the first-run wizard shows again. The site is then started afresh for the other tests.
		/// </summary>
		[Fact]
		public void Maintenance_ResetLink_ShowsFirstRunWizardAgain()
		{
			string url;
			LogIn("secret", out url);
			string page = Send("/Options/Maintenance.aspx", "GET", null, null, null, out url);
			string link = HttpUtility.HtmlDecode(Regex.Match(page, "href=\"([^\"]*resetinitwizard[^\"]*)\"").Groups[1].Value);
			try
			{
				Send(new Uri(new Uri(url), link).PathAndQuery, "GET", null, null, null, out url);
				Send("/", "GET", null, null, null, out url);
				Assert.EndsWith("/Options/Initial/", url);
			}
			finally
			{
				site.Start();
			}
		}

		/// <summary>
		/// Options > Application Log shows a log-in name as text: a name with a less-than sign in
		/// it stays whole instead of opening markup.
		/// </summary>
		[Fact]
		public void ApplicationLog_ShowsLogInNameAsText()
		{
			Soap("Login", "<username>bob&lt;smith</username><password>wrong</password><computer>test</computer>");
			string url;
			LogIn("secret", out url);
			Assert.Contains("username &#39;bob&lt;smith&#39;", Send("/Options/ViewApplog.aspx", "GET", null, null, null, out url));
		}
	}
}
