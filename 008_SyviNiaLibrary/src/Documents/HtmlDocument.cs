/*
 * A base class for HTML output. Derived classes supply Write(line) and decide where lines go; this
 * class turns every Document call into tags through the Output, Open and Close helpers,
 * HTML-encoding text bodies. Images and the copied stylesheet are written to a content directory
 * set through SetContentPath, and are recorded in AdditionalFiles so GetAllFiles can list them.
 * Section calls only update the numbering read by GetCurrentTOCIndex. OpenStyle and CloseStyle
 * keep a stack of open style divs, which changes how Paragraph wraps text; both section and style
 * calls must be paired.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Web;
using System.Collections;
using System.Collections.Generic;

namespace SyviNia.Library.Documents
{
    public abstract class HtmlDocument : Document
    {
        private string relContentPath;
        private string absContentPath;
        private string baseContentPath;
        private bool cssValid;
        private string relCssPath;
        /// <summary>
        /// Holds section counters, and sections.Count always equals sectionDepth + 1. Entries 0 to
        /// sectionDepth-1 number the open sections; the last entry is the number the next nested
        /// section will take.
        /// </summary>
        private ArrayList sections = new ArrayList(new int[] { 1 });
        private ArrayList additionalFiles = new ArrayList();
        /// <summary>
        /// Names of the currently open style divs. Paragraph checks only the count.
        /// </summary>
        private Stack<string> styleStack = new Stack<string>();

        public HtmlDocument(string title) : base(title)
        {
        }

        protected string RelContentPath
        {
            get { return relContentPath; }
        }

        protected string AbsContentPath
        {
            get { return absContentPath; }
        }

        protected string BaseContentPath
        {
            get { return baseContentPath; }
        }

        /// <summary>
        /// The relative path is stored with forward slashes for use in src links. baseContentPath
        /// keeps the first contentPath ever given and is never replaced, and image records in
        /// AdditionalFiles use it.
        /// </summary>
        protected virtual void SetContentPath(string basePath, string contentPath)
        {
            this.relContentPath = contentPath.Replace('\\', '/');
            this.absContentPath = Path.Combine(basePath, contentPath);
            if (baseContentPath == null)
            {
                baseContentPath = contentPath;
            }
        }

        /// <summary>
        /// Copies the given file to style.css in the content directory, overwriting any existing
        /// copy. The record in AdditionalFiles uses backslashes. If the source is missing, only
        /// cssValid is cleared, and RelCssPath keeps whatever value it had before.
        /// </summary>
        protected void CopyCssFile(string cssFile)
        {
            if (File.Exists(cssFile))
            {
                string absStylePath = Path.Combine(AbsContentPath, "style.css");
                relCssPath = relContentPath + "/style.css";
                // The target directory must exist before File.Copy can write into it.
                EnsureContentPath();
                File.Copy(cssFile, absStylePath, true);
                AdditionalFiles.Add(relCssPath.Replace("/", "\\"));
                cssValid = true;
            }
            else
            {
                cssValid = false;
            }
        }

        public bool CssValid
        {
            get { return cssValid; }
        }

        protected string RelCssPath
        {
            get { return relCssPath; }
        }

        protected void EnsureContentPath()
        {
            if (!Directory.Exists(absContentPath))
            {
                Directory.CreateDirectory(absContentPath);
            }
        }

        protected abstract void Write(string line);

        /// <summary>
        /// Example: BeginSection, BeginSection, EndSection, BeginSection leaves the counters at
        /// [1,2,1] with depth 2, which gives "1.2.". At depth 0 the result is an empty string.
        /// </summary>
        protected string GetCurrentTOCIndex()
        {
            string currentTOCIndex = "";
            for (int i = 0; i < sectionDepth; i++)
            {
                currentTOCIndex += sections[i].ToString() + ".";
            }
            return currentTOCIndex;
        }

        private int sectionDepth;

        /// <summary>
        /// Writes no markup; only the numbering advances.
        /// </summary>
        public override void BeginSection(string name)
        {
            sectionDepth++;
            sections.Add(1);
        }

        public override void EndSection()
        {
            // First trims the counters back to the current depth, then steps up one level and
            // bumps that level's counter, so the next sibling gets the next number. Calling this
            // with no open section makes the index -1, and ArrayList then throws.
            while (sections.Count > sectionDepth)
            {
                sections.RemoveAt(sections.Count - 1);
            }
            sectionDepth--;
            sections[sectionDepth] = (int)sections[sectionDepth] + 1;
        }

        protected ArrayList AdditionalFiles
        {
            get { return additionalFiles; }
        }

        #region Internal Helpers
        protected void Write(string line, params object[] args)
        {
            Write(String.Format(line, args));
        }

        protected void Output(string tag)
        {
            Write("<{0} />", tag);
        }

        protected void Output(string tag, bool closing)
        {
            // When closing is true, the format puts the slash before the tag name, producing
            // </tag>.
            Write("<{1}{0}>", tag, closing ? "/" : "");
        }

        /// <summary>
        /// Attributes are written as given, not encoded. Callers encode attribute values
        /// themselves, as Link and OutputCell do with HtmlAttributeEncode.
        /// </summary>
        protected void Output(string tag, string attributes, bool closing)
        {
            Write("<{1}{0} {2}>", tag, closing ? "/" : "", attributes);
        }

        protected void Output(string tag, string body)
        {
            Write("<{0}>{1}</{0}>", tag, HttpUtility.HtmlEncode(body));
        }

        protected void Output(string tag, string attributes, string body)
        {
            // A null or empty body produces a self-closing tag; the image methods rely on this for
            // img.
            if ((body == null) || (body == ""))
            {
                Write("<{0} {1} />", tag, attributes);
            }
            else
            {
                Write("<{0} {1}>{2}</{0}>", tag, attributes, HttpUtility.HtmlEncode(body));
            }
        }

        protected void Open(string tag)
        {
            Output(tag, false);
        }

        protected void Open(string tag, string attributes)
        {
            Output(tag, attributes, false);
        }

        protected void Close(string tag)
        {
            Output(tag, true);
        }
        #endregion

        #region Interface Implementation
        public override string[] GetAdditionalFiles()
        {
            return (string[])additionalFiles.ToArray(typeof(string));
        }

        public override DocumentCapabilities Capabilities
        {
            get { return DocumentCapabilities.Section | DocumentCapabilities.Heading | DocumentCapabilities.Paragraph | DocumentCapabilities.Link | DocumentCapabilities.Image | DocumentCapabilities.Table | DocumentCapabilities.TableChart | DocumentCapabilities.Styles; }
        }

        #region Style members
        public override void OpenStyle(string style)
        {
            styleStack.Push(style);
            // The style name goes into the class attribute without encoding.
            Open("div", "class=\"" + style + "\"");
        }

        public override void CloseStyle()
        {
            // Stack.Pop throws InvalidOperationException when no style is open, before any closing
            // tag is written.
            styleStack.Pop();
            Close("div");
        }
        #endregion

        #region Essentials
        private int imageCount = 0;

        public override void Heading(string heading)
        {
            Output("h3", heading);
        }

        public override void Paragraph(string paragraph)
        {
            // Encoding comes first so the inserted <br /> tags are not escaped. \r\n is replaced
            // before \n so Windows line ends leave no stray \r.
            string output = HttpUtility.HtmlEncode(paragraph).Replace("\r\n", "<br />").Replace("\n", "<br />");
            if (styleStack.Count > 0)
            {
                // If any parent styles then do not add the <p></p> pair or it will interfere with the styling
                Write(output);
            }
            else
            {
                Write("<p>" + output + "</p>");
            }
        }
        #endregion

        #region Useful
        public override void Image(string filename)
        {
            // Images are numbered 1, 2, ... for each document and keep the source extension; for
            // example, a third image copied from a .jpg file becomes 3.jpg.
            string relImage = Path.ChangeExtension((++imageCount).ToString(), Path.GetExtension(filename));
            EnsureContentPath();
            string absImage = Path.Combine(absContentPath, relImage);
            // File.Copy without overwrite throws if the target exists, so an older file with the
            // same number is deleted first.
            if (File.Exists(absImage))
            {
                File.Delete(absImage);
            }
            File.Copy(filename, absImage);
            // An empty relative path gives a link such as ./3.jpg; otherwise the link is the
            // relative path, a slash and the file name.
            string link = relContentPath == "" ? "./" + relImage : relContentPath + "/" + relImage;
            Output("img", "src=\"" + link + "\" alt=\"Image\"", "");
            // The record joins baseContentPath, not the current content path, with the image name.
            AdditionalFiles.Add(Path.Combine(baseContentPath, relImage));
        }

        public override void Image(System.Drawing.Image image)
        {
            // Drawing images are always saved as PNG under the same numbering sequence as copied
            // image files.
            string relImage = (++imageCount).ToString() + ".png";
            EnsureContentPath();
            string absImage = Path.Combine(absContentPath, relImage);
            if (File.Exists(absImage))
            {
                File.Delete(absImage);
            }
            image.Save(absImage, System.Drawing.Imaging.ImageFormat.Png);
            string link = relContentPath == "" ? "./" + relImage : relContentPath + "/" + relImage;
            Output("img", "src=\"" + link + "\" alt=\"Image\"", "");
            AdditionalFiles.Add(Path.Combine(baseContentPath, relImage));
        }

        public override void Link(string caption, string url)
        {
            Open("p");
            // The URL is attribute-encoded here; the caption is HTML-encoded by Output.
            Output("a", "href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\"", caption);
            Close("p");
        }
        #endregion

        #region Tables
        public override void TableBegin(TableColumn[] columns, TableOptions options, DataView view)
        {
            Open("table", "border=\"0\" cellspacing=\"0\" cellpadding=\"0\"");
        }

        /// <summary>
        /// Near alignment adds no attribute, leaving the browser default. Trim removes the space
        /// left after the last attribute.
        /// </summary>
        private string AttributesForCell(TableRowCell cell)
        {
            System.Text.StringBuilder attrs = new System.Text.StringBuilder();
            switch (cell.Alignment)
            {
                case StringAlignment.Center:
                    attrs.Append("align=\"center\" ");
                    break;
                case StringAlignment.Far:
                    attrs.Append("align=\"right\" ");
                    break;
            }
            if (cell.BackColor != Color.Transparent)
            {
                attrs.Append("bgcolor=\"#" + SyviNiaColor.ToHex(cell.BackColor) + "\" ");
            }
            return attrs.ToString().Trim();
        }

        private void OutputCell(TableRowCell cell, string tag)
        {
            Open(tag, AttributesForCell(cell));
            if (cell.Hyperlink != null)
            {
                // Output HTML-encodes the content. An empty content becomes a single space, which
                // still counts as a body, so the anchor is not self-closed.
                Output("a", "href=\"" + HttpUtility.HtmlAttributeEncode(cell.Hyperlink) + "\"", FixContent(cell.Content));
            }
            else
            {
                // Encoding happens before FixContent, so an empty cell is written as a single
                // space rather than with no text.
                Write(FixContent(HttpUtility.HtmlEncode(cell.Content)));
            }
            Close(tag);
        }

        private string FixContent(string content)
        {
            if (content == "")
            {
                return " ";
            }
            else
            {
                return content;
            }
        }

        /// <summary>
        /// Header rows use th cells and every other row uses td. The tr classes header, footer,
        /// rowEven and rowOdd are the hooks the copied stylesheet can target.
        /// </summary>
        public override void TableRow(TableRowStyle style, TableRowCell[] cells)
        {
            if (style == TableRowStyle.Header)
            {
                Open("tr", "class=\"header\"");
                foreach (TableRowCell cell in cells) OutputCell(cell, "th");
            }
            else if (style == TableRowStyle.Footer)
            {
                Open("tr", "class=\"footer\"");
                foreach (TableRowCell cell in cells) OutputCell(cell, "td");
            }
            else
            {
                if (style == TableRowStyle.RowEven)
                {
                    Open("tr", "class=\"rowEven\"");
                }
                else if (style == TableRowStyle.RowOdd)
                {
                    Open("tr", "class=\"rowOdd\"");
                }
                else
                {
                    Open("tr");
                }
                foreach (TableRowCell cell in cells) OutputCell(cell, "td");
            }
            Close("tr");
        }

        public override void TableEnd()
        {
            Close("table");
        }
        #endregion
        #endregion
    }
}
