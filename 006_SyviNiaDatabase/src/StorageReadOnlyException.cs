namespace SyviNia.Database {
	/// <summary>
	/// Exception for read-only storages accessed writing
	/// </summary>
	public class StorageReadOnlyException : System.Exception {
		/// <summary>
		/// Create a new instance
		/// </summary>
		public StorageReadOnlyException(Storage storage)
			: base("Storage \"" + storage.DisplayName + "\" is read-only") {
		}
	}
}
