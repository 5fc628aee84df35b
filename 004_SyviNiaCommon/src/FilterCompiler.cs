/*
 * Compiles a parsed filter expression tree into a new type derived from Filter by emitting IL at
 * runtime into one shared dynamic module. Compile defines the type and its constructor. Open
 * creates the per-type constant caches, Emit walks the tree through CompileNode, CompileChild,
 * CompileParam and CompileField, and Close clears state. All of these work through static fields:
 * the body IL generator, the constructor IL generator, the TypeBuilder and the caches. Compilation
 * is therefore serialized on one mutex, and a caller using Open and Emit directly must finish with
 * Close. Constants that IL cannot hold as literals are parsed once in the generated constructor
 * and read from fields on each Execute call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Net;
using SyviNia.Library;

namespace SyviNia.Common
{
	public class FilterCompiler
	{
		#region INTERNAL STRUCT

		/// <summary>
		/// Maps a constant's text to a private field of the type being built, so each distinct
		/// constant is parsed once when a filter instance is constructed rather than on every
		/// Execute call. The field type must expose a static Parse(string), which Resolve looks up
		/// by reflection. One cache exists per constant kind, and all of them append to the same
		/// constructor IL.
		/// </summary>
		private class FieldCache
		{
			#region DATA MEMBERS

			private string prefix;
			private Type fieldType;
			private TypeBuilder type;
			private ILGenerator cilg;
			/// <summary>
			/// Keyed by the constant's string form, so repeated uses of the same text share one
			/// field.
			/// </summary>
			private Hashtable items = new Hashtable();
			/// <summary>
			/// Suffix for the next field name; starting at 1 gives date1, date2 and so on for the
			/// date cache.
			/// </summary>
			private int count = 1;
			
			#endregion

			#region INITALIZATION

			public FieldCache(Type fieldType, string prefix, TypeBuilder type, ILGenerator cilg)
			{
				this.fieldType = fieldType;
				this.prefix = prefix;
				this.type = type;
				this.cilg = cilg;
			}

			#endregion

			#region METHODS

			/// <summary>
			/// Returns the field holding the parsed value of name, defining it on first sight. The
			/// constructor code added here is this.field = FieldType.Parse(name), so text that
			/// Parse rejects fails when the filter is constructed, not while compiling. Example:
			/// two uses of the same IP literal both return field ip1, and the constructor code is
			/// emitted once.
			/// </summary>
			public FieldBuilder Resolve(string name)
			{
				FieldBuilder trans = (FieldBuilder)this.items[name];
				if (trans == null)
				{
					// The field name is built from the prefix and the counter, not from the
					// constant text.
					trans = this.type.DefineField(this.prefix + this.count++, this.fieldType, FieldAttributes.Private);
					this.items.Add(name, trans);

					// Generate IL for constructor
					this.cilg.Emit(OpCodes.Ldarg_0);
					// The text is interned as a module string token, and Ldstr with that token
					// pushes it when the constructor runs.
					this.cilg.Emit(OpCodes.Ldstr, FilterCompiler.activeModule.GetStringConstant(name).Token);
					this.cilg.Emit(OpCodes.Call, this.fieldType.GetMethod("Parse", new Type[]{typeof(string)}));
					this.cilg.Emit(OpCodes.Stfld, trans);
				}
				return trans;
			}

			#endregion
		}
		#endregion
		#region INTERNAL STATICS

		#region STRING RANGE DATA

		/// <summary>
		/// Holds the contents of each compiled string range in process memory, keyed by a per-range
		/// GUID string. The generated constructor calls Get with that key, so a compiled filter
		/// type can only be constructed in a process where Set ran for its ranges. Both methods
		/// take the dictionary's lock, so constructing filters and a concurrent compile can use it
		/// together. Nothing in this class removes an entry.
		/// </summary>
		public static class StringRangeData
		{
			static Dictionary<string, string[]> data = new Dictionary<string, string[]>();

			#region METHODS

			public static string[] Get(string id)
			{
				// The dictionary indexer throws KeyNotFoundException for an id that was never set.
				lock (data) return data[id];
			}

			public static void Set(string id, string[] strings)
			{
				lock (data) data[id] = strings;
			}

			#endregion
		}

		#endregion
		#region HIGH PERFORMANCE PERFORMANCE COUNTER

		/// <summary>
		/// Guards all the static compile state below. Monitor locks are reentrant, so
		/// Compile(string), while holding it, can call Compile(object), Open and Emit, which lock
		/// it again.
		/// </summary>
		private static object mutex = new object();
		/// <summary>
		/// Source text of a filter. Compile(string) sets it; Compile(object) fills it from
		/// root.ToString() only while it is still null.
		/// </summary>
		private static string originalFilter;
		private static AssemblyBuilder assembly;
		private static ModuleBuilder module;
		private static Type inputType;
		/// <summary>
		/// Resolves member names and function names for the compile in progress.
		/// </summary>
		private static IFilterBinder binder;
		private static string currentFilterGuid;
		/// <summary>
		/// Key of the most recently built string range. CompileStringRangeLoadHashtable reads it
		/// right after CompileStringRangeConstruct sets it, to name its hashtable field.
		/// </summary>
		private static string currentRangeGuid;
		private static AssemblyBuilder activeAssembly;
		private static ModuleBuilder activeModule;
		/// <summary>
		/// Type being built; fields for constants, ranges and regexes are defined on it.
		/// </summary>
		private static TypeBuilder type;
		/// <summary>
		/// IL generator of the generated constructor; code that prepares constants is appended here
		/// while the Execute body is still being emitted.
		/// </summary>
		private static ILGenerator cilg;
		/// <summary>
		/// IL generator of the body being compiled (Execute, when called from Compile); its
		/// evaluation stack carries operand values between the Compile methods.
		/// </summary>
		private static ILGenerator ilg;
		private static FieldCache regexCache;
		private static FieldCache subnetCache;
		private static FieldCache ipCache;
		private static FieldCache dateCache;
		private static FieldCache timeCache;
		/// <summary>
		/// Suffix for the regex fields defined by Like; reset to 0 at the start of each
		/// Compile(object).
		/// </summary>
		private static int regexCount;
		/// <summary>
		/// Rate counter incremented once per Compile(object) call.
		/// </summary>
		private static SyviNia.Library.SafeRateCounter compileCounter = 
			new SyviNia.Library.SafeRateCounter("SyviNia5", "Filter Compiles", null, false);
	
		#endregion
		#endregion
		#region HELPER METHODS

		/// <summary>
		/// True when the value is not exactly midnight. A date literal at midnight counts as
		/// date-only, and comparisons then truncate the field side to its Date. Example: a value at
		/// 00:00:00 has TimeOfDay ticks 0, so this returns false.
		/// </summary>
		private static bool HasTime(DateTime value)
		{
			return value.TimeOfDay.Ticks != 0;
		}
		
		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// Creates the single dynamic assembly and module that every Compile call adds a type to.
		/// RunAndSave lets Save write the module to DynamicFilters.dll, and the true argument asks
		/// for symbol information.
		/// </summary>
		static FilterCompiler()
		{
			AssemblyName name = new AssemblyName();
			name.Name = "DynamicFilters";
			assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.RunAndSave);
			module = assembly.DefineDynamicModule("DynamicFilters", @"DynamicFilters.dll", true);
		}

		#endregion
		#region UTILITY METHODS

		/// <summary>
		/// Emits code that loads a dotted member path from the Execute input and returns the type
		/// left on the stack. It pushes argument 1 (the input object). Then, for each segment, it
		/// asks the binder for a member of the current type and emits a field load, a getter call
		/// or a parameterless method call. Example: for A.B.C three members are resolved, each
		/// against the type the previous one returned. An int result is widened to long to match
		/// the long literals CompileChild emits.
		/// </summary>
		protected static Type CompileField(CupField value)
		{
			string[] items = value.Name.Split(new char[]{'.'});
			Type objectType = inputType;
			Type fieldType = null;
			ilg.Emit(OpCodes.Ldarg_1);
			for (int cnt = 0; cnt < items.Length; cnt++)
			{
				MemberInfo info = binder.GetMember(objectType, items[cnt]);
				// A segment the binder cannot resolve stops compilation with a localized error
				// naming that segment.
				if (info == null)
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.MemberNotFound", items[cnt]));
				}
				if (info.MemberType == MemberTypes.Field)
				{
					fieldType = ((FieldInfo)info).FieldType;
					ilg.Emit(OpCodes.Ldfld, (FieldInfo)info);
				}
				else if (info.MemberType == MemberTypes.Property)
				{
					fieldType = ((PropertyInfo)info).PropertyType;
					ilg.Emit(OpCodes.Callvirt, ((PropertyInfo)info).GetGetMethod());
				}
				else if (info.MemberType == MemberTypes.Method)
				{
					fieldType = ((MethodInfo)info).ReturnType;
					ilg.Emit(OpCodes.Callvirt, (MethodInfo)info);
				}
				// A struct reached mid-path is stored in a local and its address is loaded,
				// because a member access on a value type needs a managed pointer rather than the
				// value itself. The last segment stays a plain value.
				if (cnt < items.Length - 1 && fieldType.IsValueType)
				{
					LocalBuilder fieldTemp = ilg.DeclareLocal(fieldType);
					ilg.Emit(OpCodes.Stloc, fieldTemp);
					ilg.Emit(OpCodes.Ldloca, fieldTemp);
				}
				objectType = fieldType;
			}
			// After this widening an int field compares and adds as a 64-bit value.
			if (fieldType == typeof(int))
			{
				ilg.Emit(OpCodes.Conv_I8);
				fieldType = typeof(long);
			}
			return fieldType;
		}

		/// <summary>
		/// Emits one function argument and returns its type. It mirrors CompileChild but also
		/// accepts int literals, and it refuses a DotDot range node, because a range is only taken
		/// on the right of In. Literals that IL cannot hold directly (dates, times, addresses and
		/// subnets) are read from constructor-initialized fields through the caches.
		/// </summary>
		protected static Type CompileParam(object value)
		{
			Type retType = null;
			if (value is CupField)
			{
				retType = CompileField((CupField)value);
			}
			else if (value is CupFunction)
			{
				CompileChild(value, out retType);
			}
			else if (value is FilterNode)
			{
				// A range such as 1..5 inside a function call is rejected before any IL is emitted
				// for it.
				if (((FilterNode)value).op == CupSymbol.DotDot)
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.RangesNotValidParam"]);
				}
				CompileNode((FilterNode)value, out retType);
			}
			else
			{
				// For a plain literal, the literal's own runtime type becomes the argument type.
				retType = value.GetType();
				if (value is string)
				{
					ilg.Emit(OpCodes.Ldstr, activeModule.GetStringConstant((string)value).Token);
				}
				else if (value is int)
				{
					ilg.Emit(OpCodes.Ldc_I4, (int)value);
				}
				else if (value is long)
				{
					ilg.Emit(OpCodes.Ldc_I8, (long)value);
				}
				else if (value is double)
				{
					ilg.Emit(OpCodes.Ldc_R8, (double)value);
				}
				else if (value is bool)
				{
					if ((bool)value)
					{
						ilg.Emit(OpCodes.Ldc_I4_1);
					}
					else
					{
						ilg.Emit(OpCodes.Ldc_I4_0);
					}
				}
				else if (value is DateTime)
				{
					// Pushes this and then loads the cached field. The value was parsed from its
					// ToString form in the constructor, so a DateTime must survive that ToString
					// and Parse round trip under the current culture.
					ilg.Emit(OpCodes.Ldarg_0);
					ilg.Emit(OpCodes.Ldfld, dateCache.Resolve(value.ToString()));
				}
				else if (value is TimeSpan)
				{
					ilg.Emit(OpCodes.Ldarg_0);
					ilg.Emit(OpCodes.Ldfld, timeCache.Resolve(value.ToString()));
				}
				else if (value is IPAddress)
				{
					ilg.Emit(OpCodes.Ldarg_0);
					ilg.Emit(OpCodes.Ldfld, ipCache.Resolve(value.ToString()));
				}
				else if (value is Subnet)
				{
					ilg.Emit(OpCodes.Ldarg_0);
					ilg.Emit(OpCodes.Ldfld, subnetCache.Resolve(value.ToString()));
				}
				else
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.UnrecognisedTypeForParam", value.GetType().Name));
				}
			}
			return retType;
		}

		/// <summary>
		/// Emits any operand of a node (a literal, a field path, a function call, a constant range
		/// or a nested node) and reports the type it leaves on the stack. A Regex operand pushes
		/// nothing, because the Like case in CompileNode reads node.o2 itself. An int literal is
		/// not matched by any branch here and reaches the final exception, while CompileParam does
		/// accept it.
		/// </summary>
		protected static void CompileChild(object value, out Type childType)
		{
			childType = value.GetType();
			if (value is long)
			{
				ilg.Emit(OpCodes.Ldc_I8, (long)value);
			}
			else if (value is double)
			{
				ilg.Emit(OpCodes.Ldc_R8, (double)value);
			}
			else if (value is bool)
			{
				if ((bool)value)
				{
					ilg.Emit(OpCodes.Ldc_I4_1);
				}
				else
				{
					ilg.Emit(OpCodes.Ldc_I4_0);
				}
			}
			else if (value is string)
			{
				ilg.Emit(OpCodes.Ldstr, activeModule.GetStringConstant((string)value).Token);
			}
			else if (value is DateTime)
			{
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, dateCache.Resolve(value.ToString()));
			}
			else if (value is TimeSpan)
			{
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, timeCache.Resolve(value.ToString()));
			}
			else if (value is CupField)
			{
				childType = CompileField((CupField)value);
			}
			else if (value is Regex)
			{
				// Handled externally.
			}
			else if (value is IPAddress)
			{
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, ipCache.Resolve(value.ToString()));
			}
			else if (value is Subnet)
			{
				ilg.Emit(OpCodes.Ldarg_0);
				ilg.Emit(OpCodes.Ldfld, subnetCache.Resolve(value.ToString()));
			}
			else if (value is CupFunction)
			{
				CupFunction func = (CupFunction)value;
				// A function node is read as a range of its arguments. The argument types are
				// computed with FunctionParser.Verify before any argument is emitted, so the
				// overload can be chosen first.
				CupRange range = (CupRange)value;
				Type[] types = new Type[range.Count];
				for (int cnt = 0; cnt < range.Count; cnt++)
				{
					types[cnt] = FunctionParser.Verify(range[cnt], inputType, binder);
				}
				// IIF is compiled inline instead of through the binder, so only the chosen branch
				// runs. It needs exactly three arguments, a bool condition and identical branch
				// types. Example: for iif(x > 5, 1, 2), x > 5 is stored in bool03. A true value
				// jumps to label1 and evaluates 1; otherwise 2 is evaluated. Either result is
				// stored in out1, then loaded.
				if (func.Name.ToLower() == "iif")
				{
					if (types.Length != 3)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.FunctionNotFound", "IIF"));
					}
					if (types[0] != typeof(bool))
					{
						throw new InvalidOperationException("IIF cannot be called with non-boolean condition");
					}
					if (types[1] != types[2])
					{
						throw new InvalidOperationException("IIF cannot be called with incompatible return types '" + types[1].Name + "' and '" + types[2].Name + "'");
					}
					childType = types[1];
					// 	Emit code for condition as "bool03"
					// 	If bool03 then jump to label1
					// 	out1 = p_v3
					// 	jmp label2
					// label1 :
					// 	out1 = p_v2
					// label2
					// 	return out1

					LocalBuilder bool03 = ilg.DeclareLocal(typeof(Boolean));
					// The result goes through a local so that both branches meet at label2 with
					// the same stack shape.
					LocalBuilder out1 = ilg.DeclareLocal(childType);

					CompileParam(range[0]);
					ilg.Emit(OpCodes.Stloc, bool03);

					Label label1 = ilg.DefineLabel();
					Label label2 = ilg.DefineLabel();

					ilg.Emit(OpCodes.Ldloc, bool03);
					ilg.Emit(OpCodes.Brtrue, label1);
					CompileParam(range[2]);
					ilg.Emit(OpCodes.Stloc, out1);
					ilg.Emit(OpCodes.Br, label2);
					ilg.MarkLabel(label1);
					CompileParam(range[1]);
					ilg.Emit(OpCodes.Stloc, out1);
					ilg.MarkLabel(label2);
					ilg.Emit(OpCodes.Ldloc, out1);
					if (childType == typeof(int))
					{
						ilg.Emit(OpCodes.Conv_I8);
						childType = typeof(long);
					}
				}
				else
				{
					// Any other name is resolved by the binder using the argument types;
					// DefaultBinder looks it up among FilterUtils' public static methods.
					MethodInfo method = binder.GetFunction(func.Name, types);
					if (method != null)
					{
						ParameterInfo[] paramInfos = method.GetParameters();
						childType = method.ReturnType;
						// Arguments are pushed in order. A value-type argument passed to an object
						// parameter is boxed, because IL does not box implicitly. Example: a long
						// passed to Select(object) gets a Box of Int64.
						for (int cnt = 0; cnt < range.Count; cnt++)
						{
							CompileParam(range[cnt]);
							if (types[cnt].IsValueType && paramInfos[cnt].ParameterType == typeof(object))
							{
								ilg.Emit(OpCodes.Box, types[cnt]);
							}
						}
						if (method.IsStatic)
						{
							ilg.Emit(OpCodes.Call, method);
						}
						else
						{
							ilg.Emit(OpCodes.Callvirt, method);
						}
						// An int result becomes long here too, so Length(s) leaves a long on the
						// stack.
						if (childType == typeof(int))
						{
							ilg.Emit(OpCodes.Conv_I8);
							childType = typeof(long);
						}
					}
					else
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.FunctionNotFound", func.Name));
					}
				}
			}
			else if (value is CupRange)
			{
				// A constant range becomes an array. The element type is taken from the first
				// element, so every later element must unbox to that same type or the cast throws
				// while compiling. Example: a range of three longs emits new long[3] and three
				// element stores that run on every Execute. A string range is built once in the
				// constructor and only loaded here.
				CupRange range = (CupRange)value;
				if (range.Count == 0)
				{
					// An empty range compiles to an empty object array.
					ilg.Emit(OpCodes.Ldc_I4_0);
					ilg.Emit(OpCodes.Newarr, typeof(object));
					childType = typeof(object[]);
				}
				else
				{
					Type elementType = range[0].GetType();
					Type arrayType = elementType.MakeArrayType();
					if (elementType != typeof(string) && elementType != typeof(int) && elementType != typeof(long))
					{
						throw new InvalidOperationException("Unsupported element type for range: " + elementType.Name);
					}
					if (elementType == typeof(string))
					{
						FieldBuilder resourceField;
						CompileStringRangeLoadArray(range, out resourceField);
						ilg.Emit(OpCodes.Ldarg_0);
						ilg.Emit(OpCodes.Ldfld, resourceField);
					}
					else
					{
						LocalBuilder array = ilg.DeclareLocal(arrayType);
						ilg.Emit(OpCodes.Ldc_I4, range.Count);
						ilg.Emit(OpCodes.Newarr, elementType);
						ilg.Emit(OpCodes.Stloc, array);
						for (int cnt = 0; cnt < range.Count; cnt++)
						{
							ilg.Emit(OpCodes.Ldloc, array);
							ilg.Emit(OpCodes.Ldc_I4, cnt);
							if (elementType == typeof(int))
							{
								ilg.Emit(OpCodes.Ldc_I4, (int)range[cnt]);
							}
							else if (elementType == typeof(long))
							{
								ilg.Emit(OpCodes.Ldc_I8, (long)range[cnt]);
							}
							ilg.Emit(OpCodes.Stelem, elementType);
						}
						ilg.Emit(OpCodes.Ldloc, array);
					}
					childType = arrayType;
				}
			}
			else if (value is FilterNode)
			{
				CompileNode((FilterNode)value, out childType);
			}
			else
			{
				throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.UnexpectedNodeType", value.GetType().Name));
			}
		}

		/// <summary>
		/// Defines a string[] field for the range, stores the strings in StringRangeData under a
		/// fresh GUID key, and appends the constructor code this.field = StringRangeData.Get(key).
		/// The array is thus shared by reference rather than embedded in IL. A nested node or a
		/// non-string element throws. The method also sets currentRangeGuid, which the hashtable
		/// variant uses for its own field name.
		/// </summary>
		private static FieldBuilder CompileStringRangeConstruct(CupRange range)
		{
			// The "n" format gives 32 hex digits without hyphens, so the key can be appended to a
			// field name.
			currentRangeGuid = Guid.NewGuid().ToString("n");
			string name = "strings_range" + currentRangeGuid; 
			FieldBuilder resourceField = type.DefineField(name, typeof(string[]), FieldAttributes.Private);
			List<string> data = new List<string>();
			for (int cnt = 0; cnt < range.Count; cnt++)
			{
				if (range[cnt] is string)
				{
					data.Add((string)range[cnt]);
				}
				else if (range[cnt] is FilterNode)
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.RangesNotSupportedForStrings"]);
				}
				else
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
				}
			}
			FilterCompiler.StringRangeData.Set(currentRangeGuid, data.ToArray());

			// Generate code for constructor to build this range of strings
			MethodInfo resolveMethod = typeof(FilterCompiler.StringRangeData).GetMethod("Get", new Type[]{typeof(string)});
			cilg.Emit(OpCodes.Ldarg_0);
			cilg.Emit(OpCodes.Ldstr, activeModule.GetStringConstant(currentRangeGuid).Token);
			cilg.Emit(OpCodes.Call, resolveMethod);
			cilg.Emit(OpCodes.Stfld, resourceField);
			return resourceField;
		}

		/// <summary>
		/// Appends constructor code that pushes element index of the range array; only the
		/// hashtable builder uses it.
		/// </summary>
		private static void CompileStringRangeGet(FieldBuilder resourceField, int index)
		{
			cilg.Emit(OpCodes.Ldarg_0);
			cilg.Emit(OpCodes.Ldfld, resourceField);
			cilg.Emit(OpCodes.Ldc_I4, index);
			cilg.Emit(OpCodes.Ldelem, typeof(string));
		}

		private static void CompileStringRangeLoadArray(CupRange range, out FieldBuilder arrayField)
		{
			arrayField = CompileStringRangeConstruct(range);
		}

		/// <summary>
		/// Builds a Hashtable in the constructor whose keys are the lower-cased range strings, so
		/// In can test membership with one Contains call. Duplicates are dropped while compiling,
		/// because Hashtable.Add throws on a repeated key. Example: ("Mail", "MAIL", "web") adds
		/// the keys mail and web. The index passed to CompileStringRangeGet is the element's
		/// original position, which matches the array because the array was filled in the same
		/// order.
		/// </summary>
		private static void CompileStringRangeLoadHashtable(CupRange range, out FieldBuilder hashField)
		{
			FieldBuilder resourceField = CompileStringRangeConstruct(range);

			hashField = type.DefineField("stringhash_" + currentRangeGuid, typeof(Hashtable), FieldAttributes.Private);
			cilg.Emit(OpCodes.Ldarg_0);
			cilg.Emit(OpCodes.Newobj, typeof(Hashtable).GetConstructor(Type.EmptyTypes));
			cilg.Emit(OpCodes.Stfld, hashField);

			Dictionary<string, string> values = new Dictionary<string,string>();
			for (int cnt = 0; cnt < range.Count; cnt++)
			{
				if (range[cnt] is string)
				{
					string value = ((string)range[cnt]).ToLower();
					if (!values.ContainsKey(value)) // Ignore duplicates
					{
						values.Add(value, null);
						cilg.Emit(OpCodes.Ldarg_0);
						cilg.Emit(OpCodes.Ldfld, hashField);
						CompileStringRangeGet(resourceField, cnt);
						cilg.Emit(OpCodes.Call, typeof(string).GetMethod("ToLower", Type.EmptyTypes));
						cilg.Emit(OpCodes.Ldnull);
						cilg.Emit(OpCodes.Call, typeof(Hashtable).GetMethod("Add", new Type[]{typeof(object), typeof(object)}));
					}
				}
				else if (range[cnt] is FilterNode)
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.RangesNotSupportedForStrings"]);
				}
				else
				{
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
				}
			}
		}

		#endregion
		#region EMIT

		/// <summary>
		/// Emits one unary or binary node and reports its result type. The left operand is emitted
		/// first, then the right, then the operator. In, Like and an address Eq against a Subnet
		/// are the exceptions: they read node.o2 themselves instead of pushing it. Numeric operands
		/// are promoted to float or double when the other side is one. For bool And and Or, the
		/// right side is skipped once the left value decides the result.
		/// </summary>
		protected static void CompileNode(FilterNode node, out Type returnType)
		{
			Type leftType = null;
			Type rightType = null;
			returnType = null;
			
			// Marked at the very end; the short-circuit path jumps here with its result already on
			// the stack.
			Label done = ilg.DefineLabel();
			// Not has a single operand, held in o2, which the code below compiles as the right
			// side.
			if (node.op != CupSymbol.Not)
			{
				CompileChild(node.o1, out leftType);
				LocalBuilder condition = null;
				Label lazyLabel = new Label();
				Label trueLabel = new Label();
				// Short-circuit for And: the left value is saved in a local, and a false value
				// jumps to lazyLabel. Example: for false AND x, the stack holds false at done and
				// x is never evaluated.
				if (leftType == typeof(bool) && node.op == CupSymbol.And)
				{
					condition = ilg.DeclareLocal(typeof(bool));
					lazyLabel = ilg.DefineLabel();
					ilg.Emit(OpCodes.Stloc, condition);
					ilg.Emit(OpCodes.Ldloc, condition);
					ilg.Emit(OpCodes.Brfalse, lazyLabel);
				}
				else if (leftType == typeof(bool) && node.op == CupSymbol.Or)
				{
					// Or mirrors And: a true left value jumps away and leaves true as the result.
					condition = ilg.DeclareLocal(typeof(bool));
					lazyLabel = ilg.DefineLabel();
					ilg.Emit(OpCodes.Stloc, condition);
					ilg.Emit(OpCodes.Ldloc, condition);
					ilg.Emit(OpCodes.Brtrue, lazyLabel);
				}
				else
				{
					condition = null;
				}
				// Both paths push the saved left value again. The fall-through path branches to
				// trueLabel to evaluate the right side and apply the operator; the lazy path jumps
				// straight to done.
				if (condition != null)
				{
					trueLabel = ilg.DefineLabel();
					ilg.Emit(OpCodes.Ldloc, condition);
					ilg.Emit(OpCodes.Br, trueLabel);
					ilg.MarkLabel(lazyLabel);
					ilg.Emit(OpCodes.Ldloc, condition);
					ilg.Emit(OpCodes.Br, done);
					ilg.MarkLabel(trueLabel);
				}
			}
			// The right type is predicted before the right side is emitted, because an integer
			// left value still on top of the stack can only be converted now. Once the right value
			// is pushed it is too late. When no promotion applies, the prediction is dropped and
			// CompileChild supplies the real type.
			rightType = FunctionParser.Verify(node.o2, inputType, binder);
			if (rightType == typeof(float) && (leftType == typeof(int) || leftType == typeof(long)))
			{
				// Promote the integer left hand side to float
				ilg.Emit(OpCodes.Conv_R4);
				leftType = typeof(float);
			}
			else if (rightType == typeof(double) && (leftType == typeof(int) || leftType == typeof(long) || leftType == typeof(float)))
			{
				// Promote the left hand side to double
				ilg.Emit(OpCodes.Conv_R8);
				leftType = typeof(double);
			}
			else
			{
				rightType = null;
			}
			// In, Like and an address compared for equality with a Subnet handle node.o2
			// themselves, so it is not pushed here; for them, rightType keeps its value from the
			// promotion step.
			if (node.op != CupSymbol.In
				&& node.op != CupSymbol.Like
				&& (!(leftType == typeof(IPAddress) || leftType == typeof(IPv4)) || node.op != CupSymbol.Eq || !(node.o2 is Subnet)))
			{
				CompileChild(node.o2, out rightType);
			}
			// The right value is on top now, so promoting it is a single conversion. Example: for
			// 2.5 > 3 the left double is emitted, then 3 as a long followed by Conv_R8, and two
			// doubles are compared.
			if (leftType == typeof(float) && (rightType == typeof(int) || rightType == typeof(long)))
			{
				// Promote the integer right hand side to float
				ilg.Emit(OpCodes.Conv_R4);
				rightType = typeof(float);
			}
			else if (leftType == typeof(double) && (rightType == typeof(int) || rightType == typeof(long) || rightType == typeof(float)))
			{
				// Promote the right hand side to double
				ilg.Emit(OpCodes.Conv_R8);
				rightType = typeof(double);
			}

			// True when either side is an array type.
			bool isLeftTypeArray = leftType != null && leftType.IsArray || rightType != null && rightType.IsArray;
			bool isStringOperation = leftType == typeof(string) || rightType == typeof(string) || leftType == typeof(Regex) || rightType == typeof(Regex);
			bool isAddressOperation = leftType == typeof(IPAddress) || leftType == typeof(IPv4) || leftType == typeof(Subnet);
			bool isDateOperation = leftType == typeof(DateTime) || rightType == typeof(DateTime) || leftType == typeof(TimeSpan) || rightType == typeof(TimeSpan);
			bool isBoolOperation = leftType == typeof(bool) || rightType == typeof(bool);
			// An address equal to a Subnet is rewritten to In, so it means membership. This
			// assigns node.op, so the tree passed in keeps In afterwards.
			if (leftType == typeof(IPAddress) || leftType == typeof(IPv4))
			{
				if (node.op == CupSymbol.Eq && node.o2 is Subnet)
				{
					node.op = CupSymbol.In;
				}
			}
			switch (node.op)
			{
				// The logical operators combine the 0/1 values bitwise; after a short-circuit jump
				// the operator is skipped.
				case CupSymbol.Or:
					ilg.Emit(OpCodes.Or);
					returnType = typeof(bool);
					break;
				case CupSymbol.Xor:
					ilg.Emit(OpCodes.Xor);
					returnType = typeof(bool);
					break;
				case CupSymbol.And:
					ilg.Emit(OpCodes.And);
					returnType = typeof(bool);
					break;
				// Compares the operand with 0, which turns 1 into 0 and 0 into 1.
				case CupSymbol.Not:
					ilg.Emit(OpCodes.Ldc_I4_0);
					ilg.Emit(OpCodes.Ceq);
					returnType = typeof(bool);
					break;
				case CupSymbol.Eq:
				case CupSymbol.NE:
					returnType = typeof(bool);
					// Both values are popped into locals so that this can be pushed beneath them
					// for the instance call. The right value is on top, so it is stored first. The
					// AnyEqual overload is chosen by the exact left and right types.
					if (isLeftTypeArray)
					{
						// Arrays are compared by value through Filter.AnyEqual
						LocalBuilder rightLocal = ilg.DeclareLocal(typeof(object));
						LocalBuilder leftLocal = ilg.DeclareLocal(typeof(object));
						ilg.Emit(OpCodes.Stloc, rightLocal);
						ilg.Emit(OpCodes.Stloc, leftLocal);
						ilg.Emit(OpCodes.Ldarg_0);
						ilg.Emit(OpCodes.Ldloc, leftLocal);
						ilg.Emit(OpCodes.Ldloc, rightLocal);
						ilg.Emit(OpCodes.Callvirt, typeof(Filter).GetMethod("AnyEqual", new Type[]{leftType, rightType}));
					}
					else if (isStringOperation)
					{
						// Equality ignores case: String.Compare with OrdinalIgnoreCase returns 0
						// for a match, and ceq against 0 turns that into a bool.
						ilg.Emit(OpCodes.Ldc_I4, (int)System.StringComparison.OrdinalIgnoreCase);
						ilg.Emit(OpCodes.Call, typeof(String).GetMethod("Compare", new Type[]{typeof(string), typeof(string), typeof(StringComparison)}));
						ilg.Emit(OpCodes.Ldc_I4_0);
						ilg.Emit(OpCodes.Ceq);
					}
					else if (isAddressOperation)
					{
						// Uses the same reordering as for arrays; the Filter.Equals overloads
						// cover IPAddress, IPv4 and IPv6 combinations.
						LocalBuilder rightLocal = ilg.DeclareLocal(typeof(object));
						LocalBuilder leftLocal = ilg.DeclareLocal(typeof(object));
						ilg.Emit(OpCodes.Stloc, rightLocal);
						ilg.Emit(OpCodes.Stloc, leftLocal);
						ilg.Emit(OpCodes.Ldarg_0);
						ilg.Emit(OpCodes.Ldloc, leftLocal);
						ilg.Emit(OpCodes.Ldloc, rightLocal);
						ilg.Emit(OpCodes.Callvirt, typeof(Filter).GetMethod("Equals", new Type[]{leftType, rightType}));
					}
					else if (isBoolOperation)
					{
						ilg.Emit(OpCodes.Ceq);
					}
					else if (isDateOperation)
					{
						// DateTime or TimeSpan equality needs the same type on both sides; mixing
						// them throws.
						if (leftType == rightType)
						{
							// A midnight literal on the left makes the comparison date-only: the
							// field value on top of the stack is replaced by its Date. Example: a
							// field at 14:30 on some day equals a midnight literal of that day.
							if (node.o1 is DateTime && node.o2 is CupField)
							{
								if (!HasTime((DateTime)node.o1))
								{
									// Truncate right hand side to date only by calling get_Date()
									LocalBuilder dt = ilg.DeclareLocal(typeof(DateTime));
									ilg.Emit(OpCodes.Stloc, dt);
									ilg.Emit(OpCodes.Ldloca, dt);
									ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
								}
							}
							else if (node.o1 is CupField && node.o2 is DateTime)
							{
								// With the literal on the right, the right value is parked and the
								// left field value is truncated through its address. The literal
								// is then pushed back, so the order stays left, right.
								if (!HasTime((DateTime)node.o2))
								{
									// Truncate left hand side to date only by calling get_Date()
									LocalBuilder rhs = ilg.DeclareLocal(typeof(DateTime));
									ilg.Emit(OpCodes.Stloc, rhs);
									LocalBuilder lhs = ilg.DeclareLocal(typeof(DateTime));
									ilg.Emit(OpCodes.Stloc, lhs);
									ilg.Emit(OpCodes.Ldloca, lhs);
									ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
									ilg.Emit(OpCodes.Ldloc, rhs);
								}
							}
							ilg.Emit(OpCodes.Call, leftType.GetMethod("op_Equality"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
						}
					}
					else
					{
						ilg.Emit(OpCodes.Ceq);
					}
					// NE is Eq followed by a comparison with 0.
					if (node.op == CupSymbol.NE)
					{
						ilg.Emit(OpCodes.Ldc_I4_0);
						ilg.Emit(OpCodes.Ceq);
					}
					break;
				// Ordering is refused for strings, addresses and bools. Dates of the same type use
				// op_LessThan with the same midnight truncation as Eq. A DateTime against a
				// TimeSpan compares the DateTime's TimeOfDay with the span. Example: a field at
				// 09:15 LT 10:00:00 compares 09:15 with 10:00 and gives true.
				case CupSymbol.LT:
					returnType = typeof(bool);
					if (isStringOperation || isAddressOperation || isBoolOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
					}
					else if (isDateOperation)
					{
						if (leftType == rightType)
						{
							if (leftType == typeof(DateTime))
							{
								if (node.o1 is DateTime && node.o2 is CupField)
								{
									if (!HasTime((DateTime)node.o1))
									{
										// Truncate right hand side to date only by calling get_Date()
										LocalBuilder dt = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, dt);
										ilg.Emit(OpCodes.Ldloca, dt);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
									}
								}
								else if (node.o1 is CupField && node.o2 is DateTime)
								{
									if (!HasTime((DateTime)node.o2))
									{
										// Truncate left hand side to date only by calling get_Date()
										LocalBuilder rightLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, rightLocal);
										LocalBuilder leftLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, leftLocal);
										ilg.Emit(OpCodes.Ldloca, leftLocal);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
										ilg.Emit(OpCodes.Ldloc, rightLocal);
									}
								}
							}
							ilg.Emit(OpCodes.Call, leftType.GetMethod("op_LessThan"));
						}
						else if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							// Reorders the stack so the DateTime, which sits below the TimeSpan,
							// can be turned into its TimeOfDay before the TimeSpan is pushed back
							// on top.
							LocalBuilder t = ilg.DeclareLocal(typeof(System.TimeSpan));
							ilg.Emit(OpCodes.Stloc, t);
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Ldloc, t);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_LessThan"));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.DateTime))
						{
							// Here the DateTime is already on top, so it is converted in place.
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_LessThan"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
						}
					}
					else
					{
						// Integers were widened to long and mixed floating kinds were promoted
						// above, so clt sees one numeric type on both sides.
						ilg.Emit(OpCodes.Clt);
					}
					break;
				// Same layout as LT, using the less-than-or-equal operators.
				case CupSymbol.LE:
					returnType = typeof(bool);
					if (isStringOperation || isAddressOperation || isBoolOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
					}
					else if (isDateOperation)
					{
						if (leftType == rightType)
						{
							if (leftType == typeof(DateTime))
							{
								if (node.o1 is DateTime && node.o2 is CupField)
								{
									if (!HasTime((DateTime)node.o1))
									{
										// Truncate right hand side to date only by calling get_Date()
										LocalBuilder dt = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, dt);
										ilg.Emit(OpCodes.Ldloca, dt);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
									}
								}
								else if (node.o1 is CupField && node.o2 is DateTime)
								{
									if (!HasTime((DateTime)node.o2))
									{
										// Truncate left hand side to date only by calling get_Date()
										LocalBuilder rightLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, rightLocal);
										LocalBuilder leftLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, leftLocal);
										ilg.Emit(OpCodes.Ldloca, leftLocal);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
										ilg.Emit(OpCodes.Ldloc, rightLocal);
									}
								}
							}
							ilg.Emit(OpCodes.Call, leftType.GetMethod("op_LessThanOrEqual"));
						}
						else if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							LocalBuilder t = ilg.DeclareLocal(typeof(System.TimeSpan));
							ilg.Emit(OpCodes.Stloc, t);
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Ldloc, t);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_LessThanOrEqual"));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.DateTime))
						{
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_LessThanOrEqual"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
						}
					}
					else
					{
						// Less-or-equal is computed as not greater: cgt, then a comparison with 0.
						// Example: for 3 <= 3, cgt gives 0, and 0 == 0 gives 1.
						ilg.Emit(OpCodes.Cgt);
						ilg.Emit(OpCodes.Ldc_I4_0);
						ilg.Emit(OpCodes.Ceq);
					}
					break;
				// Same layout as LT, using the greater-than operators.
				case CupSymbol.GT:
					returnType = typeof(bool);
					if (isStringOperation || isAddressOperation || isBoolOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
					}
					else if (isDateOperation)
					{
						if (leftType == rightType)
						{
							if (leftType == typeof(DateTime))
							{
								if (node.o1 is DateTime && node.o2 is CupField)
								{
									if (!HasTime((DateTime)node.o1))
									{
										// Truncate right hand side to date only by calling get_Date()
										LocalBuilder dt = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, dt);
										ilg.Emit(OpCodes.Ldloca, dt);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
									}
								}
								else if (node.o1 is CupField && node.o2 is DateTime)
								{
									if (!HasTime((DateTime)node.o2))
									{
										// Truncate left hand side to date only by calling get_Date()
										LocalBuilder rightLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, rightLocal);
										LocalBuilder leftLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, leftLocal);
										ilg.Emit(OpCodes.Ldloca, leftLocal);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
										ilg.Emit(OpCodes.Ldloc, rightLocal);
									}
								}
							}
							ilg.Emit(OpCodes.Call, leftType.GetMethod("op_GreaterThan"));
						}
						else if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							LocalBuilder t = ilg.DeclareLocal(typeof(System.TimeSpan));
							ilg.Emit(OpCodes.Stloc, t);
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Ldloc, t);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_GreaterThan"));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.DateTime))
						{
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_GreaterThan"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
						}
					}
					else
					{
						ilg.Emit(OpCodes.Cgt);
					}
					break;
				// Same layout as LT, using the greater-than-or-equal operators.
				case CupSymbol.GE:
					returnType = typeof(bool);
					if (isStringOperation || isAddressOperation || isBoolOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
					}
					else if (isDateOperation)
					{
						if (leftType == rightType)
						{
							if (leftType == typeof(DateTime))
							{
								if (node.o1 is DateTime && node.o2 is CupField)
								{
									if (!HasTime((DateTime)node.o1))
									{
										// Truncate right hand side to date only by calling get_Date()
										LocalBuilder dt = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, dt);
										ilg.Emit(OpCodes.Ldloca, dt);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
									}
								}
								else if (node.o1 is CupField && node.o2 is DateTime)
								{
									if (!HasTime((DateTime)node.o2))
									{
										// Truncate left hand side to date only by calling get_Date()
										LocalBuilder rightLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, rightLocal);
										LocalBuilder leftLocal = ilg.DeclareLocal(typeof(DateTime));
										ilg.Emit(OpCodes.Stloc, leftLocal);
										ilg.Emit(OpCodes.Ldloca, leftLocal);
										ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("get_Date"));
										ilg.Emit(OpCodes.Ldloc, rightLocal);
									}
								}
							}
							ilg.Emit(OpCodes.Call, leftType.GetMethod("op_GreaterThanOrEqual"));
						}
						else if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							LocalBuilder t = ilg.DeclareLocal(typeof(System.TimeSpan));
							ilg.Emit(OpCodes.Stloc, t);
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Ldloc, t);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_GreaterThanOrEqual"));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.DateTime))
						{
							LocalBuilder dt = ilg.DeclareLocal(typeof(System.DateTime));
							ilg.Emit(OpCodes.Stloc, dt);
							ilg.Emit(OpCodes.Ldloca, dt);
							ilg.Emit(OpCodes.Callvirt, typeof(System.DateTime).GetMethod("get_TimeOfDay"));
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_GreaterThanOrEqual"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.TypeComparisonNotAllowed", leftType.Name, rightType.Name));
						}
					}
					else
					{
						// Greater-or-equal is computed as not less: clt, then a comparison with 0.
						ilg.Emit(OpCodes.Clt);
						ilg.Emit(OpCodes.Ldc_I4_0);
						ilg.Emit(OpCodes.Ceq);
					}
					break;
				// Only the left value is on the stack here; each branch reads node.o2 itself.
				case CupSymbol.In:
					returnType = typeof(bool);
					if (isLeftTypeArray && leftType == typeof(System.String[]) && node.o2 is CupRange)
					{
						// Optimized version for a string[] compared against a string[] constant range
						// we don't have to worry about any expressions and we don't actually want a collection test
						// so we do hard array comparison and test if they are equal.
						LocalBuilder rightLocal = ilg.DeclareLocal(typeof(System.String[]));
						// The left string[] is parked so that this can go beneath it. The result
						// is true when the left array and the constant range share any string,
						// ignoring case.
						ilg.Emit(OpCodes.Stloc, rightLocal);
						FieldBuilder strRange;
						CompileStringRangeLoadArray((CupRange)node.o2, out strRange);
						ilg.Emit(OpCodes.Ldarg_0);
						ilg.Emit(OpCodes.Ldloc, rightLocal);
						ilg.Emit(OpCodes.Ldarg_0);
						ilg.Emit(OpCodes.Ldfld, strRange);
						ilg.Emit(OpCodes.Callvirt, typeof(Filter).GetMethod("AnyEqual", new Type[]{typeof(string[]), typeof(string[])}));
					}
					else if (isStringOperation)
					{
						if (rightType == typeof(System.String))
						{
							// Lower-cases both stacked strings and gives true when the value that
							// was on top contains the one below it. IndexOf returns -1 only when
							// the text is not found, so cgt against -1 turns the index into a
							// bool.
							LocalBuilder t = ilg.DeclareLocal(typeof(System.String));
							LocalBuilder t2 = ilg.DeclareLocal(typeof(System.String));
							ilg.Emit(OpCodes.Callvirt, typeof(System.String).GetMethod("ToLower", Type.EmptyTypes));
							ilg.Emit(OpCodes.Stloc, t2);
							ilg.Emit(OpCodes.Callvirt, typeof(System.String).GetMethod("ToLower", Type.EmptyTypes));
							ilg.Emit(OpCodes.Stloc, t);
							ilg.Emit(OpCodes.Ldloc, t2);
							ilg.Emit(OpCodes.Ldloc, t);
							ilg.Emit(OpCodes.Callvirt, typeof(System.String).GetMethod("IndexOf", new Type[]{typeof(string)}));
							ilg.Emit(OpCodes.Ldc_I4_M1);
							ilg.Emit(OpCodes.Cgt);
						}
						else if (node.o2 is CupRange)
						{
							LocalBuilder tmp = ilg.DeclareLocal(typeof(string));

							// Example: a value of Mail in ("mail", "web") is lower-cased to mail,
							// and Contains finds it.
							ilg.Emit(OpCodes.Stloc, tmp);
							// Turn range into a lower-cased hashtable built in the constructor
							FieldBuilder hashField;
							CompileStringRangeLoadHashtable((CupRange)node.o2, out hashField);
							ilg.Emit(OpCodes.Ldarg_0);
							ilg.Emit(OpCodes.Ldfld, hashField);
							ilg.Emit(OpCodes.Ldloc, tmp);
							ilg.Emit(OpCodes.Call, typeof(System.String).GetMethod("ToLower", Type.EmptyTypes));
							ilg.Emit(OpCodes.Call, typeof(Hashtable).GetMethod("Contains", new Type[]{typeof(object)}));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedO2TypeOnIn"]);
						}
					}
					else if (isAddressOperation)
					{
						if (node.o2 is Subnet)
						{
							// The left address is parked so that the cached subnet can be pushed
							// first as the Contains target.
							LocalBuilder temp = ilg.DeclareLocal(typeof(object));
							ilg.Emit(OpCodes.Stloc, temp);
							ilg.Emit(OpCodes.Ldarg_0);
							ilg.Emit(OpCodes.Ldfld, subnetCache.Resolve(node.o2.ToString()));
							ilg.Emit(OpCodes.Ldloc, temp);
							ilg.Emit(OpCodes.Callvirt, typeof(Subnet).GetMethod("Contains", new Type[]{leftType}));
						}
						else if (node.o2 is CupRange)
						{
							LocalBuilder temp = ilg.DeclareLocal(typeof(object));
							ilg.Emit(OpCodes.Stloc, temp);
							CupRange range = (CupRange)node.o2;
							for (int cnt = 0; cnt < range.Count; cnt++)
							{
								if (range[cnt] is IPAddress)
								{ 
									ilg.Emit(OpCodes.Ldarg_0);
									ilg.Emit(OpCodes.Ldfld, ipCache.Resolve(range[cnt].ToString()));
									ilg.Emit(OpCodes.Ldloc, temp);
									// IPHelper.Equals is static, so it is called with call and no
									// this reference is needed.
									ilg.Emit(OpCodes.Call, typeof(IPHelper).GetMethod("Equals", new Type[]{typeof(IPAddress), typeof(IPAddress)}));
								}
								else if (range[cnt] is IPAddress || range[cnt] is IPv4)
								{
									ilg.Emit(OpCodes.Ldarg_0);
									ilg.Emit(OpCodes.Ldfld, ipCache.Resolve(range[cnt].ToString()));
									ilg.Emit(OpCodes.Ldloc, temp);
									ilg.Emit(OpCodes.Call, typeof(IPHelper).GetMethod("Equals", new Type[]{typeof(IPAddress), typeof(IPAddress)}));
								}
								else if (range[cnt] is Subnet)
								{
									ilg.Emit(OpCodes.Ldarg_0);
									ilg.Emit(OpCodes.Ldfld, subnetCache.Resolve(range[cnt].ToString()));
									ilg.Emit(OpCodes.Ldloc, temp);
									ilg.Emit(OpCodes.Callvirt, typeof(Subnet).GetMethod("Contains", new Type[]{leftType}));
								}
								else if (range[cnt] is FilterNode)
								{
									throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.RangesNotSupportedForAddresses"]);
								}
								else
								{
									throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
								}
								// From the second element on, each result is ORed into the running
								// value; three elements emit t0, t1, Or, t2, Or.
								if (cnt > 0)
								{
									ilg.Emit(OpCodes.Or);
								}
							}
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedO2TypeOnIn"]);
						}
					}
					else if (isBoolOperation)
					{
						if (rightType == typeof(bool))
						{
							ilg.Emit(OpCodes.Ceq);
						}
						else if (node.o2 is CupRange)
						{
							CupRange range = (CupRange)node.o2;
							// Each bool literal is compared with the parked left value.
							LocalBuilder temp = ilg.DeclareLocal(typeof(bool));
							ilg.Emit(OpCodes.Stloc, temp);
							for (int cnt = 0; cnt < range.Count; cnt++)
							{
								if (range[cnt] is bool)
								{
									ilg.Emit(OpCodes.Ldloc, temp);
									if (Convert.ToInt32((bool)range[cnt]) == 0)
									{
										ilg.Emit(OpCodes.Ldc_I4_0);
									}
									else
									{
										ilg.Emit(OpCodes.Ldc_I4_1);
									}
									ilg.Emit(OpCodes.Ceq);
								}
								else if (range[cnt] is FilterNode)
								{
									throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.RangesNotSupportedForBooleans"]);
								}
								else
								{
									throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
								}
								if (cnt > 0)
								{
									ilg.Emit(OpCodes.Or);
								}
							}	
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedO2TypeOnIn"]);
						}						
					}
					else if (isDateOperation)
					{
						if (node.o2 is CupRange)
						{
							// DateTime.Equals is an instance method on a struct, so the local's
							// address is loaded as its target and the cached literal is passed as
							// the argument.
							LocalBuilder temp = ilg.DeclareLocal(typeof(DateTime));
							ilg.Emit(OpCodes.Stloc, temp);
							CupRange range = (CupRange)node.o2;
							for (int cnt = 0; cnt < range.Count; cnt++)
							{
								if (range[cnt] is DateTime)
								{
									ilg.Emit(OpCodes.Ldloca, temp);
									ilg.Emit(OpCodes.Ldarg_0);
									ilg.Emit(OpCodes.Ldfld, dateCache.Resolve(range[cnt].ToString()));
									ilg.Emit(OpCodes.Callvirt, typeof(DateTime).GetMethod("Equals", new Type[]{typeof(DateTime)}));
								}
								else
								{
									throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
								}
								if (cnt > 0)
								{
									ilg.Emit(OpCodes.Or);
								}
							}	
						}
					}
					else if (node.o2 is CupRange)
					{
						// This is a normal value in range test
						// i.e. 1001 in ( 1001, 1002, 1003 )
						// so we just compare them all against the left hand side and or them all together
						CupRange range = (CupRange)node.o2;
						// The range holds long literals and a..b subranges, tested against the
						// left value held as a long. Example: 5 in (1..3, 7) gives (1 <= 5 and 5
						// <= 3) = false, then 5 == 7 = false, so the result is false.
						LocalBuilder temp = ilg.DeclareLocal(typeof(long));
						ilg.Emit(OpCodes.Stloc, temp);
						for (int cnt = 0; cnt < range.Count; cnt++)
						{
							if (range[cnt] is long)
							{
								ilg.Emit(OpCodes.Ldloc, temp);
								ilg.Emit(OpCodes.Ldc_I8, (long)range[cnt]);
								ilg.Emit(OpCodes.Ceq);
							}
							else if (range[cnt] is FilterNode)
							{
								// A subrange is tested as not (low > value) and not (value >
								// high), so both ends are inclusive.
								ilg.Emit(OpCodes.Ldc_I8, (long)((FilterNode)range[cnt]).o1);
								ilg.Emit(OpCodes.Ldloc, temp);
								ilg.Emit(OpCodes.Cgt);
								ilg.Emit(OpCodes.Ldc_I4_0);
								ilg.Emit(OpCodes.Ceq);
								ilg.Emit(OpCodes.Ldloc, temp);
								ilg.Emit(OpCodes.Ldc_I8, (long)((FilterNode)range[cnt]).o2);
								ilg.Emit(OpCodes.Cgt);
								ilg.Emit(OpCodes.Ldc_I4_0);
								ilg.Emit(OpCodes.Ceq);
								ilg.Emit(OpCodes.And);
							}
							else
							{
								throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedTypeInRange"]);
							}
							if (cnt > 0)
							{
								ilg.Emit(OpCodes.Or);
							}
						}
					}
					else
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.UnexpectedO2TypeOnIn"]);
					}
					break;
				// Both forms build one Regex per Like in the constructor, with Compiled and
				// IgnoreCase, and store it in a new regexN field. IsMatch is not anchored, so the
				// test passes when any part of the value fits the pattern.
				case CupSymbol.Like:
					{
						returnType = typeof(bool);
						if (isStringOperation)
						{
							string strRegex;
							if (node.o2 is Regex)
							{
								// A Regex operand is used through its ToString, which returns the
								// pattern text.
								strRegex = node.o2.ToString();
							}
							else
							{
								// Converts a wildcard pattern to a regex: "*" matches any run and
								// "?" any single character. Example: "*.log" becomes ".*\.log".
								// Every other character is escaped first, so it matches itself.
								strRegex = Regex.Escape((string)node.o2).Replace(@"\*", ".*").Replace(@"\?", ".");
							}
							cilg.Emit(OpCodes.Ldarg_0);
							cilg.Emit(OpCodes.Ldstr, activeModule.GetStringConstant(strRegex).Token);
							const int compiled = (int)(RegexOptions.Compiled | RegexOptions.IgnoreCase);
							cilg.Emit(OpCodes.Ldc_I4, compiled);
							cilg.Emit(OpCodes.Newobj, typeof(Regex).GetConstructor(new Type[]{typeof(string), typeof(RegexOptions)}));

							// regexCount numbers the fields within one compiled type, starting
							// from regex1.
							FieldBuilder regexField = type.DefineField("regex" + (regexCount = regexCount + 1), typeof(Regex), FieldAttributes.Private);
							cilg.Emit(OpCodes.Stfld, regexField);

							// The left string is parked so that the Regex field can be pushed
							// first as the IsMatch target.
							LocalBuilder rightLocal = ilg.DeclareLocal(typeof(string));
							ilg.Emit(OpCodes.Stloc, rightLocal);
							ilg.Emit(OpCodes.Ldarg_0);
							ilg.Emit(OpCodes.Ldfld, regexField);
							ilg.Emit(OpCodes.Ldloc, rightLocal);
							ilg.Emit(OpCodes.Callvirt, typeof(Regex).GetMethod("IsMatch", new Type[]{typeof(string)}));
						}
						else if (leftType == typeof(string[]))
						{
							// For a string[] field, the match is true when any element matches,
							// through FilterUtils.RegexMatchArray.
							string strRegex;
							if (node.o2 is Regex)
							{
								strRegex = node.o2.ToString();
							}
							else
							{
								strRegex = Regex.Escape((string)node.o2).Replace(@"\*", ".*").Replace(@"\?", ".");
							}
							cilg.Emit(OpCodes.Ldarg_0);
							cilg.Emit(OpCodes.Ldstr, activeModule.GetStringConstant(strRegex).Token);
							const int compiled = (int)(RegexOptions.Compiled | RegexOptions.IgnoreCase);
							cilg.Emit(OpCodes.Ldc_I4, compiled);
							cilg.Emit(OpCodes.Newobj, typeof(Regex).GetConstructor(new Type[]{typeof(string), typeof(RegexOptions)}));
							
							FieldBuilder regexField = type.DefineField("regex" + (regexCount = regexCount + 1), typeof(Regex), FieldAttributes.Private);
							cilg.Emit(OpCodes.Stfld, regexField);

							LocalBuilder rightLocal = ilg.DeclareLocal(typeof(string[]));
							ilg.Emit(OpCodes.Stloc, rightLocal);
							ilg.Emit(OpCodes.Ldarg_0);
							ilg.Emit(OpCodes.Ldfld, regexField);
							ilg.Emit(OpCodes.Ldloc, rightLocal);
							ilg.Emit(OpCodes.Call, typeof(FilterUtils).GetMethod("RegexMatchArray", new Type[]{typeof(Regex), typeof(string[])}));
						}
						break;
					}
				// Strings are concatenated. DateTime plus TimeSpan and TimeSpan plus TimeSpan use
				// the struct operators, and numbers use add. When the two numeric types differ,
				// the result is reported as long.
				case CupSymbol.Plus:
					if (isStringOperation)
					{
						returnType = typeof(string);
						ilg.Emit(OpCodes.Call, typeof(System.String).GetMethod("Concat", new Type[]{typeof(System.String), typeof(System.String)}));
					}
					else if (isDateOperation)
					{
						if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							returnType = typeof(System.DateTime);
							ilg.Emit(OpCodes.Call, typeof(System.DateTime).GetMethod("op_Addition"));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.TimeSpan))
						{
							returnType = typeof(System.TimeSpan);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_Addition"));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
						}
					}
					else if (isAddressOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer["FilterCompiler.ArithmeticNotSupportedOnAddresses"]);
					}
					else
					{
						if (leftType == rightType)
						{
							returnType = leftType;
						}
						else
						{
							returnType = typeof(long);
						}
						ilg.Emit(OpCodes.Add);
					}
					break;
				// DateTime minus DateTime gives a TimeSpan. The overloads are picked by exact
				// parameter types because DateTime defines two op_Subtraction methods, and a
				// lookup by name alone would be ambiguous.
				case CupSymbol.Minus:
					if (isStringOperation || isAddressOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
					}
					else if (isDateOperation)
					{
						if (leftType == typeof(System.DateTime) && rightType == typeof(System.DateTime))
						{
							returnType = typeof(System.TimeSpan);
							ilg.Emit(OpCodes.Call, typeof(System.DateTime).GetMethod("op_Subtraction", new Type[]{typeof(System.DateTime), typeof(System.DateTime)}));
						}
						else if (leftType == typeof(System.DateTime) && rightType == typeof(System.TimeSpan))
						{
							returnType = typeof(System.DateTime);
							ilg.Emit(OpCodes.Call, typeof(System.DateTime).GetMethod("op_Subtraction", new Type[]{typeof(System.DateTime), typeof(System.TimeSpan)}));
						}
						else if (leftType == typeof(System.TimeSpan) && rightType == typeof(System.TimeSpan))
						{
							returnType = typeof(System.TimeSpan);
							ilg.Emit(OpCodes.Call, typeof(System.TimeSpan).GetMethod("op_Subtraction", new Type[]{typeof(System.TimeSpan), typeof(System.TimeSpan)}));
						}
						else
						{
							throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
						}
					}
					else
					{
						if (leftType == rightType)
						{
							returnType = leftType;
						}
						else
						{
							returnType = typeof(long);
						}
						ilg.Emit(OpCodes.Sub);
					}
					break;
				// Multiplication and division apply to numbers only; date, string and address
				// operands throw.
				case CupSymbol.Mult:
					if (isStringOperation || isAddressOperation || isDateOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
					}
					if (leftType == rightType)
					{
						returnType = leftType;
					}
					else
					{
						returnType = typeof(long);
					}
					ilg.Emit(OpCodes.Mul);
					break;
				case CupSymbol.Divide:
					if (isStringOperation || isAddressOperation || isDateOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
					}
					if (leftType == rightType)
					{
						returnType = leftType;
					}
					else
					{
						returnType = typeof(long);
					}
					// div on integers truncates toward zero, and an integer divisor of zero throws
					// DivideByZeroException when Execute runs.
					ilg.Emit(OpCodes.Div);
					break;
				case CupSymbol.Mod:
					if (isStringOperation || isAddressOperation)
					{
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
					}
					else if (isDateOperation)
					{
						// Takes the remainder of ticks, so a DateTime or TimeSpan modulo a
						// TimeSpan gives a TimeSpan. Example: TimeSpan 10:45 mod 00:30 is 645 % 30
						// minutes = 15 minutes. For a DateTime the ticks count from year 1, so the
						// result is the time elapsed since the last whole period counted from that
						// origin.
						if (leftType == typeof(DateTime) || leftType == typeof(TimeSpan))
						{
							if (rightType == typeof(TimeSpan))
							{
								returnType = typeof(TimeSpan);
								LocalBuilder tempLeft = ilg.DeclareLocal(leftType);
								LocalBuilder tempRight = ilg.DeclareLocal(typeof(TimeSpan));
								ilg.Emit(OpCodes.Stloc, tempRight);
								ilg.Emit(OpCodes.Stloc, tempLeft);
								// Ticks is read through each local's address because these are
								// struct properties.
								ilg.Emit(OpCodes.Ldloca_S, tempLeft);
								ilg.Emit(OpCodes.Call, leftType.GetProperty("Ticks").GetGetMethod());
								ilg.Emit(OpCodes.Ldloca_S, tempRight);
								ilg.Emit(OpCodes.Call, typeof(TimeSpan).GetProperty("Ticks").GetGetMethod());
								ilg.Emit(OpCodes.Rem);
								ilg.Emit(OpCodes.Newobj, typeof(TimeSpan).GetConstructor(new Type[]{typeof(long)}));
								break;
							}
						}
						// A matching pair breaks out before this line; any other date pairing
						// reaches this error.
						throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.ArithmeticNotSupportedOnTypes", leftType, rightType));
					}
					else
					{
						// The numeric remainder is reported as long.
						returnType = typeof(long);
						ilg.Emit(OpCodes.Rem);
					}
					break;
				default:
					throw new InvalidOperationException(SyviNia.Common.Resources.Strings.Localizer.GetFormat("FilterCompiler.UnexpectedOperation", node.op));
			}
			ilg.MarkLabel(done);
		}
		
		#endregion
		#region PUBLIC METHODS

		/// <summary>
		/// Uses DefaultBinder, which finds members by reflection and functions among the
		/// FilterUtils methods.
		/// </summary>
		public static Type Compile(string filter, Type inputType)
		{
			return Compile(filter, inputType, new DefaultBinder());
		}

		/// <summary>
		/// A null or empty filter returns the plain Filter type, whose Execute returns true, so it
		/// accepts every input. Otherwise the text is parsed and compiled under the mutex.
		/// </summary>
		public static Type Compile(string filter, Type inputType, IFilterBinder binder)
		{
			lock (mutex)
			{
				if (filter == null || filter == "")
				{
					return typeof(Filter);
				}
				originalFilter = filter;
				return Compile(FunctionParser.Parse(filter), inputType, binder);
			}
		}

		public static Type Compile(object root, Type inputType)
		{
			return Compile(root, inputType, new DefaultBinder());
		}

		/// <summary>
		/// Builds and bakes one new type derived from Filter. It defines the type, its constructor,
		/// a Query getter that returns an empty string, and an Execute(object, PropertyBag)
		/// override. It then emits the tree, closes the constructor, boxes a value-type result for
		/// the object return, and adds ReturnType and InputType getters. Any failure is wrapped in
		/// a CompileException carrying the filter text.
		/// </summary>
		public static Type Compile(object root, Type inputType, IFilterBinder binder)
		{
			try
			{
				lock (mutex)
				{
					compileCounter.Increment();
					if (originalFilter == null)
					{
						originalFilter = root.ToString();
					}
					FilterCompiler.inputType = inputType;
					FilterCompiler.binder = binder;
					activeAssembly = assembly;
					activeModule = module;
					currentRangeGuid = null;
					// A fresh GUID per compile keeps each type name unique within the shared
					// module.
					currentFilterGuid = Guid.NewGuid().ToString("n");
					type = module.DefineType("Filter" + currentFilterGuid, System.Reflection.TypeAttributes.Public, typeof(Filter));
					cilg = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator();
					regexCount = 0;
					// FamANDAssem (2) ORed with Family (4) gives 6, the value of Public, so these
					// accessors are public virtual methods.
					MethodBuilder get_Query = type.DefineMethod(
						"get_Query", 
						MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual,
						typeof(string),
						Type.EmptyTypes);
					ILGenerator queryIL = get_Query.GetILGenerator();
					queryIL.Emit(OpCodes.Ldstr, "");
					queryIL.Emit(OpCodes.Ret);
					PropertyBuilder get_Query_property = type.DefineProperty("Query", System.Reflection.PropertyAttributes.None, typeof(string), Type.EmptyTypes);
					get_Query_property.SetGetMethod(get_Query);

					// Execute receives the input as argument 1 and a PropertyBag as argument 2,
					// overriding Function.Execute; Final blocks further overrides.
					MethodBuilder methodBuilder = type.DefineMethod(
						"Execute",
						MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.Final,
						typeof(object),
						new Type[]{typeof(object), typeof(SyviNia.Library.PropertyBag)});
					try
					{
						// Emit repeats this Open with the same builders, so the caches actually
						// used are the fresh ones Emit creates.
						Open(assembly, module, type, cilg, inputType, binder);
						ILGenerator methodIL = methodBuilder.GetILGenerator();
						Type returnType = Emit(assembly, module, root, methodIL, inputType, type, cilg, binder);
						// The constructor is closed only after the body is emitted, because
						// emitting the body appends constant and range setup to it.
						cilg.Emit(OpCodes.Ret);
						// Execute returns object, so a bool or long result must be boxed.
						if (returnType.IsValueType)
						{
							methodIL.Emit(OpCodes.Box, returnType);
						}
						methodIL.Emit(OpCodes.Ret);

						MethodBuilder get_ReturnType = type.DefineMethod(
							"get_ReturnType", 
							MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual,
							typeof(System.Type),
							Type.EmptyTypes);
						ILGenerator get_returlIL = get_ReturnType.GetILGenerator();
						// ldtoken followed by GetTypeFromHandle yields the Type object; this is
						// the IL form of typeof.
						get_returlIL.Emit(OpCodes.Ldtoken, returnType);
						get_returlIL.Emit(OpCodes.Callvirt, typeof(Type).GetMethod("GetTypeFromHandle", new Type[]{typeof(RuntimeTypeHandle)}));
						get_returlIL.Emit(OpCodes.Ret);
						PropertyBuilder get_ReturnType_property = type.DefineProperty("ReturnType", System.Reflection.PropertyAttributes.None, typeof(Type), Type.EmptyTypes);
						get_ReturnType_property.SetGetMethod(get_ReturnType);

						MethodBuilder get_InputType = type.DefineMethod(
							"get_InputType", 
							MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual,
							typeof(System.Type),
							Type.EmptyTypes);
						ILGenerator get_inputIL = get_InputType.GetILGenerator();
						get_inputIL.Emit(OpCodes.Ldtoken, inputType);
						get_inputIL.Emit(OpCodes.Callvirt, typeof(Type).GetMethod("GetTypeFromHandle", new Type[]{typeof(RuntimeTypeHandle)}));
						get_inputIL.Emit(OpCodes.Ret);
						PropertyBuilder get_InputType_property = type.DefineProperty("InputType", System.Reflection.PropertyAttributes.None, typeof(Type), Type.EmptyTypes);
						get_InputType_property.SetGetMethod(get_InputType);
					}
					finally
					{
						// Runs even when emission throws, clearing the per-compile state and the
						// caches.
						Close();
					}
					currentFilterGuid = null;
					currentRangeGuid = null;
					// CreateType bakes the type; the shared module stays open for later compiles.
					return type.CreateType();
				}
			}
			catch (Exception e)
			{
				// Wraps every failure, including the localized InvalidOperationExceptions from the
				// emit code, with the filter text and the inner exception.
				throw new CompileException(root.ToString(), e.Message, e);
			}
		}

		public static void Open(AssemblyBuilder assemblyBuilder, ModuleBuilder moduleBuilder, TypeBuilder typeBuilder, ILGenerator constructorIL, Type inputType)
		{
			Open(assemblyBuilder, moduleBuilder, typeBuilder, constructorIL, inputType, new DefaultBinder());
		}

		/// <summary>
		/// Sets the binder, the input type and the target module, and creates a fresh FieldCache
		/// per constant kind; all of them write into typeBuilder's fields and constructorIL. It
		/// must run before Emit for the same type, and Emit calls it itself.
		/// </summary>
		public static void Open(AssemblyBuilder assemblyBuilder, ModuleBuilder moduleBuilder, TypeBuilder typeBuilder, ILGenerator constructorIL, Type inputType, IFilterBinder binder)
		{
			lock (mutex)
			{
				FilterCompiler.inputType = inputType;
				FilterCompiler.binder = binder;
				activeAssembly = assemblyBuilder;
				activeModule = moduleBuilder;
				regexCache = new FieldCache(typeof(Regex), "regex", typeBuilder, constructorIL);
				subnetCache = new FieldCache(typeof(Subnet), "subnet", typeBuilder, constructorIL);
				ipCache = new FieldCache(typeof(IPAddress), "ip", typeBuilder, constructorIL);
				dateCache = new FieldCache(typeof(DateTime), "date", typeBuilder, constructorIL);
				timeCache = new FieldCache(typeof(TimeSpan), "time", typeBuilder, constructorIL);
			}
		}

		public static Type Emit(AssemblyBuilder assemblyBuilder, ModuleBuilder moduleBuilder, object root, ILGenerator ilg, Type inputType, TypeBuilder parentType, ILGenerator constructorIL)
		{
			return Emit(assemblyBuilder, moduleBuilder, root, ilg, inputType, parentType, constructorIL, new DefaultBinder());
		}

		/// <summary>
		/// Compiles root into ilg for an existing parentType and returns the type left on the
		/// stack. It emits no return and does not close the constructor, so the caller adds ret to
		/// both and then calls Close, as Compile does. A FilterNode root goes to CompileNode, and
		/// anything else goes to CompileChild.
		/// </summary>
		public static Type Emit(AssemblyBuilder assemblyBuilder, ModuleBuilder moduleBuilder, object root, ILGenerator ilg, Type inputType, TypeBuilder parentType, ILGenerator constructorIL, IFilterBinder binder)
		{
			lock (mutex)
			{
				Open(assemblyBuilder, moduleBuilder, parentType, constructorIL, inputType, binder);
				FilterCompiler.ilg = ilg;
				FilterCompiler.cilg = constructorIL;
				FilterCompiler.type = parentType;
				Type returnType;
				if (root is FilterNode)
				{
					CompileNode((FilterNode)root, out returnType);
				}
				else
				{
					CompileChild(root, out returnType);
				}
				return returnType;
			}
		}

		/// <summary>
		/// Clears the body generator, the caches and the active module so that a later compile
		/// cannot reuse them. type and cilg stay set until the next Compile or Emit replaces them.
		/// </summary>
		public static void Close()
		{
			lock (mutex)
			{
				ilg = null;
				regexCache = null;
				subnetCache = null;
				ipCache = null;
				dateCache = null;
				timeCache = null;
				activeAssembly = null;
				activeModule = null;
			}
		}

		/// <summary>
		/// Writes the shared dynamic assembly, with every type compiled so far, to
		/// DynamicFilters.dll; this relies on the RunAndSave access set in the static constructor.
		/// </summary>
		public static void Save()
		{
			assembly.Save(@"DynamicFilters.dll");
		}

		#endregion
	}
}
