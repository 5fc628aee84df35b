/*
 * Builds, stores and round-trips through XML a set of summary keys and aggregates for a schema
 * type. Get reflects over the type's members and attributes to produce keys (grouping columns) and
 * aggregates (Sum columns plus a Hits count), sorted by name. Read and Write move that set in and
 * out of a "Summaries" XML element. CreateQueries pairs each key chosen by SummaryInfo.Filter with
 * every aggregate to form one QueryDefinition per key. The static AllowProfiles flag is shared by
 * all callers and is read during Get to decide whether profile keys are added.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using SyviNia.Library;
using System.Reflection;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Summaries contain definitions for queries whose results
	/// may be cross-tabulated (summarized) for the purpose
	/// Analysis dimensions.
	/// Analysis Dimensions must be derived from one of the
	/// Summaries belonging to the data set.
	/// </summary>
	[Serializable]
	public class Summaries : ISyviNiaXml
	{
        /// <summary>
        /// Get or set the allowProfiles value.
        /// This may be used to turn off profiling, allowing other
        /// parts of the application to detect that profiling has been
        /// disabled.
        /// </summary>
        public static bool AllowProfiles { get; set; } = true;

        /// <summary>
        /// Members may be null, and Write checks for that. Write iterates keys and aggregates with
        /// no null check, so both must be set before it is called.
        /// </summary>
        private Type schema;
		private Member[] members;
		private SummaryInfo[] keys;
		private AggregateInfo[] aggregates;

		/// <summary>
		/// Fills the instance from XML. If the reader is not on a "Summaries" element, Read
		/// consumes nothing and all four fields stay null.
		/// </summary>
		public Summaries(XmlReader reader)
		{
            Read(reader);
		}

        /// <summary>
        /// Stores the arrays as given. The properties hand back these same arrays, so any change
        /// made through them is seen by this instance.
        /// </summary>
        public Summaries(Type schema, Member[] members, SummaryInfo[] keys, AggregateInfo[] aggregates)
		{
			this.schema = schema;
            this.members = members;
			this.keys = keys;
			this.aggregates = aggregates;
		}

		public Type Schema
		{
			get { return schema; }
		}

        public Member[] Members
        {
            get { return members; }
        }

		public SummaryInfo[] Keys
		{
			get { return keys; }
		}

		public AggregateInfo[] Aggregates
		{
			get { return aggregates; }
		}

		/// <summary>
		/// Reads the child elements of "Summaries" in any order until the closing tag. Unknown
		/// children are skipped. A section that is missing leaves its field as it was, which is
		/// null on a fresh instance. Each list loop stops only when the called reader
		/// (Member.GetMember or the info constructors) has consumed one child per pass.
		/// </summary>
		public void Read(XmlReader reader)
		{
			if (reader.Name == "Summaries")
			{
				reader.ReadStartElement("Summaries");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					switch (reader.Name)
					{
						case "Schema":
							schema = XmlSupport.GetType(reader.ReadElementString("Schema"));
							break;
						case "Members":
                            var memberList = new List<Member>();
							reader.ReadStartElement("Members");
							while (reader.NodeType != XmlNodeType.EndElement)
                                memberList.Add(Member.GetMember(reader));
							reader.ReadEndElement();
                            // A second "Members" section replaces the first rather than adding to
                            // it. The same holds for Keys and Aggregates.
                            members = memberList.ToArray();
							break;
						case "Keys":
							var list = new List<SummaryInfo>();
							reader.ReadStartElement("Keys");
							while (reader.NodeType != XmlNodeType.EndElement)
								list.Add(new SummaryInfo(reader));
							reader.ReadEndElement();
							keys = list.ToArray();
							break;
						case "Aggregates":
							var aggregateList = new List<AggregateInfo>();
							reader.ReadStartElement("Aggregates");
							while (reader.NodeType != XmlNodeType.EndElement)
								aggregateList.Add(new AggregateInfo(reader));
							reader.ReadEndElement();
							aggregates = aggregateList.ToArray();
							break;
						default:
							reader.Skip();
							break;
					}
				}
				// Consumes the closing Summaries tag, so the caller's reader is left after the
				// whole element.
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Writes Schema, then Members only when it is non-null, then Keys and Aggregates. When
		/// Members is left out, reading the output back leaves the members field null.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Summaries");
			writer.WriteElementString("Schema", XmlSupport.GetTypeString(schema));
            if (members != null)
            {
                writer.WriteStartElement("Members");
                foreach (var member in members)
                    member.Write(writer);
                writer.WriteEndElement();
            }
			writer.WriteStartElement("Keys");
			foreach (var key in keys)
				key.Write(writer);
			writer.WriteEndElement();
			writer.WriteStartElement("Aggregates");
			foreach (var aggregate in aggregates)
				aggregate.Write(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

        /// <summary>
        /// Splits keys by whether each key's Type appears in memberTypes, keeping the original
        /// order. Example: memberTypes {int} with keys typed int and string returns the int key
        /// when include is true and the string key when include is false. A null memberTypes makes
        /// Array.IndexOf throw.
        /// </summary>
        public SummaryInfo[] GetKeys(bool include, Type[] memberTypes)
        {
            var result = new List<SummaryInfo>();
            foreach (var key in keys)
            {
                bool belongs = Array.IndexOf(memberTypes, key.Type) > -1;
                if (include == belongs)
                    result.Add(key);
            }
            return result.ToArray();
        }

        [Obsolete("The implementation of this method has changed - please visit SummaryBuilder.cs for more information")]
        public Column[] GetSummaries()
        {
            return CreateKeyColumns();
        }

        [Obsolete("The implementation of this method has changed - please visit SummaryBuilder.cs for more information")]
        public Column[] GetAggregates()
        {
            return CreateAggregateColumns();
        }

        /// <summary>
        /// Only keys whose Ignore flag is false become columns. The same rule applies to
        /// CreateAggregateColumns.
        /// </summary>
        public Column[] CreateKeyColumns()
        {
            return CreateColumns(keys);
        }

        public Column[] CreateAggregateColumns()
        {
            return CreateColumns(aggregates);
        }

        /// <summary>
        /// Uses level 0, the same default the static three-argument overload passes on.
        /// </summary>
        public QueryDefinition[] CreateQueries()
        {
            return CreateQueries(0);
        }

        public QueryDefinition[] CreateQueries(int level)
        {
            return CreateQueries(schema, keys, aggregates, level);
        }

        /// <summary>
        /// The predicate narrows the keys before the level-0 filter runs. The aggregates are used
        /// unchanged.
        /// </summary>
        public QueryDefinition[] CreateQueries(Predicate<SummaryInfo> predicate)
        {
            return CreateQueries(schema, SummaryInfo.Filter(keys, predicate), aggregates);
        }

        public static Column[] CreateColumns(SummaryInfo[] summaries)
        {
            var result = new List<Column>();
            foreach (var summary in summaries)
            {
                if (!summary.Ignore)
                    result.Add(summary.ToColumn());
            }
            return result.ToArray();
        }

        public static Column[] CreateColumns(AggregateInfo[] aggregates)
        {
            var result = new List<Column>();
            foreach (var aggregate in aggregates)
            {
                if (!aggregate.Ignore)
                    result.Add(aggregate.ToColumn());
            }
            return result.ToArray();
        }

        public static QueryDefinition[] CreateQueries(Type schema, SummaryInfo[] summaries, AggregateInfo[] aggregates)
        {
            return CreateQueries(schema, summaries, aggregates, 0);
        }

        /// <summary>
        /// Builds one query per key returned by SummaryInfo.Filter for the level. Each query holds
        /// that key's column first, then a column for every aggregate. Unlike CreateColumns, Ignore
        /// is not checked here. Example: 3 filtered keys and 2 aggregates give 3 queries of 3
        /// columns each.
        /// </summary>
        public static QueryDefinition[] CreateQueries(Type schema, SummaryInfo[] summaries, AggregateInfo[] aggregates, int level)
        {
            var queries = SummaryInfo.Filter(summaries, level);
            var results = new QueryDefinition[queries.Length];
            for (int i = 0; i < queries.Length; i++)
            {
                results[i] = new QueryDefinition(schema);
                results[i].Columns.Add(queries[i].ToColumn());
                foreach (var aggregate in aggregates)
                    results[i].Columns.Add(aggregate.ToColumn());
            }
            return results;
        }

        /// <summary>
        /// Passes null for allowedMembers to Member.GetMembers and leaves both Ignore flags false.
        /// </summary>
        public static Summaries Get(Type type)
		{
            return Get(type, null);
		}

        /// <summary>
        /// Turns the type's members into aggregates or keys, then adds keys declared by
        /// SummaryAttribute and FallbackSummaryAttribute. Both lists are sorted by name at the end.
        /// </summary>
        public static Summaries Get(Type type, string[] allowedMembers, bool IgnoreExcludeAttribute = false, bool IgnoreMessageAttribute = false)
		{
		    var summaries = new List<SummaryInfo>();
			var aggregates = new List<AggregateInfo>();

			// A record-count aggregate with no member and the "*" expression is always added, so
			// the aggregate list is never empty.
			aggregates.Add(new AggregateInfo(null, "Hits", "Number of records", "*", Aggregate.Count, typeof(long)));
			
            var members = Member.GetMembers(type, allowedMembers);

			foreach (var member in members)
			{
				if (member.IsHidden)
					continue;

                // Members marked as messages are dropped unless IgnoreMessageAttribute is true.
                if (!IgnoreMessageAttribute && member.IsMessage)
                    continue;

                // Summable members and TimeSpan members become Sum aggregates and never become
                // keys. For them the later profile, email and filename checks do not run, because
                // those checks sit in the else branch. IsExcludeAutoAnalysis drops the aggregate
                // unless IgnoreExcludeAttribute is set.
                if (member.IsSummable || member.Type == typeof(TimeSpan))
				{
                    if (IgnoreExcludeAttribute)
                        aggregates.Add(new AggregateInfo(member, member.DisplayName, member.Description, "[" + member.Name + "]", Aggregate.Sum, member.Type));
                    else
                    {
                        if (!member.IsExcludeAutoAnalysis)
                            aggregates.Add(new AggregateInfo(member, member.DisplayName, member.Description, "[" + member.Name + "]", Aggregate.Sum, member.Type));
                    }
				}
				else
				{
				    // Uri and WebAddress members get the same set of keys but different expression
				    // paths. For a Uri, the resource uses AbsolutePath and the URL uses ToString.
				    // For a WebAddress, they use Resource and GetBaseUri. Example: a Uri member
				    // named Referrer yields "Referrer Protocol" with expression
				    // "[Referrer.Scheme]".
				    var isAddress = member.Type == typeof(Uri);
                    if (isAddress || member.Type == typeof(WebAddress))
					{
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Protocol", "Protocol used to access the " + member.DisplayName, "[" + member.Name + ".Scheme]", typeof(string), "ProtocolSite"));
                        // The site profile key exists only while AllowProfiles is true. Otherwise
                        // each address member gets one key fewer.
                        if (AllowProfiles)
                            summaries.Add(new SummaryInfo(member, member.DisplayName + " Profile", "Classification of the " + member.DisplayName + " using SyviNia keyword profiling", "profile([" + member.Name + (isAddress ? ".ToString])" : ".GetBaseUri])"), typeof(string), "SiteProfile"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Domain", "The DNS domain of the " + member.DisplayName, "domain([" + member.Name + ".Host])", typeof(string), true, "SiteDomain"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Name", "The host name of the " + member.DisplayName, "[" + member.Name + ".Host]", typeof(string), member.IsAdvanced, member.IsIgnore, 0, true, "Site"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Port", "The port used to access the " + member.DisplayName, "[" + member.Name + ".Port]", typeof(int), true, "Port"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Resource", "The " + member.DisplayName + " resource that was accessed", "[" + member.Name + (isAddress ? ".AbsolutePath]" : ".Resource]"), typeof(string), true, false, 1, false, "SiteResource"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Query", "The query string submitted to the " + member.DisplayName, "[" + member.Name + ".Query]", typeof(string), true, false, 1, false, "SiteQuery"));
                        summaries.Add(new SummaryInfo(member, member.DisplayName + " Keywords", "Words from key sections of the query string submitted to the " + member.DisplayName, "[" + member.Name + ".Keyword]", typeof(string), true, false, 1, false, "SiteKeyword"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Extension", "The file extension of the " + member.DisplayName + " resource that was accessed", "extension([" + member.Name + (isAddress ? ".AbsolutePath])" : ".Resource])"), typeof(string), "Extension"));
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Top Level Domain", "The top-level DNS domain of the " + member.DisplayName, "TopLevelDomain([" + member.Name + ".Host])", typeof(string), true, "SiteTLD"));
                        summaries.Add(new SummaryInfo(member, member.DisplayName + " URL", "The full URL that was accessed at the " + member.DisplayName, "[" + member.Name + (isAddress ? ".ToString]" : ".GetBaseUri]"), typeof(string), true, false, 1, true, "URL"));
					}
                    else if (member.Type == typeof(System.Net.IPEndPoint))
                    {
                        // An endpoint is split into two keys, an address key typed IPAddress and
                        // an int port key.
                        summaries.Add(new SummaryInfo(member, member.DisplayName + " Address", "IP address used by the " + member.DisplayName, "[" + member.Name + ".Address]", typeof(System.Net.IPAddress), "Computer"));
                        summaries.Add(new SummaryInfo(member, member.DisplayName + " Port", "Port used by the " + member.DisplayName, "[" + member.Name + ".Port]", typeof(int), "Port"));
                    }
					else if (member.Type == typeof(DateTime))
					{
					    // A member whose display name is exactly "DateTime" gives plain key names
					    // such as "Date" and "Year". Otherwise the name is prefixed, so a member
					    // shown as "Created" gives "Created Date" and "Created Year".
					    var name = member.DisplayName == "DateTime" ? "" : member.DisplayName + " ";
						summaries.Add(new SummaryInfo(member, name + "Date", "Activity for each calendar date", "[" + member.Name + ".Date]", typeof(DateTime), "Date"));
						summaries.Add(new SummaryInfo(member, name + "Year", "Activity for each year", "[" + member.Name + ".Year]", typeof(int), "Year"));
						summaries.Add(new SummaryInfo(member, name + "Month", "Activity for each month in the year", "[" + member.Name + ".Month]", typeof(int), "Month"));
						summaries.Add(new SummaryInfo(member, name + "Hour", "Activity for each hour of the day", "[" + member.Name + ".Hour]", typeof(int), "Hour"));
						summaries.Add(new SummaryInfo(member, name + "Day Of Week", "Activity for each day of the week (If this Summary contains numbers, 0 = Sunday, and 6 = Saturday. Use the 'Weekdays' alias to display names instead of numbers.)", "dayofweek([" + member.Name + "])", typeof(int), "Day"));
						summaries.Add(new SummaryInfo(member, name + "Day Of Year", "Activity for each day of the year", "dayofyear([" + member.Name + "])", typeof(int), true, "Date"));
                        summaries.Add(new SummaryInfo(member, name + "Week Of Year", "Activity in each week of the year", "weekofyear([" + member.Name + "])", typeof(int), true, "Week"));
                    }
					else if (member.Type == typeof(string[])
					         || member.Type == typeof(string)
					         || member.Type == typeof(System.Net.IPAddress)
					         || member.Type == typeof(int)
					         || member.Type == typeof(long)
					         || member.Type == typeof(bool))
						summaries.Add(new SummaryInfo(member, member.DisplayName, member.Description, "[" + member.Name + "]", member.Type, member.ImageName));

				    // A string with SubjectAttribute gets the subject profile. ProfilableAttribute
				    // is checked only when SubjectAttribute is absent, so a string gets at most
				    // one profile key. That key is added alongside its plain key.
				    if (AllowProfiles)
				    {
				        if (member.Type == typeof(string) && member.HasAttribute(typeof(SubjectAttribute)))
				            summaries.Add(new SummaryInfo(member, member.DisplayName + " Profile", "Classification of the " + member.DisplayName + " using SyviNia keyword profiling", "profile([" + member.Name + "])", typeof(string), "SubjectProfile"));
				        else if (member.Type == typeof(string) && member.HasAttribute(typeof(ProfilableAttribute)))
				            summaries.Add(new SummaryInfo(member, member.DisplayName + " Profile", "Classification of the " + member.DisplayName + " using SyviNia keyword profiling", "profile([" + member.Name + "])", typeof(string), "Profile"));
				    }

					// The email domain key is added for any member type carrying
					// EmailAddressAttribute. The extension key below also requires the member to
					// be a string.
					if (member.HasAttribute(typeof(EmailAddressAttribute)))
						summaries.Add(new SummaryInfo(member, member.DisplayName + " Domain", "The email domain of the " + member.DisplayName + ".", "EmailDomain([" + member.Name + "])", typeof(string), "MailDomain"));
					
					if (member.Type == typeof(string) && member.HasAttribute(typeof(FilenameAttribute)))
							summaries.Add(new SummaryInfo(member, member.DisplayName + " Extension", "The file extension of the " + member.DisplayName + ".", "extension([" + member.Name + "])", typeof(string), "Extension"));
				}
            }

			// The dictionary serves only as a set of names seen; its values stay null. The walk
			// covers the type and each base type, always validating against the original type.
			// Because attributes are fetched with inherit set to true, the same name can appear
			// again on a base type, and the first one seen, from the most derived type, wins.
			var names = new Dictionary<string, SummaryInfo>();
            for (var subType = type; subType != null; subType = subType.BaseType)
            {
                var summariesDetail = Attribute.GetCustomAttributes(subType, typeof(SummaryAttribute), true);
                Type lastType = null;
                foreach (SummaryAttribute attrib in summariesDetail)
                {
                    if ((lastType = attrib.Valid(type, allowedMembers)) != null)
                    {
                        if (!names.ContainsKey(attrib.Name))
                        {
                            names[attrib.Name] = null;
                            summaries.Add(new SummaryInfo(attrib, lastType));
                        }
                    }
                    else
                        lastType = null;
                }
            }

            // Fallback attributes are read only from the level where each is declared, and they
            // keep their own name set. A fallback can therefore share a name with a regular
            // summary, and both are added. They are built from allowedMembers rather than the
            // validated type.
            var fallbackNames = new Dictionary<string, SummaryInfo>();
            for (var subType = type; subType != null; subType = subType.BaseType)
            {
                var summariesDetail = Attribute.GetCustomAttributes(subType, typeof(FallbackSummaryAttribute), false);
                foreach (FallbackSummaryAttribute attrib in summariesDetail)
                {
                    if (attrib.Valid(type, allowedMembers) != null)
                    {
                        if (!fallbackNames.ContainsKey(attrib.Name))
                        {
                            fallbackNames[attrib.Name] = null;
                            summaries.Add(new SummaryInfo(attrib, allowedMembers));
                        }
                    }
                }
            }

			// Both lists are sorted by culture-sensitive name comparison, so the count aggregate
			// has no fixed position. List.Sort is not stable, so entries with equal names have no
			// guaranteed order.
			summaries.Sort(delegate(SummaryInfo x, SummaryInfo y) { return string.Compare(x.Name, y.Name); });
			aggregates.Sort(delegate(AggregateInfo x, AggregateInfo y) { return string.Compare(x.Name, y.Name); });

            // The stored members are everything Member.GetMembers returned, including members
            // skipped above as hidden or message members.
            return new Summaries(type, members, summaries.ToArray(), aggregates.ToArray());
		}
	}
}
