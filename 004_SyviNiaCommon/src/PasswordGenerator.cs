using System;
using System.Security.Cryptography;
using System.Text;

namespace SyviNia.Common
{
	/// <summary>
	/// Makes random passwords of a given length holding at least the given numbers of capital
	/// letters, digits and symbols; the rest are small letters.
	/// </summary>
	public static class PasswordGenerator
	{
		private const string Lower = "abcdefghijkmnopqrstuvwxyz";
		private const string Upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
		private const string Numbers = "23456789";
		private const string SymbolChars = "!@#$%^&*-_=+?";

		[Serializable]
		public class Options : ICloneable
		{
			public int Length;
			public int Capitals;
			public int Digits;
			public int Symbols;

			public Options(int length, int capitals, int digits, int symbols)
			{
				Length = length;
				Capitals = capitals;
				Digits = digits;
				Symbols = symbols;
			}

			public object Clone()
			{
				return MemberwiseClone();
			}
		}

		public static string GeneratePassword(Options options)
		{
			return GeneratePassword(options.Length, options.Capitals, options.Digits, options.Symbols);
		}

		/// <exception cref="ArgumentException">The counts are negative or add up to more than the length.</exception>
		public static string GeneratePassword(int length, int capitals, int digits, int symbols)
		{
			if (length <= 0 || capitals < 0 || digits < 0 || symbols < 0)
				throw new ArgumentException("The password length must be positive and the counts not negative.");
			if (capitals + digits + symbols > length)
				throw new ArgumentException("The password is too short for the number of capitals, digits and symbols asked for.");

			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				char[] password = new char[length];
				int index = 0;
				for (int i = 0; i < capitals; i++) password[index++] = Pick(random, Upper);
				for (int i = 0; i < digits; i++) password[index++] = Pick(random, Numbers);
				for (int i = 0; i < symbols; i++) password[index++] = Pick(random, SymbolChars);
				while (index < length) password[index++] = Pick(random, Lower);

				// Shuffle so the kinds of character are not grouped.
				for (int i = length - 1; i > 0; i--)
				{
					int j = Next(random, i + 1);
					char swap = password[i];
					password[i] = password[j];
					password[j] = swap;
				}
				return new string(password);
			}
		}

		private static char Pick(RandomNumberGenerator random, string chars)
		{
			return chars[Next(random, chars.Length)];
		}

		private static int Next(RandomNumberGenerator random, int max)
		{
			byte[] bytes = new byte[4];
			random.GetBytes(bytes);
			return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
		}
	}
}
