/*
 * Builds a PDF file through the PdfFileWriter library, keeping one current page, content stream
 * and table that every drawing call writes to. Construction creates an A4 portrait document
 * measured in inches, along with its first page. Callers then add text, tables, images, shapes and
 * bookmarks, call CreateNewPage for more pages, and finish with EndDocument, which writes the
 * file. Page numbers go on every page after the first, drawn by CreateNewPage and by the table
 * start handler when a table runs onto a new page. When ShowTOC is set, bookmarks also feed a
 * table of contents; CreateTableofContents appends it as extra pages and EndDocument moves them to
 * just after the first page.
 */
using PdfFileWriter;
using System.Collections.Generic;
using System.Drawing;

namespace SyviNia.Library.Documents
{
    /// <summary>
    /// Holds the whole state of one document being written, so calls belong between construction
    /// and EndDocument; most methods use Document, Page, Contents or Table directly.
    /// </summary>
    public class Pdf
    {
        /// <summary>
        /// Passed to PdfDocument each time CreateDocumentObject runs.
        /// </summary>
        private string filename = "";

        /// <summary>
        /// Null until CreateDocumentObject runs; SetDebugFlag and the page size getters check for
        /// that.
        /// </summary>
        private PdfDocument Document = null;
        /// <summary>
        /// The page and content stream that drawing methods write to, replaced by CreateNewPage and
        /// by CreateTableofContents.
        /// </summary>
        private PdfPage Page;
        private PdfContents Contents;
        /// <summary>
        /// The table most recently started, shared by CreateTable, DrawRowinTable, Endtable and the
        /// contents table, so only one table is filled at a time.
        /// </summary>
        private PdfTable Table;
        /// <summary>
        /// Label for the next page created, not the current one: 0 leaves that page unnumbered, so
        /// the first page has no number and the second is "Page 1"; PageNumber - 1 is the current
        /// page's label.
        /// </summary>
        private int PageNumber;

        /// <summary>
        /// Must be set before bookmarks are added, since AddBookMark records entries only while it
        /// is true, and before EndDocument, which only then moves the contents pages.
        /// </summary>
        public bool ShowTOC = false;
        /// <summary>
        /// Parallel lists: entry i of TOC is a bookmark title and entry i of PageNumbers is its
        /// page label. EndDocument sets both to null and AddBookMark recreates them.
        /// </summary>
        List<string> TOC = new List<string>();
        List<string> PageNumbers = new List<string>();
        /// <summary>
        /// True only while CreateTableofContents runs; makes InsertPageNumber skip the number and
        /// count the page instead.
        /// </summary>
        bool TOCTableNoPageNumbers = false;
        /// <summary>
        /// Count of contents pages, raised once for the first one and once per continuation page;
        /// EndDocument moves that many pages from the end.
        /// </summary>
        int NumberOfPages = 0;
        private PdfBookmark BookmarkRoot;
        /// <summary>
        /// False until a table's first start event, so that event leaves the page CreateNewPage
        /// already set up; later events are for continuation pages and decorate them.
        /// </summary>
        private bool ApplyToTable;

        //Fonts
        PdfFont NormalFont; double NormalFontSize = 9;
        PdfFont NormalBoldFont;
        PdfFont HeaderTitleFont; double HeaderFontSize = 16;
        PdfFont SectionTitleFont; double SectionFontSize = 20;

        //Watermark
        PdfTilingPattern WaterMark = null;
        /// <summary>
        /// Image for the watermark tile; when null, the tile is built from text instead.
        /// </summary>
        Image WaterMarkImage = null;

        /// <summary>
        /// Selects which of the four font and size pairs GetFont, GetFontSize and SetFont use.
        /// </summary>
        public enum FontType
        {
            SectionTitle,
            Normal,
            HeaderTitle,
            NormalBold
        }

        #region Initialization
        /// <summary>
        /// Creates the document and its unnumbered first page, without a watermark.
        /// </summary>
        public Pdf(string filename)
        {
            this.filename = filename;
            CreateDocumentObject();
        }

        /// <summary>
        /// The first page exists before any watermark does, so ApplyWaterMark is called here for
        /// it; that call builds the text tile, and later pages get it from CreateNewPage.
        /// </summary>
        public Pdf(string filename, bool applyDefaultWatermark)
        {
            this.filename = filename;
            CreateDocumentObject();

            if (applyDefaultWatermark)
            {
                ApplyWaterMark(Contents);
            }
        }

