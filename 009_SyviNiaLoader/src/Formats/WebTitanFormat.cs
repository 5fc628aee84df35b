/*
 * Turns WebTitan web-filter log lines that contain "Titax:" into WebTitanSchema records, reusing
 * one schema object that Open creates and Close releases. Parse first repairs the raw text by
 * collapsing spaces, quoting dash placeholders and adding quotes around the URL, so that
 * LoaderSupport.ExtractQuotes yields separate fields. It then forces the result into exactly 11
 * fields, folding overflow into the site field, and copies them onto the schema. Category and
 * action text are normalised by categoryfixup and actionfixup. categoryfixup also writes
 * CategoryID on the shared schema as a side effect, so it only works while a schema exists, during
 * Parse.
 */
using System;
using System.Windows.Forms;
using System.Net;
using SyviNia.Library;
using System.Collections.Generic;
using SyviNia.Loader.Formats.Schemas;

#region Format
namespace SyviNia.Loader.Formats
{
	#region WebTitan
	/// <summary>
	/// Current returns a WebTitanSchema, the same type named in the FormatSchema attribute.
	/// </summary>
	[Serializable]
	[FormatInfo("WebTitan", "Web Filter", "3.62")]
	[FormatSchema(typeof(WebTitanSchema))]
	public class WebTitanFormat : TextFormat
	{
		/// <summary>
		/// The single record Parse fills for every line; each successful Parse overwrites its
		/// fields, so Current shows only the latest line. Null before Open and after Close.
		/// </summary>
		protected WebTitanSchema current;

		public WebTitanFormat() : base() {}

		public override object Current { get { return current; } }
		/// <summary>
		/// Creates the schema before base.Open so it exists for any Parse call; the base result is
		/// returned unchanged.
		/// </summary>
		public override bool Open()
		{
			current = new WebTitanSchema();
			return base.Open();
		}
		/// <summary>
		/// The schema is released after base.Close, so Current returns null from then on.
		/// </summary>
		public override void Close()
		{
            base.Close();
            current = null;
		}

