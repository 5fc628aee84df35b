using System;
using System.IO;
using System.Xml;
using SyviNia.Common;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class AliasTests
    {
        /// <summary>
        /// Two entries plus "Other" as the fallback for values that no entry lists; wildcards are
        /// on so "*.example.com" acts as a pattern.
        /// </summary>
        private static StringAlias Departments()
        {
            StringAlias alias = new StringAlias("Departments");
            alias.Wildcards = true;
            alias.Unknown = new AliasEntry("Other");
            alias.Entries.Add("Staff");
            alias[0].Values.Add("alice");
            alias[0].Values.Add("bob");
            alias.Entries.Add("Web");
            alias[1].Values.Add("*.example.com");
            return alias;
        }

        [Fact]
        public void StringAliasResolvesValuesWildcardsAndUnknown()
        {
            AliasResolver resolver = new AliasResolver(new Aliases { Departments() });

            // Alias names and values match regardless of case, so "departments" and "ALICE" still
            // give Staff.
            Assert.Equal("Staff", resolver.Resolve("departments", "ALICE"));
            Assert.Equal("Web", resolver.Resolve("Departments", "www.example.com"));
            // carol is in no entry, so the Unknown entry's name comes back.
            Assert.Equal("Other", resolver.Resolve("Departments", "carol"));
            // An alias that does not exist leaves the value as it is.
            Assert.Equal("carol", resolver.Resolve("Nothing", "carol"));
        }

        [Fact]
        public void StringAliasWithParentGroupsTheParentsKeys()
        {
            StringAlias divisions = new StringAlias("Divisions");
            // Divisions lists keys of its parent, so "bob" goes to Staff through Departments, then
            // Staff to Head office.
            divisions.Parent = "Departments";
            divisions.Entries.Add("Head office");
            divisions[0].Values.Add("Staff");

            AliasResolver resolver = new AliasResolver(new Aliases { Departments(), divisions });

            Assert.Equal("Head office", resolver.Resolve("Divisions", "bob"));
        }

        [Fact]
        public void SubnetAliasPicksTheLongestMatchingSubnet()
        {
            SubnetAlias alias = new SubnetAlias("Networks");
            alias.Add("LAN", "10.0.0.0/8");
            alias.Add("Servers", "10.1.0.0/16");
            alias.Unknown = new AliasEntry("External");

            AliasAccess access = new AliasResolver(new Aliases { alias })["Networks"];

            Assert.Equal("Servers", access.Resolve("10.1.2.3"));
            Assert.Equal("LAN", access.Resolve(System.Net.IPAddress.Parse("10.2.0.1")));
            Assert.Equal("External", access.Resolve("192.168.1.1"));
        }

        [Fact]
        public void AliasesRoundTripThroughXmlAndAreFoundByBinding()
        {
            StringAlias alias = Departments();
            alias.Bindings.Add(new AliasBinding("User"));
            Aliases aliases = new Aliases { alias };

            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
                aliases.Write(writer);

            XmlReaderSettings settings = new XmlReaderSettings { IgnoreWhitespace = true };
            Aliases read;
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString()), settings))
            {
                // MoveToContent skips the XML declaration, so the reader is on the root element
                // when Aliases reads it.
                reader.MoveToContent();
                read = new Aliases(reader);
            }

            Assert.Single(read);
            Assert.Equal(2, read[0].Entries.Count);
            // Only a "User" binding was written, so a summary over "Host" finds no alias; the
            // binding has to survive the XML round trip.
            Assert.Single(read.FindForSummary(typeof(object), "User", "[UserName]"));
            Assert.Empty(read.FindForSummary(typeof(object), "Host", "[Host]"));
            Assert.Equal("Web", new AliasResolver(read).Resolve("Departments", "a.example.com"));
        }
    }
}
