/*
 * Holds one IWSS performance-log entry as a MessageSchema subclass: a server name, a request, its
 * value as text and a numeric form of that value, each behind a plain property. Clone copies
 * through the base class's Clone(target) overload and then this class's own properties. FillEmpty
 * blanks the inherited timestamp and message and the text fields.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas {
	[Serializable, DisplayName("IWSS Performance Log")]
	public class IWSSPerformanceLogSchema : MessageSchema, ICloneable {
		// private certain variables.
		private string server = "";
		private string request = "";
		private string requestValue = "";
		private long numericValue = 0;

		public IWSSPerformanceLogSchema()
		{
			// Constructor.
			
		}

		/// <summary>
		/// Runs the base Clone(target) first, then copies the four fields declared here. The
		/// strings are immutable and the long is a value, so later sets on the copy's four
		/// properties leave the original untouched.
		/// </summary>
		public override object Clone()
		{
			// Clone the SchemaObject.
			IWSSPerformanceLogSchema newEntry = new IWSSPerformanceLogSchema();
			Clone( newEntry );
			newEntry.Server = this.Server;
			newEntry.Request = this.Request;
			newEntry.RequestValue = this.RequestValue;
			newEntry.NumericValue = this.NumericValue;

			// Return the new SchemaObject.
			return newEntry;
		}

		// Method for FillEmpty method implementation.
		public void FillEmpty()
		{
			// unedited columns.
			this.DateTime = System.DateTime.MinValue;
			this.Message = "";
			
			// edited columns.
			this.Server = "";
			this.Request = "";
			this.RequestValue = "";
		}

		// Set up a bunch of properties to get at the variables.
		#region Properties
		[Normalised, DisplayName("Server"), ImageName("Server"), Description("The name of the server")]
		public string Server
		{
			get{return this.server;}
			set{this.server = value;}
		}

		[Normalised, DisplayName("ID"), ImageName("Id"), Description("The type of requested data")]
		public string Request
		{
			get{return this.request;}
			set{this.request = value;}
		}

		/// <summary>
		/// RequestValue and NumericValue are set separately, and nothing here converts one into the
		/// other.
		/// </summary>
		[Normalised, DisplayName("Value"), Description("The value of the request")]
		public string RequestValue
		{
			get{return this.requestValue;}
			set{this.requestValue = value;}
		}

		[DisplayName("Numeric Value"), Summable, Description("Numeric representation of the request's value")]
		public long NumericValue {
			get { return this.numericValue; }
			set { this.numericValue = value; }
		}
		#endregion
	}
}
