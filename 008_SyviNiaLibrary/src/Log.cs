/*
 * Sends messages to System.Diagnostics.Trace, filtered by a TraceSwitch named "LogOutput" whose
 * level is read from application configuration. Defining TRACE keeps these Trace calls compiled
 * into this file.
 */
#define TRACE

using System.Diagnostics;

namespace SyviNia.Library
{
	public class Log
	{
		// Private members
		
		private static readonly TraceSwitch Level = new TraceSwitch("LogOutput", "");

		// Public methods

		public static void Output(string message)
		{
			// Writes only when the switch is at Error or above.
			Trace.WriteLineIf(Level.TraceError, message);
		}
		
		public static void Output(string message, string category)
		{
			Trace.WriteLineIf(Level.TraceError, message, category);
		}
		
		public static void Output(TraceLevel level, object value)
		{
			// Compares enum values Off=0 through Verbose=4; with the switch at Warning, Info (3)
			// messages are suppressed.
			Trace.WriteLineIf((int)level <= (int)Level.Level, value);
		}

		public static void Output(TraceLevel level, object value, string category)
		{
			Trace.WriteLineIf((int)level <= (int)Level.Level, value, category);
		}

		public static void Output(TraceLevel level, string message)
		{
			Trace.WriteLineIf((int)level <= (int)Level.Level, message);
		}

		public static void Output(TraceLevel level, string message, string category)
		{
			Trace.WriteLineIf((int)level <= (int)Level.Level, message, category);
		}
	}
}
