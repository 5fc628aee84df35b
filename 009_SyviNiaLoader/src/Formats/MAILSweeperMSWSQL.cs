/*
 * Maps each row of the SQL source onto one reused MAILSweeperMSWSchema record by reading the
 * Reader columns by name; the fields array passed to Parse is not used.
 */
using System;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[Serializable]
	[FormatInfo("MIMESweeper", "MAILSweeper MSW", "-")]
	[FormatSchema(typeof(MAILSweeperMSWSchema))]
	public class MAILSweeperMSWSQL : SQLFormat
	{

		public override object Current
		{
			get
			{
				return current;
			}
		}
		private MAILSweeperMSWSchema current;

		#region Control override

		public override bool Open()
		{
			current = new MAILSweeperMSWSchema();
			return base.Open();
		}

		public override void Close()
		{
			base.Close();
			current = null;
		}
		#endregion

		#region Parse

		protected override bool Parse(object[] fields)
		{
			// Each cast needs the column to hold exactly that type; a database NULL arrives as
			// DBNull, and the cast throws.
			current.DateTime = (DateTime)Reader["EventTime"];
			current.Sender = (string)Reader["Sender"];
			current.Recipient = (string)Reader["Recipient"];
			current.Subject = (string)Reader["Subject"];
			current.ErrorCode = (int)Reader["ErrorCode"];
			current.Size = (long)Reader["MessageSize"];
			current.Classification = (string)Reader["Classification"];
			current.Policy = (string)Reader["Policy"];

			return true;
		}
		#endregion
	}
}
