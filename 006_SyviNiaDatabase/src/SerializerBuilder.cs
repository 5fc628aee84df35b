using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace SyviNia.Database
{
	/// <summary>
	/// Compiles, once per table layout, a Serializer subclass that reads and writes the public
	/// fields of the table's internal item type in their declared order.
	/// </summary>
	public sealed class SerializerBuilder
	{
		private static string library = "SyviNia.Database.Dynamic.Serializers.dll";
		private static AssemblyBuilder assemblyBuilder;
		private static ModuleBuilder moduleBuilder;
		/// <summary>
		/// Tables equal under TableCacheProvider.Default share one compiled type.
		/// </summary>
		private static Hashtable typeCache = new Hashtable(TableCacheProvider.Default);

		/// <summary>
		/// Field types written with a fixed size, with the name of the SerializerHelper method
		/// pair (Read..., Write...) that handles them.
		/// </summary>
		private static Hashtable fixedTypes = new Hashtable();

		private SerializerBuilder() { }

		static SerializerBuilder()
		{
			fixedTypes[typeof(Int32)] = "Int32";
			fixedTypes[typeof(Int64)] = "Int64";
			fixedTypes[typeof(Int16)] = "Int16";
			fixedTypes[typeof(Byte)] = "Byte";
			fixedTypes[typeof(Boolean)] = "Boolean";
			fixedTypes[typeof(Char)] = "Char";
			fixedTypes[typeof(Single)] = "Single";
			fixedTypes[typeof(Double)] = "Double";
			fixedTypes[typeof(DateTime)] = "DateTime";
			fixedTypes[typeof(TimeSpan)] = "TimeSpan";

			AssemblyName assemblyName = new AssemblyName();
			assemblyName.Name = library;
			// Run access keeps the assembly in memory only. Compiled types stay loaded for the
			// life of the process.
			assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
			moduleBuilder = assemblyBuilder.DefineDynamicModule(library);
		}

		/// <summary>
		/// Returns a new serializer for the table; the type behind it is compiled on first request.
		/// </summary>
		public static Serializer GetSerializer(Table table)
		{
			Type type;
			// Compiling under the lock builds each layout once, even with concurrent callers. It
			// also keeps the shared moduleBuilder to one caller at a time.
			lock (typeCache)
			{
				type = (Type)typeCache[table];
				if (type == null)
				{
					type = Compile(table);
					typeCache.Add(table, type);
				}
			}
			// The type is shared, but every call returns a new serializer.
			return (Serializer)Activator.CreateInstance(type);
		}

		/// <summary>
		/// The helper method name for a fixed size field, or null when the field is variable.
		/// </summary>
		private static string GetFixedName(Type type)
		{
			if (type.IsEnum)
			{
				// An enum uses its underlying type's helper: an enum based on long uses Int64.
				type = Enum.GetUnderlyingType(type);
			}
			return (string)fixedTypes[type];
		}

		private static Type Compile(Table table)
		{
			Type itemType = table.GetInternalType();

			FieldInfo[] all = itemType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			// GetFields promises no order. Metadata tokens follow declaration order, so the stream
			// layout follows the source. Reordering or inserting fields changes the layout, so
			// data written before no longer reads. DeclaredOnly leaves base-class fields out.
			Array.Sort(all, delegate(FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });

			ArrayList fixedFields = new ArrayList();
			ArrayList variableFields = new ArrayList();
			foreach (FieldInfo field in all)
			{
				// Fixed-size fields go to the fixed stream. Strings and all other types go to the
				// variable stream, each list keeping field order.
				if (GetFixedName(field.FieldType) != null)
				{
					fixedFields.Add(field);
				}
				else
				{
					variableFields.Add(field);
				}
			}

			// The Guid suffix keeps names unique in the shared module when two tables have origin
			// types of the same name.
			TypeBuilder type = moduleBuilder.DefineType(table.OriginType.Name + "Serializer" + Guid.NewGuid().ToString("N"),
				TypeAttributes.Public | TypeAttributes.Sealed, typeof(Serializer));

			// GetSupportedStreams()
			ArrayList streams = new ArrayList();
			// A stream is listed only if it has fields. A table with only fixed fields reports
			// {"fixed"}.
			if (fixedFields.Count > 0)
			{
				streams.Add("fixed");
			}
			if (variableFields.Count > 0)
			{
				streams.Add("variable");
			}

			MethodBuilder supported = type.DefineMethod("GetSupportedStreams",
				MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig,
				typeof(string[]), Type.EmptyTypes);
			ILGenerator il = supported.GetILGenerator();
			il.Emit(OpCodes.Ldc_I4, streams.Count);
			il.Emit(OpCodes.Newarr, typeof(string));
			for (int i = 0; i < streams.Count; i++)
			{
				// Dup keeps the array reference on the stack for each store and for the return.
				il.Emit(OpCodes.Dup);
				il.Emit(OpCodes.Ldc_I4, i);
				il.Emit(OpCodes.Ldstr, (string)streams[i]);
				il.Emit(OpCodes.Stelem_Ref);
			}
			il.Emit(OpCodes.Ret);

			// Reads and writes are emitted over the same lists, so each stream is read back in the
			// order it was written.
			EmitRead(type, "ReadFixed", itemType, fixedFields);
			EmitRead(type, "ReadVariable", itemType, variableFields);
			EmitWrite(type, "WriteFixed", itemType, fixedFields);
			EmitWrite(type, "WriteVariable", itemType, variableFields);

			return type.CreateType();
		}

		private static MethodBuilder DefineOverride(TypeBuilder type, string name)
		{
			// Family matches the base method's protected access. Name and parameters must match
			// too, or this defines a new method instead of an override.
			return type.DefineMethod(name,
				MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig,
				typeof(void), new Type[] { typeof(Item), typeof(Stream), typeof(SerializerHelper) });
		}

		/// <summary>
		/// item.field = helper.ReadX(stream) for each field; (T)helper.ReadValue(stream) for fields
		/// no typed method handles.
		/// </summary>
		private static void EmitRead(TypeBuilder type, string name, Type itemType, ArrayList fields)
		{
			ILGenerator il = DefineOverride(type, name).GetILGenerator();
			foreach (FieldInfo field in fields)
			{
				// Stfld needs the cast item below the value. Helper and stream follow as call
				// target and argument, leaving the read value on top.
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Castclass, itemType);
				il.Emit(OpCodes.Ldarg_3);
				il.Emit(OpCodes.Ldarg_2);

				string fixedName = GetFixedName(field.FieldType);
				if (fixedName != null)
				{
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("Read" + fixedName, new Type[] { typeof(Stream) }));
				}
				else if (field.FieldType == typeof(string))
				{
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("ReadString", new Type[] { typeof(Stream) }));
				}
				else
				{
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("ReadValue", new Type[] { typeof(Stream) }));
					if (field.FieldType.IsValueType)
					{
						// Unbox.any for value types, castclass for other references. An object
						// field needs no cast.
						il.Emit(OpCodes.Unbox_Any, field.FieldType);
					}
					else if (field.FieldType != typeof(object))
					{
						il.Emit(OpCodes.Castclass, field.FieldType);
					}
				}
				il.Emit(OpCodes.Stfld, field);
			}
			il.Emit(OpCodes.Ret);
		}

		/// <summary>
		/// helper.WriteX(stream, item.field) for each field; helper.WriteValue(stream, (object)item.field)
		/// for fields no typed method handles.
		/// </summary>
		private static void EmitWrite(TypeBuilder type, string name, Type itemType, ArrayList fields)
		{
			ILGenerator il = DefineOverride(type, name).GetILGenerator();
			foreach (FieldInfo field in fields)
			{
				// Helper, stream, then the field value matches a WriteX(stream, value) call on the
				// helper.
				il.Emit(OpCodes.Ldarg_3);
				il.Emit(OpCodes.Ldarg_2);
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Castclass, itemType);
				il.Emit(OpCodes.Ldfld, field);

				string fixedName = GetFixedName(field.FieldType);
				if (fixedName != null)
				{
					// The write method is looked up by the underlying type, so an enum is passed
					// as its integer value.
					Type valueType = field.FieldType.IsEnum ? Enum.GetUnderlyingType(field.FieldType) : field.FieldType;
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("Write" + fixedName, new Type[] { typeof(Stream), valueType }));
				}
				else if (field.FieldType == typeof(string))
				{
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("WriteString", new Type[] { typeof(Stream), typeof(string) }));
				}
				else
				{
					if (field.FieldType.IsValueType)
					{
						// Boxing with the field's own type keeps an enum or struct's type for
						// WriteValue.
						il.Emit(OpCodes.Box, field.FieldType);
					}
					il.Emit(OpCodes.Callvirt, typeof(SerializerHelper).GetMethod("WriteValue", new Type[] { typeof(Stream), typeof(object) }));
				}
			}
			il.Emit(OpCodes.Ret);
		}
	}
}
