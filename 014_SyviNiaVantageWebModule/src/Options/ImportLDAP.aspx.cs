/*
 * Options page holding a form of LDAP connection and attribute settings, and it runs the shared
 * access check for the Options area on load. A nested GroupInfo pairs a group name with its
 * distinguished name.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using static SyviNia.Common.Organization;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
    public partial class ImportLDAP : System.Web.UI.Page
    {
        private class GroupInfo {
			private string name;
			private string distinguishedName;

			public GroupInfo(string name, string distinguishedName) {
				this.name = name;
				this.distinguishedName = distinguishedName;
			}

			public string Name {
				get {
					return name;
				}
			}

			public string DistinguishedName {
				get {
					return distinguishedName;
				}
			}

			/// <summary>
			/// Two values are equal only when both the name and the distinguished name match by
			/// case-sensitive ordinal comparison; GetHashCode XORs the same two hashes, so equal
			/// values hash alike.
			/// </summary>
			public override bool Equals(object obj) {
				return obj is GroupInfo &&
				       name.Equals(((GroupInfo) obj).name) &&
				       distinguishedName.Equals(((GroupInfo) obj).distinguishedName);
			}

			public override int GetHashCode() {
				return name.GetHashCode() ^ distinguishedName.GetHashCode();
			}
		}


		protected void Page_Load(object sender, EventArgs e)
        {
            if (!VantageWeb.EnsureAll(this, "Options", false))
                return;
        }

        protected void previewButton_Click(object sender, EventArgs e)
        {

        }

        protected void importButton_Click(object sender, EventArgs e)
        {

        }
    }
}
