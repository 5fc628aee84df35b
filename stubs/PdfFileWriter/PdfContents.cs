// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): page contents (the PDF
// drawing operators), tiling patterns and text boxes. Coordinates are user units, converted to
// points with the document's scale factor; font sizes are points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace PdfFileWriter
{
	public class PdfContents
	{
		protected readonly PdfDocument Document;
		private readonly StringBuilder ops = new StringBuilder();

		public PdfContents(PdfPage page)
		{
			Document = page.Document;
			page.ContentsList.Add(this);
		}

		protected PdfContents(PdfDocument document)
		{
			Document = document;
		}

		#region Encoding helpers
		private static readonly Dictionary<char, byte> winAnsi = new Dictionary<char, byte>
		{
			{ '\u20AC', 0x80 }, { '\u201A', 0x82 }, { '\u0192', 0x83 }, { '\u201E', 0x84 }, { '\u2026', 0x85 }, { '\u2020', 0x86 },
			{ '\u2021', 0x87 }, { '\u02C6', 0x88 }, { '\u2030', 0x89 }, { '\u0160', 0x8A }, { '\u2039', 0x8B }, { '\u0152', 0x8C },
			{ '\u017D', 0x8E }, { '\u2018', 0x91 }, { '\u2019', 0x92 }, { '\u201C', 0x93 }, { '\u201D', 0x94 }, { '\u2022', 0x95 },
			{ '\u2013', 0x96 }, { '\u2014', 0x97 }, { '\u02DC', 0x98 }, { '\u2122', 0x99 }, { '\u0161', 0x9A }, { '\u203A', 0x9B },
			{ '\u0153', 0x9C }, { '\u017E', 0x9E }, { '\u0178', 0x9F }
		};

		/// <summary>
		/// One byte per char (chars above 255 become '?'); used for the file structure.
		/// </summary>
		internal static byte[] Latin1(string text)
		{
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = text[i] < 256 ? (byte)text[i] : (byte)'?';
			}
			return bytes;
		}

		/// <summary>
		/// A PDF literal string in WinAnsi encoding with ( ) \ escaped.
		/// </summary>
		internal static string PdfString(string text)
		{
			StringBuilder sb = new StringBuilder("(");
			foreach (char c in text)
			{
				byte b;
				if (c < 256 && (c < 0x80 || c > 0x9F))
				{
					b = (byte)c;
				}
				else if (!winAnsi.TryGetValue(c, out b))
				{
					b = (byte)'?';
				}
				if (b == '(' || b == ')' || b == '\\')
				{
					sb.Append('\\');
				}
				if (b < 32)
				{
					sb.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
				}
				else
				{
					sb.Append((char)b);
				}
			}
			return sb.Append(')').ToString();
		}

		private string Pt(double value)
		{
			return PdfDocument.Num(value * Document.ScaleFactor);
		}

		private static string Rgb(Color color)
		{
			return PdfDocument.Num(color.R / 255.0) + " " + PdfDocument.Num(color.G / 255.0) + " " + PdfDocument.Num(color.B / 255.0);
		}

		private void Op(string op)
		{
			ops.Append(op).Append('\n');
		}

		internal byte[] GetBytes()
		{
			return Latin1(ops.ToString());
		}

		private static string PaintOperator(PaintOp paintOp)
		{
			switch (paintOp)
			{
				case PaintOp.NoPaint: return "n";
				case PaintOp.Stroke: return "S";
				case PaintOp.CloseStroke: return "s";
				case PaintOp.Fill: return "f";
				case PaintOp.FillEor: return "f*";
				case PaintOp.FillStroke: return "B";
				case PaintOp.FillStrokeEor: return "B*";
				case PaintOp.CloseFillStroke: return "b";
				case PaintOp.CloseFillStrokeEor: return "b*";
				case PaintOp.ClipPathWnr: return "W n";
				case PaintOp.ClipPathEor: return "W* n";
				default: return "";
			}
		}
		#endregion

		#region Graphics state
		public void SaveGraphicsState()
		{
			Op("q");
		}

		public void RestoreGraphicsState()
		{
			Op("Q");
		}

		public void Translate(double x, double y)
		{
			Op("1 0 0 1 " + Pt(x) + " " + Pt(y) + " cm");
		}

		public void SetLineWidth(double width)
		{
			Op(Pt(width) + " w");
		}

		public void SetColorStroking(Color color)
		{
			Op(Rgb(color) + " RG");
		}

		public void SetColorNonStroking(Color color)
		{
			Op(Rgb(color) + " rg");
		}

		public void SetPatternNonStroking(PdfTilingPattern pattern)
		{
			Op("/Pattern cs /" + pattern.ResourceName + " scn");
		}

		public void SetPaintOp(PaintOp paintOp)
		{
			Op(PaintOperator(paintOp));
		}
		#endregion

		#region Paths
		public void MoveTo(double x, double y)
		{
			Op(Pt(x) + " " + Pt(y) + " m");
		}

		public void LineTo(double x, double y)
		{
			Op(Pt(x) + " " + Pt(y) + " l");
		}

		public void DrawBezier(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			Op(Pt(x1) + " " + Pt(y1) + " " + Pt(x2) + " " + Pt(y2) + " " + Pt(x3) + " " + Pt(y3) + " c");
		}

		public void DrawRectangle(double originX, double originY, double width, double height, PaintOp paintOp)
		{
			Op(Pt(originX) + " " + Pt(originY) + " " + Pt(width) + " " + Pt(height) + " re " + PaintOperator(paintOp));
		}

		/// <summary>
		/// Rectangle with quarter-circle corners of the given radius.
		/// </summary>
		public void DrawRoundedRectangle(double originX, double originY, double width, double height, double radius, PaintOp paintOp)
		{
			double k = radius * 0.5523;
			double right = originX + width, top = originY + height;
			MoveTo(originX + radius, originY);
			LineTo(right - radius, originY);
			DrawBezier(right - radius + k, originY, right, originY + radius - k, right, originY + radius);
			LineTo(right, top - radius);
			DrawBezier(right, top - radius + k, right - radius + k, top, right - radius, top);
			LineTo(originX + radius, top);
			DrawBezier(originX + radius - k, top, originX, top - radius + k, originX, top - radius);
			LineTo(originX, originY + radius);
			DrawBezier(originX, originY + radius - k, originX + radius - k, originY, originX + radius, originY);
			SetPaintOp(paintOp);
		}

		/// <summary>
		/// Ellipse inside the rectangle, drawn as four Bezier curves.
		/// </summary>
		public void DrawOval(double originX, double originY, double width, double height, PaintOp paintOp)
		{
			double rx = width / 2, ry = height / 2, cx = originX + rx, cy = originY + ry;
			double kx = rx * 0.5523, ky = ry * 0.5523;
			MoveTo(cx + rx, cy);
			DrawBezier(cx + rx, cy + ky, cx + kx, cy + ry, cx, cy + ry);
			DrawBezier(cx - kx, cy + ry, cx - rx, cy + ky, cx - rx, cy);
			DrawBezier(cx - rx, cy - ky, cx - kx, cy - ry, cx, cy - ry);
			DrawBezier(cx + kx, cy - ry, cx + rx, cy - ky, cx + rx, cy);
			SetPaintOp(paintOp);
		}

		/// <summary>
		/// A heart whose centre line runs from the bottom tip (P1) to the dip between the lobes (P2).
		/// </summary>
		public void DrawHeart(LineD centerLine, PaintOp paintOp)
		{
			double bx = centerLine.P1.X, by = centerLine.P1.Y;
			double dx = centerLine.P2.X - bx, dy = centerLine.P2.Y - by;
			double length = Math.Sqrt(dx * dx + dy * dy);
			double ux = dx / length, uy = dy / length;
			// (along, across) in the heart's frame -> user coordinates
			Func<double, double, double> px = (a, c) => bx + ux * a * length - uy * c * length;
			Func<double, double, double> py = (a, c) => by + uy * a * length + ux * c * length;
			MoveTo(px(0, 0), py(0, 0));
			DrawBezier(px(0.4, -0.6), py(0.4, -0.6), px(1.3, -0.8), py(1.3, -0.8), px(1.1, -0.3), py(1.1, -0.3));
			DrawBezier(px(1.0, -0.05), py(1.0, -0.05), px(1.0, 0), py(1.0, 0), px(1.0, 0), py(1.0, 0));
			DrawBezier(px(1.0, 0), py(1.0, 0), px(1.0, 0.05), py(1.0, 0.05), px(1.1, 0.3), py(1.1, 0.3));
			DrawBezier(px(1.3, 0.8), py(1.3, 0.8), px(0.4, 0.6), py(0.4, 0.6), px(0, 0), py(0, 0));
			SetPaintOp(paintOp);
		}
		#endregion

		#region Text
		/// <summary>
		/// Draws one line with its left end at (x, y) on the baseline; returns its width.
		/// </summary>
		public double DrawText(PdfFont font, double fontSize, double posX, double posY, string text)
		{
			Op("BT /" + font.ResourceName + " " + PdfDocument.Num(fontSize) + " Tf " + Pt(posX) + " " + Pt(posY) + " Td " + PdfString(text) + " Tj ET");
			return font.TextWidth(fontSize, text);
		}

		public double DrawText(PdfFont font, double fontSize, double posX, double posY, TextJustify justify, string text)
		{
			double width = font.TextWidth(fontSize, text);
			if (justify == TextJustify.Center) posX -= width / 2;
			else if (justify == TextJustify.Right) posX -= width;
			return DrawText(font, fontSize, posX, posY, text);
		}

		public double DrawText(PdfFont font, double fontSize, double posX, double posY, TextJustify justify, DrawStyle drawStyle, Color textColor, string text)
		{
			double width = font.TextWidth(fontSize, text);
			if (justify == TextJustify.Center) posX -= width / 2;
			else if (justify == TextJustify.Right) posX -= width;
			SaveGraphicsState();
			SetColorNonStroking(textColor);
			DrawText(font, fontSize, posX, posY, text);
			if (drawStyle != DrawStyle.Normal)
			{
				SetColorStroking(textColor);
				SetLineWidth(fontSize * 0.05 / Document.ScaleFactor);
				if ((drawStyle & DrawStyle.Underline) != 0)
				{
					double y = posY - font.Descent(fontSize) / 2;
					MoveTo(posX, y);
					LineTo(posX + width, y);
					SetPaintOp(PaintOp.Stroke);
				}
				if ((drawStyle & DrawStyle.Strikeout) != 0)
				{
					double y = posY + font.Ascent(fontSize) / 3;
					MoveTo(posX, y);
					LineTo(posX + width, y);
					SetPaintOp(PaintOp.Stroke);
				}
			}
			RestoreGraphicsState();
			return width;
		}

		/// <summary>
		/// Draws the lines of the text box from lineNo on, the first line's top at posY, moving
		/// posY down line by line and stopping above posYBottom. Returns the next line to draw
		/// (the line count when all fitted).
		/// </summary>
		public int DrawText(double posX, ref double posY, double posYBottom, int lineNo, double lineExtraSpace, double parExtraSpace, TextBoxJustify justify, TextBox textBox, PdfPage page)
		{
			for (; lineNo < textBox.LineCount; lineNo++)
			{
				TextBox.Line line = textBox[lineNo];
				double spacing = line.Font.LineSpacing(line.FontSize);
				if (posY - spacing < posYBottom)
				{
					break;
				}
				double baseline = posY - line.Font.Ascent(line.FontSize);
				double width = line.Font.TextWidth(line.FontSize, line.Text);
				double x = posX;
				if (justify == TextBoxJustify.Center) x = posX + (textBox.BoxWidth - width) / 2;
				else if (justify == TextBoxJustify.Right) x = posX + textBox.BoxWidth - width;
				if (justify == TextBoxJustify.FitToWidth && !line.EndOfParagraph && line.Text.Contains(" "))
				{
					int spaces = line.Text.Split(' ').Length - 1;
					Op(PdfDocument.Num((textBox.BoxWidth - width) * Document.ScaleFactor / spaces) + " Tw");
					DrawText(line.Font, line.FontSize, x, baseline, line.Text);
					Op("0 Tw");
				}
				else
				{
					DrawText(line.Font, line.FontSize, x, baseline, line.Text);
				}
				posY -= spacing + lineExtraSpace + (line.EndOfParagraph ? parExtraSpace : 0);
			}
			return lineNo;
		}
		#endregion

		#region Images and codes
		public void DrawImage(PdfImage image, double originX, double originY, double width, double height)
		{
			Op("q " + Pt(width) + " 0 0 " + Pt(height) + " " + Pt(originX) + " " + Pt(originY) + " cm /" + image.ResourceName + " Do Q");
		}

		/// <summary>
		/// Draws the bars (narrowBar user units per module, bars height high) with the text
		/// centred under them when a font is given; returns the total width.
		/// </summary>
		public double DrawBarcode(double posX, double posY, double narrowBar, double height, Barcode barcode, PdfFont textFont, double fontSize)
		{
			double textHeight = textFont == null ? 0 : textFont.LineSpacing(fontSize);
			double x = posX;
			bool bar = true;
			foreach (int modules in barcode.BarsAndSpaces)
			{
				if (bar)
				{
					DrawRectangle(x, posY + textHeight, modules * narrowBar, height - textHeight, PaintOp.Fill);
				}
				x += modules * narrowBar;
				bar = !bar;
			}
			if (textFont != null)
			{
				DrawText(textFont, fontSize, (posX + x) / 2, posY + textFont.Descent(fontSize), TextJustify.Center, barcode.Text);
			}
			return x - posX;
		}

		/// <summary>
		/// Draws the QR code as dark squares in a size by size square (quiet zone included).
		/// </summary>
		public void DrawQRCode(PdfQRCode qrCode, double originX, double originY, double size)
		{
			bool[,] matrix = qrCode.Matrix;
			int dimension = matrix.GetLength(0);
			int total = dimension + 2 * qrCode.QuietZone;
			double module = size / total;
			for (int row = 0; row < dimension; row++)
			{
				for (int col = 0; col < dimension; col++)
				{
					if (matrix[row, col])
					{
						DrawRectangle(originX + (col + qrCode.QuietZone) * module, originY + size - (row + 1 + qrCode.QuietZone) * module, module, module, PaintOp.NoOperator);
					}
				}
			}
			SetPaintOp(PaintOp.Fill);
		}
		#endregion
	}

	/// <summary>
	/// A tile (drawn like page contents) that fills areas painted with SetPatternNonStroking.
	/// </summary>
	public class PdfTilingPattern : PdfContents
	{
		internal readonly string ResourceName;
		internal int ObjectNumber;
		internal double TileWidthPts = 72;
		internal double TileHeightPts = 72;

		public PdfTilingPattern(PdfDocument document) : base(document)
		{
			ResourceName = "P" + (document.Patterns.Count + 1);
			document.Patterns.Add(this);
		}

		public void SetTileBox(double width, double height)
		{
			TileWidthPts = width * Document.ScaleFactor;
			TileHeightPts = height * Document.ScaleFactor;
		}

		/// <summary>
		/// Brick wall: rows of bricks scale high, twice as long, offset every other row.
		/// </summary>
		public static PdfTilingPattern SetBrickPattern(PdfDocument document, double scale, Color background, Color brick)
		{
			PdfTilingPattern pattern = new PdfTilingPattern(document);
			pattern.SetTileBox(2 * scale, 2 * scale);
			pattern.SaveGraphicsState();
			pattern.SetColorNonStroking(background);
			pattern.DrawRectangle(0, 0, 2 * scale, 2 * scale, PaintOp.Fill);
			pattern.SetColorNonStroking(brick);
			double gap = scale / 10;
			pattern.DrawRectangle(gap / 2, gap / 2, 2 * scale - gap, scale - gap, PaintOp.Fill);
			pattern.DrawRectangle(-scale + gap / 2, scale + gap / 2, 2 * scale - gap, scale - gap, PaintOp.Fill);
			pattern.DrawRectangle(scale + gap / 2, scale + gap / 2, 2 * scale - gap, scale - gap, PaintOp.Fill);
			pattern.RestoreGraphicsState();
			return pattern;
		}
	}

	/// <summary>
	/// Text broken into lines of at most BoxWidth (user units) at spaces.
	/// </summary>
	public class TextBox
	{
		internal class Line
		{
			public PdfFont Font;
			public double FontSize;
			public string Text;
			public bool EndOfParagraph;
		}

		private readonly List<Line> lines = new List<Line>();
		private readonly double boxWidth;
		private readonly double firstLineIndent;
		private readonly double lineBreakFactor;

		public TextBox(double boxWidth, double firstLineIndent, double lineBreakFactor)
		{
			this.boxWidth = boxWidth;
			this.firstLineIndent = firstLineIndent;
			this.lineBreakFactor = lineBreakFactor;
		}

		public double BoxWidth
		{
			get { return boxWidth; }
		}

		internal int LineCount
		{
			get { return lines.Count; }
		}

		internal Line this[int index]
		{
			get { return lines[index]; }
		}

		/// <summary>
		/// Total height of the lines in user units.
		/// </summary>
		public double BoxHeight
		{
			get
			{
				double height = 0;
				foreach (Line line in lines)
				{
					height += line.Font.LineSpacing(line.FontSize);
				}
				return height;
			}
		}

		/// <summary>
		/// Adds text as new paragraphs (one per line break), wrapping words at the box width; a
		/// word wider than the box is broken once the line is at least lineBreakFactor full.
		/// </summary>
		public void AddText(PdfFont font, double fontSize, string text)
		{
			foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				string current = "";
				double limit = boxWidth - firstLineIndent;
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = current.Length == 0 ? word : current + " " + word;
					if (font.TextWidth(fontSize, candidate) <= limit || current.Length == 0 && font.TextWidth(fontSize, word) <= limit)
					{
						current = candidate;
						continue;
					}
					string rest = word;
					if (current.Length > 0 && font.TextWidth(fontSize, current) < limit * lineBreakFactor)
					{
						// too little on this line: break the long word here
						rest = candidate;
						current = "";
					}
					if (current.Length > 0)
					{
						lines.Add(new Line { Font = font, FontSize = fontSize, Text = current });
						limit = boxWidth;
					}
					while (rest.Length > 1 && font.TextWidth(fontSize, rest) > limit)
					{
						int n = rest.Length - 1;
						while (n > 1 && font.TextWidth(fontSize, rest.Substring(0, n)) > limit) n--;
						lines.Add(new Line { Font = font, FontSize = fontSize, Text = rest.Substring(0, n) });
						rest = rest.Substring(n).TrimStart(' ');
						limit = boxWidth;
					}
					current = rest;
				}
				lines.Add(new Line { Font = font, FontSize = fontSize, Text = current, EndOfParagraph = true });
			}
		}
	}
}
