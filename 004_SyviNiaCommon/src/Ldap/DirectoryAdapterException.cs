using System;

namespace SyviNia.Common.Ldap
{
    /// <summary>
    /// General exception class for directory exceptions
    /// </summary>
    public class DirectoryAdapterException : Exception
    {
        /// <summary>
        /// Backing field for Adapter property
        /// </summary>
        private DirectoryAdapter adapter;

        /// <summary>
        /// Construct a new exception
        /// </summary>
        /// <param name="adapter">Adapter that caused the exception</param>
        /// <param name="message">Exception interal message</param>
        public DirectoryAdapterException(DirectoryAdapter adapter, string message) : base(message)
        {
            // The adapter is stored as given, with no null check, so handlers can tell which
            // directory source raised the error.
            this.adapter = adapter;
        }

        /// <summary>
        /// Adapter which caused the exception
        /// </summary>
        public DirectoryAdapter Adapter
        {
            get { return adapter; }
        }
    }
}
