/*
 * Converts the analyzer's organization data into aliases in one pass. Process first makes sure a
 * Usernames string alias and a Subnets subnet alias exist, creating them with default bindings if
 * either is missing. For each organization group level it then builds a plain alias and a "by
 * Subnet" alias whose entries list the people in each group. Next it rebuilds the Usernames
 * entries from each person's login, email, distinguished name and extra attributes, and merges any
 * addresses or subnets it finds into Subnets. It ends by stamping the organization with the
 * conversion time and dispatching an AliasesChanged notification.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// Keeps no state between calls: Open, Close and Assign are empty, and all the work happens in
    /// Process against the analyzer's shared Organization and Aliases.
    /// </summary>
    public class ConvertOrganizationToAliasesTask : Task
    {
        public ConvertOrganizationToAliasesTask()
        {
        }

        public override string Name
        {
            get { return "Convert Organization to Aliases"; }
        }

        public override bool IsOneShot
        {
            get { return true; }
        }

        public override void Open()
        {
        }

        public override void Process()
        {
            // Both objects are changed in place; nothing below builds a separate copy to swap in.
            Organization organization = Analyzer.Organization;
            Aliases aliases = Analyzer.Aliases;

            // Both arrays get one slot per group level: slot i holds the alias for level i, and
            // the second array holds its "by Subnet" twin.
            StringAlias[] groupAliases = new StringAlias[organization.GroupAliases.Length];
            StringAlias[] groupBySubnetAliases = new StringAlias[organization.GroupAliases.Length];

            // The default Usernames alias is built only when no alias of that name exists, so an
            // existing one is left as it is, bindings included.
            if (aliases.Find("Usernames") == null)
            {
                StringAlias usernameAlias = new StringAlias("Usernames", null, "The name of the person using a network resource.");
                usernameAlias.Bindings.Add(new AliasBinding("Client IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Client IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("ClientIP"));
                usernameAlias.Bindings.Add(new AliasBinding("Computer"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Host"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Host/Interface"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Supplier Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Destination Supplier IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Device IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Device IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("External IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Firewall IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Forwarding IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Host"));
                usernameAlias.Bindings.Add(new AliasBinding("Internal IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Netflow Device IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Next Hop IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Partner"));
                usernameAlias.Bindings.Add(new AliasBinding("Partner-Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Peer"));
                usernameAlias.Bindings.Add(new AliasBinding("Peer Gateway"));
                usernameAlias.Bindings.Add(new AliasBinding("Peer Host"));
                usernameAlias.Bindings.Add(new AliasBinding("Recipient"));
                usernameAlias.Bindings.Add(new AliasBinding("Remote ID"));
                usernameAlias.Bindings.Add(new AliasBinding("Remote IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Resolved IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Sender"));
                usernameAlias.Bindings.Add(new AliasBinding("Server"));
                usernameAlias.Bindings.Add(new AliasBinding("Server IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Server IP Address Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Server Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Server-hostname"));
                usernameAlias.Bindings.Add(new AliasBinding("ServerID"));
                usernameAlias.Bindings.Add(new AliasBinding("ServerIP"));
                usernameAlias.Bindings.Add(new AliasBinding("Server-IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Source"));
                usernameAlias.Bindings.Add(new AliasBinding("Source Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Source Host"));
                usernameAlias.Bindings.Add(new AliasBinding("Source Host/Interface"));
                usernameAlias.Bindings.Add(new AliasBinding("Source IP"));
                usernameAlias.Bindings.Add(new AliasBinding("Source IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Source Key ID"));
                usernameAlias.Bindings.Add(new AliasBinding("Source Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Source-hostname"));
                usernameAlias.Bindings.Add(new AliasBinding("To"));
                usernameAlias.Bindings.Add(new AliasBinding("Translated Destination"));
                usernameAlias.Bindings.Add(new AliasBinding("Translated IP Address"));
                usernameAlias.Bindings.Add(new AliasBinding("Translated Source"));
                usernameAlias.Bindings.Add(new AliasBinding("Unverified User"));
                usernameAlias.Bindings.Add(new AliasBinding("User"));
                usernameAlias.Bindings.Add(new AliasBinding("User Name"));
                usernameAlias.Bindings.Add(new AliasBinding("Username"));
                usernameAlias.Bindings.Add(new AliasBinding("UserName"));
                usernameAlias.Bindings.Add(new AliasBinding("VPN User"));

                aliases.Add(usernameAlias);
            }

            if (aliases.Find("Subnets") == null)
            {
                // Subnets starts with a single entry, Internal, holding the three private IPv4
                // ranges, and its Unknown slot is set to an entry named External.
                SubnetAlias subnetAlias = new SubnetAlias("Subnets", "This is a Subnet Alias. You can enter subnet expressions such as 192.168.0.0/24 as items in the alias.");
                subnetAlias.Unknown = new AliasEntry("External");
                subnetAlias.Entries.Add("Internal");
                subnetAlias.Entries["Internal"].Values.Add(Subnet.Parse("192.168.0.0/16"));
                subnetAlias.Entries["Internal"].Values.Add(Subnet.Parse("10.0.0.0/8"));
                subnetAlias.Entries["Internal"].Values.Add(Subnet.Parse("172.16.0.0/12"));
                subnetAlias.Bindings.Add(new AliasBinding("Client Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Client IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("ClientIP"));
                subnetAlias.Bindings.Add(new AliasBinding("Destination"));
                subnetAlias.Bindings.Add(new AliasBinding("Destination Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Destination IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Destination Supplier IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Device IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Device IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("External IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Firewall IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Forwarding IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Internal IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Netflow Device IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Next Hop IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Remote IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Server IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Server IP Address Address"));
                subnetAlias.Bindings.Add(new AliasBinding("ServerIP"));
                subnetAlias.Bindings.Add(new AliasBinding("Server-IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Source"));
                subnetAlias.Bindings.Add(new AliasBinding("Source Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Source IP"));
                subnetAlias.Bindings.Add(new AliasBinding("Source IP Address"));
                subnetAlias.Bindings.Add(new AliasBinding("Translated IP Address"));

                aliases.Add(subnetAlias);
            }

            // Both aliases are looked up again with as-casts, so an alias of another type under
            // either name yields null. That throws before any group alias is touched.
            StringAlias usernamesAlias = aliases["Usernames"] as StringAlias;
            SubnetAlias subnetsAlias = aliases["Subnets"] as SubnetAlias;

            if (usernamesAlias == null)
                throw new InvalidOperationException("Usernames alias must exist before the organization can be converted");

            if (subnetsAlias == null)
                throw new InvalidOperationException("Subnets alias must exist before the organization can be converted");

            // Each pass handles one group level: index 0 is the first element of every person's
            // GroupPath, index 1 the second, and so on.
            for (int index = 0; index < groupAliases.Length; index++)
            {
                // An alias already named after the level is reused; a new one, with Miscellaneous
                // as its Unknown entry, is made only when the lookup returns null.
                groupAliases[index] = (StringAlias)aliases[organization.GroupAliases[index]];

                if (groupAliases[index] == null)
                {
                    groupAliases[index] = new StringAlias(organization.GroupAliases[index]);
                    groupAliases[index].Description = "Represents organization grouping";
                    groupAliases[index].Unknown = new StringAliasEntry("Miscellaneous");
                    aliases.Add(groupAliases[index]);
                }

                // might as well make all group aliases children of users since this is the option that offers the fuller range of
                // functions for sub categorizing items
                groupAliases[index].Parent = "Usernames";

                // clear existing bindings and entries
                groupAliases[index].Bindings.Clear();

                // Bindings are replaced with fresh AliasBinding objects copied from each Usernames
                // binding, so the group alias holds its own binding objects.
                foreach (AliasBinding binding in usernamesAlias.Bindings)
                    groupAliases[index].Bindings.Add(new AliasBinding(binding.Schema, binding.Expression, binding.DisplayName));

                groupAliases[index].Entries.Clear();

                // The twin's name is the level name plus " by Subnet", so level Department gives
                // "Department by Subnet". It is set up the same way but parented to Subnets.
                groupBySubnetAliases[index] = (StringAlias)aliases[organization.GroupAliases[index] + " by Subnet"];

                if (groupBySubnetAliases[index] == null)
                {
                    groupBySubnetAliases[index] = new StringAlias(organization.GroupAliases[index] + " by Subnet");
                    groupBySubnetAliases[index].Description = "Represents organization grouping";
                    groupBySubnetAliases[index].Unknown = new StringAliasEntry("Miscellaneous");
                    aliases.Add(groupBySubnetAliases[index]);
                }

                groupBySubnetAliases[index].Parent = "Subnets";

                // clear existing bindings and entries
                groupBySubnetAliases[index].Bindings.Clear();

                foreach (AliasBinding binding in usernamesAlias.Bindings)
                    groupBySubnetAliases[index].Bindings.Add(new AliasBinding(binding.Schema, binding.Expression, binding.DisplayName));

                groupBySubnetAliases[index].Entries.Clear();

                // merge existing organization users into groupAlias
                foreach (Organization.Person person in organization.Users)
                {
                    // Unnamed people, and people whose GroupPath has no element at this level, are
                    // skipped. With levels Department and Team, a person P with GroupPath {Sales,
                    // East} is added to entry Sales of Department and entry East of Team; with
                    // GroupPath {Sales}, P is added to Department only.
                    if (person.Name != "" && person.Name != null && person.GroupPath.Length > index)
                    {
                        // Force fetches the entry keyed by the group name, and the null check
                        // guards the add. Because the entries were cleared above, membership is
                        // rebuilt from the current users on every run.
                        StringAliasEntry entry = (StringAliasEntry)groupAliases[index].Entries.Force(person.GroupPath[index]);

                        if (entry != null)
                            entry.Values.Add(person.Name);

                        // merge existing organization users into groupBySubnetAlias
                        entry = (StringAliasEntry)groupBySubnetAliases[index].Entries.Force(person.GroupPath[index]);

                        if (entry != null)
                            entry.Values.Add(person.Name);
                    }
                }
            }

            // Only Usernames is emptied here. Subnets entries are kept, and new networks are
            // merged into what they already hold.
            usernamesAlias.Entries.Clear(); // start from scratch

            // Scratch lists are reused for each person and cleared at the top of every pass.
            List<string> users = new List<string>();
            List<Subnet> networks = new List<Subnet>();

            foreach (Organization.Person person in organization.Users)
            {
                users.Clear();
                networks.Clear();

                // Login, email and distinguished name count as identifiers only when they are
                // non-empty.
                if (person.Login != null && person.Login != "") users.Add(person.Login);
                if (person.Email != null && person.Email != "") users.Add(person.Email);
                if (person.DistinguishedName != null && person.DistinguishedName != "") users.Add(person.DistinguishedName);

                foreach (string name in person.AdditionalAttributes)
                {
                    if (name != null)
                    {
                        long number;
                        // A pure integer skips both address branches and goes straight into users;
                        // IPAddress.TryParse would otherwise accept a bare number such as 12345 as
                        // an IPv4 address.
                        bool isNumber = long.TryParse(name, out number);

                        if (!isNumber && Subnet.TryParse(name))
                        {
                            Subnet network = Subnet.Parse(name);
                            if (!networks.Contains(network)) networks.Add(network);
                        }
                        else
                        {
                            System.Net.IPAddress address;

                            if (!isNumber && System.Net.IPAddress.TryParse(name, out address))
                            {
                                Subnet network = new Subnet(address, 32);
                                if (!networks.Contains(network)) networks.Add(network);
                            }

                            users.Add(name);
                        }
                    }
                }

                // The person's identifiers go into the Usernames entry keyed by their display
                // name. A value is added only if the entry does not already hold it, so repeated
                // attributes appear once.
                if (users.Count > 0)
                {
                    StringAliasEntry entry = (StringAliasEntry)usernamesAlias.Entries.Force(person.Name);

                    foreach (string user in users)
                    {
                        if (!entry.Values.Contains(user))
                            entry.Values.Add(user);
                    }
                }

                // Networks are merged into the Subnets entry keyed by the same display name, again
                // skipping values the entry already holds.
                if (networks.Count > 0)
                {

                    SubnetAliasEntry entry = (SubnetAliasEntry)subnetsAlias.Entries.Force(person.Name);

                    foreach (Subnet network in networks)
                    {
                        if (!entry.Values.Contains(network))
                            entry.Values.Add(network);
                    }
                }
            }

            // The conversion time is recorded on the organization, then the AliasesChanged message
            // is dispatched with this task as sender.
            organization.LastAliasConversion = DateTime.Now;
            Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
        }

        public override void Close()
        {
        }

        /// <summary>
        /// There are no fields to copy, so Assign does nothing.
        /// </summary>
        public override void Assign(Task source)
        {
        }
    }
}
