/*
 * Imports directory entries found by an LDAP search into a named alias, handling one search result
 * per Process call. Open connects through the analyzer's LDAP adapter, finds or creates the alias,
 * works out a domain prefix when none is configured, and fills the results array from the search.
 * Process reads results[index], picks an entry name from the result or its parent container, and
 * adds attribute, account and mail values to that entry. Close releases the adapter. Process,
 * IsActive, Position and CurrentAction all share index and results, so Open must run before
 * Process and Close must run after.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Common.Ldap;
using SyviNia.Common.Queries;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class ImportLdapTask : Task, ISyviNiaXml
	{
		// Members
		private Alias alias;
		/// <summary>
		/// Name looked up in Analyzer.Aliases; Open creates a StringAlias under this name when no
		/// alias exists.
		/// </summary>
		private string aliasName;
		private bool clearAlias = false;
		private string objectQuery = null;
		private bool containerGroups = false;
		private string propertyName = null;
		/// <summary>
		/// Extra attributes copied into each entry; starts as an empty array and Read replaces it
		/// with a possibly empty array.
		/// </summary>
		private string[] itemAttributes = new string[0];
		private bool recurse = true;
		private bool importAccount = true;
		private bool includeDomain = false;
		private bool valueWildcards = false;
		/// <summary>
		/// Configured prefix for account names; when null, Open tries to look up a NetBIOS name
		/// instead.
		/// </summary>
		private string domainName;

		/// <summary>
		/// Search output and the cursor into it: Process consumes results[index] and advances
		/// index, and IsActive turns false once index reaches results.Length.
		/// </summary>
		private DirectoryEntity[] results = new DirectoryEntity[0];
		private DirectoryAdapter adapter;
		int index;

		/// <summary>
		/// Filter used whenever objectQuery is null.
		/// </summary>
		private string DefaultQuery = "(objectCategory=user)";
		private DirectoryConnectInfo directory = new DirectoryConnectInfo();
		/// <summary>
		/// Prefix Process puts before sAMAccountName when includeDomain is set; a looked-up name
		/// gets a trailing backslash (for example "CORP" becomes "CORP\"), while domainName is used
		/// exactly as given.
		/// </summary>
		private string defaultDomain;

		// Constructors
		public ImportLdapTask()
		{
		}
		
		public ImportLdapTask(XmlReader reader)
		{
			Read(reader);
		}

		// Overrides
		public override string ImageName { get { return "ModuleAliases"; } }

		// Task members
		public override void Open()
		{
			try
			{
				// Trace settings of this task
				Trace.WriteLine(String.Format("LDAP import settings:", aliasName));
				Trace.WriteLine(String.Format("  aliasName = {0}", aliasName));
				Trace.WriteLine(String.Format("  clearAlias = {0}", clearAlias));
				Trace.WriteLine(String.Format("  objectQuery = {0}", objectQuery));
				Trace.WriteLine(String.Format("  containerGroups = {0}", containerGroups));
				Trace.WriteLine(String.Format("  propertyName = {0}", propertyName));
				Trace.WriteLine(String.Format("  itemAttributes = {0}", new FieldValues(itemAttributes)));
				Trace.WriteLine(String.Format("  recurse = {0}", recurse));
				Trace.WriteLine(String.Format("  importAccount = {0}", importAccount));
				Trace.WriteLine(String.Format("  includeDomain = {0}", includeDomain));

				Trace.WriteLine(String.Format($"Begin import", aliasName));
				
				// Connect to source and retrieve data
				adapter = Analyzer.GetLDAPAdapter(directory);
				// The adapter must stay open until Close because Process calls adapter.Parent for
				// every result.
				adapter.Open();

				// Find or create alias
				alias = Analyzer.Aliases[aliasName];
				// An existing alias keeps its entries unless clearAlias is set; a new alias starts
				// empty.
				if ( alias == null)
				{
					alias = new StringAlias(aliasName);
					Analyzer.Aliases.Add(alias);
				}
				else if (clearAlias)
				{
					alias.Entries.Clear();
				}

				defaultDomain = domainName;
				if (defaultDomain == null)
				{
					// Not Specifying AD Domain? Try to figure it out

					string[] rootDns = adapter.GetRootDNs();
					if (rootDns != null && rootDns.Length > 0)
					{
						string dn = rootDns[0];
						// Builds the partitions container from the first root DN; for example,
						// "DC=corp,DC=local" gives
						// "CN=Partitions,CN=Configuration,DC=corp,DC=local". The returned entries
						// are scanned in order, and the first one with a nETBIOSName supplies the
						// prefix.
						string dn2 = @"CN=Partitions,CN=Configuration," + dn;
						try
						{
							DirectoryEntity[] configurationPartitions = adapter.Retrieve(adapter.Retrieve(dn2));
							foreach (DirectoryEntity partition in configurationPartitions)
							{
								defaultDomain = partition.Properties.AsString("nETBIOSName");
								if (defaultDomain != null)
								{
									defaultDomain += @"\";
									break;
								}
							}
						}
						catch (Exception ex)
						{
							// On failure defaultDomain stays null, and concatenating null in
							// Process adds the bare account name.
							System.Diagnostics.Trace.WriteLine(String.Format("No domain will be prefixed: {0}", ex.ToString()));
							// intentionally not passing along the exception
						}
					}
				}

				string baseQuery = null;
				// An explicit RootDN takes precedence over the adapter's own root as the search
				// base.
				if (directory.RootDN == null)
				{
					baseQuery = adapter.RootDistinguishedName;
				}
				else
				{
					baseQuery = directory.RootDN;
				}

				Trace.WriteLine(String.Format("  baseQuery = {0}", baseQuery));

				ArrayList attributes = new ArrayList(itemAttributes);
				if (propertyName == null)
					attributes.AddRange(new string[] { "displayName", "name", "cn" });
				else
					attributes.Add(propertyName);
				if (importAccount)
					attributes.AddRange(new string[] { "sAMAccountName", "mail" });
				
				// Run query
				results = adapter.Search(
					baseQuery,
					objectQuery ?? DefaultQuery,
					recurse ? DirectorySearchScope.Tree : DirectorySearchScope.One);
				// With no results, IsActive is false right away, so Process is never called.
				if (results.Length == 0)
					Synopsis.Add("No entries were returned from the LDAP query", SynopsisMessageType.Warning);

				Trace.WriteLine(String.Format($"  result count = {results.Length}"));

				// Update alias
				if ( valueWildcards && alias is StringAlias )
					((StringAlias)alias).Wildcards = true;
				
				index = 0;
			}
			catch (Exception ex)
			{
				TraceException(ex);
				// Traces the failure, then rethrows it so the task runner sees that Open failed.
				throw (ex);
			}
		}
		public override void Process()
		{
			try
			{
				DirectoryEntity result = results[index];
				string name = null;

				// The parent is fetched for every result, even when containerGroups is off.
				DirectoryEntity parent = adapter.Parent(result);

				try
				{
					// With containerGroups, the entry is named after the parent container, so all
					// results under one container merge into a single entry. The name falls back
					// through displayName, name and cn to the DN.
					if (propertyName == null)
					{
						// Default name
						if (containerGroups)
							name = parent.Properties.AsString("displayName") ??
								parent.Properties.AsString("name") ??
								parent.Properties.AsString("cn") ??
								parent.DistinguishedName;
						else
							name = result.Properties.AsString("displayName") ??
								result.Properties.AsString("name") ??
								result.Properties.AsString("cn") ??
								result.DistinguishedName;
					}
					else
					{
						// Get name from specified property
						if (containerGroups)
							name = parent.Properties.AsString(propertyName);
						else
							name = result.Properties.AsString(propertyName);
					}

					// A null name can only arise when propertyName is set; that result is skipped,
					// and the finally block still advances index.
					if (name != null)
					{
						// Find an entry, or add a new one
						var entry = alias.Entries.Force(name);

						// Start by adding the primary values
						for (int i = 0; i < itemAttributes.Length; i++)
						{
							string val = result.Properties.AsString(itemAttributes[i]);
							if (val != null)
							{
								if (!entry.ContainsValue(val))
									entry.Values.Add(AdjustValue(val));
							}
						}
						
						// Add account name if required
						if (importAccount)
						{
							string account = result.Properties.AsString("sAMAccountName");
							if (account != null)
							{
								if (!entry.ContainsValue(account))
									entry.Values.Add(AdjustValue((includeDomain?defaultDomain:"") + account));
							}
							account = result.Properties.AsString("mail");
							if (account != null)
							{
								if (!entry.ContainsValue(account))
									entry.Values.Add(AdjustValue(account));
							}
						}

						// Remove the entry if we didn't add any values
						if (entry.Values.Count == 0)
							alias.Entries.RemoveAt(alias.Entries.IndexOf(name));
					}
				}
				finally
				{
					// Advancing in finally means a result that throws is not retried on the next
					// call.
					index++;
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
				throw (ex);
			}
		}
		string AdjustValue(string v)
		{
			// When ValueWildcards is set, wraps the value in asterisks, for example "abc" becomes
			// "*abc*"; otherwise returns it unchanged.
			if (ValueWildcards && v.Length >= 0)
				return $"*{v}*";
			return v;
		}
		public override void Close()
		{
			adapter.Close();
			// After Close the adapter is gone, so Open must run again before any further Process
			// call.
			adapter = null;
		}
		/// <summary>
		/// Combines the base activity check with the cursor, so the runner stops once every result
		/// has been consumed.
		/// </summary>
		public override bool IsActive { get { return base.IsActive && index < results.Length; } }
		public override string Name { get { return Strings.Localizer["ImportLdapTask.Name"]; } }
		public override string CurrentAction
		{
			// Shown 1-based: at index 0 of 250 results it reads "Importing 1 of 250".
			get { return results != null ? $"Importing {index + 1:n0} of {results.Length:n0}" : "Requesting data via LDAP"; }
		}
		protected override long Position { get { return index; } }
		/// <summary>
		/// Reports -1 when results is null, signalling that the size is unknown.
		/// </summary>
		protected override long Size { get { return results == null? -1: results.Length; } }

		public override bool IsConfigured
		{
			get
			{
				// The task counts as configured only with connection info and a non-empty alias
				// name; the search itself needs no further settings.
				return directory != null &&
					StringUtil.IsNullOrEmpty(aliasName) == false;
			}
		}

		public override string Description(string caption)
			{
			return $"Importing into alias { aliasName } using directory type { directory.SourceType } from source { directory.Source }.";
		}

		// Properties
		public DirectoryConnectInfo Directory
		{
			get { return directory; }
			set { directory = value; }
		}
		public string AliasName
		{
			get { return aliasName; }
			set { aliasName = value; }
		}
		public bool ClearAlias
		{
			get { return clearAlias; }
			set { clearAlias = value; }
		}
		public string ObjectQuery
		{
			get { return objectQuery; }
			set { objectQuery = value; }
		}
		public bool ContainerGroups
		{
			get { return containerGroups; }
			set { containerGroups = value; }
		}
		public string PropertyName
		{
			get { return propertyName; }
			set { propertyName = value; }
		}
		public string[] ItemAttributes
		{
			get { return itemAttributes; }
			set { itemAttributes = value; }
		}
		public bool Recurse
		{
			get { return recurse; }
			set { recurse = value; }
		}
		public bool ImportAccount
		{
			get { return importAccount; }
			set { importAccount = value; }
		}
		public bool IncludeDomain
		{
			get { return includeDomain; }
			set { includeDomain = value; }
		}
		public bool ValueWildcards
		{
			get { return valueWildcards; }
			set { valueWildcards = value; }
		}
		public string DomainName
		{
			get { return domainName; }
			set { domainName = value; }
		}

		public void Read(XmlReader reader)
		{
			// Does nothing unless the reader is positioned on an importLdapTask element.
			if (reader.Name == "importLdapTask")
			{
				// An empty element is consumed without resetting any members, so earlier settings
				// survive.
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("importLdapTask");
					return;
				}

				// Initialize members
				alias = null;
				clearAlias = false;
				objectQuery = null;
				containerGroups = false;
				propertyName = null;
				recurse = false;
				importAccount = false;
				includeDomain = false;
				valueWildcards = false;
				directory = new DirectoryConnectInfo();

				// Read attributes
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "alias":
							aliasName = reader.Value;
							break;
						case "clearAlias":
							clearAlias = bool.Parse(reader.Value);
							break;
						case "objectQuery":
							objectQuery = reader.Value;
							break;
						case "containerGroups":
							containerGroups = bool.Parse(reader.Value);
							break;
						case "propertyName":
							propertyName = reader.Value;
							break;
						case "recurse":
							recurse = bool.Parse(reader.Value);
							break;
						case "importAccount":
							importAccount = bool.Parse(reader.Value);
							break;
						case "includeDomain":
							includeDomain = bool.Parse(reader.Value);
							break;
						case "valueWildcards":
							valueWildcards = bool.Parse(reader.Value);
							break;
						case "serverName":
							directory.Source = reader.Value;
							break;
						case "searchRoot":
							directory.RootDN = reader.Value;
							break;
						case "domainName":
							domainName = reader.Value;
							break;
						// The u and p attribute values pass through SimpleCrypt.Decrypt before
						// being stored as the directory's Username and Password.
						case "u":
							directory.Username = SimpleCrypt.Decrypt(reader.Value);
							break;
						case "p":
							directory.Password = SimpleCrypt.Decrypt(reader.Value);
							break;
					}
				}

				// Returns from the attributes to the element so that ReadStartElement can consume
				// it.
				reader.MoveToElement();
				reader.ReadStartElement("importLdapTask");
				// Reads children until the closing tag; unknown children are skipped so that their
				// content is not misread.
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					switch (reader.Name)
					{
						case "attributes":
							{
								ArrayList attributes = new ArrayList();
								if (reader.IsEmptyElement)
									reader.ReadStartElement("attributes");
								else
								{
									reader.ReadStartElement("attributes");
									while (reader.NodeType != XmlNodeType.EndElement)
										attributes.Add(reader.ReadElementString("attribute"));
									reader.ReadEndElement();
								}
								// Replaces itemAttributes wholesale; an empty attributes element
								// yields an empty array.
								itemAttributes = (string[])attributes.ToArray(typeof(string));
								break;
							}
						case "DirectoryConnectInfo":
							// Children are read after attributes, so values here can overwrite the
							// serverName and searchRoot attributes.
							XmlSupport.ReadStructured(reader, directory);
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
		}
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("importLdapTask");

			// Write attributes
			writer.WriteAttributeString("alias", aliasName);
			if (clearAlias)
				writer.WriteAttributeString("clearAlias", "true");
			if (objectQuery != null)
				writer.WriteAttributeString("objectQuery", objectQuery);
			if (containerGroups)
				writer.WriteAttributeString("containerGroups", "true");
			if (propertyName != null)
				writer.WriteAttributeString("propertyName", propertyName);
			if (recurse)
				writer.WriteAttributeString("recurse", "true");
			if (importAccount)
				writer.WriteAttributeString("importAccount", "true");
			if (includeDomain)
				writer.WriteAttributeString("includeDomain", "true");
			if (valueWildcards)
				writer.WriteAttributeString("valueWildcards", "true");
			if (domainName != null)
				writer.WriteAttributeString("domainName", domainName);
			
			// Write child elements
			writer.WriteStartElement("attributes");
			for (int i = 0; i < itemAttributes.Length; i++)
				writer.WriteElementString("attribute", itemAttributes[i]);
			writer.WriteEndElement();

			XmlSupport.WriteStructured(writer, directory);

			writer.WriteEndElement();
		}

		public override void Assign(Task source)
		{
			// The cast throws if source is not an ImportLdapTask.
			ImportLdapTask task = (ImportLdapTask)source;

			aliasName = task.aliasName;
			clearAlias = task.clearAlias;
			objectQuery = task.objectQuery;
			containerGroups = task.containerGroups;
			propertyName = task.propertyName;
			recurse = task.recurse;
			importAccount = task.importAccount;
			includeDomain = task.includeDomain;
			valueWildcards = task.valueWildcards;
			domainName = task.domainName;

			// Clones the connection info and attribute list so that later edits to either task do
			// not change the other.
			directory = (DirectoryConnectInfo)task.directory.Clone();
			itemAttributes = (string[])task.itemAttributes.Clone();
		}
	}
}
