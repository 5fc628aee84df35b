/*
 * Builds the framed report in a temporary folder, and on Close packs all its files into one MHT
 * file at Filename, then removes the folder. All pages and assets sit in that single folder, so
 * every link is ./name, and a null page name means default.html.
 */
using System;
using System.IO;
using System.Drawing;

namespace SyviNia.Library.Documents
{
    public class MhtDocument : FramedHtmlDocument
    {
        private String tempPath;

        public MhtDocument(String title, String filename, String cssFile, Image background, Image smallLogo) : this(title, filename, cssFile, background, smallLogo, Path.GetTempPath())
        {
        }
        public MhtDocument(String title, String filename, String cssFile, Image background, Image smallLogo, String tempLocation) : base(title, filename, cssFile, background, smallLogo, tempLocation)
        {
        }

        protected override void Init()
        {
            // Init runs from the base constructor after TempLocation is set; the tick count keeps
            // folder names apart.
            tempPath = Path.Combine(TempLocation, DateTime.Now.Ticks + ".syvinia.report");
            Directory.CreateDirectory(tempPath);
            SetContentPath(tempPath, ".");
            CopyCssFile(CssFile);
        }

        public override void Close()
        {
            base.Close();

            MhtBuilder builder = new MhtBuilder(Filename, Title);
            // The entry page is added first and skipped in the loop by a case-insensitive name
            // check. Every file, the entry page included, is then deleted, and failures are
            // ignored.
            builder.Add(Path.Combine(tempPath, "default.html"));
            foreach (String file in Directory.GetFiles(tempPath))
            {
                if (String.Compare(Path.GetFileName(file), "default.html", true) != 0)
                    builder.Add(file);

                try { File.Delete(file); }
                catch { }
            }

            try { Directory.Delete(tempPath); }
            catch { }

            builder.Close();

            // Only the MHT file remains as output.
            AdditionalFiles.Clear();
            AdditionalFiles.Add(Path.GetFileName(Filename));
        }
        protected override StreamWriter OpenWriter(String name)
        {
            return new StreamWriter(Path.Combine(tempPath, (name != null) ? name : "default.html"), false);
        }
        protected override String GetLinkRelPath(String origin, String name)
        {
            return "./" + name;
        }
        public override String[] GetAdditionalFiles()
        {
            return new String[0];
        }
    }
}
