/*
 * Defines Function, the base of every compiled filter, and DefaultBinder, which the compiler uses
 * by default to resolve names. A generated type overrides Execute, Query, ReturnType and
 * InputType, and its IL calls the instance Equals and AnyEqual helpers with this pushed first. The
 * base Execute returns true and reports bool, so a plain Filter accepts every input.
 */
using System;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using SyviNia.Library;

namespace SyviNia.Common
{
	public static class FilterCompilerHelper
	{
		public static readonly char[] StringRangeSplit = new char[] {
			'\u001F'
		};
	}

	public class Function
	{
		/// <summary>
		/// Passes a null PropertyBag to the virtual overload.
		/// </summary>
		public object Execute(object value)
		{
			return Execute(value, null);
		}

		public virtual object Execute(object value, PropertyBag appBlob)
		{
			return true;
		}

		public virtual string Query {
			get { return ""; }
		}

		public virtual Type InputType {
			get { return typeof(object); }
		}

		public virtual Type ReturnType {
			get { return typeof(bool); }
		}

        /// <summary>
        /// Address equality helpers called from compiled Eq code and chosen by the exact operand
        /// types; the mixed forms convert the IPv4 or IPv6 side to an IPAddress.
        /// </summary>
        public bool Equals(IPAddress addr1, IPAddress addr2)
        {
            return IPHelper.Equals(addr1, addr2);
        }

        public bool Equals(IPAddress addr1, IPv4 addr2)
        {
            return addr1.Equals(addr2.ToIPAddress());
        }

        public bool Equals(IPAddress addr1, IPv6 addr2)
        {
            return addr1.Equals(addr2.ToIPAddress());
        }

        public bool Equals(IPv6 addr1, IPAddress addr2)
        {
            return addr2.Equals(addr1.ToIPAddress());
        }

        public bool Equals(IPv4 addr1, IPAddress addr2)
        {
            return addr2.Equals(addr1.ToIPAddress());
        }

        public bool Equals(IPv4 addr1, IPv4 addr2)
        {
            return addr1.CompareTo(addr2) == 0;
        }

		/// <summary>
		/// String.Compare with true ignores case using the current culture.
		/// </summary>
		public bool AnyEqual(string[] a, string b)
		{
			foreach(string item in a)
				if(String.Compare(item, b, true) == 0)
					return true;
			return false;
		}

		public bool AnyEqual(string a, string[] b)
		{
			foreach(string item in b)
				if(String.Compare(item, a, true) == 0)
					return true;
			return false;
		}

		public bool AnyEqual(string[] a, string[] b)
		{
			foreach(string x in a)
				foreach(string y in b)
					if(String.Compare(x, y, true) == 0)
						return true;
			return false;
		}

        /// <summary>
        /// True when every element of b is in a, or every element of a is in b, ignoring case.
        /// Example: [x, y] and [X] give true, and an empty array on either side gives true.
        /// </summary>
        public bool IntersectEqual(string[] a, string[] b)
        {
            bool result = true;
            foreach (string x in b)
                result &= Array.Exists(a, y => String.Compare(y, x, true) == 0);
            if (!result)
            {
                result = true;
                foreach (string x in a)
                    result &= Array.Exists(b, y => String.Compare(y, x, true) == 0);
            }
            return result;
        }

		/// <summary>
		/// Backslashes are doubled before the quote is escaped, so the backslash added for a quote
		/// is not doubled again. Example: a"b with quote " gives a\"b.
		/// </summary>
		public static string Escape(string value, string quoteChar)
		{
			return value.Replace("\\", "\\\\").Replace(quoteChar, "\\" + quoteChar);
		}
	}

	public class Filter : Function
	{
	}

    public class DefaultBinder : IFilterBinder, IFunctionBinder
    {
        /// <summary>
        /// Walks a dotted name piece by piece, preferring a public field, then a public property,
        /// then a public parameterless method. It returns the last member found, or null when any
        /// piece is missing.
        /// </summary>
        public MemberInfo GetMember(Type type, string name)
        {
            string[] pieces = name.Split('.');
            var result = (MemberInfo)null;
            for (int i = 0; i < pieces.Length; ++i)
            {
                FieldInfo field = type.GetField(pieces[i]);
                if (field != null)
                {
                    result = field;
                    type = field.FieldType;
                    continue;
                }
                PropertyInfo prop = type.GetProperty(pieces[i]);
                if (prop != null)
                {
                    result = prop;
                    type = prop.PropertyType;
                    continue;
                }
                MethodInfo meth = type.GetMethod(pieces[i], Type.EmptyTypes);
                if (meth != null)
                {
                    result = meth;
                    type = meth.ReturnType;
                    continue;
                }
                return null;
            }
            return result;
        }

        public MethodInfo GetFunction(string name, Type[] paramTypes)
        {
            return FilterUtils.GetFunction(name, paramTypes);
        }
    }
}
