/*
 * Contract for types that refresh their colours on request through one parameterless method.
 */
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Library
{
  public interface IColorable
  {
    void UpdateColors();
  }
}
