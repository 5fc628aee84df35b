/*
 * Reads Novell Volera W3C logs through the iChain W3C parser, swapping in the Volera schema and
 * recognising the file by its first header line.
 */
using System;

namespace SyviNia.Loader.Formats
{
  	[Serializable]

	[FormatInfo("Novell Volera", "Volera W3C Log", "-")]
	[FormatSchema(typeof(Schemas.NovellVoleraW3CLogSchema))]

	public class VoleraW3CLog : iChainW3CFormat
	{
		public VoleraW3CLog()
		{}

		public override bool Open()
		{
			// The schema is set after base.Open returns, so it replaces whatever base.Open left in
			// current.
			bool r = base.Open();
			current = new Schemas.NovellVoleraW3CLogSchema();
			return r;
		}

		public override bool Detect()
		{
			//"#Software: ICS Controller Version 2.3";
			try {
				using (System.IO.StreamReader reader = new System.IO.StreamReader(GetStream())) {
					string line = reader.ReadLine();
					// Accepts files whose first line starts with "#Software: Excelerator" or
					// "#Software: ICS".
					return line.StartsWith("#Software: Excelerator", StringComparison.Ordinal) || line.StartsWith("#Software: ICS", StringComparison.Ordinal);
				}
			}
			catch(Exception e) {
				Issues.Add(new Issue(e));
				return false;
			}
		}
	}
}
