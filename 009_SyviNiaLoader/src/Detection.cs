/*
 * Picks the registered format that can read an input. It narrows the formats for the input's data
 * type to its vendor, then, if more than one remains, asks each one in turn to recognise the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SyviNia.Loader.Inputs;

namespace SyviNia.Loader {

	public sealed class Detection {

		public static FormatInfo Detect(Input input) {
			string uri = input.GetConnectionString();
			
			string vendor = input.Group;

			ICollection formats = Info.GetFormatsList(input.GetDataType());

			List<FormatInfo> vendorFormats = new List<FormatInfo>();

			bool useSshStream = uri.StartsWith("sftp", StringComparison.Ordinal);

			foreach(FormatInfo format in formats) {
				if(string.Compare(format.vendor, vendor, true) == 0) {
					vendorFormats.Add(format);
				}
			}

			// With exactly one vendor format the data is not probed at all. With none, the loop
			// below does nothing and null is returned.
			if(vendorFormats.Count == 1) {
				return vendorFormats[0];
			}

			foreach(FormatInfo format in vendorFormats) {
				Format f = format.Create();
				f.ConnectionString = uri;
				if(useSshStream) {
					f.SftpOption = ((InputOnlineContainer)input.parent).GetSFTPOptions();
				}

				// Any exception from a probe counts as "not recognised", so the next format is
				// tried. The first success in collection order wins.
				try {
					if(f.Detect()) {
						return format;
					}
				} catch {
					// Do nothing
				}
			}

			return null;
		}

	}

}
