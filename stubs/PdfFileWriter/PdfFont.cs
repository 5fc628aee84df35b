// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): fonts. Every font maps to
// one of the standard Helvetica faces, measured with the Helvetica metrics.
using System;
using System.Drawing;

namespace PdfFileWriter
{
	public class PdfFont
	{
		// Advance widths (1/1000 em) of characters 32..126.
		private static readonly short[] helvetica = {
			278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
			556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
			1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
			667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
			333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
			556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584 };
		private static readonly short[] helveticaBold = {
			278, 333, 474, 556, 556, 889, 722, 238, 333, 333, 389, 584, 278, 333, 278, 278,
			556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 333, 333, 584, 584, 584, 611,
			975, 722, 722, 722, 722, 667, 611, 778, 722, 278, 556, 722, 611, 833, 722, 778,
			667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 333, 278, 333, 584, 556,
			333, 556, 611, 556, 611, 556, 333, 611, 611, 278, 278, 556, 278, 889, 611, 611,
			611, 611, 389, 556, 333, 611, 556, 778, 556, 556, 500, 389, 280, 389, 584 };

		private readonly PdfDocument document;
		private readonly short[] widths;
		internal readonly string BaseFont;
		internal readonly string ResourceName;
		internal int ObjectNumber;

		private PdfFont(PdfDocument document, string baseFont, bool bold)
		{
			this.document = document;
			BaseFont = baseFont;
			widths = bold ? helveticaBold : helvetica;
			ResourceName = "F" + (document.Fonts.Count + 1);
			document.Fonts.Add(this);
		}

		/// <summary>
		/// A font of the family and style; one font object per distinct face in the document.
		/// </summary>
		public static PdfFont CreatePdfFont(PdfDocument document, string fontFamilyName, FontStyle fontStyle, bool embed)
		{
			bool bold = (fontStyle & FontStyle.Bold) != 0;
			bool italic = (fontStyle & FontStyle.Italic) != 0;
			string baseFont = "Helvetica" + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : ""));
			foreach (PdfFont font in document.Fonts)
			{
				if (font.BaseFont == baseFont)
				{
					return font;
				}
			}
			return new PdfFont(document, baseFont, bold);
		}

		private int CharWidth(char c)
		{
			if (c >= 32 && c <= 126)
			{
				return widths[c - 32];
			}
			return c < 32 ? 0 : 556;
		}

		/// <summary>
		/// Width of the text at the font size (points) in user units.
		/// </summary>
		public double TextWidth(double fontSize, string text)
		{
			double width = 0;
			foreach (char c in text)
			{
				width += CharWidth(c);
			}
			return width * fontSize / 1000.0 / document.ScaleFactor;
		}

		public double Ascent(double fontSize)
		{
			return 0.905 * fontSize / document.ScaleFactor;
		}

		public double Descent(double fontSize)
		{
			return 0.212 * fontSize / document.ScaleFactor;
		}

		public double LineSpacing(double fontSize)
		{
			return 1.149 * fontSize / document.ScaleFactor;
		}

		/// <summary>
		/// Descent plus the line gap: the space below the baseline of one line.
		/// </summary>
		public double DescentPlusLeading(double fontSize)
		{
			return (1.149 - 0.905) * fontSize / document.ScaleFactor;
		}
	}
}
