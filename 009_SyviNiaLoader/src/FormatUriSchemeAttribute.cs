using System;

namespace SyviNia.Loader {

	/// <summary>
	/// One per class; a format without it is never registered by Info.Register.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class FormatUriSchemeAttribute : Attribute {
		private string[] schemes;

		public FormatUriSchemeAttribute(params string[] schemes) {
			this.schemes = schemes;
		}

		/// <summary>
		/// Prefixes for input URIs supported by a format
		/// </summary>
		public string[] Schemes { get { return this.schemes; } set { this.schemes = value; } }

	}
}
