using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Help > Check for Updates: the updater the Analyzer makes (Analyzer.CreateUpdater) asks the
	/// update-service stand-in on 127.0.0.1 for the program's product.
	/// </summary>
	public class UpdateTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own root, so parallel or repeated runs do not share files.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "an-update-" + Guid.NewGuid().ToString("N"));
		private readonly string packages;
		private readonly UpdateService.Server server;

		public UpdateTests()
		{
			packages = Path.Combine(root, "packages");
			Directory.CreateDirectory(packages);
			// XDG paths send the program's settings and data into the temporary root.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
			// The program starts once a process; each test starts it again, without the last start's storages.
			SyviNia.Analyzer.Analyzer.Storages.Clear();
			SyviNia.Analyzer.Analyzer.Initialize();

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = new UpdateService.Server(packages, port);
			server.Start();
			Environment.SetEnvironmentVariable("SYVINIA_UPDATE_SERVICE_URL", server.ServiceUrl);
			Environment.SetEnvironmentVariable("SYVINIA_SITECLEAN_URL", "http://127.0.0.1:" + port);
		}

		public void Dispose()
		{
			server.Stop();
			Environment.SetEnvironmentVariable("SYVINIA_UPDATE_SERVICE_URL", null);
			Environment.SetEnvironmentVariable("SYVINIA_SITECLEAN_URL", null);
			SyviNia.Analyzer.Analyzer.TaskManager.Close();
			// Failing to delete the temporary root does not fail the test.
			try { Directory.Delete(root, true); } catch (IOException) { }
		}

		[Theory]
		[InlineData("99.0.0.0", true)]
		[InlineData(null, false)]
		public void CheckFindsANewerPackageElseIsUpToDate(string package, bool newer)
		{
			int product = SyviNia.Analyzer.Analyzer.Badge.Properties.GetInt32("ProductID");
			// Package files are named product-version.zip. With no version given, the package
			// carries the running version, so nothing newer exists.
			File.WriteAllBytes(Path.Combine(packages, product + "-" + (package ?? SyviNia.Analyzer.Analyzer.Badge.Version.ToString()) + ".zip"), new byte[0]);

			SyviNia.Updater.Updater updater = SyviNia.Analyzer.Analyzer.CreateUpdater(null);

			Assert.Equal(newer, updater.CheckForNew(true));
			Assert.Equal(!newer, updater.UpToDate);
		}
	}
}
