/*
 * Event handler signature: a sender plus TimeRangeChangedEventArgs, in the usual .NET event
 * pattern.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate void TimeRangeChangedEventHandler(object sender, TimeRangeChangedEventArgs e);
}
