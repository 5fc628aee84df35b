/*
 * Exception holding only a message, for a query that fails to compile.
 */
using System;
using SyviNia.Common.Resources;

namespace SyviNia.Common.Queries
{
	public class QueryCompileException : ApplicationException
	{
		public QueryCompileException(string message)
			: base(message)
		{
		}
	}
}
