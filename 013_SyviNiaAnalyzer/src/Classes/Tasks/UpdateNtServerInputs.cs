/*
 * Refreshes the input list of an NtServer input for a storage without importing any data. Process
 * commits the analyzer, looks up the storage, and calls Update on the input. Afterwards it commits
 * only the storage's metadata, even when Update throws. Open does nothing.
 */
using System.Xml.Serialization;
using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Inputs;
using SyviNia.Database;


namespace SyviNia.Analyzer.Classes.Tasks
{
	public class UpdateNtServerInputs : BaseImportTask
	{
		public UpdateNtServerInputs()
		{
		}

		public UpdateNtServerInputs(string storage,
					SyviNia.Loader.Inputs.NtServer input):this()
		{
			this.storage = storage;
			this.inputItem = input;
		}

		#region Properties

		protected SyviNia.Loader.Inputs.NtServer inputItem;
		public SyviNia.Loader.Inputs.NtServer InputItem
		{
			get
			{
				return inputItem;
			}
			set
			{
				inputItem = value;
			}
		}

		#endregion

		public override void Process()
		{
			Analyzer.Commit();
			SyviNia.Database.Storage storage = GetStorage(this.storage);
			try
			{
				inputItem.Update();
			}
			finally
			{
				// Only the metadata is committed, because Update changes the input list and no
				// records.
				storage.CommitMeta();
			}
		}

		public override void Open()
		{
		}

		public override string Name
		{
			get
			{
				return  "Updating PC event log lists...";
			}
		}
	}
}
