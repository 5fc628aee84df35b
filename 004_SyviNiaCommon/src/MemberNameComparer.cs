/*
 * Orders Member objects by DisplayName with culture-sensitive String.Compare; any argument that is
 * not a Member throws ArgumentException.
 */
using System;
using System.Collections;

namespace SyviNia.Common {
	public class MemberNameComparer : IComparer {
		#region IComparer Members

		public int Compare(object x, object y) {
			if (x is Member && y is Member) {
				return String.Compare(((Member) x).DisplayName, ((Member) y).DisplayName);
			}
			throw new ArgumentException("Only works on Members");
		}

		#endregion
	}
}
