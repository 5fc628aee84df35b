using System;
using System.Diagnostics;
using System.Threading;

namespace SyviNia.Library
{
	/// <summary>
	/// Writes trace lines tagged with the time and the calling thread, so that output of parallel
	/// work can be told apart.
	/// </summary>
	public static class ThreadTrace
	{
		public static void Write(string message)
		{
			Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} [{1}] {2}", DateTime.Now, Thread.CurrentThread.ManagedThreadId, message));
		}

		public static void Write(string format, params object[] args)
		{
			Write(args == null || args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
