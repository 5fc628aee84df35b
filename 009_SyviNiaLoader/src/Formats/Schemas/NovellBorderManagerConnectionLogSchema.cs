/*
 * A record schema for BorderManager connection log entries that extends NetworkSchema with a user
 * name, a numeric id, a status and a comment. The class attributes give the type its display name
 * and a fallback "User" summary built from the [User] and [SourceIPPort.Address.ToString]
 * expressions. Clone builds a fresh instance, lets the inherited Clone overload fill the base
 * state, and then copies the four fields declared here.
 */
using System;
using SyviNia.Library;
using SyviNia.Common;
using D = SyviNia.Common;
namespace SyviNia.Loader.Formats.Schemas
{
	#region Schema Class
	/// <summary>
	/// WebSchema for BorderManager Connection Log
	/// </summary>
	[D.DisplayName("BorderManager Connection Log")]
	[D.FallbackSummary(
			"User", "Combination of Username and Source IP",
			new string[]{"[User]", "[SourceIPPort.Address.ToString]"},typeof(System.String), "User"
			)
	]
	[Serializable]
	public class NovellBorderManagerConnectionLogSchema : NetworkSchema
	{
		public NovellBorderManagerConnectionLogSchema()
		{
			
		}

		#region Explicit ICloneable Members

		public override object Clone()
		{
			// Creating this concrete type keeps the copy's runtime type when Clone is called
			// through a base reference.
			NovellBorderManagerConnectionLogSchema schema = new NovellBorderManagerConnectionLogSchema();
			// clone base
			this.Clone( schema );
			// clone self
			schema.username = this.username;
			// The four fields declared here are assigned directly, so a field added later must
			// also be copied here or clones will lose it.
			schema.id = this.id;
			schema.status = this.status;
			schema.comment= this.comment;
			return schema;
		}

		#endregion Explicit ICloneable Members


		#region Main properties
		// Defaults to an empty string, so records that never set a user read back "" rather than
		// null.
		private string username = "";
		/// <summary>
		/// Output only if the browser supplies authentication information. 
		/// </summary>
		[D.Basic,D.Normalised,D.ImageName("User"),D.Description("The user who performed the request.")]
		public string Username
		{
			get { return username; }
			set { username = value; }
		}

		// Stays 0 until a value is assigned.
		private long id;
		[D.Message,D.ImageName("Id"),D.Description("The unique identifier of the hit.")]
		public long ID
		{
			get { return id; }
			set { id = value; }
		}

		private string status = "";
		[D.Basic,D.Normalised,D.ImageName("StatusCode"),D.Description("The status of the hit.")]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		private string comment = "";
		[D.Normalised,D.ImageName("Message"),D.Description("Extra information.")]
		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}
		#endregion Main properties
	}
	#endregion Schema Class
}
