/*
 * Extends EmailSchema with the network details of one mail gateway record: source and destination
 * addresses, a remote server, two ports, a size, an action, a reason and a message ID. The
 * constructor calls Clear, which resets the inherited Sender, Recipient and Subject along with
 * every field of this class, so no field initialiser value survives construction. Addresses end up
 * as IPAddress.Any and Action ends up null. Clear is internal, so code in the same assembly can
 * call it again to reset an instance.
 */
using System;
using System.Net;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("McAfee WebShield")]
    [FallbackSummary("User", "Combination of Sender and Source IP",
                        new String[] { "[Sender]", "[ReceivedFrom.ToString]" }, typeof(string), "User")]
    public class McAfeeWebShieldSchema : EmailSchema
    {
        private long size = 0;
        private int readPort = 0;
        private int sendPort = 0;
        private IPAddress receivedFrom = Library.IPHelper.Blank;
        private String action = "";
        private String reason = "";
        private String messageID = "";
        private IPAddress remoteServer = Library.IPHelper.Blank;
        // Backs the AS property, which is labelled Destination.
        private IPAddress aS = Library.IPHelper.Blank;

        public McAfeeWebShieldSchema()
        {
            // Runs after the field initialisers, so the IPHelper.Blank addresses are replaced at
            // once.
            Clear();
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        internal void Clear()
        {
            Sender = "";
            Recipient = "";
            Subject = "";
            ReceivedFrom = IPAddress.Any;
            Size = 0;
            Reason = "";
            MessageID = "";
            AS = IPAddress.Any;
            RemoteServer = IPAddress.Any;
            ReadPort = 0;
            SendPort = 0;
            // Action is the only text value Clear sets to null; Reason and MessageID become empty
            // text.
            Action = null;
        }

        [Basic]
        [DisplayName("Source")]
        [ImageName("Computer")]
        [Description("The IP of the source computer.")]
        public IPAddress ReceivedFrom
        {
            get { return receivedFrom; }
            set { receivedFrom = value; }
        }

        [Summable]
        [ByteSize]
        [Basic]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public String Action
        {
            get { return action; }
            set { action = value; }
        }

        [Basic]
        [ImageName("Message")]
        [Description("The reason for the performed action.")]
        public String Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        [Message]
        [DisplayName("Message ID")]
        [ImageName("Id")]
        [Description("The unique identifer for the hit.")]
        public String MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }

        [DisplayName("Remote Server")]
        [ImageName("Server")]
        [Description("The IP of the remote server.")]
        public IPAddress RemoteServer
        {
            get { return remoteServer; }
            set { remoteServer = value; }
        }

        [Basic]
        [DisplayName("Destination")]
        [ImageName("Computer")]
        [Description("The IP of the destination computer.")]
        public IPAddress AS
        {
            get { return aS; }
            set { aS = value; }
        }

        // ReadPort is labelled Destination Port and SendPort Source Port. Both are plain ints with
        // no range check, so any value, including a negative one, is kept.
        [Basic]
        [DisplayName("Destination Port")]
        [ImageName("Port")]
        [Description("The port used.")]
        public int ReadPort
        {
            get { return readPort; }
            set { readPort = value; }
        }

        [Basic]
        [DisplayName("Source Port")]
        [ImageName("Port")]
        [Description("The port used.")]
        public int SendPort
        {
            get { return sendPort; }
            set { sendPort = value; }
        }
    }
}
