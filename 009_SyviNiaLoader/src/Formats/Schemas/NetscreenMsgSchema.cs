using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is an XML schema that contains elementss from NetScreen firewall Log Format messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("Netscreen Message Base")]
	public class NetscreenMsgSchema : MessageSchema, INetscreenSchema, ICloneable
	{
		#region Fields
		/// <summary>
		/// Every field is a string defaulting to "". Severity and TypeID are kept as text even when
		/// the device reports them as codes.
		/// </summary>
		string deviceID = "";
		string module = "";
		string severity = "";
		string typeID = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public NetscreenMsgSchema()
		{
		}
		#endregion

		/// <summary>
		/// This resets only the four fields declared in this class. Fields inherited from
		/// MessageSchema keep their current values.
		/// </summary>
		public void FilleEmpty()
		{
			deviceID = "";
			module = "";
			severity = "";
			typeID = "";
		}

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			NetscreenMsgSchema schema= new NetscreenMsgSchema();
			// Inherited fields are copied first, then this class's four fields. A new field must
			// be added to both this list and FilleEmpty.
			Clone(schema);			
			
			schema.deviceID = this.deviceID;
			schema.module = this.module;
			schema.severity = this.severity;
			schema.typeID = this.typeID;
			
			return schema;
		}	
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the ID of the Netscreen device
		/// </summary>
		[DisplayName("Device_ID"), ImageName("Id"), Description("Displays the model number of the device that generated the traffic log message.")]
		public string DeviceID
		{
			get { return deviceID; }
			set { deviceID = value; }
		}

		/// <summary>
		/// Gets or sets the module 
		/// </summary>
		[Basic(), ImageName("Application"), Description("What reported the error.")]
		public string Module
		{
			get { return module; }
			set { module = value; }
		}

		/// <summary>
		/// Gets or sets the severity level 
		/// </summary>
		[Basic(), ImageName("Severity"), Description("Displays the severity level of the event which generated the traffic message.")]
		public string Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		/// <summary>
		/// Gets or sets the type ID
		/// </summary>
		[DisplayName("Type_ID"), ImageName("Id"), Description("Displays the error type in a code associated with the type.")]
		public string TypeID
		{
			get { return typeID; }
			set { typeID = value; }
		}
		#endregion
	}
}
