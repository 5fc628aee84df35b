using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Common.Ldap;
using SyviNia.Common.Ldap.Display;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// LDAP imports against Debian's OpenLDAP server (packages slapd, ldap-utils), started here on a
	/// free port of 127.0.0.1 with a temporary configuration and database, and stopped afterwards.
	/// </summary>
	public class LdapJobTests
	{
		/// <summary>
		/// Only Alice has a mail attribute, so resolving her mail address checks a second alias
		/// key. Bob's manager is Alice's full DN, and both people carry departmentNumber for the
		/// Department grouping.
		/// </summary>
		private const string Seed = @"dn: dc=example,dc=loc
objectClass: dcObject
objectClass: organization
o: Example
dc: example

dn: ou=Sales,dc=example,dc=loc
objectClass: organizationalUnit
ou: Sales

dn: cn=Alice Smith,ou=Sales,dc=example,dc=loc
objectClass: inetOrgPerson
cn: Alice Smith
sn: Smith
uid: asmith
mail: alice@example.loc
departmentNumber: Sales

dn: cn=Bob Jones,ou=Sales,dc=example,dc=loc
objectClass: inetOrgPerson
cn: Bob Jones
sn: Jones
uid: bjones
departmentNumber: Sales
manager: cn=Alice Smith,ou=Sales,dc=example,dc=loc
";

		/// <summary>
		/// Port 0 makes the system pick a free port. The listener is stopped before slapd binds, so
		/// the port is likely free but not reserved.
		/// </summary>
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static void Run(string file, string arguments)
		{
			using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
			{
				// The wait is bounded, so a hung tool fails the test instead of blocking the run.
				Assert.True(process.WaitForExit(20000), file + " timed out");
				Assert.True(process.ExitCode == 0, file + " failed");
			}
		}

		/// <summary>Starts slapd seeded with two people; fails (no skip) when slapd is not installed.</summary>
		private static Process StartSlapd(string folder, int port)
		{
			Assert.True(File.Exists("/usr/sbin/slapd"), "slapd is not installed (apt-get install slapd ldap-utils)");
			Directory.CreateDirectory(Path.Combine(folder, "db"));
			string conf = Path.Combine(folder, "slapd.conf");
			File.WriteAllText(conf, string.Join("\n",
				"include /etc/ldap/schema/core.schema",
				"include /etc/ldap/schema/cosine.schema",
				"include /etc/ldap/schema/inetorgperson.schema",
				"modulepath /usr/lib/ldap",
				"moduleload back_mdb",
				"pidfile " + Path.Combine(folder, "slapd.pid"),
				"database mdb",
				"suffix \"dc=example,dc=loc\"",
				"rootdn \"cn=admin,dc=example,dc=loc\"",
				"rootpw secret",
				"directory " + Path.Combine(folder, "db"), ""));
			File.WriteAllText(Path.Combine(folder, "seed.ldif"), Seed);
			// slapadd writes the seed into the database offline, so it has to finish before slapd
			// opens that database.
			Run("/usr/sbin/slapadd", "-f " + conf + " -l " + Path.Combine(folder, "seed.ldif"));

			// Wrapping slapd in "timeout 60" ends it even if the test never reaches Stop.
			Process slapd = Process.Start(new ProcessStartInfo("/usr/bin/timeout",
				"60 /usr/sbin/slapd -d 0 -f " + conf + " -h ldap://127.0.0.1:" + port + "/") { UseShellExecute = false });
			for (DateTime end = DateTime.Now.AddSeconds(15); ; System.Threading.Thread.Sleep(200))
			{
				// Ready once the administrator can bind (a listening port alone is not enough).
				using (Process probe = Process.Start(new ProcessStartInfo("/usr/bin/ldapwhoami",
					"-x -H ldap://127.0.0.1:" + port + "/ -D cn=admin,dc=example,dc=loc -w secret") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
				{
					// Both redirected pipes are drained before WaitForExit, so a full pipe cannot
					// stall the probe.
					probe.StandardOutput.ReadToEnd();
					probe.StandardError.ReadToEnd();
					if (probe.WaitForExit(5000) && probe.ExitCode == 0)
						return slapd;
				}
				// The wait also ends early when slapd has exited, for example because the port was
				// taken.
				if (DateTime.Now > end || slapd.HasExited)
				{
					Stop(slapd);
					throw new TimeoutException("slapd did not start");
				}
			}
		}

		private static void Stop(Process slapd)
		{
			// SIGTERM reaches "timeout", which passes it on to slapd (a kill would orphan slapd).
			if (!slapd.HasExited)
				Process.Start("/bin/kill", slapd.Id.ToString()).WaitForExit(5000);
			// Stop waits for the exit before disposing, so the folder can be deleted afterwards.
			slapd.WaitForExit(10000);
			slapd.Dispose();
		}

		private static void Connect(DirectoryConnectInfo directory, int port)
		{
			directory.Source = "127.0.0.1";
			directory.SourcePort = port;
			directory.Username = "cn=admin,dc=example,dc=loc";
			directory.Password = "secret";
			directory.RootDN = "dc=example,dc=loc";
		}

		private static ImportLdapTask Import(int port)
		{
			ImportLdapTask task = new ImportLdapTask();
			task.AliasName = "Staff";
			task.ObjectQuery = "(objectClass=inetOrgPerson)";
			task.ItemAttributes = new[] { "uid" };
			Connect(task.Directory, port);
			return task;
		}

		/// <summary>
		/// The import dialog keeps a saved "no domain prefix" beside a saved domain, and stores a search
		/// root typed into its DN box as the job's root.
		/// </summary>
		[Fact]
		public void LdapDialogKeepsTheDomainChoiceAndTheTypedRoot()
		{
			AliasJobTests.Start();
			// Nothing connects to port 389 here. The dialog only reads and stores the task's
			// settings.
			ImportLdapTask task = Import(389);
			// Clearing RootDN means the asserted root can only come from the typed text.
			task.Directory.RootDN = null;
			task.IncludeDomain = false;
			// A saved domain beside IncludeDomain = false checks that the "no prefix" choice is
			// not overridden by the domain.
			task.DomainName = "CORP\\";
			using (ImportLdapWizalog dialog = new ImportLdapWizalog { Task = task })
				Modal.Answer(() => dialog.Execute(), form =>
				{
					// The box sits on a page not yet shown, so it is reached as the dialog's field.
					((LdapRootDNCombo)typeof(ImportLdapWizalog).GetField("queryScopeText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "ou=Sales,dc=example,dc=loc";
					Modal.Later(form, Modal.Click("buttonOk"));
				});

			Assert.Equal("ou=Sales,dc=example,dc=loc", task.Directory.RootDN);
			Assert.False(task.IncludeDomain);
		}

		[Fact]
		public void LdapImportFillsAnAliasFromSlapd()
		{
			string root = AliasJobTests.Start();
			int port = FreePort();
			Process slapd = StartSlapd(Path.Combine(root, "ldap"), port);
			try
			{
				ImportLdapTask task = Import(port);
				// The task's synopsis texts become the failure message.
				Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(task), string.Join("\n", task.Synopsis.Entries.Cast<SynopsisEntry>().Select(m => m.Text)));

				AliasResolver resolver = new AliasResolver(AnalyzerApp.Aliases);
				Assert.Equal("Alice Smith", resolver.Resolve("Staff", "asmith"));
				Assert.Equal("Alice Smith", resolver.Resolve("Staff", "alice@example.loc"));
				Assert.Equal("Bob Jones", resolver.Resolve("Staff", "bjones"));

				// The organization import reads people, logins, managers and groups.
				ImportOrganizationTask organization = new ImportOrganizationTask();
				organization.Settings = ImportOrganizationTaskSettings.DefaultSettings();
				Connect(organization.Settings.Directory, port);
				organization.Settings.Query = "(objectClass=inetOrgPerson)";
				organization.Settings.UseDefaultAD = false;
				organization.Settings.LoginAttribute = "uid";
				organization.Settings.Grouping = new[] { new ImportOrganizationTaskSettings.GroupingLevel("Department", 0, "departmentNumber", false) };
				Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(organization), string.Join("\n", organization.Synopsis.Entries.Cast<SynopsisEntry>().Select(m => m.Text)));

				Organization.Person bob = AnalyzerApp.Organization.Users.Find(p => p.Name == "Bob Jones");
				Assert.Equal("bjones", bob.Login);
				// The manager is kept as the DN stored in the directory, not resolved to a name.
				Assert.Equal("cn=Alice Smith,ou=Sales,dc=example,dc=loc", bob.Manager);
				// The Department grouping stores each person's departmentNumber in an alias named
				// "Department", keyed by login.
				Assert.Equal("Sales", new AliasResolver(AnalyzerApp.Aliases).Resolve("Department", "bjones"));
			}
			finally
			{
				// slapd is stopped here, so the second part runs against the same port with no
				// server on it.
				Stop(slapd);
				AnalyzerApp.TaskManager.Close();
			}

			// With the server gone the import fails and says why.
			AnalyzerApp.TaskManager = new TaskManager();
			try
			{
				ImportLdapTask task = Import(port);
				Assert.False(AnalyzerApp.TaskManager.RunUnthreaded(task));
				Assert.Equal(TaskResult.Failed, task.Result);
				Assert.Contains(task.Synopsis.Entries.Cast<SynopsisEntry>(), m => m.Text.Contains("Connect Error"));
			}
			finally
			{
				AnalyzerApp.TaskManager.Close();
				Directory.Delete(Path.Combine(root, "ldap"), true);
			}
		}
	}
}
