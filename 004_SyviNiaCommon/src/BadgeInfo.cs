using System;
using System.Collections.Generic;
using System.Drawing;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// The identity of a product build: its version, settings (registration product, serial
	/// prefix, registration address...), the features it permits, its colour and forms.
	/// </summary>
	public abstract class BadgeInfo
	{
		protected Version version = new Version(1, 0);

		public virtual Version Version
		{
			get
			{
				return version;
			}
		}

		public abstract PropertyBag Properties
		{
			get;
		}

		public abstract PermitList Permits
		{
			get;
		}

		/// <summary>
		/// Form type shown as About box, or null.
		/// </summary>
		public abstract Type AboutForm
		{
			get;
		}

		/// <summary>
		/// Form type shown while the program starts, or null.
		/// </summary>
		public abstract Type SplashForm
		{
			get;
		}

		public abstract Color DefaultColor
		{
			get;
		}

		public abstract BadgeReleaseType ReleaseType
		{
			get;
		}

		/// <summary>
		/// The version as text, followed by the release type for builds before the final release
		/// (for example "3.0.1.0 Beta").
		/// </summary>
		public string GetVersionString()
		{
			string text = Version.ToString();
			if (ReleaseType != BadgeReleaseType.Final && ReleaseType != BadgeReleaseType.Registered)
				text += " " + ReleaseType.ToString();
			return text;
		}
	}

	/// <summary>
	/// The features a badge grants. A feature is allowed when it, or the group it belongs to
	/// (the part before a '.'), is granted and neither is denied.
	/// </summary>
	[Serializable]
	public class PermitList : ICloneable
	{
		private Dictionary<string, bool> permits = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

		public void Grant(string permit)
		{
			permits[permit] = true;
		}

		public void Deny(string permit)
		{
			permits[permit] = false;
		}

		/// <summary>
		/// Whether the feature is allowed; features never granted are not.
		/// </summary>
		public bool Allow(string permit)
		{
			string name = permit;
			while (name != null)
			{
				bool granted;
				if (permits.TryGetValue(name, out granted))
					return granted;

				int dot = name.LastIndexOf('.');
				name = (dot > 0) ? name.Substring(0, dot) : null;
			}
			return false;
		}

		public object Clone()
		{
			PermitList clone = new PermitList();
			foreach (KeyValuePair<string, bool> pair in permits)
				clone.permits[pair.Key] = pair.Value;
			return clone;
		}
	}

	/// <summary>
	/// Status codes answered by the registration server.
	/// </summary>
	public sealed class RegistrationResult
	{
		private RegistrationResult()
		{
		}

		public const int Failure = 0;
		public const int Success = 1;
		public const int InvalidSerial = 2;
		public const int InvalidUnlock = 3;
	}
}
