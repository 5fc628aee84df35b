using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to the message field of a schema
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class MessageAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new MessageAttribute object.
		/// </summary>
		public MessageAttribute()
		{
		}
	}
}
