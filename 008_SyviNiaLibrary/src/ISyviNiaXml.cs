/*
 * Contract for types that read and write themselves through an XmlReader and an XmlWriter.
 */
using System.Xml;

namespace SyviNia.Library
{
  public interface ISyviNiaXml
  {
    void Read(XmlReader reader);
    void Write(XmlWriter writer);
  }
}
