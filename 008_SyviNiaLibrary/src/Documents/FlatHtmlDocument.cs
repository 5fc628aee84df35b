/*
 * Produces one self-contained XHTML page: section headings and body text are buffered in memory,
 * and the whole file is written only when Close runs. Write is redirected into the body list.
 * BeginSection and EndSection add nested ul/li entries to a separate table-of-contents list, which
 * is emitted ahead of the body; each entry links to an anchor placed before its section heading.
 * Sections must be balanced before Close so the lists nest correctly.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace SyviNia.Library.Documents
{
	public class FlatHtmlDocument : HtmlDocument
	{
		private String	        filename;
		private String          cssFile;

        private StringCollection toc = new StringCollection();
        private StringCollection body = new StringCollection();

		public FlatHtmlDocument(String title, String filename, String cssFile) : base(title)
		{
            this.filename = filename;
            this.cssFile = cssFile;
            // Init is virtual and runs here, so an override sees only fields already set above.
            // The outer list opened after it holds every section entry and is closed in Close.
            Init();
            toc.Add("<ul>");
            toc.Add("<li>" + Title);
		}

        protected virtual void Init()
        {
            // For a filename of C:\out\report.html, the content folder is report_files inside
            // C:\out.
            SetContentPath(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + "_files");
            CopyCssFile(cssFile);
        }
		protected String Filename {
			get { return filename; }
		}
		protected String CssFile {
			get { return cssFile; }
		}
        protected virtual String GetHtmlFilename()
        {
            return filename;
        }

        public override string GetFilename()
        {
            return filename;
        }

        public override void Close()
        {
		    toc.Add("</li></ul>");

            StreamWriter writer = new StreamWriter(GetHtmlFilename(), false);
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            writer.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">");
		    writer.WriteLine("<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\">");
            writer.WriteLine("<head><title>{0}</title>", Title);
            if (CssValid) writer.WriteLine("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />", RelCssPath);
            writer.WriteLine("</head><body><h1>{0}</h1>", Title);
            foreach (String link in toc) writer.WriteLine(link);
            foreach (String line in body) writer.WriteLine(line);
            writer.WriteLine("</body></html>");
            writer.Close();

            // Only the file name is recorded, not its directory.
            AdditionalFiles.Add(Path.GetFileName(filename));
        }

        protected override void Write(String line)
        {
            body.Add(line);
        }
        public override void BeginSection(string name)
        {
            base.BeginSection(name);
            String tocIndex = GetCurrentTOCIndex();
            Output("a", "name=\"" + tocIndex + "\"", "");
            toc.Add("<ul>");
            // Index and anchor share the same value: index 2.1 and name Setup give <li><a
            // href="#2.1">2.1 Setup</a>.
            toc.Add(String.Format("<li><a href=\"#{2}\">{0} {1}</a>", tocIndex, name, tocIndex));
            Output("h2", tocIndex + " " + name);
        }
        public override void EndSection()
        {
            toc.Add("</li></ul>");
            base.EndSection();
        }

    }
}
