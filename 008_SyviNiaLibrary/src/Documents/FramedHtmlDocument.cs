/*
 * Writes a report as a set of linked HTML pages viewed through a two-frame frameset. The
 * constructor writes the frameset entry page and opens cover.html, each BeginSection opens a new
 * numbered page, and Close writes toc.html as a collapsible tree. A tree of TocEntity nodes
 * mirrors the section nesting, and tocCurrent points at the open section; activeWriter and
 * pageName describe the one page being written, and Write needs a page to be open. Sections that
 * get nothing beyond their heading receive a placeholder while writing and are regenerated in
 * Close as a list of their subsections. Subclasses decide where files go through Init, OpenWriter
 * and GetLinkRelPath.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Resources;
using System.Web;

namespace SyviNia.Library.Documents
{
    public abstract class FramedHtmlDocument : HtmlDocument
	{
        /// <summary>
        /// Node of the contents tree; its children live in the CollectionBase list, and Add sets
        /// each child's Parent so EndSection can walk back up.
        /// </summary>
        private class TocEntity : CollectionBase
        {
            private TocEntity parent;
            private String name, pageName, tocIndex, link;
            /// <summary>
            /// Set by Write when text reaches this node's page; false means OutputToc regenerates
            /// the page from the child list.
            /// </summary>
            private bool hasContent;

            public TocEntity(String name, String tocIndex, String pageName, String link)
            {
                this.name = name;
                this.tocIndex = tocIndex;
                this.pageName = pageName;
                this.link = link;
            }
            public int Add(TocEntity entity)
            {
                entity.parent = this;
                return List.Add(entity);
            }
            public TocEntity this[int index]
            {
                get { return (TocEntity)List[index]; }
            }

            public TocEntity Parent
            {
                get { return parent; }
            }
            public String Name
            {
                get { return name; }
            }
            public String PageName
            {
                get { return pageName; }
            }
            public String TocIndex
            {
                get { return tocIndex; }
                set { tocIndex = value; }
            }
            public String Link
            {
                get { return link; }
            }
            public bool HasContent
            {
                get { return hasContent; }
                set { hasContent = value; }
            }
        }

		private String			filename;
        private Image           background;
        private Image           smallLogo;
        private String          tempLocation;
        private TocEntity       tocRoot;
        private TocEntity       tocCurrent;
        private StreamWriter    activeWriter;
        private String          cssFile;
        private bool            treeImagesIncluded;
        private bool            nodeImagesIncluded;
        private bool            backgroundIncluded;
        private bool            smallLogoIncluded;

        /// <summary>
        /// Counts generated section pages, giving page1.html, page2.html and so on.
        /// </summary>
        private int             pageCount;
        private String          pageName;
        /// <summary>
        /// Running number for checkbox ids in the contents tree, reset at the start of Close.
        /// </summary>
        private int             count;
        private int             sectionCount;

        protected abstract void         Init();
        protected abstract StreamWriter OpenWriter(String name);
        protected abstract String       GetLinkRelPath(String origin, String name);

		public FramedHtmlDocument(String title, String filename, String cssFile, Image background, Image smallLogo, String tempLocation): base(title)
		{
			this.filename = filename;
            this.cssFile = cssFile;
            this.background = background;
            this.smallLogo = smallLogo;
            // A null location falls back to the system temp folder; it is set before Init, which
            // subclasses may use to place files.
            this.tempLocation = tempLocation ?? Path.GetTempPath();

            Init();

            // A null name asks the subclass for the frameset entry page itself. The left frame
            // loads toc.html, and the named right frame starts on cover.html and is the frame that
            // contents links target.
            using (StreamWriter writer = OpenWriter(null))
            {
                writer.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Frameset//EN\" \"http://www.w3.org/TR/html4/frameset.dtd\">");
				writer.WriteLine("<html>");
			    writer.WriteLine("<head><title>{0}</title><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\"><meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" /></head>", Title);
				writer.WriteLine("<frameset cols=\"320, *\">");
				writer.WriteLine("<frame src=\"" + HttpUtility.UrlPathEncode(GetLinkRelPath(null, "toc.html")) + "\">");
				writer.WriteLine("<frame name=\"wsyReportFrame\" src=\"" + HttpUtility.UrlPathEncode(GetLinkRelPath(null, "cover.html")) + "\">");
				writer.WriteLine("<noframes>" + Resources.Strings.Localizer["Documents.HtmlFramesRequired"] + "</noframes>");
				writer.WriteLine("</frameset>");
				writer.WriteLine("</html>");
            }
            // The cover page is opened while tocCurrent is still null, so the head and body markup
            // written here marks no entry as having content; only text written after tocRoot
            // exists does.
            OpenPage("cover.html");

            // The root entry stands for the cover page and has an empty index.
            tocRoot = new TocEntity(title, "", "cover.html", GetLinkRelPath("toc.html", "cover.html"));
            tocCurrent = tocRoot;
        }

        protected String Filename
        {
            get { return filename; }
        }
        protected Image Background
        {
            get { return background; }
        }
        public Image SmallLogo
        {
            get { return smallLogo; }
        }
        protected String TempLocation
        {
            get { return tempLocation; }
        }
		protected String CssFile
		{
			get { return cssFile; }
		}

        /// <summary>
        /// The base path is set and the folder created; the tree and node icons are saved from
        /// embedded resources only when no file of that name exists, so repeated calls keep earlier
        /// copies.
        /// </summary>
        protected override void SetContentPath(string basePath, string contentPath)
        {
 	        base.SetContentPath(basePath, contentPath);
            EnsureContentPath();

            ResourceManager resources = new ResourceManager(typeof(FramedHtmlDocument));

            // Save images if not already present
            if (!File.Exists(Path.Combine(AbsContentPath, "treePlus.gif"))) ((Image)resources.GetObject("TreePlus")).Save(Path.Combine(AbsContentPath, "treePlus.gif"), ImageFormat.Gif);
            if (!File.Exists(Path.Combine(AbsContentPath, "treeMinus.gif"))) ((Image)resources.GetObject("TreeMinus")).Save(Path.Combine(AbsContentPath, "treeMinus.gif"), ImageFormat.Gif);
            if (!File.Exists(Path.Combine(AbsContentPath, "treeLeaf.gif"))) ((Image)resources.GetObject("TreeLeaf")).Save(Path.Combine(AbsContentPath, "treeLeaf.gif"), ImageFormat.Gif);
            if (!File.Exists(Path.Combine(AbsContentPath, "folder.png"))) ((Image)resources.GetObject("Folder")).Save(Path.Combine(AbsContentPath, "folder.png"), ImageFormat.Png);
            if (!File.Exists(Path.Combine(AbsContentPath, "page.png"))) ((Image)resources.GetObject("Page")).Save(Path.Combine(AbsContentPath, "page.png"), ImageFormat.Png);
            
            // Subclasses may call SetContentPath many times, so these flags list each image in
            // AdditionalFiles only once. Link paths use forward slashes and are converted to
            // backslashes for the list.
            if (!treeImagesIncluded)
            {
                AdditionalFiles.Add(GetLinkRelPath(null, "treePlus.gif").Replace('/', '\\'));
                AdditionalFiles.Add(GetLinkRelPath(null, "treeMinus.gif").Replace('/', '\\'));
                AdditionalFiles.Add(GetLinkRelPath(null, "treeLeaf.gif").Replace('/', '\\'));
                treeImagesIncluded = true;
            }

            if (!nodeImagesIncluded)
            {
                AdditionalFiles.Add(GetLinkRelPath(null, "folder.png").Replace('/', '\\'));
                AdditionalFiles.Add(GetLinkRelPath(null, "page.png").Replace('/', '\\'));
                nodeImagesIncluded = true;
            }
            // The background and small logo are written only when supplied, under the fixed names
            // bg.png and smallLogo.png that pages refer to.
            if (background != null)
            {
                if (!File.Exists(Path.Combine(AbsContentPath, "bg.png"))) background.Save(Path.Combine(AbsContentPath, "bg.png"), ImageFormat.Png);
                if (!backgroundIncluded)
                {
                    AdditionalFiles.Add(GetLinkRelPath(null, "bg.png").Replace('/','\\'));
                    backgroundIncluded = true;
                }
            }

			if (smallLogo != null)
			{
				if (!File.Exists(Path.Combine(AbsContentPath, "smallLogo.png"))) smallLogo.Save(Path.Combine(AbsContentPath, "smallLogo.png"), ImageFormat.Png);
				if (!smallLogoIncluded)
				{
					AdditionalFiles.Add(GetLinkRelPath(null, "smallLogo.png").Replace('/', '\\'));
					smallLogoIncluded = true;
				}
			}			
        }

        protected String OpenPage()
        {
            // The first generated page is page1.html and the next page2.html; the cover and
            // contents pages use fixed names and do not advance the counter.
            pageCount++;

            String pageName = string.Format("page{0}.html", pageCount);

            OpenPage(pageName);
            return pageName; 
        }
        protected void OpenPage(String name)
        {
            // The previous page is finished first, since only one writer is open at a time.
            ClosePage();

            activeWriter = OpenWriter(name);

            // Stored before any Write so that Write can compare it with the current entry's page.
            pageName = name;

            Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            Open("html", "xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\"");

            Open("head");
            Output("title", Title);
            if (CssValid) Output("link", "rel=\"stylesheet\" type=\"text/css\" href=\"" + GetLinkRelPath(name, "style.css") + "\"", "");
            Output("meta", "http-equiv=\"Content-Type\" content=\"application/xhtml+xml; charset=UTF-8\"", "");
            Write("<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\"/>");
            Close("head");

            // A null name gets no body element, matching ClosePage, which closes body only when
            // pageName is set.
            if (pageName != null)
            {
                if (background != null)
                    Open("body", "style=\"background: url('" + GetLinkRelPath(pageName, "bg.png") + "');\"");
                else
                    Open("body");
            }
        }
        protected void ClosePage()
        {
            if (activeWriter != null)
            {
                // A section page with no real content is cut short: the file is reopened,
                // overwriting what was written, and left with a placeholder line that OutputToc
                // later replaces with a subsection list.
                if ((tocCurrent != null) && (!tocCurrent.HasContent))
                {
                    activeWriter.Close();
                    activeWriter = null;

                    activeWriter = OpenWriter(pageName);
                    activeWriter.WriteLine("# Placeholder");
                    activeWriter.Close();
                    activeWriter = null;
                }
                else
                {
                    // Normal pages are closed in the reverse order of OpenPage: body first, then
                    // html.
                    if (pageName != null) Close("body");
                    Close("html");
                    activeWriter.Close();
                    activeWriter = null;
                }
            }
        }

        protected override void Write(String line)
        {
            // Only text on the current entry's own page counts as content; BeginSection resets the
            // flag after writing its heading, so a heading alone leaves the page empty.
            if ((tocCurrent != null) && (tocCurrent.PageName == pageName))
            {
                tocCurrent.HasContent = true;
            }

            activeWriter.WriteLine(line);
        }

        public override void Close()
        {
            ClosePage();
            // Clearing tocCurrent keeps the contents page from marking any entry and lets its
            // ClosePage end the file normally.
            tocCurrent = null;

            // Output Contents
            OpenPage("toc.html");

            Output("h2", Resources.Strings.Localizer["Documents.Contents"]);
            Open("div", "class=\"content\"");
            count = 0;
            Open("ol", "class=tree-list");
            Open("li");
    
            // The whole tree is written recursively inside a single list item for the root.
            OutputToc(tocRoot, true);
            Close("li");
            Close("ol");
            Close("div");

            ClosePage();
        }

        private void OutputToc(TocEntity entity, bool expanded)
        {
            // A missing or empty name shows a localized placeholder label.
            String name = ((entity.Name != null) && (entity.Name != "")) ? entity.Name : Resources.Strings.Localizer["Documents.BlankTocNode"];

            // Entries without children are drawn as leaves, with a page icon and one link into the
            // content frame.
            if (entity.Count == 0)
            {
                Output("img", "img\" src=\"treeLeaf.gif\" alt=\"" + Resources.Strings.Localizer["Documents.LeafNode"] + "\"", (String)null);
                Output("img", "src=\"page.png\" border=\"0\" alt=\"Icon\" style=\"vertical-align: middle\"", (String)null);
                Output("a", "href=\"" + GetLinkRelPath("toc.html", entity.Link) + "\" target=\"wsyReportFrame\"", name);
            }
            else
            {
                // Branches get a checkbox and label pair whose shared id (li-toggle0, li-toggle1
                // and so on) stays unique because count rises once per branch; the children follow
                // in a nested list.
                Write("<input type=\"checkbox\" id=\"li-toggle" + count.ToString() + "\"></input>");
                Write("<label for=\"li-toggle" + count.ToString() + "\">");
                Write("<div class=\"openState\"></div>");
                Output("img", "src=\"folder.png\" border=\"0\" alt=\"Icon\" style=\"vertical-align: middle\"", (String)null);
                Output("a", "href=\"" + GetLinkRelPath("toc.html", entity.Link) + "\" target=\"wsyReportFrame\"", name);
                Write("</label>");
                count++;
                Open("ul");
                foreach (TocEntity child in entity)
                {
                    Open("li");
                    OutputToc(child, false);
                    Close("li");
                }
                Close("ul");
            }

            // Pages that never got content are written again here, replacing the placeholder, with
            // the entry's index and name as title and heading and one link per child. The asset
            // paths assume the page sits next to style.css and bg.png.
            if (!entity.HasContent)
            {
                using (StreamWriter writer = OpenWriter(entity.PageName))
                {

                    writer.Write(String.Format(
                        "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n" +
                        "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n" +
                        "<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\">\r\n" +
                        "<head>\r\n" +
                        "<title>{0}</title>\r\n" +
                        "<link rel=\"stylesheet\" type=\"text/css\" href=\"./style.css\" />\r\n" +
                        "<meta http-equiv=\"Content-Type\" content=\"application/xhtml+xml; charset=UTF-8\" />\r\n" +
                        "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=edge\" />\r\n" +
                        "</head>",
                        entity.TocIndex + " " + entity.Name));

                        if (background != null)
                            writer.Write("<body style=\"background: url('./bg.png');\">");
                        else
                            writer.Write("<body>");

                    writer.Write(String.Format("" +
                        "<h2>{0}</h2>\r\n" +
                        "<div class=\"content\"><br />",
                        entity.TocIndex + " " + entity.Name));

                    // Output empty section content
                    foreach (TocEntity child in entity)
                    {
                        writer.Write(
                            "<div class=\"subsectionEntry\">" +
                            "<div class=\"subsectionEntryLink\">");

                        // Children that have their own children get the folder icon; others get
                        // the page icon.
                        if (child.Count > 0)
                        {
                            writer.Write("<img src=\"folder.png\" border=\"0\" alt=\"Icon\" style=\"vertical-align: middle\"> ");
                        }
                        else
                        {
                            writer.Write("<img src=\"page.png\" border=\"0\" alt=\"Icon\" style=\"vertical-align: middle\"> ");
                        }

                        // child.Link was made relative to toc.html and is used unchanged here, so
                        // it holds only while section pages share that folder.
                        writer.WriteLine("<a href=\"" + child.Link + "\">" + child.Name + "</a><br />");
                        writer.Write(
                            "</div>" +
                            "</div>");
                    }

                    writer.Write("" +
                        "</div>\r\n" +
                        "</body>\r\n" +
	                    "</html>");
                }
            }
        }

        public override string GetFilename()
        {
            return filename;
        }

        public override void BeginSection(string name)
        {
            base.BeginSection(name);
            sectionCount++;
            String tocIndex = GetCurrentTOCIndex();

            // Opening the new page closes the parent's page while tocCurrent still points at the
            // parent, so a parent with nothing but its heading gets the placeholder.
            String pageName = OpenPage();

            // The entry links from toc.html to the new page and stays the current one until
            // EndSection.
            TocEntity entity = new TocEntity(name, tocIndex, pageName, GetLinkRelPath("toc.html", pageName));
            tocCurrent.Add(entity);
            tocCurrent = entity;

            // With a small logo, the heading carries it as a top-right background image.
            Output("h2", smallLogo != null ? 
				"style=\"background-image: url('./smallLogo.png'); background-repeat: no-repeat; background-position: top right;\"" : 
				"", tocIndex + " " + name);
            Open("div", "class=\"content\"");
            // Cleared after the heading and opening div so that they do not count as content.
            tocCurrent.HasContent = false;
        }

        public override void EndSection()
        {
            // If a nested section already ended, its ClosePage left no page open, so there is no
            // div to close here.
            if (activeWriter != null) Close("div");
            ClosePage();
            // Moves back to the enclosing entry so that the next BeginSection becomes a sibling.
            tocCurrent = tocCurrent.Parent;
            base.EndSection();
        }
    }
}
