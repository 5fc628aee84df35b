/*
 * Holds one ZyXel device log entry as a NetworkSchema record. Its fields cover the device,
 * transfer volume and duration, protocol, category and message text, intrusion detection and
 * prevention details, spam and outbreak flags, and the user. Every field has a simple default
 * (empty string, zero or TimeSpan.Zero) and a property that stores and returns it unchanged, so a
 * parser fills only the keys a line carries. The FallbackSummary attribute names "[User]" and
 * "[SourceIPPort.Address.ToString]" as strings, so these member names must stay in step with that
 * text.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema to hold the data conforming to the ZyXel Log format.
	/// </summary>
	[Serializable()]
    [SyviNia.Common.DisplayName("ZyXel Log")]
    [SyviNia.Common.FallbackSummary("User", "Combination of Username and Source IP", new string[]{"[User]", "[SourceIPPort.Address.ToString]"}, typeof(string), "User")]
    public class ZyXelSchema : NetworkSchema
    {
        // Device identity and name are kept as raw text; both stay empty until the parser sets
        // them.
        string devID = "";
        string devName = "";
        // TimeSpan.Zero by default, so if durations are added across records, entries that never
        // got a duration add nothing.
        TimeSpan duration = TimeSpan.Zero;
        // Byte counts use long, so values past the int limit of 2,147,483,647 fit. The fields are
        // named sentByte and rcvdByte but exposed as SentBytes and RecvBytes, so search by the
        // property names when tracing their use.
        long sentByte = 0;
        long rcvdByte = 0;
        // Free text from the log; nothing here restricts it to a fixed set of directions.
        string direction = "";
        // The protocol number and the protocol name are stored separately. protoID stays 0 when
        // absent, proto holds the text form, and nothing here keeps the two consistent.
        long protoID = 0;
        string proto = "";
        // Transport description as raw text, stored without interpretation.
        string trans = "";
        string category = "";
        // msg and note are independent text fields; a line may fill either, both or neither, and
        // each stays empty when unset.
        string msg = "";
        string note = "";
        // Intrusion detection and prevention details: class, action, severity, signature id and
        // count. The string ones stay empty when a record has no such data.
        string idpClazz = "";
        string idpAct = "";
        // Severity defaults to 0, so a record without IDP data reads as severity 0 rather than as
        // missing.
        long severity = 0;
        string idpSid = "";
        // A long defaulting to 0; like the byte counts and Duration it is marked Summable, so
        // unset records contribute 0 to any total.
        long idpCount = 0;
        // Kept as a string, not an IPAddress, so whatever text the log puts here is stored without
        // parsing or validation.
        string spamFirstReIP = "";
        // Outbreak flag and its MAC value are plain strings; no format check is applied to the MAC
        // text.
        string ob = "";
        string obMac = "";
        // User is referenced by the string "[User]" in the class FallbackSummary attribute, so
        // renaming the User property means editing that string too.
        string user = "";
        
        /// <summary>
        /// Create a new ZyXelSchema object
        /// </summary>
        public ZyXelSchema(): base()
        {
        }

        /// <summary>
        /// Clone the object into a new object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Property DevID
        /// </summary>
        [SyviNia.Common.Normalised, SyviNia.Common.DisplayName("Device ID"), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("The Device ID of the device")]
        public string DevID
        {
            get{ return devID; }
            set{ devID = value;}
        }

        /// <summary>
        /// Property DevName
        /// </summary>
        [SyviNia.Common.Normalised, SyviNia.Common.DisplayName("Device Name"), SyviNia.Common.ImageName("Device"), SyviNia.Common.Description("The name of the device")]
        public string DevName
        {
            get{ return devName; }
            set{ devName = value;}
        }

        /// <summary>
        /// Property Duration - the total duration of transfers.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Summable()]
        public TimeSpan Duration
        {
            get{ return duration; }
            // Stored as given; the setter accepts a negative TimeSpan without complaint.
            set{ duration = value;}
        }

        /// <summary>
        /// Property SentByte.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ByteSize(), SyviNia.Common.Summable(), SyviNia.Common.DisplayName("Bytes Sent"), SyviNia.Common.Description("Total number of bytes sent.")]
        public long SentBytes
        {
            get{ return sentByte; }
            // No range check, so a negative count from a malformed line is stored as is.
            set{ sentByte = value;}
        }

        /// <summary>
        /// Property RecvBytes.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ByteSize(), SyviNia.Common.Summable(), SyviNia.Common.DisplayName("Bytes Received"), SyviNia.Common.Description("Total number of bytes received.")]
        public long RecvBytes
        {
            get{ return rcvdByte; }
            set{ rcvdByte = value;}
        }

        /// <summary>
        /// Property Direction.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Direction"), SyviNia.Common.ImageName("Direction"), SyviNia.Common.Description("The direction of the data flow.")]
        public string Direction
        {
            get{ return direction; }
            set{ direction = value;}
        }


        /// <summary>
        /// Property ProtoID
        /// </summary>
        [SyviNia.Common.DisplayName("Protocol ID"), SyviNia.Common.ImageName("Id"), SyviNia.Common.Description("The ID associated with the protocol type used")]
        public long ProtoID
        {
            get{ return protoID; }
            set{ protoID = value;}
        }

        /// <summary>
        /// Property Proto
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Protocol"), SyviNia.Common.ImageName("Protocol"), SyviNia.Common.Description("The transport protocol used")]
        public string Proto
        {
            get{ return proto; }
            set{ proto = value;}
        }

        /// <summary>
        /// Property Trans
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.ImageName("ProtocolApplication"), SyviNia.Common.Description("How the data was transported")]
        public string Trans
        {
            get{ return trans; }
            set{ trans = value;}
        }

        /// <summary>
        /// Property Category.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Category"), SyviNia.Common.ImageName("Category"),
         SyviNia.Common.Description("The category the hit data matched")]
        public string Category
        {
            get{ return category; }
            set{ category = value;}
        }

        /// <summary>
        /// Property Msg
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Message"), SyviNia.Common.ImageName("Message"), SyviNia.Common.Description("Any messages associated with the hit")]
        public string Msg
        {
            get{ return msg; }
            set{ msg = value;}
        }

        /// <summary>
        /// Property Note
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.ImageName("Message"), SyviNia.Common.Description("Any notes associated with the hit data")]
        public string Note
        {
            get{ return note; }
            set{ note = value;}
        }

        /// <summary>
        /// Property IDPClazz
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("IDP Clazz"), SyviNia.Common.ImageName("IDP"), SyviNia.Common.Description("The Intrusion Detection and Prevention Class used")]
        public string IdpClazz
        {
            get{ return idpClazz; }
            set{ idpClazz = value;}
        }

        /// <summary>
        /// Property IdpAct
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("IDP Action"), SyviNia.Common.ImageName("IDP"), SyviNia.Common.Description("The Intrusion Detection and Prevention Action that occured")]
        public string IdpAct
        {
            get{ return idpAct; }
            set{ idpAct = value;}
        }

        /// <summary>
        /// Property Severity
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.ImageName("Severity"), SyviNia.Common.Description("The level of threat that the intrusions may pose")]
        public long Severity
        {
            get{ return severity; }
            set{ severity = value;}
        }

        /// <summary>
        /// Property IDPSid
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("IDP Sid"), SyviNia.Common.ImageName("IDP"), SyviNia.Common.Description("The Intrusion Detection and Prevention Security Identifier")]
        public string IdpSid
        {
            get{ return idpSid; }
            set{ idpSid = value;}
        }

        /// <summary>
        /// Property IDPCount
        /// </summary>
        [SyviNia.Common.Summable(),SyviNia.Common.Basic(), SyviNia.Common.DisplayName("IDP Count"), SyviNia.Common.Description("The Intrusion Detection and Prevention Count")]
        public long IdpCount
        {
            get{ return idpCount; }
            set{ idpCount = value;}
        }

        /// <summary>
        /// Property SpamFirstReIP
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("SpamFirstReIP"), SyviNia.Common.ImageName("IDP"), SyviNia.Common.Description("Spam related information")]
        public string SpamFirstReIP
        {
            get{ return spamFirstReIP; }
            set{ spamFirstReIP = value;}
        }

        /// <summary>
        /// Property Ob
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Ob"), SyviNia.Common.ImageName("IDP"), SyviNia.Common.Description("Out Break flag")]
        public string Ob
        {
            get{ return ob; }
            set{ ob = value;}
        }

        /// <summary>
        /// Property ObMac
        /// </summary>
        [SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("ObMac"), SyviNia.Common.ImageName("NetworkCard"), SyviNia.Common.Description("an enhancement for medium access control (MAC) protocol based on the overhearing technique in wireless sensor networks (WSNs)")]
        public string ObMac
        {
            get{ return obMac; }
            set{ obMac = value;}
        }

        /// <summary>
        /// Property User.
        /// </summary>
        [SyviNia.Common.Basic(), SyviNia.Common.Normalised(), SyviNia.Common.DisplayName("Username"), SyviNia.Common.Description("The username as recorded in the log file"), SyviNia.Common.ImageName("User")]
        public string User
        {
            get{ return user; }
            // Stored as given; null is accepted and later returned in place of the empty-string
            // default.
            set{ user = value;}
        }
    }
}
