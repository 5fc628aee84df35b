/*
 * Represents a SmoothWall Guardian 5 web filter log entry as a WebSchema subclass whose properties
 * only read and write private fields. The Obsolete attribute makes the compiler warn wherever the
 * class is referenced. Strings start empty and integers at zero.
 */
using System;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable()]
	[DisplayName("SmoothWall Guardian 5"), Obsolete]
	public class SmoothWallGuardianSchema : WebSchema, ICloneable
	{

		#region Declaration
		private System.Net.IPAddress clientAddress = System.Net.IPAddress.Any;
		private string message = "";
		private string method = "";
		private int score = 0;
		private string category = "";
		private int filterID = 0;
		private int resultCode = 0;
		private string mimeType = "";
		private string clientHost = "";
		private string filterGroup = "";
		#endregion	

		#region Constructor
		public SmoothWallGuardianSchema() :base()
		{
		}

		#endregion

		#region Properties
		[DisplayName("Client Address")]
		public System.Net.IPAddress ClientAddress
		{
			get{ return clientAddress; }
			set{ clientAddress = value; }
		}

		[Basic(),
		Normalised()]
		public string Message
		{
			get{ return message; }
			set{ message = value; }
		}

		[Basic(),
		Normalised()]
		public string Method
		{
			get{ return method; }
			set{ method = value; }
		}

		/// <summary>
		/// Score carries no attribute at all. Like FilterID and ResultCode, it reads 0 until set,
		/// which cannot be told apart from a logged 0.
		/// </summary>
		public int Score
		{
			get{ return score; }
			set{ score = value; }
		}

		[Normalised(),
		Basic()]
		public string Category
		{
			get{ return category; }
			set{ category = value; }
		}

		[DisplayName("Filter ID")]
		public int FilterID
		{
			get{ return filterID; }
			set{ filterID = value; }
		}

		[DisplayName("Result Code")]
		public int ResultCode
		{
			get{ return resultCode; }
			set{ resultCode = value; }
		}

		[Normalised()]
		[DisplayName("MIME Type")]
		public string MimeType
		{
			get{ return mimeType; }
			set{ mimeType = value; }
		}

		[Basic(),
		Normalised()]
		[DisplayName("Client Host")]
		public string ClientHost
		{
			get{ return clientHost; }
			set{ clientHost = value; }
		}

		[Basic(),
		Normalised()]
		[DisplayName("Filter Group")]
		public string FilterGroup
		{
			get{ return filterGroup; }
			set{ filterGroup = value; }
		}
		#endregion

	}
}
