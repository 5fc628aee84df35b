/*
 * Fills the profile labels for the logged-in user once VantageWeb.EnsureAll passes. It shows the
 * user's login, email, group path, manager and subordinates, resolving identifiers through
 * Organization.ByUnique and falling back to the raw identifier when a lookup fails. A login with
 * no Person behind it gets "N/A" in each field except the name.
 */
using System;
using System.Web.UI.WebControls;

using System.Text;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    public partial class Profile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A false result leaves every label unset.
            if (!VantageWeb.EnsureAll(this, "Web Module", false))
            {
                return;
            }

            LoginInfo InstanceLogin = (LoginInfo)Session["Login"];

            if (InstanceLogin != null)
            {
                nameLabel.Text = InstanceLogin.Name;

                Person person = InstanceLogin.User;

                if (person != null)
                {
                    usernameLabel.Text = person.Login;
                    emailLabel.Text = person.Email;
                    // The separator is an HTML entity that the label renders as-is, so the path
                    // ["Sales", "East"] displays as "Sales > East".
                    groupLabel.Text = String.Join(" &gt; ", person.GroupPath);

                    if (person.Manager != null)
                    {
                        // Manager holds a unique identifier; when it does not resolve to a Person,
                        // the raw value is shown instead of a name and email.
                        Person manager = VantageWeb.Organization.ByUnique(person.Manager) as Person;

                        if (manager != null)
                        {
                            managerLabel.Text = String.Format("{0} ({1})", manager.Name, manager.Email);
                        }
                        else
                        {
                            managerLabel.Text = person.Manager;
                        }
                    }
                    else
                    {
                        managerLabel.Text = "None";
                    }

                    if (person.HasSubordinates())
                    {
                        // Each subordinate becomes one line ending in <br />. For example, one
                        // resolved and one unresolved entry give "Name (email)<br />id<br />".
                        StringBuilder SB = new StringBuilder();

                        foreach (string sub in person.Subordinates)
                        {
                            Person subordinate = VantageWeb.Organization.ByUnique(sub) as Person;

                            if (subordinate != null)
                            {
                                SB.Append(String.Format("{0} ({1})<br />", subordinate.Name, subordinate.Email));
                            }
                            else
                            {
                                SB.Append(String.Format("{0}<br />", sub));
                            }
                        }

                        subordinatesLabel.Text = SB.ToString();
                    }
                    else
                    {
                        subordinatesLabel.Text = "None";
                    }
                }
                else
                {
                    // With no Person, only the login's name is known, so the other fields read
                    // "N/A".
                    nameLabel.Text = InstanceLogin.Name;
                    usernameLabel.Text = "N/A";
                    emailLabel.Text = "N/A";
                    groupLabel.Text = "N/A";
                    managerLabel.Text = "N/A";
                    subordinatesLabel.Text = "N/A";
                }
            }
        }
    }
}
