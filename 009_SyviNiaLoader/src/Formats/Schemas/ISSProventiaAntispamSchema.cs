using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is a schema that describes the ISS Proventia Antispam messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayName("ISS Proventia Antispam")]
	public class ISSProventiaAntispamSchema : EmailSchema
	{
		#region Fields
		/// <summary>
		/// String fields default to "" so that unset values show as blanks rather than null.
		/// IssueID and Priority default to 0.
		/// </summary>
		private string id = "";
		private string fw = "";
		private int priority;
		private int issueID;
		private string name = "";
		/// <summary>
		/// The message ID is kept as text and is not marked Normalised, unlike Name, ID and FW.
		/// </summary>
		private string messageID = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public ISSProventiaAntispamSchema()
		{
		}
		#endregion

		#region Overloaded methods
		/// <summary>
		/// Clones this schema
		/// </summary>
		/// <returns>ICloneable </returns>
		public override object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}	
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the ID of the Proventia server
		/// </summary>
		[Normalised(), DisplayName("ID"), ImageNameAttribute("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Gets or sets the name of the firewall
		/// </summary>
		[Normalised(), DisplayName("Firewall"), ImageNameAttribute("Server")]
		public string FW
		{
			get { return fw; }
			set { fw = value; }
		}

		/// <summary>
		/// Gets or sets the priority (severity) of the event
		/// </summary>
		[DisplayName("Priority"), ImageNameAttribute("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets or sets the issue ID
		/// </summary>
		[DisplayName("IssueID"), ImageNameAttribute("Id")]
		public int IssueID
		{
			get { return issueID; }
			set { issueID = value; }
		}
		
		/// <summary>
		/// Gets or sets the name of the event 
		/// </summary>
		[Normalised(), DisplayName("Name"), ImageName("Event")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the intercepted message
		/// </summary>
		[DisplayName("Message ID"), ImageNameAttribute("Id")]
		public string MessageID
		{
			get { return messageID; }
			set { messageID = value; }
		}
		#endregion
	}
}
