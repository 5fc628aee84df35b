using SyviNia.Common;
using Xunit;

namespace SyviNia.Tests.Common
{
    public class TemplatesTests
    {
        private class NamedTemplate : Template
        {
            public NamedTemplate(string name) : base(name)
            {
            }
        }

        [Fact]
        public void TemplatesAreFoundByFamilyAndByNameAndACopyGoesAfterItsOriginal()
        {
            Templates templates = new Templates();
            Template sites = new NamedTemplate("Sites");
            Template users = new NamedTemplate("Users");
            templates.Add(sites);
            templates.Add(users);

            // A newer version of "Sites" (same family) is the open template it would overwrite.
            Template newer = new NamedTemplate("Sites renamed");
            // Sharing the family is enough for IndexOf by ID to find "Sites" at 0 despite the
            // other name; a fresh TemplateID named "Sites" is not found.
            newer.ID.Family = sites.ID.Family;
            Assert.Equal(0, templates.IndexOf(newer.ID));
            Assert.Equal(-1, templates.IndexOf(new TemplateID("Sites")));

            Template copy = new NamedTemplate("Sites (2)");
            // Inserting after the original puts the copy at index 1.
            templates.Insert(templates.IndexOf(sites) + 1, copy);
            Assert.Equal(1, templates.IndexOf("Sites (2)"));
            Assert.Equal(-1, templates.IndexOf("Sites (3)"));

            // Remove finds "Sites" through the shared family, leaving the copy and Users.
            templates.Remove(newer);
            Assert.Equal(new Template[] { copy, users }, templates.ToArray());
        }
    }
}
