/*
 * Defines what every item placed in an AnalyzerHeader must provide: its width, whether it takes
 * clicks, how it paints for a given state, and how it refreshes its colors. Supplying a tooltip is
 * optional. Header and Elements are assigned from outside, and Enabled triggers a repaint through
 * Header.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyviNia.Analyzer.Display
{
    // AnalyzerHeaderElement
    public abstract class AnalyzerHeaderElement
    {
        // Required
        public abstract void UpdateColors();

        public abstract int MeasureWidth(Graphics g);

        public abstract bool Interactive
        {
            get;
        }

        public abstract void Paint(Graphics g, Rectangle rect, ElementState state);

        // Optional
        public virtual string GetToolTip()
        {
            // Null means no tooltip; AnalyzerHeaderButton overrides this to return its text.
            return null;
        }

        // Fields
        private AnalyzerHeader header;
        private bool enabled = true;
        private AnalyzerHeader.ElementList elements;

        // Constructors
        public AnalyzerHeaderElement() { }

        public AnalyzerHeader Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        public AnalyzerHeader.ElementList Elements
        {
            get
            {
                return elements;
            }
            set
            {
                elements = value;
            }
        }

        // Enabled
        public bool Enabled
        {
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
                // Header must be assigned before Enabled is set, or this throws
                // NullReferenceException. The invalidation makes the change appear on screen.
                Header.Invalidate();
            }
        }
    }
}
