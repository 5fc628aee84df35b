/*
 * Gives the same glob-to-regex conversion as Glob as static calls that return the Regex for the
 * caller to keep; the one-argument overload uses Compiled and IgnoreCase, without
 * CultureInvariant.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace SyviNia.Common {
	public class GlobCompiler {
		public static bool IsGlob(string glob) {
			// Check for glob characters
			if ((glob.IndexOf('*') != -1) || (glob.IndexOf('?') != -1)) {
				return true;
			} else {
				return false;
			}
		}

		public static Regex Compile(string glob) {
			return Compile(glob, RegexOptions.Compiled | RegexOptions.IgnoreCase);
		}

		public static Regex Compile(string glob, RegexOptions options) {
			StringBuilder sb = new StringBuilder(glob);

			sb.Replace(@"\", @"\\");
			sb.Replace("$", @"\$");
			sb.Replace("^", @"\^");
			sb.Replace("{", @"\{");
			sb.Replace("[", @"\[");
			sb.Replace("(", @"\(");
			sb.Replace("|", @"\|");
			sb.Replace(")", @"\)");
			sb.Replace("+", @"\+");
			sb.Append('$');
			
			// Dots are escaped before '?' and '*' are expanded, so the dots those produce stay
			// wildcards; for example "?.log" becomes "^.\.log$".
			return new Regex(sb.Insert(0, "^")
				.Replace(".", @"\.")
				.Replace("?", ".")
				.Replace("*", ".*")
				.ToString(), options);
		}
	}
}
