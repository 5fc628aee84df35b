/*
 * Converts between pixels and points (72 per inch) at a given resolution, 96 by default, and looks
 * up page rectangles measured in points.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Library.Documents
{
	internal class Metrics 
	{
		static Rectangle[] pageSizes = new Rectangle[] {
			new Rectangle(0, 0, 595, 842), // A4
			new Rectangle(0, 0, 612, 792) // US Letter
		};

		private Metrics()
		{
		}

		public static int PixelToPoint(int value)
		{
			return PixelToPoint(value, 96);
		}

		public static int PixelToPoint(int value, int resolution)
		{
			return (int)Math.Round(((double)value/resolution)*72.0);
		}

		public static int PointToPixel(int value)
		{
			return PointToPixel(value, 96);
		}

		public static int PointToPixel(int value, int resolution)
		{
			// For example, the A4 width of 595 points at 96 gives 595 / 72 * 96 = 793.33, rounded
			// to 793.
			return (int)Math.Round((value/72.0)*resolution);
		}

		public static Rectangle PageSize(PageSize size)
		{
			return pageSizes[(int)size];
		}
	}
}
