/*
 * Callback type that takes a name string and returns a bool to the caller.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public delegate bool UniqueNameCheckDelegate(string name);
}
