/*
 * Puts the frameset entry page at Filename and every other page and image beside it, in a folder
 * named after it with _files appended. OpenWriter switches the content path on each call. The
 * entry page uses the parent folder with that subfolder, while section pages use the subfolder
 * itself as base so that files land directly in it.
 */
using System;
using System.IO;
using System.Drawing;

namespace SyviNia.Library.Documents
{
	public class LooseHtmlDocument : FramedHtmlDocument
	{
		public LooseHtmlDocument(String title, String filename, String cssFile, Image background, Image smallLogo): this(title, filename, cssFile, background, smallLogo, Path.GetTempPath())
		{
		}
        public LooseHtmlDocument(String title, String filename, String cssFile, Image background, Image smallLogo, String tempLocation): base(title, filename, cssFile, background, smallLogo, tempLocation)
        {
        }

        protected override void Init()
        {
            SetContentPath(Path.GetDirectoryName(Filename), Path.GetFileNameWithoutExtension(Filename) + "_files");
            CopyCssFile(CssFile);
        }
        protected override StreamWriter OpenWriter(String name)
        {
            if (name == null)
            {
                SetContentPath(Path.GetDirectoryName(Filename), Path.GetFileNameWithoutExtension(Filename) + "_files");
                return new StreamWriter(Filename, false);
            }
            else
            {
                // Ensure the output directory exists before writing
                String contentPath = Path.GetFileNameWithoutExtension(Filename) + "_files";
                // For report.html, page1.html is written into report_files and listed once as
                // report_files\page1.html.
                SetContentPath(Path.Combine(Path.GetDirectoryName(Filename), contentPath), "");
                // Add page to list of additional files
                if (!AdditionalFiles.Contains(contentPath + "\\" + name)) AdditionalFiles.Add(contentPath + "\\" + name);

                return new StreamWriter(Path.Combine(AbsContentPath, name), false);
            }
        }
        protected override String GetLinkRelPath(String origin, String name)
        {
            // Only the entry page sits outside the content folder and needs its prefix; pages link
            // to their siblings with ./.
            if (origin == null)
                return RelContentPath + "/" + name;
            else
                return "./" + name;
        }
    }
}
