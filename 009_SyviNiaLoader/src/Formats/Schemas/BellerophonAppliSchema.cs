#region Using Directives

using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
    /// A schema for parsing the custom log format of Bellerophon appli/reseau proxy.
	/// </summary>
	[Serializable]
    [DisplayName("Bellerophon Appli/Reseau")]
    [FallbackSummary("User", "Combination of Username and Ordinateur IP", new string[] { "[User]", "[Computer.ToString]" }, typeof(string), "User")]
	public class BellerophonAppliSchema : UserSchema
	{
        #region Methods

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion Methods
		#region Fields (4) 

		// All fields default to "" or IPHelper.Blank, so an unparsed column never reads back as
		// null.
		private string action = "";
        private string application = "";
		private string operation = "";
		// Computer starts as IPHelper.Blank because the fallback summary calls
		// "[Computer.ToString]" on it.
		private IPAddress computer = IPHelper.Blank;

		#endregion

        #region Constructors

        /// <summary>
        /// Constructs a default instance of the <see cref="BellerophonAppliSchema"/> class.
        /// </summary>
        public BellerophonAppliSchema() { }

        #endregion

        #region Properties (4)

        /// <summary>
		/// Gets or sets the <see cref="action"/> property.
		/// </summary>
		/// <value>The value of <see cref="action"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [ImageName("Action")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

        /// <summary>
        /// Gets or sets the <see cref="application"/> property.
        /// </summary>
        /// <value>The value of <see cref="application"/>.</value>
        /// <remarks>
        /// <para>Default value is <c>""</c>.</para>
        /// </remarks>
        [Basic]
        [Normalised]
        [ImageName("Application")]
        public string Application
        {
            get { return this.application; }
            set { this.application = value; }
        }

        /// <summary>
		/// Gets or sets the <see cref="operation"/> property.
		/// </summary>
		/// <value>The value of <see cref="operation"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Opération")]
		[ImageName("Operation")]
		public string Operation
		{
			get { return this.operation; }
			set { this.operation = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="computer"/> property.
		/// </summary>
		/// <value>The value of <see cref="computer"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>IPHelper.Blank</c>.</para>
		/// </remarks>
		[Basic]
        [DisplayName("Ordinateur")]
		[ImageName("Computer")]
		public IPAddress Computer
		{
			get { return this.computer; }
			set { this.computer = value; }
		}

		#endregion Properties 
	}
}
