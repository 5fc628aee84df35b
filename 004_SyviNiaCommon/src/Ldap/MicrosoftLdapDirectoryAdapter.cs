/*
 * Connects to an LDAP directory through System.DirectoryServices.Protocols and turns its search
 * results into DirectoryEntity objects. Open has to run first: it picks an authentication type,
 * creates and binds the connection, then stores the root DN and root entity that later calls fall
 * back on. Retrieve and the public Search methods go through ByDistinguishedName or the private
 * paged Search, and MakeEntity copies every returned attribute into an entity's properties. A
 * DirectoryOperationException raised along the way is passed to HandleDirectoryError, which traces
 * the server's response details and throws a DirectoryAdapterException in its place. Close
 * disposes the connection and sets the field to null, which is what IsOpen checks.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// Provides an adapter for a Microsoft LDAP directory source
    /// </summary>
    public class MicrosoftLdapDirectoryAdapter : DirectoryAdapter
    {
        public MicrosoftLdapDirectoryAdapter(DirectoryConnectInfo connectInfo) : base(connectInfo)
        {
        }

        /// <summary>The connection used to remote directory server</summary>
        private System.DirectoryServices.Protocols.LdapConnection connection;
        /// <summary>The root distinguished name to use</summary>
        private string rootDistinguishedName;
        /// <summary>The root entity of the directory</summary>
        private DirectoryEntity rootEntity;

        /// <summary>
        /// Retrieve the entity from the specified distinguished name
        /// </summary>
        /// <param name="dn">The distinguished name of the entity to find</param>
        private System.DirectoryServices.Protocols.SearchResultEntry ByDistinguishedName(string dn)
        {
            Trace("Searching for entity by DN '{0}'", dn);
            try
            {
                // Base scope asks for the named entry alone. An empty DN is sent as a null base,
                // and a null DN passes through unchanged. The null filter and null attribute list
                // leave both choices to the request defaults.
                SearchRequest request = new SearchRequest(dn == "" ? null : dn, (string)null, SearchScope.Base, null);
                DirectoryResponse response = connection.SendRequest(request);
                if (!(response is SearchResponse))
                {
                    Trace("Response was not a SearchResponse, unable to retrieve '{0}'", dn);
                    throw new DirectoryAdapterException(this, string.Format("Response was not a SearchResponse, unable to retrieve '{0}'", dn));
                }
                SearchResponse result = (SearchResponse)response;
                // An empty result is raised as an error rather than returned as null, so every
                // caller of this method either gets an entry or an exception.
                if (result.Entries.Count == 0)
                    throw new DirectoryAdapterException(this, string.Format("No results from search for '{0}'. Please double check that the Root Distinguished Name is correct.", dn));
                else
                    return result.Entries[0];
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Return value of named LDAP attribute from search results
        /// </summary>
        /// <param name="node">Node to inspect</param>
        /// <param name="name">Attribute</param>
        /// <returns></returns>
        private string GetLdapAttribute(SearchResultEntry node, string name)
        {
            try
            {
                // Any exception from the lookup becomes null, so a lookup that fails looks the
                // same to callers as an attribute with no value.
                return GetLdapAttribute(node.Attributes[name]);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Return value of named LDAP attribute from search results
        /// </summary>
        /// <param name="node">Node to inspect</param>
        /// <param name="fallbackNames">Attributes to try in order</param>
        /// <returns></returns>
        private string GetLdapAttribute(SearchResultEntry node, string[] fallbackNames)
        {
            try
            {
                string result = null;
                // Names are tried in the given order and the first non-null value wins. For
                // example, with {"cn", "name"} the cn value is returned whenever cn has a value,
                // and name is read only when it does not.
                foreach (string name in fallbackNames)
                {
                    result = GetLdapAttribute(node, name);
                    if (result != null)
                        return result;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Return value of named LDAP value from search result
        /// </summary>
        /// <param name="values">LDAP values of a result node</param>
        /// <returns></returns>
        private string GetLdapAttribute(DirectoryAttribute values)
        {
            // Only the first value is returned. Any further values of a multi-valued attribute are
            // not read here.
            if (values == null || values.Count == 0) return null;
            return values[0].ToString();
        }

        /// <summary>
        /// LDAP server callback, returns true if the server certificate chain is valid
        /// </summary>
        /// <param name="conn">LDAP connection</param>
        /// <param name="cert">x509 certificate</param>
        /// <returns></returns>
        private bool ServerCallback(LdapConnection conn, X509Certificate cert)
        {
            // Returning false rejects the server certificate, so an SSL connection that presents
            // no certificate is refused.
            if (cert == null) return false;
            // The chain is built with the default chain policy. The result of Build is the whole
            // decision: no host-name or other check is made here.
            return new X509Chain().Build(new X509Certificate2(cert));
        }

        /// <summary>
        /// LDAP client callback function, returns null
        /// </summary>
        /// <param name="conn">LDAP connection</param>
        /// <param name="trustedCAs">Trusted certificate authorities</param>
        /// <returns></returns>
        private X509Certificate ClientCallback(LdapConnection conn, byte[][] trustedCAs)
        {
            // Returning null means no client certificate is offered during the SSL handshake.
            return null;
        }


        public override void Open()
        {
            try
            {
                Trace("Connecting using Microsoft LDAP");

                NetworkCredential credential;
                AuthType type;

                // The Anonymous flag wins over any username. Otherwise an empty or null username
                // selects NTLM with an empty NetworkCredential, and only a non-empty username
                // selects Basic with the supplied username and password.
                if (ConnectInfo.Anonymous)
                {
                    Trace("Using Anonymous authentication");
                    type = AuthType.Anonymous;
                    credential = new NetworkCredential();
                }
                else if (ConnectInfo.Username == null || ConnectInfo.Username == "")
                {
                    Trace("Using NTLM authentication");
                    type = AuthType.Ntlm;
                    credential = new NetworkCredential();
                }
                else
                {
                    Trace("Using basic authentication with provided credentials (user {0})", ConnectInfo.Username);
                    type = AuthType.Basic;
                    credential = new NetworkCredential(ConnectInfo.Username, ConnectInfo.Password);
                }

                Trace("Preparing connection");

                // An empty Source is turned into null before the directory identifier is built, so
                // an empty string and null are treated alike.
                connection = new LdapConnection(new LdapDirectoryIdentifier(
                    ConnectInfo.Source == null || ConnectInfo.Source == "" ? null : ConnectInfo.Source,
                    ConnectInfo.SourcePort
                    ), credential, type);
                // The session is set to LDAP protocol version 3 before any bind takes place.
                connection.SessionOptions.ProtocolVersion = 3;

                // SSL setup
                connection.SessionOptions.SecureSocketLayer = ConnectInfo.Ssl;
                Trace("SSL ON: " + ConnectInfo.Ssl.ToString());
                // Both certificate callbacks are installed only when SSL is on. A plain connection
                // keeps the default session callbacks.
                if (ConnectInfo.Ssl)
                {
                    connection.SessionOptions.VerifyServerCertificate = new VerifyServerCertificateCallback(this.ServerCallback);
                    connection.SessionOptions.QueryClientCertificate = new QueryClientCertificateCallback(this.ClientCallback);
                }

                // The value is in 100-nanosecond ticks: 21474836460000000 / 10,000,000 =
                // 2147483646 seconds, so in practice requests never time out.
                connection.Timeout = new TimeSpan(21474836460000000L);
                connection.SessionOptions.RootDseCache = true;

                try
                {
                    Trace("Binding");
                    // The bind must succeed before the root DN is detected, because the root
                    // entity lookup runs over this same bound connection.
                    connection.Bind();

                    Trace("Binding appears to have succeeded, now searching for root DN");
                    rootDistinguishedName = DetectRootDN();
                    // rootEntity is stored here because Retrieve(DirectoryEntity) falls back on it
                    // when the parent is null, and it is only available after Open completes.
                    rootEntity = Retrieve(rootDistinguishedName);

                    Trace("Root DN found and retrieved, connection completed");
                }
                catch (Exception ex)
                {
                    Trace("Bind failed");
                    Trace(ex.ToString());
                    // Close is wrapped so that a failure while closing cannot replace the original
                    // exception. The outer catch calls Close a second time, which does nothing
                    // because Close has already set the connection to null.
                    try { Close(); } catch { }
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                Trace("Connection failed: {0}", ex.ToString());
                try { Close(); } catch { }
                throw ex;
            }
        }

        public override void Close()
        {
            if (connection != null)
            {
                Trace("Closing connection");
                // A failure in Dispose is only traced. The field is still cleared, so IsOpen
                // reports false afterwards.
                try { connection.Dispose(); }
                catch (Exception ex) { Trace("Error while closing connection: {0}", ex.ToString()); }
                connection = null;
            }
        }

        /// <summary>
        /// Returns the default root entity of this directory
        /// </summary>
        public override DirectoryEntity DefaultRoot
        {
            get
            {
                Trace("Retrieving default root entity");
                // A null DN reaches ByDistinguishedName unchanged and is sent as a null base with
                // Base scope.
                SearchResultEntry entry = ByDistinguishedName(null);
                if (entry != null)
                    return MakeEntity(entry);
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the root DN of this directory
        /// </summary>
        public override string RootDistinguishedName
        {
            get { return rootDistinguishedName; }
        }

        public override DirectoryEntity RootEntity
        {
            get { return rootEntity; }
        }

        private void HandleDirectoryError(Exception ex)
        {
            if (ex is DirectoryOperationException)
            {
                DirectoryOperationException ex2 = (DirectoryOperationException)ex;
                // The details are built inside a try block, so if reading one Response property
                // throws, the lines already built are kept and a marker is appended.
                string errStr = "";
                try
                {
                    errStr += string.Format("Error: {0}", ex2.Response.ErrorMessage) + Environment.NewLine;
                    errStr += string.Format("Result Code: {0}", ex2.Response.ResultCode) + Environment.NewLine;
                    errStr += string.Format("Matched DN: {0}", ex2.Response.MatchedDN) + Environment.NewLine;
                    errStr += string.Format("Request ID: {0}", ex2.Response.RequestId) + Environment.NewLine;
                    errStr += string.Format("{0} controls", ex2.Response.Controls.Length) + Environment.NewLine;
                    foreach (DirectoryControl control in ex2.Response.Controls)
                    {
                        errStr += string.Format("\tControl {0}: Critical? {1}. Serverside? {2}", control.Type, control.IsCritical, control.ServerSide) + Environment.NewLine;
                    }
                }
                catch { errStr += "ERROR while building response details"; }
                Trace("Directory Operation Error while synchronising directory state: {0}", ex2);
                Trace("Directory Operation Error details: {0}", errStr);
                // Both branches throw, so a call to this method never returns normally. Directory
                // operation errors leave as DirectoryAdapterException, and other errors are
                // rethrown as they are.
                throw new DirectoryAdapterException(this, "Directory Error: " + errStr);
            }
            else
            {
                Trace("Directory Error: {0}", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Creates an entity from the supplied search result
        /// </summary>
        /// <param name="entry">The LDAP entity to process</param>
        /// <returns>A directory entity</returns>
        private DirectoryEntity MakeEntity(SearchResultEntry entry)
        {
            try
            {
                if (entry == null) return null;
                // The entity keeps the entry's DN and this adapter as its source. Every attribute
                // name the server returned becomes one property holding all of that attribute's
                // values.
                DirectoryEntity result = new DirectoryEntity(this, entry.DistinguishedName);
                foreach (string propName in entry.Attributes.AttributeNames)
                {
                    DirectoryAttribute attrib = entry.Attributes[propName];
                    object[] values = new object[attrib.Count];
                    for (int vn = 0; vn < values.Length; vn++)
                        values[vn] = attrib[vn];
                    result.Properties.Add(propName, values);
                }
                // The properties are sorted once, after all attributes have been added, so they
                // are in order before the entity is returned.
                result.Properties.Sort();
                return result;
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Create a set of directory entities from a set of LDAP search results
        /// </summary>
        /// <param name="entries">The search results to process</param>
        /// <returns>List of directory entities</returns>
        private DirectoryEntity[] MakeEntities(ICollection<SearchResultEntry> entries)
        {
            // The array is sized from the collection count and filled in enumeration order, so the
            // entities line up index for index with the search results.
            DirectoryEntity[] result = new DirectoryEntity[entries.Count];
            int dest = 0;
            foreach (SearchResultEntry entry in entries)
                result[dest++] = MakeEntity(entry);
            return result;
        }


        public override DirectoryEntity Retrieve(string distinguishedName)
        {
            Trace("Retrieving '{0}'", distinguishedName);
            try
            {
                return MakeEntity(ByDistinguishedName(distinguishedName));
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex); 
                throw ex;
            }
        }

        public override DirectoryEntity[] Retrieve(DirectoryEntity parent)
        {
            // A null parent stands for the root entity stored by Open. OneLevel scope returns only
            // the immediate children, not deeper descendants.
            Trace("Retrieving children of '{0}'", (parent == null ? rootEntity : parent).DistinguishedName);
            try
            {
                return MakeEntities(Search(connection,
                    (parent == null ? rootEntity : parent).DistinguishedName, null, new string[] { }, SearchScope.OneLevel)
                    );
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }
        }

        public override DirectoryEntity[] Search(string rootDn, string filter, DirectorySearchScope scope)
        {
            Trace("Performing search of '{0}', using filter '{1}', scope '{2}'", rootDn, filter, scope);
            try
            {
                DirectoryEntity[] result = null;
                // Base and One map directly onto LDAP scopes. Tree is served by the recursive
                // one-level walk below rather than an LDAP subtree search. Any other scope value
                // returns an empty array.
                switch (scope)
                {
                    case DirectorySearchScope.Base:
                        result = MakeEntities(Search(connection, rootDn, filter, new string[] { }, SearchScope.Base));
                        break;
                    case DirectorySearchScope.One:
                        result = MakeEntities(Search(connection, rootDn, filter, new string[] { }, SearchScope.OneLevel));
                        break;
                    case DirectorySearchScope.Tree:
                        List<DirectoryEntity> entities = new List<DirectoryEntity>();
                        Search(rootDn, filter, entities);
                        result = entities.ToArray();
                        break;
                    default: result = new DirectoryEntity[0]; break;
                }

                Trace("Found {0:n0} results", result.Length);

                return result;
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Recursive search for entries
        /// </summary>
        /// <param name="dn">DN to search within</param>
        /// <param name="filter">Filter to use</param>
        /// <param name="results">List of results</param>
        public void Search(string dn, string filter, List<DirectoryEntity> results)
        {
            Trace("Search recursing into '{0}'", dn);
            try
            {
                // Matches at this level are added first, and only then does the method descend.
                // Results are therefore depth-first, with a container's direct matches listed
                // before those of its sub-containers.
                results.AddRange(MakeEntities(Search(connection, dn, filter, new string[] { }, SearchScope.OneLevel)));
                // ContainerFilter selects the child entries to recurse into. Each container found
                // triggers a further one-level search of its own, so the number of requests grows
                // with the number of containers.
                foreach (SearchResultEntry folder in Search(connection, dn, ContainerFilter, new string[] { }, SearchScope.OneLevel))
                    Search(folder.DistinguishedName, filter, results);
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Perform an LDAP search for entries
        /// </summary>
        /// <param name="baseDN">DN to search within</param>
        /// <param name="filter">Filter to use</param>
        /// <param name="attribs">Attributes to retrieve</param>
        /// <param name="scope">Scope of the search</param>
        /// <returns>Search results</returns>
        private SearchResultEntry[] Search(LdapConnection connection, string baseDN, string filter, string[] attribs, SearchScope scope)
        {
            try
            {
                // A null or empty base falls back to the root DN found by Open. Before Open has
                // set it, that fallback is itself null.
                if (baseDN == null || baseDN == "") baseDN = rootDistinguishedName;

                List<SearchResultEntry> results = new List<SearchResultEntry>();
                SearchRequest request = new SearchRequest(baseDN, filter, scope, attribs);
                // Results are requested in pages of 500. The control is marked non-critical, so a
                // server that does not support paging can still answer the search.
                PageResultRequestControl paging = new PageResultRequestControl(500);
                paging.IsCritical = false;
                request.Controls.Add(paging);
                // Each pass sends the same request and copies the page cookie from the response
                // control, so the next pass asks for the following page. The loop ends when the
                // cookie comes back empty. If no paging control comes back at all, the cookie
                // keeps its initial value and the loop runs once. For example, 1200 matches take
                // three requests returning 500, 500 and 200 entries.
                do
                {
                    SearchResponse partialResult = connection.SendRequest(request) as SearchResponse;
                    foreach (DirectoryControl control in partialResult.Controls)
                    {
                        if (control is PageResultResponseControl)
                        {
                            paging.Cookie = ((PageResultResponseControl)control).Cookie;
                            break;
                        }
                    }
                    for (int i = 0; i < partialResult.Entries.Count; i++)
                        results.Add(partialResult.Entries[i]);
                }
                while (paging.Cookie.Length != 0);
                // The pages are joined in the order they were received before the array is
                // returned.
                return results.ToArray();
            }
            catch (DirectoryOperationException ex)
            {
                HandleDirectoryError(ex);
                throw ex;
            }

        }

        public override bool IsOpen
        {
            // The field is set as soon as Open creates the connection, before the bind, and
            // cleared by Close, including when Open fails.
            get { return connection != null; }
        }
    }
}
