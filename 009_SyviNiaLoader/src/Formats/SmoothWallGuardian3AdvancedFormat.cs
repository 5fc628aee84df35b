/*
 * Reads SmoothWall Guardian records written as one JSON-like object per line and copies each
 * record's values into one SmoothWallGuardian3AdvancedSchema. Open creates the schema that Current
 * exposes and Close releases it, so Parse has to run between the two. Every parsed line overwrites
 * that same instance. Detect only checks that the first line opens with `{ "`. Parse rewrites a
 * few patterns in the line and splits it into the inherited fieldIndexes dictionary with
 * ExtractKeyValues. It then reads scalar values through Field and pulls nested or optional values
 * straight out of the raw line by string search.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.Generic;
using System.Net;
using SyviNia.Library;
using ICSharpCode.SharpZipLib;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Controls;
using System.Diagnostics;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// SmoothWall Guardian 3.6 Advanced
	/// </summary>
	[Serializable]
	[FormatInfo("SmoothWall", "Guardian Advanced", "3")]
	[FormatSchema(typeof(SmoothWallGuardian3AdvancedSchema))]
	public class SmoothWallGuardian3AdvancedFormat : KeyValueFormat
	{
		/// <summary>
		/// Created by Open and set to null by Close; Parse fills this one instance for every line
		/// instead of allocating a new schema per record.
		/// </summary>
		private SmoothWallGuardian3AdvancedSchema current;

		/// <summary>
		/// Gets the format schema/definition.
		/// </summary>
		/// <value>The format schema.</value>
		public override object Current
		{
			[DebuggerStepThrough]
			get { return current; }
		}
		
		[DebuggerStepThrough]
		public override bool Open()
		{
			// Allocated before the base open so that current is ready whenever Parse later writes
			// into it.
			current = new SmoothWallGuardian3AdvancedSchema();
			return base.Open();
		}
		
		public override void Close()
		{
			base.Close();
			// Cleared after the base close so that Current returns null once the format is closed.
			current = null;
		}

		public override bool Detect()
		{
			try
			{
				// Only the first line is examined. On an empty stream ReadLine gives null and
				// StartsWith throws; the catch records that as an issue and returns false.
				using (StreamReader reader = new StreamReader(GetStream()))
					return reader.ReadLine().StartsWith(@"{ """, StringComparison.Ordinal);
			}
			catch (Exception exception)
			{
				Issues.Add(new Issue(exception));
				return false;
			}
		}

		/// <summary>
		/// Splits a line into key/value pairs, clearing target first. Keys run up to kvseparator
		/// and lose their surrounding double quotes. Values run up to separator, unless a value
		/// opens with one of " [ ( { &lt;. In that case the matching closer is prefixed to
		/// separator and the value is read between the opener and that combined closer, so commas
		/// inside quotes or brackets don't end it. When a key repeats, the first value is kept.
		/// </summary>
		public void ExtractKeyValues(Dictionary<string, string> target, string line, string separator, string kvseparator)
		{
			target.Clear();
			int i = 0;
			int length = line.Length;
			int kvslength = kvseparator.Length;
			// close is the text that ends the current value; it goes back to plain separator after
			// each bracketed or quoted value is closed.
			string close = separator;
			
			while (i < length)
			{
				string key;
				string value = "";
				bool extracted = false;
				
				int ki = i;
				while (i + kvslength < length && line.Substring(i, kvslength) != kvseparator)
					i++;
				key = line.Substring(ki, i - ki).Trim('"');
				while (i + kvslength < length && line.Substring(i, kvslength) != kvseparator)
					i++;
				i += kvslength;
				
				int vi = i;
				int closechk = 0;
				int endchk = 0;
				bool quotestart = false;
				bool quoteallowed = true;
				
				for (; !extracted && i < line.Length; i++)
				{
					// A backslash and the character it escapes are stepped over, so an escaped
					// quote can't be matched as part of the closer.
					if (line[i] == '\\')
					{
						i++;
						i++;
					}
					
					// An opener only counts at the very start of a value; quoteallowed turns false
					// on the first character that doesn't begin a closer match.
					if (!quotestart & quoteallowed)
					{
						if (line[i] == '\"' || line[i] == '[' || line[i] == '(' || line[i] == '{' || line[i] == '<')
						{
							quoteallowed = false;
							quotestart = true;
							
							if (line[i] == '\"')
								close = "\"" + close;
							else if (line[i] == '[')
								close = "]" + close;
							else if (line[i] == '{')
								close = "}" + close;
							else if (line[i] == '<')
								close = ">" + close;
							else if (line[i] == '(')
								close = ")" + close;

							vi = i + 1;
							continue;
						}
					}
					
					// endchk counts how many characters of close have matched in a row, and
					// closechk is the index of the next closer character to compare.
					if (line[i] == close[closechk])
					{
						endchk++;
						if (endchk == close.Length)
						{
							if (quotestart)
							{
								quotestart = false;
								close = separator;
							}
							
							quoteallowed = true;
							
							if (vi < i)
							{
								// The matched closer is cut off. For `false, "` the match ends at
								// i with endchk 3, so the length i+1-3-vi leaves exactly false.
								value = line.Substring(vi, i + 1 - endchk - vi);
								extracted = true;
							}
							
							closechk = 0;
							vi = i + 1;
							endchk = 0;
						}
						else
						{
							closechk++;
							quoteallowed = false;
						}
					}
					else
					{
						// After a broken partial match, i steps back one so the for loop re-tests
						// the current character as a possible start of the closer.
						if (endchk > 0)
							i--;
						endchk = 0;
						closechk = 0;

						quoteallowed = false;
					}
				}
				
				// The last value in a line has no trailing separator, so it runs to the end of the
				// line. One trailing closer character is dropped if the value opened with a quote
				// or bracket.
				if (!extracted)
				{
					if (quotestart && (line.EndsWith("\"", StringComparison.Ordinal) || line.EndsWith(">", StringComparison.Ordinal) || line.EndsWith("]", StringComparison.Ordinal) || line.EndsWith("}", StringComparison.Ordinal) || line.EndsWith(")", StringComparison.Ordinal)))
						value = line.Substring(vi, line.Length - vi - 1);
					else
						value = line.Substring(vi);
				}
				
				if (!target.ContainsKey(key.Trim()))
					target.Add(key.Trim(), value);
			}
		}

		protected override bool Parse(string line)
		{
			// Strips the outer braces so the first key and the last value aren't wrapped in them.
			line = line.Trim('{', '}').Trim();
			
			// When a record has both a nested time object and a scalar time string, the object is
			// renamed time-filter. Field("time") then reads the Unix timestamp, and the object is
			// handled later under its own key.
			if (line.Contains(@", ""time"" : {") && line.Contains(@", ""time"" : """))
				line = line.Replace(@", ""time"" : {", @", ""time-filter"" : {");

			// Find anything relevant and attempt to escape it, to ensure that the comma's, etc doesn't cause issues for the extractor
			if (line.Contains(@": [ { """)) {
				// Wrapping a `[ { ... } ]` array in < and > makes the extractor treat the whole
				// array as one value closed by `>, "`, instead of ending it at the first comma
				// inside.
				line = line.Replace(@": [ { """, @": <[ { """);
				line = line.Replace(@"} ], ", @"} ]>, ");
			}
			 
			fieldIndexes.Clear();
			ExtractKeyValues(fieldIndexes, line, @", """, " : ");

			current.Blocked = Field("blocked") == "true";
			current.Canpersist = Field("canpersist") == "true";
			current.SourceHost = Field("clienthostname");
			current.SourceID = Field("clientid");
			IPAddress parseip;
			// If clientip, httpcode, time or visibleip fails to parse, the record stops there: the
			// issue is recorded, its result is returned and the later fields are not assigned.
			if (!IPAddress.TryParse(Field("clientip"), out parseip))
				return Issues.AddIssue("Source/Client IP", Field("clientip"), line);
			current.SourceIP = parseip;
			// User defaults to the client address text and is replaced only when a username is
			// found at the end of Parse.
			current.User = parseip.ToString();
			current.Containsadverts = Field("containsadverts") == "true";
			current.Destdomain = Field("destdomain");
			current.Groupmap = Field("groupmap");
			int parseint;
			if (!int.TryParse(Field("httpcode"), out parseint))
				return Issues.AddIssue("HTTP Status Code", Field("httpcode"), line);
			current.HttpStatus = parseint;
			current.Https = Field("https") == "true";
			current.HttpMethod = Field("method");
			current.Mitmed = Field("mitmed") == "true";
			current.Producerid = Field("producerid");
			current.Quotainfo = Field("quotainfo");
			current.Reqbody = Field("reqbody");
			current.Reqheaders = Field("reqheaders");
			current.Requesttags = Field("requesttags");
			current.Requesttagsinfo = Field("requesttagsinfo");
			current.Respbody = Field("respbody");
			current.Ruleid = Field("ruleid");
			current.Sessionid = Field("sessionid");
			current.Successful = Field("successful") == "true";
			current.Tagset = Field("tagset");
			current.Tagsetinfo = Field("tagsetinfo");
			string parsestr = Field("time");
			DateTime parsedt;
			if (!LoaderSupport.TryParseUnixTime(parsestr, out parsedt))
				return Issues.AddIssue("DateTime", parsestr, line);
			current.DateTime = parsedt;
			current.Transactionid = Field("transactionid");
			current.Transparent = Field("transparent") == "true";
			parsestr = Field("url");
			parsestr = parsestr.Replace(@"\", "");
			current.Site = WebAddress.Parse(parsestr);
			if (!IPAddress.TryParse(Field("visibleip"), out parseip))
				return Issues.AddIssue("Visual IP", Field("visibleip"), line);
			current.VisibleIP = parseip;
			// From here on, optional values are searched for in the raw line rather than taken
			// from fieldIndexes. Each search resets parsestr to line and tempStr to empty, so a
			// missing key leaves an empty string.
			parsestr = line;
			string tempStr = "";
			long size = 0;
			if (parsestr.Contains(@"duration"" : "))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"duration"" : """, StringComparison.Ordinal) + @"duration"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
				long.TryParse(tempStr, out size);
			}
			// Duration is read as whole seconds times 10,000,000 ticks, so "3" gives 30,000,000
			// ticks, or three seconds. An absent or unparsable value gives zero, because TryParse
			// zeroes its output on failure.
			current.Duration = new TimeSpan(size * 10000000);
			parsestr = line;
			tempStr = "";
			if (parsestr.Contains(@"user-agent"" : "))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"user-agent"" : """, StringComparison.Ordinal) + @"user-agent"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
				tempStr = tempStr.Replace(@"\", "");
			}
			current.UserAgent = tempStr;
			parsestr = line;
			tempStr = "";
			// Category names come either from a flat `urlcategory: name` form or from a nested
			// object handled in the branch below.
			if (parsestr.Contains(@"urlcategory: ")) {
				parsestr = parsestr.Substring(parsestr.IndexOf(@"urlcategory: ", StringComparison.Ordinal) + @"urlcategory: ".Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
				tempStr = tempStr.Replace(@"\", "");
			} else if (Contains("urlcategory")) {
				string tmp = Field("urlcategory");
				string tmp2 = "";
				string tmp3 = "";
				int idx = 0;

				// Each pass takes the text before the first colon as a name and then cuts past the
				// next `],`. For `"Adult" : [ 1 ], "News" : [ 2 ] }` the passes give Adult and
				// then News, and the loop ends when no `],` is left.
				while (tmp.Contains("] }")) {
					idx = tmp.IndexOf(':');
					tmp2 = tmp.Substring(0, idx);
					if (tmp.Contains("],"))
						tmp = tmp.Substring(tmp.IndexOf("],", StringComparison.Ordinal) + "],".Length);
					else
						tmp = "";
					tmp3 = tmp3 + "," + tmp2.Trim().Trim('"');
				}

				tempStr = tmp3.Trim(',');
			}

			// When nothing is found, tempStr is empty and Split yields one empty string, not an
			// empty array.
			current.UrlCategories = tempStr.Split(',');
			parsestr = line;
			tempStr = "";
			if (parsestr.Contains(@"Protocol: "))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"Protocol: ", StringComparison.Ordinal) + @"Protocol: ".Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
			}
			else if (parsestr.Contains(@"Protocol"" : "))
			{
				// In the object form, the protocol is the first key inside `Protocol" : { "`.
				parsestr = parsestr.Substring(parsestr.IndexOf(@"Protocol"" : { """, StringComparison.Ordinal) + @"Protocol"" : { """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
			}
			current.Protocol = tempStr;
			parsestr = line;
			tempStr = "";
			if (parsestr.Contains(@"contenttype"" : """))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"contenttype"" : """, StringComparison.Ordinal) + @"contenttype"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
				tempStr = tempStr.Replace(@"\", "");
			}
			current.ContentType = tempStr;
			parsestr = line;
			tempStr = "";
			if (parsestr.Contains(@"disposition"" : """))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"disposition"" : """, StringComparison.Ordinal) + @"disposition"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
			}
			current.Disposition = tempStr;
			parsestr = line;
			tempStr = "";
			size = 0;
			if (parsestr.Contains(@"size"" : """))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"size"" : """, StringComparison.Ordinal) + @"size"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
				if (!long.TryParse(tempStr, out size))
					size = 0;
			}
			current.Size = size;
			parsestr = line;
			tempStr = "";
			// Two encodings are recognised. With backslash-escaped quotes inside an embedded
			// string, the value ends at the next backslash. In the plain `action" : "` form, it
			// ends at the next quote.
			if (parsestr.Contains(@"action\"":\"""))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"action\"":\""", StringComparison.Ordinal) + @"action\"":\""".Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('\\'));
			}
			else if (parsestr.Contains(@"action"" : """))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf(@"action"" : """, StringComparison.Ordinal) + @"action"" : """.Length);
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"'));
			}
			current.Action = tempStr;
			parsestr = line;
			// extcategory supplies the categories only when no urlcategory field exists, replacing
			// the earlier UrlCategories. It is cut from the raw line through the first `] },` and
			// then read with the same name-before-colon loop.
			if (parsestr.Contains("extcategory") && !Contains("urlcategory"))
			{
				parsestr = parsestr.Substring(parsestr.IndexOf("extcategory", StringComparison.Ordinal));
				parsestr = parsestr.Substring(0, parsestr.IndexOf("] },", StringComparison.Ordinal) + "] }".Length);
				parsestr = parsestr.Substring(parsestr.IndexOf('{') + 1); // Starts with '[{"
				string tmp = "";
				string tmp2 = "";
				int idx = 0;

				while (parsestr.Contains("] }")) {
					idx = parsestr.IndexOf(':');
					tmp = parsestr.Substring(0, idx);
					if (parsestr.Contains("],"))
						parsestr = parsestr.Substring(parsestr.IndexOf("],", StringComparison.Ordinal) + "],".Length);
					else
						parsestr = "";
					tmp2 = tmp2 + "," + tmp.Trim().Trim('"');
				}

				current.UrlCategories = tmp2.Trim(',').Split(',');
			}

			parsestr = line;
			// The time object renamed at the start of Parse is reduced to the list of its key
			// names in the same way, and only when present.
			if (Contains("time-filter"))
			{
				parsestr = Field("time-filter");
				string tmp = "";
				string tmp2 = "";
				int idx = 0;

				while (parsestr.Contains("] }")) {
					idx = parsestr.IndexOf(':');
					tmp = parsestr.Substring(0, idx);
					if (parsestr.Contains("],"))
						parsestr = parsestr.Substring(parsestr.IndexOf("],", StringComparison.Ordinal) + "],".Length);
					else
						parsestr = "";
					tmp2 = tmp2 + "," + tmp.Trim().Trim('"');
				}
				
				current.Time_filter = tmp2.Trim(',').Split(',');
			}

			parsestr = line;
			// A username, given either as a plain string or as the first key of an object,
			// replaces the client IP text stored in User earlier.
			if (parsestr.Contains(@"username"" : """) || parsestr.Contains(@"username"" : { """))
			{
				if (parsestr.Contains(@"username"" : { """))
					parsestr = parsestr.Substring(parsestr.IndexOf(@"username"" : { """, StringComparison.Ordinal) + @"username"" : { """.Length);
				else {
					parsestr = parsestr.Substring(parsestr.IndexOf(@"username"" : """, StringComparison.Ordinal) + @"username"" : """.Length);
				}
				tempStr = parsestr.Substring(0, parsestr.IndexOf('"')).Trim('"');
				current.User = tempStr;
			}

			return true;
		}
	}
}
