/*
 * Turns each BlueCoat SGOS W3C instant-messaging log line into one reused BlueCoatW3CIMSchema
 * record. Detect checks the first #Fields: header for IM-only columns. Open must succeed before
 * Convert, because Open creates the record that Convert overwrites and Current exposes; Close
 * drops it. Convert reads columns by name through the base indexer and stops at the first column
 * that will not parse.
 */
using System;
using System.Net;
using SyviNia.Library;
using System.IO;

namespace SyviNia.Loader.Formats
{
	/// <summary>
	/// BlueCoat Sg W3C IM (Instant Messaging) log format.
	/// </summary>
	[Serializable, FormatSchema(typeof(Schemas.BlueCoatW3CIMSchema)), W3Software("SGOS 4.*"), FormatInfo("BlueCoat", "BlueCoat W3C Instant Messaging Log", "-")]
	public class BlueCoatW3CIMFormat : W3Format
	{
		/// <summary>
		/// Shared by Open, Convert, Current and Close; it is null before Open and after Close.
		/// </summary>
		Schemas.BlueCoatW3CIMSchema current;

		public override object Current
		{
			get
			{
				return this.current;
			}
		}

		/// <summary>
		/// Initialise the schema.
		/// </summary>
		public override bool Open()
		{
			// Call the base open method.
			if (!base.Open())
				return false;

			// Initialise the current
			current = new Schemas.BlueCoatW3CIMSchema();

			return true;
		}

		/// <summary>
		/// Kill off the 'current' if there is one
		/// </summary>
		public override void Close()
		{
			this.current = null;
			base.Close();
		}

		/// <summary>
		/// The BlueCoat W3C-IM format is detected by checking for specific fields
		/// that are not present in any other BlueCoat W3C formats.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				using (StreamReader reader = new StreamReader(LoaderSupport.GetStream(this.ConnectionString)))
				{
					// Only the first #Fields: line among the first ten lines decides the result;
					// any exception while reading is stored in Issues and gives false.
					for (int i = 0; i < 10; i++)
					{
						string logLine = reader.ReadLine();

						if (logLine.StartsWith("#Fields:"))
							return logLine.Contains("x-im-user-id") || logLine.Contains("x-im-user-name") || logLine.Contains("x-im-client-info");
					}

					return false;
				}
			}
			catch (Exception ex)
			{
				this.Issues.Add(new Issue(ex));
				return false;
			}

		}

		protected override bool Convert(string line)
		{
			// Date and time are joined with one space and must match yyyy-MM-dd HH:mm:ss exactly,
			// or the line is reported and conversion stops.
			string dt = this["date"] + " " + this["time"];
			DateTime dateTime;
			if (!LoaderSupport.TryDateTime(dt, "yyyy-MM-dd HH:mm:ss", out dateTime))
				return this.Issues.AddIssue("date/time", dt, line);
			current.DateTime = dateTime;

			IPAddress ipAddress;
			// A client IP of - or empty becomes IPHelper.Blank; any other text that is not an
			// address ends the line with an issue.
			if (this["c-ip"] == "-" || this["c-ip"] == "")
				ipAddress = IPHelper.Blank;
			else if (!IPAddress.TryParse(this["c-ip"], out ipAddress))
				return this.Issues.AddIssue("c-ip", this["c-ip"], line);
			current.ClientIP = ipAddress;

			current.User = this["cs-username"];
			current.AuthGroup = this["cs-auth-group"];
			current.Protocol = this["cs-protocol"];
			current.Method = this["x-im-method"];
			current.ClientInfo = this["x-im-client-info"];

           
			// The method is compared case-insensitively. For SEND or send, the logged user is the
			// sender and the buddy the recipient; any other method, including empty, swaps the
			// roles.
			if (string.Compare(this["x-im-method"], "SEND", true) == 0)
			{
				current.RecipientID = this["x-im-buddy-id"];
				current.Recipient = this["x-im-buddy-name"];
				current.RecipientState = this["x-im-buddy-state"];

				current.SenderID = this["x-im-user-id"];
				current.Sender = this["x-im-user-name"];
				current.SenderState = this["x-im-user-state"];
			}
			else
			{
				current.SenderID = this["x-im-buddy-id"];
				current.Sender = this["x-im-buddy-name"];
				current.SenderState = this["x-im-buddy-state"];

				current.RecipientID = this["x-im-user-id"];
				current.Recipient = this["x-im-user-name"];
				current.RecipientState = this["x-im-user-state"];
			}

			current.ChatRoomID = this["x-im-chat-room-id"];
			current.ChatRoomType = this["x-im-chat-room-type"];
			current.ChatRoomMembers = this["x-im-chat-room-members"];

			current.Message = this["x-im-message-text"];

			int size;
			// An empty size or - counts as 0. The message size must fit an int and the file size a
			// long, so 3000000000 is rejected as a message size but accepted as a file size.
			if (this["x-im-message-size"] == "-" || this["x-im-message-size"] == "")
				size = 0;
			else if (!int.TryParse(this["x-im-message-size"], out size))
				return this.Issues.AddIssue("x-im-message-size", this["x-im-message-size"], line);
			current.MessageSize = size;

			current.MessageRoute = this["x-im-message-route"];
			current.MessageType = this["x-im-message-type"];

			current.FilePath = this["x-im-file-path"];
			long fsize;
			if (this["x-im-file-size"] == "-" || this["x-im-file-size"] == "")
				fsize = 0;
			else if (!long.TryParse(this["x-im-file-size"], out fsize))
				return this.Issues.AddIssue("x-im-file-size", this["x-im-file-size"], line);
			current.FileSize = fsize;

			current.ServerAction = this["s-action"];

			return true;
		}
	}
}
