using System;
using System.Net;
using System.Net.Sockets;

namespace SyviNia.Library
{
	/// <summary>
	/// A Subnet that is always IPv6.
	/// </summary>
	[Serializable]
	public class IPv6Subnet : Subnet
	{
		public IPv6Subnet(IPAddress address, int maskLength) : base(address, maskLength)
		{
			if (address.AddressFamily != AddressFamily.InterNetworkV6)
				throw new FormatException(IPHelper.IPFormatNotRecognised);
		}

		/// <summary>
		/// Parses "v6address/length"; throws FormatException for anything else.
		/// </summary>
		public static new IPv6Subnet Parse(string text)
		{
			IPAddress parsed;
			int length;
			if (!TryParse(text, out parsed, out length) || parsed.AddressFamily != AddressFamily.InterNetworkV6)
				throw new FormatException(IPHelper.IPFormatNotRecognised);
			return new IPv6Subnet(parsed, length);
		}
	}
}