        /// <summary>
        /// The image is stored before the document is created so the tile, built lazily by the
        /// ApplyWaterMark call below, uses it. With a null image WaterMark stays null and no page
        /// gets a watermark.
        /// </summary>
        public Pdf(string filename, Image water)
        {
            this.filename = filename;
            this.WaterMarkImage = water;

            CreateDocumentObject();

            if (water != null)
            {
                ApplyWaterMark(Contents);
            }
        }

        /// <summary>
        /// Takes effect only once a document exists.
        /// </summary>
        public void SetDebugFlag(bool debug)
        {
            if (Document != null)
                Document.Debug = debug;
        }

        /// <summary>
        /// Under this default setup, positions and sizes passed to the other methods are in inches.
        /// </summary>
        public void CreateDocumentObject()
        {
            CreateDocumentObject(PaperType.A4, false, UnitOfMeasure.Inch);
        }

        /// <summary>
        /// Replaces any previous document and resets PageNumber to 0 before making the first page,
        /// so that page is unnumbered. Fonts are made here because CreatePdfFont needs the document
        /// they belong to.
        /// </summary>
        public void CreateDocumentObject(PaperType size, bool landscape, UnitOfMeasure measure)
        {
            Document = new PdfDocument(size, landscape, measure, filename);
            BookmarkRoot = Document.GetBookmarksRoot();

            DefaultFonts();
            PageNumber = 0;
            CreateNewPage();
        }

        /// <summary>
        /// Watermark first, then number, so the number is painted over the pattern. The number is
        /// drawn before PageNumber++, so a page shows the value from before the increment.
        /// </summary>
        public void CreateNewPage()
        {
            Page = new PdfPage(Document);
            Contents = new PdfContents(Page);

            if (WaterMark != null)
            {
                ApplyWaterMark(Contents);
            }

            InsertPageNumber(Contents);
            PageNumber++;
        }

        /// <summary>
        /// Call after all bookmarks are added and before EndDocument; does nothing unless ShowTOC
        /// is set. The contents pages are appended at the end and counted in NumberOfPages so
        /// EndDocument can move them forward.
        /// </summary>
        public void CreateTableofContents()
        {
            if (ShowTOC)
            {
                double PageHeight = GetPageHeight();

                // Set before the table is drawn so continuation pages opened by the table,
                // reaching InsertPageNumber through TableTableStart, are counted rather than
                // numbered.
                TOCTableNoPageNumbers = true;

                Page = new PdfPage(Document);
                Contents = new PdfContents(Page);

                if (WaterMark != null)
                {
                    ApplyWaterMark(Contents);
                }
                // The first contents page is built here directly, not through CreateNewPage, so it
                // is counted here.
                NumberOfPages++;

                PdfFont NFont = GetFont(Pdf.FontType.SectionTitle);
                double NFontSize = GetFontSize(Pdf.FontType.SectionTitle);

                Contents.SaveGraphicsState();
                Contents.DrawText(NFont, NFontSize, 1, GetPageHeight(), "Table of Contents");
                Contents.RestoreGraphicsState();

                // The table's first row starts 0.4 below the heading's baseline.
                PageHeight -= 0.4;

                Table = new PdfTable(Page, Contents, NormalFont, NormalFontSize);

                Table.RowTopPosition = PageHeight;

                // The heading column's width value is ten times the page column's.
                double[] Widths = { 1.0, 0.1 };
                Table.SetColumnWidth(Widths);

                // Reset so this table's first start event leaves the current page alone.
                ApplyToTable = false;
                Table.TableStartEvent +=new PdfTableStart(TableTableStart);
                Table.TableEndEvent += new PdfTableEnd(TableTableEnd);

                // Repeats the "Section Heading" / "Page" header on each continuation page.
                Table.HeaderOnEachPage = true;

                Table.DefaultHeaderStyle.Alignment = ContentAlignment.MiddleLeft;
                Table.DefaultHeaderStyle.MultiLineText = false;

                Table.Header[0].Value = "Section Heading";
                Table.Header[1].Value = "Page";
                PdfTableStyle style = new PdfTableStyle(Table.DefaultHeaderStyle);
                style.Alignment = ContentAlignment.MiddleRight;
                Table.Header[1].Style = style;
                style = null;

                Table.DefaultCellStyle.Alignment = ContentAlignment.MiddleLeft;
                Table.DefaultCellStyle.MultiLineText = false;

                for (int i = 0; i < TOC.Count; i++)
                {
                    string Stuff = TOC[i];
                    // Long titles are cut and marked: a 100-character title becomes its first 85
                    // characters plus "...", 88 in all.
                    if (Stuff.Length > 85)
                    {
                        Stuff = Stuff.Substring(0, 85) + "...";
                    }
                    Table.Cell[0].Value = Stuff;
                    Table.Cell[1].Value = PageNumbers[i];

                    // Each row gets a fresh copy of the cell style with the page column
                    // right-aligned, matching its header.
                    style = new PdfTableStyle(Table.CellStyle);
                    style.Alignment = ContentAlignment.MiddleRight;
                    Table.Cell[1].Style = style;
                    style = null;

                    Table.DrawRow(false);
                }
                Table.Close();

                // Cleared after Close so pages made afterwards are numbered again.
                TOCTableNoPageNumbers = false;
            }
        }

