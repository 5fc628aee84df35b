using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// This is a schema that describes the ISS Proventia Web Filter messages.
	/// </summary>
	[global::System.Serializable]
	[DisplayNameAttribute("ISS Proventia Web Filter")]
	public class ISSProventiaWebFilterSchema : WebSchema
	{
		#region Fields
		/// <summary>
		/// String fields default to "" so that unset values read as blanks rather than null.
		/// Priority and IssueID default to 0.
		/// </summary>
		private string id = "";
		private string fw = "";
		private int priority;
		private int issueID;
		private string name = "";
		private string message = "";
		/// <summary>
		/// Category and CategoryAction are both marked Normalised, so reports can group on them
		/// together to show what action each category received.
		/// </summary>
		private string category = "";
		private string categoryAction = "";
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor, sets fields to default values
		/// </summary>
		public ISSProventiaWebFilterSchema()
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
		/// Gets or sets the priority 
		/// </summary>
		[DisplayName("Priority"), ImageNameAttribute("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets or sets the ID of the issue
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
		[Normalised(), DisplayName("Name"), ImageNameAttribute("Event")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the message text of the event
		/// </summary>
		[Message(), DisplayName("Message"), ImageName("Message")]
		public string Message
		{
			get { return message; }
			set { message = value; }
		}

		/// <summary>
		/// Gets or sets the message category 
		/// </summary>
		[Normalised(), DisplayName("Category"), ImageNameAttribute("Category")]
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		/// <summary>
		/// Gets or sets the category action
		/// </summary>
		[Normalised(), DisplayName("Category Action"), ImageNameAttribute("Action")]
		public string CategoryAction
		{
			get { return categoryAction; }
			set { categoryAction = value; }
		}
		#endregion
	}
}
