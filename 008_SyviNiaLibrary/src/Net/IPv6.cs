using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace SyviNia.Library
{
	/// <summary>
	/// An IPv6 address that compares by value and sorts numerically.
	/// </summary>
	[Serializable]
	public class IPv6 : IComparable
	{
		private byte[] bytes;

		public IPv6(IPAddress address)
		{
			if (address.AddressFamily != AddressFamily.InterNetworkV6)
				throw new ArgumentException(IPHelper.IPFormatNotRecognised, "address");
			bytes = address.GetAddressBytes();
		}

		/// <summary>
		/// Parses IPv6 text (with at least one colon); throws FormatException for anything else.
		/// </summary>
		public static IPv6 Parse(string text)
		{
			IPAddress parsed;
			if (!IPHelper.TryParse(text, out parsed) || parsed.AddressFamily != AddressFamily.InterNetworkV6)
				throw new FormatException(IPHelper.IPFormatNotRecognised);
			return new IPv6(parsed);
		}

		/// <summary>
		/// Reads an address stored in a GUID column, as some firewalls log them. An IPv4 address
		/// is kept in the first group with FFFF in the second and zeros after it
		/// (C0A80001-FFFF-0000-0000-000000000000 is 192.168.0.1); otherwise the 32 hex digits
		/// are the 16 bytes of an IPv6 address, in the order they are written.
		/// </summary>
		public static IPAddress Convert(Guid guid)
		{
			string hex = guid.ToString("N");
			if (hex.Substring(8, 4).Equals("ffff", StringComparison.OrdinalIgnoreCase) && hex.Substring(12).TrimEnd('0').Length == 0)
			{
				uint value = uint.Parse(hex.Substring(0, 8), NumberStyles.HexNumber);
				return new IPAddress(new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
			}

			byte[] bytes = new byte[16];
			for (int i = 0; i < 16; i++)
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
			return new IPAddress(bytes);
		}

		public IPAddress ToIPAddress()
		{
			return new IPAddress(bytes);
		}

		public int CompareTo(object obj)
		{
			if (obj is IPv6)
				return IPHelper.Compare(ToIPAddress(), ((IPv6)obj).ToIPAddress());
			if (obj is IPAddress)
				return IPHelper.Compare(ToIPAddress(), (IPAddress)obj);
			throw new ArgumentException("Object is not an IPv6 address.", "obj");
		}

		public override bool Equals(object obj)
		{
			return obj is IPv6 && CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return ToIPAddress().GetHashCode();
		}

		public override string ToString()
		{
			return ToIPAddress().ToString();
		}
	}
}
