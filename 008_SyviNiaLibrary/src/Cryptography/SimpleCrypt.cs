using System;
using System.Text;

namespace SyviNia.Library
{
	/// <summary>
	/// Light obfuscation of a stored password, as Base64 text; not meant to resist an attacker.
	/// </summary>
	public static class SimpleCrypt
	{
		private static readonly byte[] mask = Encoding.ASCII.GetBytes("SyviNiaSimpleCrypt");

		public static string Encrypt(string text)
		{
			if (text == null)
				return null;
			byte[] data = Encoding.UTF8.GetBytes(text);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= mask[i % mask.Length];
			return Convert.ToBase64String(data);
		}

		public static string Decrypt(string text)
		{
			if (text == null)
				return null;
			byte[] data = Convert.FromBase64String(text);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= mask[i % mask.Length];
			return Encoding.UTF8.GetString(data);
		}
	}
}
