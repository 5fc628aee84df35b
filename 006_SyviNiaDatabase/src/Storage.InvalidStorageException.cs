using System;

namespace SyviNia.Database
{
	/// <summary>
	///		Thrown when invalid storage is read
	/// </summary>
	public class InvalidStorageException : InvalidOperationException
	{
		/// <summary>
		/// Carries only a message and stays an InvalidOperationException, so existing handlers for
		/// that type also catch it.
		/// </summary>
		public InvalidStorageException(string message)
			: base(message)
		{
		}
	}
}
