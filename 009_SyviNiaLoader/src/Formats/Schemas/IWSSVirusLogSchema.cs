/*
 * Holds one IWSS virus log record: the inherited WebSchema DateTime, User, Site and Size plus the
 * method, file, action taken and virus name. Clone copies all four local properties after the
 * inherited Clone overload, and FillEmpty blanks inherited and local values alike.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Controls;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Class representing a single Virus Log record in a TrendMicro IWSS System.
	/// </summary>
	[Serializable]
	[DisplayName("IWSS Virus Log")]
	public class IWSSVirusLogSchema: WebSchema, ICloneable
	{
		private string					method = "";
		private string					file = "";
		/// <summary>
		/// Unlike method and file, action and virus have no initialiser, so both stay null until
		/// they are set or until FillEmpty writes empty strings.
		/// </summary>
		private string					action;
		private string					virus;
		
		public IWSSVirusLogSchema()
		{
		}

		public override object Clone()
		{
			IWSSVirusLogSchema		clone = new IWSSVirusLogSchema();

			// The new instance gets its base-class fields from the inherited overload before the
			// four local copies.
			Clone(clone);
			clone.Method = Method;
			clone.File = File;
			clone.Action = Action;
			clone.Virus = Virus;
			
			return clone;
		}

		public void FillEmpty()
		{
			DateTime = DateTime.MinValue;
			User = "";
			Site = WebAddress.Parse("invalid:");
			Size = 0;
			Method = "";
			File = "";
			Action = "";
			Virus = "";		
		}

		[Normalised]
		[DisplayName("Method")]
		[Description("The method used by the client")]
        [ImageName("HTTPMethod")]
		public string Method
		{
			get { return method; }
			set { method = value; }
		}
		
		[Normalised]
		[DisplayName("File")]
		[Description("The name of the file that was/is infected with a virus")]
        [ImageName("File")]
		public string File
		{
			get { return file; }
			set { file = value; }
		}
		
		[Normalised]
		[DisplayName("Action")]
        [ImageName("Action")]
		[Description("The action performed when the virus was detected")]
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		[Basic]
		[Normalised]
		[DisplayName("Virus")]
        [ImageName("Infection")]
		[Description("The name of the virus that was trying to infect your system")]
		public string Virus
		{
			get { return virus; }
			set { virus = value; }
		}
	}
}
