/*
 * Holds a display text and a height, which stays -1 unless set. With no AttributeUsage, it can be
 * placed on any target.
 */
using System;

namespace SyviNia.Loader {
	public class FormatPropertyAttribute : Attribute {

		private string display;

		private int height = -1;

		public FormatPropertyAttribute(string display) {
			this.display = display;
		}

		public string Display { get { return this.display; } set { this.display = value; } }

		public int Height { get { return this.height; } set { this.height = value; } }

	}

}
