/*
 * Declares a serializable network schema, displayed as Watchguard XTM DNS, with no properties of
 * its own.
 */
using System;

namespace SyviNia.Loader.Formats.Schemas {
	[Serializable]
	[SyviNia.Common.DisplayName("Watchguard XTM DNS")]
	public class WatchguardXtmDns : NetworkSchema{
		public override object Clone() {
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
