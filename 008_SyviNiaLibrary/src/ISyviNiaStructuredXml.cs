/*
 * XML contract split into an element name, hooks run before and after reading, and separate steps
 * for reading one attribute, writing attributes, reading one element and writing elements.
 */
using System.Xml;

namespace SyviNia.Library
{
  public interface ISyviNiaStructuredXml
  {
    string XmlElement { get; }
    void XmlPreRead();
    void XmlPostRead();
    void ReadAttribute(XmlReader reader);
    void WriteAttributes(XmlWriter writer);
    void ReadElement(XmlReader reader);
    void WriteElements(XmlWriter writer);
  }
}
