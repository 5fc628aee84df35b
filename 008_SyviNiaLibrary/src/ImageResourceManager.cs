using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace SyviNia.Library
{
	/// <summary>
	/// Images of one embedded resource set, looked up by name and kept once loaded. A name the
	/// set does not hold gives null.
	/// </summary>
	public class ImageResourceManager
	{
		private readonly ResourceManager resources;
		private readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

		public ImageResourceManager(string baseName, Assembly assembly)
		{
			resources = new ResourceManager(baseName, assembly);
		}

		public Image this[string name]
		{
			get
			{
				lock (images)
				{
					Image image;
					if (!images.TryGetValue(name, out image))
					{
						object value = resources.GetObject(name);
						image = value is Icon ? ((Icon)value).ToBitmap() : value as Image;
						images[name] = image;
					}
					return image;
				}
			}
		}
	}
}
