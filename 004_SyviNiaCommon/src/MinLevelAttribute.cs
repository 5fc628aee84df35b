using System;

namespace SyviNia.Common
{
	/// <summary>
	/// Apply this attribute to fields that contain minimum user levels
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class MinLevelAttribute : Attribute
	{
		/// <summary>
		/// Set only by the constructor; with no setter, the level cannot change once the attribute
		/// exists.
		/// </summary>
		private int level;

		/// <summary>
		/// Initialises a new MinLevelAttribute object.
		/// </summary>
		/// <param name="level">Minimum user level.</param>
		public MinLevelAttribute(int level)
		{
			this.level = level;
		}

		/// <summary>
		/// Gets the minimum user level.
		/// </summary>
		public int Level
		{
			get
			{
				return level;
			}
		}
	}
}
