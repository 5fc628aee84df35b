/*
 * Reloads every input of a storage from the start, and saves its setup as a reloadStorageTask
 * element that holds only the storage location. Open looks the storage up and, when it cannot be
 * found, marks the task failed with a synopsis and trace message. Otherwise it subtracts the
 * inputs' total bytes from the analyzer's log size, clears the storage's data, resets every input,
 * and then calls the base Open.
 */
using System;
using System.Xml;
using SyviNia.Loader.Inputs;
using System.IO;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for reloading all the data for a storage
	/// </summary>
	public class ReloadStorageTask : BaseImportTask, ISyviNiaXml
	{
		public ReloadStorageTask()
		{
		}

		public ReloadStorageTask(string storage):this()
		{
			this.storage = storage;
		}

		public ReloadStorageTask(XmlReader reader):this()
		{
			((ISyviNiaXml)this).Read (reader);
		}

		public override void Validate()
		{
			if (storage == null || storage.Trim() == "")
			{
				throw new TaskConfigurationException(SyviNia.Analyzer.Resources.Strings.Localizer["NoStorageSpecified"]);
			}
		}

		public override void Open()
		{
			SyviNia.Database.Storage storage = GetStorage(this.storage);
			if (storage == null)
			{
				this.Synopsis.Add("Unable to open/find storage at " + this.storage);
				ThreadTrace.Write("Unable to open/find storage at " + this.storage );
				// Returning before base.Open leaves the task with a Failed result and nothing
				// cleared.
				result = TaskResult.Failed;
				return;
			}
			InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");
			Analyzer.Storages.IncrementTotalLogSize(-inputs.GetTotalBytes());
			// Clearing the data and resetting the inputs together means the next import starts
			// each input at its beginning in an empty storage.
			storage.Clear();
			inputs.ResetAll();
			base.Open ();
		}

		public override string Name
		{
			get
			{
				return SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
					"ReloadStorageTask.Name", Path.GetFileName(storage));
			}
		}

		public override bool IsConfigured
		{
			get
			{
				return !string.IsNullOrEmpty(storage);
			}
		}

		public override string Description(string caption)
		{
			return "Reloading all hits into storage " +
				ParamString.Format(Path.GetFileName(storage)) + ".";
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Only the storage attribute is read, and a non-empty element is expected to hold no
		/// children.
		/// </summary>
		void ISyviNiaXml.Read(System.Xml.XmlReader reader)
		{
			if (reader.Name == "reloadStorageTask")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "storage":
							this.storage = reader.Value;
							break;
					}
				}
				reader.MoveToElement();

				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("reloadStorageTask");
					return;
				}
				
				reader.ReadStartElement("reloadStorageTask");
				reader.ReadEndElement();
			}
		}

		void ISyviNiaXml.Write(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("reloadStorageTask");
			writer.WriteAttributeString("storage", storage);
			writer.WriteEndElement();
		}
		#endregion
	}
}
