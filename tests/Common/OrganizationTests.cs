using System;
using System.IO;
using SyviNia.Common;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class OrganizationTests
    {
        [Fact]
        public void CsvImportBuildsPeopleGroupsAndManagers()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common", "Data", "organization.csv");
            Organization organization = new Organization().ImportCSV(file, Organization.MergeSettings.DefaultOverwrite);

            Assert.Equal(3, organization.Users.Count);
            // GroupAliases keep the levels outermost first, the same order as bob's GroupPath,
            // Sales then North.
            Assert.Equal(new[] { "Division", "Department" }, organization.GroupAliases);

            Organization.Person bob = organization.Users.Find(p => p.Name == "Bob Jones");
            Assert.Equal(new[] { "Sales", "North" }, bob.GroupPath);
            Assert.Equal("bjones", bob.Login);
            // Manager holds the manager's distinguished name, not a display name.
            Assert.Equal("CN=Alice Smith,OU=Staff,DC=example,DC=loc", bob.Manager);
            // The Phone column is kept among the additional attributes.
            Assert.Contains("Phone", bob.AdditionalAttributes);
            Assert.NotNull(organization.Groups.ByPath(new[] { "Sales", "North" }));
        }
    }
}
