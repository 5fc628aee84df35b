/*
 * Reserves a fixed 16-pixel, non-clickable gap between header elements; it draws nothing and has
 * no colors to update.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyviNia.Analyzer.Display
{
    public class AnalyzerHeaderSeparator : AnalyzerHeaderElement
    {
        public override int MeasureWidth(Graphics g)
        {
            // The width is constant and does not depend on g.
            return 16;
        }

        public override bool Interactive
        {
            get
            {
                return false;
            }
        }

        public override void Paint(Graphics g, Rectangle rect, ElementState state)
        {
        }

        public override void UpdateColors()
        {
            // Stub
        }
    }
}
