#region Using Directives

using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// A schema for parsing the custom log format of Bellerophon URL proxy.
	/// </summary>
	[Serializable]
    [DisplayName("Bellerophon URL")]
    [FallbackSummary("User", "Combination of Username and Ordinateur IP", new string[] { "[User]", "[Computer.ToString]" }, typeof(string), "User")]
	public class BellerophonUrlSchema : WebSchema
    {
        #region Methods

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion Methods

		#region Fields (2) 

		// Action defaults to "" so that an empty column still yields a usable, normalised value.
		private string action = "";
		// Computer starts as IPHelper.Blank, not null, because the fallback summary reads
		// "[Computer.ToString]".
		private IPAddress computer = IPHelper.Blank;

		#endregion Fields 

		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="BellerophonUrlSchema"/> class.
		/// </summary>
		public BellerophonUrlSchema() {}

		#endregion Constructors 

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="action"/> property.
		/// </summary>
		/// <value>The value of <see cref="action"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
		[Basic]
		[ImageName("Action")]
		public string Action
		{
			get { return this.action; }
			set { this.action = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="computer"/> property.
		/// </summary>
		/// <value>The value of <see cref="computer"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>IPHelper.Blank</c>.</para>
		/// </remarks>
        [DisplayName("Ordinateur")]
		[Basic]
		[ImageName("Computer")]
		public IPAddress Computer
		{
			get { return this.computer; }
			set { this.computer = value; }
		}

		#endregion Properties 
	}
}
