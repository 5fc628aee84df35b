/*
 * Holds the static registry of format types. Its static constructor registers this assembly and
 * qualifying DLLs beside the entry assembly. Register sorts each type into one of three groups by
 * URI scheme, and every type also goes into an all-formats table. The query methods read those
 * tables, and the format-list queries are narrowed by the optional Restrict vendor list. Schema
 * helpers resolve names, images and user info from attributes on schema types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader {
	/// <summary>
	/// Orders schema types by display name with culture-aware String.Compare. GetSchemas uses it to
	/// sort its result.
	/// </summary>
	public class SchemaNameComparer : IComparer {
		public int Compare(object x, object y) {
			return System.String.Compare(Info.GetSchemaName((System.Type)x), Info.GetSchemaName((System.Type)y));
		}
	}

	public sealed class Info {

		/// <summary>
		/// When null, no filtering is done. When set, the format-list queries keep only formats
		/// whose vendor appears in the array, matched exactly and case-sensitively. GetInfo,
		/// GetSchemas and GetFormats ignore it.
		/// </summary>
		public static string[] Restrict = null;

		/// <summary>
		/// DLL file names skipped during the scan, compared ignoring case. Only the keys are used.
		/// </summary>
		private static Dictionary<string, string> dynamicDllNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
			{ "DynamicFilters.dll", null },
			{ "SyviNia.Common.Queries.Dynamic.dll", null },
			{ "SyviNia.Database.Dynamic.Items.dll", null },
			{ "SyviNia.Database.Dynamic.Serializers.dll", null }
		};

		/// <summary>
		/// Every registered type mapped to its FormatInfo. Each entry is also placed in exactly one
		/// of the three tables below.
		/// </summary>
		private static Hashtable allFormats = new Hashtable();

		private static Hashtable streamFormats = new Hashtable();

		private static Hashtable sqlFormats = new Hashtable();

		private static Hashtable ntFormats = new Hashtable();

		private Info() { }

		/// <summary>
		/// Runs once, before Info is first used. GetEntryAssembly can be null in some hosts, and
		/// then only this assembly's formats are registered.
		/// </summary>
		static Info() {
			Register(typeof(Info).Assembly);

			Assembly entryAssembly = Assembly.GetEntryAssembly();
			if (entryAssembly != null) {
				ScanForCustomLoaders(Path.GetDirectoryName(entryAssembly.Location));
			}
		}

		/// <summary>
		/// Looks only in the top level of the folder. Any failure for one file, such as a non-.NET
		/// DLL or a type that fails to load, is swallowed and the scan moves on to the next file.
		/// </summary>
		private static void ScanForCustomLoaders(string location) {
			FileInfo[] files = new DirectoryInfo(location).GetFiles("*.dll");

			foreach (FileInfo fileInfo in files) {
				try {
					if(dynamicDllNames.ContainsKey(fileInfo.Name)) {
						// Not a Loader custom file
						continue;
					}
					Assembly assembly = Assembly.LoadFrom(fileInfo.FullName);
					LoaderLibraryAttribute[] attribs = (LoaderLibraryAttribute[])assembly.GetCustomAttributes(typeof(LoaderLibraryAttribute), false);

					// The assembly must carry exactly one LoaderLibraryAttribute whose string
					// equals this value exactly.
					if(attribs.Length == 1 && attribs[0].Compatibility == "Vantage 2.0") {
						Register(assembly);
					}
				} catch {
					// Do nothing
				}
			}
		}

		public static void Register(Assembly assembly) {
			Type[] types = assembly.GetTypes();

			foreach(Type type in types) {
				// The ContainsKey check makes registering the same assembly twice harmless.
				if(!allFormats.ContainsKey(type) && !type.IsAbstract && type.IsSubclassOf(typeof(Format))) {
					FormatInfo formatInfo = new FormatInfo(type);

					// Types without a vendor or without URI schemes are skipped entirely.
					if(formatInfo.Vendor != null && formatInfo.UriSchemes != null) {
						allFormats.Add(type, formatInfo);

						// Scheme matching is exact and case-sensitive, and "MSSQL" is checked
						// first. For example, schemes {"MSSQL", "ntevent"} put a type in
						// sqlFormats only.
						if(Array.IndexOf(formatInfo.UriSchemes, "MSSQL") != -1) {
							sqlFormats.Add(type, formatInfo);
						} else if(Array.IndexOf(formatInfo.UriSchemes, "ntevent") != -1) {
							ntFormats.Add(type, formatInfo);
						} else {
							streamFormats.Add(type, formatInfo);
						}
					}
				}
			}
		}

		public static FormatInfo GetInfo(Type type) {
			// The Hashtable indexer gives null for a type that was never registered.
			return (FormatInfo)allFormats[type];
		}

		/// <summary>
		/// Walks from the given type up through its base types and returns the first one that
		/// declares BaseSchemaAttribute itself (inherit is false). Returns null if none of them
		/// declares it.
		/// </summary>
		public static Type GetBaseSchema(Type schema) {
			BaseSchemaAttribute attrib = null;

			while(schema != null && attrib == null) {
				attrib = (BaseSchemaAttribute)Attribute.GetCustomAttribute(schema, typeof(BaseSchemaAttribute), false);
				if(attrib == null) {
					schema = schema.BaseType;
				}
			}

			return attrib != null ? schema : null;
		}

		public static string GetSchemaName(Type schemaType) {
			return DisplayNameAttribute.GetSchemaName(schemaType);
		}

		/// <summary>
		/// Return all schemas for a specific vendor.
		/// </summary>
		/// <param name="vendor">
		/// The target vendor.
		/// </param>
		/// <returns>
		/// An array of schemas supported by the vendor.
		/// </returns>
		public static Type[] GetSchemas(string vendor) {
			return GetSchemas(vendor, "ALL");
		}

		/// <summary>
		/// The type string selects a table, and any unknown string falls back to stream formats.
		/// The vendor match is case-sensitive. Schemas shared by several formats are kept once, as
		/// Hashtable keys, and the result is sorted by display name.
		/// </summary>
		public static Type[] GetSchemas(string vendor, string type) {
			Hashtable schemas = new Hashtable();
			Hashtable formats = new Hashtable();

			switch(type) {
			case "ALL":
				formats = allFormats;
				break;
			case "SQL":
				formats = sqlFormats;
				break;
			case "NT":
				formats = ntFormats;
				break;
			case "STREAM":
			default:
				formats = streamFormats;
				break;
			}

			foreach(DictionaryEntry formatEntry in formats) {
				FormatInfo format = (FormatInfo)formatEntry.Value;
				if(vendor == format.Vendor) {
					foreach(Type schema in format.Schemas) {
						if(!schemas.ContainsKey(schema)) {
							schemas.Add(schema, null);
						}
					}
				}
			}

			ArrayList list = new ArrayList(schemas.Keys);
			list.Sort(new SchemaNameComparer());

			return (Type[])list.ToArray(typeof(Type));
		}

		/// <summary>
		/// Returns the schemas supported by a specific <see cref="Format"/> object.
		/// </summary>
		/// <param name="format">
		/// The <see cref="Format"/> object to check.
		/// </param>
		/// <returns>
		/// An array of schemas supported by the format.
		/// </returns>
		public static Type[] GetSchemas(Format format) {
			// Throws NullReferenceException if the format's type is not registered, because
			// GetInfo then returns null.
			return GetInfo(format.GetType()).Schemas;
		}

		/// <summary>
		/// Accepts the same type strings as GetSchemas and applies the Restrict filter through the
		/// properties below.
		/// </summary>
		public static ICollection GetFormatsList(string type) {
			switch(type) {
			case "ALL":
				return AllFormats;
			case "SQL":
				return SQLFormats;
			case "NT":
				return NTFormats;
			default:
				return StreamFormats;
			}
		}

		public static ICollection GetFormatsList() {
			return StreamFormats;
		}

		/// <summary>
		/// Compares vendors case-sensitively, unlike Detection, which ignores case.
		/// </summary>
		public static ICollection GetFormatsByVendor(string type, string vendor) {
			List<FormatInfo> list = new List<FormatInfo>();
			foreach(FormatInfo info in GetFormatsList(type)) {
				if(info.Vendor == vendor) {
					list.Add(info);
				}
			}

			return list;
		}

		/// <summary>
		/// Returns true when the vendor is absent from Restrict. Callers keep a format only when
		/// this is false, that is, when its vendor is listed. Restrict must be non-null here.
		/// </summary>
		private static bool IsExcludedByRestrict(string vendor) {
			return Array.IndexOf(Restrict, vendor) == -1;
		}

		/// <summary>
		/// With Restrict set, returns a new filtered list each call. Otherwise it returns the
		/// table's live Values view, which reflects later Register calls.
		/// </summary>
		private static ICollection AllFormats {
			get {
				if(Restrict != null) {
					List<FormatInfo> filteredValues = new List<FormatInfo>();
					foreach(FormatInfo value in allFormats.Values) {
						if(!IsExcludedByRestrict(value.Vendor)) {
							filteredValues.Add(value);
						}
					}

					return filteredValues;
				} else {
					return allFormats.Values;
				}
			}
		}

		private static ICollection StreamFormats {
			get {
				if(Restrict != null) {
					List<FormatInfo> filteredValues = new List<FormatInfo>();
					foreach(FormatInfo value in streamFormats.Values) {
						if(!IsExcludedByRestrict(value.Vendor)) {
							filteredValues.Add(value);
						}
					}

					return filteredValues;
				} else {
					return streamFormats.Values;
				}
			}
		}

		private static ICollection SQLFormats {
			get {
				if(Restrict != null) {
					List<FormatInfo> filteredValues = new List<FormatInfo>();
					foreach(FormatInfo value in sqlFormats.Values) {
						if(!IsExcludedByRestrict(value.Vendor)) {
							filteredValues.Add(value);
						}
					}

					return filteredValues;
				} else {
					return sqlFormats.Values;
				}
			}
		}

		private static ICollection NTFormats {
			get {
				if(Restrict != null) {
					List<FormatInfo> filteredValues = new List<FormatInfo>();
					foreach(FormatInfo value in ntFormats.Values) {
						if(!IsExcludedByRestrict(value.Vendor)) {
							filteredValues.Add(value);
						}
					}

					return filteredValues;
				} else {
					return ntFormats.Values;
				}
			}
		}

		/// <summary>
		/// Returns each format that supports any of the given schemes, added at most once because
		/// of the break. Restrict is not applied.
		/// </summary>
		public static ICollection GetFormats(string[] schemes) {
			ArrayList list = new ArrayList();

			foreach(FormatInfo info in allFormats.Values) {
				for(int i = 0; i < schemes.Length; i++) {
					if(Array.IndexOf(info.UriSchemes, schemes[i]) > -1) {
						list.Add(info);
						break;
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Prefers an ImageNameAttribute declared on the schema itself and falls back to one
		/// inherited from a base type. A null schema gives null.
		/// </summary>
		public static string GetSchemaImage(Type schema) {
			if(schema == null) {
				return null;
			}

			object[] attribs = schema.GetCustomAttributes(typeof(ImageNameAttribute), false);
			if(attribs.Length == 0) {
				attribs = schema.GetCustomAttributes(typeof(ImageNameAttribute), true);
			}

			return attribs.Length > 0 ? ((ImageNameAttribute)attribs[0]).ImageName : null;
		}

		/// <summary>
		/// Uses the same lookup order as GetSchemaImage: a declared attribute first, then an
		/// inherited one.
		/// </summary>
		public static UserInfoAttribute GetUserInfo(Type schema) {
			UserInfoAttribute[] userInfos = (UserInfoAttribute[])schema.GetCustomAttributes(typeof(UserInfoAttribute), false);

			if(userInfos == null || userInfos.Length == 0) {
				userInfos = (UserInfoAttribute[])schema.GetCustomAttributes(typeof(UserInfoAttribute), true);
			}

			return (userInfos == null || userInfos.Length == 0) ? null : userInfos[0];
		}

	}

}
