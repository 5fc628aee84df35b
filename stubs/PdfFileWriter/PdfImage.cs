// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): images and barcodes.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PdfFileWriter
{
	public class PdfImageControl
	{
		/// <summary>
		/// Highest resolution (pixels per inch of the page) kept; 0 keeps the original pixels.
		/// Applied by ImageSizePosition once the drawn size is known.
		/// </summary>
		public double Resolution = 300;

		/// <summary>
		/// JPEG quality 0..100; 100 stores the pixels losslessly (Flate) instead.
		/// </summary>
		public int ImageQuality = 100;
	}

	public class PdfImage
	{
		private readonly PdfDocument document;
		private Bitmap bitmap;
		private readonly PdfImageControl control;
		internal readonly string ResourceName;
		internal int ObjectNumber;
		internal int WidthPix;
		internal int HeightPix;
		private byte[] data;
		private string filter;

		public PdfImage(PdfDocument document, Image image, PdfImageControl imageControl)
		{
			this.document = document;
			bitmap = new Bitmap(image);
			control = imageControl ?? new PdfImageControl();
			WidthPix = bitmap.Width;
			HeightPix = bitmap.Height;
			ResourceName = "I" + (document.Images.Count + 1);
			document.Images.Add(this);
		}

		public PdfImage(PdfDocument document, string imageFileName, PdfImageControl imageControl)
			: this(document, LoadImage(imageFileName), imageControl)
		{
		}

		private static Image LoadImage(string fileName)
		{
			using (Image image = Image.FromFile(fileName))
			{
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// The largest rectangle of the image's aspect ratio inside width by height, placed by
		/// alignment, relative to the box's bottom left corner.
		/// </summary>
		public PdfRectangle ImageSizePosition(double width, double height, ContentAlignment alignment)
		{
			double ratio = (double)WidthPix / HeightPix;
			double w = width, h = height;
			if (width / height > ratio) w = height * ratio;
			else h = width / ratio;
			double left = 0, bottom = 0;
			switch (alignment)
			{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					left = (width - w) / 2;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					left = width - w;
					break;
			}
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					bottom = height - h;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					bottom = (height - h) / 2;
					break;
			}
			if (control.Resolution > 0)
			{
				int maxWidth = (int)Math.Ceiling(w * document.ScaleFactor / 72.0 * control.Resolution);
				if (maxWidth > 0 && maxWidth < bitmap.Width)
				{
					int maxHeight = Math.Max(1, (int)Math.Round(maxWidth / ratio));
					Bitmap smaller = new Bitmap(bitmap, new Size(maxWidth, maxHeight));
					bitmap = smaller;
					WidthPix = maxWidth;
					HeightPix = maxHeight;
					data = null;
				}
			}
			return new PdfRectangle(left, bottom, left + w, bottom + h);
		}

		internal string Filter
		{
			get { Encode(); return filter; }
		}

		internal byte[] Data
		{
			get { Encode(); return data; }
		}

		private void Encode()
		{
			if (data != null)
			{
				return;
			}
			if (control.ImageQuality < 100)
			{
				ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Jpeg.Guid);
				using (MemoryStream stream = new MemoryStream())
				{
					EncoderParameters parameters = new EncoderParameters(1);
					parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(0, control.ImageQuality));
					using (Bitmap rgb = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
					{
						using (Graphics g = Graphics.FromImage(rgb))
						{
							g.Clear(Color.White);
							g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
						}
						rgb.Save(stream, jpeg, parameters);
					}
					data = stream.ToArray();
					filter = "DCTDecode";
				}
				return;
			}
			byte[] pixels = new byte[WidthPix * HeightPix * 3];
			int i = 0;
			for (int y = 0; y < HeightPix; y++)
			{
				for (int x = 0; x < WidthPix; x++)
				{
					Color c = bitmap.GetPixel(x, y);
					// transparent pixels come out white
					pixels[i++] = (byte)(255 - (255 - c.R) * c.A / 255);
					pixels[i++] = (byte)(255 - (255 - c.G) * c.A / 255);
					pixels[i++] = (byte)(255 - (255 - c.B) * c.A / 255);
				}
			}
			bool debug = document.Debug;
			document.Debug = false;
			string ignored;
			data = document.Compress(pixels, out ignored);
			document.Debug = debug;
			filter = "FlateDecode";
		}
	}

	/// <summary>
	/// Base of the barcodes: widths (in narrow-bar modules) of alternating bars and spaces,
	/// starting with a bar, and the human readable text.
	/// </summary>
	public abstract class Barcode
	{
		internal int[] BarsAndSpaces;
		internal string Text;
	}

	/// <summary>
	/// EAN-13: 12 digits (the check digit is added) or 13 digits with a correct check digit.
	/// </summary>
	public class BarcodeEAN13 : Barcode
	{
		private static readonly string[] codeL = { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };
		private static readonly string[] codeG = { "0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101", "0010001", "0001001", "0010111" };
		private static readonly string[] parity = { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

		public BarcodeEAN13(string text)
		{
			if (text == null || (text.Length != 12 && text.Length != 13) || !System.Text.RegularExpressions.Regex.IsMatch(text, "^[0-9]+$"))
			{
				throw new ArgumentException("EAN-13 barcode needs 12 or 13 digits");
			}
			int sum = 0;
			for (int i = 0; i < 12; i++)
			{
				sum += (text[i] - '0') * (i % 2 == 0 ? 1 : 3);
			}
			char check = (char)('0' + (10 - sum % 10) % 10);
			if (text.Length == 13 && text[12] != check)
			{
				throw new ArgumentException("EAN-13 barcode check digit is wrong");
			}
			Text = text.Substring(0, 12) + check;

			System.Text.StringBuilder modules = new System.Text.StringBuilder("101");
			string pattern = parity[Text[0] - '0'];
			for (int i = 1; i <= 6; i++)
			{
				int digit = Text[i] - '0';
				modules.Append(pattern[i - 1] == 'L' ? codeL[digit] : codeG[digit]);
			}
			modules.Append("01010");
			for (int i = 7; i <= 12; i++)
			{
				foreach (char c in codeL[Text[i] - '0'])
				{
					modules.Append(c == '0' ? '1' : '0');
				}
			}
			modules.Append("101");

			System.Collections.Generic.List<int> runs = new System.Collections.Generic.List<int>();
			string m = modules.ToString();
			for (int i = 0; i < m.Length;)
			{
				int j = i;
				while (j < m.Length && m[j] == m[i]) j++;
				runs.Add(j - i);
				i = j;
			}
			BarsAndSpaces = runs.ToArray();
		}
	}
}
