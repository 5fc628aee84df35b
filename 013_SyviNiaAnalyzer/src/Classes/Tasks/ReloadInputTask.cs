/*
 * Imports one input again from scratch. Open subtracts the input's used bytes from the analyzer's
 * total log size and resets the input, then refreshes it when its size reads zero. The inherited
 * Process then does the import.
 */
using SyviNia.Loader.Inputs;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for reloading all the data for a single input
	/// </summary>
	public class ReloadInputTask : ImportInputTask
	{
		public ReloadInputTask()
		{
		}

		public ReloadInputTask(string storage,
							   Input input):this()
		{
			this.storage = storage;
			this.inputItem = input;
		}

		public override void Open()
		{
			Analyzer.Storages.IncrementTotalLogSize(-this.inputItem.TotalBytesUsed);
			inputItem.Reset();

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
					"StorageTasks.ReImportingInput", InputItem.InputName);
			}
		}
	}
}
