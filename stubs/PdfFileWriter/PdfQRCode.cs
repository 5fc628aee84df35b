// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): QR code (model 2, byte
// mode, versions 1 to 10, mask pattern 0).
using System;
using System.Collections.Generic;
using System.Text;

namespace PdfFileWriter
{
	public class PdfQRCode
	{
		// per version 1..10 and level L, M, Q, H: ec codewords per block, group 1 blocks and data
		// codewords, group 2 blocks and data codewords
		private static readonly int[,][] blocks = {
			{ new[] { 7, 1, 19, 0, 0 }, new[] { 10, 1, 16, 0, 0 }, new[] { 13, 1, 13, 0, 0 }, new[] { 17, 1, 9, 0, 0 } },
			{ new[] { 10, 1, 34, 0, 0 }, new[] { 16, 1, 28, 0, 0 }, new[] { 22, 1, 22, 0, 0 }, new[] { 28, 1, 16, 0, 0 } },
			{ new[] { 15, 1, 55, 0, 0 }, new[] { 26, 1, 44, 0, 0 }, new[] { 18, 2, 17, 0, 0 }, new[] { 22, 2, 13, 0, 0 } },
			{ new[] { 20, 1, 80, 0, 0 }, new[] { 18, 2, 32, 0, 0 }, new[] { 26, 2, 24, 0, 0 }, new[] { 16, 4, 9, 0, 0 } },
			{ new[] { 26, 1, 108, 0, 0 }, new[] { 24, 2, 43, 0, 0 }, new[] { 18, 2, 15, 2, 16 }, new[] { 22, 2, 11, 2, 12 } },
			{ new[] { 18, 2, 68, 0, 0 }, new[] { 16, 4, 27, 0, 0 }, new[] { 24, 4, 19, 0, 0 }, new[] { 28, 4, 15, 0, 0 } },
			{ new[] { 20, 2, 78, 0, 0 }, new[] { 18, 4, 31, 0, 0 }, new[] { 18, 2, 14, 4, 15 }, new[] { 26, 4, 13, 1, 14 } },
			{ new[] { 24, 2, 97, 0, 0 }, new[] { 22, 2, 38, 2, 39 }, new[] { 22, 4, 18, 2, 19 }, new[] { 26, 4, 14, 2, 15 } },
			{ new[] { 30, 2, 116, 0, 0 }, new[] { 22, 3, 36, 2, 37 }, new[] { 20, 4, 16, 4, 17 }, new[] { 24, 4, 12, 4, 13 } },
			{ new[] { 18, 2, 68, 2, 69 }, new[] { 26, 4, 43, 1, 44 }, new[] { 24, 6, 19, 2, 20 }, new[] { 28, 6, 15, 2, 16 } } };
		private static readonly int[] alignmentLast = { 0, 18, 22, 26, 30, 34, 38, 42, 46, 50 };
		private static readonly int[] formatLevel = { 1, 0, 3, 2 };

		private readonly int size;
		private readonly bool[,] modules;
		private readonly bool[,] function;

		public readonly int ModuleSize;
		public readonly int QuietZone;

		/// <summary>
		/// Encodes the text (UTF-8) in the smallest version that holds it at the given error
		/// correction level.
		/// </summary>
		public PdfQRCode(PdfDocument document, string text, ErrorCorrection errorCorrection, int moduleSize, int quietZone)
		{
			ModuleSize = moduleSize;
			QuietZone = quietZone;
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			int level = (int)errorCorrection;
			int version = 1;
			for (; version <= 10; version++)
			{
				int[] b = blocks[version - 1, level];
				int capacity = b[1] * b[2] + b[3] * b[4];
				if (4 + (version < 10 ? 8 : 16) + bytes.Length * 8 <= capacity * 8) break;
			}
			// Text that needs a version above 10 throws in this stub, while the library goes on to
			// version 40.
			if (version > 10)
			{
				throw new ArgumentException("Text too long for the QR code");
			}
			size = version * 4 + 17;
			modules = new bool[size, size];
			function = new bool[size, size];
			DrawFunctionPatterns(version, level);
			DrawCodewords(Codewords(bytes, version, level));
			// This stub always applies mask pattern 0, while the library scores all eight masks
			// and keeps the best one.
			for (int y = 0; y < size; y++)
				for (int x = 0; x < size; x++)
					if (!function[y, x] && (x + y) % 2 == 0) modules[y, x] = !modules[y, x];
		}

		/// <summary>
		/// Dark modules, [row, column], without the quiet zone.
		/// </summary>
		internal bool[,] Matrix
		{
			get { return modules; }
		}

		private void Set(int x, int y, bool dark)
		{
			modules[y, x] = dark;
			function[y, x] = true;
		}

