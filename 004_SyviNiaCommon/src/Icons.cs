/*
 * Static holder for the application icon and image resource managers; the private constructor
 * blocks instances, and the fields stay null until assigned.
 */
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Common {
	public sealed class Icons {
		public static Icon ApplicationIcon;

		public static ImageResourceManager Graphics;
		public static ImageListResourceManager Toolbar;

		private Icons() {
		}
	}
}
