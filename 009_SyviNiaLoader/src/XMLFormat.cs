#region

using System;
using System.Xml;
using SyviNia.Library;

#endregion

namespace SyviNia.Loader
{
    /// <summary>
    /// A Format reader for XML Files.  (Do not use for Microsoft EVT files)
    /// </summary>
    [Serializable]
    public class XMLFormat : TextFormat
    {
        /// <summary>
        /// Each direct child of the root element is one item; _position indexes into _nodes.
        /// </summary>
        private XmlDocument _doc;
        private XmlNodeList _nodes;
        private long _position;
        protected XmlNode currentNode;

        /// <summary>
        /// Returns the current item in the format.
        /// </summary>
        /// <value>
        /// The current item in the format.
        /// </value>        
        public override object Current
        {
            get
            {
                // Always null; subclasses read the current item from currentNode instead.
                return null;
            }
        }


        /// <summary>
        /// Gets the size of the format in items.
        /// </summary>
        /// <value>
        /// The size of the format in items.
        /// </value>
        public override long Size
        {
            get
            {
                // Before Open loads the document, Size falls back to the base value.
                return _nodes != null ? _nodes.Count : base.Size;
            }
        }

        /// <summary>
        /// Returns the current position in the format.
        /// </summary>
        /// <value>
        /// The current position in the format.
        /// </value>
        public override long Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Returns the format to its initial state.
        /// </summary>
        public override void Clear()
        {
            _position = 0;
            base.Clear();
        }

        /// <summary>
        /// Returns the format back to its initial state.
        /// </summary>
        public override void Reset()
        {
            _position = 0;
            base.Reset();
        }

        /// <summary>
        /// Initializes the format reader.
        /// </summary>
        /// <returns>True if successful; False on failure.</returns>
        /// <remarks>
        /// Any initialization logic needed.
        /// (That is not done in the constructor).
        /// </remarks>
        public override bool Open()
        {
            bool worked = base.Open();
            if (worked)
            {
                _doc = new XmlDocument();
                // With no resolver, Load does not fetch DTDs or external entities referenced by
                // the document.
                _doc.XmlResolver = null;
                _doc.Load(Reader);
                // Items include every child node type, such as comments; a root with no children
                // yields zero items.
                _nodes = _doc.DocumentElement.ChildNodes;
            }
            return worked;
        }

        /// <summary>
        /// Closes the format reader.
        /// </summary>
        public override void Close()
        {
            base.Close();
            _doc = null;
            _nodes = null;
        }

        /// <summary>
        /// Advances to the next item in the format.
        /// </summary>
        /// <returns>
        /// True if successfully positioned to next item, false on failure or if no more items are available.
        /// </returns>
        /// <remarks>
        /// <para>
        /// An item is defined as the next logical unit from the perspective of the format.
        /// <para>For instance the next line or the next database timestamp.</para>
        /// </para>
        /// </remarks>
        public override bool More()
        {
            try
            {
                // If Open has not run, _nodes is null, and the exception is recorded as an Issue
                // with a false return.
                if (_nodes.Count > _position)
                {
                    currentNode = _nodes.Item((int)_position);
                    // Advanced before the item is read, so Position equals the number of items
                    // consumed, and a preset Position resumes at that index.
                    _position++;
                    logLine = currentNode.InnerXml;
                    if (logLine != null)
                    {
                        origLogLine = logLine;
                    }
                    return logLine != null;
                }
                logLine = null;
                origLogLine = null;
                return false;
            }
            catch (Exception exception)
            {
                Issues.Add(new Issue(exception));
                return false;
            }
        }

        /// <summary>
        /// Parse the current hit.
        /// </summary>
        /// <param name="line">Line from the log.</param>
        /// <returns>True on success.</returns>
        /// <remarks>
        /// Any parsing needed.
        /// (That is not done in the More() method).
        /// </remarks>
        protected override bool Parse(string line)
        {
            // The base accepts no item; a subclass overrides this to parse logLine or currentNode.
            return false;
        }
    }
}
