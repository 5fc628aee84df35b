using System;
using System.IO;
using System.Text;
using SyviNia.Library;

namespace SyviNia.Database
{
	/// <summary>
	///		Reflects a potential storage repository.
	/// </summary>
	/// <remarks>
	///		Volumes are used to spread sets of data over character devices
	///		such as hard drives. Ideally, tables or table subsets should be located 
	///		in distinct volumes for peformance.
	///		
	///		Each <see cref="Storage"/> must contain one and only one primary volume.
	///		This <see cref="Volume"/> contains files that any <see cref="Storage"/>
	///		client needs in order to access the underlying database tables. 
	///		
	///		If the volume is not a primary volume, information such as the existance 
	///		of the volume and the ownership of files contained within the volume 
	///		will be stored in files located in the primary volume.
	/// </remarks>
	public sealed class Volume : ICloneable
	{
		/// <summary>
		/// Primary stays false until set; the constructor never marks a volume primary.
		/// </summary>
		private bool primary;
		private string location;

		public Volume()
		{
		}

		public Volume(string location)
		{
			this.location = location;
			// Creating the directory here means constructing a Volume writes to the file system.
			if (!Directory.Exists(location))
			{
				Directory.CreateDirectory(location);
			}
		}

		/// <summary>
		///		If true, this volume is the primary volume for a <see cref="Storage"/> session
		/// </summary>
		public bool Primary
		{
			get
			{
				return primary;
			}
			set
			{
				primary = value;
			}
		}

		/// <summary>
		///		The path to the volume files.
		/// </summary>
		public string Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		public override string ToString()
		{
			return new StringBuilder().Append(location).Append('\t').ToString();
		}

		public object Clone()
		{
			// Primary is not copied, so a clone is never the primary volume.
			return new Volume() { location = location };
		}
	}
}
