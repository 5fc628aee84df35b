using System;
using System.Xml;
using System.Net;

using SyviNia.Library;
using SyviNia.Loader.Formats.Display;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
    /// <summary>
    /// The custom log file loader.
    /// </summary>
    [Serializable]
    [FormatInfo("Custom Format", "CUSTOM", "-")]
    [FormatSchema(typeof(Schemas.CustomSchema))]
    public class CustomFormat : TextFormat
    {
        #region Variables
        /// <summary>
        /// All available fields
        /// </summary>
        private static string[] allFields = new string[]
        {
            "DateTime", "User", "Source Address", "Destination Address", "Site URL", "Referrer URL", "Category", 
            "User Agent", "Source Port", "Destination Port", "Status Code", "Action", "Sender", "Recipient", "Subject",
            "Rule", "Message"
        };

        /// <summary>
        /// Contains all locations.
        /// All fields go in sequential order similar to the ese loader. (-1 is undefined)
        /// </summary>
        private int[] allLocations = new int[allFields.Length];

        /// <summary>
        /// The current log format performing the io.
        /// </summary>
        protected CustomSchema current;

        /// <summary>
        /// The highest assigned value, thus the specifier of how many fields exist in a given string.
        /// </summary>
        private int highestAssignedValue;

        /// <summary>
        /// Number of fields expected in each log entry.
        /// </summary>
        private int fieldCount;

        /// <summary>
        /// The delimiter separating each field.
        /// </summary>
        private string delimiter;

        /// <summary>
        /// Whether the log has been configured properly.
        /// </summary>
        private bool loaderSetup;

        /// <summary>
        /// Whether to remove the quotes around the log lines.
        /// </summary>
        private bool quoteEncaped;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of CustomFormat.
        /// </summary>
        public CustomFormat()
            : base()
        {
            // Parse refuses every line until configuration sets this flag.
            loaderSetup = false;
            fieldCount = 10;
            quoteEncaped = true;
            delimiter = ";";

            // Every field starts unmapped, so a new instance extracts nothing until locations are
            // assigned.
            for (int i = 0; i < allLocations.Length; i++)
            {
                allLocations[i] = -1;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets which object is currently being used by the format. This should be used in any recovery options (on error)
        /// to allow the loader to continue.
        /// </summary>
        public override object Current
        {
            get { return current; }
        }
        #endregion
        #region Highest assigned value
        /// <summary>
        /// Gets or sets the highest assigned value.
        /// </summary>
        public int HighestAssignedValue
        {
            get { return highestAssignedValue; }
            set { highestAssignedValue = value; }
        }
        #endregion
        #region Field Count
        /// <summary>
        /// Gets the expected number of fields in each log entry.
        /// </summary>
        public int FieldCount
        {
            get { return fieldCount; }
            set { fieldCount = value; }
        }
        #endregion
        #region Delimiter
        /// <summary>
        /// Gets the delimiter used by this log.
        /// </summary>
        public string Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; }
        }
        #endregion
        #region Remove Quotes
        /// <summary>
        /// Gets whether quotes encase each log entry.
        /// </summary>
        public bool QuoteEncaped
        {
            get { return quoteEncaped; }
            set { quoteEncaped = value; }
        }
        #endregion

        #region Functionality
        #region GetFields()
        /// <summary>
        /// Gets every continuous (escaped by quotes) field of a string.
        /// </summary>
        /// <param name="line">the line to parse.</param>
        /// <returns>a string array containing the line parsed.</returns>
        public string[] GetFields(string line)
        {
            string[] fields;

            if (QuoteEncaped)
                fields = LoaderSupport.ExtractQuotes(line.Trim(), delimiter);
            else
                fields = LoaderSupport.ExtractStrings(line.Trim(), delimiter);
            // Reading a sample line also overwrites FieldCount with the number of fields found in
            // it.
            this.fieldCount = fields.Length;
            return fields;
        }
        #endregion
        #region Edit
        public override BlankForm Edit()
        {
            return new CustomConfigForm(this);
        }
        #endregion
        #region Open()
        /// <summary>
        /// Opens this loader, using the current ConnectionString and fileLookup properties to read the file.
        /// </summary>
        /// <returns>true if successful.</returns>
        public override bool Open()
        {
            current = new CustomSchema();

            return base.Open();
        }
        #endregion
        #region Close()
        /// <summary>
        /// Closes the loader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            current = null;
        }
        #endregion
        #region Detect()
        /// <summary>
        /// Detects if this data format can parse the existing connection string's files.
        /// </summary>
        /// <returns></returns>
        public override bool Detect()
        {
            return true;
        }
        #endregion
        #endregion

        #region Methods
        #region AllFields
        /// <summary>
        /// Gets all available fields in this loader's scope.
        /// </summary>
        public string[] AllFields
        {
            get { return allFields; }
        }

        /// <summary>
        /// Gets the location of all available fields.
        /// </summary>
        public int[] AllLocations
        {
            get { return allLocations; }
            set { allLocations = value; }
        }
        #endregion
        #region Loader Configured
        /// <summary>
        /// Gets whether the loader has been configured.
        /// </summary>
        public bool LoaderSetup
        {
            get { return loaderSetup; }
            set { loaderSetup = value; }
        }
        #endregion
        #region Write
        /// <summary>
        /// Serializes this object.
        /// </summary>
        /// <param name="writer">the xml writer to use.</param>
        public override void Write(XmlWriter writer)
        {
            base.Write(writer);

            writer.WriteElementString("FieldCount", FieldCount.ToString());
            writer.WriteElementString("LoaderSetup", LoaderSetup.ToString());
            writer.WriteElementString("QuoteEncaped", QuoteEncaped.ToString());
            writer.WriteElementString("Delimiter", Delimiter);
            writer.WriteElementString("HighestAssignedValue", HighestAssignedValue.ToString());

            XmlSupport.WriteIntArray(writer, "AllLocations", AllLocations);
        }
        #endregion
        #region Read
        /// <summary>
        /// Deserializes the current object.
        /// </summary>
        /// <param name="reader">the xml reader to use.</param>
        public override void Read(XmlReader reader)
        {
            base.Read(reader);

            // Settings are read only if the next element is FieldCount, which lets older saved
            // data without them still load. Their order must match the order used in Write.
            if (reader.NodeType != XmlNodeType.EndElement && reader.Name == "FieldCount")
            {
                FieldCount = int.Parse(reader.ReadElementString("FieldCount"));
                LoaderSetup = bool.Parse(reader.ReadElementString("LoaderSetup"));
                QuoteEncaped = bool.Parse(reader.ReadElementString("QuoteEncaped"));
                Delimiter = reader.ReadElementString("Delimiter");
                HighestAssignedValue = int.Parse(reader.ReadElementString("HighestAssignedValue"));

                AllLocations = XmlSupport.ReadIntArray(reader, "AllLocations");
            }

            // An empty delimiter is replaced with a space.
            if (Delimiter == "")
                Delimiter = " ";
        }
        #endregion
        #region Parse
        /// <summary>
        /// Parses a single line from the current log file and inserts the information into the current object.
        /// </summary>
        /// <param name="line">the line that needs parsing.</param>
        /// <returns>true if a value is returned from the current variable. False if otherwise.</returns>
        protected override bool Parse(string line)
        {
            // This is a fatal issue instead of a per-line one, because no line can be parsed until
            // the fields are configured.
            if (!loaderSetup)
                return Issues.AddFatal("Loader has not been configured in the advanced section.");
            if (line == "")
                return false;

            // The record is reset for each line, so fields left unmapped do not keep values from
            // the previous line.
            current.FillEmpty();

            IPAddress ip;
            
            string[] fields = LoaderSupport.ExtractQuotesOrJustStrings(line.Trim(), delimiter, QuoteEncaped);
            // This checks the count against highestAssignedValue only. A location equal to the
            // field count would still be out of range, so this value must be larger than every
            // assigned location.
            if (fields.Length < highestAssignedValue)
                return Issues.AddFieldCountIssue(highestAssignedValue, fields.Length, line);

            #region Remove Null (-)
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i] == "-")
                    fields[i] = "";
            }
            #endregion

            if (allLocations[0] != -1)
            {
                DateTime dt = DateTime.MinValue;
                // The standard date formats are tried first, then the C asctime layout, before the
                // line is rejected.
                if (!TryDateTime(fields[allLocations[0]], out dt))
                {
                    if (!LoaderSupport.TryCAscTime(fields[allLocations[0]], out dt))
                        return Issues.AddIssue("DateTime", fields[allLocations[0]], line);
                }
                current.DateTime = dt;
            }
            if (allLocations[1] != -1)
                current.User = fields[allLocations[1]];
            if (allLocations[2] != -1)
            {
                if (!IPAddress.TryParse(fields[allLocations[2]], out ip))
                    return Issues.AddIssue("Source Address", fields[allLocations[2]], line);
                else
                    current.SourceAddress = ip;
            }
            if (allLocations[3] != -1)
            {
                if (!IPAddress.TryParse(fields[allLocations[3]], out ip))
                    return Issues.AddIssue("Destination Address", fields[allLocations[3]], line);
                else
                    current.DestinationAddress = ip;
            }
            if (allLocations[4] != -1)
                current.SiteURL = WebAddress.Parse(fields[allLocations[4]]);

            if (allLocations[5] != -1)
                current.Referrer = WebAddress.Parse(fields[allLocations[5]]);

            if (allLocations[6] != -1)
                current.Category = fields[allLocations[6]];

            if (allLocations[7] != -1)
                current.UserAgent = fields[allLocations[7]];

            int dump = 0;
            if (allLocations[8] != -1)
            {
                // The value is checked with TryParse and then parsed a second time with int.Parse,
                // so the stored value matches the one that was validated.
                if (!int.TryParse(fields[allLocations[8]], out dump))
                    return Issues.AddIssue("Source Port", fields[allLocations[8]], line);
                else
                    current.SourcePort = int.Parse(fields[allLocations[8]]);
            }
            if (allLocations[9] != -1)
            {
                if (!int.TryParse(fields[allLocations[9]], out dump))
                    return Issues.AddIssue("Destination Port", fields[allLocations[9]], line);
                else
                    current.DestinationPort = int.Parse(fields[allLocations[9]]);
            }

            if (allLocations[10] != -1)
            {
                if (!int.TryParse(fields[allLocations[10]], out dump))
                    return Issues.AddIssue("Status Code", fields[allLocations[10]], line);
                else
                    current.StatusCode = int.Parse(fields[allLocations[10]]);
            }

            if (allLocations[11] != -1)
                current.Action = fields[allLocations[11]];

            if (allLocations[12] != -1)
                current.Sender = fields[allLocations[12]];

            if (allLocations[13] != -1)
                current.Recipient = fields[allLocations[13]];

            if (allLocations[14] != -1)
                current.Subject = fields[allLocations[14]];

            if (allLocations[15] != -1)
                current.Rule = fields[allLocations[15]];

            if (allLocations[16] != -1)
                current.Message = fields[allLocations[16]];

            return true;
        }
        #endregion
        #endregion
    }
}