        /// <summary>
        /// Writes the file, so it is the last call; with ShowTOC the contents pages are first moved
        /// behind the first page.
        /// </summary>
        public void EndDocument()
        {
            if (ShowTOC)
            {
                //Move Pages for TOC
                int j = 1;
                // Pages from the end move in order to positions 1, 2, ...: with 10 pages and 2
                // contents pages, index 8 moves to 1, leaving index 9 where it was, then index 9
                // moves to 2, so the contents follow the first page in their own order.
                for (int i = NumberOfPages; i > 0; i--)
                {
                    Document.MovePage(Document.PageCount - i, j);
                    j++;
                }
            }

            this.Document.CreateFile();

            // The lists are dropped only after the file is written; AddBookMark recreates them if
            // more bookmarks follow.
            if (ShowTOC)
            {
                if (TOC != null)
                {
                    TOC.Clear();
                    TOC = null;
                }

                if (PageNumbers != null)
                {
                    PageNumbers.Clear();
                    PageNumbers = null;
                }
            }
        }

        /// <summary>
        /// 0 when no document exists yet.
        /// </summary>
        public double GetPageHeight()
        {
            if (Document != null)
                return Document.GetPageHeight();
            else
                return 0;
        }

        public double GetPageWidth()
        {
            if (Document != null)
                return Document.GetPageWidth();
            else
                return 0;
        }

        /// <summary>
        /// Draws "Page N" right-aligned at the page width, at the page height offset by twice the
        /// descent of a font one point smaller than normal. A number skipped during contents
        /// building counts the page in NumberOfPages; one skipped because PageNumber is 0 does
        /// nothing.
        /// </summary>
        private void InsertPageNumber(PdfContents content)
        {
            if (PageNumber != 0 && !TOCTableNoPageNumbers)
            {
                content.SaveGraphicsState();
                content.DrawText(NormalFont, NormalFontSize - 1, GetPageWidth(), GetPageHeight()
                    + NormalFont.Descent(NormalFontSize - 1) * 2, TextJustify.Right, string.Format("Page {0}", PageNumber));
                content.RestoreGraphicsState();
            }
            else
            {
                if (TOCTableNoPageNumbers)
                {
                    NumberOfPages++;
                }
            }
        }

        public void AddBookMark(string title, double Pos)
        {
            AddBookMark(title, Pos, false);
        }

        /// <summary>
        /// Bookmarks the current page at height Pos. With ShowPageNumber the outline entry gets "
        /// Page: N" appended, N being the current label: after the third page PageNumber is 3, so
        /// "Intro" becomes "Intro Page: 2". The contents keep the plain title and the label
        /// separately.
        /// </summary>
        public void AddBookMark(string title, double Pos, bool ShowPageNumber)
        {
            title = CharSafeGuards(title);

            string title2 = title;
            if (ShowPageNumber == true)
            {
                title2 = title + " Page: " + (PageNumber - 1).ToString();
            }

            if (ShowTOC)
            {
                if (TOC == null)
                    TOC = new List<string>();
                if (PageNumbers == null)
                    PageNumbers = new List<string>();

                TOC.Add(title);
                PageNumbers.Add((PageNumber - 1).ToString());
            }

            BookmarkRoot.AddBookmark(title2, Page, Pos, false);
        }
        #endregion

