using System;
using System.Net;
using System.Net.Sockets;

namespace SyviNia.Library
{
	/// <summary>
	/// Address helpers: the blank address used where a log has none, strict parsing of addresses
	/// and endpoints, and "smoothing" of IPv4 addresses carried as IPv4-mapped IPv6 (::ffff:a.b.c.d)
	/// back to plain IPv4.
	/// </summary>
	public static class IPHelper
	{
		/// <summary>
		/// 0.0.0.0, stored where a record has no address.
		/// </summary>
		public static readonly IPAddress Blank = IPAddress.Any;

		/// <summary>
		/// 0.0.0.0:0, stored where a record has no endpoint.
		/// </summary>
		public static readonly IPEndPoint BlankEndPoint = new IPEndPoint(Blank, 0);

		/// <summary>
		/// A new 0.0.0.0:0 endpoint, for members that must not share one instance.
		/// </summary>
		public static IPEndPoint CreateBlankEndPoint()
		{
			return new IPEndPoint(Blank, 0);
		}

		internal static string IPFormatNotRecognised
		{
			get { return Resources.Strings.Localizer["IPHelper.IPFormatNotRecognised"]; }
		}

		/// <summary>
		/// Parses an IPv4 address only in full dotted form (a.b.c.d), or an IPv6 address.
		/// IPAddress.Parse alone would also take numbers such as "12" or "1.2".
		/// </summary>
		public static bool TryParse(string text, out IPAddress address)
		{
			address = null;
			if (text == null)
				return false;
			text = text.Trim();
			if (text.IndexOf(':') >= 0)
			{
				return IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetworkV6;
			}

			string[] parts = text.Split('.');
			if (parts.Length != 4)
				return false;
			byte[] bytes = new byte[4];
			for (int i = 0; i < 4; i++)
			{
				string part = parts[i];
				if (part.Length == 0 || part.Length > 3)
					return false;
				int value = 0;
				foreach (char c in part)
				{
					if (c < '0' || c > '9')
						return false;
					value = value * 10 + (c - '0');
				}
				if (value > 255)
					return false;
				bytes[i] = (byte)value;
			}
			address = new IPAddress(bytes);
			return true;
		}

		public static bool TryParse(string text)
		{
			IPAddress address;
			return TryParse(text, out address);
		}

		/// <summary>
		/// Parses "a.b.c.d:port", "[v6]:port" or "v6:port" (the port after the last colon). An
		/// address without a port gives port 0.
		/// </summary>
		public static bool TryParseEndPoint(string text, out IPEndPoint endPoint)
		{
			endPoint = null;
			if (text == null)
				return false;
			text = text.Trim();

			string host = text;
			string port = null;
			if (text.StartsWith("["))
			{
				int close = text.IndexOf(']');
				if (close == -1)
					return false;
				host = text.Substring(1, close - 1);
				string rest = text.Substring(close + 1);
				if (rest.Length > 0)
				{
					if (rest[0] != ':')
						return false;
					port = rest.Substring(1);
				}
			}
			else
			{
				int colon = text.LastIndexOf(':');
				int colons = text.Split(':').Length - 1;
				IPAddress whole;
				if (colon >= 0 && !(colons > 1 && TryParse(text, out whole)))
				{
					host = text.Substring(0, colon);
					port = text.Substring(colon + 1);
				}
			}

			IPAddress address;
			if (!TryParse(host, out address))
				return false;
			int portNumber = 0;
			if (port != null && (!int.TryParse(port, out portNumber) || portNumber < IPEndPoint.MinPort || portNumber > IPEndPoint.MaxPort))
				return false;
			endPoint = new IPEndPoint(address, portNumber);
			return true;
		}

		/// <summary>
		/// Text of the address, with an IPv4-mapped IPv6 address shown as plain IPv4.
		/// </summary>
		public static string SmoothOperator(IPAddress address)
		{
			IPAddress result;
			SmoothOperator(address, out result);
			return result.ToString();
		}

		/// <summary>
		/// Turns an IPv4-mapped IPv6 address into plain IPv4. Returns false, with the address
		/// unchanged, for any other address.
		/// </summary>
		public static bool SmoothOperator(IPAddress address, out IPAddress result)
		{
			result = address;
			if (address == null || address.AddressFamily != AddressFamily.InterNetworkV6)
				return false;
			byte[] bytes = address.GetAddressBytes();
			for (int i = 0; i < 10; i++)
				if (bytes[i] != 0)
					return false;
			if (bytes[10] != 0xff || bytes[11] != 0xff)
				return false;
			result = new IPAddress(new byte[] { bytes[12], bytes[13], bytes[14], bytes[15] });
			return true;
		}

		/// <summary>
		/// Equal addresses, counting an IPv4-mapped IPv6 address equal to its IPv4 address.
		/// </summary>
		public static bool Equals(IPAddress a, IPAddress b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Equals(b))
				return true;
			IPAddress sa, sb;
			SmoothOperator(a, out sa);
			SmoothOperator(b, out sb);
			return sa.Equals(sb);
		}

		/// <summary>
		/// Orders addresses by number, IPv4 before IPv6.
		/// </summary>
		internal static int Compare(IPAddress a, IPAddress b)
		{
			byte[] x = a.GetAddressBytes();
			byte[] y = b.GetAddressBytes();
			if (x.Length != y.Length)
				return x.Length.CompareTo(y.Length);
			for (int i = 0; i < x.Length; i++)
				if (x[i] != y[i])
					return x[i].CompareTo(y[i]);
			return 0;
		}

		/// <summary>
		/// True for text that is an address but names no single host: unspecified, broadcast,
		/// loopback, link-local or multicast.
		/// </summary>
		public static bool IsSpecial(string text)
		{
			IPAddress address;
			if (!TryParse(text, out address))
				return false;
			SmoothOperator(address, out address);
			if (IPAddress.IsLoopback(address))
				return true;
			byte[] bytes = address.GetAddressBytes();
			if (address.AddressFamily == AddressFamily.InterNetwork)
			{
				return address.Equals(IPAddress.Any) || address.Equals(IPAddress.Broadcast)
					|| (bytes[0] == 169 && bytes[1] == 254) || (bytes[0] >= 224 && bytes[0] <= 239);
			}
			return address.Equals(IPAddress.IPv6Any) || address.IsIPv6LinkLocal || address.IsIPv6Multicast;
		}
	}
}
