/*
 * Turns a shell-style pattern into an anchored, case-insensitive, culture-invariant regex once, at
 * construction, and answers matches against it; equality, hashing and text use the raw pattern
 * string.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SyviNia.Common {
	public class Glob {
		private string pattern;
		private Regex regex;

		public Glob(string pattern) {
			this.pattern = pattern;

			StringBuilder sb = new StringBuilder(pattern);
			// Metacharacters are escaped first, then the anchors are added, then '.' is escaped,
			// and only after that do '?' and '*' become '.' and '.*', so the dots they introduce
			// stay wildcards; "a*.txt" becomes "^a.*\.txt$".
			sb.Replace(@"\", @"\\")
				.Replace("$", @"\$")
				.Replace("^", @"\^")
				.Replace("{", @"\{")
				.Replace("[", @"\[")
				.Replace("(", @"\(")
				.Replace("|", @"\|")
				.Replace(")", @"\)")
				.Replace("+", @"\+")
				.Append('$')
				.Insert(0, "^")
				.Replace(".", @"\.")
				.Replace("?", ".")
				.Replace("*", ".*");

			this.regex = new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
		}

		public bool IsMatch(string input) {
			return regex.IsMatch(input);
		}

		public override int GetHashCode() {
			return pattern.GetHashCode();
		}

		public override bool Equals(object obj) {
			if (!(obj is Glob)) {
				return false;
			}
			return pattern == ((Glob) obj).pattern;
		}

		public override string ToString() {
			return pattern;
		}



		/// <summary>
		/// Only '?' and '*' mark a string as a glob.
		/// </summary>
		public static bool IsGlob(string input) {
			// Check for glob characters
			if ((input.IndexOf('?') != -1) || (input.IndexOf('*') != -1)) {
				return true;
			} else {
				return false;
			}
		}
	}
}
