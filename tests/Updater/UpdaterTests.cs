using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace SyviNia.Tests.Updater
{
    /// <summary>
    /// The updater (011) against the update-service stand-in (stubs/UpdateService) on 127.0.0.1.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
        private readonly string packages, app;
        private readonly UpdateService.Server server;

        public UpdaterTests()
        {
            packages = Path.Combine(folder, "packages");
            app = Path.Combine(folder, "app");
            Directory.CreateDirectory(packages);
            Directory.CreateDirectory(app);
            // Port 0 lets the system choose a free loopback port. The probe is stopped so the
            // server can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new UpdateService.Server(packages, port);
            server.Start();
            // Environment variables are process-wide, so Dispose clears this one again.
            Environment.SetEnvironmentVariable("SYVINIA_UPDATE_SERVICE_URL", server.ServiceUrl);
        }

        public void Dispose()
        {
            server.Stop();
            Environment.SetEnvironmentVariable("SYVINIA_UPDATE_SERVICE_URL", null);
            Directory.Delete(folder, true);
        }

        private void WritePackage(string name, string data)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(packages, name))))
            {
                // Each package holds an _update.xml that copies data.txt into the target, plus the
                // data.txt content that marks which package was installed.
                foreach (string[] entry in new string[][] { new[] { "_update.xml", "<update><copy source=\"data.txt\" target=\"%target%/data.txt\" /></update>" }, new[] { "data.txt", data } })
                {
                    byte[] content = Encoding.UTF8.GetBytes(entry[1]);
                    zip.PutNextEntry(new ZipEntry(entry[0]));
                    zip.Write(content, 0, content.Length);
                }
            }
        }

        private SyviNia.Updater.Updater NewUpdater(string build)
        {
            SyviNia.Updater.Updater updater = new SyviNia.Updater.Updater(null);
            updater.ProductID = 21;
            updater.SerialNumber = "";
            updater.BuildNumber = build;
            // The restart check below expects app.sh to be started after the update.
            updater.PrimaryAssemblyPath = Path.Combine(app, "app.sh");
            updater.Folders = new string[] { app };
            updater.FileMasks = new string[] { "*.*" };
            return updater;
        }

        [Theory]
        [InlineData("2.2", true)]
        [InlineData("2.2.9.9", false)]
        public void CheckForNewFindsOnlyANewerPackage(string build, bool newer)
        {
            WritePackage("21-2.2.9.9.zip", "new");
            WritePackage("21-2.1.zip", "old");
            WritePackage("7-9.0.zip", "other product");

            SyviNia.Updater.Updater updater = NewUpdater(build);

            Assert.Equal(newer, updater.CheckForNew(true));
            Assert.Equal(!newer, updater.UpToDate);
        }

        [Fact]
        public void ShowUpdateDownloadsUnzipsAndStartsTheStub()
        {
            WritePackage("21-3.0.0.0.zip", "new");
            File.WriteAllText(Path.Combine(app, "data.txt"), "old");
            // The stub is placed beside the application so the update can start it from there.
            File.Copy(typeof(SyviNia.Updater.Stub.Stub).Assembly.Location, Path.Combine(app, "SyviNia.Updater.Stub.exe"));
            string restarted = Path.Combine(folder, "restarted");
            File.WriteAllText(Path.Combine(app, "app.sh"), "#!/bin/sh\ntouch '" + restarted + "'\n");
            // The script must be executable to be started.
            Process.Start("chmod", "+x " + Path.Combine(app, "app.sh")).WaitForExit();
            SyviNia.Updater.Updater updater = NewUpdater("2.2");
            bool closeRequested = false;
            updater.CloseApplication += delegate { closeRequested = true; };
            string unexpected = null;
            // Answers the dialogs as a user would: install the package; any other window (an error box), or any window still open after a minute, is noted and closed.
            System.Windows.Forms.Timer clicker = new System.Windows.Forms.Timer { Interval = 200 };
            int ticks = 0;
            clicker.Tick += delegate
            {
                // 300 ticks of 200 ms is one minute.
                bool late = ++ticks > 300;
                // OpenForms is copied first because closing a form changes the collection while it
                // is being enumerated.
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (form is SyviNia.Updater.AvailableForm && !late)
                    {
                        // Setting DialogResult on a modal form closes it and returns that result.
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (late || !(form is SyviNia.Updater.DownloadForm))
                    {
                        unexpected = form.Text;
                        form.Close();
                    }
                }
            };
            clicker.Start();

            Assert.True(updater.CheckForNew(true), updater.LastError);
            bool installed = updater.ShowUpdate();
            clicker.Stop();

            Assert.Null(unexpected);
            Assert.True(installed);
            Assert.True(closeRequested);
            // Waits up to 300 × 100 ms = 30 seconds for app.sh to leave its marker file.
            for (int i = 0; i < 300 && !File.Exists(restarted); i++) Thread.Sleep(100);
            Assert.True(File.Exists(restarted));
            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "data.txt")));
        }
    }
}
