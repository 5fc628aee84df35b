/*
 * Declares a task class with just a parameterless constructor and no behavior.
 */
using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using Microsoft.Win32.TaskScheduler;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class ResolveAddressBatchTask
	{
		public ResolveAddressBatchTask()
		{
		}
	}
}
