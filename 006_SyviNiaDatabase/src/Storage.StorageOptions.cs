using System;

namespace SyviNia.Database
{
	/// <summary>
	/// Flags that combine by bitwise OR; each single option holds one distinct bit.
	/// </summary>
	[Flags()]
	public enum StorageOptions
	{
		/// <summary>
		///		No storage options applied
		/// </summary>
		None = 0,

		/// <summary>
		///		Data tables should be included in a rewrite operation or database copy
		/// </summary>
		Data = 1,

		/// <summary>
		///		Application blobs should be included in a rewrite operation or database copy
		/// </summary>
		ApplicationBlob = 2,

		/// <summary>
		///		Internal normalised tables should be included in a rewrite operation or database copy
		/// </summary>
		InternalType = 4,

		/// <summary>
		///		Option for serialiser builder to build fixed length type serialiser if available
		/// </summary>
		Fixed = 8,

		/// <summary>
		///		Option for serialiser builder to build variable length type serialiser if avialable
		/// </summary>
		Variable = 16,

		/// <summary>
		///		Option for serialiser builder to optimise serialiser implemention unsafe but faster code for inserting content for local database.
		/// </summary>
		Content = 32,

		/// <summary>
		///		Hint that the records are read a single time
		/// </summary>
		ReadOnce = 64,

		/// <summary>
		///		Hint that the reader may serve records from the storage's caches
		/// </summary>
		UseCache = 128,

		/// <summary>
		///		Hint that the records are looked up by key
		/// </summary>
		Indexed = 256,

		/// <summary>
		///		Data read from the fixed length stream
		/// </summary>
		Read = Data | Fixed,

		/// <summary>
		///		The variable length stream (same bit as Variable)
		/// </summary>
		Attributes = Variable,

		/// <summary>
		///		The application blob stream (same bit as ApplicationBlob)
		/// </summary>
		Application = ApplicationBlob,

		/// <summary>
		/// Data with both serialiser kinds, and neither blobs nor internal types.
		/// </summary>
		ValuesOnly = Data | Fixed | Variable,

		Original = Data | Fixed | Variable | Content,

		/// <summary>
		/// Original plus internal normalised tables; blobs stay excluded.
		/// </summary>
		Internal = Data | InternalType | Fixed | Variable | Content,

		/// <summary>
		/// Every bit but the sign bit is set, so All includes any flag added later.
		/// </summary>
		All = int.MaxValue

	}
}
