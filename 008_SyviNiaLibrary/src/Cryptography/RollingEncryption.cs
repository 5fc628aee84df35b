using System;
using System.Text;

namespace SyviNia.Library
{
	/// <summary>
	/// Symmetric rolling cipher: each byte is mixed with the key and with the byte encoded before
	/// it, so equal plain bytes give different output. Strings are carried as hexadecimal text of
	/// their UTF-8 bytes.
	/// </summary>
	public static class RollingEncryption
	{
		public static byte[] Encode(byte[] data, string key)
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			byte[] result = new byte[data.Length];
			byte previous = (byte)keyBytes.Length;
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length] ^ previous);
				previous = result[i];
			}
			return result;
		}

		public static byte[] Decode(byte[] data, string key)
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes(key);
			byte[] result = new byte[data.Length];
			byte previous = (byte)keyBytes.Length;
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = (byte)(data[i] ^ keyBytes[i % keyBytes.Length] ^ previous);
				previous = data[i];
			}
			return result;
		}

		public static string Encode(string text, string key)
		{
			if (text == null)
				return null;
			return ToHex(Encode(Encoding.UTF8.GetBytes(text), key));
		}

		/// <summary>
		/// Throws FormatException when the text is not hexadecimal.
		/// </summary>
		public static string Decode(string text, string key)
		{
			if (text == null)
				return null;
			return Encoding.UTF8.GetString(Decode(BytesFromHex(text), key));
		}

		public static string ToHex(byte[] data)
		{
			StringBuilder buffer = new StringBuilder(data.Length * 2);
			foreach (byte b in data)
				buffer.Append(b.ToString("X2"));
			return buffer.ToString();
		}

		public static byte[] BytesFromHex(string hex)
		{
			if (hex.Length % 2 != 0)
				throw new FormatException("Hexadecimal text must have an even length.");
			byte[] result = new byte[hex.Length / 2];
			for (int i = 0; i < result.Length; i++)
				result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			return result;
		}

		/// <summary>
		/// Sum of the character codes of the text, used as a quick check value.
		/// </summary>
		public static int Sum(string text)
		{
			int sum = 0;
			foreach (char c in text)
				sum += c;
			return sum;
		}
	}
}
