using System;

namespace SyviNia.Library
{
	/// <summary>
	/// Process-wide settings for threaded work: whether to use threads and how many.
	/// </summary>
	public static class PerformanceSettings
	{
		private static bool useThreading = true;
		private static int threadCount = Environment.ProcessorCount;
		private static int importThreadCount = Environment.ProcessorCount;
		private static MemoryUsageMode memoryUsageMode = MemoryUsageMode.Normal;

		public static bool UseThreading
		{
			get { return useThreading; }
			set { useThreading = value; }
		}

		/// <summary>
		/// Threads for reading and analysing; 1 when threading is off.
		/// </summary>
		public static int ThreadCount
		{
			get { return useThreading ? Math.Max(1, threadCount) : 1; }
		}

		/// <summary>
		/// Inputs imported at the same time; 1 when threading is off.
		/// </summary>
		public static int ImportThreadCount
		{
			get { return useThreading ? Math.Max(1, importThreadCount) : 1; }
		}

		public static MemoryUsageMode MemoryUsageMode
		{
			get { return memoryUsageMode; }
			set { memoryUsageMode = value; }
		}
	}
}
