// Stand-in for the outside "PdfFileWriter" library that SyviNia.Library/Documents/Pdf.cs is
// written against (no package registry serves it). Only the members Pdf.cs calls exist; they
// write a real PDF 1.4 file using the standard Helvetica fonts (no font files needed).
using System;

namespace PdfFileWriter
{
	public enum PaperType
	{
		Letter,
		Legal,
		A3,
		A4,
		A5
	}

	public enum UnitOfMeasure
	{
		Point,
		Inch,
		cm,
		mm,
		m,
		km
	}

	public enum TextJustify
	{
		Left,
		Center,
		Right
	}

	public enum TextBoxJustify
	{
		Left,
		Center,
		Right,
		FitToWidth
	}

	[Flags]
	public enum DrawStyle
	{
		Normal = 0,
		Underline = 1,
		Strikeout = 2
	}

	/// <summary>
	/// How a path is painted (or used as a clip path).
	/// </summary>
	public enum PaintOp
	{
		NoOperator,
		NoPaint,
		Stroke,
		CloseStroke,
		Fill,
		FillEor,
		FillStroke,
		FillStrokeEor,
		CloseFillStroke,
		CloseFillStrokeEor,
		ClipPathWnr,
		ClipPathEor
	}

	public enum ErrorCorrection
	{
		L,
		M,
		Q,
		H
	}

	public delegate void PdfTableStart(PdfTable table, double tableStartPos);

	public delegate void PdfTableEnd(PdfTable table, double tableEndPos);

	public struct PointD
	{
		public double X;
		public double Y;

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class LineD
	{
		public PointD P1;
		public PointD P2;

		public LineD(PointD p1, PointD p2)
		{
			P1 = p1;
			P2 = p2;
		}
	}

	public class PdfRectangle
	{
		public double Left;
		public double Bottom;
		public double Right;
		public double Top;

		public PdfRectangle(double left, double bottom, double right, double top)
		{
			Left = left;
			Bottom = bottom;
			Right = right;
			Top = top;
		}

		public double Width
		{
			get { return Right - Left; }
		}

		public double Height
		{
			get { return Top - Bottom; }
		}
	}
}