        #region FontHandlers
        /// <summary>
        /// All four start as Arial; the three title fonts are all bold Arial, so they look alike
        /// until SetFont changes them.
        /// </summary>
        private void DefaultFonts()
        {
            if (Document != null)
            {
                NormalFont = PdfFont.CreatePdfFont(Document, "Arial", FontStyle.Regular, true);
                NormalBoldFont = PdfFont.CreatePdfFont(Document, "Arial", FontStyle.Bold, true);
                HeaderTitleFont = PdfFont.CreatePdfFont(Document, "Arial", FontStyle.Bold, true);
                SectionTitleFont = PdfFont.CreatePdfFont(Document, "Arial", FontStyle.Bold, true);
            }
        }

        /// <summary>
        /// Replaces one font and its size, with no effect before a document exists. NormalBold
        /// writes NormalFontSize, which Normal text also uses, so the two always share a size.
        /// </summary>
        public void SetFont(string fontName, FontStyle style, FontType type, double size)
        {
            if (Document != null)
            {
                PdfFont font = PdfFont.CreatePdfFont(Document, fontName, style, true);
                switch (type)
                {
                    case FontType.SectionTitle:
                        SectionTitleFont = font;
                        SectionFontSize = size;
                        break;
                    case FontType.Normal:
                        NormalFont = font;
                        NormalFontSize = size;
                        break;
                    case FontType.HeaderTitle:
                        HeaderTitleFont = font;
                        HeaderFontSize = size;
                        break;
                    case FontType.NormalBold:
                        NormalBoldFont = font;
                        NormalFontSize = size;
                        break;
                }
            }
        }

        #endregion

        #region Tables

        /// <summary>
        /// Starts a table on the current page with its first row at Y, one column per entry of
        /// largestColumnStrings, each sized from the measured width of that string. columnNames
        /// must be non-empty and no longer than that array. align, if given, needs one entry per
        /// column name.
        /// </summary>
        public void CreateTable(string[] columnNames, string[] largestColumnStrings, double Y, List<StringAlignment> align)
        {
            Table = new PdfTable(Page, Contents, NormalFont, NormalFontSize);

            Table.RowTopPosition = Y;

            largestColumnStrings = CharSafeGuards(largestColumnStrings);

            List<double> columnWidth = new List<double>();

            //Document ID column size hack
            bool first = true;
            foreach (string item in largestColumnStrings)
            {
                double size = NormalFont.TextWidth(NormalFontSize, item);
                if (first && columnNames[0] == "#")
                {
                    if (size < 0.2)
                        size = 0.2;
                }
                else
                {
                    if (size > 1.6)
                        size = 1.6;
                    else if (size < 0.4)
                        size = 0.4;
                }
                first = false;
                columnWidth.Add(size);
            }
            Table.SetColumnWidth(columnWidth.ToArray());

            // Reset so this table's first start event leaves the current page alone.
            ApplyToTable = false;
            Table.TableStartEvent += new PdfTableStart(TableTableStart);
            Table.TableEndEvent += new PdfTableEnd(TableTableEnd);

            Table.HeaderOnEachPage = true;

            Table.DefaultHeaderStyle.Alignment = ContentAlignment.MiddleLeft;
            Table.DefaultHeaderStyle.MultiLineText = true;
            Table.DefaultHeaderStyle.TextBoxTextJustify = TextBoxJustify.Left;
            for (int i = 0; i < columnNames.Length; i++)
            {
                Table.Header[i].Value = columnNames[i];
                if (align != null)
                {
                    // Near matches the left-aligned default, so only other alignments get a copied
                    // style.
                    if (align[i] != StringAlignment.Near)
                    {
                        PdfTableStyle style = new PdfTableStyle(Table.DefaultHeaderStyle);
                        style.TextBoxTextJustify = GetTextAlignment(align[i]);
                        style.Alignment = GetAlignment(align[i]);
                        Table.Header[i].Style = style;
                        style = null;
                    }
                }
            }

            Table.DefaultCellStyle.Alignment = ContentAlignment.MiddleLeft;
            Table.DefaultCellStyle.MultiLineText = true;
            Table.DefaultCellStyle.TextBoxTextJustify = TextBoxJustify.Left;
        }

        /// <summary>
        /// Far maps to Right, Near to Left, and anything else to Center.
        /// </summary>
        TextBoxJustify GetTextAlignment(StringAlignment origAlign)
        {
            if (origAlign == StringAlignment.Far)
            {
                return TextBoxJustify.Right;
            }
            else if (origAlign == StringAlignment.Near)
            {
                return TextBoxJustify.Left;
            }
            else
            {
                return TextBoxJustify.Center;
            }
        }

