/*
 * Names one entry inside a ZIP archive as a stream input; its connection string joins the
 * archive's full path and the entry name with '?', so data.zip holding in/a.csv gives
 * data.zip?in/a.csv.
 */
using System;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public class InputZip : Input
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputZip()
		{
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetDataType()
		{
			return "STREAM";
		}

		//*******************************************************************
		//
		//*******************************************************************
		public override string GetConnectionString()
		{
			return Parent.GetFullPath() + "?" + InputName;
		}
	}
}
