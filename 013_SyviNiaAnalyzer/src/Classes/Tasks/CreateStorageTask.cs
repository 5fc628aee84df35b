/*
 * Prepares an import into a named storage, creating the storage when it does not exist yet, and
 * saves and loads that setup as a createStorageTask XML element. Open builds the full name, with a
 * "?d " prefix when date prefixing is on. It then creates the storage, or clears or keeps an
 * existing one, and stores a clone of the configured inputs as the storage's "inputs" metadata.
 * Next it creates any missing tables from the field selection and partitions maps, commits, and
 * hands over to the base import task. Both maps key a Type to a string array, and ReadTable,
 * WriteTable and CloneTable read, write and copy them.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;
using SyviNia.Database;


namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for creating new storages
	/// </summary>
	public class CreateStorageTask : BaseImportTask, ISyviNiaXml
	{
		/// <summary>
		/// The name without the date prefix; Open puts "?d " in front of it when datePrefix is set,
		/// and IsConfigured and Validate both require it to be non-empty.
		/// </summary>
		private string storageName;
		private bool datePrefix;
		private bool openAfterCreate;
		private InputCollection inputs;
		/// <summary>
		/// Maps a record Type to the field names for its table; Open creates tables only for types
		/// listed here, and only when the storage has no table for that type yet.
		/// </summary>
		private Hashtable fieldSelection;
		/// <summary>
		/// Has the same Type-to-string[] shape as fieldSelection; a type's entry becomes the
		/// partition list of its newly created table.
		/// </summary>
		private Hashtable partitions;
		/// <summary>
		/// Defaults to true here and again at the start of each Read, so an XML element without
		/// this attribute clears a storage that already exists.
		/// </summary>
		private bool clearExistingStorage = true;

		public CreateStorageTask()
		{
		}

		/// <summary>
		/// Loads all settings from a createStorageTask element through the explicitly implemented
		/// interface Read.
		/// </summary>
		public CreateStorageTask(XmlReader reader):this()
		{
			((ISyviNiaXml)this).Read (reader);
		}

		
		public string StorageName
		{
			get
			{
				return storageName;
			}

			set
			{
				storageName = value;
			}
		}

		public bool DatePrefix
		{
			get
			{
				return datePrefix;
			}

			set
			{
				datePrefix = value;
			}
		}

		public bool OpenAfterCreate
		{
			get
			{
				return openAfterCreate;
			}

			set
			{
				openAfterCreate = value;
			}
		}

		public bool ClearExistingStorage
		{
			get
			{
				return this.clearExistingStorage;
			}

			set
			{
				this.clearExistingStorage = value;
			}
		}

		public InputCollection Inputs
		{
			get
			{
				return inputs;
			}
			set
			{
				inputs = value;
			}
		}

		public Hashtable FieldSelection
		{
			get
			{
				return fieldSelection;
			}
			set
			{
				fieldSelection = value;
			}
		}

		public Hashtable Partitions
		{
			get
			{
				return this.partitions;
			}
			set
			{
				this.partitions = value;
			}
		}

		public override string Name
		{
			get
			{
				return SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
					"CreateStorageTask.Name", ReportTask.FormatDateParams(StorageName));
			}
		}

		public override string CurrentAction
		{
			get
			{
				return null;
			}
		}

		public override bool IsConfigured
		{
			get
			{
				// Checks only that a name is set; Validate is stricter and also rejects a
				// whitespace-only name and a missing or empty input collection.
				return !string.IsNullOrEmpty(storageName);
			}
		}

		public override string Description(string caption)
		{
			return "Importing logs into new storage " +
				(datePrefix ? "?d " : "") +
				ParamString.Format(storageName) + ".";
		}

		public override void Validate()
		{
			if (storageName == null || storageName.Trim() == "")
			{
				throw new TaskConfigurationException(SyviNia.Analyzer.Resources.Strings.Localizer["StorageTasks.NoStorageSpecified"]);
			}
			if (inputs == null || inputs.Count == 0)
			{
				throw new TaskConfigurationException(SyviNia.Analyzer.Resources.Strings.Localizer["StorageTasks.NoInputsConfigured"]);
			}
		}

		public override void Open()
		{
			// For example, storageName "Weekly" with datePrefix on gives "?d Weekly", and the same
			// string is used both for the lookup and for the creation below.
			string fullStorageName = (datePrefix ? "?d " : "") + storageName;

			// check if storage exists already
			Storage storage = Analyzer.Storages.GetTaskStorage(fullStorageName, false, this);
			// Stays null unless an existing storage is kept rather than cleared; it then decides
			// below whether our inputs are merged into the stored ones or stored alone.
			InputCollection existingInputs = null;

			// The lookup passed false and found nothing, so the call below passes true to create
			// the storage.
			if (storage == null)
			{
				// create new storage
				storage = Analyzer.Storages.GetTaskStorage(fullStorageName, true, this);

				// open it if open after is set
				if (openAfterCreate)
				{
					Analyzer.Storages.Add (storage);
				}
			}
			else
			{
				// storage already existed
				Synopsis.Add(string.Format("Storage '{0}' already exists, appending new inputs", storage.DisplayName), SynopsisMessageType.Information);

				// With clearing on, the old data goes and the inputs metadata is replaced below by
				// our inputs alone; with clearing off, the stored inputs are read back so that
				// ours can be merged into them.
				if (this.clearExistingStorage)
				{
					// clear out any existing storage
					storage.Clear ();
				}
				else
				{
					// get existing inputs
					existingInputs = (InputCollection)storage.GetMetaData("inputs");
				}				
			}

			// store location
			this.storage = storage.Location;

			// Both branches store a clone rather than the task's own collection.
			if (existingInputs != null)
			{
				// merge in our inputs
				existingInputs.Merge(inputs);
				storage.SetMetaData("inputs", existingInputs.Clone());
			}
			else
			{
				// store our inputs
				storage.SetMetaData("inputs", inputs.Clone());
			}

			// create tables
			if (fieldSelection != null)
			{
				// Tables that already exist are left as they are, so changed field lists or
				// partitions for such a type have no effect on an existing storage.
				foreach (DictionaryEntry entry in fieldSelection)
				{
					Type t = (Type)entry.Key;
					string[] fields = (string[])entry.Value;

					if (!storage.Exists(t))
					{
						Table table = storage.CreateTable(t);
						// A type that has no entry in partitions keeps the table's empty partition
						// list.
						if (this.partitions != null && this.partitions[t] != null)
							table.Partition = (string[])this.partitions[t];
						table.Fields = FieldDef.Build(t, fields);
					}
				}
			}

			// commit and open
			storage.Commit();
			// The storage is committed first, so the inputs metadata and the new tables are saved
			// before the base class opens.
			base.Open();
		}

		/// <summary>
		/// Reads an element of schema children, each with a type attribute and field children, into
		/// a Type-to-string[] Hashtable. For example, a schema of type X with fields "a" and ""
		/// gives X -&gt; ["a"]. A type listed twice makes Hashtable.Add throw.
		/// </summary>
		private Hashtable ReadTable(XmlReader reader,
									  string element)
		{
			reader.ReadStartElement(element);
			Hashtable list = new Hashtable();
			while (reader.NodeType != XmlNodeType.EndElement
				&& reader.Name == "schema")
			{
				Type t = null;
				ArrayList fieldList = new ArrayList();
				// Only the first attribute of a schema is checked for the type name.
				reader.MoveToNextAttribute();
				if (reader.Name == "type")
				{
					t = XmlSupport.GetType(reader.Value);
				}
				reader.MoveToElement();
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("schema");
					continue;
				}
				reader.ReadStartElement("schema");
				while (reader.NodeType != XmlNodeType.EndElement
					&& reader.Name == "field")
				{
					string fieldName = XmlSupport.ReadString(reader, "");
					if (fieldName != "")
					{
						fieldList.Add(fieldName);
					}
				}
				reader.ReadEndElement();
				// Types that did not resolve, and schemas with no non-empty field names, are left
				// out, so Open never gets a null key or an empty field list from XML.
				if (t != null && fieldList.Count > 0)
				{
					list.Add(t, fieldList.ToArray(typeof(string)));
				}
			}
			reader.ReadEndElement();
			return list;
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Acts only when the reader is on a createStorageTask element. The three flags fall back
		/// to false, false and true when their attributes are absent, while storageName, inputs and
		/// both maps keep earlier values unless present. bool.Parse throws on anything but true or
		/// false, in any case and with surrounding whitespace.
		/// </summary>
		void ISyviNiaXml.Read(XmlReader reader)
		{
			if (reader.Name == "createStorageTask")
			{
				datePrefix = false;
				openAfterCreate = false;
				this.clearExistingStorage = true;
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "storage":
							storageName = reader.Value;
							break;
						case "datePrefix":
							datePrefix = bool.Parse(reader.Value);
							break;
						case "openAfterCreate":
							openAfterCreate = bool.Parse(reader.Value);
							break;

						case "clearExistingStorage":
							this.clearExistingStorage = bool.Parse(reader.Value);
							break;
					}
				}
				// Leaves the attributes and returns to the element, so that IsEmptyElement and
				// ReadStartElement apply to the element itself.
				reader.MoveToElement();

				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("createStorageTask");
					return;
				}

				reader.ReadStartElement("createStorageTask");
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					switch (reader.Name)
					{
						case "inputs":
							Inputs = new InputCollection (reader);
							break;
						case "fieldSelection":
							fieldSelection = ReadTable(reader, "fieldSelection");
							break;
						case "partitions":
							partitions = ReadTable(reader, "partitions");
							break;

						// Unknown child elements are skipped whole, so unrecognised content moves
						// the loop forward.
						default:
							reader.Skip ();
							break;
					}
				}
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Writes the format that ReadTable reads. A null or empty map writes no element, so
		/// reading it back leaves that map unset. The order of schemas follows Hashtable
		/// enumeration and is not fixed.
		/// </summary>
		private void WriteTable(XmlWriter writer,
								  Hashtable table,
								  string element)
		{
			if (table != null && table.Count > 0)
			{
				writer.WriteStartElement(element);
				foreach (DictionaryEntry entry in table)
				{
					Type type = (Type)entry.Key;
					string[] fields = (string[])entry.Value;
					writer.WriteStartElement("schema");
					writer.WriteAttributeString("type", XmlSupport.GetTypeString(type));
					foreach (string fieldName in fields)
					{
						writer.WriteElementString("field", fieldName);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// datePrefix and openAfterCreate are written only when true, which matches Read's false
		/// defaults; clearExistingStorage is always written, because its default is true.
		/// </summary>
		void ISyviNiaXml.Write(XmlWriter writer)
		{
			writer.WriteStartElement("createStorageTask");
			writer.WriteAttributeString("storage", storageName);
			if (datePrefix)
			{
				writer.WriteAttributeString("datePrefix", "true");
			}
			if (openAfterCreate)
			{
				writer.WriteAttributeString("openAfterCreate", "true");
			}
			writer.WriteAttributeString("clearExistingStorage", this.clearExistingStorage ? "true" : "false");
			if (Inputs != null)
			{
				Inputs.Write (writer);
			}
			WriteTable(writer, fieldSelection, "fieldSelection");
			WriteTable(writer, partitions, "partitions");
			writer.WriteEndElement();
		}

		#endregion

		/// <summary>
		/// Copies every setting from another CreateStorageTask, and the cast throws
		/// InvalidCastException for any other task type. The inputs and both maps are cloned, so
		/// the two tasks do not share these collection objects.
		/// </summary>
		public override void Assign(Task source)
		{
			base.Assign(source);
			CreateStorageTask task = (CreateStorageTask)source;
			storageName = task.storageName;
			datePrefix = task.datePrefix;
			openAfterCreate = task.openAfterCreate;
			clearExistingStorage = task.clearExistingStorage;
			inputs = task.inputs != null ? (InputCollection)task.inputs.Clone() : null;
			fieldSelection = CloneTable(task.fieldSelection);
			partitions = CloneTable(task.partitions);
		}

		/// <summary>
		/// Copies the map entry by entry with a new string array for each type, and the Type keys
		/// are shared; null stays null. Array.Clone is shallow, but the strings in it are
		/// immutable.
		/// </summary>
		private Hashtable CloneTable(Hashtable source)
		{
			if (source == null) return null;
			Hashtable result = new Hashtable();
			foreach (DictionaryEntry entry in source)
			{
				Type key = (Type)entry.Key;
				string[] value = (string[])entry.Value;
				result[key] = value.Clone ();
			}
			return result;
		}


	}
}