        /// <summary>
        /// Same mapping as GetTextAlignment, to the vertically centred ContentAlignment values.
        /// </summary>
        ContentAlignment GetAlignment(StringAlignment origAlign)
        {
            if (origAlign == StringAlignment.Far)
            {
                return ContentAlignment.MiddleRight;
            }
            else if (origAlign == StringAlignment.Near)
            {
                return ContentAlignment.MiddleLeft;
            }
            else
            {
                return ContentAlignment.MiddleCenter;
            }
        }

        /// <summary>
        /// Fills and draws one row; cells must not outnumber the columns. Each cell gets its own
        /// style copy carrying its background colour and alignment, so one cell's settings do not
        /// change another's.
        /// </summary>
        public void DrawRowinTable(Document.TableRowCell[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                Table.Cell[i].Value = CharSafeGuards(cells[i].Content);
                PdfTableStyle style = new PdfTableStyle(Table.CellStyle);
                style.BackgroundColor = cells[i].BackColor;
                style.Alignment = GetAlignment(cells[i].Alignment);
                style.TextBoxTextJustify = GetTextAlignment(cells[i].Alignment);
                Table.Cell[i].Style = style;
                style = null;
            }

            Table.DrawRow(false);
        }
        
        /// <summary>
        /// Raised by the table when it starts on a page. A table's first call only sets
        /// ApplyToTable. Each later call is for a page the table opened itself, which CreateNewPage
        /// never saw, so it adds the watermark and number here and advances PageNumber as
        /// CreateNewPage would.
        /// </summary>
        void TableTableStart(PdfTable table, double TableStartPos)
        {
            if (ApplyToTable == true)
            {
                if (WaterMark != null)
                {
                    ApplyWaterMark(table.Contents);
                }
                InsertPageNumber(table.Contents);
                PageNumber++;
            }

            ApplyToTable = true;
        }
        void TableTableEnd(PdfTable table, double TableEndPos)
        {
        }
        public void Endtable()
        {
            Table.Close();
        }

        #endregion

        #region Watermarks
        /// <summary>
        /// Built once, on the first ApplyWaterMark call, from WaterMarkImage if set and from text
        /// otherwise.
        /// </summary>
        private void DefineTilingPatternResource()
        {
            WaterMark = new PdfTilingPattern(Document);

            if (this.WaterMarkImage == null)
            {
                PdfFont font1 = PdfFont.CreatePdfFont(Document, "Arial", FontStyle.Bold, true);
                string tiletext = "Evaluation Software";
                double size1 = 18;
                double textwidth = font1.TextWidth(size1, tiletext); // point
                double linespace = font1.LineSpacing(size1); // point
                double descent = font1.DescentPlusLeading(size1);// point
                // The tile is the text width plus two line spacings wide and four line spacings
                // tall, so text width 100 and line spacing 20 give 140 x 80. One copy is centred
                // near the bottom and two sit half a tile higher on the left and right edges,
                // where neighbouring tiles complete them into a staggered pattern.
                double tilewidth = textwidth + 2 * linespace;// point
                double tileheight = 4 * linespace;// point
                WaterMark.SetTileBox(tilewidth, tileheight);
                WaterMark.SaveGraphicsState();
                WaterMark.SetColorNonStroking(Color.LightBlue);
                WaterMark.DrawText(font1, size1, tilewidth / 2, descent, TextJustify.Center, tiletext); // point
                descent = descent + tileheight / 2;// point
                WaterMark.DrawText(font1, size1, 0, descent, TextJustify.Center, tiletext); // point
                WaterMark.DrawText(font1, size1, tilewidth, descent, TextJustify.Center, tiletext); // point
                WaterMark.RestoreGraphicsState();
            }
            else
            {
                // Drawing the image onto a same-size bitmap cleared to white turns transparent
                // areas white.
                Bitmap image = new Bitmap(WaterMarkImage);
                Bitmap bitmap = new Bitmap(image.Size.Width, image.Size.Height);
                Graphics graph = Graphics.FromImage(bitmap);
                graph.Clear(Color.White);
                graph.DrawImage(image, 0, 0);

                PdfImageControl imgControl = new PdfImageControl();
                imgControl.Resolution = 0;
                imgControl.ImageQuality = 100;

                PdfImage wmi = new PdfImage(Document, bitmap, imgControl);

                // The tile is 6 x 6 and holds three 3 x 3 copies, one at (1.5, 3) and two at (0,
                // 1.5) and (3, 1.5): the same staggered layout as the text tile.
                double tileWidth = 3; // inches ... dots per inch
                double tileHeight = 3; // inches ... dots per inch
                image = null;
                bitmap = null;

                WaterMark.SetTileBox(6, 6);

                WaterMark.SaveGraphicsState();

                WaterMark.DrawImage(wmi, tileWidth / 2, tileHeight, tileWidth, tileHeight);
                WaterMark.DrawImage(wmi, 0, tileHeight / 2, tileWidth, tileHeight);
                WaterMark.DrawImage(wmi, tileWidth, tileHeight / 2, tileWidth, tileHeight);

                WaterMark.RestoreGraphicsState();
            }
        }

