using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the Netgear Security Schema Object
	/// </summary>
	[Serializable]
	[ DisplayName("Netgear Security Logs")]
	public class NetgearSecuritySchema : NetworkSchema
	{
		/// <summary>
		/// All four fields start as "", so an unset field reads as an empty string, never null.
		/// </summary>
		private string action = "";
		private string sourceLocation = "";
		private string destinationLocation = "";
		private string message = "";
		
		/// <summary>
		/// Create a new Netgear Security Schema Object
		/// </summary>
		public NetgearSecuritySchema()
		{}
	
		/// <summary>
		/// Clone the log line.  Used internally by the log management tools.
		/// </summary>
		/// <returns>The cloned version of this instance</returns>
		public override object Clone()
		{
			NetgearSecuritySchema clone = new NetgearSecuritySchema();
			// Base class fields are copied first, then this class's four fields. A newly added
			// field needs its own line below.
			Clone(clone);

			clone.action = action;
			clone.sourceLocation = sourceLocation;
			clone.destinationLocation = destinationLocation;
			clone.message = message;

			return clone;
		}

		/// <summary>
		/// The action that was taken with the data for the log line
		/// </summary>
		[ Normalised]
		[ DisplayName("Action")]
		[ ImageName("Action")]
		[ Description("The action that was logged by the device")]
		public string Action
		{
			get 
			{
				return action;
			}
			set 
			{
				action = value;
			}
		}

		/// <summary>
		/// The source location
		/// </summary>
		[ Normalised("Locations")]
		[ DisplayName("Source Location")]
		[ ImageName("Network")]
		[ Description("The location of the source")]
		public string SourceLocation
		{
			// SourceLocation and DestinationLocation both normalise into the shared "Locations"
			// group.
			get
			{
				return sourceLocation;
			}
			set
			{
				sourceLocation = value;
			}
		}

		/// <summary>
		/// The destination location
		/// </summary>
		[ Normalised("Locations")]
		[ DisplayName("Destination Location")]
		[ ImageName("Network")]
		[ Description("The location of the destination")]
		public string DestinationLocation
		{
			get
			{
				return destinationLocation;
			}
			set
			{
				destinationLocation = value;
			}
		}

		/// <summary>
		/// Message
		/// </summary>
		[ Normalised]
		[ DisplayName("Message")]
		[ ImageName("Message")]
		[ Description("Any message associated with the log line")]
		public string Message
		{
			get 
			{
				return message;
			}
			set 
			{
				message = value;
			}
		}
	}
}
