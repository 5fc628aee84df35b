/*
 * Edits permissions and person details over an organization tree whose node values carry a group:
 * or user: prefix. Selecting a node resolves it to an entity, and Restore fills the panel: label
 * and image, and for a person the distinguished name, manager and associated names, and one
 * checked radio per permission. Saving runs Commit, which writes the radios back as custom
 * permissions, can reset modes below a group to Inherit, and commits before Restore rereads them.
 * The last shown entity is kept in Session so the subordinate links can be rebuilt on every
 * request.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule.Options
{
    public partial class Users : System.Web.UI.Page
    {
        /// <summary>
        /// Instance field, so it holds a combo choice only for the request in which the combo
        /// changed; every other request starts from the enum's default value.
        /// </summary>
        PermissionsTreeMode treeMode;
        private bool authorized;

        protected void Page_Load(object sender, EventArgs e)
        {
            authorized = VantageWeb.EnsureAll(this, "Options", false);
            if (!authorized) return;

            // The tree is built only while it has no nodes; once built, it is carried across
            // postbacks, which keeps the user's selection.
            if (usersTree.Nodes.Count == 0)
                ReloadTree();

            // Dynamically added link buttons must be recreated on every request for their Click
            // events to reach personLink_Click, so the last shown person's subordinate links are
            // rebuilt here.
            if (Session["Options.Users.LastSelected"] != null && Session["Options.Users.LastSelected"] is Person)
                RestoreDynamic((Person)Session["Options.Users.LastSelected"]);
        }

        private void ReloadTree()
        {
            usersTree.Nodes.Clear();
            UiHelper.BuildPermissionsTree(usersTree.Nodes, VantageWeb.Organization, treeMode);

            // Force the restore button to return to a sane state
            Restore(null);
        }

        private void RestoreDynamic(Entity entity)
        {
            // Cleared on each call, so a group or a null entity leaves the panel empty and a
            // person's links are never duplicated.
            subordinatesPanel.Controls.Clear();

            if (entity != null && entity is Person)
            {
                Person person = (Person)entity;

                if (person.Subordinates.Count == 0)
                {
                    Label noSubordinatesLabel = new Label();
                    noSubordinatesLabel.Text = "No subordinates";
                    subordinatesPanel.Controls.Add(noSubordinatesLabel);
                }
                else
                {
                    int i = 0;
                    foreach (var subordinateUniqueName in person.Subordinates)
                    {
                        // If this result comes back null, it's a corrupt database!
                        Person subordinatePerson = VantageWeb.Organization.ByUnique(subordinateUniqueName);
                        if (subordinatePerson != null)
                        {
                            LinkButton subordinateLink = new LinkButton();
                            // The counter advances only for subordinates found, so the IDs run
                            // subordinateLink1, subordinateLink2 and so on without gaps; each link
                            // keeps the unique name to select on click.
                            subordinateLink.ID = "subordinateLink" + (++i);
                            subordinateLink.Text = subordinatePerson.DisplayPath + "<br />";
                            subordinateLink.CommandArgument = subordinatePerson.UniqueName;
                            subordinateLink.Click += new EventHandler(personLink_Click);
                            subordinatesPanel.Controls.Add(subordinateLink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a mode to a fixed slot in a three-element radio array: Allow 0, Inherit 1, Deny
        /// 2. Any other mode gives -1.
        /// </summary>
        private int RadioModeMapIndex(PermissionMode mode)
        {
            switch (mode)
            {
                case PermissionMode.Allow:
                    return 0;
                case PermissionMode.Inherit:
                    return 1;
                case PermissionMode.Deny:
                    return 2;
            }
            return -1;
        }

        private Dictionary<string, Controls.PermissionRadio[]> CreatePermissionRadioMap()
        {
            // Groups the PermissionRadio controls sitting directly in permissionsPanel by
            // GroupName, one three-slot array per permission indexed by RadioModeMapIndex. For
            // example, a group's Allow, Inherit and Deny radios land in slots 0, 1 and 2. A slot
            // with no radio stays null, and a second radio with the same group and mode replaces
            // the first.
            Dictionary<string, Controls.PermissionRadio[]> map = new Dictionary<string, Controls.PermissionRadio[]>();

            foreach (Control control in permissionsPanel.Controls)
            {
                if (control is Controls.PermissionRadio)
                {
                    Controls.PermissionRadio radio = (Controls.PermissionRadio)control;

                    if (!map.ContainsKey(radio.GroupName))
                        map.Add(radio.GroupName, new Controls.PermissionRadio[3]);

                    map[radio.GroupName][RadioModeMapIndex(radio.Mode)] = radio;
                }
            }

            return map;
        }

        protected void usersTree_SelectedNodeChanged(object sender, EventArgs e)
        {
            // A fresh selection never carries over a pending request to reset the modes below a
            // group.
            childInheritBox.Checked = false;

            if (usersTree.SelectedNode != null)
            {
                permissionsPanel.Visible = true;
                Entity entity = EntityByName(usersTree.SelectedNode.Value);
                Restore(entity);
            }
            else
            {
                Restore(null);
            }
        }

        protected void saveButton_Click(object sender, EventArgs e)
        {
            if (!authorized) return;

            Entity entity = EntityByName(usersTree.SelectedNode.Value);

            if (entity != null)
            {
                Commit(entity);
                // Restoring after Commit rereads the stored modes, so the radios show what was
                // saved rather than what was posted.
                Restore(entity);
            }
        }

        private Entity EntityByName(string p)
        {
            // Node values look like group:path or user:name, whose prefixes are 6 and 5 characters
            // long, so user:abc resolves the unique name abc. Any other value gives null.
            if (p.StartsWith("group:", StringComparison.Ordinal))
                return VantageWeb.Organization.ByGroupPath(p.Substring(6));

            if (p.StartsWith("user:", StringComparison.Ordinal))
                return VantageWeb.Organization.ByUnique(p.Substring(5));

            return null;
        }

        private void Restore(Entity entity)
        {
            // Stored even when null, which makes the next Page_Load skip rebuilding subordinate
            // links.
            Session["Options.Users.LastSelected"] = entity;

            if (entity == null)
            {
                permissionsPanel.Visible = false;
                RestoreDynamic(null);
                return;
            }

            permissionsPanel.Visible = true;
            childInheritBox.Checked = false;

            editImage.ImageUrl = UiHelper.EntityImageUrl(entity);
            editLabel.Text = entity.DisplayPath;

            if (entity is Person)
            {
                Person user = (Person)entity;
                userPanel.Visible = true;
                childInheritBox.Visible = false;

                distinguishedNameLabel.Text = user.DistinguishedName ?? "(None specified)";

                Person manager = VantageWeb.Organization.ByUnique(user.Manager);

                managerLabel.Text = manager != null ? manager.DisplayPath : "(None specified)";
                managerLink.Text = managerLabel.Text;
                // With a known manager the name shows as a link carrying its unique name;
                // otherwise the plain label shows (None specified).
                managerLabel.Visible = manager == null;
                managerLink.Visible = manager != null;
                managerLink.CommandArgument = manager != null ? manager.UniqueName : "";

                string lines = "";

                // Each attribute is followed by CRLF, the separator Commit splits on; Trim there
                // removes the trailing CRLF.
                foreach (var l in user.AdditionalAttributes)
                    lines += l + "\r\n";

                associatedNamesBox.Text = lines;
            }
            else if (entity is Group)
            {
                Group group = (Group)entity;
                userPanel.Visible = false;
                childInheritBox.Visible = true;
            }

            Dictionary<string, Controls.PermissionRadio[]> radioMap = CreatePermissionRadioMap();

            foreach (string perm in radioMap.Keys)
            {
                Controls.PermissionRadio[] items = radioMap[perm];

                foreach (var pi in items)
                    pi.Checked = false;

                // Each permission gets exactly one checked radio, the slot matching the entity's
                // stored mode (a person's as resolved through its groups, a group's own).
                items[RadioModeMapIndex(entity is Person ? VantageWeb.Permissions[VantageWeb.Organization, (Person)entity, perm] : VantageWeb.Permissions.ByEntity(entity).Effective(perm))].Checked = true;
            }

            RestoreDynamic(entity);
        }

        protected void personLink_Click(object sender, EventArgs e)
        {
            // Handles links whose CommandArgument holds a person's unique name, such as the
            // subordinate links. It selects the matching tree node, expands its ancestors so the
            // node is visible, then shows the person.
            string uniqueName = ((LinkButton)sender).CommandArgument;

            TreeNode users = UiHelper.FindNodeByValue(usersTree.Nodes, "user:" + uniqueName);
            users.Selected = true;
            EnsureExpandedTo(usersTree, users);

            Restore(VantageWeb.Organization.ByUnique(uniqueName));
        }

        private void Commit(Entity entity)
        {
            Dictionary<string, Controls.PermissionRadio[]> radioMap = CreatePermissionRadioMap();

            // Associated names are taken back only when the person panel was shown, which Restore
            // does just for a Person.
            if (entity is Person && userPanel.Visible)
            {
                Person user = (Person)entity;

                user.AdditionalAttributes.Clear();
                // Split keeps empty entries, so a blank line in the box becomes an empty attribute
                // and an empty box gives one empty entry.
                user.AdditionalAttributes.AddRange(associatedNamesBox.Text.Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None));
            }

            // Each permission takes the mode of its checked radio; the permissions are then the
            // entity's own ("Custom", as the service's Set...Permissions make them), not a role's.
            Permissions permissions = VantageWeb.Permissions.ByEntity(entity);
            permissions.RoleName = "Custom";
            foreach (string perm in radioMap.Keys)
                foreach (Controls.PermissionRadio radio in radioMap[perm])
                    if (radio.Checked)
                        permissions[perm] = radio.Mode;

            if (childInheritBox.Checked)
            {
                // The groups and people below the group drop their own modes for these
                // permissions, so they inherit the group's.
                foreach (string qualified in VantageWeb.Permissions.Entities)
                {
                    Entity child = VantageWeb.Organization.ByQualified(qualified);
                    string[] childPath = child is Person ? ((Person)child).GroupPath : child is Group ? ((Group)child).Path : null;
                    if (entity is Group && child != entity && SyviNia.Library.StringArrayComparer.IsEqualPartial(((Group)entity).Path, childPath))
                    {
                        Permissions childPermissions = VantageWeb.Permissions.ByQualified(qualified);
                        childPermissions.RoleName = "Custom";
                        foreach (string perm in radioMap.Keys)
                            childPermissions[perm] = PermissionMode.Inherit;
                    }
                }
                // Cleared after the cascade, so it applies only to the save on which it was
                // checked.
                childInheritBox.Checked = false;
            }

            // The organization is committed as well, because the associated names edited above
            // live on the Person.
            VantageWeb.Organization.InvalidateMap();
            VantageWeb.CommitOrganization();
            VantageWeb.CommitPermissions();
        }

        protected void editManagerButton_Click(object sender, EventArgs e)
        {

        }

        private void EnsureExpandedTo(TreeView usersTree, TreeNode managerNode)
        {
            // Starts from the parent, so the node itself is left as it is while every ancestor up
            // to the root is expanded.
            TreeNode curr = managerNode.Parent;
            while (curr != null)
            {
                curr.Expand();
                curr = curr.Parent;
            }
        }

        protected void treeModeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Values other than grouping and hierarchy leave treeMode unchanged; either way the
            // tree is rebuilt and the selection cleared.
            switch (treeModeCombo.SelectedValue)
            {
                case "grouping":
                    treeMode = PermissionsTreeMode.Grouping;
                    break;

                case "hierarchy":
                    treeMode = PermissionsTreeMode.Hierarchy;
                    break;
            }

            ReloadTree();
        }
    }
}
