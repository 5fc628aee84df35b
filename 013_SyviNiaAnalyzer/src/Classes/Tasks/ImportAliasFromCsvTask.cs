/*
 * Runs once to load a CSV file into an existing alias. Each line's first field is an entry key and
 * every later non-empty field is a value for it. String aliases merge values without duplicates,
 * and subnet aliases add each value through SubnetAlias.Add. Its settings are saved and loaded
 * inside an "ImportAliasFromCsvTask" wrapper element. Other parts of the program are told through
 * the dispatcher only when the whole file is accepted.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;

namespace SyviNia.Analyzer.Classes.Tasks
{
  public class ImportAliasFromCsvTask : Task, ISyviNiaXml
  {
    private ImportAliasFromCsvSettings settings = new ImportAliasFromCsvSettings();

    public ImportAliasFromCsvTask()
    {
    }

    public ImportAliasFromCsvTask(XmlReader reader)
    {
      Read(reader);
    }

    public ImportAliasFromCsvSettings Settings
    {
      get
      {
        return settings;
      }

      set
      {
        settings = value;
      }
    }

    public override string ImageName
    {
      get
      {
        return "ModuleAliases";
      }
    }

    public override string Name
    {
      get
      {
        return "Import Alias from CSV";
      }
    }

    public override bool IsOneShot
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Both an alias name and a CSV path are required; the Overwrite flag has a usable default.
    /// </summary>
    public override bool IsConfigured
    {
      get
      {
        return !string.IsNullOrEmpty(settings.Alias) && !string.IsNullOrEmpty(settings.CsvFile);
      }
    }

    public override string Description(string caption)
    {
      return "Importing file " + Path.GetFileName(settings.CsvFile) + " into alias " + settings.Alias + ".";
    }

    public override void Open()
    {
      return;
    }

    /// <summary>
    /// A missing alias is reported and no file is opened. With Overwrite set, the entries are
    /// cleared before any line is read, so lines added before a later invalid line remain in the
    /// alias.
    /// </summary>
    public override void Process()
    {
      Localizer localizer = Analyzer.GetLocalizer("Modules.Alias");

      Alias alias = Analyzer.Aliases[settings.Alias];
      if (alias == null)
      {
        Synopsis.Add(string.Format("Target alias '{0}' does not exist", settings.Alias), SynopsisMessageType.Error);
        return;
      }
      
      if (settings.Overwrite == true)
      {
        alias.Entries.Clear();
      }
      
      using (StreamReader reader = new StreamReader(settings.CsvFile))
      {
        string[] items;

        bool failed = false;

        // An empty file, whose first ReadLine returns null, counts as invalid.
        string importData = reader.ReadLine();
        if (importData == null)
        {
          failed = true;
        }

        while (importData != null && failed == false)
        {
          // The line is split with "," as the separator; a line yielding no fields stops the
          // import and marks it invalid.
          items = LoaderSupport.ExtractQuotes(importData, ",");
          
          if (items.Length > 0)
          {
            if (alias is StringAlias)
            {
              StringAlias sAlias = (StringAlias)alias; 
              
              // An existing key is reused and its values are merged, skipping empty and already
              // present values; e.g. "web,a,,a" leaves "web" with the single value "a".
              int index = sAlias.Entries.IndexOf(items[0]);
              if (index == -1)
              {
                index = sAlias.Entries.Add(items[0]);
              }

              for (int i = 1; i < items.Length; i++)
              {
                if (items[i] != "")
                {
                  if (!sAlias[index].Values.Contains(items[i]))
                  {
                    sAlias[index].Values.Add(items[i]);
                  }
                }
              }
            }
            else if (alias is SubnetAlias)
            {
              // A subnet alias gets one Add per non-empty field after the key, so a line with only
              // a key adds nothing.
              for (int i = 1; i < items.Length; i++)
              {
                if (items[i] != "")
                {
                  ((SubnetAlias)alias).Add(items[0], items[i]);
                }
              }
            }
          }
          else
          {
            failed = true;
          }
          
          importData = reader.ReadLine();
        }

        // On failure, the error is reported and "AliasesChanged" is not dispatched, even though
        // some entries may already have changed.
        if (failed == true)
        {
          Synopsis.Add(localizer.GetFormat("NotValid", settings.CsvFile), SynopsisMessageType.Error);
          return;
        }

        Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
      }
    }

    public override void Close()
    {
      return;
    }

    /// <summary>
    /// Child elements are read until the wrapper ends: a settings element replaces the current
    /// settings, and any other child is skipped.
    /// </summary>
    public void Read(XmlReader reader)
    {
      reader.ReadStartElement("ImportAliasFromCsvTask");

      while (reader.NodeType != XmlNodeType.EndElement)
      {
        switch (reader.Name)
        {
          case "ImportAliasFromCsvSettings":
            {
              settings = new ImportAliasFromCsvSettings(reader);
              break;
            }
          default:
            {
              reader.Skip();
              break;
            }
        }
      }

      reader.ReadEndElement();
    }

    public void Write(XmlWriter writer)
    {
      writer.WriteStartElement("ImportAliasFromCsvTask");

      settings.Write(writer);

      writer.WriteEndElement();
    }

    /// <summary>
    /// Cloning the source's settings keeps the two tasks from sharing one settings object.
    /// </summary>
    public override void Assign(Task source)
    {
      settings = (ImportAliasFromCsvSettings)((SyviNia.Analyzer.Classes.Tasks.ImportAliasFromCsvTask)source).settings.Clone();
    }
  }
}
