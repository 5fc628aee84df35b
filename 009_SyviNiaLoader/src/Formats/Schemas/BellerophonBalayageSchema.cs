#region Using Directives

using System;
using System.Net;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// A schema for parsing the custom log format of Bellerophon balayage proxy.
	/// </summary>
	[Serializable]
    [DisplayName("Bellerophon Balayage")]
	public class BellerophonBalayageSchema : UserSchema
    {
        #region Methods

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion Methods

		#region Fields (7) 

		/// <summary>
		/// None of these values is Summable. They are normalised text, apart from the IP address.
		/// </summary>
		private string installAgent = "";
		private string nameHost = "";
		private string stateAgent = "";
		/// <summary>
		/// The MAC address is kept as normalised text rather than a parsed address type.
		/// </summary>
		private string macAddress = "";
		/// <summary>
		/// The IP address defaults to IPHelper.Blank, so reading it never yields null unless a
		/// caller sets null.
		/// </summary>
		private IPAddress ipAddress = IPHelper.Blank;
		private string host = "";
		private string os = "";

		#endregion Fields 

		/// <summary>
		/// Constructs a default instance of the <see cref="BellerophonBalayageSchema"/> class.
		/// </summary>
		public BellerophonBalayageSchema() {}

		#region Properties 

		/// <summary>
		/// Gets or sets the <see cref="installAgent"/> property.
		/// </summary>
		/// <value>The value of <see cref="installAgent"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Install. Agent")]
		public string InstallAgent
		{
			get { return this.installAgent; }
			set { this.installAgent = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="nameHost"/> property.
		/// </summary>
		/// <value>The value of <see cref="nameHost"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Nom Hôte")]
		[ImageName("Computer")]
		public string NameHost
		{
			get { return this.nameHost; }
			set { this.nameHost = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="stateAgent"/> property.
		/// </summary>
		/// <value>The value of <see cref="stateAgent"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Etat Agent")]
		public string StateAgent
		{
			get { return this.stateAgent; }
			set { this.stateAgent = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="macAddress"/> property.
		/// </summary>
		/// <value>The value of <see cref="macAddress"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Adresse MAC")]
		[ImageName("NetworkCard")]
		public string MacAddress
		{
			get { return this.macAddress; }
			set { this.macAddress = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ipAddress"/> property.
		/// </summary>
		/// <value>The value of <see cref="ipAddress"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>IPHelper.Blank</c>.</para>
		/// </remarks>
        [DisplayName("Adresse IP")]
		[ImageName("Computer")]
		public IPAddress IPAddress
		{
			get { return this.ipAddress; }
			set { this.ipAddress = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="host"/> property.
		/// </summary>
		/// <value>The value of <see cref="host"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Hôte")]
		[ImageName("Computer")]
		public string Host
		{
			get { return this.host; }
			set { this.host = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="os"/> property.
		/// </summary>
		/// <value>The value of <see cref="os"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("OS")]
		[ImageName("OS")]
		public string OS
		{
			get { return this.os; }
			set { this.os = value; }
		}

		#endregion Properties 
	}
}
