/*
 * Renders a report into a PDF file through the library's Pdf wrapper. Each override receives one
 * report element and draws it at a shared vertical cursor Y. Y starts at the page height and is
 * lowered as content is placed. The newPage flag carries state between calls: images, tables and
 * the "There was no data for this section." paragraph set it, so the next section begins on a
 * fresh page. TableBegin must come before the TableRow calls and TableEnd, and Close writes the
 * table of contents and finishes the file.
 */
namespace SyviNia.Library.Documents
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Collections.Generic;
	using System.Net.Mime;
    using PdfFileWriter;

	public class PdfSyviNiaDocument : Document
    {
        private String filename;

        /// <summary>
        /// PDF writer created in the constructor and set to null by Close, so every drawing call
        /// must come before Close.
        /// </summary>
        private Library.Documents.Pdf pdfObject;

        /// <summary>
        /// True between OpenStyle("cover") and CloseStyle("cover"); it switches Paragraph to
        /// centered cover layout and removes the extra gap above images.
        /// </summary>
        private bool coverPage;

        private ArrayList objects = new ArrayList();
        private Guid documentID = Guid.NewGuid();

        /// <summary>
        /// When true, the next BeginSection starts a new page instead of leaving a 0.4 gap.
        /// </summary>
        private bool newPage = true;
        /// <summary>
        /// Cleared by the first title-style cover paragraph, so only later title paragraphs get the
        /// 0.4 gap above them.
        /// </summary>
        private bool first = true;
        /// <summary>
        /// Vertical drawing position, counting down from the page height toward zero; BeginDocument
        /// replaces this starting value with the real page height.
        /// </summary>
        private double Y = 10.69;
        /// <summary>
        /// Set by TableBegin so the first TableRow after it draws nothing and only later rows are
        /// drawn.
        /// </summary>
        private bool skip = true;

		/// <summary>
		/// The PDF writer is opened here, so Y holds the real page height before any element is
		/// added.
		/// </summary>
		public PdfSyviNiaDocument(string title, string filename, Image watermark) : base(title)
        {
            this.filename = filename;

            BeginDocument(watermark);
        }

		public override string GetFilename()
		{
			return filename;
		}

        private string GetDocumentID()
        {
			return this.documentID.ToString();
        }

        private string GetVersionID()
        {
            return this.documentID.ToString();
        }

        /// <summary>
        /// Link is not in this set, and its override below draws nothing.
        /// </summary>
        public override DocumentCapabilities Capabilities
        {
            get
            {
                return DocumentCapabilities.Section | DocumentCapabilities.Paragraph | DocumentCapabilities.Image | 
                    DocumentCapabilities.Table | DocumentCapabilities.TableChart;
            }
        }
		
        /// <summary>
        /// Holds one object number, generation, offset and in-use flag, and formats them as a
        /// fixed-width text entry.
        /// </summary>
        class ObjectID
        {
          public int ID;
          public int Generation;
          public long Offset;
          public bool InUse;
        
          public ObjectID (int id, int generation, long offset) : this(id, generation, offset, true)
          {
          }

          public ObjectID (int id, int generation, long offset, bool inUse)
          {
            this.ID = id;
            this.Generation = generation;
          
            this.Offset = offset;
            this.InUse = inUse;
          }
        
          /// <summary>
          /// Example: ID 12, generation 0, in use gives "0000000012 00000 n".
          /// </summary>
          public string ToXRef()
          {
            return string.Format("{0} {1} {2}", ID.ToString().PadLeft(10, '0'), Generation.ToString().PadLeft(5, '0'), InUse ? "n" : "f");
          }
        }

        /// <summary>
        /// Turns on the table of contents, which Close builds with CreateTableofContents.
        /// </summary>
        private void BeginDocument(Image watermark)
        {
            pdfObject = new Pdf(filename, watermark);
            this.Y = pdfObject.GetPageHeight();
            this.pdfObject.ShowTOC = true;
        }

        /// <summary>
        /// Resets Y to the top, because content on the new page starts from the full page height.
        /// </summary>
        public void InsertNewPage()
        {
            this.pdfObject.CreateNewPage();
            this.Y = this.pdfObject.GetPageHeight();
        }

        /// <summary>
        /// Builds the contents before ending the document, since EndDocument finishes the file.
        /// </summary>
        public override void Close()
        {          
            this.pdfObject.CreateTableofContents();
            this.pdfObject.EndDocument();
            this.pdfObject = null;
		}

        public override void OpenStyle(String style)
        {
            base.OpenStyle(style);
            ActiveStyle = style;
            if(style == "cover")
            {
                this.coverPage = true;
            }
        }

        public override void CloseStyle(String style)
        {
            base.CloseStyle(style);
            if(style == "cover")
            {
                this.coverPage = false;
            }
        }

        /// <summary>
        /// Either starts a new page or drops Y by 0.4. Long titles go in a text box whose returned
        /// height is subtracted from Y. The bookmark is placed 0.4 above the resulting Y.
        /// </summary>
        public override void BeginSection(String name)
        {
            if (newPage == true)
            {
                InsertNewPage();
                newPage = false;
            }
            else
            {
                Y -= 0.4;
            }
            if (this.pdfObject.ShowTextAsMulti(name, Library.Documents.Pdf.FontType.SectionTitle))
            {
                double ypos = this.pdfObject.InsertTextBox(name, Library.Documents.Pdf.FontType.SectionTitle, 1, Y, TextBoxJustify.Left, pdfObject.GetPageWidth());

                Y -= ypos;

            }
            else
            {
                pdfObject.InsertText(name, Library.Documents.Pdf.FontType.SectionTitle, 1, Y);
            }
            pdfObject.AddBookMark(name, Y + 0.4, true);
        }

        public override void EndSection()
        {

        }

        public override void Heading(String heading)
        {
            // The assignment inside the argument lowers Y by 0.4 before the heading is drawn, so
            // the change persists.
            pdfObject.InsertText(heading, Library.Documents.Pdf.FontType.HeaderTitle, 1, Y -= 0.4);
        }

        public override void Paragraph(String paragraph)
        {
            // Empty paragraphs draw nothing and leave Y unchanged.
            if (paragraph != "")
            {
                // only do the centering on the cover page
                if (coverPage)
                {                   
                    if (this.ActiveStyle == "trial" || this.ActiveStyle == "reportName")
                    {
                        if (first == false)
                        {
                            Y -= 0.4;
                        }
                        first = false;
                        // try using textbox rather than text, if its too long
                        if (this.pdfObject.ShowTextAsMulti(paragraph, Library.Documents.Pdf.FontType.SectionTitle))
                        {
                          double ypos = this.pdfObject.InsertTextBox(paragraph, Library.Documents.Pdf.FontType.HeaderTitle, 1, Y, 
                              TextBoxJustify.Center, 5.25);

                          Y -= ypos;

                        }
                        else
                        {
                          pdfObject.InsertText(paragraph, Library.Documents.Pdf.FontType.HeaderTitle, 
                            4, Y, TextJustify.Center, DrawStyle.Normal, Color.Black);
                        }
                        
                    }
                    else if (this.ActiveStyle == "reportDetailName" || this.ActiveStyle == "reportDetailName")
                    {
                        // Drawn centered at x 4, 0.3 below the previous line, in the bold font.
                        pdfObject.InsertText(paragraph, Library.Documents.Pdf.FontType.NormalBold, 
                            4, Y -= 0.3, TextJustify.Center, DrawStyle.Normal, Color.Black);
                    }
                    else
                    {
                      // Other cover paragraphs use a 4.5-wide centered box starting at x 1.75 when
                      // the text needs several lines.
                      if (this.pdfObject.ShowTextAsMulti(paragraph, Library.Documents.Pdf.FontType.Normal))
                      {
                        double ypos = this.pdfObject.InsertTextBox(paragraph, Library.Documents.Pdf.FontType.Normal, 1.75,
                          Y -= 0.2, TextBoxJustify.Center, 4.5);

                        Y -= ypos;

                      }
                      else
                      {
                        pdfObject.InsertText(paragraph, Library.Documents.Pdf.FontType.Normal, 
                          4, Y -= 0.2, TextJustify.Center, DrawStyle.Normal, Color.Black);
                      }
                        
                    }

                }
                else
                {
                  if (this.pdfObject.ShowTextAsMulti(paragraph, Library.Documents.Pdf.FontType.Normal))
                  {
                    double ypos = this.pdfObject.InsertTextBox(paragraph, Library.Documents.Pdf.FontType.Normal, 1,
                      Y -= 0.2, TextBoxJustify.Center, pdfObject.GetPageWidth());

                    Y -= ypos;

                  }
                  else
                  {
                    pdfObject.InsertText(paragraph, Library.Documents.Pdf.FontType.Normal, 1, Y -= 0.3);

                  }
                  // This exact text marks an empty section, so the following section is forced
                  // onto a new page.
                  if (paragraph == "There was no data for this section.")
                  {
                      newPage = true;
                  }
                }
            }
        }

        public override void Link(String caption, String url)
        {
        }

        /// <summary>
        /// Reserves 4.5 of height below Y. If that goes below zero, a new page is started and the
        /// space is reserved again from the top. Example: Y 3 becomes -1.5, so a page of height 11
        /// gives 6.5, then 6.2 off the cover page.
        /// </summary>
        public override void Image(Image image)
        {
            newPage = true;
            Y -= 4.5;

            if (Y < 0)
            {
                InsertNewPage();
                Y -= 4.5;
            }

            if (this.coverPage == false)
            {
                Y -= 0.3;
            }

            pdfObject.DrawImage(image, Color.White, 1.2, Y , 5.75, 4.5);
        }

		/// <summary>
		/// Same placement rules as the Image overload above, but the picture is loaded from a file
		/// path.
		/// </summary>
		public override void Image(string filename)
		{
          newPage = true;
          Y -= 4.5;

          if (Y < 0)
          {
              InsertNewPage();
              Y -= 4.5;
          }

          if (this.coverPage == false)
          {
              Y -= 0.3;
          }

          pdfObject.DrawImage(filename, Color.White, 1.2, Y, 5.75, 4.5);
        }

        /// <summary>
        /// Returns, for each column, the longest display string among all rows, so CreateTable can
        /// size the columns. When offset is true, slot 0 holds the row count as text for a leading
        /// numbering column, and data columns shift one place right. Example: values "7", "123" and
        /// "45" give "123". On ties, the earlier value is kept.
        /// </summary>
        private string[] GatherLargestCellStrings(DataView view, bool offset)
        {
            List<string> maxstrings = new List<string>();
            
            if (offset)
            {
                maxstrings.Add(view.Count.ToString());
            }

            for (int i = 0; i < view.Table.Columns.Count; i++)
            {
                maxstrings.Add("");
            }

            for (int i = 0; i < view.Count; i++)
            {
                for (int j = 0; j < view.Table.Columns.Count; j++)
                {
                    TableRowCell cell = new TableRowCell(GetDisplayValue(view, j, view[i][j]));

                    int num = j;
                    if (offset)
                    {
                        num++;
                    }
                    if (maxstrings[num].Length < cell.Content.Length)
                    {
                        maxstrings[num] = cell.Content;
                    }

                }
            }

            return maxstrings.ToArray();
        }

		/// <summary>
		/// Builds the header names and per-column alignments, then opens a table at Y, which is
		/// first lowered by 0.4 and kept at least 1.
		/// </summary>
		public override void TableBegin(TableColumn[] columns, TableOptions options, DataView view)
        {
            newPage = true;
            Y -= 0.4;
            List<string> columnnames = new List<string>();
            List<StringAlignment> columnordering = new List<StringAlignment>();
            int otherindex = 0;

            for (int index = 0; index < columns.Length; index++)
            {
                TableColumn column = columns[index];
                string name = column.Name;
                if(name == null)
                {
                    name = "";
                }		
                columnnames.Add(name);
                       
                // A leading "#" column is left-aligned. Other columns look at the first row's
                // value in the view column one position to the left (index 0 maps to itself) and
                // are right-aligned when it is Int32, Int64, TimeSpan or Double.
                if ((index == 0) && (column.Name == "#"))
                {
                    columnordering.Add(StringAlignment.Near);
                }
                else if (view != null)
                {
                    //  the first two columns dont have the proper connection since the first is the offset and the second the checkbox
                    otherindex = index - 1;
                    if (index == 0)
                    {
                        otherindex = index;
                    }

                    if (view != null)
                    {
                        // With an empty view there is no sample value, so the column falls back to
                        // left alignment.
                        if (view.Count > 0)
                        {
                            if (view[0][otherindex].GetType() == typeof(System.Int32) ||
                                view[0][otherindex].GetType() == typeof(System.Int64) ||
                                view[0][otherindex].GetType() == typeof(System.TimeSpan) ||
                                view[0][otherindex].GetType() == typeof(System.Double))
                            {
                                columnordering.Add(StringAlignment.Far);


                            }
                            else
                            {
                                columnordering.Add(StringAlignment.Near);

                            }
                        }
                        else
                        {
                            columnordering.Add(StringAlignment.Near);

                        }
                    }
                    else
                    {
                        columnordering.Add(StringAlignment.Near);

                    }
                }
            }
            if (Y < 1)
            {
                Y = 1;
            }
            /////////////    find longest strings in column   
            if (view == null)
            {
                pdfObject.CreateTable(columnnames.ToArray(), columnnames.ToArray(), Y, null);
            }
            else
            {
                // Offset is true when the header count differs from the view's column count. For
                // example, 4 headers over 3 data columns add the row-count slot in front.
                pdfObject.CreateTable(columnnames.ToArray(), GatherLargestCellStrings(view, (!(view.Table.Columns.Count == columnnames.Count))),
                  Y, columnordering);
            }
            columnnames.Clear();
            columnnames = null;

            columnordering.Clear();
            columnordering = null;

            skip = true;
		}

		/// <summary>
		/// The first call after TableBegin only clears skip; every later call draws its cells as a
		/// table row.
		/// </summary>
		public override void TableRow(TableRowStyle style, TableRowCell[] cells)
		{

           if (skip == false)
           {
               pdfObject.DrawRowinTable(cells);
           }
            skip = false;
		}

		public override void TableEnd()
		{
            pdfObject.Endtable();
		}

    }
}