		protected override bool Parse(string line)
		{
			// Empty lines and lines without the Titax: marker yield no record (false) and raise no
			// issue.
			if (line.Length == 0) return false;
			if (!line.Contains("Titax:")) return false;

			line = line.TrimEnd('"');	//Remove garbage char on end
            line = line.Trim();
            // Remove empty fields / double spaces
            while (line.Contains("  "))
                line = line.Replace("  ", " ");

            // A lone dash before BLOCK or ALL is wrapped in quotes, so it is read as a quoted "-"
            // field rather than loose text.
            if (line.Contains(" - BLOCK"))
                line = line.Replace(" - BLOCK", " \"-\" BLOCK");

            if (line.Contains(" - ALL"))
                line = line.Replace(" - ALL", " \"-\" ALL");

            // Moves the quote from after BLOCKED to before it, so BLOCKED joins the text of the
            // following quoted field; isblocked records this for the closing-quote search below.
            if (line.Contains(" BLOCKED \""))
                line = line.Replace(" BLOCKED \"", " \"BLOCKED ");

            bool isblocked = line.Contains(" \"BLOCKED ");

            // Remove Titax: at the start
            string[] tparts = LoaderSupport.SplitOnFirst(line, "Titax:");
            // tparts[1] holds the text after the marker; all later index arithmetic is relative to
            // this trimmed string.
            tparts[1] = tparts[1].Trim();

            // The URL is taken to begin two characters past the position GetNthIndex returns for
            // the fourth double quote; an opening quote is inserted there so the URL becomes one
            // quoted field.
            int uri_start = LoaderSupport.GetNthIndex(tparts[1], '"', 4) + 2;
            tparts[1] = tparts[1].Insert(uri_start, "\"");

            // The closing URL quote goes at the last space-quote pair; for blocked lines
            // GetLastIndexOf instead searches between uri_start and that position.
            int last_quote_search_start = tparts[1].LastIndexOf(" \"", StringComparison.Ordinal);

            if (isblocked)
                last_quote_search_start = LoaderSupport.GetLastIndexOf(tparts[1], " \"", uri_start, last_quote_search_start);

            // With no pair found, or one lying before the URL start, the URL is closed at the end
            // of the string.
            if (last_quote_search_start < 0 || last_quote_search_start < uri_start)
                last_quote_search_start = tparts[1].Length;

            // Remove backslashes in front of the closing quote position
            while (tparts[1][last_quote_search_start - 1] == '\\')
            {
            	// Each backslash just before the insert point is removed and the point moves left
            	// with it, so two trailing backslashes are both dropped and the point moves back
            	// by two before the quote goes in.
            	last_quote_search_start--;
                tparts[1] = tparts[1].Remove(last_quote_search_start, 1);
            }

            tparts[1] = tparts[1].Insert(last_quote_search_start, "\"");
            // ExtractQuotes splits on space so we fix the spaces inside these 2 quotes here
            tparts[1] = LoaderSupport.StringIndexReplacer(tparts[1], "\" ", "\"_", uri_start, last_quote_search_start);

            // Split
            string[] parts = LoaderSupport.ExtractQuotes(tparts[1], " ");

            #region Category names
            // If category list is split into several it will split incorrectly so we check the count of fields.
            if (parts.Length < 11)
            {
				// Fewer than 11 fields: missing trailing fields are padded with "-", e.g. 9 fields
				// gain "-" at indexes 9 and 10.
				for (int i = parts.Length; i < 11; i++)
					parts = LoaderSupport.InsertAField(parts, i, "-");
            }
            if (parts.Length > 11)
            {
                // More than 11: the extras are taken as pieces of the site, so the field at index
                // 8 is appended to parts[7] with no separator and removed, once per extra; 13
                // fields means two merges, leaving 11.
                int splitcount = parts.Length - 11;
                for(int ii = 0; ii < splitcount; ii++)
				{
					parts[7] += parts[8];
					parts = LoaderSupport.RemoveAField(parts, 8);
				}
			}
            if (parts.Length == 11)
			{
				// A field at 8 to 10 containing '=' is treated as URL query text: a "-" is
				// appended at the end, then parts[8] is merged into the site, which keeps the
				// count at 11 on each pass until none of those three fields holds '='.
				while (parts[8].Contains("=") || parts[9].Contains("=") || parts[10].Contains("="))
				{
					parts = LoaderSupport.InsertAField(parts, 11, "-");
					parts[7] += parts[8];
					parts = LoaderSupport.RemoveAField(parts, 8);
				}
			}
            if (parts[8] != "-")
            {
                // A category field that starts with a non-uppercase character, contains ':' or
                // starts with "Refund" is also treated as part of the site: it is merged into
                // parts[7] and replaced with "-", still leaving 11 fields.
                if ((char.IsUpper(parts[8][0]) == false) || parts[8].Contains(":") || parts[8].StartsWith("Refund", StringComparison.Ordinal))
                {
                    parts[7] += parts[8];
                    parts = LoaderSupport.RemoveAField(parts, 8);
                    parts = LoaderSupport.InsertAField(parts, 8, "-");
                }
            }
            #endregion

			// Fields 0 to 4 are the five space-separated timestamp tokens, rejoined and parsed by
			// TryCAscTime; on failure the result of Issues.AddIssue is returned.
			string dt = parts[0] + " " + parts[1] + " " + parts[2] + " " + parts[3] + " " + parts[4];
            DateTime ldt;
            if (!LoaderSupport.TryCAscTime(dt, out ldt))
                return Issues.AddIssue("TimeStamp", dt, line);

            // Remaining layout: 5 user, 6 department with quotes removed, 7 site, 8 category, 9
            // action, 10 client IP.
            current.DateTime = ldt;
            current.User = parts[5];
            current.Department = parts[6].Trim('"');
            string site = parts[7];
            WebAddress webaddress;

            // An unparsable site is still stored, as the WebAddress parsed from the same text with
            // an "invalid:" prefix.
            if (WebAddress.TryParse(site, out webaddress) == false)
                webaddress = WebAddress.Parse("invalid:" + site);

            current.Site = webaddress;
            // categoryfixup also sets current.CategoryID as a side effect.
            current.Category = categoryfixup(parts[8]);

            current.Action = actionfixup(parts[9]);

            // IPAddress.TryParse leaves the out value null on failure, so it is reset to
            // IPAddress.Any; a "-" field skips parsing and keeps Any.
            IPAddress clientip = IPAddress.Any;
            if (parts[10] != "-" && IPAddress.TryParse(parts[10], out clientip) == false)
                clientip = IPAddress.Any;
            current.ClientIP = clientip;
            return true;
        }

