/*
 * Holds one SonicWall native network event on top of NetworkSchema, adding a rule number, a
 * message, a note and source and destination network text. Clone builds a new instance, passes it
 * through the inherited Clone overload, then copies the five fields declared here, so a field
 * added to this class must also be copied in Clone or clones carry its default.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("SonicWall Native")]
	public class SonicWALLNativeSchema : NetworkSchema, ISonicWallSchema, ICloneable
	{

		private long rule;

		private string message = "";

		private string sourceNet = "";

		private string destNet = "";

		private string note = "";

		public SonicWALLNativeSchema() { }

		#region ICloneable Members

		/// <summary>
		/// The local fields are assigned after the inherited Clone call, so they end up with this
		/// record's values whatever that call did; copying string references suffices because
		/// strings are immutable.
		/// </summary>
		public override object Clone()
		{
			SonicWALLNativeSchema schema = new SonicWALLNativeSchema();
			Clone(schema);
			schema.message = message;
			schema.sourceNet = sourceNet;
			schema.destNet = destNet;
			schema.note = note;
			schema.rule = rule;
			return schema;
		}

		#endregion

		[Basic]
		[Normalised]
        [ImageName("Message")]
		[Description("A brief message describing the event.")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		[Normalised]
		[DisplayName("Source Network")]
		[ImageName("Network")]
		[Description("The network type that the request was made from.")]
		public string SourceNet
		{
			get { return sourceNet; }
			set { sourceNet = value; }
		}

		[Normalised]
		[DisplayName("Destination Network")]
		[ImageName("Network")]
		[Description("The network type that the request was made to.")]
		public string DestNet
		{
			get { return destNet; }
			set { destNet = value; }
		}

		[Message]
		[Normalised]
        [ImageName("Message")]
		[Description("Extra information about the event.")]
		public string Note
		{
			get { return note; }
			set { note = value; }
		}

		[Basic]
        [ImageName("Rule")]
		[Description("The rule that the event applies to.")]
		public long Rule
		{
			get { return rule; }
			set { rule = value; }
		}
	}
}
