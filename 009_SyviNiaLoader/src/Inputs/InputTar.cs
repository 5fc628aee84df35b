/*
 * Names one entry inside a TAR archive as stream data; its connection string is the archive's full
 * path, then '?', then the entry name, so a.tar holding logs/x.txt gives a.tar?logs/x.txt.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public class InputTar : Input
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputTar()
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
