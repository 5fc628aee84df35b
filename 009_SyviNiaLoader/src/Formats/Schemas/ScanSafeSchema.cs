/*
 * Holds one ScanSafe record as a WebSchema subclass, adding a type, category, group and internal
 * client address to the inherited web fields. The strings start empty and the address starts as
 * IPHelper.Blank. A class-level fallback summary combines the User token with the string form of
 * InternalIP.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema that records information across dataset of a ScanSafe appliance.
	/// </summary>
    [Serializable]
    [DisplayName("ScanSafe")]
    [FallbackSummary("User", "A combination of Username and Source IP)", new string[] { "[User]", "[InternalIP.ToString]" }, typeof(string), "User")]
    public class ScanSafeSchema : WebSchema
	{
		private string type = "";
		private string category = "";
		private string group = "";
		private IPAddress internalIP = IPHelper.Blank;

		public ScanSafeSchema()
		{
			
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#region "Properties"

		[Normalised]
		[ImageName("Event")]
		public string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Category")]
		public string Category
		{
			get
			{
                return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		[Normalised]
		[ImageName("Management")]
		public string Group
		{
			get
			{
				return this.group;
			}
			set
			{
				this.group = value;
			}
		}

		// Displayed as 'Source', the same display name PoundLogFormatSchema gives SourceIP, and it
		// is the address that the fallback User summary refers to.
		[Basic]
		[DisplayName("Source")]
        [ImageName("Computer")]
        public IPAddress InternalIP
		{
			get
			{
				return this.internalIP;
			}
			set
			{
				this.internalIP = value;
			}
		}
		#endregion
	}
}
