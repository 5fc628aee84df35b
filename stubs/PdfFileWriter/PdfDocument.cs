// Stand-in for the outside "PdfFileWriter" library (see PdfEnums.cs): document, pages,
// bookmarks and the file writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace PdfFileWriter
{
	public class PdfDocument
	{
		internal readonly double ScaleFactor;
		internal readonly double PageWidthPts;
		internal readonly double PageHeightPts;
		internal readonly List<PdfPage> Pages = new List<PdfPage>();
		internal readonly List<PdfFont> Fonts = new List<PdfFont>();
		internal readonly List<PdfImage> Images = new List<PdfImage>();
		internal readonly List<PdfTilingPattern> Patterns = new List<PdfTilingPattern>();
		private readonly string fileName;
		private PdfBookmark bookmarksRoot;

		/// <summary>
		/// When set, content streams are written uncompressed (readable in a text editor).
		/// </summary>
		public bool Debug;

		public PdfDocument(PaperType paper, bool landscape, UnitOfMeasure unitOfMeasure, string fileName)
		{
			double width, height;
			switch (paper)
			{
				case PaperType.Legal: width = 612; height = 1008; break;
				case PaperType.A3: width = 841.89; height = 1190.55; break;
				case PaperType.A4: width = 595.28; height = 841.89; break;
				case PaperType.A5: width = 419.53; height = 595.28; break;
				default: width = 612; height = 792; break;
			}
			PageWidthPts = landscape ? height : width;
			PageHeightPts = landscape ? width : height;
			switch (unitOfMeasure)
			{
				case UnitOfMeasure.Inch: ScaleFactor = 72.0; break;
				case UnitOfMeasure.cm: ScaleFactor = 72.0 / 2.54; break;
				case UnitOfMeasure.mm: ScaleFactor = 72.0 / 25.4; break;
				case UnitOfMeasure.m: ScaleFactor = 7200.0 / 2.54; break;
				case UnitOfMeasure.km: ScaleFactor = 7200000.0 / 2.54; break;
				default: ScaleFactor = 1.0; break;
			}
			this.fileName = fileName;
		}

		/// <summary>
		/// Page height in user units less a one-unit bottom margin: the top line for writing.
		/// </summary>
		public double GetPageHeight()
		{
			return PageHeightPts / ScaleFactor - 1;
		}

		/// <summary>
		/// Page width in user units less a one-unit right margin.
		/// </summary>
		public double GetPageWidth()
		{
			return PageWidthPts / ScaleFactor - 1;
		}

		public int PageCount
		{
			get { return Pages.Count; }
		}

		public PdfBookmark GetBookmarksRoot()
		{
			if (bookmarksRoot == null)
			{
				bookmarksRoot = new PdfBookmark(this, null, "", null, 0);
			}
			return bookmarksRoot;
		}

		/// <summary>
		/// Moves the page at sourceIndex so it ends up at destinationIndex (both zero based).
		/// </summary>
		public void MovePage(int sourceIndex, int destinationIndex)
		{
			PdfPage page = Pages[sourceIndex];
			Pages.RemoveAt(sourceIndex);
			Pages.Insert(destinationIndex, page);
		}

		#region Writing
		internal static string Num(double value)
		{
			return Math.Round(value, 3).ToString("0.###", CultureInfo.InvariantCulture);
		}

		private class ObjectWriter
		{
			private readonly Stream stream;
			private readonly List<long> offsets = new List<long>();

			public ObjectWriter(Stream stream)
			{
				this.stream = stream;
			}

			public int Reserve()
			{
				offsets.Add(0);
				return offsets.Count;
			}

			public void Raw(string text)
			{
				byte[] bytes = PdfContents.Latin1(text);
				stream.Write(bytes, 0, bytes.Length);
			}

			public void Object(int number, string dictionary, byte[] streamData)
			{
				offsets[number - 1] = stream.Position;
				Raw(number + " 0 obj\n" + dictionary);
				if (streamData != null)
				{
					Raw("\nstream\n");
					stream.Write(streamData, 0, streamData.Length);
					Raw("\nendstream");
				}
				Raw("\nendobj\n");
			}

			public void Finish(int root, int info)
			{
				long xref = stream.Position;
				StringBuilder sb = new StringBuilder();
				sb.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
				foreach (long offset in offsets)
				{
					sb.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
				}
				sb.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root ").Append(root).Append(" 0 R /Info ").Append(info).Append(" 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
				Raw(sb.ToString());
			}
		}

		/// <summary>
		/// zlib (FlateDecode) compression of a stream, unless Debug is set.
		/// </summary>
		internal byte[] Compress(byte[] data, out string filter)
		{
			if (Debug || data.Length == 0)
			{
				filter = "";
				return data;
			}
			filter = " /Filter /FlateDecode";
			using (MemoryStream output = new MemoryStream())
			{
				output.WriteByte(0x78);
				output.WriteByte(0x9C);
				using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
				{
					deflate.Write(data, 0, data.Length);
				}
				uint a = 1, b = 0;
				foreach (byte value in data)
				{
					a = (a + value) % 65521;
					b = (b + a) % 65521;
				}
				uint adler = (b << 16) | a;
				output.WriteByte((byte)(adler >> 24));
				output.WriteByte((byte)(adler >> 16));
				output.WriteByte((byte)(adler >> 8));
				output.WriteByte((byte)adler);
				return output.ToArray();
			}
		}

		internal string ResourceDictionary(bool withPatterns)
		{
			StringBuilder sb = new StringBuilder("<< /ProcSet [/PDF /Text /ImageC]");
			if (Fonts.Count > 0)
			{
				sb.Append(" /Font <<");
				foreach (PdfFont font in Fonts) sb.Append(" /").Append(font.ResourceName).Append(' ').Append(font.ObjectNumber).Append(" 0 R");
				sb.Append(" >>");
			}
			if (Images.Count > 0)
			{
				sb.Append(" /XObject <<");
				foreach (PdfImage image in Images) sb.Append(" /").Append(image.ResourceName).Append(' ').Append(image.ObjectNumber).Append(" 0 R");
				sb.Append(" >>");
			}
			if (withPatterns && Patterns.Count > 0)
			{
				sb.Append(" /Pattern <<");
				foreach (PdfTilingPattern pattern in Patterns) sb.Append(" /").Append(pattern.ResourceName).Append(' ').Append(pattern.ObjectNumber).Append(" 0 R");
				sb.Append(" >>");
			}
			return sb.Append(" >>").ToString();
		}

		/// <summary>
		/// Writes the whole document to the file given to the constructor.
		/// </summary>
		public void CreateFile()
		{
			using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				ObjectWriter writer = new ObjectWriter(file);
				writer.Raw("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
				int catalog = writer.Reserve();
				int pagesRoot = writer.Reserve();
				int info = writer.Reserve();
				foreach (PdfFont font in Fonts) font.ObjectNumber = writer.Reserve();
				foreach (PdfImage image in Images) image.ObjectNumber = writer.Reserve();
				foreach (PdfTilingPattern pattern in Patterns) pattern.ObjectNumber = writer.Reserve();
				foreach (PdfPage page in Pages) page.ObjectNumber = writer.Reserve();
				int outlines = 0;
				if (bookmarksRoot != null && bookmarksRoot.Children.Count > 0)
				{
					outlines = writer.Reserve();
					bookmarksRoot.ObjectNumber = outlines;
					bookmarksRoot.Number(writer.Reserve);
				}

				writer.Object(catalog, "<< /Type /Catalog /Pages " + pagesRoot + " 0 R" + (outlines != 0 ? " /Outlines " + outlines + " 0 R /PageMode /UseOutlines" : "") + " >>", null);
				StringBuilder kids = new StringBuilder();
				foreach (PdfPage page in Pages) kids.Append(page.ObjectNumber).Append(" 0 R ");
				writer.Object(pagesRoot, "<< /Type /Pages /Kids [" + kids.ToString().Trim() + "] /Count " + Pages.Count + " /MediaBox [0 0 " + Num(PageWidthPts) + " " + Num(PageHeightPts) + "] >>", null);
				writer.Object(info, "<< /Producer (PdfFileWriter stand-in) /CreationDate (D:" + DateTime.Now.ToString("yyyyMMddHHmmss") + ") >>", null);
				foreach (PdfFont font in Fonts)
				{
					// Fonts are written as plain Type1 references with WinAnsiEncoding and no
					// embedded font data. The public library embeds the TrueType font in the file.
					writer.Object(font.ObjectNumber, "<< /Type /Font /Subtype /Type1 /BaseFont /" + font.BaseFont + " /Encoding /WinAnsiEncoding >>", null);
				}
				foreach (PdfImage image in Images)
				{
					writer.Object(image.ObjectNumber, "<< /Type /XObject /Subtype /Image /Width " + image.WidthPix + " /Height " + image.HeightPix + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /" + image.Filter + " /Length " + image.Data.Length + " >>", image.Data);
				}
				string resources = ResourceDictionary(true);
				foreach (PdfTilingPattern pattern in Patterns)
				{
					string filter;
					byte[] data = Compress(pattern.GetBytes(), out filter);
					writer.Object(pattern.ObjectNumber, "<< /Type /Pattern /PatternType 1 /PaintType 1 /TilingType 1 /BBox [0 0 " + Num(pattern.TileWidthPts) + " " + Num(pattern.TileHeightPts) + "] /XStep " + Num(pattern.TileWidthPts) + " /YStep " + Num(pattern.TileHeightPts) + " /Resources " + ResourceDictionary(false) + filter + " /Length " + data.Length + " >>", data);
				}
				foreach (PdfPage page in Pages)
				{
					List<int> contents = new List<int>();
					foreach (PdfContents content in page.ContentsList)
					{
						int number = writer.Reserve();
						string filter;
						byte[] data = Compress(content.GetBytes(), out filter);
						writer.Object(number, "<<" + filter + " /Length " + data.Length + " >>", data);
						contents.Add(number);
					}
					StringBuilder annots = new StringBuilder();
					foreach (string link in page.WebLinks)
					{
						int number = writer.Reserve();
						writer.Object(number, link, null);
						annots.Append(number).Append(" 0 R ");
					}
					StringBuilder refs = new StringBuilder();
					foreach (int number in contents) refs.Append(number).Append(" 0 R ");
					writer.Object(page.ObjectNumber, "<< /Type /Page /Parent " + pagesRoot + " 0 R /Resources " + resources + " /Contents [" + refs.ToString().Trim() + "]" + (annots.Length > 0 ? " /Annots [" + annots.ToString().Trim() + "]" : "") + " >>", null);
				}
				if (outlines != 0)
				{
					bookmarksRoot.Write(writer.Object);
				}
				writer.Finish(catalog, info);
			}
		}
		#endregion
	}

	public class PdfPage
	{
		internal readonly PdfDocument Document;
		internal readonly List<PdfContents> ContentsList = new List<PdfContents>();
		internal readonly List<string> WebLinks = new List<string>();
		internal int ObjectNumber;

		public PdfPage(PdfDocument document)
		{
			Document = document;
			document.Pages.Add(this);
		}

		/// <summary>
		/// Makes the rectangle (user units) a link to the web address.
		/// </summary>
		public void AddWebLink(double left, double bottom, double right, double top, string webLink)
		{
			double s = Document.ScaleFactor;
			WebLinks.Add("<< /Type /Annot /Subtype /Link /Rect [" + PdfDocument.Num(left * s) + " " + PdfDocument.Num(bottom * s) + " " + PdfDocument.Num(right * s) + " " + PdfDocument.Num(top * s) +
				"] /Border [0 0 0] /A << /S /URI /URI " + PdfContents.PdfString(webLink) + " >> >>");
		}
	}

	/// <summary>
	/// An outline (bookmark) entry; the root is the document's outline dictionary.
	/// </summary>
	public class PdfBookmark
	{
		private readonly PdfDocument document;
		private readonly PdfBookmark parent;
		private readonly string title;
		private readonly PdfPage page;
		private readonly double yPos;
		internal readonly List<PdfBookmark> Children = new List<PdfBookmark>();
		internal int ObjectNumber;
		private bool openEntries;

		internal PdfBookmark(PdfDocument document, PdfBookmark parent, string title, PdfPage page, double yPos)
		{
			this.document = document;
			this.parent = parent;
			this.title = title;
			this.page = page;
			this.yPos = yPos;
		}

		/// <summary>
		/// Adds a child entry jumping to the page at the vertical position yPos (user units).
		/// </summary>
		public PdfBookmark AddBookmark(string title, PdfPage page, double yPos, bool openEntries)
		{
			PdfBookmark bookmark = new PdfBookmark(document, this, title, page, yPos);
			bookmark.openEntries = openEntries;
			Children.Add(bookmark);
			return bookmark;
		}

		private int VisibleCount()
		{
			int count = Children.Count;
			foreach (PdfBookmark child in Children)
			{
				if (child.openEntries) count += child.VisibleCount();
			}
			return count;
		}

		internal void Number(Func<int> reserve)
		{
			foreach (PdfBookmark child in Children)
			{
				child.ObjectNumber = reserve();
				child.Number(reserve);
			}
		}

		internal void Write(Action<int, string, byte[]> write)
		{
			StringBuilder sb = new StringBuilder("<<");
			if (parent == null)
			{
				sb.Append(" /Type /Outlines");
			}
			else
			{
				int index = parent.Children.IndexOf(this);
				sb.Append(" /Title ").Append(PdfContents.PdfString(title)).Append(" /Parent ").Append(parent.ObjectNumber).Append(" 0 R");
				if (index > 0) sb.Append(" /Prev ").Append(parent.Children[index - 1].ObjectNumber).Append(" 0 R");
				if (index < parent.Children.Count - 1) sb.Append(" /Next ").Append(parent.Children[index + 1].ObjectNumber).Append(" 0 R");
				sb.Append(" /Dest [").Append(page.ObjectNumber).Append(" 0 R /XYZ 0 ").Append(PdfDocument.Num(yPos * document.ScaleFactor)).Append(" 0]");
			}
			if (Children.Count > 0)
			{
				sb.Append(" /First ").Append(Children[0].ObjectNumber).Append(" 0 R /Last ").Append(Children[Children.Count - 1].ObjectNumber).Append(" 0 R");
				int count = VisibleCount();
				sb.Append(" /Count ").Append(parent == null || openEntries ? count : -count);
			}
			write(ObjectNumber, sb.Append(" >>").ToString(), null);
			foreach (PdfBookmark child in Children)
			{
				child.Write(write);
			}
		}
	}
}
