/*
 * Holds the three options of a CSV alias import (overwrite flag, target alias name, CSV path) and
 * stores them as XML attributes. Read and Write pass the object to the XmlSupport structured
 * helpers; the ISyviNiaStructuredXml members are the hooks it supplies to them. It uses the same
 * defaults everywhere: overwrite on, empty alias, empty path.
 */
using System;
using System.Xml;

using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
  public class ImportAliasFromCsvSettings : ISyviNiaXml, ISyviNiaStructuredXml, ICloneable
  {
    /// <summary>
    /// When true, the import task clears the alias's existing entries before loading the file.
    /// </summary>
    private bool overwrite;
    private string alias;
    private string csvFile;

    public ImportAliasFromCsvSettings()
    {
      overwrite = true;
      alias = "";
      csvFile = "";
    }

    public ImportAliasFromCsvSettings(XmlReader reader)
    {
      Read(reader);
    }

    public bool Overwrite { get { return this.overwrite; } set { this.overwrite = value; } }
    public string Alias { get { return this.alias; } set { this.alias = value; } }
    public string CsvFile { get { return this.csvFile; } set { this.csvFile = value; } }

    public void Read(XmlReader reader)
    {
      XmlSupport.ReadStructured(reader, this);
    }

    public void Write(XmlWriter writer)
    {
      XmlSupport.WriteStructured(writer, this);
    }

    public string XmlElement
    {
      get
      {
        return "ImportAliasFromCsvSettings";
      }
    }

    /// <summary>
    /// Resets to the constructor defaults, so any attribute missing from the XML keeps its default
    /// rather than a value from an earlier read.
    /// </summary>
    public void XmlPreRead()
    {
      overwrite = true;
      alias = "";
      csvFile = "";
    }

    public void XmlPostRead()
    { 
    }

    /// <summary>
    /// Overwrite is true only for the exact value "1"; anything else, e.g. "true", gives false.
    /// Unknown attribute names are ignored.
    /// </summary>
    public void ReadAttribute(XmlReader reader)
    {
      switch (reader.Name)
      {
        case "Overwrite":
        {
          overwrite = (reader.Value == "1");
          break;
        }
        case "Alias":
        {
          alias = reader.Value;
          break;
        }
        case "CsvFile":
        {
          csvFile = reader.Value;
          break;
        }
      }
    }

    /// <summary>
    /// Overwrite is written as "1" or "0", the form ReadAttribute expects.
    /// </summary>
    public void WriteAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString("Overwrite", overwrite ? "1" : "0");
      writer.WriteAttributeString("Alias", alias);
      writer.WriteAttributeString("CsvFile", csvFile);
    }

    /// <summary>
    /// All state lives in attributes, so there are no child elements to read or write.
    /// </summary>
    public void ReadElement(XmlReader reader)
    {
    }

    public void WriteElements(XmlWriter writer)
    {
    }

    /// <summary>
    /// The fields are a bool and immutable strings, so copying them gives a clone that shares no
    /// mutable state.
    /// </summary>
    public object Clone()
    {
      ImportAliasFromCsvSettings cloned = new ImportAliasFromCsvSettings();
      cloned.overwrite = this.overwrite;
      cloned.alias = this.alias;
      cloned.csvFile = this.csvFile;

      return cloned;
    }
  }
}
