using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// Generalized adapter for querying a directory data, provides a consistent interface.
    /// Maps operations such as search into required directory calls for LDAP, Novell NDS, LDIF and AD
    /// </summary>
    public abstract class DirectoryAdapter : IDisposable
    {
        /// <summary>
        /// Default LDAP search filter for containers, used in other adapters if not overridden
        /// </summary>
        protected const string ContainerFilter = "(|(objectClass=container)(objectClass=organizationalUnit))";

        /// <summary>
        /// Store connect information
        /// </summary>
        private DirectoryConnectInfo connectInfo;

        /// <summary>
        /// Check if the adapter is available for use
        /// </summary>
        public abstract bool IsOpen { get; }

        /// <summary>
        /// Open the adapter, initialize connections
        /// </summary>
        public abstract void Open();

        /// <summary>
        /// Cleanup any connections and shut down gracefully
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Root distinguished name of the directory
        /// </summary>
        public abstract string RootDistinguishedName { get; }
        
        /// <summary>
        /// Construct a new Directory Adapter
        /// </summary>
        public DirectoryAdapter(DirectoryConnectInfo connectInfo)
        {
            this.connectInfo = connectInfo;
        }

        /// <summary>
        /// Connection parameters
        /// </summary>
        public DirectoryConnectInfo ConnectInfo
        {
            get { return connectInfo; }
        }

        /// <summary>
        /// Dispose of the adapter
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        
        /// <summary>
        /// Write message to shared trace log file
        /// </summary>
        /// <param name="message"></param>
        protected void Trace(string message)
        {
            // The runtime type name is prefixed so output from each subclass can be told apart in
            // the shared trace.
            System.Diagnostics.Trace.WriteLine(string.Format("{0}\t{1}", GetType().Name, message));
        }

        /// <summary>
        /// Write message to shared trace log file
        /// </summary>
        /// <param name="message"></param>
        /// <param name="args"></param>
        protected void Trace(string message, params object[] args)
        {
            // The message is a composite format string, so literal braces must be doubled; values
            // such as DNs should go in args.
            Trace(string.Format(message, args));
        }

        /// <summary>
        /// Try to find the default Root DN of the directory
        /// </summary>
        protected string DetectRootDN()
        {
            return DetectRootDN(true);
        }

        /// <summary>
        /// Try to determine root DN of the directory
        /// Depending on parameter may use cached or detected value
        /// </summary>
        protected string DetectRootDN(bool allowSpecified)
        {
            // Try to use the predefined root DN
            if (allowSpecified)
            {
                // An empty RootDN counts as unspecified and falls through to detection.
                if (connectInfo.RootDN != null && connectInfo.RootDN != "")
                {
                    return connectInfo.RootDN;
                }
                Trace("No RootDN specified, attempting detection.");
            }

            string[] rootDns = GetRootDNs();
            if (rootDns != null && rootDns.Length > 0)
            {
                Trace("Found naming context information, using '{0}' as root DN", rootDns[0]);
                // Only the first naming context is used, so the order returned by GetRootDNs
                // decides the root.
                return rootDns[0];
            }
            else
            {
                Trace("No root DN detected, using blank.");
            }

            // Returns an empty string, never null, when nothing is configured or detected.
            return "";
        }

        /// <summary>
        /// Retrieve root node of the directory
        /// </summary>
        public abstract DirectoryEntity RootEntity { get; }

        /// <summary>
        /// Retrieve the default root node of the directory
        /// </summary>
        public abstract DirectoryEntity DefaultRoot { get; }

        /// <summary>
        /// Retrieve the naming context of the directory
        /// </summary>
        public virtual string[] GetRootDNs()
        {
            DirectoryEntity defaultNode = DefaultRoot;
            if (defaultNode != null)
            {
                Trace("Default node is \"{0}\"", defaultNode.DistinguishedName);

                // Use goofy method to retrieve
                string[] ncs = defaultNode.Properties.AsStrings("NamingContexts") ??
                    defaultNode.Properties.AsStrings("DefaultNamingContext");

                // NamingContexts is preferred; DefaultNamingContext is read only when the first
                // key is absent. Lookups ignore key case.
                List<string> namingContexts = new List<string>();

                // Filter ADAM namespaces out of the list
                for (int i = 0; ncs != null && i < ncs.Length; i++)
                {
                    // Configuration, schema and DNS partitions are dropped, e.g.
                    // "CN=Schema,CN=Configuration,DC=example,DC=loc" goes while
                    // "DC=example,DC=loc" stays. Prefixes are matched case-sensitively.
                    if (!ncs[i].StartsWith("CN=Configuration,") &&
                        !ncs[i].StartsWith("CN=Schema,") &&
                        !ncs[i].StartsWith("DC=ForestDnsZones,") &&
                        !ncs[i].StartsWith("DC=DomainDnsZones,"))
                    {
                        namingContexts.Add(ncs[i]);
                    }
                }

                ncs = namingContexts.ToArray();

                // ncs cannot be null here; an empty filtered list falls through to the empty array
                // below.
                if (ncs != null && ncs.Length > 0)
                {
                    return ncs;
                }
            }
            else
            {
                Trace("Default directory node could not be loaded");
            }

            // Callers get an empty array, never null, from this version.
            return new string[0];
        }

        /// <summary>
        /// Retrieve an individual directory entry based on distinguished name
        /// </summary>
        public abstract DirectoryEntity Retrieve(string distinguishedName);

        /// <summary>
        /// Retrieve the children of an individual directory entry
        /// </summary>
        public abstract DirectoryEntity[] Retrieve(DirectoryEntity parent);

        /// <summary>
        /// Perform a search of the directory
        /// </summary>
        public abstract DirectoryEntity[] Search(string rootDn, string filter, DirectorySearchScope scope);

        /// <summary>
        /// Parse the distinguished name to find the parent of the entry
        /// </summary>
        public string Parent(string distinguishedName)
        {
            // Skips the first RDN and honours backslash escapes: "CN=a\,b,OU=x,DC=y" gives
            // "OU=x,DC=y". A DN with no unescaped comma makes Substring throw
            // ArgumentOutOfRangeException.
            int i = 0;
            while (i < distinguishedName.Length && distinguishedName[i] != ',')
            {
                if (distinguishedName[i] == '\\')
                {
                    i++;
                }
                i++;
            }
            return distinguishedName.Substring(i + 1);
        }

        /// <summary>
        /// Find the parent of the entity
        /// </summary>
        public DirectoryEntity Parent(DirectoryEntity entity)
        {
            return Retrieve(Parent(entity.DistinguishedName));
        }

        /// <summary>
        /// Attempts to calculate the NetBIOS domain name given a directory root DN
        /// </summary>
        /// <param name="rootDN">Root DN designating directory being scanned, for example, 'DC=example,DC=loc'</param>
        /// <returns>The locally known NetBIOS name used for distinguishing this domain from another</returns>
        public string DomainGathering(string rootDN)
        {
            // We are only interested in the first DC part. This string is the full DC path to
            // search, for example, 'DC=foo,DC=bar,DC=com'. Names are checked for an empty result
            // and if so, the full 'rootDN' is used in subsequent calls
            string basicDN = "";

            // This string is the 'stripped' portion of rootDN that should come in useful to
            // stich back together a full DN after searching the 'partition'
            string root = "";

            // Attempt base DN construction
            string[] parts = rootDN.Split(',');
            // The DC components from the first one on form root: "OU=x,DC=example,DC=loc" gives
            // root "DC=example,DC=loc" and basicDN "example". The "DC=" match is case-sensitive.
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].StartsWith("DC="))
                {
                    // Join the remaining parts back into the full DC path.
                    root = string.Join(",", parts, i, parts.Length - i);
                    basicDN = parts[i].Substring(3);
                    break;
                }
            }

            // If the DN couldn't be constructed then forget it, just use rootDN
            if (root == null || root == "")
            {
                // Without a DC component, the whole rootDN is used as the partition base.
                root = rootDN;
            }

            // Attempt to switch 'down' into the partition marked by dc=
            try
            {
                // This searches under the full DC path, e.g.
                // "CN=Partitions,CN=Configuration,DC=example,DC=loc", and ncname must equal that
                // path.
                DirectoryEntity[] results = Search(
                    string.Format("CN=Partitions,CN=Configuration,{0}", root),
                    string.Format("(&(nETBIOSName=*)(ncname={0}))", root),
                    DirectorySearchScope.Tree);

                // Results good, fetch NetBIOS name
                if (results.Length > 0)
                {
                    // AsString joins multiple values with ", " and returns null when the attribute
                    // is missing.
                    basicDN = results[0].Properties.AsString("nETBIOSName");
                }
            }
            catch (Exception se)
            {
                // Failures are only traced, and basicDN keeps the first DC value taken above.
                Trace("Directory Import: Error while querying \"CN=Configuration," + rootDN + "\" for NetBIOS name: " + se.ToString());
            }

            // Worst case, return the machine name as the probable NetBIOS name
            if (basicDN == null || basicDN == "")
            {
                // This fallback is the current user's domain. It applies only when rootDN had no
                // DC= part and no name was found.
                basicDN = Environment.UserDomainName;
            }
            Trace("Directory Import: Using NetBIOS domain names Root='" + basicDN + "', Local='" + Environment.UserDomainName + "'");

            return basicDN;
        }
    }
}
