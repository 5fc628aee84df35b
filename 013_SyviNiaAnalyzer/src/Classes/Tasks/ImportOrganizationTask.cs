/*
 * Imports users from an LDAP directory into a new organization, then merges that organization into
 * the shared Analyzer.Organization. Import opens a directory adapter and searches the configured
 * root with the configured query. Each entry becomes a person with a name, email, login, extra
 * aliases, a manager that was checked to exist, and a group path. It then builds subordinate links
 * and makes users with subordinates automatic managers of their own group. GetGroupPath and
 * GetUngroupedGroupPath work out the group path from the root DN, the entry's DN or an ancestor
 * entry, and the second fills in "Ungrouped" where the first gives up. The position, size and
 * currentAction fields feed progress reporting and are reset at each phase.
 */
using SyviNia.Common;
using SyviNia.Common.Ldap;
using SyviNia.Library;

using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;

namespace SyviNia.Analyzer.Classes.Tasks
{
    public class ImportOrganizationTask : Task, ISyviNiaXml
    {
        #region Variables
        /// <summary>
        /// This field is set only inside Import and is nulled in its finally block. GetGroupPath
        /// and GetUngroupedGroupPath call Parent and Retrieve through it, so they depend on Import
        /// being in progress.
        /// </summary>
        private DirectoryAdapter adapter;
        private string currentAction;
        private ImportOrganizationTaskSettings settings = new ImportOrganizationTaskSettings();
        private long position = 0;
        /// <summary>
        /// Set to -1 whenever no item count is known, as during the search and the merge. It is set
        /// to a real count during the two loops in Import.
        /// </summary>
        private long size = -1;
        private string domain = "";
        /// <summary>
        /// Holds the part of the connect user name before the backslash; for example, "EXAMPLE\svc"
        /// gives "EXAMPLE". It is used to qualify logins when UseDefaultAD is set.
        /// </summary>
        private string loginDomain = "";
        private DirectoryEntity[] entries;
        #endregion

        #region "Constructors"
        public ImportOrganizationTask()
        {
        }

        public ImportOrganizationTask(XmlReader reader)
        {
            Read(reader);
        }
        #endregion

        #region Properties
        public override bool IsConfigured
        {
            get { return settings != null; }
        }

        public override string Description(string caption)
        {
            return "Importing organization using directory type " + settings.Directory.SourceType + " from source " + settings.Directory.Source + ".";
        }

        public ImportOrganizationTaskSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public override string CurrentAction
        {
            get { return currentAction; }
        }

        protected override long Position
        {
            get { return position; }
        }

