/*
 * Parses the date and time columns of an ISA 2000 filter log line into a new record that Current
 * exposes. If either value does not parse, it returns what Issues.AddIssue returns.
 */
using System;
using System.Net.Sockets;

using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;

namespace SyviNia.Loader.Formats {
  public abstract class MSIsa2000FilterFormat : TextFormat {
    private MSIsaFilter2000Schema current;

    public MSIsa2000FilterFormat() {
    }

    public override object Current {
      get {
        return current;
      }
    }

    #region Parsing Methods

    public bool Populate2000Filter(string[] fields, string dateFormat, string line) {
      current = new MSIsaFilter2000Schema();

      DateTime date;
      if (!TryDateTime(fields[0], "yyyy-MM-dd", out date)) {
        return Issues.AddIssue("Date", fields[0], line);
      }
      DateTime time;
      if (!TryDateTime(fields[1], "HH:mm:ss", out time)) {
        return Issues.AddIssue("Time", fields[1], line);
      }

      // Only the time-of-day part of the second value is added. For example, 2001-05-03 plus
      // 14:07:09 gives 2001-05-03 14:07:09.
      current.DateTime = date + time.TimeOfDay;
      return true;
    }

    #endregion Parsing Methods
  }
}
