/*
 * Generates at run time a subclass of Item for each Table. Its public fields mirror the table's
 * columns, and its emitted CopyFrom and CopyTo move values between those fields and an instance of
 * the table's origin type. GetInternalType is the entry point: it checks a locked cache and, on a
 * miss, calls Compile. Compile defines the fields, a constructor that fetches NormalisationDomain
 * objects from a Normalisation, Open and Close methods that call through to those domains, the two
 * copy methods and a tab-separated ToString. Normalised string columns are held as Int32 codes,
 * and WebAddress columns are split into six part fields. Every generated type goes into one shared
 * dynamic module, which Save writes to disk and then replaces with a fresh one.
 */
using System;
using System.Data;
using System.Net;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Linq;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Database
{
	public sealed class ItemBuilder
	{
		/// <summary>
		/// Used as the assembly name, the module name, the module file name and the file name
		/// passed to Save, so all of these always match.
		/// </summary>
		private static string library = "SyviNia.Database.Dynamic.Items.dll";
		/// <summary>
		/// Current dynamic assembly and module that Compile adds every generated type to;
		/// CreateAssembly replaces both after each Save.
		/// </summary>
		private static AssemblyBuilder assemblyBuilder;
		private static ModuleBuilder moduleBuilder;
		/// <summary>
		/// Maps each Table to its generated Type, built over TableCacheProvider.Default; it is also
		/// the lock object in GetInternalType.
		/// </summary>
		private static System.Collections.Hashtable typeCache;

		/// <summary>
		/// All members are static, so no instance is ever made.
		/// </summary>
		private ItemBuilder() { }

		/// <summary>
		/// The cache and the first dynamic module both exist before any caller can reach
		/// GetInternalType.
		/// </summary>
		static ItemBuilder()
		{
			typeCache = new System.Collections.Hashtable(TableCacheProvider.Default);

			CreateAssembly();
		}

		/// <summary>
		/// RunAndSave lets compiled types be instantiated straight away and still be written to
		/// disk later by Save.
		/// </summary>
		private static void CreateAssembly()
		{
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = library;

			assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave);
			moduleBuilder = assemblyBuilder.DefineDynamicModule(library, library);
		}

		/// <summary>
		/// Types compiled before this call stay in the saved assembly and remain in the cache.
		/// Tables compiled afterwards go into the new assembly, which a later Save writes under the
		/// same file name.
		/// </summary>
		public static void Save()
		{
			assemblyBuilder.Save(library);

			CreateAssembly();
		}


		/// <summary>
		/// Compilation happens inside the lock, so concurrent callers for one table wait and then
		/// reuse the single compiled type. If Compile throws, nothing is cached and the next call
		/// tries again.
		/// </summary>
		public static Type GetInternalType(Table table)
		{
			lock (typeCache)
			{
				Type itemType = (Type)typeCache[table];

				if (itemType == null)
				{
					itemType = Compile(table);

					typeCache.Add(table, itemType);
				}

				return itemType;
			}
		}

		/// <summary>
		/// Links one WebAddress property name (Part) to the generated field holding its value and,
		/// for normalised parts, the private field holding its domain. Part must name a public
		/// WebAddress property, because the copy methods look up its getter and setter by that
		/// name.
		/// </summary>
		class UriPartInfo
		{
			string part;
			FieldBuilder field;
			FieldBuilder normalisation;

			internal UriPartInfo(string part, FieldBuilder field, FieldBuilder normalisation)
			{
				this.part = part;
				this.field = field;
				this.normalisation = normalisation;
			}

			public string Part { get { return part; } set { part = value; } }
			internal FieldBuilder Field { get { return this.field; } set { this.field = value; } }
			internal FieldBuilder Normalisation { get { return normalisation; } set { normalisation = value; } }

			/// <summary>
			/// Defines a field to store this uri part and, if that field is
			/// normalised, a field for its normalisation domain.
			/// </summary>
			public static UriPartInfo Define(TypeBuilder type, string fieldName, string partName, Type fieldType, bool normalised)
			{

				// For a column named Link and the part Host, this defines Link_Host and, when
				// normalised, Link_Host_normalisation.
				FieldBuilder pf = type.DefineField(fieldName + "_" + partName,						fieldType, FieldAttributes.Public);
				FieldBuilder pn = normalised ? type.DefineField(fieldName + "_" + partName + "_normalisation",
																						typeof(NormalisationDomain), FieldAttributes.Private) : null;
				return new ItemBuilder.UriPartInfo(partName, pf, pn);
			}
		}

		/// <summary>
		/// Returns the first member whose name matches and whose type passes TypesCompatible,
		/// provided the normalisation domains are equal. String members match whatever their domain
		/// is. Returns null when nothing matches, and the copy methods then skip that column.
		/// </summary>
		private static Member FindMember(Member[] members, FieldDef field)
		{
			for (int i = 0; i < members.Length; i++)
			{
				if (members[i].Name == field.Name && TypesCompatible(members[i].Type, field.Type))
				{
					if (members[i].NormalisationDomain == field.NormalisationDomain ||
						(members[i].Type == typeof(string) && field.Type == typeof(string)))
						return members[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Int32 and Int64 count as interchangeable; the copy methods insert Conv_I4 or Conv_I8
		/// where the column and member widths differ.
		/// </summary>
		private static bool TypesCompatible(Type a, Type b)
		{
			if (a == b)
				return true;
			if ((a == typeof(Int32) || a == typeof(Int64)) && (b == typeof(Int32) || b == typeof(Int64)))
				return true;
			return false;
		}

		/// <summary>
		/// The GUID suffix gives each compile a unique type name, such as UserInternalItem followed
		/// by a GUID, so repeat compiles of one origin type never collide in the shared module.
		/// </summary>
		private static Type Compile(Table table)
		{
			string originTypeName = table.OriginType.Name;

			string TypeName = originTypeName + "InternalItem" + Guid.NewGuid().ToString();

			TypeBuilder type = moduleBuilder.DefineType(TypeName, TypeAttributes.Public, typeof(Item));

			Member[] tableMembers = Member.GetMembers(table.OriginType);

			// fields, normalisations and uriParts run parallel to table.Fields by index. A null in
			// fields means the column has no generated storage, and every emitted method skips it.
			FieldBuilder[] fields = new FieldBuilder[table.Fields.Length];
			FieldBuilder[] normalisations = new FieldBuilder[table.Fields.Length];

			ArrayList[] uriParts = new ArrayList[table.Fields.Length];

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef tableField = table.Fields[i];

				// This match requires an exact type, unlike FindMember. A column whose member is
				// not stored or is read-only gets no field, while a column with no member at all
				// still gets one.
				Member clsField = Array.Find(tableMembers, delegate(Member m) { return m.Name == tableField.Name && m.Type == tableField.Type; });
				if (clsField != null && (!clsField.IsStored || clsField.IsReadOnly))
					continue;

				if (tableField.IsNormalised && tableField.Type == typeof(string))
				{
					// A normalised string column is held as an Int32 code; its domain field is
					// added later, in the constructor loop.
					fields[i] = type.DefineField(tableField.Name, typeof(Int32), FieldAttributes.Public);
				}
				else if (tableField.Type == typeof(WebAddress))
				{
					// storage in normalisation domains is tricky; here we need one
					// field per normalised segment, the whole shebang.
					ArrayList uriPartList = new ArrayList();

					// Scheme, UserInfo and Host are normalised Int32 codes; RawPort is a plain
					// Int32, and Resource and Query are plain strings.
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "Scheme", typeof(Int32), true));
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "UserInfo", typeof(Int32), true));
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "Host", typeof(Int32), true));
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "RawPort", typeof(Int32), false));
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "Resource", typeof(string), false));
					uriPartList.Add(UriPartInfo.Define(type, tableField.Name, "Query", typeof(string), false));

					// fields[i] is pointed at the Scheme field so the entry is non-null and the
					// column is not skipped; ToString therefore prints only the Scheme code for a
					// WebAddress column.
					uriParts[i] = uriPartList;

					// i think this is a bit of a hack, but its easy.
					fields[i] = ((UriPartInfo)uriPartList[0]).Field;
				}
				else
					fields[i] = type.DefineField(tableField.Name, tableField.Type, FieldAttributes.Public);
			}


			//
			// Constructor(Normalisation)
			// 
			ConstructorBuilder constructor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new Type[] { typeof(Normalisation) });

			// The base Item(Normalisation) constructor runs first. Each domain field is then set
			// from Normalisation.Force, which creates any missing domain, so constructing an item
			// can create domains.
			ILGenerator constructorIL = constructor.GetILGenerator();

			constructorIL.Emit(OpCodes.Ldarg_0);
			constructorIL.Emit(OpCodes.Ldarg_1);
			constructorIL.Emit(OpCodes.Call, typeof(Item).GetConstructor(new Type[] { typeof(Normalisation) }));

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef fieldDef = table.Fields[i];

				if (fields[i] == null)
					continue;

				if (fieldDef.Type == typeof(WebAddress))
				{
					foreach (UriPartInfo info in uriParts[i])
					{
						if (info.Normalisation != null)
						{
							// WebAddress part domains are named after the part itself, such as
							// Host, not after the column, so every WebAddress column shares one
							// domain per part.
							constructorIL.Emit(OpCodes.Ldarg_0);
							constructorIL.Emit(OpCodes.Ldarg_1);
							constructorIL.Emit(OpCodes.Ldstr, info.Part);
							constructorIL.Emit(OpCodes.Call, typeof(Normalisation).GetMethod("Force", new Type[] { typeof(string) }));
							constructorIL.Emit(OpCodes.Stfld, info.Normalisation);
						}
					}
				}
				else if (fieldDef.IsNormalised)
				{
					// Defined here rather than in the first loop, before Open, Close and the copy
					// methods are emitted, so all of them see the field. WebAddress columns take
					// the branch above and never get an entry here. Any normalised column of
					// another type gets a domain field too.
					normalisations[i] = type.DefineField(fieldDef.Name + "_normalisation", typeof(NormalisationDomain), FieldAttributes.Private);

					constructorIL.Emit(OpCodes.Ldarg_0);
					constructorIL.Emit(OpCodes.Ldarg_1);
					constructorIL.Emit(OpCodes.Ldstr, fieldDef.NormalisationDomain);
					constructorIL.Emit(OpCodes.Call, typeof(Normalisation).GetMethod("Force", new Type[] { typeof(string) }));
					constructorIL.Emit(OpCodes.Stfld, normalisations[i]);

				}
			}

			constructorIL.Emit(OpCodes.Ret);


			//
			// Open()
			//
			MethodBuilder methodOpen = type.DefineMethod("Open", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), Type.EmptyTypes);

			// Opens the URI part domains first, in column order, and then the column domains.
			ILGenerator methodOpenIL = methodOpen.GetILGenerator();

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef fieldDef = table.Fields[i];
				if (fields[i] == null)
					continue;
				if (fieldDef.Type == typeof(WebAddress))
				{
					foreach (UriPartInfo info in uriParts[i])
					{
						if (info.Normalisation != null)
						{
							methodOpenIL.Emit(OpCodes.Ldarg_0);
							methodOpenIL.Emit(OpCodes.Ldfld, info.Normalisation);
							methodOpenIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Open", Type.EmptyTypes));
						}
					}
				}
			}

			for (int i = 0; i < normalisations.Length; i++)
			{
				if (normalisations[i] == null)
					continue;

				methodOpenIL.Emit(OpCodes.Ldarg_0);
				methodOpenIL.Emit(OpCodes.Ldfld, normalisations[i]);
				methodOpenIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Open", Type.EmptyTypes));
			}

			methodOpenIL.Emit(OpCodes.Ret);

			//
			// Close()
			//
			MethodBuilder methodClose = type.DefineMethod("Close", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), Type.EmptyTypes);

			// Closes the domains in the same order as Open, not in reverse.
			ILGenerator methodCloseIL = methodClose.GetILGenerator();

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef fieldDef = table.Fields[i];
				if (fields[i] == null)
					continue;
				if (fieldDef.Type == typeof(WebAddress))
				{
					foreach (UriPartInfo info in uriParts[i])
					{
						if (info.Normalisation != null)
						{
							methodCloseIL.Emit(OpCodes.Ldarg_0);
							methodCloseIL.Emit(OpCodes.Ldfld, info.Normalisation);
							methodCloseIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Close", Type.EmptyTypes));
						}
					}
				}
			}

			for (int i = 0; i < normalisations.Length; i++)
			{
				if (normalisations[i] == null)
					continue;

				methodCloseIL.Emit(OpCodes.Ldarg_0);
				methodCloseIL.Emit(OpCodes.Ldfld, normalisations[i]);
				methodCloseIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Close", Type.EmptyTypes));
			}

			methodCloseIL.Emit(OpCodes.Ret);

			//
			// CopyTo(object value)
			//
			MethodBuilder methodCopyTo = type.DefineMethod("CopyTo", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), new Type[] { typeof(object) });
			ILGenerator methodCopyToIL = methodCopyTo.GetILGenerator();

			Label methodCopyToLabel = methodCopyToIL.DefineLabel();

			// The argument's type must equal the origin type exactly; an instance of a subclass
			// also throws InvalidOperationException.
			methodCopyToIL.Emit(OpCodes.Ldarg_1);
			methodCopyToIL.Emit(OpCodes.Call, typeof(object).GetMethod("GetType"));
			methodCopyToIL.Emit(OpCodes.Ldtoken, table.OriginType);
			methodCopyToIL.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));

			methodCopyToIL.Emit(OpCodes.Beq, methodCopyToLabel);
			methodCopyToIL.Emit(OpCodes.Ldstr, "Invalid object type passed to CopyTo");
			methodCopyToIL.Emit(OpCodes.Newobj, typeof(InvalidOperationException).GetConstructor(new Type[] { typeof(string) }));
			methodCopyToIL.Emit(OpCodes.Throw);

			methodCopyToIL.MarkLabel(methodCopyToLabel);

			// Declared on first use and shared by every WebAddress column in this method.
			LocalBuilder cloneUri = null;

			// Writable members with no column and no NonStored attribute are reset to a blank
			// value for their type, so state left on a reused object does not survive a read.
			foreach (Member member in tableMembers.Where(delegate(Member m) { return !FieldDef.Contains(table.Fields, m.Name) && !m.HasAttribute(typeof(NonStoredAttribute)) && !m.IsReadOnly; }).ToArray())
			{
				// Each branch pushes the target object and then the blank value, which EmitSetIL
				// stores into the member.
				methodCopyToIL.Emit(OpCodes.Ldarg_1);

				if (member.Type == typeof(Int32))
					methodCopyToIL.Emit(OpCodes.Ldc_I4_0);
				else if (member.Type == typeof(Int64))
					methodCopyToIL.Emit(OpCodes.Ldc_I8, (Int64)0);
				else if (member.Type == typeof(bool))
					methodCopyToIL.Emit(OpCodes.Ldc_I4_0);
				else if (member.Type == typeof(float))
					methodCopyToIL.Emit(OpCodes.Ldc_R4, (Single)0);
				else if (member.Type == typeof(double))
					methodCopyToIL.Emit(OpCodes.Ldc_R8, (Double)0);
				else if (member.Type == typeof(string))
					methodCopyToIL.Emit(OpCodes.Ldstr, "");
				else if (member.Type == typeof(System.DateTime))
					methodCopyToIL.Emit(OpCodes.Ldsfld, typeof(DateTime).GetField("MinValue", BindingFlags.Public | BindingFlags.Static));
				else if (member.Type == typeof(System.TimeSpan))
					methodCopyToIL.Emit(OpCodes.Ldsfld, typeof(TimeSpan).GetField("Zero", BindingFlags.Public | BindingFlags.Static));
				else if (member.Type == typeof(WebAddress))
					methodCopyToIL.Emit(OpCodes.Ldsfld, typeof(WebAddress).GetField("None", BindingFlags.Public | BindingFlags.Static));
				else if (member.Type == typeof(IPAddress))
					methodCopyToIL.Emit(OpCodes.Ldsfld, typeof(IPHelper).GetField("Blank", BindingFlags.Public | BindingFlags.Static));
				else if (member.Type == typeof(IPEndPoint))
					methodCopyToIL.Emit(OpCodes.Call, typeof(IPHelper).GetMethod("CreateBlankEndPoint", new Type[] { }));
				else if (member.Type == typeof(string[]))
				{
					// The blank for string[] is a one-element array holding an empty string, not
					// an empty array.
					methodCopyToIL.Emit(OpCodes.Ldc_I4_1);
					methodCopyToIL.Emit(OpCodes.Newarr, typeof(System.String));

					LocalBuilder stringArrayLocal = methodCopyToIL.DeclareLocal(typeof(string[]));
					methodCopyToIL.Emit(OpCodes.Stloc, stringArrayLocal);

					methodCopyToIL.Emit(OpCodes.Ldloc, stringArrayLocal);
					methodCopyToIL.Emit(OpCodes.Ldc_I4_0);
					methodCopyToIL.Emit(OpCodes.Ldstr, "");
					methodCopyToIL.Emit(OpCodes.Stelem_Ref);

					methodCopyToIL.Emit(OpCodes.Ldloc, stringArrayLocal);
				}

				member.EmitSetIL(methodCopyToIL);
			}

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef tableField = table.Fields[i];

				// Members are found with FindMember here, so an Int64 member can receive an Int32
				// column.
				Member clsField = FindMember(tableMembers, tableField);
				FieldBuilder itemField = fields[i];

				if (tableField == null || itemField == null || clsField == null || !clsField.IsStored || clsField.IsReadOnly)
					continue;

				if (tableField.IsNormalised && clsField.Type == typeof(string))
				{
					// Members marked Obsolete receive the literal "-" instead of the decoded text.
					if (clsField.HasAttribute(typeof(ObsoleteAttribute)))
					{
						methodCopyToIL.Emit(OpCodes.Ldarg_1);
						methodCopyToIL.Emit(OpCodes.Ldstr, "-");
					}
					else
					{
						// The stack holds the target object, then the domain, then the stored
						// code; Denormalise turns the code into the string that is passed to the
						// setter.
						methodCopyToIL.Emit(OpCodes.Ldarg_1);
						methodCopyToIL.Emit(OpCodes.Ldarg_0);
						methodCopyToIL.Emit(OpCodes.Ldfld, normalisations[i]);
						methodCopyToIL.Emit(OpCodes.Ldarg_0);
						methodCopyToIL.Emit(OpCodes.Ldfld, itemField);
						methodCopyToIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Denormalise", new Type[] { typeof(int) }));
					}

					clsField.EmitSetIL(methodCopyToIL);
				}
				else if (clsField.Type == typeof(WebAddress))
				{
					// we need a working variable
					if (cloneUri == null)
						cloneUri = methodCopyToIL.DeclareLocal(typeof(WebAddress));

					// create a new webaddress in the local variable
					methodCopyToIL.Emit(OpCodes.Newobj, typeof(WebAddress).GetConstructor(Type.EmptyTypes));
					// A new WebAddress is built on every call, so each read gives the object its
					// own instance.
					methodCopyToIL.Emit(OpCodes.Stloc, cloneUri);

					// iterate through the uri parts.
					foreach (UriPartInfo info in uriParts[i])
					{
						// Plain parts are copied as they are, while normalised parts are decoded
						// through their domain first; each property's setter must accept the value
						// that is pushed.
						if (info.Normalisation == null)
						{
							methodCopyToIL.Emit(OpCodes.Ldloc, cloneUri);
							methodCopyToIL.Emit(OpCodes.Ldarg_0);
							methodCopyToIL.Emit(OpCodes.Ldfld, info.Field);
							methodCopyToIL.Emit(OpCodes.Call, typeof(WebAddress).GetProperty(info.Part).GetSetMethod());
						}
						else
						{
							methodCopyToIL.Emit(OpCodes.Ldloc, cloneUri);
							methodCopyToIL.Emit(OpCodes.Ldarg_0);
							methodCopyToIL.Emit(OpCodes.Ldfld, info.Normalisation);
							methodCopyToIL.Emit(OpCodes.Ldarg_0);
							methodCopyToIL.Emit(OpCodes.Ldfld, info.Field);
							methodCopyToIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Denormalise", new Type[] { typeof(int) }));
							methodCopyToIL.Emit(OpCodes.Call, typeof(WebAddress).GetProperty(info.Part).GetSetMethod());
						}
					}

					methodCopyToIL.Emit(OpCodes.Ldarg_1);
					methodCopyToIL.Emit(OpCodes.Ldloc, cloneUri);

					if (clsField == null)
						methodCopyToIL.Emit(OpCodes.Pop);
					else
						clsField.EmitSetIL(methodCopyToIL);
				}
				else
				{
					methodCopyToIL.Emit(OpCodes.Ldarg_1);
					methodCopyToIL.Emit(OpCodes.Ldarg_0);
					methodCopyToIL.Emit(OpCodes.Ldfld, itemField);
					if (clsField == null)
						methodCopyToIL.Emit(OpCodes.Pop);
					else
					{
						// An Int32 field widens to an Int64 member. An Int64 field narrows to an
						// Int32 member by dropping the high bits, so 4294967297 becomes 1.
						if (itemField.FieldType == typeof(Int32) && clsField.Type == typeof(Int64))
							methodCopyToIL.Emit(OpCodes.Conv_I8);
						else if (itemField.FieldType == typeof(Int64) && clsField.Type == typeof(Int32))
							methodCopyToIL.Emit(OpCodes.Conv_I4);

						clsField.EmitSetIL(methodCopyToIL);
					}
				}
			}

			methodCopyToIL.Emit(OpCodes.Ret);

			//
			// CopyFrom(object value)
			//
			MethodBuilder methodCopyFrom = type.DefineMethod("CopyFrom", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(void), new Type[] { typeof(object) });

			// The reverse of CopyTo: it reads members into the item's fields after the same
			// exact-type check. Writable members that have no column are not touched.
			ILGenerator methodCopyFromIL = methodCopyFrom.GetILGenerator();

			Label methodCopyFromLabel = methodCopyFromIL.DefineLabel();

			methodCopyFromIL.Emit(OpCodes.Ldarg_1);
			methodCopyFromIL.Emit(OpCodes.Call, typeof(object).GetMethod("GetType"));
			methodCopyFromIL.Emit(OpCodes.Ldtoken, table.OriginType);
			methodCopyFromIL.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));

			methodCopyFromIL.Emit(OpCodes.Beq, methodCopyFromLabel);
			methodCopyFromIL.Emit(OpCodes.Ldstr, "Invalid object type passed to CopyFrom");
			methodCopyFromIL.Emit(OpCodes.Newobj, typeof(InvalidOperationException).GetConstructor(new Type[] { typeof(string) }));
			methodCopyFromIL.Emit(OpCodes.Throw);

			methodCopyFromIL.MarkLabel(methodCopyFromLabel);

			LocalBuilder sourceUri = null;

			for (int i = 0; i < table.Fields.Length; i++)
			{
				FieldDef tableField = table.Fields[i];

				Member clsField = FindMember(tableMembers, tableField);
				FieldBuilder itemField = fields[i];

				if (tableField == null || itemField == null || clsField == null || !clsField.IsStored || clsField.IsReadOnly)
					continue;

				if (tableField.IsNormalised && clsField.Type == typeof(string))
				{
					// The stack holds this (for Stfld), then the domain, then the member's string;
					// Normalise returns the code that is stored in the field.
					methodCopyFromIL.Emit(OpCodes.Ldarg_0);
					methodCopyFromIL.Emit(OpCodes.Ldarg_0);
					methodCopyFromIL.Emit(OpCodes.Ldfld, normalisations[i]);
					methodCopyFromIL.Emit(OpCodes.Ldarg_1);
					clsField.EmitGetIL(methodCopyFromIL);
					methodCopyFromIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Normalise", new Type[] { typeof(string) }));
					methodCopyFromIL.Emit(OpCodes.Stfld, itemField);
				}
				else if (clsField.Type == typeof(WebAddress))
				{
					if (sourceUri == null)
						sourceUri = methodCopyFromIL.DeclareLocal(typeof(WebAddress));

					methodCopyFromIL.Emit(OpCodes.Ldarg_1);
					clsField.EmitGetIL(methodCopyFromIL);
					// The member is read once into the local, so its getter is not called again
					// for each part.
					methodCopyFromIL.Emit(OpCodes.Stloc, sourceUri);

					foreach (UriPartInfo info in uriParts[i])
					{
						if (info.Normalisation == null)
						{
							methodCopyFromIL.Emit(OpCodes.Ldarg_0);
							methodCopyFromIL.Emit(OpCodes.Ldloc, sourceUri);
							methodCopyFromIL.Emit(OpCodes.Call, typeof(WebAddress).GetProperty(info.Part).GetGetMethod());
							methodCopyFromIL.Emit(OpCodes.Stfld, info.Field);
						}
						else
						{
							methodCopyFromIL.Emit(OpCodes.Ldarg_0);
							methodCopyFromIL.Emit(OpCodes.Ldarg_0);
							methodCopyFromIL.Emit(OpCodes.Ldfld, info.Normalisation);
							methodCopyFromIL.Emit(OpCodes.Ldloc, sourceUri);
							methodCopyFromIL.Emit(OpCodes.Call, typeof(WebAddress).GetProperty(info.Part).GetGetMethod());
							methodCopyFromIL.Emit(OpCodes.Call, typeof(NormalisationDomain).GetMethod("Normalise", new Type[] { typeof(string) }));
							methodCopyFromIL.Emit(OpCodes.Stfld, info.Field);
						}
					}
				}
				else
				{
					methodCopyFromIL.Emit(OpCodes.Ldarg_0);
					methodCopyFromIL.Emit(OpCodes.Ldarg_1);
					clsField.EmitGetIL(methodCopyFromIL);

					// Here the narrowing is reversed: an Int64 member stored into an Int32 field
					// loses its high bits, as in CopyTo.
					if (itemField.FieldType == typeof(Int32) && clsField.Type == typeof(Int64))
						methodCopyFromIL.Emit(OpCodes.Conv_I4);
					else if (itemField.FieldType == typeof(Int64) && clsField.Type == typeof(Int32))
						methodCopyFromIL.Emit(OpCodes.Conv_I8);

					methodCopyFromIL.Emit(OpCodes.Stfld, itemField);
				}
			}

			methodCopyFromIL.Emit(OpCodes.Ret);

			//
			// ToString()
			//
			MethodBuilder methodToString = type.DefineMethod("ToString", MethodAttributes.Public | MethodAttributes.Virtual, CallingConventions.Standard, typeof(string), Type.EmptyTypes);

			// Appends each present field followed by a tab, including after the last one. With
			// fields 5 and "abc" the result is "5\tabc\t". Normalised columns show their codes,
			// not their text.
			ILGenerator methodToStringIL = methodToString.GetILGenerator();

			LocalBuilder stringBuilderLocal = methodToStringIL.DeclareLocal(typeof(System.Text.StringBuilder));
			methodToStringIL.Emit(OpCodes.Newobj, typeof(System.Text.StringBuilder).GetConstructor(Type.EmptyTypes));
			methodToStringIL.Emit(OpCodes.Stloc, stringBuilderLocal);

			for (int i = 0; i < fields.Length; i++)
			{
				if (fields[i] == null)
					continue;

				methodToStringIL.Emit(OpCodes.Ldloc, stringBuilderLocal);
				methodToStringIL.Emit(OpCodes.Ldarg_0);
				methodToStringIL.Emit(OpCodes.Ldfld, fields[i]);

				// Value types are boxed because the Append overload used takes an object.
				if (fields[i].FieldType.IsValueType)
					methodToStringIL.Emit(OpCodes.Box, fields[i].FieldType);

				methodToStringIL.Emit(OpCodes.Call, typeof(System.Text.StringBuilder).GetMethod("Append", new Type[] { typeof(object) }));

				methodToStringIL.Emit(OpCodes.Ldstr, "\t");
				methodToStringIL.Emit(OpCodes.Call, typeof(System.Text.StringBuilder).GetMethod("Append", new Type[] { typeof(string) }));

				// Append(object) leaves the builder on the stack as the target of Append(string),
				// and that call's result is popped so the stack stays balanced.
				methodToStringIL.Emit(OpCodes.Pop);
			}

			methodToStringIL.Emit(OpCodes.Ldloc, stringBuilderLocal);
			methodToStringIL.Emit(OpCodes.Call, typeof(System.Text.StringBuilder).GetMethod("ToString", Type.EmptyTypes));

			methodToStringIL.Emit(OpCodes.Ret);

			// Bakes the type; no members can be added to it after this.
			return type.CreateType();
		}
	}
}
