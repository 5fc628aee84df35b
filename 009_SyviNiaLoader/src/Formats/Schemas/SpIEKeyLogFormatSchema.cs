/*
 * Holds one spIE key log record: a MessageSchema with a single Keys string that defaults to empty.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	[DisplayName("spIE Key Log Format")]
	[Serializable]
	public class SpIEKeyLogFormatSchema : MessageSchema, ICloneable
	{
		public SpIEKeyLogFormatSchema()
		{
			
		}



		#region Public Members

		private string keys = "";

		#endregion

		public override object Clone()
		{
			SpIEKeyLogFormatSchema o = new SpIEKeyLogFormatSchema();
			// Fills the new instance through the inherited Clone(o) overload before returning it.
			Clone(o);
			return o;
		}
		/// <summary>
		/// Captured Keys
		/// </summary>
		[Basic, Normalised, DisplayName("Captured Keys"), ImageName("Key"), Description("The captured keys")]
		public string Keys 
		{
			get { return keys; }
			set { keys = value; }
		}
	}
}
