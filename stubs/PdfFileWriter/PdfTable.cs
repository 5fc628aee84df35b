// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): tables that flow over as
// many pages as their rows need.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PdfFileWriter
{
	public class PdfTableStyle
	{
		public ContentAlignment Alignment = ContentAlignment.TopLeft;
		public bool MultiLineText;
		public TextBoxJustify TextBoxTextJustify = TextBoxJustify.Left;
		public Color BackgroundColor = Color.Empty;

		public PdfTableStyle()
		{
		}

		public PdfTableStyle(PdfTableStyle other)
		{
			Alignment = other.Alignment;
			MultiLineText = other.MultiLineText;
			TextBoxTextJustify = other.TextBoxTextJustify;
			BackgroundColor = other.BackgroundColor;
		}
	}

	public class PdfTableCell
	{
		public object Value;
		public PdfTableStyle Style;
	}

	/// <summary>
	/// Rows of cells between one unit of margin left and right; the given column widths are
	/// scaled to fill that width. When a row does not fit above the bottom margin the table ends
	/// on this page (TableEndEvent), continues on a new page (TableStartEvent) and repeats the
	/// header there if HeaderOnEachPage.
	/// </summary>
	public class PdfTable
	{
		private const double PaddingPts = 3;
		private const double BorderPts = 0.5;

		private readonly PdfDocument document;
		private PdfPage page;
		private PdfContents contents;
		private readonly PdfFont font;
		private readonly double fontSize;
		private double[] widths = new double[0];
		private bool started;
		private double rowTop;

		public double RowTopPosition;
		public bool HeaderOnEachPage;
		public PdfTableStyle DefaultHeaderStyle;
		public PdfTableStyle DefaultCellStyle;
		public PdfTableCell[] Header = new PdfTableCell[0];
		public PdfTableCell[] Cell = new PdfTableCell[0];
		public event PdfTableStart TableStartEvent;
		public event PdfTableEnd TableEndEvent;

		public PdfTable(PdfPage page, PdfContents contents, PdfFont font, double fontSize)
		{
			this.page = page;
			this.contents = contents;
			this.font = font;
			this.fontSize = fontSize;
			document = page.Document;
			RowTopPosition = document.GetPageHeight();
			DefaultHeaderStyle = new PdfTableStyle();
			DefaultHeaderStyle.BackgroundColor = Color.LightGray;
			DefaultCellStyle = new PdfTableStyle();
		}

		/// <summary>
		/// The contents the table currently draws on (a new page's after an overflow).
		/// </summary>
		public PdfContents Contents
		{
			get { return contents; }
		}

		/// <summary>
		/// Style the cells of a row start with.
		/// </summary>
		public PdfTableStyle CellStyle
		{
			get { return DefaultCellStyle; }
		}

		private double Margin
		{
			get { return 72.0 / document.ScaleFactor; }
		}

		public void SetColumnWidth(double[] columnWidth)
		{
			double total = 0;
			foreach (double width in columnWidth) total += width;
			double area = document.PageWidthPts / document.ScaleFactor - 2 * Margin;
			widths = new double[columnWidth.Length];
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = total > 0 ? columnWidth[i] * area / total : area / widths.Length;
			}
			Header = NewCells();
			Cell = NewCells();
		}

		private PdfTableCell[] NewCells()
		{
			PdfTableCell[] cells = new PdfTableCell[widths.Length];
			for (int i = 0; i < cells.Length; i++) cells[i] = new PdfTableCell();
			return cells;
		}

		private bool HasHeader()
		{
			foreach (PdfTableCell cell in Header)
			{
				if (cell.Value != null) return true;
			}
			return false;
		}

		private List<string> Lines(PdfTableCell cell, PdfTableStyle style, double width)
		{
			string text = cell.Value == null ? "" : cell.Value.ToString();
			List<string> lines = new List<string>();
			if (!style.MultiLineText)
			{
				lines.Add(text.Replace("\r", "").Replace("\n", " "));
				return lines;
			}
			TextBox box = new TextBox(width, 0, 0.5);
			box.AddText(font, fontSize, text);
			for (int i = 0; i < box.LineCount; i++) lines.Add(box[i].Text);
			return lines;
		}

		private double DrawCells(PdfTableCell[] cells, PdfTableStyle defaultStyle, bool measureOnly)
		{
			double pad = PaddingPts / document.ScaleFactor;
			double lineSpacing = font.LineSpacing(fontSize);
			List<string>[] lines = new List<string>[cells.Length];
			PdfTableStyle[] styles = new PdfTableStyle[cells.Length];
			int maxLines = 1;
			for (int i = 0; i < cells.Length; i++)
			{
				styles[i] = cells[i].Style ?? defaultStyle;
				lines[i] = Lines(cells[i], styles[i], widths[i] - 2 * pad);
				maxLines = Math.Max(maxLines, lines[i].Count);
			}
			double height = maxLines * lineSpacing + 2 * pad;
			if (measureOnly)
			{
				return height;
			}
			double x = Margin;
			contents.SaveGraphicsState();
			contents.SetLineWidth(BorderPts / document.ScaleFactor);
			contents.SetColorStroking(Color.Black);
			for (int i = 0; i < cells.Length; i++)
			{
				Color back = styles[i].BackgroundColor;
				if (!back.IsEmpty && back.A != 0)
				{
					contents.SetColorNonStroking(back);
					contents.DrawRectangle(x, rowTop - height, widths[i], height, PaintOp.Fill);
				}
				contents.DrawRectangle(x, rowTop - height, widths[i], height, PaintOp.Stroke);
				contents.SaveGraphicsState();
				contents.DrawRectangle(x, rowTop - height, widths[i], height, PaintOp.ClipPathWnr);
				contents.SetColorNonStroking(Color.Black);
				double blockHeight = lines[i].Count * lineSpacing;
				double top = rowTop - pad;
				switch (styles[i].Alignment)
				{
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.MiddleRight:
						top = rowTop - (height - blockHeight) / 2;
						break;
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
					case ContentAlignment.BottomRight:
						top = rowTop - height + pad + blockHeight;
						break;
				}
				foreach (string line in lines[i])
				{
					double baseline = top - font.Ascent(fontSize);
					double width = font.TextWidth(fontSize, line);
					double textX = x + pad;
					if (IsRight(styles[i])) textX = x + widths[i] - pad - width;
					else if (IsCenter(styles[i])) textX = x + (widths[i] - width) / 2;
					contents.DrawText(font, fontSize, textX, baseline, line);
					top -= lineSpacing;
				}
				contents.RestoreGraphicsState();
				x += widths[i];
			}
			contents.RestoreGraphicsState();
			return height;
		}

		private static bool IsRight(PdfTableStyle style)
		{
			if (style.MultiLineText) return style.TextBoxTextJustify == TextBoxJustify.Right;
			return style.Alignment == ContentAlignment.TopRight || style.Alignment == ContentAlignment.MiddleRight || style.Alignment == ContentAlignment.BottomRight;
		}

		private static bool IsCenter(PdfTableStyle style)
		{
			if (style.MultiLineText) return style.TextBoxTextJustify == TextBoxJustify.Center;
			return style.Alignment == ContentAlignment.TopCenter || style.Alignment == ContentAlignment.MiddleCenter || style.Alignment == ContentAlignment.BottomCenter;
		}

		private void StartPage()
		{
			if (TableStartEvent != null) TableStartEvent(this, rowTop);
			if (HasHeader())
			{
				rowTop -= DrawCells(Header, DefaultHeaderStyle, false);
			}
		}

		/// <summary>
		/// Draws the Cell values as the next row (on a new page first if newPage is set or the row
		/// does not fit), then clears the cells for the next row.
		/// </summary>
		public void DrawRow(bool newPage)
		{
			if (!started)
			{
				started = true;
				rowTop = RowTopPosition;
				StartPage();
			}
			double height = DrawCells(Cell, DefaultCellStyle, true);
			if (newPage || rowTop - height < Margin)
			{
				if (TableEndEvent != null) TableEndEvent(this, rowTop);
				page = new PdfPage(document);
				contents = new PdfContents(page);
				rowTop = document.GetPageHeight();
				HeaderOnEachPageStart();
			}
			rowTop -= DrawCells(Cell, DefaultCellStyle, false);
			Cell = NewCells();
		}

		private void HeaderOnEachPageStart()
		{
			if (TableStartEvent != null) TableStartEvent(this, rowTop);
			if (HeaderOnEachPage && HasHeader())
			{
				rowTop -= DrawCells(Header, DefaultHeaderStyle, false);
			}
		}

		/// <summary>
		/// Ends the table (drawing the header alone if no row was drawn).
		/// </summary>
		public void Close()
		{
			if (!started)
			{
				started = true;
				rowTop = RowTopPosition;
				StartPage();
			}
			if (TableEndEvent != null) TableEndEvent(this, rowTop);
		}
	}
}
