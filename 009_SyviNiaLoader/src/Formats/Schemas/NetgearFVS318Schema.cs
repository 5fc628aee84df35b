using System;
using System.Net;
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Define the Netgear FVS318 Schema Object
	/// </summary>
	[Serializable]
	[ DisplayName("Netgear FVS318")]

	public class NetgearFVS318Schema : NetworkSchema
	{
		/// <summary>
		/// Fields start as empty strings rather than null, so a property read before the loader
		/// sets it returns "".
		/// </summary>
		private string lineSource = "";
		private string lineType = "";
		/// <summary>
		/// IPHelper.Blank is the starting value, so DeviceIP is not null unless a caller assigns
		/// null.
		/// </summary>
		private IPAddress deviceIP = IPHelper.Blank; 
		/// <summary>
		/// new Int64() is zero, so LineNumber reads 0 until the loader assigns it.
		/// </summary>
		private long lineNumber = new Int64();
		private string protocol = "";
		private string message = "";
		private string destDomain = "";
		private string sourceDomain = "";
		
		/// <summary>
		/// Create a new Netgear Schema Object
		/// </summary>
		public NetgearFVS318Schema()
		{}
	
		/// <summary>
		/// Clone the log line.  Used internally by the log management tools.
		/// </summary>
		/// <returns>The cloned version of this instance</returns>
		public override object Clone()
		{
			// Clone(clone) copies the base NetworkSchema state first. The lines after it copy only
			// the fields declared in this class.
			NetgearFVS318Schema clone = new NetgearFVS318Schema();
			Clone(clone);

			// Every private field must be listed here. A field added to this class but left out of
			// this list keeps its default value in the clone.
			clone.lineSource = lineSource;
			clone.lineType = lineType;
			// The IPAddress reference is shared between the original and the clone, not
			// duplicated.
			clone.deviceIP = deviceIP;
			clone.lineNumber = lineNumber;
			clone.protocol = protocol;
			clone.message = message;
			clone.destDomain = destDomain;
			clone.sourceDomain = sourceDomain;

			return clone;
		}


		/// <summary>
		/// The process/device/action responsible for generating this log line
		/// </summary>
		[ Basic]
		[ DisplayName("Category")]
		[ ImageName("Category")]
		[ Normalised]
		[ Description("The process/device/action responsible for generating this log line.")]
		public string LineSource
		{
			get
			{
				return lineSource;
			}
			set
			{
				lineSource = value;
			}
		}

		/// <summary>
		/// The device type of the line loaded
		/// </summary>
		[ Basic]
		[ DisplayName("Device Type")]
		[ ImageName("Event")]
		[ Description("The category of the log line loaded")]
		public string LineType
		{
			// LineType is shown as "Device Type" in reports even though its description calls it a
			// category.
			get 
			{
				return lineType;
			}
			set 
			{
				lineType = value;
			}
		}
	
		/// <summary>
		/// The IP Address of the source of the log line
		/// </summary>
		[ Basic]
		[ DisplayName("Device IP")]
		[ ImageName("Device")]
		[ Description("The IP Address of the device/interface from which the data recorded in this log line originated.")]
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
		/// The number of this log line in the file
		/// </summary>
		[ DisplayName("Number")]
		[ ImageName("Version")]
		[ Description("The number of this log line in the file.")]
		public long LineNumber
		{
			get 
			{
				return lineNumber;
			}
			// LineNumber has no Basic attribute, unlike the other fields here, so it is left out
			// of the basic field set.
			set 
			{
				lineNumber = value;
			}
		}

		/// <summary>
		/// Get the protocol details
		/// </summary>
		[ Basic]	
		[ Normalised]
		[ ImageName("Protocol")]
		public string Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}

		/// <summary>
		/// Common message data
		/// </summary>
		[ Normalised]	
		[ ImageName("Message")]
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

		/// <summary>
		/// Destination Domain name
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Destination Name")]
		[ ImageName("Network")]
		public string DestDomain
		{
			get
			{
				return destDomain;
			}
			set
			{
				destDomain = value;
			}
		}

		/// <summary>
		/// The local host making the DNS query
		/// </summary>
		[ Basic]
		[ Normalised]
		[ DisplayName("Source Name")]
		[ ImageName("Network")]
		public string SourceDomain
		{
			get
			{
				return sourceDomain;
			}
			set
			{
				sourceDomain = value;
			}
		}
	}
}
