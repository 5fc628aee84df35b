/*
 * Reduces host names to their registrable domain by walking a label tree built from public suffix
 * list data. The static constructor loads that data from an embedded resource. LoadSuffixData
 * builds a new tree, inserting each rule from its right-most label leftwards, and assigns it to
 * the shared root only after the stream has been read, so lookups keep using the previous tree
 * meanwhile. GetDomain walks a host's labels from right to left through the tree and keeps one
 * label more than the matched suffix. TopLevelDomain is a plain string split that does not use the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using SyviNia.Library;

namespace SyviNia.Common
{
	public static class DnsUtilities
	{
		private static IdnMapping IDN;
		private static DomainSuffixLookupNode SuffixLookupRoot;

		static DnsUtilities()
		{
			IDN = new IdnMapping();
			SuffixLookupRoot = new DomainSuffixLookupNode(null);

			LoadDefaultSuffixData();
		}

		/// <summary>
		/// Node of the suffix tree, with one child per label. Once a node is marked as wildcard, it
		/// stores its ordinary children under "*" and keeps the "!" exception labels under their
		/// own keys.
		/// </summary>
		private class DomainSuffixLookupNode
		{
			// Members

			private Dictionary<string, DomainSuffixLookupNode> children = new Dictionary<string, DomainSuffixLookupNode>();
			private bool wildcard = false;

			// Constructors

			internal DomainSuffixLookupNode(string part)
			{
				Part = part;
			}

			// Properties

			public string Part { get; private set; }

			// Methods

			public DomainSuffixLookupNode Add(string child)
			{
				// A "*" rule can only be added to a node with no children yet; after that, every
				// non-exception label added here is folded into the "*" child.
				if (child == "*")
				{
					if (children.Count != 0)
						throw new Exception("Cannot add wildcard child node to domain suffix lookup node with existing children");

					wildcard = true;
				}
				else if (wildcard && !child.StartsWith("!"))
				{
					child = "*";
				}

				// Non-ASCII labels are stored in their ASCII form so that Match, which converts
				// the same way, can find them.
				string key = StringSupport.ContainsNonAscii(child) ? IDN.GetAscii(child) : child;
				DomainSuffixLookupNode node;

				if (!children.TryGetValue(key, out node))
					children.Add(key, node = new DomainSuffixLookupNode(key));

				return node;
			}

			public DomainSuffixLookupNode Match(string subPart)
			{
				DomainSuffixLookupNode node;

				if (wildcard)
				{
					// Allow for overriden wildcard entries

					if (children.TryGetValue("!" + subPart, out node))
						return null;

					subPart = "*";
				}

				if (StringSupport.ContainsNonAscii(subPart))
				{
					try
					{
						subPart = IDN.GetAscii(subPart);
					}
					catch
					{
						// A label that cannot be converted is looked up as "*", so it can only
						// match a wildcard child.
						subPart = "*";
					}
				}

				if (!children.TryGetValue(subPart, out node))
					node = null;

				return node;
			}
		}

		public static void LoadDefaultSuffixData()
		{
			try
			{
				// The second resource name is tried only when the first is missing. Errors are
				// traced, not thrown, and the current tree stays in place.
				bool loaded = false;

				using (Stream stream = typeof(DnsUtilities).Assembly.GetManifestResourceStream("SyviNia.Common.Resources.public_suffix_list.dat"))
				{
					if (stream != null)
					{
						loaded = true;
						LoadSuffixData(stream);
					}
				}

				if (!loaded)
				{
					using (Stream stream = typeof(DnsUtilities).Assembly.GetManifestResourceStream("SyviNia.Common.Resources.Data.public_suffix_list_dat"))
					{
						if (stream != null)
							LoadSuffixData(stream);
					}
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("Error while loading public DNS suffixes data: {0}", e));
			}
		}

		public static void LoadDefaultSuffixDataTest()
		{
			try
			{
				using (Stream stream = typeof(DnsUtilities).Assembly.GetManifestResourceStream("SyviNia.Common.Resources.public_suffix_list.dat"))
				{
					LoadSuffixData(stream);
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(string.Format("Error while loading public DNS suffixes data: {0}", e));
			}
		}

		public static void LoadSuffixData(Stream stream)
		{			
			if (stream == null)
			{
				Trace.WriteLine("Error: No stream for suffix data");
				return;
			}

			DomainSuffixLookupNode root = new DomainSuffixLookupNode(null);

			// These domains do not appear in the public suffix data
			root.Add("test");
			root.Add("example");
			root.Add("invalid");
			root.Add("localhost");
			root.Add("local");

			using (StreamReader reader = new StreamReader(stream))
			{
				string line;

				while ((line = reader.ReadLine()) != null)
				{
					try
					{
						line = line.Trim();
						// Blank lines and lines starting with "//" are skipped; a line that fails
						// is traced and dropped, and the rest of the file is still read.
						if (!line.StartsWith("//") && line.Length > 0)
						{
							// The rule's dots are split and the labels are added right to left, so
							// a rule "a.b.c" creates the path c, then b, then a.
							string[] parts = StringSupport.Substring(line, 0, new char[] { ' ', '\t' }).Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
							DomainSuffixLookupNode node = root;

							for (int i = parts.Length - 1; i > -1 ; i--)
								node = node.Add(parts[i]);
						}
					}
					catch (Exception e)
					{
						Trace.WriteLine(string.Format("Error while loading DNS suffix data on line '{0}': {1}", line, e));
					}
				}
			}

			// Assigned only after the loop, so a partly failed file still replaces the tree with
			// every line that parsed.
			SuffixLookupRoot = root;
		}

		/// <summary>
		/// Gets the top level domain from a host name.
		/// Will not work if an IP address is used.
		/// </summary>
		public static string TopLevelDomain(string authority)
		{
			IPAddress ip;
			// IP addresses have no top-level domain and give an empty string.
			if (IPAddress.TryParse(authority, out ip))
				return "";

			string[] parts = authority.Split('.');
			if (parts.Length > 1)
			{
				// Takes the last dot-separated label and drops any ":port" part, so
				// "host.example.org:8080" gives "org"; a name with no dot gives "".
				string tld = parts[parts.Length - 1];
				string[] subparts = tld.Split(':');
				if (subparts.Length == 1)
					return tld;
				else
					return subparts[0];
			}

			return "";
		}


		public static string GetDomain(string host)
		{
			int i = host.Length - 1;

			// An empty host is returned unchanged.
			if (i == -1)
				return host;

			// Check for IP address (only reduce hostnames starting with alpha chars)

			if (Char.IsDigit(host[i]))
				return host;

			StringBuilder builder = new StringBuilder(host);

			// Skip trailing dots

			while (i > -1 && builder[i] == '.')
			{
				i--;
				builder.Length--;
			}

			// Reduce hostname (while taking care of wildcards/exceptions e.g. *.jp)

			DomainSuffixLookupNode currentNode = SuffixLookupRoot;
			// Set when the right-most label is not a known suffix; the loop then reads one more
			// label and stops, so the result is the last two labels.
			bool abort = false;

			// Skip to end of current segment

			int j = i;
			string part = "";

			while (i > -1 && (abort || currentNode != null))
			{
				while (i > -1 && builder[i] == '.')
					i--;

				j = i;
				while (i > -1 && builder[i] != '.')
					i--;

				if (abort)
					break;
				
				// If nothing before this segment then return host

				if (i == -1)
					return builder.ToString();

				// Get current part

				part = builder.ToString(i + 1, j - i);

				DomainSuffixLookupNode newNode = currentNode.Match(part);

				// Abort reduction if public suffix is not present in root

				if (currentNode == SuffixLookupRoot && newNode == null)
					abort = true;

				currentNode = newNode;
			}

			// Strip out preceeding segments

			i++;
			// i stands on the dot before the kept labels, so this step moves past it.
			return builder.ToString(i, builder.Length - i);
		}
	}
}
