/*
 * Reads W3C extended logs. Lines starting with '#' are headers, and the #Fields header names the
 * columns. Other lines are split into values and stored by column name before the subclass's
 * Convert turns them into a hit. Detect reads only the leading header block, from a separate
 * stream, and checks Software and Version against globs taken from the W3Software and W3Version
 * attributes. The column list can also come from XML settings or SetW3CHeaderFields, so Open
 * resets the other headers but keeps the column list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Loader
{
    /// <summary>
    /// An attribute class to contain a list of specific software names that supports this format.
    /// This attribute may only be added once!
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class W3SoftwareAttribute : Attribute
    {
        private string[] names;

        public W3SoftwareAttribute(string name)
        {
            names = new string[] { name };
        }

        public W3SoftwareAttribute(params string[] names)
        {
            this.names = names;
        }

        public string[] Names
        {
            get { return this.names; }
        }
    }

    /// <summary>
    /// An attribute class to contain a specific version supported by this format.
    /// This attribute may only be added once!
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class W3VersionAttribute : Attribute
    {
        private string version;

        public W3VersionAttribute(string version)
        {
            this.version = version;
        }

        public string Version
        {
            get { return this.version; }
        }
    }

    /// <summary>
    /// A TextFormat based format for logs conforming to the W3C Extended log standard.
    /// </summary>
    [Serializable]
    public abstract class W3Format : TextFormat
    {
        private string w3HeaderDate;
        private string w3HeaderSoftware;
        private string w3HeaderVersion;
        /// <summary>
        /// Column names in file order; ParseLine and Verify need this list set before any data line
        /// arrives.
        /// </summary>
        private string[] w3HeaderFields;

        /// <summary>
        /// Starts as a space; Extract may switch it to a tab and back, and each switch persists for
        /// later lines.
        /// </summary>
        private string separator = " ";

        /// <summary>
        /// Qualifier characters passed to LoaderSupport.ExtractQualified when a line is split.
        /// </summary>
        private char[] fieldQualifiers = new char[] { '"', '[', ']' };
        /// <summary>
        /// Chooses a case-insensitive field dictionary. It is read only when the dictionary is
        /// created, so a change takes effect at the next Open.
        /// </summary>
        public bool IgnoreCase;

        /// <summary>
        /// Values of the current data line keyed by column name; created by Open or lazily by
        /// ParseLine, and dropped by Close.
        /// </summary>
        private Dictionary<string, string> fields;

        /// <summary>
        /// Called with the raw data line after its values are stored in fields, or with null for
        /// MultiHits calls.
        /// </summary>
        protected abstract bool Convert(string line);

        protected W3Format() : base()
        {
        }

        public override object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Without a W3Software attribute the format never matches. Otherwise the header block ends
        /// at the first line that does not start with '#', and a file with no such lines does not
        /// match.
        /// </summary>
        public override bool Detect()
        {
            W3SoftwareAttribute swAtt = (W3SoftwareAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(W3SoftwareAttribute));
            W3VersionAttribute verAtt = (W3VersionAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(W3VersionAttribute));

            Regex[] sw = (swAtt != null ? new Regex[swAtt.Names.Length] : null);

            if (sw != null)
                for (int i = 0; i < swAtt.Names.Length; i++)
                    sw[i] = GlobCompiler.Compile(swAtt.Names[i]);

            Regex ver = (verAtt != null ? GlobCompiler.Compile(verAtt.Version) : null);

            if (sw != null)
                try
                {
                    w3HeaderDate = null;
                    w3HeaderSoftware = null;
                    w3HeaderVersion = null;
                    w3HeaderFields = null;

                    // Reads from a stream of its own, so the loader's stream and reader do not
                    // move; that stream is disposed along with the StreamReader.
                    using (StreamReader rd = new StreamReader(this.GetStream()))
                    {
                        string line = null;
                        int count = 0;
                        while ((line = rd.ReadLine()) != null)
                            if (line.StartsWith("#", StringComparison.Ordinal))
                            {
                                count++;
                                // Parse fills the w3Header fields from each header line.
                                this.Parse(line);
                            }
                            else
                                break;

                        if (count == 0)
                            return false;

                        bool sVerified = false;
                        if (w3HeaderSoftware != null)
                            for (int i = 0; i < sw.Length; i++)
                                sVerified |= sw[i].IsMatch(w3HeaderSoftware);

                        // Matches when the file has no Software header or any glob matches it, and
                        // when no version is required or the Version header exists and matches.
                        // E.g. with Software globs but no W3Version attribute, a file whose
                        // #Software matches one glob is accepted whatever its version.
                        return ((w3HeaderSoftware == null | sVerified)
                          & (ver == null || w3HeaderVersion != null && ver.IsMatch(w3HeaderVersion)));
                    }
                }
                catch (Exception ex)
                {
                    this.Issues.Add(new Issue(ex));
                    return false;
                }
            else
                return false;
        }

        protected override bool Parse(string line)
        {
            // A null line comes from a MultiHits call and goes straight to Convert.
            if (line == null) return Convert(line);
            if (line.Length < 1) return false;

            if (line.StartsWith("#", StringComparison.Ordinal))
            {
                // Splits at the first colon only, so "#Version: 1.0" gives the name "Version" and
                // the value "1.0"; header lines without a colon are skipped.
                string[] parts = line.Split(new char[] { ':' }, 2);
                if (parts.Length == 2)
                {
                    ParseHeader(parts[0].Trim(new char[] { ' ', '#' }), parts[1].Trim());
                    this.Issues.AddDebug("INFO: W3C Headers", line);
                }
                // Header lines never count as hits.
                return false;
            }
            else
                return ParseLine(line);
        }

        public override void Read(System.Xml.XmlReader reader)
        {
            base.Read(reader);
            // The column list is restored only if the next element after the base settings is
            // HeaderFields; otherwise it is set to null.
            this.w3HeaderFields = reader.Name == "HeaderFields" ? XmlSupport.ReadArray<string>(reader, "HeaderFields") : null;
        }

        public override void Write(XmlWriter writer)
        {
            base.Write(writer);
            if (this.w3HeaderFields != null)
                XmlSupport.WriteArray(writer, "HeaderFields", this.w3HeaderFields);
        }

        protected string W3HeaderDate
        {
            get { return w3HeaderDate; }
        }

        protected string W3HeaderSoftware
        {
            get { return w3HeaderSoftware; }
        }

        protected string W3HeaderVersion
        {
            get { return w3HeaderVersion; }
        }

        protected string[] W3HeaderFields
        {
            get { return w3HeaderFields; }
        }

        /// <summary>
        /// Counts distinct column names with an ordinal, case-sensitive comparison, so date time
        /// date gives 2. The column list must be set first.
        /// </summary>
        public int UniqueHeaderFieldCount()
        {
            List<string> uniques = new List<string>();
            foreach (string item in w3HeaderFields)
            {
                if (!uniques.Contains(item)) uniques.Add(item);
            }

            return uniques.Count;
        }

        private void ParseHeader(string name, string value)
        {
            switch (name)
            {
                case "Date": w3HeaderDate = value; break;
                case "Software": w3HeaderSoftware = value; break;
                case "Version": w3HeaderVersion = value; break;
                // Other header names are ignored. #Fields goes through Extract, which can switch
                // the separator for the data lines that follow.
                case "Fields": w3HeaderFields = Extract(value); break;
            }
        }

        public override bool Open()
        {
            if (base.Open())
            {
                // The column list is left as is, so a list set by Read or SetW3CHeaderFields
                // survives Open.
                w3HeaderDate = null;
                w3HeaderSoftware = null;
                w3HeaderVersion = null;

                if (IgnoreCase)
                    this.fields = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                else
                    this.fields = new Dictionary<string, string>();

                return true;
            }
            else
                return false;
        }

        public override void Close()
        {
            // Requires a prior successful Open; otherwise fields is null.
            fields.Clear();
            fields = null;

            base.Close();
        }

        protected string Separator
        {
            get { return this.separator; }
            set { this.separator = value; }
        }

        public char[] FieldQualifiers
        {
            get { return fieldQualifiers; }
            set { fieldQualifiers = value; }
        }

        /// <summary>
        /// If the line yields one value, or a first value containing a tab, the separator flips
        /// between space and tab and the line is split again. E.g. "a\tb\tc" split by a space gives
        /// one value, so the separator becomes a tab and three values come back. Any other
        /// separator is kept and the split simply repeats.
        /// </summary>
        protected virtual string[] Extract(string line)
        {
            string[] values = LoaderSupport.ExtractQualified(line, separator, fieldQualifiers);

            if (values.Length == 1 || (values.Length >= 1 && values[0].Contains("\t")))
            {
                if (separator == " ")
                    separator = "\t";
                else if (separator == "\t")
                    separator = " ";
                values = LoaderSupport.ExtractQualified(line, separator, fieldQualifiers);
            }

            return values;
        }

        protected string this[string fieldName]
        {
            get
            {
                // A missing column reads as an empty string rather than throwing.
                return fields.ContainsKey(fieldName) ? fields[fieldName] : "";
            }
        }

        protected int IndexOfInHeader(string fieldName)
        {
            // Compares names exactly even when IgnoreCase is set, and returns -1 when the name is
            // absent.
            for (int i = 0; i < w3HeaderFields.Length; i++)
            {
                if (w3HeaderFields[i].Equals(fieldName)) return i;
            }

            return -1;
        }

        protected bool Has(string fieldName)
        {
            // Uses the dictionary's comparer, so it follows IgnoreCase.
            return fields.ContainsKey(fieldName);
        }

        /// <summary>
        /// A line whose value count fails Verify is reported through AddFieldCountIssue with the
        /// expected count, the actual count and the original line.
        /// </summary>
        private bool ParseLine(string line)
        {
            string[] values = Extract(line);

            if (Verify(values))
            {
                if (this.fields == null)
                    if (IgnoreCase)
                        this.fields = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    else
                        this.fields = new Dictionary<string, string>();

                // A later duplicate column name overwrites an earlier one. Columns without a value
                // get an empty string, which happens only when an overriding Verify accepts
                // shorter lines.
                for (int i = 0; i < w3HeaderFields.Length; ++i)
                    if (i < values.Length)
                        fields[w3HeaderFields[i]] = values[i];
                    else
                        fields[w3HeaderFields[i]] = "";

                // Convert gets the raw line; the split values are reached through the indexer.
                return Convert(line);
            }
            else
                return Issues.AddFieldCountIssue(w3HeaderFields.Length, values.Length, this.OriginalLogLine);
        }

        protected virtual bool Verify(string[] values)
        {
            // By default the counts must match exactly, e.g. 14 columns need 14 values.
            return (w3HeaderFields != null && values.Length == w3HeaderFields.Length);
        }

        /// <summary>
        /// Used to set the headers from the log when the log doesn't have the #Fields row at the beginning of the file (IIS has a few other headers in this file type as well but other headers don't give us the proper amount of info we'll need for working with this type)
        /// </summary>
        /// <param name="fields"></param>
        public void SetW3CHeaderFields(string[] fields)
        {
            // Strips spaces, double quotes and colons from both ends of each name, so "date":
            // becomes date. The caller's array is changed in place and kept, not copied.
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].Trim(new char[] { ' ', '"', ':' });
            }

            this.w3HeaderFields = fields;
            Issues.AddDebug("INFO: W3C Headers", this.OriginalLogLine);
        }

        public void AddHeaderField(string name)
        {
            // Copies the current list and appends to it, so the column list must already be set.
            List<string> headerFields = new List<string>(this.w3HeaderFields);
            headerFields.Add(name);

            this.w3HeaderFields = headerFields.ToArray();
        }

        public void RemoveLastHeaderField()
        {
            // Passes the index of the last column to LoaderSupport.RemoveAField and stores the
            // array it returns.
            this.w3HeaderFields = LoaderSupport.RemoveAField(this.w3HeaderFields, this.w3HeaderFields.Length - 1);
        }
    }
}
