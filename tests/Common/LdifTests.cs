using System;
using System.IO;
using SyviNia.Common;
using SyviNia.Common.Ldap;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class LdifTests
    {
        /// <summary>
        /// Reads the LDIF file copied beside the test assembly; RootDN names the top of the tree
        /// the entries below hang from.
        /// </summary>
        private static LdifDirectoryAdapter Open()
        {
            DirectoryConnectInfo info = new DirectoryConnectInfo();
            info.SourceType = DirectorySourceType.Ldif;
            info.Source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common", "Data", "directory.ldif");
            info.RootDN = "DC=example,DC=loc";
            LdifDirectoryAdapter adapter = new LdifDirectoryAdapter(info);
            adapter.Open();
            return adapter;
        }

        [Fact]
        public void LdifImportBuildsTheHierarchyAndFindsPeople()
        {
            LdifDirectoryAdapter adapter = Open();
            Assert.True(adapter.IsOpen);

            DirectoryEntity alice = adapter.Retrieve("CN=Alice Smith,OU=Staff,DC=example,DC=loc");
            Assert.Equal("alice@example.loc", alice.Properties["mail"][0]);

            DirectoryEntity staff = adapter.Retrieve("OU=Staff,DC=example,DC=loc");
            // Retrieve given an entity lists its children: two entries under OU=Staff in the data
            // file.
            Assert.Equal(2, adapter.Retrieve(staff).Length);

            // Tree scope searches every level below the root, where two entries have objectClass
            // person.
            DirectoryEntity[] people = adapter.Search("DC=example,DC=loc", "(objectClass=person)", DirectorySearchScope.Tree);
            Assert.Equal(2, people.Length);
        }
    }
}
