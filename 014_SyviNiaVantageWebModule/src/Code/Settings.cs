using System.Collections;
using System.Collections.Generic;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using static SyviNia.Library.Sizing;
using static SyviNia.Library.WebAccess;
using System;
using System.Xml;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// Encapsulates all the settings relevant to the Web module.
	/// </summary>
	public class Settings : ISyviNiaXml
	{
		/// <summary>
		/// Construct a new empty set of settings.
		/// </summary>
		public Settings()
		{
			properties = new PropertyBag();
			webColors = new WebColors();
		}

		/// <summary>
		/// Construct a new set of settings from an XML file.
		/// </summary>
		/// <param name="reader">The reader containing the XML file.</param>
		public Settings(XmlReader reader)
			: this()
		{
			Read(reader);
		}

		/// <summary>
		/// Set the default settings.
		/// </summary>
		public void Defaults()
		{
			Properties["Configured"] = false;
			Properties["Style"] = "Default";
			Properties["AdminUser"] = "admin";
			// The stored value is the result of Passwords.Store on the pair "admin" and "syvinia",
			// not the plain password text.
			Properties["AdminPass"] = VantageWeb.Passwords.Store("admin", "syvinia");
			Properties["TransferMode"] = TransferMechanism.DataPort.ToString();
			Properties["TransferDataPort"] = 47100;
			Properties["TransferShareLocation"] = @"\\server\share";
			Properties["AuthMode"] = AuthenticationMechanism.BuiltIn.ToString();
			Properties["IpkiField"] = "SUBJECTCN";
			Properties["IpkiExtension"] = "";
			Properties["IpkiExtensionField"] = "";
			Properties["LogoFileName"] = "";
			Properties["WelcomeText"] = VantageWeb.Localize("Welcome.DefaultIntroduction");
			Properties.SetInt32("ProxyMode", (int)ProxyMode.PerApplicationProxy);
			Properties.SetString("ProxyHost", "");
			Properties.SetInt32("ProxyPort", 8080);
			Properties.SetInt32("ProxyAuthMode", (int)ProxyAuthMode.ProxyDefault);
			Properties.SetString("ProxyAuthUsername", "");
			Properties.SetString("ProxyAuthPassword", "");
			Properties.SetString("ProxyAuthDomain", "");
			Properties.SetBoolean("PerformanceEnableMultithreading", false);
			// The default scales with the machine, so a host with 4 processors gets 8 threads.
			Properties.SetInt32("PerformanceThreadCount", Environment.ProcessorCount * 2);
			Properties.SetInt32("UnitsOfMemory", (int)SizeUnits.MB);
			Properties["Logging"] = true;
			Properties["LoggingPeriod"] = 7;
			Properties["Culling"] = false;
			// This is written with the current culture's date format, and LastCull is kept as that
			// string.
			Properties["LastCull"] = DateTime.Now.Date.ToString();

			DelegateAdmins.Clear();

			AnonymousIncludes.Clear();
			AnonymousIncludes.Add("User");
			AnonymousIncludes.Add("Sender");
			AnonymousIncludes.Add("Recipient");
			AnonymousExcludes.Clear();
			AnonymousExcludes.Add("User Agent");

			// Without this reset the previous base colour survives Defaults, since WebColors is
			// not replaced here.
			WebColors.BaseColor = VantageWeb.Badge.DefaultColor;
		}

        /// <summary>
        /// Get the general properties
        /// </summary>
        public PropertyBag Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Get the web colors property.
		/// </summary>
		public WebColors WebColors
		{
			get { return webColors; }
			set { webColors = value; }
		}

		/// <summary>
		/// Get delegated admins.
		/// </summary>
		public List<string> DelegateAdmins
		{
			get { return delegateAdmins; }
		}

		/// <summary>
		/// Get anonymous includes.
		/// </summary>
		public List<string> AnonymousIncludes
		{
			get { return anonymousIncludes; }
			set { anonymousIncludes = value; }
		}

		/// <summary>
		/// Get anonymous excludes.
		/// </summary>
		public List<string> AnonymousExcludes
		{
			get { return anonymousExcludes; }
			set { anonymousExcludes = value; }
		}

		/// <summary>
		/// Get or set the authentication mode.
		/// </summary>
		public AuthenticationMechanism AuthMode
		{
			get {
				// Enum.Parse throws if the stored string is missing or does not name an
				// AuthenticationMechanism member.
				return (AuthenticationMechanism)Enum.Parse(typeof(AuthenticationMechanism), (string)properties["AuthMode"]);
			}
			set
			{
				properties["AuthMode"] = value.ToString();
			}
		}

		/// <summary>
		/// Get or set the transfer mode.
		/// </summary>
		public TransferMechanism TransferMode
		{
			get
			{
				// Enum.Parse throws if the stored string is missing or does not name a
				// TransferMechanism member.
				return (TransferMechanism)Enum.Parse(typeof(TransferMechanism), (string)properties["TransferMode"]);
			}
			set
			{
				properties["TransferMode"] = value.ToString();
			}
		}

		/// <summary>
		/// Get or set the transfer data port.
		/// </summary>
		public int TransferDataPort
		{
			// When the key is absent, 47100 is returned, which matches the value set in Defaults.
			get { return properties.GetInt32("TransferDataPort", 47100); }
			set { properties.SetInt32("TransferDataPort", value); }
		}

		/// <summary>
		/// Get or set the transfer share location.
		/// </summary>
		public string TransferShareLocation
		{
			get { return properties.GetString("TransferShareLocation"); }
			set { properties.SetString("TransferShareLocation", value); }
		}

		/// <summary>
		/// Get or set the logo image.
		/// </summary>
		public string LogoFileName
		{
			get { return properties.GetString("LogoFileName"); }
			set { properties.SetString("LogoFileName", value); }
		}

		/// <summary>
		/// Get or set the enabledness of logging.
		/// </summary>
		public bool Logging
		{
			get { return properties.GetBoolean("Logging", true); }
			set { properties.SetBoolean("Logging", value); }
		}

		/// <summary>
		/// Get or set the logging period.
		/// </summary>
		public int LoggingPeriod
		{
			get { return properties.GetInt32("LoggingPeriod", 7); }
			set { properties.SetInt32("LoggingPeriod", value); }
		}

		/// <summary>
		/// Get or set whether log culling is enabled.
		/// </summary>
		public bool Culling
		{
			get { return properties.GetBoolean("Culling", false); }
			set { properties.SetBoolean("Culling", value); }
		}

		/// <summary>
		/// Get or set the date of the last cull.
		/// </summary>
		public string LastCull
		{
			get { return properties.GetString("LastCull"); }
			set { properties.SetString("LastCull", value); }
		}

		/// <summary>
		/// Propagate the settings throughout the necessary areas of the application.
		/// </summary>
		public void Propagate()
		{
			// Set the proxy server settings
			ProxySettings.Mode = (ProxyMode)Properties.GetInt32("ProxyMode");
			ProxySettings.Host = Properties.GetString("ProxyHost");
			ProxySettings.Port = Properties.GetInt32("ProxyPort");
			ProxySettings.AuthMode = (ProxyAuthMode)Properties.GetInt32("ProxyAuthMode");
			ProxySettings.Username = Properties.GetString("ProxyAuthUsername");
			try
			{
				// If decoding throws, the stored text is used as the password as it stands, so a
				// value that was never encoded still works.
				ProxySettings.Password = RollingEncryption.Decode(
					Properties.GetString("ProxyAuthPassword"),
					CryptoKeys.Common);
			}
			catch
			{
				ProxySettings.Password = Properties.GetString("ProxyAuthPassword");
			}
			ProxySettings.Domain = Properties.GetString("ProxyAuthDomain");

			// Set the performance settings
			PerformanceSettings.MemoryUsageMode = MemoryUsageMode.High;
			PerformanceSettings.UseThreading = Properties.GetBoolean("PerformanceEnableMultithreading", false);
			VantageWeb.UnitsOfMemory = (SizeUnits)Properties.GetInt32("UnitsOfMemory");
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Read an XML settings file into this object.
		/// </summary>
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("Settings");

			// Each case must advance the reader past its element; the default case skips unknown
			// elements, and without that the loop would never end.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "propertyBag":
						// Loaded entries are merged over the existing bag, so keys that the file
						// lacks keep their current values.
						foreach (DictionaryEntry de in new PropertyBag(reader))
						{
							properties[(string)de.Key] = de.Value;
						}
                        // This throws if "Style" is absent both from the file and from the bag.
                        if (properties["Style"].ToString() == "Vantage2")
                        {
                            // convert old setting
                            properties["Style"] = "Default";
                        }
                        break;
					case "WebColors":
						webColors.Read(reader);
						break;
					case "DelegateAdmins":
						// These lists are replaced wholesale, so a list element present in the
						// file overrides any values set before Read.
						delegateAdmins = new List<string>(XmlSupport.ReadArray<string>(reader, "DelegateAdmins"));
						break;
					case "AnonymousIncludes":
						anonymousIncludes = new List<string>(XmlSupport.ReadArray<string>(reader, "AnonymousIncludes"));
						break;
					case "AnonymousExcludes":
						anonymousExcludes = new List<string>(XmlSupport.ReadArray<string>(reader, "AnonymousExcludes"));
						break;
					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Write this object to an XML settings file.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Settings");

			properties.Write(writer);
			// The element names must match the case labels in Read for a round trip to work.
			XmlSupport.WriteArray<string>(writer, "DelegateAdmins", DelegateAdmins.ToArray());
			XmlSupport.WriteArray<string>(writer, "AnonymousIncludes", anonymousIncludes.ToArray());
			XmlSupport.WriteArray<string>(writer, "AnonymousExcludes", anonymousExcludes.ToArray());
			webColors.Write(writer);

			writer.WriteEndElement();
		}

		public bool CanLogin(Person user)
		{
			// Access depends only on the "Web Module" permission being exactly Allow.
			return VantageWeb.Permissions[VantageWeb.Organization, user, "Web Module"] == PermissionMode.Allow;
		}

		#endregion

		#region Private members
		/// <summary>
		/// The generic properties property bag.
		/// </summary>
		PropertyBag properties;

		/// <summary>
		/// The web module color settings.
		/// </summary>
		WebColors webColors;

		private List<string> delegateAdmins = new List<string>();

		private List<string> anonymousIncludes = new List<string>();

		private List<string> anonymousExcludes = new List<string>();
		#endregion
	}
}
