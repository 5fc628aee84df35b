using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SyviNia.Tests.UpdaterStub
{
    public class StubTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "stub-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StubAppliesCopyAndExecuteActions()
        {
            string extract = Path.Combine(folder, "extract"), app = Path.Combine(folder, "app");
            Directory.CreateDirectory(extract);
            Directory.CreateDirectory(app);
            File.WriteAllText(Path.Combine(app, "data.txt"), "old");
            File.WriteAllText(Path.Combine(extract, "data.txt"), "new");
            File.WriteAllText(Path.Combine(extract, "extra.txt"), "added");
            string marker = Path.Combine(folder, "executed");
            // %target% stands for the app folder given as second argument, as the asserts below
            // show.
            File.WriteAllText(Path.Combine(extract, "_update.xml"),
                "<update><copy source=\"data.txt\" target=\"%target%/data.txt\" /><copy source=\"extra.txt\" target=\"%target%/extra.txt\" />" +
                "<execute target=\"/usr/bin/touch\" args=\"" + marker + "\" /></update>");

            // The stub restarts the application when done: /bin/true stands for it here.
            SyviNia.Updater.Stub.Stub.Main(new[] { extract, app, "/bin/true" });

            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "data.txt")));
            Assert.Equal("added", File.ReadAllText(Path.Combine(app, "extra.txt")));
            // The stub deletes the extract folder once the script is applied.
            Assert.False(Directory.Exists(extract));
            // touch runs as its own process and may finish after Main returns, so the marker is
            // polled 50 times at 100 ms, up to 5 seconds.
            for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void StubAcceptsAScriptThatStartsWithAnXmlDeclaration()
        {
            string extract = Path.Combine(folder, "extract"), app = Path.Combine(folder, "app");
            Directory.CreateDirectory(extract);
            Directory.CreateDirectory(app);
            File.WriteAllText(Path.Combine(app, "data.txt"), "old");
            File.WriteAllText(Path.Combine(extract, "data.txt"), "new");
            File.WriteAllText(Path.Combine(extract, "_update.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<update><copy source=\"data.txt\" target=\"%target%/data.txt\" /></update>");

            // A refused script ends in an error box, which is closed and noted here.
            System.Collections.Generic.List<string> shown = SyviNia.Tests.Analyzer.Modal.Answer(() => SyviNia.Updater.Stub.Stub.Main(new[] { extract, app, "/bin/true" }));

            // An empty list means no error box appeared, so the declaration did not get the script
            // refused.
            Assert.Empty(shown);
            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "data.txt")));
        }
    }
}
