/*
 * SQL-backed format whose row Parse always returns false and whose Current is always null.
 */
using System;

namespace SyviNia.Loader
{
	[Serializable]
	public class MSSQLFormat : SQLFormat
	{
		#region Constructors
		public MSSQLFormat() : base() { }
		#endregion
		#region Overrides
		protected override bool Parse(object[] fields)
		{
			return false;
		}

		public override object Current
		{
			get { return null; }
		}
		#endregion
	}
}
