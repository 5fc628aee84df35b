using System;
using SyviNia.Library;

namespace SyviNia.Loader.Inputs
{
	/// <summary>
	/// A single file read as a stream, either under an online container or under a local folder.
	/// </summary>
	[Serializable]
	public class InputFile : Input
	{
		//*******************************************************************
		//
		//*******************************************************************
		public InputFile()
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
			if (Parent is InputOnlineContainer)
			{
				return ((InputOnlineContainer)Parent).GetConnectionString() + "/" + InputName;
			}
			else
			{
				return "file:///" + Parent.GetFullPath() + "\\" + InputName;
			}
		}
	}
}
