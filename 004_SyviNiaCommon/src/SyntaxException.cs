/*
 * ApplicationException that carries only a message.
 */
using System;

namespace SyviNia.Common
{
	public class SyntaxException : ApplicationException
	{
		public SyntaxException(string message) : base(message)
		{
		}
	}
}
