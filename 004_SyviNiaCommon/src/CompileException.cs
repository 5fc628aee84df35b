/*
 * Exception for compile failures, whose three shorter constructors each forward to the full one
 * with null for any omitted expression or inner exception.
 */
using System;

namespace SyviNia.Common
{
    [Serializable]
    public class CompileException : CorundumException
    {
        public CompileException(string errors)
            : this(null, errors, null)
        { }
        public CompileException(string errors, Exception inner)
            : this(null, errors, inner)
        { }
        public CompileException(string expression, string errors)
            : this(expression, errors, null)
        { }

        /// <summary>
        /// Only constructor that calls the base class, passing all three values through unchanged.
        /// </summary>
        public CompileException(string expression, string errors, Exception inner)
            : base(expression, errors, inner)
        { }
    }
}
