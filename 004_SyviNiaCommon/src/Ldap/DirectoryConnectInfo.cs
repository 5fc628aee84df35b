namespace SyviNia.Common.Ldap
{
	using System;
	using SyviNia.Common;
	using SyviNia.Library;
	using System.Xml;

	/// <summary>
	/// Contains connection information for connecting to directory services.
	/// </summary>
	public class DirectoryConnectInfo : ISyviNiaStructuredXml, ICloneable
	{
		private DirectorySourceType sourceType = DirectorySourceType.Ldap;
		private string source = "";
		private int sourcePort = 389;
		private bool ssl = false;

		private bool anonymous = false;
		private string username = "";
		private string password = "";
		private string rootDN = "";

		/// <summary>
		/// Creates an instance of DirectoryConnectInfo.
		/// </summary>
		public DirectoryConnectInfo()
		{
			Clear();
		}

		/// <summary>
		/// Resets the instance values to default.
		/// </summary>
		public void Clear()
		{
			// These defaults must stay in step with the field initializers, since the constructor
			// and XmlPreRead both rely on this method.
			this.sourceType = DirectorySourceType.Ldap;
			this.source = "";
			this.anonymous = false;
			this.username = "";
			this.password = "";
			this.rootDN = "";
			this.sourcePort = 389;
			this.ssl = false;
		}

		/// <summary>
		/// Returns a string description of the connection information.
		/// </summary>
		public override string ToString()
		{
			// Credentials and port are left out; for example Ldap with source "dc01" and root DN
			// "dc=x" gives "ldap:dc01/dc=x".
			string s = "";
			switch (this.sourceType)
			{
				case DirectorySourceType.Ldap:
					s += "ldap:";
					break;

				case DirectorySourceType.Ldif:
					s += "ldif:";
					break;

				default:
					s = "unknown:";
					break;
			}

			if (this.source != "")
				s += source;
			else
				s += "unknown";

			if (this.rootDN != "")
				s += "/" + rootDN;

			return s;
		}

		/// <summary>
		/// Gets or sets the source type.
		/// </summary>
		public DirectorySourceType SourceType
		{
			get { return this.sourceType; }
			set { this.sourceType = value; }
		}

		/// <summary>
		/// Gets or sets the source.
		/// </summary>
		/// <remarks>The source contains either an LDAP url or a filename depending on the value of SourceType.</remarks>
		public string Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		/// <summary>
		/// Gets or sets the LDAP port.
		/// </summary>
		public int SourcePort
		{
			get { return this.sourcePort; }
			set { this.sourcePort = value; }
		}

		/// <summary>
		/// Gets or sets whether to use SSL.
		/// </summary>
		public bool Ssl
		{
			get { return this.ssl; }
			set { this.ssl = value; }
		}

		/// <summary>
		/// Gets or sets whether to use anonymous authentication.
		/// </summary>
		public bool Anonymous
		{
			get { return this.anonymous; }
			set { this.anonymous = value; }
		}

		/// <summary>
		/// Gets or sets the username for authentication.
		/// </summary>
		public string Username
		{
			get { return this.username; }
			set { this.username = value; }
		}

		/// <summary>
		/// Gets or sets the password for authentication.
		/// </summary>
		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}

		/// <summary>
		/// Gets or sets the root DN for searches.
		/// </summary>
		public string RootDN
		{
			get { return this.rootDN; }
			set { this.rootDN = value; }
		}

		/// <summary>
		/// Reads an attribute.
		/// </summary>
		/// <param name="reader">An XmlReader.</param>
		public void ReadAttribute(XmlReader reader)
		{
			// Attribute names not listed here are ignored, so their fields keep the values set by
			// XmlPreRead.
			switch (reader.Name)
			{
				case "SourceType":
					// Enum.Parse here is case-sensitive, and an unknown name throws; unlike the
					// credentials, this failure is not caught.
					this.sourceType = (DirectorySourceType)Enum.Parse(typeof(DirectorySourceType), reader.Value);
					break;

				case "Source":
					this.source = reader.Value;
					break;

				case "SourcePort":
					// int.Parse and bool.Parse throw on malformed text, so a bad SourcePort, SSL
					// or Anonymous attribute aborts the read.
					this.sourcePort = int.Parse(reader.Value);
					break;

				case "SSL":
					this.ssl = bool.Parse(reader.Value);
					break;

				case "Anonymous":
					this.anonymous = bool.Parse(reader.Value);
					break;

				case "Username":
					try
					{
						// A value that fails to decode is logged and left empty rather than
						// thrown, so reading continues and the credential comes back blank instead
						// of stopping the load.
						this.username = RollingEncryption.Decode(reader.Value, CryptoKeys.Common);
					}
					catch
					{
						System.Diagnostics.Trace.WriteLine("Unable to decrypt username while reading DirectoryConnectInfo");
						this.username = "";
					}
					break;

				case "Password":
					try
					{
						this.password = RollingEncryption.Decode(reader.Value, CryptoKeys.Common);
					}
					catch
					{
						System.Diagnostics.Trace.WriteLine("Unable to decrypt password while reading DirectoryConnectInfo");
						this.password = "";
					}
					break;

				case "RootDN":
					this.rootDN = reader.Value;
					break;
			}
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void ReadElement(XmlReader reader)
		{
		}

		/// <summary>
		/// Writes attributes.
		/// </summary>
		/// <param name="writer">An XmlWriter.</param>
		public void WriteAttributes(XmlWriter writer)
		{
			// These names must match the cases in ReadAttribute, including "SSL" for the Ssl
			// property; bool.ToString writes "True" or "False", which bool.Parse reads back.
			writer.WriteAttributeString("SourceType", this.sourceType.ToString());
			writer.WriteAttributeString("Source", this.source);
			writer.WriteAttributeString("Anonymous", this.anonymous.ToString());
			// Credentials are stored only in encoded form and must be decoded with the same key in
			// ReadAttribute.
			writer.WriteAttributeString("Username", RollingEncryption.Encode(this.username, CryptoKeys.Common));
			writer.WriteAttributeString("Password", RollingEncryption.Encode(this.password, CryptoKeys.Common));
			writer.WriteAttributeString("RootDN", this.rootDN);
			writer.WriteAttributeString("SourcePort", this.sourcePort.ToString());
			writer.WriteAttributeString("SSL", this.ssl.ToString());		
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void WriteElements(XmlWriter writer)
		{
		}

		/// <summary>
		/// Returns the element name.
		/// </summary>
		public string XmlElement{get{return "DirectoryConnectInfo";}}

        public void XmlPostRead()
        {
            
        }

        public void XmlPreRead()
        {
            // Resetting before a read means attributes missing from the XML fall back to defaults
            // rather than keeping values from an earlier read.
            Clear();
        }

        public object Clone()
        {
            // String fields are shared between the copies, which is harmless because strings are
            // immutable.
            return new DirectoryConnectInfo
            {
                SourceType = this.sourceType,
                Source = this.source,
                SourcePort = this.sourcePort,
                Anonymous = this.anonymous,
                Username = this.username,
                Password = this.password,
                RootDN = this.rootDN,
                Ssl = this.ssl
            };
        }
	}
}
