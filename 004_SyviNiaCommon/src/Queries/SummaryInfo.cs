using System;

using SyviNia.Library;
using System.Xml;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Represents a schema and metadata (for UI) field that is configurable via XML.
	/// </summary>
    [Serializable]
    public class SummaryInfo : ColumnInfo, ISyviNiaXml
    {
		#region Construction

		/// <summary>
		/// Construct a new overlay instance.
		/// </summary>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
		/// <param name="type">A data type for for the column.</param>
        public SummaryInfo(string name, string description, string expression, Type type)
            : this(null, name, description, expression, type, true, null)
        {

        }

        /// <summary>
        /// Construct a new overlay instance.
        /// </summary>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="imageName">The name of the image for this attribute.</param>
        public SummaryInfo(string name, string description, string expression, Type type, string imageName)
            : this(null, name, description, expression, type, true, imageName)
        {

        }

		/// <summary>
		/// Construct a new instance.
		/// </summary>
		/// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        public SummaryInfo(Member member, string name, string description, string expression, Type type)
			: this(member, name, description, expression, type, member == null ? false : member.IsAdvanced)
		{
		}

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="imageName">The name of the image for this attribute.</param>
        public SummaryInfo(Member member, string name, string description, string expression, Type type, string imageName)
            : this(member, name, description, expression, type, member == null ? false : member.IsAdvanced, imageName)
        {
        }

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="advanced">Advanced, display only status for the column.</param>
        internal SummaryInfo(Member member, string name, string description, string expression, Type type, bool advanced)
            : this(member, name, description, expression, type, advanced, member == null ? false : member.IsIgnore, member == null ? 0 : member.MinLevel, false)
		{
		}

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="advanced">Advanced, display only status for the column.</param>
        /// <param name="imageName">The name of the image for this attribute.</param>
        internal SummaryInfo(Member member, string name, string description, string expression, Type type,
            bool advanced, string imageName)
            : this(member, name, description, expression, type, advanced, member == null ? false : member.IsIgnore,
                   member == null ? 0 : member.MinLevel, false, imageName)
        {
        }

		/// <summary>
		/// Construct a new instance.
		/// </summary>
		/// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
		/// <param name="type">A data type for for the column.</param>
		/// <param name="minLevel">A minimum visible level for this field.</param>
		internal SummaryInfo(Member member, string name, string description, string expression, Type type, int minLevel)
			: this(member, name, description, expression, type, member == null ? false : member.IsAdvanced, member == null ? false : member.IsIgnore, minLevel, false)
		{
		}

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="minLevel">A minimum visible level for this field.</param>
        /// <param name="imageName">The name of the image for this attribute.</param>
        internal SummaryInfo(Member member, string name, string description, string expression, Type type, int minLevel,
            string imageName)
            : this(member, name, description, expression, type, member == null ? false : member.IsAdvanced, member == null ? false : member.IsIgnore, minLevel, false, imageName)
        {
        }

		/// <summary>
		/// Construct a new overlay instance.
		/// </summary>
		/// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
		/// <param name="type">A data type for for the column.</param>
		/// <param name="advanced">Advanced, display only status for the column.</param>
		/// <param name="ignore">Ignore, hide status for the column entirely.</param>
		/// <param name="minLevel">
		/// The minimum security level a user must hold to see and use information stored in the column.
		/// For a list of valid security levels, see the <see cref="Security"/> class.
		/// </param>
		internal SummaryInfo(Member member, string name, string description, string expression, Type type, bool advanced, bool ignore, int minLevel, bool browsable)
            : this(member, name, description, expression, type, advanced, ignore, minLevel, browsable, null)
		{
		}

        /// <summary>
        /// Construct a new overlay instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="advanced">Advanced, display only status for the column.</param>
        /// <param name="ignore">Ignore, hide status for the column entirely.</param>
        /// <param name="minLevel">
        /// The minimum security level a user must hold to see and use information stored in the column.
        /// For a list of valid security levels, see the <see cref="Security"/> class.
        /// </param>
        /// <param name="imageName">The name of the image for this attribute.</param>
        internal SummaryInfo(Member member, string name, string description, string expression, Type type, bool advanced,
            bool ignore, int minLevel, bool browsable, string imageName)
            : base(member, name, description, expression, type, advanced)
        {
            // The base constructor used here derives usedMembers from member, so an overlay with
            // no member gets an empty list.
            this.minLevel = minLevel;
            this.browsable = browsable;
            this.imageName = imageName;
        }

        /// <summary>
        /// Builds a column from a fallback, restricted to allowedMembers. minLevel stays 0 and
        /// browsable stays false.
        /// </summary>
        internal SummaryInfo(FallbackSummaryAttribute fallback, string[] allowedMembers)
            : base(
                null, fallback.Name, fallback.Description, fallback.GetFallbackExpression(allowedMembers),
                FunctionParser.GetFieldNames(fallback.GetFallbackMembers(allowedMembers)), fallback.Type,
                fallback.Advanced, false)
        {
            this.imageName = fallback.ImageName;
        }

        /// <summary>
        /// usedMembers are taken from field names parsed from the summary's expression.
        /// </summary>
        internal SummaryInfo(SummaryAttribute summary, Type type)
            : base(
                null, summary.Name, summary.Description, summary.Expression,
                FunctionParser.GetFieldNames(FunctionParser.Parse(summary.Expression)), type,
                summary.Advanced, false)
        {
            this.imageName = summary.ImageName;
        }


        /// <summary>
        /// Construct an instance from XML.
        /// </summary>
        /// <param name="reader">XML reader containing pointing to a new element. The position will be advanced.</param>
        /// <exception cref="ArgumentException">
        /// Thrown if the XML <paramref name="reader"/> is not current on a valid element.
        /// </exception>
        public SummaryInfo(XmlReader reader)
        {
            // member is never set from XML, so Advanced and Ignore are false for instances read
            // this way.
            Read(reader);
        }
		#endregion

		/// <summary>
		/// Create a <see cref="Column"/> from this instance. The column will
		/// contain the <b>name</b> of this instance as it's <b>display</b> property, and the <b>expression</b>
		/// of this instance as it's <b>expression</b>.
		/// </summary>
		/// <returns>A new <see cref="Column"/> instance.</returns>
        public override Column ToColumn()
        {
            // The column's display is the name and its expression is the expression; no other
            // metadata is carried over.
            return new Column(expression, name);
        }
		#region Properties
		/// <summary>
		/// Minimum security level of this variable.
		/// </summary>
		protected int minLevel;

		/// <summary>
		/// Obtain the minimum security level required to see this variable.
		/// </summary>
		/// <remarks>
		/// this is taken out into a separate member instead of using the Member.Attribute property as
		/// it is often used in entirety otherwise (in composites for example) where their values may conflict.
		/// </remarks>
		public int MinLevel
		{
			// Checked with <= in Filter, so 0 is visible at every level.
			get { return minLevel; }
		}

        private bool browsable;

        /// <summary>
        /// Whether or not this SummaryInfo can be directly selected by the user in the query wizard.
        /// </summary>
        public bool Browsable
        {
            get { return browsable; }
            set { browsable = value; }
        }

        private string imageName;

        /// <summary>
        /// Image name that may be visible on a management site for this attribute.
        /// </summary>
        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }
        #endregion

		#region Overriden Methods
        /// <summary>
        /// Returns a string version of the column (the <b>name</b>).
        /// </summary>
        /// <returns>Column name.</returns>
        public override string ToString()
        {
            return name;
        }

        #region ISyviNiaXml Members

        /// <summary>
        /// Reads an XML structure describing this instance from the current position of the XML <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader">XML reader to load instance members from, advanced to next element.</param>
        /// <exception cref="ArgumentException">
        /// Thrown if the XML <paramref name="reader"/> is not current on a valid element.
        /// </exception>
        public void Read(XmlReader reader)
        {
            // Fields are reset so that attributes missing from the XML do not keep earlier values.
            // name, description and expression are not reset.
            if (reader.Name == "summaryInfo")
            {
                // Read attributes from XML
                type = null;
                minLevel = 0;
                imageName = null;
                while (reader.MoveToNextAttribute())
                {
                    switch (reader.Name)
                    {
                        case "name": name = reader.Value;
                            break;
                        case "description": description = reader.Value;
                            break;
                        case "expression": expression = reader.Value;
                            break;
                        case "type": type = XmlSupport.GetType(reader.Value);
                            break;
                        // An invalid number throws FormatException from int.Parse.
                        case "minLevel": minLevel = int.Parse(reader.Value);
                            break;
                        case "imageName": imageName = reader.Value;
                            break;
                    }
                }

                // Reset position
                reader.MoveToElement();
            }

            // Advance
            if (reader.IsEmptyElement) { reader.ReadStartElement("summaryInfo"); return; }
            // A non-empty element must contain no child nodes; ReadEndElement throws if anything
            // sits before the end tag.
            reader.ReadStartElement("summaryInfo");
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes an XML structure describing this instance to the provided <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">XML writer to output into.</param>
        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("summaryInfo");

            // WriteAttributeString omits or writes empty text for null values, so a null name
            // reads back as missing.
            writer.WriteAttributeString("name", name);
            writer.WriteAttributeString("description", description);
            writer.WriteAttributeString("expression", expression);
            writer.WriteAttributeString("type", XmlSupport.GetTypeString(type));
            
            // minLevel 0 and a null imageName are left out, which matches the defaults that Read
            // resets them to.
            if (minLevel != 0) writer.WriteAttributeString("minLevel", minLevel.ToString());
            if (imageName != null) writer.WriteAttributeString("imageName", imageName);
            
            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Compares with the parent class rules, and also compares the minimum level.
        /// </summary>
        /// <param name="obj">See base class.</param>
        /// <returns>See base class.</returns>
        public override bool Equals(object obj)
        {
            // The base check already rejects non-ColumnInfo objects. imageName and browsable are
            // not compared.
            if (!base.Equals(obj)) return false;
            if (!(obj is SummaryInfo)) return false;
            SummaryInfo si = (SummaryInfo)obj;
            if (minLevel != si.MinLevel) return false;
            return true;
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Equal objects have equal minLevel, so adding it to the hash keeps hashes consistent
            // with Equals.
            return base.GetHashCode() ^ minLevel.GetHashCode();
        }

        #endregion

		/// <summary>
		/// Check's the equality of two arrays of sumamry infos.
		/// </summary>
		/// <param name="a">The first info.</param>
		/// <param name="b">The second info.</param>
		/// <returns>Whether the arrays, both for being the same length and for each key, are the same.</returns>
		public static bool Equals(SummaryInfo[] a, SummaryInfo[] b)
		{
			// Two null arrays are unequal, and an element that is null throws.
			if (a == null || b == null) return false;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (!a[i].Equals(b[i])) return false;
			return true;
		}

        /// <summary>
		/// Filters a given array of info objects based on a level.
		/// </summary>
		/// <param name="summaries">Summaries to filter.</param>
		/// <param name="level">Minimum security level.</param>
        /// <returns>Filtered results.</returns>
		public static SummaryInfo[] Filter(SummaryInfo[] summaries, int level)
		{
			// Keeps the infos whose MinLevel is at most level, in their original order.
			return Filter(summaries, delegate(SummaryInfo info) { return info.MinLevel <= level; });
		}

        /// <summary>
        /// Filters a given array of info objects based on a predicate.
        /// </summary>
        /// <param name="summaries">Summaries to filter.</param>
        /// <param name="predicate">Predicate to filter by.</param>
        /// <returns>Filtered results.</returns>
        public static SummaryInfo[] Filter(SummaryInfo[] summaries, Predicate<SummaryInfo> predicate)
        {
            return Array.FindAll<SummaryInfo>(summaries, predicate);
        }

    }
}
