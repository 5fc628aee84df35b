/*
 * Imports a container again from scratch. Open takes the container's used bytes off the analyzer's
 * total log size and resets all of its inputs. It then runs the container import's Open, so the
 * rescan and tree rebuild happen after the reset.
 */
using SyviNia.Loader.Inputs;

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>
	/// Task for re-importing the contents of a directory.
	/// </summary>
	public class ReloadContainerTask : ImportContainerTask
	{
		public ReloadContainerTask()
		{
		}

		public ReloadContainerTask(string storage,
								   InputContainer container):this()
		{
			this.storage = storage;
			this.container = container;
		}

		public override void Open()
		{
			Analyzer.Storages.IncrementTotalLogSize(-this.container.TotalBytesUsed);
			container.Inputs.ResetAll();
			base.Open ();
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
					"StorageTasks.ReImporting", path);
			}
		}
	}
}
