/*
 * Event handler signature: a sender plus IdleCheckEventArgs, in the usual .NET event pattern.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate void IdleCheckEventHandler(object sender, IdleCheckEventArgs e);
}
