/*
 * Event handler signature: a sender plus NeedDisplayValueEventArgs, in the usual .NET event
 * pattern.
 */
using System.Windows.Forms;
using SyviNia.Collections;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate void NeedDisplayValueEventHandler(object sender, NeedDisplayValueEventArgs e);
}
