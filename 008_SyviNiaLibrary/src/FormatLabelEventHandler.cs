/*
 * Event handler signature: a sender plus FormatLabelEventArgs, in the usual .NET event pattern.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate void FormatLabelEventHandler(object sender, FormatLabelEventArgs e);
}
