/*
 * Wraps a single Template and round-trips it through XML as a template element whose type
 * attribute names the template's concrete class. Reading turns that attribute into a Type and
 * builds the template by passing the reader to that type's constructor, which consumes the
 * element's content. Writing emits the attribute and lets the template write its own content.
 */
using System;
using System.Xml;

using SyviNia.Common;
using SyviNia.Library;


namespace SyviNia.Analyzer.Classes.Modules
{
    internal sealed class SingleTemplateFile : ISyviNiaXml
    {
        private Template    template;

        public SingleTemplateFile()
        {
        }

        public SingleTemplateFile(Template template)
        {
            this.template = template;
        }

        public SingleTemplateFile(XmlReader reader)
        {
            Read(reader);
        }

        public Template Template
        {
            get
            {
                return template;
            }
        }

        public void Read(XmlReader reader)
        {
            template = null;

            Type	type = null;

            // An element with no attributes is left unread and Template stays null.
            if (reader.MoveToFirstAttribute())
            {
                if (reader.Name == "type")
                    type = XmlSupport.GetType(reader.Value);

                reader.MoveToElement();
                // The empty flag must be taken before ReadStartElement moves past the start tag;
                // an empty element has no end tag to read.
                bool	isEmpty = reader.IsEmptyElement;
                reader.ReadStartElement("template");
                template = (Template)Activator.CreateInstance(type, new object[] {reader});
                if (!isEmpty)
                    reader.ReadEndElement();
            }
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("template");
            writer.WriteAttributeString("type", XmlSupport.GetTypeString(template.GetType()));
            // Templates that do not implement ISyviNiaXml are written as an empty element carrying
            // only their type.
            if (template is ISyviNiaXml)
                ((ISyviNiaXml)template).Write(writer);
            writer.WriteEndElement();
        }
    }
}
