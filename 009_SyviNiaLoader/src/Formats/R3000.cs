using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// Summary description for R3000.
	/// </summary>
	[Serializable, FormatSchema(typeof(Schemas.R3000Schema)), 
	FormatInfo("8e6", "R3000", "")]
	public class R3000 : TextFormat
	{
		Schemas.R3000Schema current;
		/// <summary>
		/// Kept so that R3000SchemaPopulate can attach the raw line to the issues it reports.
		/// </summary>
		private string globalLine;
		#region Constructors
		public R3000() : base() { }
		#endregion
		#region Properties
		public override object Current
		{
			get
			{
				return this.current;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// R3000 logs should have the following 12 fields.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
				{
					string firstLine = reader.ReadLine();

					string[] fields = firstLine.Split(new char[] { ',' });
					current = new Schemas.R3000Schema();
					// Detection passes when the first line splits into exactly as many comma
					// fields as the schema reports through Count().
					return (fields.Length == current.Count());
				}
			}
			catch (System.Exception ex)
			{
				this.Issues.Add(new Issue(ex));
			}
			return false;
		}

		public override bool Open()
		{
			if (!base.Open ())
				return false;
			current = new Schemas.R3000Schema();
			return true;
		}

		protected override bool Parse(string line)
		{
			try
			{
				//for debugging  
				globalLine = line; 
				// The split is capped at the schema field count, so commas past the last field
				// stay inside the final field.
				string[] fields = line.Split(new char[] { ',' }, current.Count());

				// If we don't have enough fields, just skip the line!
				if (fields.Length < current.Count())
					return this.Issues.AddFieldCountIssue(current.Count(), fields.Length, line);
				

				R3000SchemaPopulate(fields);

				return true;
			}
			catch (System.Exception ex)
			{
				this.Issues.Add(new Issue(ex, line));
				return false;
			}
		}

		//different to other populate methods, this will not try catch
		//exceptions, it will continue to populate even if there are
		//inappropriate values within the fields
		protected void R3000SchemaPopulate(string[] fields)
		{
			IPAddress address;
			if (!IPAddress.TryParse(fields[0], out address))
			{
				this.Issues.AddInfo(fields[0] + " is not a valid IP format. Defaulting to 0.0.0.0", globalLine);
				// An unreadable client address is recorded as an information issue and stored as
				// IPAddress.Any.
				address = IPAddress.Any;
			}
			current.SourceIP = address;

			current.User = fields[1];

			DateTime timestamp;
			// The first two characters of the time field are dropped before joining it to the
			// date; an unreadable result becomes DateTime.MinValue.
			if (!TryDateTime(fields[2] + " " + fields[3].Substring(2), out timestamp))
				timestamp = DateTime.MinValue;
			current.DateTime = timestamp;

			current.Category = fields[4];

			current.Site = WebAddress.Parse(fields[5]);

			// This format carries no size, so every record reports zero.
			current.Size = 0;

		}
		#endregion
	}
}
