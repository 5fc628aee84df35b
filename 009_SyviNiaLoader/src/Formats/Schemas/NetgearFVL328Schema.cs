using System;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the Netgear FVL328 Schema Object
	/// </summary>
	[Serializable]
	[ DisplayName("Netgear FVL328")]

	public class NetgearFVL328Schema : NetworkSchema
	{
		/// <summary>
		/// Category, DeviceType, Action and Message start as "" so reads before loading return an
		/// empty string.
		/// </summary>
		private string category = "";
		private IPAddress deviceIP = IPHelper.Blank; 
		private string deviceType = "";
		private string action = "";
		private string message = "";
		/// <summary>
		/// sourceLocation and destinationLocation have no initializer, so they are null until set.
		/// Code reading them must allow for null.
		/// </summary>
		private string sourceLocation;
		private string destinationLocation;
		
		/// <summary>
		/// Create a new Netgear Schema Object
		/// </summary>
		public NetgearFVL328Schema()
		{}
	
		/// <summary>
		/// Clone the log line.  Used internally by the log management tools.
		/// </summary>
		/// <returns>The cloned version of this instance</returns>
		public override object Clone()
		{
			NetgearFVL328Schema clone = new NetgearFVL328Schema();
			// The base class state is copied before this class's own fields.
			Clone(clone);

			// All seven declared fields are copied. Any new field must also be added here or the
			// clone will keep its default value.
			clone.category = category;
			// The clone shares the same IPAddress instance as the original.
			clone.deviceIP = deviceIP;
			clone.deviceType = deviceType;
			clone.action = action;
			clone.sourceLocation = sourceLocation;
			clone.destinationLocation = destinationLocation;
			clone.message = message;

			return clone;
		}

		/// <summary>
		/// The category of the line loaded
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Category")]
		[ ImageName("Category")]
		[ Description("The category of the logged message")]
		public string Category
		{
			get 
			{
				return category;
			}
			set 
			{
				category = value;
			}
		}
	
		/// <summary>
		/// The IP Address of the source of the line
		/// </summary>
		[ DisplayName("Device IP")]
		[ ImageName("Device")]
		[ Description("The IP address of the logging device")]
		public IPAddress DeviceIP
		{
			get 
			{
				return deviceIP;
			}
			set 
			{
				deviceIP = value;
			}
		}
		

		/// <summary>
		/// The type of the device responsible for the line loaded
		/// </summary>
		[ Normalised]
		[ DisplayName("Device Type")]
		[ Description("The type of device responsible for the logging")]
		public string DeviceType
		{
			get 
			{
				return deviceType;
			}
			set 
			{
				deviceType = value;
			}
		}

		/// <summary>
		/// The action that was taken with the data for the line loaded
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
			// Both location properties use Normalised("Locations"), so their values go into one
			// shared normalised group rather than one group each.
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
