/*
 * Declares a marker attribute with no data, usable only on properties and fields.
 */
using System;

namespace SyviNia.Common
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class BasicAttribute : System.Attribute
	{
		public BasicAttribute()
		{
		}
	}
}
