using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields that contain filename information.
	/// <remarks>
	/// This attribute is used by the Sensible File summary filter.  It is used to ignore
	/// and directory and query information from an existing filename and strip the
	/// extension.  The resultant field will contain the filename plus extension.
	/// </remarks>
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class FilenameAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new FilenameAttribute object.
		/// </summary>
		public FilenameAttribute()
		{
		}
	}
}
