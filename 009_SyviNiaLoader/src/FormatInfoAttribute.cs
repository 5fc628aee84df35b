/*
 * Class attribute giving a format's vendor, product and version. FormatInfo copies these values,
 * and a null vendor keeps the type out of Info's registry.
 */
using System;

namespace SyviNia.Loader {
	[AttributeUsage(AttributeTargets.Class)]
	public class FormatInfoAttribute : Attribute {
		private string vendor;
		private string product;
		private string version;

		/// <summary>
		/// Version defaults to the empty string rather than null.
		/// </summary>
		public FormatInfoAttribute(string vendor, string product, string version = "") {
			this.vendor = vendor;
			this.product = product;
			this.version = version;
		}

		public string Vendor { get { return this.vendor; } set { this.vendor = value; } }
		public string Product { get { return this.product; } set { this.product = value; } }
		public string Version { get { return this.version; } set { this.version = value; } }
	}
}
