/*
 * Reuses every field of TrendMicroIMSSSchema unchanged under the display name 'Snare for Trend
 * Micro IMSS'. It declares no properties of its own, and its Properties region is empty.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema storing Snare data for Trend IMSS.
	/// </summary>
    [Serializable]
    [DisplayName("Snare for Trend Micro IMSS")]
    public class SnareTrendIMSSSchema : TrendMicroIMSSSchema
	{
		public SnareTrendIMSSSchema()
		{
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#region "Properties"

		#endregion
	}
}
