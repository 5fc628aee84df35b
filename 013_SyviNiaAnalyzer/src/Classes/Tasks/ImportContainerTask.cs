/*
 * Imports the inputs of one container into an existing storage, which is identified by its
 * location string. Open refreshes the container and its input list, then flags the storage's
 * inputs metadata to rebuild its tree. Process commits the analyzer, imports the container's
 * inputs, commits the storage even when the import throws, and then reports the hit count.
 */
using SyviNia.Database;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for importing a directory.
	/// </summary>
	public class ImportContainerTask : BaseImportTask
	{
		public ImportContainerTask()
		{
		}

		public ImportContainerTask(string storage,
								   InputContainer container):this()
		{
			this.storage = storage;
			this.container = container;
		}

		protected SyviNia.Loader.Inputs.InputContainer container;
		public SyviNia.Loader.Inputs.InputContainer Container
		{
			get
			{
				return container;
			}
			set
			{
				container = value;
			}
		}

		public override void Open()
		{
			Storage storage = GetStorage(this.storage);

			// force update
			container.Update();
			InputUpdate(container.Inputs);

			// the input tree needs rebuilding
			InputCollection inputs = (InputCollection)storage.GetMetaData("inputs");
			inputs.RebuildTheTree = true;
		}

		public override void Process()
		{
			Analyzer.Commit();

			SyviNia.Database.Storage storage = GetStorage(this.storage);
			try
			{
				Import(storage, container.Inputs);
			}
			finally
			{
				// This commits whatever was imported, even when Import throws partway through.
				storage.Commit();
			}
			Synopsis.Add(SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
				"StorageTasks.HitsImported", totalHitsImported));
		}

		public override string Name
		{
			get
			{
				string path = container.Path;
				if (container.DisplayName != null && container.DisplayName != "")
				{
					path = container.DisplayName;
				}
				return SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
					"StorageTasks.Importing", path);
			}
		}
	}
}
