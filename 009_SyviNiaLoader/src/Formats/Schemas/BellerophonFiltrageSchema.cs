#region Using Directives

using System;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// A schema for parsing the custom log format of Bellerophon filtrage/IP proxy.
	/// </summary>
	[Serializable]
    [DisplayName("Bellerophon Filtrage/IP")]
    [FallbackSummary("User", "Combination of Username and Source IP", new string[] { "[User]", "[SourceIPPort.Address.ToString]" }, typeof(string), "User")]
	public class BellerophonFiltrageSchema : NetworkSchema
    {
        #region Methods

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion Methods

		#region Fields (4) 

		// The fallback summary combines User with "[SourceIPPort.Address.ToString]", a property
		// this class does not declare.
		private string user = "";
		private string action = "";
        private string application = "";
		// Protocol is held as normalised text here.
		private string protocol = "";

		#endregion Fields 

		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="BellerophonFiltrageSchema"/> class.
		/// </summary>
		public BellerophonFiltrageSchema() {}

		#endregion Constructors 

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="user"/> property.
		/// </summary>
		/// <value>The value of <see cref="user"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [DisplayName("Username")]
		[ImageName("User")]
		[Description("The username as recorded in the log file")]
		public string User
		{
			get { return this.user; }
			set { this.user = value; }
		}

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
		[Description("Actions taken by the device.")]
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
		[Normalised]
		[ImageName("Application")]
		[Basic]
		public string Application
		{
			get { return this.application; }
			set { this.application = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="protocol"/> property.
		/// </summary>
		/// <value>The value of <see cref="protocol"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
		[ImageName("Protocol")]
		[Description("The protocol the traffic was logged on")]
		public string Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

		#endregion Properties 
	}
}