        /// <summary>
        /// Only the first character of the trimmed text decides: 'A' gives "Allowed" and 'B' gives
        /// "Blocked", so "BLOCKED x" gives "Blocked"; empty text or any other start gives "-".
        /// </summary>
        private string actionfixup(string action)
        {
            action = action.Trim();

            if(action.Length < 1)
                return "-";
            if(action[0] == 'A')
                return "Allowed";
            if(action[0] == 'B')
                return "Blocked";

            return "-";
        }

        /// <summary>
        /// Splits a comma-separated list and normalises each entry, returning the array. CategoryID
        /// is reset to -1, then overwritten by every recognised entry, so the last recognised one
        /// wins: "Art,News" gives CategoryID 38.
        /// </summary>
        private string[] categoryfixup(string cat)
        {
        	cat = cat.Trim();
			cat = cat.Trim('"');
			string[] cats = cat.Split(new[] { ',' });

			string nameprefix;
			current.CategoryID = -1;
			for (int i = 0; i < cats.Length; i++)
			{
				nameprefix = cats[i].Trim();
				// Plain names are matched by prefix in this if-else order, and the first match
				// wins. Single letters such as "B", "F", "J" and "V" therefore claim every name
				// starting with them. A name matching none is left as is and does not change
				// CategoryID. "-" and names ending in ')' take the else branch.
				if (nameprefix != "-" && !nameprefix.EndsWith(")", StringComparison.Ordinal))
				{
					if (nameprefix.StartsWith("Ad", StringComparison.Ordinal))
					{
						cats[i] = "Adware";
						current.CategoryID = 48;
					}
					else if (nameprefix.StartsWith("Al", StringComparison.Ordinal))
					{
						cats[i] = "Alchol";
						current.CategoryID = 15;
					}
					else if (nameprefix.StartsWith("An", StringComparison.Ordinal))
					{
						cats[i] = "Anonymizer";
						current.CategoryID = 11;
					}
					else if (nameprefix.StartsWith("Ar", StringComparison.Ordinal))
					{
						cats[i] = "Art";
						current.CategoryID = 34;
					}
					else if (nameprefix.StartsWith("B", StringComparison.Ordinal))
					{
						cats[i] = "Business/Services";
						current.CategoryID = 49;
					}
					else if (nameprefix.StartsWith("Ca", StringComparison.Ordinal))
					{
						cats[i] = "Cars/Transportation";
						current.CategoryID = 21;
					}
					else if (nameprefix.StartsWith("Ch", StringComparison.Ordinal))
					{
						cats[i] = "Chat/IM";
						current.CategoryID = 42;
					}
					else if (nameprefix.StartsWith("Comm", StringComparison.Ordinal))
					{
						cats[i] = "Community Sites";
						current.CategoryID = 43;
					}
					else if (nameprefix.StartsWith("Compr", StringComparison.Ordinal))
					{
						cats[i] = "Compromised";
						current.CategoryID = 0;
					}
					else if (nameprefix.StartsWith("Compu", StringComparison.Ordinal))
					{
						cats[i] = "Computers and Technology";
						current.CategoryID = 12;
					}
					else if (nameprefix.StartsWith("Cr", StringComparison.Ordinal))
					{
						cats[i] = "Criminal Skills/Hacking";
						current.CategoryID = 1;
					}
					else if (nameprefix.StartsWith("Da", StringComparison.Ordinal))
					{
						cats[i] = "Dating";
						current.CategoryID = 22;
					}
					else if (nameprefix.StartsWith("Do", StringComparison.Ordinal))
					{
						cats[i] = "Download Sites";
						current.CategoryID = 13;
					}
					else if (nameprefix.StartsWith("Ed", StringComparison.Ordinal))
					{
						cats[i] = "Education";
						current.CategoryID = 33;
					}
					else if (nameprefix.StartsWith("En", StringComparison.Ordinal))
					{
						cats[i] = "Entertainment and Videos";
						current.CategoryID = 35;
					}
					else if (nameprefix.StartsWith("F", StringComparison.Ordinal))
					{
						cats[i] = "Finance";
						current.CategoryID = 39;
					}
					else if (nameprefix.StartsWith("Go", StringComparison.Ordinal))
					{
						cats[i] = "Government";
						current.CategoryID = 28;
					}
					else if (nameprefix.StartsWith("Game", StringComparison.Ordinal))
					{
						cats[i] = "Games";
						current.CategoryID = 20;
					}
					else if (nameprefix.StartsWith("Gamb", StringComparison.Ordinal))
					{
						cats[i] = "Gambling";
						current.CategoryID = 19;
					}
					else if (nameprefix.StartsWith("Ha", StringComparison.Ordinal))
					{
						cats[i] = "Hate Speech";
						current.CategoryID = 2;
					}
					else if (nameprefix.StartsWith("He", StringComparison.Ordinal))
					{
						cats[i] = "Health";
						current.CategoryID = 16;
					}
					else if (nameprefix.StartsWith("Ho", StringComparison.Ordinal))
					{
						cats[i] = "Home/Leisure";
						current.CategoryID = 23;
					}
					else if (nameprefix.StartsWith("Hu", StringComparison.Ordinal))
					{
						cats[i] = "Humor";
						current.CategoryID = 36;
					}
					else if (nameprefix.StartsWith("Il", StringComparison.Ordinal))
					{
						cats[i] = "Illegal Drugs";
						current.CategoryID = 3;
					}
					else if (nameprefix.StartsWith("J", StringComparison.Ordinal))
					{
						cats[i] = "Job Search";
						current.CategoryID = 50;
					}
					else if (nameprefix.StartsWith("Ma", StringComparison.Ordinal))
					{
						cats[i] = "Mature";
						current.CategoryID = 7;
					}
					else if (nameprefix.StartsWith("Mil", StringComparison.Ordinal))
					{
						cats[i] = "Military";
						current.CategoryID = 29;
					}
					else if (nameprefix.StartsWith("Mis", StringComparison.Ordinal))
					{
						cats[i] = "Miscellaneous";
						current.CategoryID = 53;
					}
					else if (nameprefix.StartsWith("Mu", StringComparison.Ordinal))
					{
						cats[i] = "Music";
						current.CategoryID = 37;
					}
					else if (nameprefix.StartsWith("Ne", StringComparison.Ordinal))
					{
						cats[i] = "News";
						current.CategoryID = 38;
					}
					else if (nameprefix.StartsWith("Nudity", StringComparison.Ordinal))
					{
						cats[i] = "Nudity";
						current.CategoryID = 6;
					}
					else if (nameprefix.StartsWith("No", StringComparison.Ordinal))
					{
						cats[i] = "None-profits";
						current.CategoryID = 30;
					}
					else if (nameprefix.StartsWith("Pe", StringComparison.Ordinal))
					{
						cats[i] = "Personal Webpages";
						current.CategoryID = 24;
					}
					else if (nameprefix.StartsWith("Pha", StringComparison.Ordinal))
					{
						cats[i] = "Pharmacy";
						current.CategoryID = 17;
					}
					else if (nameprefix.StartsWith("Phi", StringComparison.Ordinal))
					{
						cats[i] = "Phishing/Fraud";
						current.CategoryID = 4;
					}
					else if (nameprefix.StartsWith("Pol", StringComparison.Ordinal))
					{
						cats[i] = "Politics and Law";
						current.CategoryID = 31;
					}
					else if (nameprefix.StartsWith("Porn", StringComparison.Ordinal))
					{
						cats[i] = "Pornography/Sex";
						current.CategoryID = 8;
					}
					else if (nameprefix.StartsWith("Port", StringComparison.Ordinal))
					{
						cats[i] = "Portal Sites";
						current.CategoryID = 46;
					}
					else if (nameprefix.StartsWith("Real", StringComparison.Ordinal))
					{
						cats[i] = "Real Estate";
						current.CategoryID = 51;
					}
					else if (nameprefix.StartsWith("Rel", StringComparison.Ordinal))
					{
						cats[i] = "Religion";
						current.CategoryID = 32;
					}
					else if (nameprefix.StartsWith("Res", StringComparison.Ordinal))
					{
						cats[i] = "Restaurants";
						current.CategoryID = 25;
					}
					else if (nameprefix.StartsWith("Se", StringComparison.Ordinal))
					{
						cats[i] = "Search Engines";
						current.CategoryID = 47;
					}
					else if (nameprefix.StartsWith("Sh", StringComparison.Ordinal))
					{
						cats[i] = "Shopping";
						current.CategoryID = 41;
					}
					else if (nameprefix.StartsWith("Spa", StringComparison.Ordinal))
					{
						cats[i] = "Spam";
						current.CategoryID = 52;
					}
					else if (nameprefix.StartsWith("So", StringComparison.Ordinal))
					{
						cats[i] = "Social Networking";
						current.CategoryID = 44;
					}
					else if (nameprefix.StartsWith("Spo", StringComparison.Ordinal))
					{
						cats[i] = "Sports and Recreation";
						current.CategoryID = 26;
					}
					else if (nameprefix.StartsWith("Spy", StringComparison.Ordinal))
					{
						cats[i] = "Spyware and Malicious Sites";
						current.CategoryID = 5;
					}
					else if (nameprefix.StartsWith("To", StringComparison.Ordinal))
					{
						cats[i] = "Tobacco";
						current.CategoryID = 18;
					}
					else if (nameprefix.StartsWith("Trav", StringComparison.Ordinal))
					{
						cats[i] = "Travel";
						current.CategoryID = 27;
					}
					else if (nameprefix.StartsWith("Tran", StringComparison.Ordinal))
					{
						cats[i] = "Translator";
						current.CategoryID = 14;
					}
					else if (nameprefix.StartsWith("V", StringComparison.Ordinal))
					{
						cats[i] = "Violence";
						current.CategoryID = 9;
					}
					else if (nameprefix.StartsWith("Wea", StringComparison.Ordinal))
					{
						cats[i] = "Weapons";
						current.CategoryID = 10;
					}
					else if (nameprefix.StartsWith("Web", StringComparison.Ordinal))
					{
						cats[i] = "Web-based Email";
						current.CategoryID = 45;
					}
				}
				else
				{
					// A name ending in ')' carries its own ID: "Foo(12)" becomes "Foo" with
					// CategoryID 12. With no '(' (as for "-") the entry is unchanged; a
					// non-numeric ID still cuts the name but leaves CategoryID untouched.
					int ix = nameprefix.IndexOf('(');
					if (ix > -1)
					{
						string id = nameprefix.Substring(ix).Trim(new[] { '(', ')' });
						cats[i] = nameprefix.Substring(0, ix);
						long cid;
						if (long.TryParse(id, out cid))
						{
							current.CategoryID = cid;
						}
					}
				}
			}
        	return cats;
        }
	}
	#endregion
}
#endregion
