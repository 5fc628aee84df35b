using System;
using System.Collections;
using System.Net;

namespace SyviNia.Library
{
	/// <summary>
	/// Orders addresses by number (IPv4 before IPv6) instead of as text, so 10.0.0.9 comes before
	/// 10.0.0.10. Values that are not addresses are compared as text, after the addresses.
	/// </summary>
	public class IpComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			IPAddress a = AsAddress(x);
			IPAddress b = AsAddress(y);
			if (a != null && b != null)
				return IPHelper.Compare(a, b);
			if (a != null)
				return -1;
			if (b != null)
				return 1;
			return string.Compare(x == null ? null : x.ToString(), y == null ? null : y.ToString(), StringComparison.CurrentCultureIgnoreCase);
		}

		private static IPAddress AsAddress(object value)
		{
			if (value is IPAddress)
				return (IPAddress)value;
			if (value is IPv4)
				return ((IPv4)value).ToIPAddress();
			if (value is IPv6)
				return ((IPv6)value).ToIPAddress();
			IPAddress result;
			if (value != null && IPHelper.TryParse(value.ToString(), out result))
				return result;
			return null;
		}
	}
}
