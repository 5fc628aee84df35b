#region Using Directives

using System;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Common Log Format parser for Novell Volera Proxy Servers.
	/// </summary>
	[Serializable]
    [DisplayName("Volera Common Log")]
	public class NovellVoleraCommonLogSchema : WebSchema, ICloneable
	{
		#region Fields (5) 

        /// <summary>
        /// These fields start as "" rather than null. A record whose log line lacks a value
        /// therefore reads back as an empty string.
        /// </summary>
        private string access = "";
        private string category = "";
		/// <summary>
		/// The two rule values default to 0. A record without them cannot be told apart from one
		/// that logged an actual zero.
		/// </summary>
		private int ruleOne;
		private int ruleTwo;
        private string shortSiteName = "";

		#endregion Fields 

		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="NovellVoleraCommonLogSchema"/> class.
		/// </summary>
		public NovellVoleraCommonLogSchema() {}

		#endregion Constructors 

		#region Methods 

        /// <summary>
        /// The base state is copied first, then this type's five fields. A field added to this
        /// class must also be copied here, or clones will hold its default.
        /// </summary>
        public override object Clone()
		{
			NovellVoleraCommonLogSchema schema =
				new NovellVoleraCommonLogSchema();
			Clone(schema);
			// Strings are immutable, so sharing the same instance between original and copy is
			// harmless.
			schema.access = this.access;
			schema.category = this.category;
			schema.ruleOne = this.ruleOne;
			schema.ruleTwo = this.ruleTwo;
			schema.shortSiteName = this.shortSiteName;
			
			return schema;
		}

		#endregion Methods 

		#region Properties 

		/// <summary>
		/// Gets or sets the <see cref="access"/> property.
		/// </summary>
		/// <value>The value of <see cref="access"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [ImageName("Management")]
		[Description("Level of access given to the request.")]
		public string Access
		{
			get { return this.access; }
			set { this.access = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="category"/> property.
		/// </summary>
		/// <value>The value of <see cref="category"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [ImageName("Category")]
		[Description("What category the logging device has specified it as.")]
		public string Category
		{
			get { return this.category; }
			set { this.category = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ruleOne"/> property.
		/// </summary>
		/// <value>The value of <see cref="ruleOne"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [DisplayName("Rule 1")]
        [ImageName("Rule")]
		[Description("Random field name for an integer value here.")]
		public int RuleOne
		{
			get { return this.ruleOne; }
			set { this.ruleOne = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ruleTwo"/> property.
		/// </summary>
		/// <value>The value of <see cref="ruleTwo"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [DisplayName("Rule 2")]
        [ImageName("Rule")]
		[Description("Random field name for an integer value here.")]
		public int RuleTwo
		{
			get { return this.ruleTwo; }
			set { this.ruleTwo = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="shortSiteName"/> property.
		/// </summary>
		/// <value>The value of <see cref="shortSiteName"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
        [DisplayName("Destination Host")]
        [ImageName("Computer")]
        [Description("The destination host of the request.")]
		public string ShortSiteName
		{
			get { return this.shortSiteName; }
			set { this.shortSiteName = value; }
		}

		#endregion Properties 
	}
}
