using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// The user's registration details and licence state: the trial start (encoded), the unlock
	/// code and the registration code written by the registration routines. Stored as an XML file
	/// named NormalSubpath, machine-wide under NormalGlobal and per user under NormalLocal.
	/// The product counts as registered only when Code matches the details encoded with the
	/// registration key; the trial lasts the badge's "Registration.Period" days from the encoded
	/// install date, and a missing or unreadable install date counts as expired.
	/// </summary>
	public class RegistrationInfo
	{
		private BadgeInfo badge;

		private string username = "";
		private string company = "";
		private string serial = "";
		private string email = "";
		private string address1 = "";
		private string address2 = "";
		private string city = "";
		private string state = "";
		private string postcode = "";
		private string country = "";
		private string phone = "";
		private string fax = "";
		private string unlock = "";
		private string code = "";
		private DateTime restricted = DateTime.MaxValue;
		private int userLevel = 0;
		private int regPage = 0;
		private bool submit = false;

		/// <summary>
		/// The trial start, encoded by Registration.Reset.
		/// </summary>
		internal string installed = "";

		private string normalGlobal;
		private string normalLocal;
		private string normalSubpath;

		/// <param name="restore">Read the stored details from the default locations now.</param>
		public RegistrationInfo(BadgeInfo badge, bool restore)
		{
			this.badge = badge;
			string product = (badge == null) ? "SyviNia" : badge.Properties.GetString("Registration.Product");
			normalGlobal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SyviNia");
			normalLocal = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SyviNia");
			normalSubpath = product + ".Registration";
			if (restore)
				Restore();
		}

		#region Details

		public string Username { get { return username; } set { username = value ?? ""; } }
		public string Company { get { return company; } set { company = value ?? ""; } }
		public string Serial { get { return serial; } set { serial = value ?? ""; } }
		public string Email { get { return email; } set { email = value ?? ""; } }
		public string Address1 { get { return address1; } set { address1 = value ?? ""; } }
		public string Address2 { get { return address2; } set { address2 = value ?? ""; } }
		public string City { get { return city; } set { city = value ?? ""; } }
		public string State { get { return state; } set { state = value ?? ""; } }
		public string Postcode { get { return postcode; } set { postcode = value ?? ""; } }
		public string Country { get { return country; } set { country = value ?? ""; } }
		public string Phone { get { return phone; } set { phone = value ?? ""; } }
		public string Fax { get { return fax; } set { fax = value ?? ""; } }
		public string Unlock { get { return unlock; } set { unlock = value ?? ""; } }

		/// <summary>
		/// The registration code written when the server authorised the unlock.
		/// </summary>
		public string Code { get { return code; } set { code = value ?? ""; } }

		/// <summary>
		/// The end of a subscription; DateTime.MaxValue for a licence without end.
		/// </summary>
		public DateTime Restricted { get { return restricted; } set { restricted = value; } }

		/// <summary>
		/// The number of users the licence allows; 0 for no limit.
		/// </summary>
		public int UserLevel { get { return userLevel; } set { userLevel = value; } }

		/// <summary>
		/// The page of the registration dialog to show next time.
		/// </summary>
		public int RegPage { get { return regPage; } set { regPage = value; } }

		/// <summary>
		/// True once the details were submitted and an unlock code is awaited.
		/// </summary>
		public bool Submit { get { return submit; } set { submit = value; } }

		public string NormalGlobal { get { return normalGlobal; } set { normalGlobal = value; } }
		public string NormalLocal { get { return normalLocal; } set { normalLocal = value; } }
		public string NormalSubpath { get { return normalSubpath; } set { normalSubpath = value; } }

		/// <summary>
		/// A sum over the identifying details, bound into the registration code.
		/// </summary>
		public int Checksum
		{
			get
			{
				return RollingEncryption.Sum(serial) + RollingEncryption.Sum(username) + RollingEncryption.Sum(company) + RollingEncryption.Sum(email);
			}
		}

		#endregion

		#region State

		public bool IsRegistered
		{
			get
			{
				if (code == "" || badge == null)
					return false;
				try
				{
					string plain = string.Format("{0}:{1}:{2}:{3}:{4}:{5}", Checksum, serial, username, unlock, Environment.MachineName, badge.Properties.GetString("Registration.Product"));
					byte[] encoded = RollingEncryption.Encode(Encoding.ASCII.GetBytes(plain), RegistrationEncoder.KEY_REGISTERED);
					return String.Compare(RollingEncryption.ToHex(encoded), code, true) == 0;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The start of the trial, or null when none is recorded or it cannot be read.
		/// </summary>
		private DateTime? InstallDate
		{
			get
			{
				if (installed == null || installed == "")
					return null;
				try
				{
					byte[] decoded = RollingEncryption.Decode(RollingEncryption.BytesFromHex(installed), RegistrationEncoder.KEY_DATE);
					return new DateTime(BitConverter.ToInt64(decoded, 0));
				}
				catch (Exception)
				{
					return null;
				}
			}
		}

		private int TrialPeriod
		{
			get
			{
				return (badge == null || !badge.Properties.Contains("Registration.Period")) ? 30 : badge.Properties.GetInt32("Registration.Period");
			}
		}

		/// <summary>
		/// The days left of the trial; 0 when it is over or unknown.
		/// </summary>
		private int DaysRemaining
		{
			get
			{
				DateTime? start = InstallDate;
				if (start == null || start.Value > DateTime.Now)
					return 0;
				int days = (int)Math.Ceiling((start.Value.AddDays(TrialPeriod) - DateTime.Now).TotalDays);
				return Math.Max(0, days);
			}
		}

		/// <summary>
		/// Registered: past the licence's restriction date. Unregistered: the trial is over.
		/// </summary>
		public bool IsExpired
		{
			get
			{
				if (IsRegistered)
					return DateTime.Now > restricted;
				return DaysRemaining <= 0;
			}
		}

		public bool IsSubscription
		{
			get
			{
				return IsRegistered && restricted != DateTime.MaxValue;
			}
		}

		public bool IsSubscriptionExpired
		{
			get
			{
				return IsSubscription && DateTime.Now > restricted;
			}
		}

		/// <summary>
		/// One line telling the licence state.
		/// </summary>
		public string Action
		{
			get
			{
				Localizer localizer = Resources.Strings.Localizer;
				if (IsRegistered)
				{
					if (IsSubscription)
						return IsSubscriptionExpired ? localizer.GetFormat("RegistrationInfo.SubscriptionExpired", restricted.ToShortDateString()) : localizer.GetFormat("RegistrationInfo.Subscription", restricted.ToShortDateString());
					if (serial != "")
						return localizer.GetFormat("RegistrationInfo.RegisteredWithSerial", username, serial);
					return localizer.GetFormat("RegistrationInfo.Registered", username);
				}
				if (IsExpired)
					return localizer.GetString("RegistrationInfo.EvaluationExpired");
				return localizer.GetFormat("RegistrationInfo.DaysRemaining", DaysRemaining);
			}
		}

		/// <summary>
		/// Drops the registration and starts a new trial from today.
		/// </summary>
		public void RevertTrial()
		{
			code = "";
			unlock = "";
			restricted = DateTime.MaxValue;
			userLevel = 0;
			submit = false;
			regPage = 0;
			Registration.Reset(this);
		}

		#endregion

		#region Manual registration

		/// <summary>
		/// The details to send by e-mail when the registration server cannot be reached, escaped
		/// for a mailto link.
		/// </summary>
		public string GetManualString()
		{
			return HttpUtility.UrlPathEncode(GetManualStringNonEscaped());
		}

		public string GetManualStringNonEscaped()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("Product: " + ((badge == null) ? "" : badge.Properties.GetString("Registration.Product")));
			text.AppendLine("Version: " + ((badge == null) ? "" : badge.Version.ToString()));
			text.AppendLine("Serial Number: " + serial);
			text.AppendLine("Username: " + username);
			text.AppendLine("Company: " + company);
			text.AppendLine("Email: " + email);
			text.AppendLine("Address: " + address1);
			text.AppendLine("         " + address2);
			text.AppendLine("City: " + city);
			text.AppendLine("State: " + state);
			text.AppendLine("Postcode: " + postcode);
			text.AppendLine("Country: " + country);
			text.AppendLine("Phone: " + phone);
			text.AppendLine("Fax: " + fax);
			text.AppendLine("Computer: " + Environment.MachineName);
			return text.ToString();
		}

		/// <summary>
		/// Reads a registration file into a new RegistrationInfo of the same badge, leaving this
		/// one unchanged.
		/// </summary>
		public RegistrationInfo GetManualRegFile(string fileName)
		{
			RegistrationInfo info = new RegistrationInfo(badge, false);
			info.LoadFromFile(fileName);
			return info;
		}

		#endregion

		#region Storage

		public void LoadFromFile(string fileName)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			using (XmlReader reader = XmlReader.Create(fileName, settings))
				Read(reader);
		}

		private void Read(XmlReader reader)
		{
			reader.MoveToContent();
			if (reader.Name != "registration" || reader.IsEmptyElement)
				return;

			reader.ReadStartElement("registration");
			while (reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.Name;
				string value = reader.ReadElementString();
				switch (name)
				{
					case "username": username = value; break;
					case "company": company = value; break;
					case "serial": serial = value; break;
					case "email": email = value; break;
					case "address1": address1 = value; break;
					case "address2": address2 = value; break;
					case "city": city = value; break;
					case "state": state = value; break;
					case "postcode": postcode = value; break;
					case "country": country = value; break;
					case "phone": phone = value; break;
					case "fax": fax = value; break;
					case "unlock": unlock = value; break;
					case "code": code = value; break;
					case "installed": installed = value; break;
					case "restricted": restricted = new DateTime(long.Parse(value)); break;
					case "userLevel": userLevel = int.Parse(value); break;
					case "regPage": regPage = int.Parse(value); break;
					case "submit": submit = bool.Parse(value); break;
				}
			}
		}

		private void Write(string fileName)
		{
			string folder = Path.GetDirectoryName(fileName);
			if (folder != "" && !Directory.Exists(folder))
				Directory.CreateDirectory(folder);

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(fileName, settings))
			{
				writer.WriteStartElement("registration");
				writer.WriteElementString("username", username);
				writer.WriteElementString("company", company);
				writer.WriteElementString("serial", serial);
				writer.WriteElementString("email", email);
				writer.WriteElementString("address1", address1);
				writer.WriteElementString("address2", address2);
				writer.WriteElementString("city", city);
				writer.WriteElementString("state", state);
				writer.WriteElementString("postcode", postcode);
				writer.WriteElementString("country", country);
				writer.WriteElementString("phone", phone);
				writer.WriteElementString("fax", fax);
				writer.WriteElementString("unlock", unlock);
				writer.WriteElementString("code", code);
				writer.WriteElementString("installed", installed);
				writer.WriteElementString("restricted", restricted.Ticks.ToString());
				writer.WriteElementString("userLevel", userLevel.ToString());
				writer.WriteElementString("regPage", regPage.ToString());
				writer.WriteElementString("submit", submit.ToString());
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads the machine-wide details, then the user's over them.
		/// </summary>
		public void Restore()
		{
			string global = Path.Combine(normalGlobal, normalSubpath);
			string local = Path.Combine(normalLocal, normalSubpath);
			if (File.Exists(global))
				LoadFromFile(global);
			if (local != global && File.Exists(local))
				LoadFromFile(local);
		}

		/// <summary>
		/// Stores the details for this user.
		/// </summary>
		public void Commit()
		{
			Write(Path.Combine(normalLocal, normalSubpath));
		}

		/// <summary>
		/// Stores the details for this user and machine-wide.
		/// </summary>
		public void CommitAll()
		{
			Commit();
			string global = Path.Combine(normalGlobal, normalSubpath);
			if (global != Path.Combine(normalLocal, normalSubpath))
				Write(global);
		}

		#endregion
	}
}
