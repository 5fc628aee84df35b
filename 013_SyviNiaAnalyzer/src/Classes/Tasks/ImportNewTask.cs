/*
 * Imports new data into an existing storage and saves and loads its two options as an importTask
 * XML element. With resetInputs on, ImportInput rewinds each input to position zero and clears its
 * format before the base import. InputUpdate can swap a container's file mask while the base
 * update runs, restoring the old mask in a finally block even if the update throws. Read resets
 * both options before parsing, Write emits them, and Assign copies them after the base settings.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;
using SyviNia.Database;


namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for initially creating storages
	/// </summary>
	public class ImportNewTask : BaseImportTask, ISyviNiaXml
	{
		public ImportNewTask()
		{
		}

		public ImportNewTask(string storage):this()
		{
			this.storage = storage;
			this.resetInputs = false;
			this.overrideFileMask = null;
		}

		public ImportNewTask(XmlReader reader):this()
		{
			Read (reader);
		}

		public override string Name
		{
			get
			{
				return SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat("ImportNewTask.Name", Path.GetFileName(storage));
			}
		}

		/// <summary>
		/// With resetInputs on, each input is read again from its start rather than from its stored
		/// position; a null Format is left alone.
		/// </summary>
		protected override void ImportInput(Storage storage,
											Input input)
		{
			if (resetInputs)
			{
				input.Position = 0;
				if (input.Format != null) input.Format.Clear();
			}
			base.ImportInput(storage, input);
		}

		protected override void InputUpdate(SyviNia.Loader.Inputs.Input input)
		{
			string oldMask = null;

			// Only containers have a mask here; other inputs, and a null override, go straight to
			// the base update.
			if ((input is InputContainer) && overrideFileMask != null)
			{
				oldMask = ((InputContainer)input).Mask;
				((InputContainer)input).Mask = overrideFileMask;
			}
			try
			{
				base.InputUpdate(input);
			}
			finally
			{
				// Uses the same condition as above, so the mask is restored exactly when it was
				// replaced.
				if ((input is InputContainer) && overrideFileMask != null)
				{
					((InputContainer)input).Mask = oldMask;
				}
			}
		}


		bool resetInputs;
		public bool ResetInputs
		{
			set
			{
				resetInputs = value;
			}
			get
			{
				return resetInputs;
			}
		}

		/// <summary>
		/// Null means no override. Any other value, even an empty string, replaces container masks
		/// and is written to XML.
		/// </summary>
		string overrideFileMask;
		public string OverrideFileMask
		{
			set
			{
				overrideFileMask = value;
			}
			get
			{
				return overrideFileMask;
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
			return "Importing new hits into storage " +
				ParamString.Format(Path.GetFileName(storage)) + ".";
		}


		#region ISyviNiaXml Members

		/// <summary>
		/// Both options are reset even when the reader is not on an importTask element, while
		/// storage keeps its value when its attribute is absent. resetInputs comes from a child
		/// element rather than an attribute, read with a false default.
		/// </summary>
		public void Read(System.Xml.XmlReader reader)
		{
			resetInputs = false;
			overrideFileMask = null;
			if (reader.Name == "importTask")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "storage":
							storage = reader.Value;
							break;
						case "overrideFileMask":
							overrideFileMask = reader.Value;
							break;
					}
				}
				reader.MoveToElement();

				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("importTask");
					return;
				}
				
				reader.ReadStartElement("importTask");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					string localName = reader.Name;

					if (localName == "resetInputs")
					{
						resetInputs = XmlSupport.ReadBoolean(reader, false);
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
			}
		}

		public void Write(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("importTask");
			writer.WriteAttributeString("storage", storage);
			if (overrideFileMask != null)
			{
				writer.WriteAttributeString("overrideFileMask", overrideFileMask);
			}
			// resetInputs is always written as a child element; bool.ToString gives "True" or
			// "False".
			writer.WriteElementString("resetInputs", resetInputs.ToString());
			writer.WriteEndElement();
		}
		#endregion

		/// <summary>
		/// The cast throws InvalidCastException when the source is another task type.
		/// </summary>
		public override void Assign(Task source)
		{
			base.Assign(source);
			ImportNewTask task = (ImportNewTask)source;
			resetInputs = task.resetInputs;
			overrideFileMask = task.overrideFileMask;
		}
	}
}
