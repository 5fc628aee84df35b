/*
 * Keeps one case-insensitive table of NormalisationDomain objects by name per Storage. Force
 * returns an existing domain or creates one through CreateDomain, which also calls the new
 * domain's Create. Flush flushes every domain and then empties the table, so later lookups create
 * fresh domain objects.
 */
using System;
using System.Collections;
using System.Data.Common;

namespace SyviNia.Database
{
	public class NormalisationException : Exception
	{
		NormalisationDomain domain;

		/// <summary>
		/// Domain must not be null, because its Name is read while building the message.
		/// </summary>
		public NormalisationException(string message, NormalisationDomain domain) : base(message + " (Normalisation domain: " + domain.Name + ")")
		{
			this.domain = domain;
		}

		public NormalisationDomain Domain { get { return domain; } set { domain = value; } }
	}

	public class Normalisation : IEnumerable
	{
		Storage storage;
		
		/// <summary>
		/// Keys compare under the invariant culture, ignoring case, so "Host" and "host" name the
		/// same domain.
		/// </summary>
		Hashtable domains = new Hashtable(System.Collections.CaseInsensitiveHashCodeProvider.DefaultInvariant, 
											System.Collections.CaseInsensitiveComparer.DefaultInvariant);

		public void Flush()
		{
			foreach (string domain in domains.Keys)
				this[domain].Flush();
			domains.Clear();
		}

		public Normalisation(Storage storage)
		{
			this.storage = storage;
		}

		internal Storage Storage
		{
			get { return storage; }
		}

		public NormalisationDomain this[string domain]
		{
			get
			{
				return (NormalisationDomain)domains[domain];
			}
		}

		/// <summary>
		/// Lookup and creation happen under one lock, so concurrent callers get a single domain per
		/// name.
		/// </summary>
		public NormalisationDomain Force(string name)
		{
			lock (domains)
			{
				NormalisationDomain nd = this[name];

				if (nd == null)
					nd = CreateDomain(name);

				return nd;
			}
		}

		public NormalisationDomain CreateDomain(string name)
		{
			if (this[name] != null)
				return this[name];

			NormalisationDomain nd = new NormalisationDomain(this, name);
			domains.Add(name, nd);
			nd.Create();
			return nd;
		}

		public IEnumerator GetEnumerator()
		{
			return domains.Keys.GetEnumerator();
		}
	}
}
