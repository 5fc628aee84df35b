using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Record of one MSIISSQL log line, as the format fills it.
	/// </summary>
	[Serializable]
	[DisplayName("MSIISSQL")]
	public class MSIISSQLSchema : WebSchema
	{
		/// <summary>
		/// Every field starts as a non-null blank value until the line fills it.
		/// </summary>
		private string clientHost = "";
		private string service = "";
		private string machine = "";
		private IPAddress serverIP = IPHelper.Blank;
		private TimeSpan processTime = TimeSpan.Zero;
		/// <summary>
		/// Byte counts are long, so values past 2,147,483,647 still fit.
		/// </summary>
		private long bytesReceived = 0;
		private long bytesSent = 0;
		/// <summary>
		/// 0 is outside the HTTP range 100 to 599, so it marks a status the line did not give.
		/// </summary>
		private int statusCode = 0;
		/// <summary>
		/// Held as long, so an unsigned 32-bit code up to 4,294,967,295 keeps its value instead of
		/// turning negative.
		/// </summary>
		private long win32Status = 0;
		private string operation = "";
		private string parameters = "";

		public MSIISSQLSchema()
		{
		}

		[DisplayName("Client Host")]
		[Normalised]
		public string ClientHost
		{
			get { return this.clientHost; }
			set { this.clientHost = value; }
		}

		[Normalised]
		public string Service
		{
			get { return this.service; }
			set { this.service = value; }
		}

		[Normalised]
		public string Machine
		{
			get { return this.machine; }
			set { this.machine = value; }
		}

		[DisplayName("Server IP")]
		[Normalised]
		public IPAddress ServerIP
		{
			get { return this.serverIP; }
			set { this.serverIP = value; }
		}

		[DisplayName("Process Time")]
		public TimeSpan ProcessTime
		{
			get { return this.processTime; }
			set { this.processTime = value; }
		}

		[DisplayName("Bytes Received")]
		public long BytesReceived
		{
			get { return this.bytesReceived; }
			set { this.bytesReceived = value; }
		}

		[DisplayName("Bytes Sent")]
		public long BytesSent
		{
			get { return this.bytesSent; }
			set { this.bytesSent = value; }
		}

		[DisplayName("Status Code")]
		public int StatusCode
		{
			get { return this.statusCode; }
			set { this.statusCode = value; }
		}

		[DisplayName("Win32 Status")]
		public long Win32Status
		{
			get { return this.win32Status; }
			set { this.win32Status = value; }
		}

		[Normalised]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		[Normalised]
		public string Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		/// <summary>The number of fields in a line of this log.</summary>
		public int Count()
		{
			// A fixed number, not counted from the properties. It stays 14 until changed by hand.
			return 14;
		}
	}
}
