using System;
using SyviNia.Common;

namespace SyviNia.Reports
{
	/// <summary>
	/// A collection of analysis templates.
	/// </summary>
	[Serializable]
	public class AnalysisTemplates : Common.Templates
	{
		#region Properties

		/// <summary>
		/// Gets the template within at a specified index
		/// </summary>
		public AnalysisTemplate this[int index]
		{
			get
			{
				// Throws InvalidCastException if the collection holds a template of another type.
				return (AnalysisTemplate)List[index];
			}
		}

		#endregion
	}
}
