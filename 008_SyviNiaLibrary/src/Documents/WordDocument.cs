using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace SyviNia.Library.Documents
{
    /// <summary>
    /// A report Word opens: one HTML page in Word's dialect (.doc) with the style file's rules
    /// inlined, a table-of-contents field Word fills in, section titles as numbered headings and
    /// images in a "_files" folder beside it. Output is buffered and written on Close.
    /// </summary>
    public class WordDocument : HtmlDocument
    {
        private string filename;
        private string styleFile;
        private Image background;
        private StringCollection body = new StringCollection();
        private int depth;

        public WordDocument(string title, string filename, string styleFile, Image background) : base(title)
        {
            this.filename = filename;
            this.styleFile = styleFile;
            this.background = background;
            // Images go to a folder named after the file, so "report.doc" gets "report_files".
            SetContentPath(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "_files");
        }

        /// <summary>
        /// Caption of the table of contents.
        /// </summary>
        protected virtual string StringTableOfContents
        {
            get { return "Table of Contents"; }
        }

        public override string GetFilename()
        {
            return filename;
        }

        protected override void Write(string line)
        {
            // Body lines are only collected here. The head, title and table of contents must come
            // before them, so the file is written in Close.
            body.Add(line);
        }

        public override void BeginSection(string name)
        {
            base.BeginSection(name);
            depth++;
            // HTML has only h1 to h6, so all sections nested deeper use h6.
            int level = Math.Min(depth, 6);
            Write("<h{0}>{1} {2}</h{0}>", level, GetCurrentTOCIndex(), HttpUtility.HtmlEncode(name));
        }

        public override void EndSection()
        {
            // This undoes the depth step of BeginSection.
            depth--;
            base.EndSection();
        }

        public override void Close()
        {
            using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                writer.WriteLine("<html xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" xmlns=\"http://www.w3.org/TR/REC-html40\">");
                writer.WriteLine("<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /><title>{0}</title>", HttpUtility.HtmlEncode(Title));
                // This conditional comment is read only by Word, and it opens the document in
                // print layout.
                writer.WriteLine("<!--[if gte mso 9]><xml><w:WordDocument><w:View>Print</w:View></w:WordDocument></xml><![endif]-->");
                // A missing style file leaves the page without styles instead of failing.
                if (styleFile != null && File.Exists(styleFile))
                {
                    writer.WriteLine("<style>");
                    writer.WriteLine(File.ReadAllText(styleFile));
                    writer.WriteLine("</style>");
                }
                writer.WriteLine("</head>");
                if (background != null)
                {
                    EnsureContentPath();
                    background.Save(Path.Combine(AbsContentPath, "bg.png"), ImageFormat.Png);
                    // The image is saved into the content folder and listed in AdditionalFiles;
                    // the body tag refers to it by the relative path.
                    AdditionalFiles.Add(Path.Combine(BaseContentPath, "bg.png"));
                    writer.WriteLine("<body background=\"{0}/bg.png\">", RelContentPath);
                }
                else
                {
                    writer.WriteLine("<body>");
                }
                writer.WriteLine("<h1>{0}</h1>", HttpUtility.HtmlEncode(Title));
                writer.WriteLine("<p class=\"MsoTocHeading\">{0}</p>", HttpUtility.HtmlEncode(StringTableOfContents));
                // The field's \o "1-3" switch takes heading levels 1 to 3, so sections nested more
                // than three deep are not listed. The placeholder text shows until the field is
                // updated.
                writer.WriteLine("<p class=\"MsoToc1\"><!--[if supportFields]><span style='mso-element:field-begin'></span> TOC \\o \"1-3\" \\h \\z \\u <span style='mso-element:field-separator'></span><![endif]--><span style='mso-no-proof:yes'>Right-click and choose Update Field to build the table of contents.</span><!--[if supportFields]><span style='mso-element:field-end'></span><![endif]--></p>");
                foreach (string line in body)
                {
                    writer.WriteLine(line);
                }
                writer.WriteLine("</body></html>");
            }
        }
    }
}
