using System;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using SyviNia.Analyzer.Classes;
using SyviNia.Tests.Web;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// The Analyzer's web module client, as the Web Module module's connect dialog uses it, against
	/// the site run-site starts on 127.0.0.1 (admin / secret, no licence installed).
	/// </summary>
	public class WebModuleTests : IClassFixture<SiteFixture>, IDisposable
	{
		private readonly string root = Path.Combine(Path.GetTempPath(), "an-web-" + Guid.NewGuid().ToString("N"));
		private readonly SiteFixture site;

		public WebModuleTests(SiteFixture site)
		{
			this.site = site;
			// XDG paths send settings and data into the temporary root.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
			// The program starts once a process; each test starts it again, without the last start's storages and roles.
			SyviNia.Analyzer.Analyzer.Storages.Clear();
			// Fresh roles keep one test's role changes out of the next.
			SyviNia.Analyzer.Analyzer.RolesCollection = new SyviNia.Common.Roles();
			SyviNia.Analyzer.Analyzer.Initialize();
			// This keeps module start-up from checking for updates.
			SyviNia.Analyzer.Analyzer.Options.SetBoolean("CheckUpdatesOnStart", false);
		}

		public void Dispose()
		{
			SyviNia.Analyzer.Analyzer.TaskManager.Close();
			try { Directory.Delete(root, true); } catch (IOException) { }
		}

		[Fact]
		public void ConnectsAsAdmin_PublishingRefusedWhileUnlicensed()
		{
			// Authority is the site's host:port.
			WebModuleClient client = new WebModuleClient(new Uri(site.BaseUrl).Authority, false, "", "admin", "secret", false);
			client.Connect();
			try
			{
				Assert.True(client.Connected);
				Assert.Equal("Built-In Administrator", client.LoginName);
				Assert.NotEqual("Not available", client.Build);

				// The site refuses report creation while unlicensed, and the refusal surfaces as a
				// SoapException.
				SoapException refused = Assert.Throws<SoapException>(() => client.Service.CreateReport("t", SyviNia.Analyzer.VantageWebModule.ReportType.Analysis,
					new SyviNia.Analyzer.VantageWebModule.Access { Everybody = true }, "", Guid.NewGuid()));
				Assert.Contains("Web Module has expired", refused.Message);
			}
			finally
			{
				client.Disconnect();
			}
		}

		[Fact]
		public void PurgeAndPermissionDownloadRefusedWhileUnlicensed()
		{
			WebModuleClient client = SyviNia.Analyzer.Analyzer.WebModuleServers.Add(new Uri(site.BaseUrl).Authority, false, "", "admin", "secret");
			try
			{
				client.Connect();
				// Connect does not throw here. The refusal is kept in TransferError.
				Assert.Contains("Web Module has expired", client.TransferError.Message);

				SyviNia.Analyzer.Classes.Tasks.WebModulePurgeTask task = new SyviNia.Analyzer.Classes.Tasks.WebModulePurgeTask();
				task.Settings.Servers = new[] { client.Server };
				task.Settings.PurgeAnalyses = task.Settings.PurgeReports = task.Settings.PurgeStorages = true;
				// The purge fails, and its synopsis passes on the server's message.
				Assert.False(SyviNia.Analyzer.Analyzer.TaskManager.RunUnthreaded(task));
				Assert.Contains(task.Synopsis.Entries.Cast<SyviNia.Common.SynopsisEntry>(), m => m.Text.Contains("Web Module has expired"));
			}
			finally
			{
				client.Disconnect();
				// Removing the client keeps the shared server list clean for later tests.
				SyviNia.Analyzer.Analyzer.WebModuleServers.Clients.Remove(client);
			}
		}

		/// <summary>Manage Roles, from the Web Module module on fresh settings, opens with the default role chosen.</summary>
		[Fact]
		public void ManageRolesOpensOnFreshSettings()
		{
			SyviNia.Analyzer.Analyzer.CreateModules();
			SyviNia.Analyzer.AnalyzerForm main = SyviNia.Analyzer.Analyzer.CreateMainForm();
			main.Show();
			main.ActiveModule = SyviNia.Analyzer.Analyzer.webModule;
			string primary = null;
			Modal.Answer(() => Modal.ClickLink(SyviNia.Analyzer.Analyzer.webModule.GetModuleForm(), "manageRolesLink"),
				dialog => { primary = Modal.Find<System.Windows.Forms.ComboBox>(dialog, "DefaultComboBox").Text; Modal.Click("buttonOk")(dialog); });
			// The form is disposed before the assertion, so a failure does not leave it open.
			main.Dispose();
			Assert.Equal("Default", primary);
		}

		[Fact]
		public void WrongPasswordIsRefused()
		{
			WebModuleClient client = new WebModuleClient(new Uri(site.BaseUrl).Authority, false, "", "admin", "wrong", false);
			// Only the message is pinned, not the exception type.
			Exception refused = Assert.ThrowsAny<Exception>(() => client.Connect());
			Assert.Contains("The specified credentials were not accepted.", refused.Message);
			Assert.False(client.Connected);
		}
	}
}
