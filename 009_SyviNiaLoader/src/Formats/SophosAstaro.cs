/*
 * Recognises Sophos-branded Astaro gateway logs by extending existing Astaro formats and
 * overriding only detection, so parsing stays inherited. SophosAstaro and SophosAstaroMail read
 * the first line and reject it if it carries markers of other log kinds. They then scan every
 * remaining line for an "h=" record containing "X=" before deferring to the base class's
 * detection. SophosAstaroSecurity never claims a file during detection. An exception while reading
 * is recorded in Issues and reported as no match.
 */
using System;
using System.IO;

using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats
{
	[FormatInfo("Sophos", "Squid Native", "")]
	[FormatSchema(typeof(Schemas.AstaroNativeSchema))]
	[Serializable]
	public class SophosAstaro : Astaro
    {
        public SophosAstaro()
        {            
        }

        /// <summary>
        /// Each check only rejects, so the order does not change the result. An empty stream makes
        /// ReadLine return null, and the first Contains then throws. That exception lands in the
        /// catch below and gives false.
        /// </summary>
        public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
					if (line.Contains(" dhcpd: "))
					{
						return false;
					}
					if (line.Contains(" reverseproxy: ") || (line.Contains(" httpd: id=") && line.Contains(" cookie=")))
					{
						return false;
					}
					if (line.StartsWith("Username,", StringComparison.Ordinal))
					{
						return false;
					}
					// When the first character is a digit, the line must be at least 11 characters
					// long. A shorter line throws on the index, and the catch turns that into
					// false.
					if ((char.IsDigit(line[0]) && line[10] == 'T' && line.Contains("t=")))
					{
						return false;
					}
					// Reads to the end of the stream before deciding, so detection cost grows with
					// file size. A single matching line anywhere vetoes the match.
					while ((line = sr.ReadLine()) != null)
					{
						if (!line.StartsWith("#", StringComparison.Ordinal) && line.StartsWith("h=", StringComparison.Ordinal) && line.IndexOf("X=", StringComparison.Ordinal) > -1)
						{
							return false;
						}
					}
					return base.Detect();
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}
	}

	[FormatInfo("Sophos", "Astaro Security Gateway", "")]
	[FormatSchema(typeof(Schemas.AstaroSecurityWebHitSchema))]
	[FormatSchema(typeof(Schemas.AstaroSecurityFileSchema))]
	[FormatSchema(typeof(Schemas.AstaroSecurityErrorSchema))]
	[FormatSchema(typeof(Schemas.AstaroSecurityFilterCatSchema))]
	[FormatSchema(typeof(Schemas.AstaroSecurityPacketSchema))]
	[FormatSchema(typeof(Schemas.AstaroSecuritySystemSchema))]
	[Serializable]
	public class SophosAstaroSecurity : AstaroSecurity
	{
		public SophosAstaroSecurity()
		{
		}

		/// <summary>
		/// Returning false keeps automatic detection from ever picking this format.
		/// </summary>
		public override bool Detect()
		{
			return false;
		}
	}

	[FormatInfo("Sophos", "Astaro Mail Gateway", "")]
	[FormatSchema(typeof(Schemas.AstaroMailGatewaySchema))]
	[Serializable]
	public class SophosAstaroMail : AstaroMailGateway
	{
		public SophosAstaroMail()
		{
		}

		/// <summary>
		/// Same rejection tests as SophosAstaro, with the dhcpd test moved later; every test
		/// returns false, so the outcome is identical.
		/// </summary>
		public override bool Detect()
		{
			try
			{
				using (StreamReader sr = new StreamReader(GetStream()))
				{
					string line = sr.ReadLine();
					if (line.Contains(" reverseproxy: ") || (line.Contains(" httpd: id=") && line.Contains(" cookie=")))
					{
						return false;
					}
					if (line.StartsWith("Username,", StringComparison.Ordinal))
					{
						return false;
					}
					if (line.Contains(" dhcpd: "))
					{
						return false;
					}
					if ((char.IsDigit(line[0]) && line[10] == 'T' && line.Contains("t=")))
					{
						return false;
					}
					while ((line = sr.ReadLine()) != null)
					{
						if (!line.StartsWith("#", StringComparison.Ordinal) && line.StartsWith("h=", StringComparison.Ordinal) && line.IndexOf("X=", StringComparison.Ordinal) > -1)
						{
							return false;
						}
					}
					return base.Detect();
				}
			}
			catch (Exception ex)
			{
				Issues.Add(new Issue(ex));
				return false;
			}
		}
	}
}