        protected override long Size
        {
            get { return size; }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// A caller may pass in an adapter; when null is passed, one is built from
        /// settings.Directory. The adapter is opened here and is closed and released in the finally
        /// block, whether Import returns normally, returns null early or throws. Import returns
        /// null as soon as the task state stops being Running during either loop.
        /// </summary>
        public Organization Import(DirectoryAdapter Adapterflipper)
        {
            Dictionary<string, object> missingManagers = new Dictionary<string, object>();

            if (Adapterflipper != null)
            {
                adapter = Adapterflipper;
            } else
            {
                adapter = Analyzer.GetLDAPAdapter(settings.Directory);
            }
            adapter.Open();

            try
            {
                currentAction = "Searching directory";
                position = 0;
                size = -1;
                try
                {
                    if (adapter.ConnectInfo != null && !string.IsNullOrEmpty(adapter.ConnectInfo.Username) && adapter.ConnectInfo.Username.Contains("\\"))
                    {
                        loginDomain = adapter.ConnectInfo.Username.Substring(0, adapter.ConnectInfo.Username.IndexOf("\\"));
                    }
                }
                catch
                {
                    Trace.WriteLine("LDAP ConnectInfo error occurred. Unable to obtain domain from login username data.");
                    loginDomain = "";
                }

                try
                {
                    // A directory protocol error from the search or the domain lookup is rethrown
                    // as a DirectoryAdapterException with the same message, which ends the import.
                    entries = adapter.Search(Settings.Directory.RootDN, Settings.Query, DirectorySearchScope.Tree);

                    domain = adapter.DomainGathering(Settings.Directory.RootDN);
                }
                catch (System.DirectoryServices.Protocols.DirectoryOperationException e)
                {
                    Trace.WriteLine("LDAP error occurred. ERROR: " + e.ToString());
                    throw new DirectoryAdapterException(adapter, e.Message);
                }

                Organization organization = new Organization();
                organization.Source = Organization.Origin.Directory;
                currentAction = "Importing users from directory";
                position = 0;
                // The size is set to the number of entries, so progress reads "Importing user N of
                // M", with N counting from 1.
                size = entries.Length;
                for (int i = 0; i < entries.Length; i++)
                {
                    position = i + 1;
                    currentAction = "Importing user " + position + " of " + size;
                    DirectoryEntity entry = entries[i];
                    // Checks for cancellation once per entry. Returning null here still runs the
                    // finally block, which closes the adapter.
                    if (state != TaskState.Running)
                    {
                        return null;
                    }

                    Trace.WriteLine("Importing " + i + " of " + entries.Length + ": " + entry.DistinguishedName);

                    Organization.Person newUser = new Organization.Person();
                    newUser.Source = Organization.Origin.Directory;
                    // A missing name or email attribute becomes an empty string rather than null.
                    newUser.Name = entry.Properties.AsString(Settings.NameAttribute) ?? "";
                    newUser.Email = entry.Properties.AsString(Settings.EmailAttribute) ?? "";
                    newUser.DistinguishedName = entry.DistinguishedName;
                    if (Settings.UseDefaultAD)
                    {
                        // When the login domain matches the directory domain, ignoring case, it is
                        // cleared. The login then uses the domain directly, and no second alias is
                        // made from the same domain. The cleared value stays in effect for later
                        // entries.
                        if (String.Compare(loginDomain, domain, true) == 0)
                        {
                            loginDomain = "";
                        }
                        newUser.Login = "";
                        string addlogin = entry.Properties.AsString(Settings.LoginAttribute) ?? "";
                        if (!String.IsNullOrEmpty(addlogin))
                        {
                            if (loginDomain != "")
                            {
                                newUser.Login = loginDomain + "\\" + addlogin;
                                newUser.AdditionalAttributes.Add(domain + "\\" + addlogin);
                            }
                            else
                            {
                                newUser.Login = domain + "\\" + addlogin;
                            }
                            if (!newUser.AdditionalAttributes.Contains(addlogin))
                            {
                                newUser.AdditionalAttributes.Add(addlogin);
                            }
                            addlogin = addlogin + "." + domain;
                            if (!newUser.AdditionalAttributes.Contains(addlogin))
                            {
                                newUser.AdditionalAttributes.Add(addlogin);
                            }
                        }

                        // The userPrincipalName value adds more aliases: the UPN itself,
                        // loginDomain\UPN when a login domain is set, and domain\UPN unless the
                        // login already contains it.
                        addlogin = entry.Properties.AsString("userprincipalname") ?? "";
                        if (!String.IsNullOrEmpty(addlogin))
                        {
                            if (!newUser.AdditionalAttributes.Contains(addlogin))
                            {
                                newUser.AdditionalAttributes.Add(addlogin);
                            }

                            if (loginDomain != "" && !newUser.Login.Contains(loginDomain + "\\" + addlogin))
                            {
                              newUser.AdditionalAttributes.Add(loginDomain + "\\" + addlogin);
                            }

                            addlogin = domain + "\\" + addlogin;
                            if (!newUser.AdditionalAttributes.Contains(addlogin) && !newUser.Login.Contains(addlogin))
                            {
                                newUser.AdditionalAttributes.Add(addlogin);
                            }
                        }
                    }
                    else
                    {
                        newUser.Login = entry.Properties.AsString(Settings.LoginAttribute) ?? "";
                        if (!string.IsNullOrEmpty(settings.LoginPrefix))
                        {
                            newUser.Login = string.Format("{0}{1}", settings.LoginPrefix, newUser.Login);
                        }
                        if (!string.IsNullOrEmpty(settings.LoginSuffix))
                        {
                            newUser.Login = string.Format("{1}{0}", settings.LoginSuffix, newUser.Login);
                        }

                        // additional attributes
                        foreach (ImportOrganizationTaskSettings.AdditionalAttribute mapping in Settings.AdditionalAttributes)
                        {

                            // Each value of a mapped attribute is trimmed and wrapped in the
                            // mapping's prefix and suffix. It is added only if the result is
                            // non-empty and not already present. For example, prefix "sip:" and
                            // value " user1 " give "sip:user1".
                            string[] values = entry.Properties.AsStrings(mapping.Attribute);
                            if (values != null)
                            {
                                foreach (string value in values)
                                {
                                    // addition by urlPrefix-Suffix - add if it doesn't exist
                                    string prefix = mapping.Prefix ?? "";
                                    string suffix = mapping.Suffix ?? "";
                                    string thisvalue = value.Trim();
                                    string conmbo = prefix + thisvalue + suffix;
                                    if (conmbo != "" && !newUser.AdditionalAttributes.Contains(conmbo))
                                    {
                                        newUser.AdditionalAttributes.Add(prefix + value.Trim() + suffix);
                                    }
                                }
                            }
                        }
                    }
                    // The manager DN is kept only if adapter.Retrieve finds an entry for it;
                    // otherwise the manager is null. When Retrieve throws, the DN goes into
                    // missingManagers, so each failing DN produces only one synopsis warning.
                    string manager = entry.Properties.AsString(Settings.ManagerAttribute);
                    try
                    {
                        newUser.Manager = null;
                        if (manager != null && adapter.Retrieve(manager) != null)
                        {
                            newUser.Manager = manager;
                        }
                    }
                    catch(System.Exception ex)
                    {
                        newUser.Manager = null;
						Trace.WriteLine(String.Format("Error while retrieving DN '{0}': {1}", manager, ex.ToString()));
                        if (!missingManagers.ContainsKey(manager))
                        {
                            missingManagers.Add(manager, null);
                            Synopsis.Add(string.Format("Unable to retrieve '{0}'", manager), SynopsisMessageType.Warning);
                        }
                    }

                    // A null group path counts as a blank grouping in every case. The user is
                    // added under a fallback path only when ImportUnGroupedUsers is set; otherwise
                    // the user is left out.
                    newUser.GroupPath = GetGroupPath(entry);
                    if (newUser.GroupPath == null)
                    {
                        organization.BlankGroupings += 1;
                        if (settings.ImportUnGroupedUsers)
                        {
                            newUser.GroupPath = GetUngroupedGroupPath(entry);
                            organization.Add(newUser);
                        }
                    }
                    else
                    {
                        organization.Add(newUser);
                    }
                }
                // Subordinate links have to be built before the loop below, because that loop
                // relies on HasSubordinates.
                organization.BuildSubordinates();

                position = 0;
                size = organization.Users.Count;
                for (int i = 0; i < size; i++)
                {
                    position = i + 1;
                    currentAction = "Auto assigning group managers " + position + " of " + size;
                    if (state != TaskState.Running)
                    {
                        return null;
                    }
                    Organization.Person user = organization.Users[i];
                    Trace.WriteLine("Checking " + i + " of " + size);
                    // Only users who have both subordinates and a group path are considered. Such
                    // a user is added as an AUTO manager of the group at their own path, unless
                    // the group already lists them by qualified name.
                    if (user.HasSubordinates() && user.GroupPath != null)
                    {
                        Organization.Group group = organization.Groups.ByPath(user.GroupPath);
                        if (group != null)
                        {
                            if (!group.ContainsManager(user.Qualified))
                            {
                                // Only add managers for groups with subordinates
                                group.Managers.Add(new Organization.GroupManagers(user.Qualified, Organization.GroupManagers.IconType.AUTO));
                            }
                        }
                    }
                }

                // Group aliases follow the order of the grouping levels, one name per level.
                List<string> aliases = new List<string>();
                foreach (ImportOrganizationTaskSettings.GroupingLevel g in Settings.Grouping)
                {
                    aliases.Add(g.Name);
                }
                organization.GroupAliases = aliases.ToArray();

                return organization;
            }
            finally
            {
                adapter.Close();
                adapter = null;
            }
        }

        #endregion

        #region "Private Functions"
        /// <summary>
        /// Counts the backslashes directly before the index; an odd count means the character is
        /// escaped. In "a\,b" the comma has one backslash before it, so it is escaped. In "a\\,b"
        /// it has two, so it is not.
        /// </summary>
        private static bool IsEscaped(string text, int index)
        {
            int count = 0;
            for (int i = index - 1; i >= 0 && text[i] == '\\'; i--)
                count++;
            return count % 2 == 1;
        }

        /// <summary>
        /// Builds one path element for each grouping level, in order, and returns null as soon as
        /// any level cannot be resolved. Levels marked RelativeToRoot are read by parsing DN
        /// strings. Other levels walk RelativeNodeHeight parents up from the entry and read the
        /// attribute from that ancestor. Attribute names are matched in lower case as "attr=".
        /// </summary>
        private string[] GetGroupPath(DirectoryEntity entry)
        {
            List<string> path = new List<string>();
            string domainRoot = entry.Adapter.RootDistinguishedName.ToLower();
            foreach (ImportOrganizationTaskSettings.GroupingLevel g in Settings.Grouping)
            {
                string value = null;
                string match = g.Attribute.ToLower() + "=";
                if (g.RelativeToRoot)
                {
                    // A height of 0 reads the value from the root DN itself. For example, root
                    // "dc=example,dc=com" with attribute dc gives "example", the first occurrence.
                    // The original, un-lowered root is cut so that its casing is kept.
                    if (g.RelativeNodeHeight == 0)
                    {
                        int start = domainRoot.IndexOf(match, StringComparison.Ordinal);
                        if (start == -1)
                            return null;
                        start = start + match.Length;
                        int length = domainRoot.IndexOf(',', start);
                        if (length == -1)
                            length = domainRoot.Length;

                        value = entry.Adapter.RootDistinguishedName.Substring(start, length - start);

                        path.Add(value.Trim());
                        continue;
                    }
                    if (g.RelativeNodeHeight == 1)
                    {
                        // Positions found in the lowered copy, with the root removed, are reused
                        // on the original DN to keep its casing. This works because removing the
                        // root from the end leaves the leading characters in place.
                        var entryFromRoot = entry.DistinguishedName.ToLower().Replace(domainRoot, "").Trim().TrimEnd(',');
                        int start = entryFromRoot.LastIndexOf(match, StringComparison.OrdinalIgnoreCase);
                        if (start == -1)
                            return null;

                        start = start + match.Length;
                        // The matched RDN must be the last one before the root, so any later "="
                        // rejects it. Example: in "cn=user1,ou=Sales,dc=example,dc=com" with root
                        // "dc=example,dc=com", the stripped text is "cn=user1,ou=sales". Matching
                        // "ou=" starts at 9, so the value starts at 12 and has length 5, giving
                        // "Sales".
                        if ((entryFromRoot.Length < start) || (entryFromRoot.IndexOf('=', start) > -1))
                            return null;

                        entryFromRoot = entryFromRoot.Substring(start);

                        value = entry.DistinguishedName.Substring(start, entryFromRoot.Length);

                        path.Add(value.Trim());
                        continue;
                    }

                    {
                        // For a height N of 2 or more, the scan goes backwards from the root end
                        // to the Nth unescaped comma. For example, "cn=user1,ou=team,ou=sales"
                        // with N=2 first finds the comma at 16, which sets end. It then finds the
                        // comma at 8, so start becomes 9. The value is the DN from 12, length 4,
                        // which gives "Team".
                        var sub = entry.DistinguishedName.ToLower().Replace(domainRoot, "").Trim().TrimEnd(',');
                        int totalRelativeRemoved = 0;
                        int start = sub.Length - 1;
                        int end = sub.Length - 1;
                        // This scans backwards for the Nth comma. A comma preceded by an odd number
                        // of backslashes is escaped and is not counted. The end marker holds
                        // the previous comma, so the value runs up to it.
                        for (; start > 0; start--)
                        {
                            if (sub[start] == ',' && !IsEscaped(sub, start))
                            {
                                totalRelativeRemoved++;
                                if (totalRelativeRemoved == g.RelativeNodeHeight)
                                {
                                    start++;
                                    sub = sub.Substring(start);
                                    break;
                                }
                                end = start;
                            }
                            // Ignore escaped characters
                            else if (sub[start] == '\\')
                            {
                                start--;
                            }
                        }

                        // If start reaches 0, there were fewer than N unescaped commas, so no RDN
                        // exists at that height. The attribute prefix must also appear in the
                        // remaining text.
                        if ((start == 0) || (!sub.Contains(match)))
                            return null;

                        value = entry.DistinguishedName.Substring((start + match.Length), (end - (start + match.Length)));
                    }

                    path.Add(value.Trim());
                    break;
                }


                // For a level not relative to the root, a height of 0 reads the entry itself. Each
                // further step asks the adapter for the parent DN, and a failed or null step makes
                // the whole path null.
                string requestDN = entry.DistinguishedName;
                for (int i = 0; i < g.RelativeNodeHeight; i++)
                {
                    try
                    {
                        requestDN = adapter.Parent(requestDN);
                    }
                    catch
                    {
                        requestDN = null;
                    }
                    if (requestDN == null)
                        return null;
                }

                DirectoryEntity requestEntry = null;
                try
                {
                    requestEntry = adapter.Retrieve(requestDN);
                }
                catch
                {
                    requestEntry = null;
                }
                if (requestEntry == null)
                    return null;

                // An empty or missing attribute on the ancestor counts as unresolved, just like a
                // failed lookup.
                value = requestEntry.Properties.AsString(g.Attribute) ?? "";
                if ((value == null) || (value == ""))
                    return null;

                path.Add(value.Trim());
            }

            return path.ToArray();
        }

        /// <summary>
        /// Parses each level exactly as GetGroupPath does, but a level it cannot resolve gets the
        /// value "Ungrouped" instead of ending the path. This lets users without a grouping still
        /// be placed. For example, if levels ou and department resolve only the first, the result
        /// is ["Sales", "Ungrouped"].
        /// </summary>
        private string[] GetUngroupedGroupPath(DirectoryEntity entry)
        {
            List<string> path = new List<string>();
            string domainRoot = entry.Adapter.RootDistinguishedName.ToLower();
            foreach (ImportOrganizationTaskSettings.GroupingLevel g in Settings.Grouping)
            {
                string value = null;
                string match = g.Attribute.ToLower() + "=";
                if (g.RelativeToRoot)
                {
                    if (g.RelativeNodeHeight == 0)
                    {
                        int start = domainRoot.IndexOf(match, StringComparison.Ordinal);
                        if (start == -1)
                            value = "Ungrouped";
                        else
                        {
                            start = start + match.Length;
                            int length = domainRoot.IndexOf(',', start);
                            if (length == -1)
                                length = domainRoot.Length;

                            value = entry.Adapter.RootDistinguishedName.Substring(start, length - start);
                        }

                        path.Add(value.Trim());
                        continue;
                    }
                    if (g.RelativeNodeHeight == 1)
                    {
                        var entryFromRoot = entry.DistinguishedName.ToLower().Replace(domainRoot, "").Trim().TrimEnd(',');
                        int start = entryFromRoot.LastIndexOf(match, StringComparison.OrdinalIgnoreCase);
                        // Combines in one condition the three rejections that GetGroupPath checks
                        // separately for a height of 1.
                        if ((start == -1) || (entryFromRoot.Length < start + match.Length) || (entryFromRoot.IndexOf('=', start + match.Length) > -1))
                            value = "Ungrouped";
                        else
                        {
                            start = start + match.Length;
                            entryFromRoot = entryFromRoot.Substring(start);
                            value = entry.DistinguishedName.Substring(start, entryFromRoot.Length);
                        }

                        path.Add(value.Trim());
                        continue;
                    }

                    {
                        var sub = entry.DistinguishedName.ToLower().Replace(domainRoot, "").Trim().TrimEnd(',');
                        int totalRelativeRemoved = 0;
                        int start = sub.Length - 1;
                        int end = sub.Length - 1;
                        for (; start > 0; start--)
                        {
                            if (sub[start] == ',' && !IsEscaped(sub, start))
                            {
                                totalRelativeRemoved++;
                                if (totalRelativeRemoved == g.RelativeNodeHeight)
                                {
                                    start++;
                                    sub = sub.Substring(start);
                                    break;
                                }
                                end = start;
                            }
                            // Ignore escaped characters
                            else if (sub[start] == '\\')
                            {
                                start--;
                            }
                        }

                        if ((start == 0) || (!sub.Contains(match)))
                            value = "Ungrouped";
                        else
                        {
                            value = entry.DistinguishedName.Substring((start + match.Length), (end - (start + match.Length)));
                        }
                    }

                    path.Add(value.Trim());
                    break;
                }


                string requestDN = entry.DistinguishedName;
                // Starts empty, so the check below sees "Ungrouped" only when a parent lookup
                // failed. In that case the retrieve step is skipped.
                value = "";
                for (int i = 0; i < g.RelativeNodeHeight; i++)
                {
                    try
                    {
                        requestDN = adapter.Parent(requestDN);
                    }
                    catch
                    {
                        requestDN = null;
                    }
                    if (requestDN == null)
                        value = "Ungrouped";
                }

                if (value != "Ungrouped")
                {
                    DirectoryEntity requestEntry = null;
                    try
                    {
                        requestEntry = adapter.Retrieve(requestDN);
                    }
                    catch
                    {
                        requestEntry = null;
                    }
                    if (requestEntry == null)
                        value = "Ungrouped";
                    else
                    {
                        value = requestEntry.Properties.AsString(g.Attribute) ?? "";
                    }
                }

                // An empty attribute value on the ancestor also becomes "Ungrouped".
                if ((value == null) || (value == ""))
                    value = "Ungrouped";

                path.Add(value.Trim());
            }

            return path.ToArray();
        }

        #endregion

        #region "Task Overrides"

        public override string Name
        {
            get { return "Import Organization"; }
        }

        public override string ImageName
        {
            get { return "ModuleOrganization"; }
        }

        public override bool IsOneShot
        {
            get { return true; }
        }

        /// <summary>
        /// Resets the progress fields, then throws InvalidOperationException when
        /// Analyzer.WebModuleBetaExpired returns true, before any import work is done.
        /// </summary>
        public override void Open()
        {
            currentAction = "";
            position = 0;
            size = -1;

            if (Analyzer.WebModuleBetaExpired())
            {
                throw new InvalidOperationException("This module has expired.");
            }
        }

        /// <summary>
        /// Import(null) builds the adapter from the settings. If the task stops running during the
        /// import, Process returns without merging anything. Otherwise it merges, reports, enforces
        /// the limit, dispatches the change event and converts to aliases, in that order.
        /// </summary>
        public override void Process()
        {
            Organization result = Import(null);
            if (state != TaskState.Running)
                return;

            currentAction = "Merging imported data with organization";
            position = 0;
            size = -1;
            Analyzer.Organization.Merge(result, settings.MergeSettings);

            Synopsis.Add("There were " + result.Users.Count.ToString() + " users found.");
            if (result.MissingManagers.Length > 0)
            {
                Synopsis.Add(string.Concat("There were ", result.MissingManagers.Length.ToString(), " assigned managers missing from the imported structure."));
            }

            if (result.BlankGroupings > 0)
            {
                if (settings.ImportUnGroupedUsers)
                {
                    // Once the user limit is reached, the message leaves out the claim that
                    // blank-grouped users went into "Ungrouped".
                    if (Analyzer.Limits.UserLimitReached(Analyzer.Organization))
                    {
                        Synopsis.Add("There were " + result.BlankGroupings.ToString() + " users with blank groupings.");
                    }
                    else
                    {
                        Synopsis.Add("There were " + result.BlankGroupings.ToString() + " users with blank groupings. They have been imported into the 'Ungrouped' group.");
                    }
                }
                else
                {
                    Synopsis.Add("There were " + result.BlankGroupings.ToString() + " users not imported due to blank groupings. Groupings can be modified in the Import Organization Wizard under the Grouping tab.");
                }
            }

            // The limit is enforced on the merged organization, with its messages sent to this
            // task's synopsis, before listeners are notified.
            Analyzer.Limits.EnforceOrganizationLimit(Analyzer.Organization, Synopsis);
            Analyzer.Dispatcher.Dispatch("OrganizationChanged", this);

            currentAction = "Converting imported organization to aliases";
            position = 0;
            size = -1;
            Analyzer.TaskManager.RunUnthreaded(new ConvertOrganizationToAliasesTask());
        }

        public override void Close()
        {
        }

        public enum LdapGroupingMode { UserAttribute, UserParentAttribute };
        #endregion

        #region ISyviNiaXml Members

        /// <summary>
        /// Expects the reader on the ImportOrganizationTask start tag. Unknown child elements are
        /// skipped, and a missing settings element keeps the default settings.
        /// </summary>
        public void Read(XmlReader reader)
        {
            reader.ReadStartElement("ImportOrganizationTask");
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                switch (reader.Name)
                {
                    case "ImportOrganizationTaskSettings":
                        settings = new ImportOrganizationTaskSettings(reader);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("ImportOrganizationTask");

            settings.Write(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// The source must be an ImportOrganizationTask, or the cast throws InvalidCastException.
        /// Its settings are cloned so that the two tasks do not share one object.
        /// </summary>
        public override void Assign(Task source)
        {
            settings = (ImportOrganizationTaskSettings)((ImportOrganizationTask)source).Settings.Clone();
        }

        #endregion
    }
}
