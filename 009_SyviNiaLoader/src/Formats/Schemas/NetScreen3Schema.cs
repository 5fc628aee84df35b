using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is an XML schema that contains elementss from NetScreen firewall Log Format messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("NetScreen 3, 5GT")]
	public class NetScreen3Schema : NetworkSchema, ICloneable
	{
		#region Fields
		private string action = "";
		private string application = "";
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// Each translated endpoint gets its own IPEndPoint, starting at IPHelper.Blank port 0, so
		/// the two are never null and never shared.
		/// </summary>
		private IPEndPoint translated = new IPEndPoint(IPHelper.Blank, 0);
		private IPEndPoint translatedDest = new IPEndPoint(IPHelper.Blank, 0);
		private string reason = "";
		/// <summary>
		/// Byte counts are longs and marked Summable and ByteSize, so totals are added up across
		/// records and shown as sizes.
		/// </summary>
		private long rcvd;
		private long sent;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public NetScreen3Schema()
		{
		}

		/// <summary>
		/// Sets the fields to empty values (not null)
		/// </summary>
		public void FillEmpty()
		{
			// This resets the inherited time and endpoints as well as this type's own fields.
			// Endpoints are set to IPAddress.Any port 0, not the IPHelper.Blank used by the field
			// initialisers, so code checking for an "empty" endpoint must allow for both values.
			// Application is reset too.
			DateTime = DateTime.MinValue;
			// New IPEndPoint instances are used so no endpoint is shared with another record.
			SourceIPPort = new IPEndPoint(IPAddress.Any, 0);
			DestinationIPPort = new IPEndPoint(IPAddress.Any, 0);
			Action = "";
			Application = "";
			Duration = TimeSpan.Zero;
			Translated = new IPEndPoint(IPAddress.Any, 0);
			TranslatedDest = new IPEndPoint(IPAddress.Any, 0);
			// Sent and Rcvd are reset to 0 so that summed byte totals are not carried over from an
			// earlier use of this record.
			Sent = 0;
			Rcvd = 0;
			Reason = "";
		}
		#endregion

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}		
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the action that was taken 
		/// </summary>
		[Basic(), Normalised(), DisplayName("Action"), ImageName("Action"), Description("The action requested by the data.")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		/// <summary>
		/// Gets or sets the application that was used 
		/// </summary>
		[Normalised(), DisplayName("Additionals"), ImageName("Message"), Description("Additional information regarding the transmission")]
		public string Application
		{
			get { return application; }
			set { application = value; }
		}

		/// <summary>
		/// Gets or sets the duration 
		/// </summary>
		[Summable(), Basic()]
		public TimeSpan Duration
		{
			get { return duration; }
			set { duration = value; }
		}

		/// <summary>
		/// Gets or sets the translated IP address 
		/// </summary>
		[DisplayName("Translated Source"), ImageName("Computer"), Description("The translated address")]
		public IPEndPoint Translated
		{
			get { return translated; }
			set { translated = value; }
		}

		/// <summary>
		/// Gets or sets the translated destination IP address 
		/// </summary>
		[DisplayName("Translated Destination"), ImageName("Computer"), Description("The translated address")]
		public IPEndPoint TranslatedDest
		{
			get { return translatedDest; }
			set { translatedDest = value; }
		}

		/// <summary>
		/// Gets or sets the reason that the action was taken 
		/// </summary>
		[Basic(), Normalised(), DisplayName("Reason"), ImageName("Message"), Description("The reason given for the data.")]
		public string Reason
		{
			get { return reason; }
			set { reason = value; }
		}

		/// <summary>
		/// Gets or sets the bytes received 
		/// </summary>
		[Basic(), Summable(), DisplayName("Received"), ByteSize()]
		public long Rcvd
		{
			get { return rcvd; }
			set { rcvd = value; }
		}

		/// <summary>
		/// Gets or sets the bytes sent
		/// </summary>
		[Basic(), Summable(), DisplayName("Sent"), ByteSize()]
		public long Sent
		{
			get { return sent; }
			set { sent = value; }
		}
		#endregion
	}
}
