using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace SyviNia.Library
{
	/// <summary>
	/// Images of one embedded resource set gathered into an ImageList of one size, so controls
	/// can refer to them by index. An image is added to the list the first time it is asked for;
	/// a name the set does not hold, or none (a schema without an image), gives index -1 and a null
	/// image.
	/// </summary>
	public class ImageListResourceManager
	{
		private readonly ImageResourceManager resources;
		private readonly ImageList imageList = new ImageList();
		private readonly Dictionary<string, int> indexes = new Dictionary<string, int>();

		public ImageListResourceManager(string baseName, Assembly assembly, Size imageSize)
		{
			resources = new ImageResourceManager(baseName, assembly);
			imageList.ColorDepth = ColorDepth.Depth32Bit;
			imageList.ImageSize = imageSize;
		}

		public ImageList ImageList
		{
			get { return imageList; }
		}

		/// <summary>
		/// Index of the named image in ImageList.
		/// </summary>
		public int this[string name]
		{
			get
			{
				if (name == null)
					return -1;
				lock (indexes)
				{
					int index;
					if (!indexes.TryGetValue(name, out index))
					{
						Image image = resources[name];
						index = -1;
						if (image != null)
						{
							imageList.Images.Add(name, image);
							index = imageList.Images.Count - 1;
						}
						indexes[name] = index;
					}
					return index;
				}
			}
		}

		/// <summary>
		/// The named image at the list's size.
		/// </summary>
		public Image GetImage(string name)
		{
			int index = this[name];
			return index < 0 ? null : imageList.Images[index];
		}
	}
}
