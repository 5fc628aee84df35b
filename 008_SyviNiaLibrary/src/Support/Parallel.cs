using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace SyviNia.Library
{
	/// <summary>
	/// Runs a callback for every item of a list on several threads and returns when all are done.
	/// The first exception thrown by a callback is thrown again on the calling thread.
	/// </summary>
	public static class Parallel
	{
		/// <summary>
		/// Threads take the next item as they become free, using PerformanceSettings.ThreadCount
		/// threads.
		/// </summary>
		public static void Run<T>(IList<T> items, ParallelCallback<T> callback)
		{
			Run(items, callback, PerformanceSettings.ThreadCount);
		}

		public static void Run<T>(IList<T> items, ParallelCallback<T> callback, int threadCount)
		{
			int next = -1;
			Execute(Math.Min(threadCount, items.Count), delegate(int worker)
			{
				int index;
				while ((index = Interlocked.Increment(ref next)) < items.Count)
					callback(index, items[index]);
			});
		}

		/// <summary>
		/// Splits the list into one contiguous block per thread.
		/// </summary>
		public static void Partition<T>(IList<T> items, ParallelCallback<T> callback)
		{
			int threads = Math.Min(PerformanceSettings.ThreadCount, items.Count);
			int count = items.Count;
			Execute(threads, delegate(int worker)
			{
				int start = (int)((long)count * worker / threads);
				int end = (int)((long)count * (worker + 1) / threads);
				for (int index = start; index < end; index++)
					callback(index, items[index]);
			});
		}

		private static void Execute(int threads, Action<int> work)
		{
			if (threads <= 0)
				return;
			if (threads == 1)
			{
				work(0);
				return;
			}

			Exception error = null;
			Thread[] workers = new Thread[threads];
			for (int i = 0; i < threads; i++)
			{
				int worker = i;
				workers[i] = new Thread(delegate()
				{
					try
					{
						work(worker);
					}
					catch (Exception e)
					{
						Interlocked.CompareExchange(ref error, e, null);
					}
				});
				workers[i].IsBackground = true;
				workers[i].Start();
			}
			foreach (Thread worker in workers)
				worker.Join();

			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}
	}
}
