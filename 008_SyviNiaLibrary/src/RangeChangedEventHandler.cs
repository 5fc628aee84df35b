/*
 * Event handler signature: a sender plus RangeChangedEventArgs, in the usual .NET event pattern.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
}
