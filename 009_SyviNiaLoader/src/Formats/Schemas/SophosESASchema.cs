/*
 * Holds the fields of one Sophos email security appliance log record on top of EmailSchema. Each
 * field is a backing field behind a property that only reads and writes it. The attributes on each
 * property carry its label, icon name and description, and flag it as Basic, Normalised, Summable,
 * ByteSize or Message. Because the class is Serializable, runtime serialization stores its private
 * backing fields, so renaming a field changes what gets written.
 */
using System;
using System.Collections.Generic;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("Sophos Email Security Appliance")]
    public class SophosESASchema : EmailSchema
    {
        string queueID = "";
        /// <summary>
        /// The array fields start with one empty string rather than being empty, so Length is 1 on
        /// a fresh record. Code that counts rules, viruses or attachments sees one entry until a
        /// setter replaces the array.
        /// </summary>
        String[] spamRule = new String[] { "" };
        /// <summary>
        /// The numeric fields have no initializer and start at 0, while duration starts at
        /// TimeSpan.Zero.
        /// </summary>
        float spamProbability;
        long size;
        string type = "";
        string direction = "";
        string action = "";
        string relayHost = "";
        TimeSpan duration = TimeSpan.Zero;
        string[] viruses = new String[] { "" };
        string[] attachments = new string[] { "" };
        string milterStatus = "";

        public SophosESASchema()
        {
            
        }

        #region Mapped Fields

        /// <summary>
        /// QueueID is the only property tagged Message rather than Basic or Normalised.
        /// </summary>
        [Message, DisplayName("Queue ID"), ImageName("Id"), Description("The unique identifier for the item in the queue.")]
        public string QueueID { get { return queueID; } set { queueID = value; } }

        [Basic, DisplayName("Spam Rule"), ImageName("Rule"), Description("The spam rule that applied to the hit.")]
        public String[] SpamRule { get { return spamRule; } set { spamRule = value; } }

        [Basic, DisplayName("Spam Probability"), ImageName("IDP"), Description("The probability of the hit being spam.")]
        public float SpamProbability { get { return spamProbability; } set { spamProbability = value; } }

        /// <summary>
        /// Size is the one property here tagged ByteSize, together with Summable, and it carries no
        /// display name or description.
        /// </summary>
        [ByteSize, Summable, Basic]
        public long Size { get { return size; } set { size = value; } }

        [Basic, Normalised, DisplayName("Type"), ImageName("Event"), Description("The type of request.")]
        public string Type { get { return type; } set { type = value; } }

        [Basic, Normalised, ImageName("Direction"), Description("The direction of the data.")]
        public string Direction { get { return direction; } set { direction = value; } }

        [Basic, Normalised, ImageName("Action"), Description("Actions taken by the device.")]
        public string Action { get { return action; } set { action = value; } }

        [Normalised, DisplayName("Relay Host"), ImageName("Server"), Description("The name of the host that relayed the email.")]
        public string RelayHost { get { return relayHost; } set { relayHost = value; } }

        [Summable, Basic]
        public TimeSpan Duration { get { return duration; } set { duration = value; } }

        [Basic, DisplayName("Viruses"), ImageName("Infection"), Description("The list of viruses found.")]
        public String[] Viruses { get { return viruses; } set { viruses = value; } }

        [DisplayName("Attachments"), ImageName("File"), Description("The list of attachments.")]
        public string[] Attachments { get { return attachments; } set { attachments = value; } }

        [Normalised, DisplayName("Mail Filter Status"), ImageName("Action"), Description("The status of the mail filter.")]
        public string MilterStatus { get { return milterStatus; } set { milterStatus = value; } }


        #endregion

    }
}
