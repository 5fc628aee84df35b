using System;

using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	/// <summary>
	/// Abstract base class for advanced <see cref="Column"/> subclasses.  Implementations
	/// of this class include (at present) <see cref="SummaryInfo"/>.
	/// </summary>
    public abstract class ColumnInfo
    {
        /// <summary>
        /// Construct a new base instance.
        /// </summary>
        protected internal ColumnInfo()
        {

        }

        /// <summary>
		/// Construct a new base instance.
		/// </summary>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
		/// <param name="usedMembers">
		/// Simple field names that are used in the expression, which are NOT processed at runtime by the query indexer (which otherwise picks them up automatically).
		/// For example, the managementURI is not discovered in the expression "IFNULL(managementUri, '')" because it is not statically bound.
		/// </param> 
        /// <param name="type">A data type for for the column.</param>
        protected internal ColumnInfo(string name, string description, string expression, string[] usedMembers, Type type)
            : this(null, name, description, expression, usedMembers, type, true, false)
        {
            
        }

        /// <summary>
        /// Construct a new base instance.
        /// </summary>
        /// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
        /// <param name="name">A unique name for the column.</param>
        /// <param name="description">A description of the column.</param>
        /// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="type">A data type for for the column.</param>
        /// <param name="advanced">Advanced, display only status for the column.</param>
        protected internal ColumnInfo(Member member, string name, string description, string expression, Type type, bool advanced)
            : this(member, name, description, expression, member == null ? new string[] {} : new string[] { member.Name }, type, advanced, member == null ? false : member.IsIgnore)
        {
        }

		/// <summary>
		/// Construct a new base instance.
		/// </summary>
		/// <param name="member">A <see cref="Member"/> object related to this column, or <b>null</b> to use this instance as a special column overlay.</param>
		/// <param name="name">A unique name for the column.</param>
		/// <param name="description">A description of the column.</param>
		/// <param name="expression">A string containing the result expression hosted in the column.</param>
        /// <param name="usedMembers">
        /// Simple field names that are used in the expression, which are NOT processed at runtime by the query indexer (which otherwise picks them up automatically).
        /// For example, the managementURI is not discovered in the expression "IFNULL(managementUri, '')" because it is not statically bound.
        /// </param> 
        /// <param name="type">A data type for for the column.</param>
		/// <param name="advanced">Advanced, display only status for the column.</param>
		/// <param name="ignore">Ignore, hide status for the column entirely.</param>
        protected internal ColumnInfo(Member member, string name, string description, string expression, string[] usedMembers, Type type, bool advanced, bool ignore)
        {
            // usedMembers may be an empty array, but no argument is copied or null-checked.
            this.member = member;
            this.usedMembers = usedMembers;
            this.name = name;
            this.description = description;
            this.expression = expression;
            this.type = type;
            this.advanced = advanced;
            this.ignore = ignore;
        }

        /// <summary>
        /// Create (if exists) a <see cref="Column"/> derivative from this instance.
        /// </summary>
        /// <returns>A newly created <see cref="Column"/> to use in a <see cref="QueryDefinition"/> .</returns>
        public abstract Column ToColumn();

        #region Properties
        /// <summary>
        /// Member object to use.
        /// </summary>
        protected Member member = null;

        /// <summary>
        /// Obtain the Member object related to this column, or <b>null</b> to use this instance as a special column overlay.
        /// </summary>
        public Member Member
        {
            get { return member; }
        }

		/// <summary>
		/// Lists only the field names the indexer cannot find by itself in the expression.
		/// </summary>
		private string[] usedMembers;

		/// <summary>
		/// Obtain the simple field names that are used in the expression, which are NOT processed at runtime by the query indexer (which otherwise picks them up automatically).
		/// For example, the managementURI is not discovered in the expression "IFNULL(managementUri, '')" because it is not statically bound.
		/// </summary>
		public string[] UsedMembers
		{
			get { return usedMembers; }
		}

        /// <summary>
        /// Backing store for Name field.
        /// </summary>
        protected string name;

        /// <summary>
        /// Obtain the unique name of the column.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Backing store for Description field.
        /// </summary>
        protected string description;

        /// <summary>
        /// Obtain the description for the column.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Backing store for Expression field.
        /// </summary>
        protected string expression;

        /// <summary>
        /// Obtain the result expression hosted by this column.
        /// </summary>
        public string Expression
        {
            get { return expression; }
        }

        /// <summary>
        /// Backing store for Type field.
        /// </summary>
        protected Type type;

        /// <summary>
        /// Obtain the data type for the column.
        /// </summary>
        public Type Type
        {
            get { return type; }
        }

        /// <summary>
        /// Backing store for Advanced field.
        /// </summary>
        protected bool advanced = false;

        /// <summary>
        /// Obtain whether the column should be treated as an 'advanced field'; this is only possible
        /// when the column is related to a member.
        /// </summary>
        public bool Advanced
        {
            // A column without a member is never advanced, whatever flag it was given.
            get { return member != null && advanced; }
        }

        /// <summary>
        /// Backing store for Ignore field.
        /// </summary>
        private bool ignore = false;

        /// <summary>
        /// Obtain whether the column should be completely ignored (that is, also hidden from advanced pages).
        /// </summary>
        public bool Ignore
        {
            // This reads member.IsIgnore, not the ignore field, so the ignore constructor argument
            // has no effect on this property.
            get { return member != null && member.IsIgnore; }
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Determines if this object is equal to another one according to <b>name</b>, <b>description</b>, <b>expression</b>
        /// and <b>type</b> comparison rules.
        /// </summary>
        /// <param name="obj">Object to compare against.</param>
        /// <returns>Whether or not the value in <paramref name="obj"/> is equal to this one according to fields described above.</returns>
        public override bool Equals(object obj)
        {
            // Invalid comparison anyway
            if ((obj as ColumnInfo) == null) return false;

            // Comparison covers name, description, expression and type; member, flags and
            // usedMembers are not compared.
            ColumnInfo info = (ColumnInfo)obj;

            // Verfiy name
            if (name != info.Name) return false;

            // Verfiy description
            if (description != info.Description) return false;

            // Verify expression
            if (expression != info.Expression) return false;

            // Verify type
            if (!type.Equals(info.Type)) return false;

            // type.Equals throws if this instance has no type, which can happen after XML reading
            // with no type attribute.
            return true;
        }

        /// <summary>
        /// Derive a hash code for this object, composed of hash codes of <b>name</b>, <b>description</b>, <b>expression</b>
        /// and <b>type</b> hash codes.
        /// </summary>
        /// <returns>Hash code for this object's data.</returns>
        public override int GetHashCode()
        {
            // Return primary key
            return name.GetHashCode() ^ description.GetHashCode() ^ expression.GetHashCode() ^ type.GetHashCode();
        }
        #endregion
    }
}
