namespace SyviNia.Database {
	/// <summary>
	/// General exception for erorr in accessing storage
	/// </summary>
	public class StorageException : System.Exception {
		/// <summary>
		/// Create new instance
		/// </summary>
		/// <param name="storage">Storage</param>
		/// <param name="message">Message</param>
		public StorageException(Storage storage, string message)
			: base(message) {
		}
	}
}
