namespace SyviNia.Vantage.WebModule.Controls
{
    using System;
    using System.Drawing;

    /// <summary>
    /// One column of a WebView: header text, alignment, sorting, links and tint. Kept in
    /// ViewState, so it is serializable.
    /// </summary>
    [Serializable]
    public class WebViewColumn
    {
        private string name;
        private string rawName;
        private bool rightAlign;
        private bool sortable = true;
        private bool links;
        private Color backColor = Color.Transparent;
        private int initialSortDirection;

        public WebViewColumn(string name)
            : this(name, false)
        {
        }

        public WebViewColumn(string name, bool rightAlign)
            : this(name, rightAlign, false, Color.Transparent, name)
        {
        }

        /// <summary>
        /// rawName is the field expression behind the column, used to build filters from a cell;
        /// an empty one falls back to the header text.
        /// </summary>
        public WebViewColumn(string name, bool rightAlign, bool links, Color backColor, string rawName)
        {
            this.name = name;
            this.rightAlign = rightAlign;
            this.links = links;
            this.backColor = backColor;
            this.rawName = string.IsNullOrEmpty(rawName) ? name : rawName;
        }

        /// <summary>
        /// The header text.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string RawName
        {
            get { return rawName; }
        }

        public bool RightAlign
        {
            get { return rightAlign; }
        }

        public bool Sortable
        {
            get { return sortable; }
            set { sortable = value; }
        }

        /// <summary>
        /// Whether the cells of this column are post-back links (LinkClicked).
        /// </summary>
        public bool Links
        {
            get { return links; }
        }

        public Color BackColor
        {
            get { return backColor; }
        }

        /// <summary>
        /// Direction used when the column first becomes the sort column: 1 ascending, -1
        /// descending, 0 treated as ascending.
        /// </summary>
        public int InitialSortDirection
        {
            get { return initialSortDirection; }
            set { initialSortDirection = value; }
        }
    }
}
