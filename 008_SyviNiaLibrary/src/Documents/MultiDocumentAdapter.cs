/*
 * Passes every Document call to a fixed array of child documents, in array order, so one report
 * pass writes several formats at once. The constructor hooks each child's display-value delegate
 * back to the adapter, so cell text is formatted by whatever handler is set on the adapter. The
 * adapter has no file of its own: file lists, capabilities and Close are gathered from or passed
 * on to the children.
 */
using System.Data;
using System.Drawing;
using System.Collections.Generic;

namespace SyviNia.Library.Documents
{
    public sealed class MultiDocumentAdapter : Document
    {
        private Document[] documents;

        public MultiDocumentAdapter(Document[] documents) : this("multi", documents)
        {
        }

        public MultiDocumentAdapter(string title, Document[] documents) : base(title)
        {
            this.documents = documents;
            foreach (Document document in documents)
            {
                // After this, every child has a delegate, so its GetDisplayValue never falls back
                // to ToString and always goes through the adapter.
                document.NeedDisplayValue += new NeedDisplayValueEventHandler(MultiNeedDisplayValue);
            }
        }

        public Document[] Documents
        {
            get { return documents; }
        }

        /// <summary>
        /// Keeps the child's sender and event args. When the adapter has no handler, the args are
        /// left as the child created them.
        /// </summary>
        private void MultiNeedDisplayValue(object sender, NeedDisplayValueEventArgs e)
        {
            if (NeedDisplayValue != null)
            {
                NeedDisplayValue(sender, e);
            }
        }

        /// <summary>
        /// The value is stored on the adapter and also set on every child.
        /// </summary>
        public override string ActiveStyle
        {
            get
            {
                return base.ActiveStyle;
            }
            set
            {
                base.ActiveStyle = value;
                foreach (Document document in documents)
                {
                    document.ActiveStyle = value;
                }
            }
        }

        public override string GetFilename()
        {
            return null;
        }

        public override string[] GetAdditionalFiles()
        {
            List<string> files = new List<string>();
            foreach (Document document in documents)
            {
                files.AddRange(document.GetAllFiles());
            }
            return files.ToArray();
        }

        /// <summary>
        /// Returns each child's main file followed by that child's extras. The base version is
        /// bypassed because it would join paths onto the directory of GetFilename, which is null
        /// here.
        /// </summary>
        public override string[] GetAllFiles()
        {
            return GetAdditionalFiles();
        }

        /// <summary>
        /// An exception from one child stops the loop before later children are closed.
        /// </summary>
        public override void Close()
        {
            foreach (Document document in documents)
            {
                document.Close();
            }
        }

        /// <summary>
        /// The union of the children's flags. SupportsCapability on the adapter is true if the
        /// requested flags are covered by any mix of children, even when some children ignore that
        /// feature. An empty array gives None.
        /// </summary>
        public override DocumentCapabilities Capabilities
        {
            get
            {
                DocumentCapabilities capabilities = DocumentCapabilities.None;
                foreach (Document document in documents)
                {
                    capabilities |= document.Capabilities;
                }
                return capabilities;
            }
        }

        #region Style Members
        public override void OpenStyle(string style)
        {
            foreach (Document document in documents)
            {
                document.OpenStyle(style);
            }
        }

        public override void CloseStyle()
        {
            foreach (Document document in documents)
            {
                document.CloseStyle();
            }
        }

        /// <summary>
        /// Each child gets CloseStyle(style) and then, through CloseStyle(), the plain CloseStyle
        /// as well. For an HtmlDocument child the first call is the no-op base version, and the
        /// second pops the style and closes its div.
        /// </summary>
        public override void CloseStyle(string style)
        {
            foreach (Document document in documents)
            {
                document.CloseStyle(style);
            }
            CloseStyle();
        }
        #endregion

        #region Sections
        public override void BeginSection(string name)
        {
            foreach (Document document in documents)
            {
                document.BeginSection(name);
            }
        }

        public override void EndSection()
        {
            foreach (Document document in documents)
            {
                document.EndSection();
            }
        }
        #endregion

        #region Essentials
        public override void Heading(string heading)
        {
            foreach (Document document in documents)
            {
                document.Heading(heading);
            }
        }

        public override void Paragraph(string paragraph)
        {
            foreach (Document document in documents)
            {
                document.Paragraph(paragraph);
            }
        }
        #endregion

        #region Useful
        public override void Image(string filename)
        {
            foreach (Document document in documents)
            {
                document.Image(filename);
            }
        }

        public override void Image(Image image)
        {
            foreach (Document document in documents)
            {
                document.Image(image);
            }
        }

        public override void Link(string caption, string url)
        {
            foreach (Document document in documents)
            {
                document.Link(caption, url);
            }
        }
        #endregion

        #region Tables
        /// <summary>
        /// When Table is called on the adapter, display text is computed once through the adapter's
        /// own GetDisplayValue, and the same rows are then sent to every child.
        /// </summary>
        public override void TableBegin(TableColumn[] columns, TableOptions options, DataView view)
        {
            foreach (Document document in documents)
            {
                document.TableBegin(columns, options, view);
            }
        }

        public override void TableRow(TableRowStyle style, TableRowCell[] cells)
        {
            foreach (Document document in documents)
            {
                // Every child receives the same cells array and the same TableRowCell objects.
                document.TableRow(style, cells);
            }
        }

        public override void TableEnd()
        {
            foreach (Document document in documents)
            {
                document.TableEnd();
            }
        }
        #endregion
    }
}
