using System;
using System.Net;
using System.Net.Sockets;

namespace SyviNia.Library
{
	/// <summary>
	/// A Subnet that is always IPv4.
	/// </summary>
	[Serializable]
	public class IPv4Subnet : Subnet
	{
		public IPv4Subnet(IPAddress address, int maskLength) : base(address, maskLength)
		{
			if (address.AddressFamily != AddressFamily.InterNetwork)
				throw new FormatException(IPHelper.IPFormatNotRecognised);
		}

		/// <summary>
		/// Parses "a.b.c.d/length"; throws FormatException for anything else.
		/// </summary>
		public static new IPv4Subnet Parse(string text)
		{
			IPAddress parsed;
			int length;
			if (!TryParse(text, out parsed, out length) || parsed.AddressFamily != AddressFamily.InterNetwork)
				throw new FormatException(IPHelper.IPFormatNotRecognised);
			return new IPv4Subnet(parsed, length);
		}
	}
}
