namespace SyviNia.Vantage.WebModule.Controls
{
    using System;

    /// <summary>
    /// The cell of a WebView whose link was clicked: Row is the position in the data, Column the
    /// column index.
    /// </summary>
    public class WebViewLinkClickedEventArgs : EventArgs
    {
        private int row;
        private int column;

        public WebViewLinkClickedEventArgs(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public int Row
        {
            get { return row; }
        }

        public int Column
        {
            get { return column; }
        }
    }
}
