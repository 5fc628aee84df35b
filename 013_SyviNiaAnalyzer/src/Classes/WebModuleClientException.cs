/*
 * Wraps failures in talking to a web module client in one exception type. Each message names the
 * client through its ToString, or "(No client)" when none is given, and uses "(No exception data)"
 * when an inner exception is missing.
 */
using System;
using SyviNia.Analyzer.VantageWebModule;
using SyviNia.Library;
using System.Security.Cryptography.X509Certificates;
using static SyviNia.Library.Sizing;
using System.Security.Authentication;
using System.Net.Security;

namespace SyviNia.Analyzer.Classes
{
    public class WebModuleClientException : Exception
    {
        public WebModuleClientException(string message)
            : base(message)
        { }

        public WebModuleClientException(WebModuleClient client, string message)
            : base(string.Format("Error communicating with {0}: {1}", client != null ? client.ToString() : "(No client)", message))
        { }

        /// <summary>
        /// Only this overload both keeps the caller's message and appends the inner exception's
        /// message, giving the form "Web module 'X': message: inner message".
        /// </summary>
        public WebModuleClientException(WebModuleClient client, string message, Exception ex)
            : base(string.Format("Web module '{0}': {1}: {2}", client != null ? client.ToString() : "(No client)", message, ex != null ? ex.Message : "(No exception data)"), ex)
        { }

        public WebModuleClientException(WebModuleClient client, Exception ex)
            : base(string.Format("Error communicating with {0}: {1}", client != null ? client.ToString() : "(No client)", ex != null ? ex.Message : "(No exception data)"), ex)
        { }
    }
}
