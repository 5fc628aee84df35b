/*
 * Imports one input into a storage, guarded by a free disk space check. Open refreshes the input
 * only while its size is still zero. Process commits the analyzer and finds the drive root of the
 * storage location. If free space there is below the minimum, it stops with a synopsis message.
 * Otherwise it runs a timed disk check during the import, then stops that timer and commits the
 * storage whether or not the import succeeds.
 */
using System;
using SyviNia.Library;
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for importing a single input
	/// </summary>
	public class ImportInputTask : BaseImportTask
	{
		public ImportInputTask()
		{
		}

		public ImportInputTask(string storage,
							   Input input):this()
		{
			this.storage = storage;
			this.inputItem = input;
		}

		protected SyviNia.Loader.Inputs.Input inputItem;
		public SyviNia.Loader.Inputs.Input InputItem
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

		public override void Process()
		{
			Analyzer.Commit();
			SyviNia.Database.Storage storage = GetStorage(this.storage);
			//check hd space
			try
			{
				// For example, GetPathRoot of C:\data\store gives C:\; if the call throws, the
				// full location is used for the space check instead.
				HDstoragePath = System.IO.Path.GetPathRoot( storage.Location );
			}
			catch (Exception e)
			{
				HDstoragePath = storage.Location;
			}

			if ( !Analyzer.MinHDSpaceCheck( HDstoragePath ) )
			{
				ThreadTrace.Write( "Low hard drive space unable to import data for {0}" , storage.DisplayName);
				this.Synopsis.Add("Low hard Drive space; unable to import data.");
				return;
			}

			try
			{
				this.TimedHDChecker(Analyzer.MinHDSpace);
				ImportInput(storage, inputItem);
			}
			finally
			{
				// The timer is stopped, released and cleared before the commit.
				if (timer != null)
				{
					timer.Stop();
					timer.Close();
					timer.Dispose();
					timer = null;
				}
				storage.Commit();
			}

			Synopsis.Add(SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
				"StorageTasks.HitsImported", totalHitsImported));
		}

		public override void Open()
		{
			if (inputItem.Size == 0)
			{
				inputItem.Update();
			}
		}

		public override string Name
		{
			get
			{
				return SyviNia.Analyzer.Resources.Strings.Localizer.GetFormat(
					"StorageTasks.ImportingInput", InputItem.InputName);
			}
		}
	}
}
