/*
 * Exception for a query definition that fails a check. It carries that QueryDefinition in Query,
 * and the one-argument constructor takes its message from the localized
 * 'Error.InvalidQueryException' string.
 */
using System;
using SyviNia.Common.Resources;

namespace SyviNia.Common.Queries
{
	public class InvalidQueryException : ApplicationException
	{
		private QueryDefinition queryDef;

		public InvalidQueryException(QueryDefinition queryDef)
			: this(queryDef, Strings.Localizer["Error.InvalidQueryException"])
		{
		}

		public InvalidQueryException(QueryDefinition queryDef, string message)
			: base(message)
		{
			this.queryDef = queryDef;
		}

		public InvalidQueryException(QueryDefinition queryDef, string message, Exception inner)
			: base(message, inner)
		{
			this.queryDef = queryDef;
		}

		public QueryDefinition Query
		{
			get { return queryDef; }
			set { queryDef = value; }
		}
	}
}