		private void DrawFunctionPatterns(int version, int level)
		{
			for (int i = 0; i < size; i++)
			{
				Set(6, i, i % 2 == 0);
				Set(i, 6, i % 2 == 0);
			}
			foreach (int[] centre in new[] { new[] { 3, 3 }, new[] { size - 4, 3 }, new[] { 3, size - 4 } })
			{
				for (int dy = -4; dy <= 4; dy++)
					for (int dx = -4; dx <= 4; dx++)
					{
						int x = centre[0] + dx, y = centre[1] + dy;
						int dist = Math.Max(Math.Abs(dx), Math.Abs(dy));
						if (x >= 0 && x < size && y >= 0 && y < size) Set(x, y, dist != 2 && dist != 4);
					}
			}
			if (version > 1)
			{
				List<int> positions = new List<int> { 6 };
				int last = alignmentLast[version - 1];
				int count = version / 7 + 2;
				int step = (last - 6) / (count - 1);
				for (int i = 1; i < count; i++) positions.Add(6 + i * step);
				positions[positions.Count - 1] = last;
				for (int i = 0; i < positions.Count; i++)
					for (int j = 0; j < positions.Count; j++)
					{
						if ((i == 0 && j == 0) || (i == 0 && j == positions.Count - 1) || (i == positions.Count - 1 && j == 0)) continue;
						for (int dy = -2; dy <= 2; dy++)
							for (int dx = -2; dx <= 2; dx++)
								Set(positions[i] + dx, positions[j] + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
					}
			}
			int data = formatLevel[level] << 3;
			int rem = data;
			for (int i = 0; i < 10; i++) rem = (rem << 1) ^ ((rem >> 9) * 0x537);
			int bits = ((data << 10) | rem) ^ 0x5412;
			for (int i = 0; i <= 5; i++) Set(8, i, Bit(bits, i));
			Set(8, 7, Bit(bits, 6));
			Set(8, 8, Bit(bits, 7));
			Set(7, 8, Bit(bits, 8));
			for (int i = 9; i < 15; i++) Set(14 - i, 8, Bit(bits, i));
			for (int i = 0; i < 8; i++) Set(size - 1 - i, 8, Bit(bits, i));
			for (int i = 8; i < 15; i++) Set(8, size - 15 + i, Bit(bits, i));
			Set(8, size - 8, true);
			if (version >= 7)
			{
				int vrem = version;
				for (int i = 0; i < 12; i++) vrem = (vrem << 1) ^ ((vrem >> 11) * 0x1F25);
				int vbits = (version << 12) | vrem;
				for (int i = 0; i < 18; i++)
				{
					int a = size - 11 + i % 3, b = i / 3;
					Set(a, b, Bit(vbits, i));
					Set(b, a, Bit(vbits, i));
				}
			}
		}

		private static bool Bit(int value, int index)
		{
			return ((value >> index) & 1) != 0;
		}

		private static byte[] Codewords(byte[] bytes, int version, int level)
		{
			int[] b = blocks[version - 1, level];
			int dataCapacity = b[1] * b[2] + b[3] * b[4];
			List<bool> bits = new List<bool>();
			Action<int, int> append = (value, length) => { for (int i = length - 1; i >= 0; i--) bits.Add(Bit(value, i)); };
			append(4, 4);
			append(bytes.Length, version < 10 ? 8 : 16);
			foreach (byte value in bytes) append(value, 8);
			append(0, Math.Min(4, dataCapacity * 8 - bits.Count));
			append(0, (8 - bits.Count % 8) % 8);
			for (int pad = 0xEC; bits.Count < dataCapacity * 8; pad ^= 0xEC ^ 0x11) append(pad, 8);
			byte[] data = new byte[dataCapacity];
			for (int i = 0; i < bits.Count; i++) if (bits[i]) data[i >> 3] |= (byte)(0x80 >> (i & 7));

			byte[] divisor = Divisor(b[0]);
			List<byte[]> dataBlocks = new List<byte[]>();
			List<byte[]> ecBlocks = new List<byte[]>();
			int offset = 0;
			for (int i = 0; i < b[1] + b[3]; i++)
			{
				int length = i < b[1] ? b[2] : b[4];
				byte[] block = new byte[length];
				Array.Copy(data, offset, block, 0, length);
				offset += length;
				dataBlocks.Add(block);
				ecBlocks.Add(Remainder(block, divisor));
			}
			List<byte> result = new List<byte>();
			for (int i = 0; i < Math.Max(b[2], b[4]); i++)
				foreach (byte[] block in dataBlocks) if (i < block.Length) result.Add(block[i]);
			for (int i = 0; i < b[0]; i++)
				foreach (byte[] block in ecBlocks) result.Add(block[i]);
			return result.ToArray();
		}

		private static int Multiply(int x, int y)
		{
			int z = 0;
			for (int i = 7; i >= 0; i--)
			{
				z = (z << 1) ^ ((z >> 7) * 0x11D);
				z ^= ((y >> i) & 1) * x;
			}
			return z;
		}

		private static byte[] Divisor(int degree)
		{
			byte[] result = new byte[degree];
			result[degree - 1] = 1;
			int root = 1;
			for (int i = 0; i < degree; i++)
			{
				for (int j = 0; j < degree; j++)
				{
					result[j] = (byte)Multiply(result[j], root);
					if (j + 1 < degree) result[j] ^= result[j + 1];
				}
				root = Multiply(root, 0x02);
			}
			return result;
		}

		private static byte[] Remainder(byte[] data, byte[] divisor)
		{
			byte[] result = new byte[divisor.Length];
			foreach (byte value in data)
			{
				int factor = value ^ result[0];
				Array.Copy(result, 1, result, 0, result.Length - 1);
				result[result.Length - 1] = 0;
				for (int i = 0; i < result.Length; i++) result[i] ^= (byte)Multiply(divisor[i], factor);
			}
			return result;
		}

		private void DrawCodewords(byte[] data)
		{
			int i = 0;
			for (int right = size - 1; right >= 1; right -= 2)
			{
				if (right == 6) right = 5;
				for (int vert = 0; vert < size; vert++)
				{
					for (int j = 0; j < 2; j++)
					{
						int x = right - j;
						bool upward = ((right + 1) & 2) == 0;
						int y = upward ? size - 1 - vert : vert;
						if (!function[y, x] && i < data.Length * 8)
						{
							modules[y, x] = ((data[i >> 3] >> (7 - (i & 7))) & 1) != 0;
							i++;
						}
					}
				}
			}
		}
	}
}
