/*
 * Implements DirectoryAdapter on the Novell LDAP library. Open connects, binds and resolves a root
 * DN and root entity, which Retrieve, Search and the root properties then use, so Open must
 * succeed before any of them is called. Reads and searches share one set of search constraints.
 * One-level and tree searches clone those constraints for each request to attach a paged-results
 * control, asking for 500 entries a page and feeding back the server's cookie until it returns an
 * empty one. Close drops the connection, after which IsOpen is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using Novell.Directory.Ldap;

namespace SyviNia.Common.Ldap {

	public class NovellLdapDirectoryAdapter : DirectoryAdapter {

		private LdapConnection ldap;
		private string rootDistinguishedName;
		private DirectoryEntity rootEntity;
		// No client time limit: 0 says so. (A limit, however large, makes Mono's Novell library report
		// a successful bind as not bound now and then.)
		private readonly LdapSearchConstraints cons = new LdapSearchConstraints(0, 0, 
																				0, Int32.MaxValue, true, 1000,
																				null, Int32.MaxValue);

		public NovellLdapDirectoryAdapter(DirectoryConnectInfo connectInfo) : base(connectInfo) {
		}

		/// <summary>
		/// True from the moment Open creates the connection, even before binding succeeds; Close
		/// and a failed Open reset it to false.
		/// </summary>
		public override bool IsOpen {
			get { return ldap != null; }
		}
		/// <summary>
		/// Registered by Open only when SSL is on; it accepts the server certificate only when the
		/// target array is null or empty.
		/// </summary>
		public static bool CertificateVerificationCallBack(X509Certificate serverCert, int[] target) {
			return target == null || target.Length == 0;
		}
		public override void Open() {

			Trace("Connecting using Novell LDAP");
			ldap = new LdapConnection();
			try {
				Trace("Establishing connection to directory server");
				ldap.SecureSocketLayer = ConnectInfo.Ssl;
				if (ConnectInfo.Ssl) {
					ldap.UserDefinedServerCertValidationDelegate += new Novell.Directory.Ldap.CertificateValidationCallback(CertificateVerificationCallBack);
				}
				ldap.Connect(ConnectInfo.Source, ConnectInfo.SourcePort);

				if (ConnectInfo.Username != null && ConnectInfo.Username != "") {
					Trace("Binding with username '{0}'", ConnectInfo.Username);
					ldap.Bind(LdapConnection.Ldap_V3, ConnectInfo.Username, ConnectInfo.Password, cons);
					// A bind that returns without an exception but leaves the connection unbound
					// still fails Open, with a message naming the user.
					if (!ldap.Bound) {
						throw new DirectoryAdapterException(this, string.Format("Unable to bind to LDAP server with username '{0}'. Check your credentials", ConnectInfo.Username));
					}
				} else {
					Trace("Binding anonymously");
					// Anonymous bind
					ldap.Bind(null, null);
					if (!ldap.Bound) {
						throw new DirectoryAdapterException(this, "Unable to bind anonymously to LDAP server. Check your server configuration or provide valid credentials");
					}
				}
				Trace("Bind successful, now searching for root DN");

				// Find RootDN
				rootDistinguishedName = DetectRootDN();

				// If the detected root DN cannot be read, detection runs once more with false and
				// that result is read; a second failure falls through to the outer handler.
				try {
					rootEntity = Retrieve(rootDistinguishedName);
				} catch (Exception ex) {

					Trace("Error while retrieving root DN '{0}': {1}", rootDistinguishedName, ex.ToString());
					Trace("Attempting auto detection");

					rootDistinguishedName = DetectRootDN(false);
					rootEntity = Retrieve(rootDistinguishedName);
				}

				Trace("Root DN found and retrieved, connection completed");

			} catch (Exception ex) {

				Trace("Connection failed: {0}", ex.ToString());

				// Closes the partly opened connection so IsOpen turns false, ignoring errors from
				// Close so the original exception is the one rethrown.
				try {
					Close();
				} catch {
				}

				throw ex;
			}
		}

		public override void Close() {
			// Does nothing when there is no connection; disconnect errors are only traced, and
			// ldap is cleared either way, so later calls see IsOpen as false.
			if (ldap != null) {
				Trace("Closing connection");
				try {
					if (ldap.Connected)
						ldap.Disconnect();
				} catch (Exception ex) {
					Trace("Error while closing connection: {0}", ex.ToString());
				}
				ldap = null;
			}
		}

		// Make an entity out of a result

		private DirectoryEntity MakeEntity(LdapEntry entry) {
			// A null entry becomes a DirectoryAdapterException rather than a null entity.
			if (entry == null) {
				throw new DirectoryAdapterException(this, "Entry does not exist");
			}

			DirectoryEntity entity = new DirectoryEntity(this, entry.DN);
			
			// Each attribute is stored under its name, with all its values as strings.
			foreach (LdapAttribute attribute in (ArrayList)entry.getAttributeSet()) {
				entity.Properties.Add(attribute.Name, attribute.StringValueArray);
			}
			return entity;
		}

		public override string RootDistinguishedName {
			get { return rootDistinguishedName; }
		}

		public override DirectoryEntity RootEntity {
			get { return rootEntity; }
		}

		public override DirectoryEntity DefaultRoot {
			get {
				// Searches the whole tree from the empty base for objectClass=*. If that yields
				// nothing, it repeats as a base-scope search with an empty filter and no
				// attributes. The first entry that converts is returned, entries that fail are
				// traced and skipped, and null means none converted. Any search error is wrapped
				// in DirectoryAdapterException.
				try {
					// Perform enumeration
						Trace("Retrieving default edirectory root entity");
						LdapSearchResults res = ldap.Search("", LdapConnection.SCOPE_SUB,
							"objectClass=*", null, false);
						if (res.Count == 0) {
							Trace("Result 0. Retrieving default root entity");
							res = ldap.Search("", 0, "", new string[] { }, false, cons);
						}

						while (res.hasMore()) {
							try {
								return MakeEntity(res.next());
							} catch (Exception ex) {
								Trace("Error while looking for default directory node: {1}", ex.ToString());
							}
						};
				} catch (Exception ex) {
					Trace("Error in defaultroot method {0}", ex.ToString());
					throw new DirectoryAdapterException(this, String.Format("Error in defaultroot method {0}", ex.ToString()));
				}
				return null;
			}
		}

		public override DirectoryEntity Retrieve(string distinguishedName) {

			// Only an LdapException from the read is wrapped, with the DN and message; other
			// exceptions pass up as they are.
			try {
				return MakeEntity(ldap.Read(distinguishedName, cons));
			} catch (LdapException e) {
				Trace("Error while retrieving '{0}': {1}", distinguishedName, e.ToString());
				throw new DirectoryAdapterException(this, String.Format("Error while retrieving '{0}': {1}", distinguishedName, e.Message));
			}
		}

		public override DirectoryEntity[] Retrieve(DirectoryEntity parent) {

			// Use root if parent not specified
			string parentDN = (parent != null ? parent : rootEntity).DistinguishedName;

			List<DirectoryEntity> entities = new List<DirectoryEntity>();

			// Lists the immediate children of parentDN, which is the root entity when parent is
			// null, with an empty filter and no attribute names. An entry that fails to convert is
			// traced and skipped, but a failed search is traced and rethrown.
			try {
				// Perform enumeration
				LdapSearchResults res = ldap.Search(parentDN, LdapConnection.SCOPE_ONE,
					"", new string[] { }, false, cons);

				while (res.hasMore()) {
					try {
						entities.Add(MakeEntity(res.next()));
					} catch (Exception ex) {
						Trace("Skipping entry due to error while enumerating LDAP entities under DN '{0}': {1}", parentDN, ex.ToString());
					}
				}
			} catch (Exception ex) {
				Trace("Error while enumerating LDAP entities under DN '{0}': {1}", parentDN, ex.ToString());
				throw ex;
			}
			return entities.ToArray();
		}

		public override DirectoryEntity[] Search(string rootDn, string filter, DirectorySearchScope scope) {

			// A null or empty base falls back to the root DN chosen by Open.
			if (rootDn == null || rootDn == "") {
				rootDn = rootDistinguishedName;
			}

			Trace("Performing search of '{0}', using filter '{1}', scope '{2}'", rootDn, filter, scope);

			List<DirectoryEntity> entities = new List<DirectoryEntity>();
			try {
				switch (scope) {
					// Base scope reads rootDn itself through Retrieve, so the filter is not
					// applied.
					case DirectorySearchScope.Base:
						entities.Add(Retrieve(rootDn));
						break;
					case DirectorySearchScope.One:
						// Null means no page has been requested yet. It becomes an empty cookie
						// because the control only encodes its value when the cookie is non-null,
						// and an empty cookie asks for the first page. Each response's page cookie
						// replaces it, and an empty one ends the loop. If a response carries no
						// page control, the cookie stays empty and the loop stops after that one
						// page.
						sbyte[] cookie = null;
						while (cookie == null || cookie.Length > 0)
						{
							if (cookie == null)
								cookie = new sbyte[0];

							// Cloning keeps the page control off cons, which Retrieve and the
							// container search go on using without it.
							LdapSearchConstraints consnew = (LdapSearchConstraints)cons.Clone();
							consnew.setControls(new ActiveDirectoryPageResultControl(500, cookie));

							LdapSearchResults res = ldap.Search(rootDn, LdapConnection.SCOPE_ONE,
									filter, new string[] { }, false, consnew);

							while (res.hasMore()) {
								entities.Add(MakeEntity(res.next()));
								if (res.ResponseControls != null)
								{
									foreach (object obj in res.ResponseControls)
									{
										if (obj is Novell.Directory.Ldap.Controls.LdapVirtualListResponse)

										{
											Novell.Directory.Ldap.Controls.LdapVirtualListResponse virtualList = (Novell.Directory.Ldap.Controls.LdapVirtualListResponse)obj;
											Trace("{0}", virtualList.ContentCount);
										}
									}
								}
							}
							// Read once the page's entries are drained; if several page controls
							// came back, the last one wins.
							if(res.ResponseControls != null)
							{
								foreach (LdapControl ctrl in res.ResponseControls)
								{
									if (ctrl is ActiveDirectoryPageResultResponse)
									{
										cookie = ((ActiveDirectoryPageResultResponse)ctrl).Cookie;
									}
								}
							}
						}
						break;
					case DirectorySearchScope.Tree:
						// Tree scope fills entities through the recursive overload below, so only
						// entries beneath rootDn are returned, not rootDn's own entry.
						Search(rootDn, filter, entities);
						break;
				}
			} catch (Exception ex) {
				Trace("Error during search: {0}", ex.ToString());
				throw ex;
			}

			Trace("Found {0:n0} results", entities.Count);
			return entities.ToArray();
		}

		/// <summary>
		/// Adds every entry below rootDn that matches filter. It first runs the paged one-level
		/// search of rootDn, then one unpaged one-level search for ContainerFilter, and each
		/// container found recurses with the same filter. For a base with containers A and B, the
		/// order is the base's matches, then A's subtree, then B's. An entry that fails MakeEntity
		/// aborts the whole search here, unlike Retrieve(parent), which skips it.
		/// </summary>
		private void Search(string rootDn, string filter, List<DirectoryEntity> entities) {

			Trace("Search recursing into {0}", rootDn);

			try {
				LdapSearchResults lsc;
				sbyte[] cookie = null;
				// Same paging as the One scope in Search: an empty first cookie, 500 entries a
				// page, stopping on an empty returned cookie.
				while (cookie == null || cookie.Length > 0)
				{
					if (cookie == null)
						cookie = new sbyte[0];

					LdapSearchConstraints consnew = (LdapSearchConstraints)cons.Clone();
					consnew.setControls(new ActiveDirectoryPageResultControl(500, cookie));

					LdapSearchResults res = ldap.Search(rootDn, LdapConnection.SCOPE_ONE,
							filter, new string[] { }, false, consnew);

					while (res.hasMore())
					{
						entities.Add(MakeEntity(res.next()));
						if (res.ResponseControls != null)
						{
							foreach (object obj in res.ResponseControls)
							{
								if (obj is Novell.Directory.Ldap.Controls.LdapVirtualListResponse)

								{
									Novell.Directory.Ldap.Controls.LdapVirtualListResponse virtualList = (Novell.Directory.Ldap.Controls.LdapVirtualListResponse)obj;
									Trace("{0}", virtualList.ContentCount);
								}
							}
						}
					}
					if (res.ResponseControls != null)
					{
						foreach (LdapControl ctrl in res.ResponseControls)
						{
							if (ctrl is ActiveDirectoryPageResultResponse)
							{
								cookie = ((ActiveDirectoryPageResultResponse)ctrl).Cookie;
							}
						}
					}
				}
				// Containers are listed with the shared constraints and no page control.
				lsc = ldap.Search(rootDn, LdapConnection.SCOPE_ONE, ContainerFilter, new string[] { }, false, cons);

				// Depth-first: each container's whole subtree is searched before the next
				// container is read from lsc.
				while (lsc.hasMore())
					Search(lsc.next().DN, filter, entities);
			} catch (Exception ex) {
				Trace("Error during search: {0}", ex.ToString());
				throw ex;
			}

		}
	}
}
