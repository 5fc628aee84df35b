using System;
using System.Net;
using System.Net.Sockets;

namespace SyviNia.Library
{
	/// <summary>
	/// A network given as an address and a mask length (CIDR), such as 192.168.0.0/16 or
	/// 2001:db8::/32. The address is kept as written; Contains and Equals use the network part.
	/// ToString gives "address/length", which Parse reads back.
	/// </summary>
	[Serializable]
	public class Subnet
	{
		private IPAddress address;
		private int maskLength;

		public Subnet(IPAddress address, int maskLength)
		{
			int bits = address.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32;
			if (maskLength < 0 || maskLength > bits)
				throw new ArgumentOutOfRangeException("maskLength");
			this.address = address;
			this.maskLength = maskLength;
		}

		public IPAddress Address
		{
			get { return address; }
		}

		public int MaskLength
		{
			get { return maskLength; }
		}

		/// <summary>
		/// The first address of the network.
		/// </summary>
		private IPAddress Network
		{
			get { return Get(address, maskLength); }
		}

		/// <summary>
		/// Parses "address/length" for IPv4 or IPv6; throws FormatException for anything else.
		/// </summary>
		public static Subnet Parse(string text)
		{
			IPAddress parsed;
			int length;
			if (!TryParse(text, out parsed, out length))
				throw new FormatException(IPHelper.IPFormatNotRecognised);
			return new Subnet(parsed, length);
		}

		public static bool TryParse(string text)
		{
			IPAddress parsed;
			int length;
			return TryParse(text, out parsed, out length);
		}

		protected static bool TryParse(string text, out IPAddress address, out int length)
		{
			address = null;
			length = 0;
			if (text == null)
				return false;
			int slash = text.IndexOf('/');
			if (slash == -1)
				return false;
			if (!IPHelper.TryParse(text.Substring(0, slash), out address))
				return false;
			int bits = address.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32;
			return int.TryParse(text.Substring(slash + 1).Trim(), out length) && length >= 0 && length <= bits;
		}

		/// <summary>
		/// Like Parse, but also takes a bare address (a single host) and an IPv4 mask written
		/// as an address, such as 10.0.0.0/255.0.0.0.
		/// </summary>
		public static Subnet ParseAdvanced(string text)
		{
			text = text.Trim();
			IPAddress parsed;
			if (IPHelper.TryParse(text, out parsed))
				return new Subnet(parsed, parsed.AddressFamily == AddressFamily.InterNetworkV6 ? 128 : 32);

			int slash = text.IndexOf('/');
			IPAddress mask;
			if (slash != -1 && IPHelper.TryParse(text.Substring(0, slash), out parsed)
				&& IPHelper.TryParse(text.Substring(slash + 1), out mask) && mask.AddressFamily == AddressFamily.InterNetwork)
			{
				byte[] bytes = mask.GetAddressBytes();
				uint value = ((uint)bytes[0] << 24) | ((uint)bytes[1] << 16) | ((uint)bytes[2] << 8) | bytes[3];
				int length = 0;
				while (length < 32 && (value & (0x80000000u >> length)) != 0)
					length++;
				// The mask must be a run of ones followed by zeros.
				if (length < 32 && (value << length) != 0)
					throw new FormatException(IPHelper.IPFormatNotRecognised);
				return new Subnet(parsed, length);
			}

			return Parse(text);
		}

		/// <summary>
		/// The address with every bit after the first maskLength bits cleared.
		/// </summary>
		public static IPAddress Get(IPAddress address, int maskLength)
		{
			byte[] bytes = address.GetAddressBytes();
			for (int i = 0; i < bytes.Length; i++)
			{
				int keep = maskLength - i * 8;
				if (keep <= 0)
					bytes[i] = 0;
				else if (keep < 8)
					bytes[i] &= (byte)(0xff << (8 - keep));
			}
			return new IPAddress(bytes);
		}

		public bool Contains(IPAddress value)
		{
			if (value == null)
				return false;
			if (value.AddressFamily != address.AddressFamily)
			{
				// An IPv4-mapped IPv6 address belongs to the IPv4 networks.
				IPAddress smooth;
				if (!IPHelper.SmoothOperator(value, out smooth) || smooth.AddressFamily != address.AddressFamily)
					return false;
				value = smooth;
			}
			return Get(value, maskLength).Equals(Network);
		}

		public bool Contains(IPv4 value)
		{
			return value != null && Contains(value.ToIPAddress());
		}

		public bool Contains(IPv6 value)
		{
			return value != null && Contains(value.ToIPAddress());
		}

		/// <summary>
		/// True when the whole of the other network lies within this one.
		/// </summary>
		public bool Contains(Subnet value)
		{
			return value != null && value.maskLength >= maskLength && Contains(value.address);
		}

		public override bool Equals(object obj)
		{
			Subnet other = obj as Subnet;
			return other != null && other.maskLength == maskLength && other.Network.Equals(Network);
		}

		public override int GetHashCode()
		{
			return Network.GetHashCode() ^ maskLength;
		}

		public override string ToString()
		{
			return address.ToString() + "/" + maskLength;
		}
	}
}
