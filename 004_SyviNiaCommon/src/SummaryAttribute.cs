using System;
using System.Collections;
using System.Text;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to a schema to implement its custom summaries
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class SummaryAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new SummaryAttribute object.
		/// </summary>
		/// <param name="name">Friendly name of the summary.</param>
		/// <param name="description">A longer description containing information about the summary.</param>
		/// <param name="expression">Field expression that contains the value of the summary itself.</param>
		public SummaryAttribute(string name, string description, string expression) : this(name, description, expression, null)
		{
		}

		/// <summary>
		/// Initialises a new SummaryAttribute object.
		/// </summary>
		/// <param name="name">Friendly name of the summary.</param>
		/// <param name="description">A longer description containing information about the summary.</param>
		/// <param name="expression">Field expression that contains the value of the summary itself.</param>
		/// <param name="imageName">Name of the icon that represents the summary.</param>
		public SummaryAttribute(string name, string description, string expression, string imageName)
		{
			this.name = name;
			this.description = description;
			this.expression = expression;
			this.imageName = imageName;
		}

        /// <summary>
        /// Friendly name of the summary.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// A longer description containing information about the summary.
        /// </summary>
		public string Description
		{
			get
			{
				return description;
			}
		}

        /// <summary>
        /// Field expression that contains the value of the summary itself.
        /// </summary>
		public string Expression
        {
            get
            {
                return expression;
            }
        }

        /// <summary>
        /// Name of the icon that represents the summary.
        /// </summary>
        public string ImageName
        {
            get
            {
                return imageName;
            }
        }

        /// <summary>
        /// Whether the summary is advanced.
        /// </summary>
        public bool Advanced
        {
            get
            {
                return advanced;
            }
        }

		/// <summary>
		/// Verifies that the expression contained in the summary is valid.
		/// </summary>
		/// <param name="schema">Schema this summary is being applied to.</param>
		public Type Valid(Type schema, string[] allowedMembers)
		{
			// Any exception from parsing or verifying gives null, so callers test for null rather
			// than catch.
			try
			{
				return FunctionParser.Verify(FunctionParser.Parse(expression), schema);
			}
			catch
			{
				return null;
			}
		}

        private void SetData(string expression)
        {
            this.expression = expression;
        }

		string name, description, expression, imageName;
		private bool advanced;
	}


	/// <summary>
	/// Apply this attribute to a schema to implement its custom summaries
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public class SummaryOriginDomainAttribute : SummaryAttribute
	{
		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		public SummaryOriginDomainAttribute()
            : base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site])", "SiteDomain")
		{
		}
		
		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="domain">Name of the site field.</param>
		public SummaryOriginDomainAttribute(string domain)
            : base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([" + domain + "])", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="category">Name of the category field.</param>
		public SummaryOriginDomainAttribute(object category)
            : base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + category + "])", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="switchField">Name of the switch field.</param>
		/// <param name="referrer">Name of the referrer field.</param>
		public SummaryOriginDomainAttribute(string switchField, string referrer)
			: base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + switchField + "],[" + referrer + "])", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="statusCodeField">Name of the status code field.</param>
		/// <param name="categoryField">Name of the category field.</param>
		/// <param name="referrer">Name of the referrer field.</param>
		public SummaryOriginDomainAttribute(string statusCodeField, string categoryField, string referrer)
			: base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + statusCodeField + "],[" + categoryField + "],[" + referrer + "])", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="mimeField">Name of the mime type field.</param>
		/// <param name="switchField">Name of the switch field.</param>
		/// <param name="referrer">Name of the referrer field.</param>
		/// <param name="switcher">Switch flag passed to the expression.</param>
		public SummaryOriginDomainAttribute(string mimeField, string switchField, string referrer, bool switcher = true)
			: base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + mimeField + "],[" + switchField + "],[" + referrer + "]," + switcher + ")", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="mimeField">Name of the mime type field.</param>
		/// <param name="statusCodeField">Name of the status code field.</param>
		/// <param name="categoryField">Name of the category field.</param>
		/// <param name="referrer">Name of the referrer field.</param>
		public SummaryOriginDomainAttribute(string mimeField, string statusCodeField, string categoryField, string referrer)
			: base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + mimeField + "],[" + statusCodeField + "],[" + categoryField + "],[" + referrer + "])", "SiteDomain")
		{
		}

		/// <summary>
		/// Initialises a new SummaryOriginDomainAttribute object.
		/// </summary>
		/// <param name="mimeField">Name of the mime type field.</param>
		/// <param name="statusCodeField">Name of the status code field.</param>
		/// <param name="categoryField">Name of the category field.</param>
		/// <param name="categoryField2">Name of the second category field.</param>
		/// <param name="referrer">Name of the referrer field.</param>
		/// <param name="mimeExists">Whether the mime type field exists.</param>
		public SummaryOriginDomainAttribute(string mimeField, string statusCodeField, string categoryField, string categoryField2, string referrer, bool mimeExists = true)
			: base("Origin Domain", "A site field that has undergone a Sensible Site summary calculation", "SiteClean([Site],[" + mimeField + "],[" + statusCodeField + "],[" + categoryField + "],[" + categoryField2 + "],[" + referrer + "]," + mimeExists + ")", "SiteDomain")
		{
		}
	}


	/// <summary>
	/// Apply this attribute to a schema to define behaviour built on top of the fallback expression
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class FallbackSummaryAttribute : Attribute
	{
		/// <summary>
		/// Field expressions, tried in order. GetFallbackMembers matches them through
		/// FunctionParser.GetFieldName.
		/// </summary>
		private string[] members;
		/// <summary>
		/// Values that count as "no value" for a member, so the expression moves on to the next
		/// member. The default list includes the empty string, so an empty field also falls
		/// through.
		/// </summary>
		private string[] fallValues;
		private Type type;
		private string name, description, imageName;
		private bool advanced;

		/// <summary>
		/// Initialises a new FallbackSummaryAttribute object.
		/// </summary>
		/// <param name="name">Friendly name of the summary.</param>
		/// <param name="description">A longer description containing information about the summary.</param>
		/// <param name="members">Fields that enumerate all possible summary values.</param>
		/// <param name="type">Data type of the summary.</param>
		public FallbackSummaryAttribute(string name, string description, string[] members, Type type)
			: this(name, description, members, type, null)
		{
		}

		/// <summary>
		/// A string summary with no icon.
		/// </summary>
		public FallbackSummaryAttribute(string name, string description, string[] members)
			: this(name, description, members, typeof(string), null)
		{
		}

		/// <summary>
		/// The type first, then name, description and the members.
		/// </summary>
		public FallbackSummaryAttribute(Type type, string name, string description, params string[] members)
			: this(name, description, members, type, null)
		{
		}

		/// <summary>
		/// Initialises a new FallbackSummaryAttribute object.
		/// </summary>
		/// <param name="name">Friendly name of the summary.</param>
		/// <param name="description">A longer description containing information about the summary.</param>
		/// <param name="members">Fields that enumerate all possible summary values.</param>
		/// <param name="type">Data type of the summary.</param>
		/// <param name="imageName">Name of the icon that represents the summary.</param>
		public FallbackSummaryAttribute(string name, string description, string[] members, Type type, string imageName)
			: this(name, description, members, new string[] {"", "-", "Unknown", "anonymous", "N/A", "0.0.0.0", "No Authentication Required"}, type, imageName)
		{
		}

		/// <summary>
		/// Initialises a new FallbackSummaryAttribute object.
		/// </summary>
		/// <param name="name">Friendly name of the summary.</param>
		/// <param name="description">A longer description containing information about the summary.</param>
		/// <param name="members">Fields that enumerate all possible summary values.</param>
		/// <param name="fallValues">Values which indicate that a field is to be ignored.</param>
		/// <param name="type">Data type of the summary.</param>
		/// <param name="imageName">Name of the icon that represents the summary.</param>
		public FallbackSummaryAttribute(string name, string description, string[] members, string[] fallValues, Type type, string imageName)
		{
			this.name = name;
			this.description = description;
			this.members = members;
			this.fallValues = fallValues;
			this.type = type;
			this.imageName = imageName;
		}

        /// <summary>
        /// Friendly name of the summary.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// A longer description containing information about the summary.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
        }

        /// <summary>
        /// Field expression that contains all fields included in this summary.
        /// </summary>
        public string[] Members
        {
            get
            {
                return members;
            }
        }

        /// <summary>
        /// An array of strings of values which indicate the field is to be ignored.
        /// </summary>
        public string[] FallValues
        {
            get
            {
                return fallValues;
            }
        }

        /// <summary>
        /// Data type of the summary.
        /// </summary>
        public Type Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Name of the icon that represents the summary.
        /// </summary>
        public string ImageName
        {
            get
            {
                return imageName;
            }
        }

        /// <summary>
        /// Whether the fallback summary is advanced.
        /// </summary>
        public bool Advanced
        {
            get
            {
                return advanced;
            }
        }

		/// <summary>
		/// Keeps the members whose field name is in allowedMembers, in their original order. A null
		/// allowedMembers keeps all of them. Array.IndexOf compares exactly, so case matters.
		/// </summary>
		public string[] GetFallbackMembers(string[] allowedMembers)
		{
			ArrayList strings = new ArrayList();
			for(int i = 0; i < members.Length; i++)
			{
				if(allowedMembers == null || Array.IndexOf(allowedMembers, FunctionParser.GetFieldName(members[i])) > -1)
					strings.Add(members[i]);
			}

			return (string[])strings.ToArray(typeof(string));
		}

		/// <summary>
		/// With fall values {"", "-"} and members A, B, C the result is "iif(A != '' &amp;&amp; A
		/// != '-', A, iif(B != '' &amp;&amp; B != '-', B, C))". Two members give "iif(condA, A,
		/// B)", and one member gives "iif(true, A, A)", so the result is always an iif call.
		/// </summary>
		public string GetFallbackExpression(string[] allowedMembers)
		{
			// Construct the 'allowed' fall back members.
			string[] valid = GetFallbackMembers(allowedMembers);
			
			StringBuilder sExp = new StringBuilder();
			foreach(string s in fallValues)
			{
				// {0} is filled in later by String.Format, once for each member.
				sExp.Append("{0} != '");
				sExp.Append(s);
				sExp.Append("' && ");
			}
			// Drops the trailing " && ". An empty fallValues makes the length negative and throws,
			// before the members are checked.
			sExp.Length -= 4;
			string iif = sExp.ToString();

			// GetFallbackMembers always returns an array, so only the empty case applies; Valid
			// turns this exception into null.
			if(valid == null || valid.Length == 0)
				throw new InvalidOperationException("Invalid fallback expression");
			else if(valid.Length == 1)
				return String.Format("iif(true, {0}, {0})", valid[0]);
			else if(valid.Length == 2)
				return String.Format("iif({0}, {1}, {2})", String.Format(iif, valid[0]), valid[0], valid[1]);
			else
			{
				// Each member except the last opens a nested iif, and the last member becomes the
				// innermost else branch.
				StringBuilder sb = new StringBuilder("iif(");
				for(int i = 0; i < valid.Length - 1; i++)
				{
					sb.Append(String.Format(iif, valid[i]));
					sb.Append(", ");
					sb.Append(valid[i]);
					sb.Append(", iif(");
				}
				// Removes the "iif(" of the final ", iif(", leaving ", " before the last member.
				sb.Length -= 4;
				sb.Append(valid[valid.Length - 1]);
				// Closes the valid.Length - 1 nested iif calls; three members need two ')'.
				sb.Append(')', valid.Length - 1);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Verifies that the expression contained in the summary is valid.
		/// </summary>
		/// <param name="schema">Schema this summary is being applied to.</param>
		public Type Valid(Type schema, string[] allowedMembers)
		{
			try
			{
				// Any failure, including an empty member list or empty fallValues, gives null.
				return FunctionParser.Verify(FunctionParser.Parse(GetFallbackExpression(allowedMembers)), schema);
			}
			catch
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Apply this attribute to fields that should be excluded from auto analysis
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ExcludeAutoAnalysisAttribute : Attribute
	{
		/// <summary>
		/// Initialises a new ExcludeAutoAnalysisAttribute object.
		/// </summary>
		public ExcludeAutoAnalysisAttribute()
		{
		}
	}
}
