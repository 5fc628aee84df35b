using System;

namespace SyviNia.Library
{
	/// <summary>
	/// Tells which range of a Set was added to or removed from it.
	/// </summary>
	public class RangeChangedEventArgs : EventArgs
	{
		private ChangeType change;
		private int lower;
		private int upper;

		public RangeChangedEventArgs(ChangeType change, int lower, int upper)
		{
			this.change = change;
			this.lower = lower;
			this.upper = upper;
		}

		public ChangeType ChangeType
		{
			get { return change; }
		}

		public int Lower
		{
			get { return lower; }
		}

		public int Upper
		{
			get { return upper; }
		}
	}
}
