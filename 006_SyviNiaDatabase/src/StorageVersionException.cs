namespace SyviNia.Database {
	/// <summary>
	/// Exception for version mismatches in storage
	/// </summary>
	public class StorageVersionException : System.Exception {
		/// <summary>
		/// Create new instance
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="source">Source description</param>
		public StorageVersionException(string message, string source)
			: base(message + " (" + source + ")") {
		}
	}
}
