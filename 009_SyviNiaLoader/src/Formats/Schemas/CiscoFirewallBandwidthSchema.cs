/*
 * Holds one bandwidth event from a Cisco firewall log as a serializable record built on
 * NetworkSchema. Every property is a plain get/set over its own private field, with no parsing,
 * validation or cross-field logic, so whatever fills the record must set each value itself. The
 * attributes on the class and on the properties carry display names, icons, descriptions and flags
 * such as Basic, Normalised, Hidden, Message and Summable for other code to read. Fields start
 * empty, blank or zero, apart from message, which starts null.
 */
using System;
using System.Xml.Serialization;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Cisco Firewall (Bandwidth)")]
	public class CiscoFirewallBandwidthSchema : NetworkSchema
    {
        // Standard data.
        string  actionEvent = "";
        string  facility = "";
        string  severity = "";
        string  mnemonic = "";
        IPAddress  eventSource = IPHelper.Blank;
        /// <summary>
        /// The only field without an initializer, so Message returns null, not an empty string,
        /// until something sets it.
        /// </summary>
        string  message;

        // Event specific data.
        string  sourceString = "";
        string  destinationString = "";
        string  netProto = "";
        /// <summary>
        /// Left at 0 when a record never has a connection number set, so an unset value cannot be
        /// told apart from a stored 0.
        /// </summary>
        long    connectionNumber;
        /// <summary>
        /// Starts at TimeSpan.Zero, so records that never set a duration add nothing when Duration
        /// is summed.
        /// </summary>
        TimeSpan duration = TimeSpan.Zero;
        string action = "";
        
        public CiscoFirewallBandwidthSchema() {}

        #region Public properties
        [Basic]
        [Normalised]
        [ImageName("Event")]
        [Description("The reason why this record was logged.")]
        public string Event {
            get {
                return actionEvent;
            }
            // Setting Event only stores the text; Facility, Severity and Mnemonic are not split
            // out of it here and must each be set separately.
            set {
                actionEvent = value;
            }
        }
        
        [Basic]
        [ImageName("Application")]
        [Description("The program that fired the event. This is the first part of the Event field.")]
        public string Facility {
            get {
                return facility;
            }
            set {
                facility = value;
            }
        }   
     
        [Basic]
        [ImageName("Severity")]
        [Description("How severe the event is. 1 = most important. This is the second part of the Event field.")]
        public string Severity {
            get {
                return severity;
            }
            set {
                severity = value;
            }
        }   

        [Basic]
        [ImageName("Version")]
        [Description("A number representing the type of data in this record. This is the third part of the Event field.")]
        public string Mnemonic {
            get {
                return mnemonic;
            }
            set {
                mnemonic = value;
            }
        }   
        
        [Basic]
        [DisplayName("Event Source")]
        [ImageName("Device")]
        [Description("IP Address of the machine that generated the event")]
        public IPAddress EventSource {
            get {
                return eventSource;
            }
            set {
                eventSource = value;
            }
        }

        [Message]
        [ImageName("Message")]
        [Description("Information about the hit.")]
        public string Message {
            get {
                return message;
            }
            set {
                message = value;
            }
        }   

        [Hidden]
        [Basic]
        [Normalised]
        [DisplayName("Source Address")]
        [ImageName("Computer")]
        [Description("This is the name of the client (remote host) that was used, which made the request to the server.")]
        public string SourceString {
            get	{
                return sourceString;
            }
            set {
                sourceString = value;
            }
        }

        [Hidden]
        [Basic]
        [Normalised]
        [DisplayName("Destination Address")]
        [ImageName("Computer")]
        [Description("The network name for the remote computer that provides service to the current connection.")]
        public string DestinationString {
            get	{
                return destinationString;
            }
            set {
                destinationString = value;
            }
        }
        
        [Basic]
        [Normalised]
        [DisplayName("Network Protocol")]
        [ImageName("Protocol")]
        [Description("The protocol used over the network to transfer the data.")]
        public string NetProto {
            get {
                return netProto;
            }
            set {
                netProto = value;
            }
        }
        
        [Message]
        [DisplayName("Connection ID")]
        [ImageName("Id")]
        [Description("A unquie number to represent a records connection.")]
        public long ConnectionNumber {
            get {
                return connectionNumber;
            }
            set {
                connectionNumber = value;
            }
        }
        
        [Basic]
        [Summable]
        [Description("The time taken to complete this action.")]
        public TimeSpan Duration {
            get {
                return duration;
            }
            set {
                duration = value;
            }
        }
        /// <summary>
        /// Action and Event both hold free text and are independent; neither setter reads or
        /// changes the other.
        /// </summary>
        [Basic]
        [Normalised]
        [ImageName("Action")]
        [Description("Actions taken by the device.")]
        public string Action {
            get {
                return action;
            }
            set {
                action = value;
            }
        }
        #endregion
    }
}
