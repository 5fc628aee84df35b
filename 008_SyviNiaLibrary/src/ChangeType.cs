using System.Windows.Forms;
using System.Security;
using System.Net.Sockets;
using SyviNia.Collections;

namespace SyviNia.Library
{
  public enum ChangeType
  {
    /// <summary>
    /// Kind of change made to a collection.
    /// </summary>
    Add, Remove, Clear,
    /// <summary>
    /// Another name for Add, as read by listeners of range changes.
    /// </summary>
    Adding = Add
  }
}
