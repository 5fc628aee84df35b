/*
 * Helpers for choosing and bounding the stored reports a collation combines. They pick the newest
 * entry by creation time, select entries that fall in an absolute or relative date range, and find
 * the overall date span covered by a set of entries.
 */
using System;

using SyviNia.Common;
using SyviNia.Common.Queries;

using SyviNia.Reports;

namespace SyviNia.Analyzer.Classes.Tasks {
  public static class CollationSupport {
    public static int Newest(ReportCollationEntry[] entries) {
      int index = 0;
      for (int i = 0; i < entries.Length; i++) {
        // The strict comparison keeps the earliest index on ties, and an empty array returns 0.
        if (entries[i].Created > entries[index].Created) {
          index = i;
        }
      }
      return index;
    }

    public static ReportCollationEntry[] ReportsByRange(DateTime origin, ReportCollationTaskSettings settings) {
      // For RelativeCount 3, the offset is -3 units from origin, or -2 when RelativeIncludeCurrent
      // is set. Absolute mode never reads this cutoff, so it just gets DateTime.Now.
      DateTime relativeCutoff = settings.RangeMode == CollationRangeMode.Relative ? DateSupport.OffsetDate(origin, (settings.RelativeIncludeCurrent ? 1 : 0) - settings.RelativeCount, settings.RelativeUnit) : DateTime.Now;
      return Analyzer.Collation.GetReports(settings.Tag, settings.Template, delegate(ReportCollationEntry entry) {
        switch (settings.RangeMode) {
          case CollationRangeMode.Absolute:
            // Matches any entry that overlaps the range: it starts inside it, ends inside it, or
            // begins before and ends after it.
            return
              (entry.DateMin >= settings.AbsoluteStart && entry.DateMin <= settings.AbsoluteEnd) ||
              (entry.DateMax >= settings.AbsoluteStart && entry.DateMax <= settings.AbsoluteEnd) ||
              (entry.DateMin < settings.AbsoluteStart && entry.DateMax > settings.AbsoluteEnd);
          case CollationRangeMode.Relative:
            // An entry qualifies if either of its ends falls on or after the cutoff.
            return entry.DateMin >= relativeCutoff || entry.DateMax >= relativeCutoff;
          default:
            throw new InvalidOperationException("Unsupported CollationRangeMode: " + settings.RangeMode);
        }
      });
    }

    public static void ExpandDateRange(ReportCollationEntry[] entries, out DateTime minDate, out DateTime maxDate) {
      // With no entries, minDate comes back as DateTime.MaxValue and maxDate as DateTime.MinValue.
      DateTime min = DateTime.MaxValue;
      DateTime max = DateTime.MinValue;

      foreach (ReportCollationEntry entry in entries) {
        if (entry.DateMin < min)
          min = entry.DateMin;
        if (entry.DateMax > max)
          max = entry.DateMax;
      }

      minDate = min;
      maxDate = max;
    }
  }
}
