using System;
using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing the Astaro Syslog Native Log Format
	/// </summary>
	[Serializable]
	[SyviNia.Common.DisplayName("Astaro Native Syslog Format")]
	public class AstaroNativeSyslogSchema : AstaroNativeSchema
	{
		/// <summary>
		/// Adds no fields; its display name is the only thing that sets it apart from its base
		/// schema.
		/// </summary>
		public AstaroNativeSyslogSchema() { }

	}
    
}
