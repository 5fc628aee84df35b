using System;

namespace SyviNia.Analyzer.Classes.Tasks
{
    /// <summary>
    /// An exception that represents an error with the configuration of a task.
    /// </summary>
    public class TaskConfigurationException : ApplicationException
    {
        /// <summary>
        /// Carries only a message and has no inner exception.
        /// </summary>
        public TaskConfigurationException(string message) : base(message) { }
    }
}
