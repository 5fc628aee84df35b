/*
 * Loads domain substitutions from an XML file and answers which domain a host name should be
 * reported as. The manager reads the file into FactoryDomains when it is built and on each
 * Restore, then drops its cached lookup so that the next Lookup access builds one from the current
 * list. A lookup checks its own cache first, then exact names, then glob patterns, and otherwise
 * falls back to DnsUtilities.GetDomain; every answer goes into the cache.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common
{
	public class DomainSubstituteManager : System.Collections.CollectionBase
	{
		private string FilePath;
		private DomainSubstituteLookup lookup;
		private object lookupLock = new object();

		public DomainSubstituteManager(string filepath)
		{
			FactoryDomains = new DomainSubstituteCollection();
			FilePath = filepath;
			Restore();
		}

		public DomainSubstituteCollection FactoryDomains { get; private set; }

		// Properties

		public DomainSubstituteLookup Lookup
		{
			get
			{
				// Built lazily under the lock, so concurrent callers share one instance until
				// Dirty clears it.
				lock (lookupLock)
					return lookup ?? (lookup = new DomainSubstituteLookup(this));
			}
		}
		
		// Methods

		public void Dirty()
		{
			// A lookup that was already handed out keeps its old tables; only the next Lookup
			// access sees the change.
			lock (lookupLock)
				lookup = null;
		}

		public void Restore()
		{
			XmlSupport.Read(FilePath, FactoryDomains);
			Dirty();
		}

		public void Write(XmlWriter writer)
		{
			XmlSupport.Read(FilePath, FactoryDomains);
		}
	}

	public class DomainSubstituteCollection : ISyviNiaXml
	{
		public DomainSubstituteCollection()
		{
			Domains = new List<DomainSubstitute>();
		}

		// Properties
		
		public List<DomainSubstitute> Domains { get; private set; }

		// Methods

		public void Read(XmlReader reader)
		{
			// The list is replaced, not appended to.
			Domains.Clear();

			// Reads siblings until an end element or the end of input. Only the
			// DomainSubstituteCollection, Domains and DomainSubstitute nesting is loaded, and
			// anything else is skipped.
			while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
			{
				switch (reader.Name)
				{
					case "DomainSubstituteCollection":
						reader.ReadStartElement("DomainSubstituteCollection");

						while (reader.NodeType != XmlNodeType.EndElement)
						{
							switch (reader.Name)
							{
								case "Domains":
									reader.ReadStartElement("Domains");

									while (reader.NodeType != XmlNodeType.EndElement)
									{
										if (reader.Name == "DomainSubstitute")
										{
											DomainSubstitute substitute = new DomainSubstitute();

											// Attributes must be read before ReadStartElement
											// moves past the start tag; MoveToElement returns to
											// the element so the tag can then be consumed.
											for (bool attributeMoved = reader.MoveToFirstAttribute(); attributeMoved; attributeMoved = reader.MoveToNextAttribute())
												substitute.ReadAttribute(reader);

											reader.MoveToElement();

											reader.ReadStartElement("DomainSubstitute");
											substitute.ReadElement(reader);
											reader.ReadEndElement();

											Domains.Add(substitute);
										}
										else
										{
											reader.Skip();
										}
									}

									reader.ReadEndElement();
									break;

								default:
									reader.Skip();
									break;
							}
						}

						reader.ReadEndElement();
						break;

					default:
						reader.Skip();
						break;
				}
			}
		}

		public void Write(XmlWriter writer)
		{
		}
	}

	public class DomainSubstitute : ISyviNiaStructuredXml
	{
		public DomainSubstitute()
		{
			Factory = false;
			Matches = new List<string>();
		}

		public DomainSubstitute(string domain, string[] matches)
			: this()
		{
			Domain = domain;
			Matches.AddRange(matches);
		}

		// Properties
		
		public string Domain { get; set; }

		public List<string> Matches { get; private set; }

		public bool Factory { get; set; }

		public string XmlElement { get { return "DomainSubstitute"; } }

		// Methods

		public void XmlPreRead()
		{
		}

		public void XmlPostRead()
		{
		}

		public void ReadElement(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Matches":
						// The array read from the XML replaces any matches already held.
						Matches.Clear();
						Matches.AddRange(XmlSupport.ReadArray<string>(reader, "Matches"));
						break;

					default:
						reader.Skip();
						break;
				}
			}
		}

		public void WriteElements(XmlWriter writer)
		{
		}

		public void ReadAttribute(XmlReader reader)
		{
			switch (reader.Name)
			{
				// Attributes other than Domain are ignored.
				case "Domain":
					Domain = reader.Value;
					break;
			}
		}

		public void WriteAttributes(XmlWriter writer)
		{
		}
	}

	public class DomainSubstituteLookup
	{
		private Dictionary<string, string> cache;
		private Dictionary<string, string> exactTable;
		private Dictionary<Glob, string> globTable;

		public DomainSubstituteLookup(DomainSubstituteManager manager)
		{
			cache = new Dictionary<string, string>();
			exactTable = new Dictionary<string, string>();
			globTable = new Dictionary<Glob, string>();
			Build(manager.FactoryDomains);
		}

		/// <summary>
		/// The tables are filled through the indexer, so a later entry for the same pattern
		/// overwrites an earlier one.
		/// </summary>
		private void Build(DomainSubstituteCollection collection)
		{
			foreach (DomainSubstitute domain in collection.Domains)
			{
				foreach (string match in domain.Matches)
				{
					// Build glob and exact match tables

					if (Glob.IsGlob(match))
					{
						globTable[new Glob(match)] = domain.Domain;
					}
					else
					{
						exactTable[match] = domain.Domain;
					}

					// Add wildcard dotless sub-domains to exact match table

					if (match.StartsWith("*.", StringComparison.Ordinal))
					{
						string dotlessDomain = match.Substring(2);

						if (!Glob.IsGlob(dotlessDomain))
						{
							exactTable[dotlessDomain] = domain.Domain;
						}
					}
				}
			}
		}

		public string Lookup(string domain)
		{
			// Locking on the cache also serializes the table reads; the tables are not changed
			// after construction.
			lock (cache)
			{
				string newDomain;

				if (cache.TryGetValue(domain, out newDomain))
					return newDomain;

				if (exactTable.TryGetValue(domain, out newDomain))
					return cache[domain] = newDomain;

				// The first matching glob in dictionary enumeration order wins.
				foreach (Glob glob in globTable.Keys)
				{
					if (glob.IsMatch(domain))
						return cache[domain] = globTable[glob];
				}

				// A host with no match is reduced to its registrable domain, and that result is
				// cached as well.
				return cache[domain] = DnsUtilities.GetDomain(domain);
			}
		}
	}
}
