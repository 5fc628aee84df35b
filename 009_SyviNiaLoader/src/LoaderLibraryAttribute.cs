/*
 * Assembly attribute carrying a compatibility string. Info registers formats from a scanned DLL
 * only when this string matches.
 */
using System;

namespace SyviNia.Loader {

	[AttributeUsage(AttributeTargets.Assembly)]
	public class LoaderLibraryAttribute : Attribute {

		private string compatibility;

		public LoaderLibraryAttribute(string compatability) {
			this.compatibility = compatability;
		}

		public string Compatibility { get { return this.compatibility; } }

	}

}
