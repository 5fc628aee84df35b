/*
 * Exposes four shared rate counters, each backed by a SafePerformanceCounter when usable and by an
 * in-process count otherwise. InternalCounter makes that choice once, at construction. Callers
 * call Increment on each event and NextValue periodically to get events per second.
 */
using System;
using SyviNia.Library;

namespace SyviNia.Common {
	public static class InternalPerformance {
		public static readonly InternalCounter RecordRead;
		public static readonly InternalCounter RecordWrite;
		public static readonly InternalCounter PartitionSwitch;
		public static readonly InternalCounter SystemRecordRead;

		static InternalPerformance() {
			RecordRead = new InternalCounter(new SafePerformanceCounter("SyviNia.Database", "Records read/sec", false));
			RecordWrite = new InternalCounter(new SafePerformanceCounter("SyviNia5", "Hits Loaded/sec", false));
			PartitionSwitch = new InternalCounter(new SafePerformanceCounter("SyviNia.Database", "Partition switches/sec", false));
			SystemRecordRead = new InternalCounter(new SafePerformanceCounter("SyviNia.Database", "System records read/sec", false));
		}
	}

	public class InternalCounter {
		private SafePerformanceCounter systemCounter;
		private long counter;
		private int lastRequest;

		internal InternalCounter(SafePerformanceCounter systemCounter) {
			this.systemCounter = systemCounter;
			counter = 0;
			lastRequest = 0;

			// The first NextValue primes the system counter so that Valid shows whether it could
			// be read; if not, it is dropped for good.
			if (this.systemCounter != null) {
				this.systemCounter.NextValue();

				if (!this.systemCounter.Valid) {
					this.systemCounter = null;
				}
			}
		}

		public void Increment() {
			if (systemCounter != null) {
				systemCounter.Increment();
			} else {
				lock (this) {
					counter++;
				}
			}
		}

		public float NextValue() {
			if (systemCounter != null) {
				return systemCounter.NextValue();
			} else {
				lock (this) {
					// Zero means no window has started: the first call opens one and reports 0.
					if (lastRequest == 0) {
						lastRequest = Environment.TickCount;
						counter = 0;
						return 0;
					} else {
						// The rate is the events since the last call divided by the elapsed
						// seconds: 500 increments over 2000 ms give 500 / 2.0 = 250. The count
						// then resets and a new window starts.
						float results = counter / ((Environment.TickCount - lastRequest) / 1000f);
						counter = 0;
						lastRequest = Environment.TickCount;
						return results;
					}
				}
			}
		}
	}
}
