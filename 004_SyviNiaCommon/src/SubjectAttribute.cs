using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to the subject field of a schema
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class SubjectAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new SubjectAttribute object.
		/// </summary>
		public SubjectAttribute()
		{
		}
	}
}
