namespace SyviNia.Database
{
	/// <summary>
	/// Tells the rewrite what to do with each existing record.
	/// </summary>
	public enum RewriteAction
	{
		/// <summary>
		///		Re-serialise the item in the table, unaltered
		/// </summary>
		Keep,
		/// <summary>
		///		Update the existing item with the newRecord field.
		/// </summary>
		Update,
		/// <summary>
		///		Delete the record from the storage
		/// </summary>
		Delete,
		/// <summary>
		///		Pass over the record, writing it back unaltered
		/// </summary>
		Continue
	}
}
