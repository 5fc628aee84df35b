/*
 * Enumerations used by the web module for authentication mechanism, export format, log level,
 * permissions tree mode, report type, and web task state and result. None sets explicit values, so
 * members number from zero in declaration order and the first is each type's default.
 */
using System.Xml.Serialization;

namespace SyviNia.Vantage.WebModule.Code
{
	public enum AuthenticationMechanism
	{
		#region Enumeration items
		BuiltIn,
		Integrated,
		IPKI,
		Ticket
		#endregion
	}

	public enum ExportFormat
	{
		#region Enumeration items
		ZippedHtml,
		Mht,
		Word,
		PDF
		#endregion
	}

	public enum LogLevel
	{
		#region Enumeration items
		Fatal,
		Error,
		Warning,
		Info,
		Debug,
		Security
		#endregion
	}

	public enum PermissionsTreeMode
	{
		#region Enumeration items
		Grouping,
		Hierarchy
		#endregion
	}

	public enum ReportType
	{
		#region Enumeration items
		Analysis,
		Trend
		#endregion
	}

	public enum WebTaskResult
	{
		#region Enumeration items
		None,
		Success,
		Interrupted,
		Failed
		#endregion
	}

	public enum WebTaskState
	{
		#region Enumeration items
		Queued,
		Running,
		Stopping,
		Stopped
		#endregion
	}
}
