/*
 * Holds a name and an arbitrary data object, prints them separated by a tab, and clones shallowly,
 * so the copy shares the same Data reference.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Database
{
	public class Meta : ICloneable
	{
		string name;
		object data;

		public Meta()
		{
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public object Data
		{
			get { return data; }
			set { data = value; }
		}

		public override string ToString()
		{
			return String.Format("{0}\t{1}", this.name, this.data);
		}
		public object Clone()
		{
			return new Meta
					{
						Name = this.Name,
						Data = this.Data
					};
		}
	}
}
