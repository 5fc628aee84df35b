using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SyviNia.Analyzer.Display;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// One area of the program shown in the main window: it owns a ModuleForm that the main form
	/// hosts while the module is active, and may open and save its data as files.
	/// </summary>
	public abstract class Module
	{
		protected Localizer localizer;
		private string heading;
		private bool visibility = true;

		public Localizer Localizer
		{
			get { return localizer; }
		}

		/// <summary>
		/// The text the header bar shows for the module while it is active.
		/// </summary>
		public string Heading
		{
			get { return heading != null ? heading : GetName(); }
			set
			{
				heading = value;
				if (Analyzer.MainForm != null && Analyzer.MainForm.ActiveModule == this)
					Analyzer.MainForm.UpdateHeading();
			}
		}

		/// <summary>
		/// Whether the module is offered in the module list and on the home page.
		/// </summary>
		public bool Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		public virtual string GetName()
		{
			return localizer["Name"];
		}

		public virtual string GetDescription()
		{
			return localizer["Description"];
		}

		public virtual string GetHelpTopic()
		{
			return localizer["HelpTopic"];
		}

		public abstract int GetImageIndex();

		public abstract Image GetLargeImage();

		public abstract ModuleForm GetModuleForm();

		/// <summary>
		/// Shows the module's form filling the host.
		/// </summary>
		public virtual void Enter(Control host)
		{
			ModuleForm form = GetModuleForm();
			form.Dock = DockStyle.Fill;
			if (form.Parent != host)
				host.Controls.Add(form);
			form.Show();
			form.BringToFront();
			form.ModuleEnter();
		}

		/// <summary>
		/// Asked before another module is entered; setting allow to false keeps this one.
		/// </summary>
		public virtual void Leaving(ref bool allow)
		{
		}

		/// <summary>
		/// Hides the module's form after another module was chosen.
		/// </summary>
		public virtual void Leave()
		{
			ModuleForm form = GetModuleForm();
			form.ModuleLeave();
			form.Hide();
		}

		public virtual void Refresh()
		{
		}

		public virtual void RefreshColors()
		{
		}

		#region Files

		protected virtual string Filter()
		{
			return "All Files|*.*";
		}

		protected virtual string DefaultExt()
		{
			return "";
		}

		protected virtual string DefaultFolder()
		{
			return "";
		}

		protected virtual void Load(string fileName)
		{
		}

		protected virtual void Save(string fileName)
		{
		}

		/// <summary>
		/// Asks for a file of the module's kind and loads it.
		/// </summary>
		public void Load()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Filter();
				dialog.DefaultExt = DefaultExt();
				if (Directory.Exists(DefaultFolder()))
					dialog.InitialDirectory = DefaultFolder();
				if (dialog.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
					Load(dialog.FileName);
			}
		}

		/// <summary>
		/// Asks for a file name and saves the module's data there.
		/// </summary>
		public void Save()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = Filter();
				dialog.DefaultExt = DefaultExt();
				dialog.AddExtension = true;
				if (Directory.Exists(DefaultFolder()))
					dialog.InitialDirectory = DefaultFolder();
				if (dialog.ShowDialog(Analyzer.MainForm) == DialogResult.OK)
					Save(dialog.FileName);
			}
		}

		#endregion
	}
}
