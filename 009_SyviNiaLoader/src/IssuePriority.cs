/*
 * Priority levels for issues, from Information to Fatal, plus None and Debug.
 */
using System.Diagnostics;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader
{
    public enum IssuePriority
    {
        Information,
        Low,
        Medium,
        High,
        Fatal,
        None,
        Debug
    }
}
