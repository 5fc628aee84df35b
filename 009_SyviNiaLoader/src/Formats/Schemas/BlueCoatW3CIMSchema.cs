/*
 * Holds one BlueCoat W3C instant-messaging log entry as plain read/write properties on top of
 * InstantMessageSchema, with a display name, icon name, description and flags attached to each
 * property as attributes. Each property only stores and returns its backing field: no setter
 * converts, checks or links values, so the members share no state and can be assigned in any
 * order. Text fields start as empty strings, the client address as IPHelper.Blank and the two
 * sizes as zero. A reader that fills only some columns therefore leaves the rest non-null, unless
 * null is assigned explicitly.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// The bracketed strings in FallbackSummary are plain text that the compiler does not check
	/// against property names, so renaming ClientIP would leave "[ClientIP.ToString]" unchanged.
	/// </summary>
	[DisplayName("BlueCoat W3C Instant Messaging"),FallbackSummary("User", "Combination of Sender, User, and Source IP", new String[] {"[Sender]", "[User]", "[ClientIP.ToString]"}, typeof(String), "User")]
	[Serializable]
	public class BlueCoatW3CIMSchema : InstantMessageSchema
	{
		#region Member Variables

		// Starts as IPHelper.Blank rather than null, so ClientIP has a value even when the log
		// line gives no address.
		private IPAddress clientIP = IPHelper.Blank;
		// With empty-string defaults, an unset column reads back as "" instead of null. No setter
		// restores this, so assigning null leaves null in place.
		private String user = "";
		private String authGroup = "";
		private String protocol = "";
		private String method = "";
		private String clientInfo = "";
		private String senderID = "";
		private String senderState = "";
		private String recipientID = "";
		private String recipientState = "";
		private String chatRoomID = "";
		private String chatRoomType = "";
		private String chatRoomMembers = "";

		// Held as an int, so message lengths above 2,147,483,647 bytes cannot be stored here,
		// unlike fileSize below, which is a long.
		private int messageSize;
		private String messageRoute = "";
		private String messageType = "";
		private String filePath = "";
		private long fileSize;
		private String serverAction = "";

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public BlueCoatW3CIMSchema() : base()
		{
		}
		public override Object Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Public Accessors 

		#region ClientIP

		// The getter and setter pass the field straight through with no parsing or null check, so
		// the caller must convert log text into an IPAddress before assigning it.
		[Basic]
		[DisplayName("Source"), ImageName("Computer")]
		[Description("IP address of the client")]
		public IPAddress ClientIP
		{
			get {return this.clientIP;}
			set {this.clientIP = value;}
		}

		#endregion

		#region User

		[Basic]
		[Normalised]
		[DisplayName("Username"), ImageName("User")]
		[Description("Relative username of a client authenticated to the proxy")]
		public String User
		{
			get {return this.user;}
			set {this.user = value;}
		}

		#endregion

		#region AuthGroup

		[Basic]
		[Normalised]
		[DisplayName("Authentication Group"), ImageName("Management")]
		[Description("Group that an authenticated user belongs to")]
		public String AuthGroup
		{
			get {return this.authGroup;}
			set {this.authGroup = value;}
		}

		#endregion

		#region Protocol

		[Basic]
		[Normalised]
		[DisplayName("Protocol"), ImageName("Protocol")]
		[Description("Protocol used in the client's request")]
		public String Protocol
		{
			get {return this.protocol;}
			set {this.protocol = value;}
		}

		#endregion

		#region Method

		[Basic]
		[Normalised]
		[DisplayName("HTTP Method"), ImageName("HTTPMethod")]
		[Description("The method associated with the instant message")]
		public String Method
		{
			get {return this.method;}
			set {this.method = value;}
		}

		#endregion

		#region ClientInfo

		[Normalised]
		[DisplayName("Client Info"), ImageName("Message")]
		[Description("The instant messaging client information")]
		public String ClientInfo
		{
			get {return this.clientInfo;}
			set {this.clientInfo = value;}
		}
		#endregion

		#region SenderID

		[Basic]
		[Normalised]
		[DisplayName("Sender ID"), ImageName("Id")]
		[Description("Instant messaging buddy ID")]
		public String SenderID
		{
			get {return this.senderID;}
			set {this.senderID = value;}
		}

		#endregion

		#region SenderState

		[Normalised]
		[DisplayName("Sender State")]
		[Description("Instant messaging buddy state")]
		public String SenderState
		{
			get {return this.senderState;}
			set {this.senderState = value;}
		}

		#endregion

		#region RecipientID

		[Basic]
		[Normalised]
		[DisplayName("Recipient ID"), ImageName("Id")]
		[Description("Instant messaging user identifer")]
		public String RecipientID
		{
			get {return this.recipientID;}
			set {this.recipientID = value;}
		}

		#endregion

		#region RecipientState

		[Basic]
		[Normalised]
		[DisplayName("Recipient State")]
		[Description("Instant messaging user state")]
		public String RecipientState
		{
			get {return this.recipientState;}
			set {this.recipientState = value;}
		}

		#endregion

		#region ChatRoomID

		[Basic]
		[Normalised]
		[DisplayName("Chat Room ID"), ImageName("Id")]
		[Description("Instant messaging identifier of the chat room in use")]
		public String ChatRoomID
		{
			get {return this.chatRoomID;}
			set {this.chatRoomID = value;}
		}

		#endregion

		#region ChatRoomType

		[Basic]
		[Normalised]
		[DisplayName("Chat Room Type"), ImageName("Phone")]
		[Description("The chat room type")]
		public String ChatRoomType
		{
			get {return this.chatRoomType;}
			set {this.chatRoomType = value;}
		}

		#endregion

		#region ChatRoomMembers

		[Normalised]
		[DisplayName("Chat Room Members"), ImageName("Id")]
		[Description("The list of chat room member Ids")]
		public String ChatRoomMembers
		{
			get {return this.chatRoomMembers;}
			set {this.chatRoomMembers = value;}
		}

		#endregion

		#region MessageSize

		// MessageSize and FileSize both carry [Summable] and [ByteSize] but differ in width. For
		// example, a 3 GB file fits in FileSize's long but exceeds MessageSize's int range.
		[Basic]
		[Summable, DisplayName("Message Size"), ByteSize]
		[Description("Length of the instant message")]
		public int MessageSize
		{
			get {return this.messageSize;}
			set {this.messageSize = value;}
		}

		#endregion

		#region MessageRoute

		[Normalised]
		[DisplayName("Message Route"), ImageName("Network")]
		[Description("The route of the instant message")]
		public String MessageRoute
		{
			get {return this.messageRoute;}
			set {this.messageRoute = value;}
		}

		#endregion

		#region MessageType

		[Basic]
		[Normalised]
		[DisplayName("Message Type"), ImageName("Message")]
		[Description("The type of the instant message")]
		public String MessageType
		{
			get {return this.messageType;}
			set {this.messageType = value;}
		}

		#endregion

		#region FilePath

		[Basic]
		[Normalised]
		[DisplayName("File Path"), ImageName("Folder")]
		[Description("Path of the file associated with an instant message")]
		public String FilePath
		{
			get {return this.filePath;}
			set {this.filePath = value;}
		}

		#endregion

		#region FileSize

		[Summable]
		[Basic]
		[ByteSize]
		[DisplayName("File Size")]
		[Description("Size of the file associated with an instant message")]
		public long FileSize
		{
			get {return this.fileSize;}
			set {this.fileSize = value;}
		}

		#endregion

		#region ServerAction

		// Like the other text properties, ServerAction returns "" until a value is assigned.
		[Basic]
		[Normalised]
		[DisplayName("Server Action"), ImageName("Action")]
		[Description("What type of action did the appliance take to process this request")]
		public String ServerAction
		{
			get {return this.serverAction;}
			set {this.serverAction = value;}
		}

		#endregion

		#endregion
	}
}