        /// <summary>
        /// Fills a page-sized rectangle starting at (0.5, 0.5) with the pattern and outlines it in
        /// dark blue. Saving and restoring the graphics state keeps those colours out of later
        /// drawing.
        /// </summary>
        public void ApplyWaterMark(PdfContents currentContent)
        {
            if (WaterMark == null)
            {
                DefineTilingPatternResource();
            }

            currentContent.SaveGraphicsState();
            currentContent.SetColorStroking(Color.DarkBlue);
            currentContent.SetPatternNonStroking(WaterMark); // Apply Tiling Pattern
            currentContent.DrawRectangle(0.5, 0.5, GetPageWidth(), GetPageHeight(), PaintOp.CloseFillStroke);
            currentContent.RestoreGraphicsState();
        }
        #endregion

        #region Images
        /// <summary>
        /// Loads the file twice: the copy is cleared to backColor and the original drawn over it,
        /// so transparent areas show backColor. The result is fitted, centred, into an ImageWidth x
        /// ImageHeight box at (X, Y).
        /// </summary>
        public void DrawImage(string imagePath, Color backColor, double X, double Y, double ImageWidth, double ImageHeight)
        {
            Bitmap origBitmap = new Bitmap(imagePath);
            Bitmap customBitmap = new Bitmap(imagePath);
            Graphics customGraph = Graphics.FromImage(customBitmap);
            customGraph.Clear(backColor);
            customGraph.DrawImage(origBitmap, 0, 0);

            PdfImageControl imgControl = new PdfImageControl();
            imgControl.Resolution = 96f; //dpi (Default: 300dpi. 0. == original dpi)
            imgControl.ImageQuality = 50; //0 (worst)...100 (best) JPEG encoding quality
            PdfImage img = new PdfImage(Document, customBitmap, imgControl);

            origBitmap = null;
            customBitmap = null;

            Contents.SaveGraphicsState();

            Contents.Translate(X, Y);
            PdfRectangle imgsize = img.ImageSizePosition(ImageWidth, ImageHeight, ContentAlignment.MiddleCenter);
            // The rectangle becomes the clipping path, so the image paints only inside it.
            Contents.DrawRectangle(imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height, PaintOp.ClipPathEor);
            Contents.DrawImage(img, imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height);

            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Same steps as the path overload, but keeps the image's own resolution at full quality,
        /// while the path overload resamples to 96 dpi at quality 50.
        /// </summary>
        public void DrawImage(Image image, Color backColor, double X, double Y, double ImageWidth, double ImageHeight)
        {
            Bitmap origBitmap = new Bitmap(image);
            Bitmap customBitmap = new Bitmap(image);
            Graphics customGraph = Graphics.FromImage(customBitmap);
            customGraph.Clear(backColor);
            customGraph.DrawImage(origBitmap, 0, 0);

            PdfImageControl imgControl = new PdfImageControl();
            imgControl.Resolution = 0f; //dpi (Default: 300dpi. 0. == original dpi)
            imgControl.ImageQuality = 100; //0 (worst)...100 (best) JPEG encoding quality
            PdfImage img = new PdfImage(Document, customBitmap, imgControl);

            origBitmap = null;
            customBitmap = null;

            Contents.SaveGraphicsState();

            Contents.Translate(X, Y);
            PdfRectangle imgsize = img.ImageSizePosition(ImageWidth, ImageHeight, ContentAlignment.MiddleCenter);
            Contents.DrawRectangle(imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height, PaintOp.ClipPathEor);
            Contents.DrawImage(img, imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height);

            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Fits the file into a fixed 5.75 x 4.5 box placed at (1.4, 6.19), at original resolution
        /// and full quality, with no background fill.
        /// </summary>
        public void DrawImage(string imagePath)
        {
            PdfImageControl imgControl = new PdfImageControl();
            imgControl.Resolution = 0;  //dpi (Default: 300dpi. 0. == original dpi)
            imgControl.ImageQuality = 100; //0 (worst)...100 (best) JPEG encoding quality
            PdfImage img = new PdfImage(Document, imagePath, imgControl);

            Contents.SaveGraphicsState();
            Contents.Translate(1.4, 6.19);
            PdfRectangle imgsize = img.ImageSizePosition(5.75, 4.5, ContentAlignment.MiddleCenter);
            Contents.DrawRectangle(imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height, PaintOp.ClipPathEor);
            Contents.DrawImage(img, imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Same fixed box as the path overload, but resampled to 96 dpi at quality 50.
        /// </summary>
        public void DrawImage(Image image)
        {
            PdfImageControl imgControl = new PdfImageControl();
            imgControl.Resolution = 96f;  //dpi (Default: 300dpi. 0. == original dpi)
            imgControl.ImageQuality = 50; //0 (worst)...100 (best) JPEG encoding quality
            PdfImage img = new PdfImage(Document, image, imgControl);

            Contents.SaveGraphicsState();
            Contents.Translate(1.4, 6.19);
            PdfRectangle imgsize = img.ImageSizePosition(5.75, 4.5, ContentAlignment.MiddleCenter);
            Contents.DrawRectangle(imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height, PaintOp.ClipPathEor);
            Contents.DrawImage(img, imgsize.Left, imgsize.Bottom, imgsize.Width, imgsize.Height);
            Contents.RestoreGraphicsState();
        }

        #endregion

        #region Shapes
        /// <summary>
        /// A fixed heart whose shape is set by the vertical line from (4.98, 5.1) to (4.98, 6),
        /// filled with color.
        /// </summary>
        public void DrawHeart(Color color)
        {
            Contents.SaveGraphicsState();
            Contents.SetColorNonStroking(color);
            Contents.DrawHeart(new LineD(new PointD(4.98, 5.1), new PointD(4.98, 6)), PaintOp.CloseFillStroke);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// A fixed rounded rectangle at (1.1, 5), 1.4 x 1.5 with corner radius 0.2, filled with a
        /// light yellow and sandy brown brick pattern and outlined in purple.
        /// </summary>
        public void DrawBrickPattern()
        {
            PdfTilingPattern Brick = PdfTilingPattern.SetBrickPattern(Document, 0.25, Color.LightYellow, Color.SandyBrown);

            Contents.SaveGraphicsState();
            Contents.SetLineWidth(0.04);
            Contents.SetColorStroking(Color.Purple);
            Contents.SetPatternNonStroking(Brick);
            Contents.DrawRoundedRectangle(1.1, 5, 1.4, 1.5, 0.2, PaintOp.CloseFillStroke);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Draws the digits as EAN-13 at (X, Y), bar width 0.012 and height 0.75, with its text in
        /// the normal font at size 8.
        /// </summary>
        public void DrawBarcode(string barcode, double X, double Y)
        {
            Contents.SaveGraphicsState();
            BarcodeEAN13 brc = new BarcodeEAN13(barcode);
            Contents.DrawBarcode(X, Y, 0.012, 0.75, brc, NormalFont, 8);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Draws a 1.2-square QR code for link at (X, Y) and lays a web link over the same square,
        /// so clicking the code opens link.
        /// </summary>
        public void DrawQRCode(string link, double X, double Y)
        {
            Contents.SaveGraphicsState();
            PdfQRCode QRcode = new PdfQRCode(Document, link, ErrorCorrection.M, 4, 1);
            Contents.DrawQRCode(QRcode, X, Y, 1.2);
            Page.AddWebLink(X, Y, X + 1.2, Y + 1.2, link);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Draws a face centred on (X, Y): a 3 x 2 oval, two 0.5 eye circles at centre height and a
        /// mouth line with a curve below it.
        /// </summary>
        private void DrawHappyFace(double X, double Y, Color color)
        {
            Contents.SaveGraphicsState();
            Contents.Translate(X, Y); // Translate to desired position
            Contents.SetColorNonStroking(color);
            Contents.DrawOval(-1.5, -1, 3.0, 2.0, PaintOp.Fill);
            Contents.SetLineWidth(0.2);
            Contents.SetColorNonStroking(Color.White);
            Contents.SetColorStroking(Color.Black);

            Contents.DrawOval(-0.75, 0, 0.5, 0.5, PaintOp.CloseFillStroke);
            Contents.DrawOval(0.25, 0, 0.5, 0.5, PaintOp.CloseFillStroke);

            Contents.SetColorNonStroking(Color.Black);
            Contents.MoveTo(-0.6, -0.4);
            Contents.LineTo(0.6, -0.4);
            Contents.DrawBezier(0, -0.8, 0, -0.8, -0.6, -0.4);

            Contents.SetPaintOp(PaintOp.Fill);
            Contents.RestoreGraphicsState();
        }
        #endregion

        #region Text Handling

        /// <summary>
        /// Anything not matched, Normal included, gives NormalFont.
        /// </summary>
        private PdfFont GetFont(FontType type)
        {
            switch (type)
            {
                default:
                    return NormalFont;
                case FontType.HeaderTitle:
                    return HeaderTitleFont;
                case FontType.SectionTitle:
                    return SectionTitleFont;
                case FontType.NormalBold:
                    return NormalBoldFont;
            }
        }

        /// <summary>
        /// NormalBold has no case, so it uses NormalFontSize.
        /// </summary>
        double GetFontSize(FontType type)
        {
            switch (type)
            {
                default:
                    return NormalFontSize;
                case FontType.HeaderTitle:
                    return HeaderFontSize;
                case FontType.SectionTitle:
                    return SectionFontSize;
            }
        }

        /// <summary>
        /// True when the text, after filtering, is wider than the page in the font and size for
        /// type.
        /// </summary>
        public bool ShowTextAsMulti(string text, FontType type)
        {
            text = CharSafeGuards(text);
            PdfFont nfont = GetFont(type);
            double nfontsize = GetFontSize(type);
            return (nfont.TextWidth(nfontsize, text) > GetPageWidth());
        }

        public void InsertText(string text, FontType type, double X, double Y)
        {
            InsertText(text, type, X, Y, TextJustify.Left, DrawStyle.Normal, Color.Black);
        }

        public void InsertText(string text, FontType type, double X, double Y, TextJustify justify, DrawStyle style, Color colour)
        {
            text = CharSafeGuards(text);
            Contents.SaveGraphicsState();
            Contents.DrawText(GetFont(type), GetFontSize(type), X, Y, justify, style, colour, text);
            Contents.RestoreGraphicsState();
        }

        /// <summary>
        /// Wraps text to width and draws it from (X, Y) downward, returning the height the wrapped
        /// text took so the caller can place what follows. The library moves Y, but only this
        /// method's copy changes.
        /// </summary>
        public double InsertTextBox(string text, FontType type, double X, double Y, TextBoxJustify justify, double width)
        {
            text = CharSafeGuards(text);
            Contents.SaveGraphicsState();
            TextBox tb = new TextBox(width, 0, 0.5);

            tb.AddText(GetFont(type), GetFontSize(type), text);
            Contents.DrawText(X, ref Y, 0.5, 0, 0, 0, justify, tb, Page);
            Contents.RestoreGraphicsState();

            return tb.BoxHeight;
        }

        /// <summary>
        /// Removes characters below 32, such as tab and newline, and those from 127 to 159, so
        /// "A\tB" becomes "AB". Walking from the end keeps the indices still to visit valid after
        /// each Remove.
        /// </summary>
        private string CharSafeGuards(string text)
        {
            for (int i = text.Length - 1; i > -1; i--)
            {
                char c = text[i];
                if (c < 32 || (c > 126 && c < 160) || c > 65535)
                {
                    text = text.Remove(i, 1);
                }
            }
            return text;
        }

        /// <summary>
        /// Applies the same filter to each string, returning a new array of the same length and
        /// order.
        /// </summary>
        private string[] CharSafeGuards(string[] texts)
        {
            List<string> outTexts = new List<string>();

            foreach (string octext in texts)
            {
                string ctext = octext;
                for (int i = ctext.Length - 1; i > -1; i--)
                {
                    char c = ctext[i];
                    if (c < 32 || (c > 126 && c < 160) || c > 65535)
                    {
                        ctext = ctext.Remove(i, 1);
                    }
                }
                outTexts.Add(ctext);
            }

            return outTexts.ToArray();
        }
        #endregion
    }
}
