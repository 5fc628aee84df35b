using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Information applicable to all Chat/Instant Message objects.
	/// </summary>
	[Serializable]
	[BaseSchema()]
	[DisplayName("All Instant Message Schemas")]
	[UserInfo(new string[]{"[Sender]"})]
	[ImageName("InstantMessage")]
	public abstract class InstantMessageSchema : BaseSchema
	{
		private string sender = "";
		private string recipient = "";
		private string message = "";

		public InstantMessageSchema(){}

		// Copies the three message fields into an instance the subclass has already created, after
		// the base class has copied its own. Each concrete subclass has to call this from its
		// Clone override.
		protected object Clone(InstantMessageSchema cloned)
		{
			base.Clone(cloned);
			cloned.Sender = sender;
			cloned.Recipient = recipient;
			cloned.Message = message;
			return cloned;
		}

		/// <summary>
		/// Who the message is from. In terms of, either a log file field, or the current user of the software (e.g. MSN)
		/// </summary>
		[Normalised("IMUser")]
		[Description("Sender of the message")]
		[Basic]
		[ImageName("Sender")]
		public string Sender
		{
			get{return sender;}
			set{sender = value;}
		}

		/// <summary>
		/// Who the message it to. In terms of, either a log file field, or the current user of the software (e.g. MSN).
		/// </summary>
		[Normalised("IMUser")]
		[Description("Recipient of the message")]
		[Basic]
		[ImageName("Recipient")]
		public string Recipient
		{
			get{return recipient;}
			set{recipient = value;}
		}

		/// <summary>
		/// Subject - the message sent in this chat.
		/// </summary>
		[Normalised]
		[Subject]
		[Basic]
		[Profilable]
		[Message]
		[ImageName("Message")]
		[Description("The message that was sent")]
		public string Message
		{
			get{return message;}
			set{message = value;}
		}
	}
}
