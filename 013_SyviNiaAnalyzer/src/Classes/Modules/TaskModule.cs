using System;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// Tasks module
	/// </summary>
	public class TaskModule : Module
	{
		private TaskModuleForm taskForm;

		/// <summary>
		/// Module constructor
		/// </summary>
		public TaskModule()
		{
			localizer = Analyzer.GetLocalizer("Modules.Task");
			taskForm = new TaskModuleForm(this);
			Analyzer.Localize(taskForm);
		}

		/// <summary>
		/// Updates the synopsis box for a specified task id, if the task is currently being viewed on-screen
		/// </summary>
		/// <param name="task">The task to update (if it is currently being viewed)</param>
		public void UpdateSynopsis(Job task)
		{
			Job shown = null;
			// SelectedIndex is -1 when nothing is selected, and an empty list has no entry to
			// index, so both are checked before Tasks is read.
			if (taskForm.navView.Count > 0 && taskForm.navView.SelectedIndex != -1)
				shown = Tasks[taskForm.navView.SelectedIndex];
			// Jobs are compared as objects, so only the instance currently on screen triggers a
			// redraw.
			if (shown == task)
				taskForm.UpdateSynopsis();
		}

		/// <summary>
		/// Returns the correct image index from the Toolbar image list
		/// </summary>
		/// <returns>The ToolBar ImageList index</returns>
		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleTasks"];
		}

		/// <summary>
		/// Returns a 48x48 version of the module image
		/// </summary>
		/// <returns>48x48 Image</returns>
		public override System.Drawing.Image GetLargeImage()
		{
			return SyviNia.Analyzer.Properties.Resources.ModuleTasks48;
		}

		/// <summary>
		/// Returns the appropriate module form
		/// </summary>
		/// <returns>Module form</returns>
		public override ModuleForm GetModuleForm()
		{
			return (taskForm);
		}

		/// <summary>
		/// Implements the Refresh function
		/// </summary>
		public override void Refresh()
		{
		}

		/// <summary>
		/// Returns the collection of tasks in this module.
		/// </summary>
		public JobCollection Tasks
		{
			get
			{
				// This is the collection shared through Analyzer, not a copy, so Load adds to
				// whatever jobs are already present.
				return (Analyzer.Tasks);
			}
		}

		#region SyviNiaWorkspace overrides for data storage

		/// <summary>
		/// Default extension(s) for modules data
		/// </summary>
		/// <returns>Default extension</returns>
		protected override string DefaultExt()
		{
			return ("Tasks");
		}
	
		/// <summary>
		/// Implements the DefaultFolder function
		/// </summary>
		/// <returns>Path to the modules default directory</returns>
		protected override string DefaultFolder()
		{
			return (Analyzer.Paths["Tasks"]);
		}

		/// <summary>
		/// Implements the Filter function
		///
		/// The filter must include an extension for the custom file type of the module (i.e. *.Sniff) as well
		/// as an additional option (i.e. Sniff Files|*.Sniff|All Files|*.*)
		/// </summary>
		/// <returns>Filter string</returns>
		protected override string Filter()
		{
			return ("Tasks files|*.Task;*.Tasks|All Files|*.*");
		}

		public override void Enter(Control host)
		{
			base.Enter(host);
			System.Diagnostics.Trace.WriteLine("Tasks dock entered.");
			// On entry the first job is selected, unless a selection already exists or the list is
			// empty.
			if (taskForm.navView.SelectedIndex == -1 && taskForm.navView.Count > 0)
				taskForm.navView.SelectedIndex = 0;
		}

		/// <summary>
		/// Implements a load operation
		/// </summary>
		/// <param name="fileName">Filename to load</param>
		protected override void Load(string fileName)
		{
			try
			{
				// A file saved by Save holds the whole collection, so it is tried first; any
				// failure here, including a file holding one job, falls through to the single-job
				// read.
				JobCollection tasks = (JobCollection)XmlSupport.Read(fileName, typeof(JobCollection));
				foreach (Job t in tasks)
					Analyzer.Tasks.Add(t);
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine("Error while opening tasks file as a collection (" + exc.Message +
					"). Attempting open as single-task file.");
				System.Diagnostics.Trace.WriteLine("Exception: " + exc.ToString());
				try
				{
					// This second read uses the same file, and only its failure is shown to the
					// user, with both messages side by side.
					Job task = (Job)XmlSupport.Read(fileName, typeof(Job));
					Analyzer.Tasks.Add(task);
				}
				catch (Exception exc2)
				{
					System.Diagnostics.Trace.WriteLine("Error while opening tasks file as a single-task file (" + exc2.Message +
						"). Giving up.");
					System.Diagnostics.Trace.WriteLine("Exception: " + exc2.ToString());
					MessageBox.Show(string.Format("Unable to open tasks file;\n  As multi: {0}\n  As single: {1}",
						exc.Message, exc2.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			// This runs whether the load succeeded or failed, so the list always ends sorted and
			// in step with the collection.
			Analyzer.Tasks.Sort();
			// The nav list shows only a count, and its indices are read back as positions in
			// Tasks, so it must be reset after every change to the collection.
			taskForm.navView.Count = Analyzer.Tasks.Count;
			taskForm.Refresh();
		}

		/// <summary>
		/// Implements a save operation
		/// </summary>
		/// <param name="fileName">Filename to save</param>
		protected override void Save(string fileName)
		{
			// All jobs go into one file, which Load reads back as a collection.
			XmlSupport.Write(fileName, Analyzer.Tasks);
		}

		#endregion
	}
}
