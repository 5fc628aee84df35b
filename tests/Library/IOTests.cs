using System;
using System.IO;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Library
{
    public class IOTests
    {
        private static string DataPath(string name)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(IOTests).Assembly.CodeBase).LocalPath), "..", "Library", "Data", name);
        }

        [Fact]
        public void TarListsFilesAndOpensThem()
        {
            TarArchive tar = new TarArchive(DataPath("logs.tar"));
            TarEntry[] entries = tar.Entries;
            Assert.Equal(2, entries.Length);
            TarEntry log = Array.Find(entries, e => e.Name == "logs/access.log");
            Assert.NotNull(log);
            Assert.Contains(entries, e => e.Name == "logs/" + new string('a', 120) + ".log");
            using (StreamReader reader = new StreamReader(tar.Open(log)))
                Assert.Equal("line one\nline two\n", reader.ReadToEnd());
            Assert.Throws<FileNotFoundException>(() => new TarArchive(DataPath("missing.tar")));
        }

        [Fact]
        public void LibraryStringsAreFound()
        {
            Localizer localizer = new Localizer("SyviNia.Library.Resources.strings", typeof(Sizing).Assembly);
            Assert.Equal("Strings", localizer["LocalizerTag"]);
            Assert.Equal("IP format was not recognised.", localizer["IPHelper.IPFormatNotRecognised"]);
        }
    }
}
