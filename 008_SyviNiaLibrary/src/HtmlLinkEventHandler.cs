/*
 * Event handler signature: a sender plus HtmlLinkEventArgs, in the usual .NET event pattern.
 */
using System.Windows.Forms;
using SyviNia.Collections;
using SyviNia.Library;
using SyviNia.Library.Forms;

namespace SyviNia.Library
{
  public delegate void HtmlLinkEventHandler(object sender, HtmlLinkEventArgs e);
}
