/*
 * Contract for types that localize their texts, or list them, given a container form and a name.
 */
using System.Windows.Forms;

namespace SyviNia.Library
{
  public interface ILocalizable
  {
    void Localize(Localizer localizer, ContainerControl form, string name);
    void ListTexts(ContainerControl form, string name);
  }
}
