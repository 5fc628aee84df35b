using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace SyviNia.Tests.Merger
{
    public class WebConfigMergerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and the
        /// fixed file names inside it never collide.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "merger-" + Guid.NewGuid().ToString("N"));

        public WebConfigMergerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static int Merge(string target, string source)
        {
            // The merger is reached through its entry point, so this runs the same path as the
            // command line and returns its exit code.
            MethodInfo main = Assembly.Load("SyviNia.Installer.WebConfigMerger").EntryPoint;
            // The string array is wrapped in an object array so that it is passed as the single
            // args parameter instead of being spread over several parameters.
            return (int)main.Invoke(null, new object[] { new[] { "--mergewebconfig", target, source } });
        }

        [Fact]
        public void MergeKeepsEveryEntryInItsPlace()
        {
            string target = Path.Combine(folder, "target.config"), source = Path.Combine(folder, "source.config");
            File.WriteAllText(target, "<configuration><appSettings><add key=\"a\" value=\"1\" /><add key=\"b\" value=\"2\" /><add key=\"c\" value=\"3\" /></appSettings>" +
                "<system.web><httpHandlers><add verb=\"*\" path=\"one.ashx\" type=\"One\" /><add verb=\"*\" path=\"two.ashx\" type=\"Two\" /></httpHandlers></system.web></configuration>");
            File.WriteAllText(source, "<configuration><appSettings><add key=\"b\" value=\"changed\" /><add key=\"d\" value=\"4\" /></appSettings>" +
                "<system.web><httpHandlers><add verb=\"*\" path=\"two.ashx\" type=\"TwoNew\" /></httpHandlers></system.web></configuration>");

            Assert.Equal(0, Merge(target, source));

            XmlDocument merged = new XmlDocument();
            merged.Load(target);
            Func<string, string> setting = key => merged.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']/@value")?.Value;
            // Four entries: a and c kept, b replaced in place rather than added twice, and d
            // appended.
            Assert.Equal(4, merged.SelectNodes("/configuration/appSettings/add").Count);
            Assert.Equal("1", setting("a"));
            Assert.Equal("changed", setting("b"));
            Assert.Equal("3", setting("c"));
            Assert.Equal("4", setting("d"));
            XmlNodeList handlers = merged.SelectNodes("/configuration/system.web/httpHandlers/add");
            // Handlers match on path, so two.ashx is replaced where it stood and one.ashx stays
            // first.
            Assert.Equal(2, handlers.Count);
            Assert.Equal("One", handlers[0].Attributes["type"].Value);
            Assert.Equal("TwoNew", handlers[1].Attributes["type"].Value);
        }

        [Fact]
        public void MissingTargetGetsACopyOfTheSource()
        {
            string target = Path.Combine(folder, "web.config"), source = Path.Combine(folder, "source.config");
            File.WriteAllText(source, "<configuration><appSettings><add key=\"a\" value=\"1\" /></appSettings></configuration>");

            Assert.Equal(0, Merge(target, source));

            // With no target file present, the source text is copied unchanged.
            Assert.Equal(File.ReadAllText(source), File.ReadAllText(target));
        }
    }
}
