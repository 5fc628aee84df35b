using System;
using System.Reflection;

namespace SyviNia.Library
{
	/// <summary>
	/// Copies objects: ICloneable ones and ones with a public Clone() through that method, others
	/// field by field (a shallow copy).
	/// </summary>
	public static class Cloner
	{
		private static readonly MethodInfo memberwiseClone =
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public static object Clone(object item)
		{
			if (item == null)
				return null;
			if (item is ICloneable)
				return ((ICloneable)item).Clone();
			MethodInfo clone = item.GetType().GetMethod("Clone", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (clone != null && clone.ReturnType != typeof(void))
				return clone.Invoke(item, null);
			return memberwiseClone.Invoke(item, null);
		}
	}
}
