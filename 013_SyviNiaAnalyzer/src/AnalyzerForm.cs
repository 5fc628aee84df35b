using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
	/// <summary>
	/// The main window: menus, the header bar with one button per module, the panel that hosts
	/// the active module's form, and a status bar showing what the task manager is doing.
	/// </summary>
	public class AnalyzerForm : Form
	{
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenu;
		private ToolStripMenuItem exitMenu;
		private ToolStripMenuItem modulesMenu;
		private ToolStripMenuItem toolsMenu;
		private ToolStripMenuItem optionsMenu;
		private ToolStripMenuItem registrationMenu;
		private ToolStripMenuItem settingsMenu;
		private ToolStripMenuItem updatesMenu;
		private ToolStripMenuItem helpMenu;
		private ToolStripMenuItem contentsMenu;
		private ToolStripMenuItem aboutMenu;
		private AnalyzerHeader header;
		private Panel modulePanel;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusLabel;
		private ToolStripButton stopButton;
		private Timer statusTimer;

		private Localizer localizer;
		private Module activeModule;
		private bool isClosing;

		public AnalyzerForm()
		{
			localizer = Analyzer.GetLocalizer("AnalyzerForm");
			InitializeComponent();
			Analyzer.Localize(this);

			if (Icons.ApplicationIcon != null)
				Icon = Icons.ApplicationIcon;
			Text = Analyzer.AppStrings["FullName"];
			if (!Analyzer.RegistrationInfo.IsRegistered)
				Text += " - " + Analyzer.RegistrationInfo.Action;

			foreach (Module module in Analyzer.Modules)
			{
				if (!module.Visibility)
					continue;

				AnalyzerHeaderButton button = new AnalyzerHeaderButton(module.GetName(), module, GetModuleImage(module));
				header.BottomElements.Add(button);

				ToolStripMenuItem item = new ToolStripMenuItem(module.GetName(), button.Image);
				item.Tag = module;
				item.Click += new EventHandler(ModuleMenuItem_Click);
				modulesMenu.DropDownItems.Add(item);
			}
			// The top row of the header: tools and help menus, about, and feedback by mail.
			header.TopElements.Add(new AnalyzerHeaderButton(localizer["FeedbackButton"], "Feedback", Properties.Resources.Mail));
			header.TopElements.Add(new AnalyzerHeaderButton(localizer["InfoButton"], "Info", Properties.Resources.Information));
			header.TopElements.Add(new AnalyzerHeaderButton(localizer["HelpButton"], "Help", Properties.Resources.HelpBook));
			header.TopElements.Add(new AnalyzerHeaderButton(localizer["ToolsButton"], "Tools", Properties.Resources.Wizard));
			header.ElementClick += new ElementClickEventHandler(Header_ElementClick);

			statusLabel.Text = localizer["Ready"];
			stopButton.Text = localizer["StopButton"];

			// The module chosen last time is shown again; the home page otherwise.
			int index = Analyzer.Options.GetInt32("ActiveModule", 0);
			if (index < 0 || index >= Analyzer.Modules.Count || !Analyzer.Modules[index].Visibility)
				index = 0;
			if (Analyzer.Modules.Count > 0)
				ActiveModule = Analyzer.Modules[index];
		}

		private void InitializeComponent()
		{
			this.menuStrip = new MenuStrip();
			this.fileMenu = new ToolStripMenuItem();
			this.exitMenu = new ToolStripMenuItem();
			this.modulesMenu = new ToolStripMenuItem();
			this.toolsMenu = new ToolStripMenuItem();
			this.optionsMenu = new ToolStripMenuItem();
			this.registrationMenu = new ToolStripMenuItem();
			this.settingsMenu = new ToolStripMenuItem();
			this.updatesMenu = new ToolStripMenuItem();
			this.helpMenu = new ToolStripMenuItem();
			this.contentsMenu = new ToolStripMenuItem();
			this.aboutMenu = new ToolStripMenuItem();
			this.header = new AnalyzerHeader();
			this.modulePanel = new Panel();
			this.statusStrip = new StatusStrip();
			this.statusLabel = new ToolStripStatusLabel();
			this.stopButton = new ToolStripButton();
			this.statusTimer = new Timer();
			this.menuStrip.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();

			this.menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, modulesMenu, toolsMenu, helpMenu });
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Dock = DockStyle.Top;

			this.fileMenu.Name = "fileMenu";
			this.fileMenu.Text = "&File";
			this.fileMenu.DropDownItems.Add(exitMenu);
			this.exitMenu.Name = "exitMenu";
			this.exitMenu.Text = "E&xit";
			this.exitMenu.Click += new EventHandler(ExitMenu_Click);

			this.modulesMenu.Name = "modulesMenu";
			this.modulesMenu.Text = "&Modules";

			this.toolsMenu.Name = "toolsMenu";
			this.toolsMenu.Text = "&Tools";
			this.toolsMenu.DropDownItems.AddRange(new ToolStripItem[] { optionsMenu, settingsMenu, registrationMenu, updatesMenu });
			this.optionsMenu.Name = "optionsMenu";
			this.optionsMenu.Text = "&Options";
			this.optionsMenu.Click += new EventHandler(OptionsMenu_Click);
			this.settingsMenu.Name = "settingsMenu";
			this.settingsMenu.Text = "&Import / Export Settings";
			this.settingsMenu.Click += new EventHandler(SettingsMenu_Click);
			this.registrationMenu.Name = "registrationMenu";
			this.registrationMenu.Text = "&Manage Registrations";
			this.registrationMenu.Click += new EventHandler(RegistrationMenu_Click);
			this.updatesMenu.Name = "updatesMenu";
			this.updatesMenu.Text = "&Check for Updates";
			this.updatesMenu.Click += new EventHandler(UpdatesMenu_Click);

			this.helpMenu.Name = "helpMenu";
			this.helpMenu.Text = "&Help";
			this.helpMenu.DropDownItems.AddRange(new ToolStripItem[] { contentsMenu, aboutMenu });
			this.contentsMenu.Name = "contentsMenu";
			this.contentsMenu.Text = "&Contents";
			this.contentsMenu.Click += new EventHandler(ContentsMenu_Click);
			this.aboutMenu.Name = "aboutMenu";
			this.aboutMenu.Text = "&About";
			this.aboutMenu.Click += new EventHandler(AboutMenu_Click);

			this.header.Name = "header";
			this.header.Dock = DockStyle.Top;
			this.header.Height = 88;

			this.modulePanel.Name = "modulePanel";
			this.modulePanel.Dock = DockStyle.Fill;

			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Items.AddRange(new ToolStripItem[] { statusLabel, stopButton });
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Spring = true;
			this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.stopButton.Name = "stopButton";
			this.stopButton.Enabled = false;
			this.stopButton.Click += new EventHandler(StopButton_Click);

			this.statusTimer.Interval = 1000;
			this.statusTimer.Tick += new EventHandler(StatusTimer_Tick);
			this.statusTimer.Enabled = true;

			this.ClientSize = new Size(1000, 700);
			this.Controls.Add(this.modulePanel);
			this.Controls.Add(this.header);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
			this.Name = "AnalyzerForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private static Image GetModuleImage(Module module)
		{
			int index = module.GetImageIndex();
			if (index >= 0)
				return Icons.Toolbar.ImageList.Images[index];
			return new Bitmap(16, 16);
		}

		/// <summary>
		/// True once the window has started to close.
		/// </summary>
		public bool IsClosing
		{
			get { return isClosing; }
		}

		/// <summary>
		/// The module whose form fills the window. Setting it asks the current module whether it
		/// may be left, then leaves it and enters the new one.
		/// </summary>
		public Module ActiveModule
		{
			get { return activeModule; }
			set
			{
				if (value == null || value == activeModule)
					return;

				if (activeModule != null)
				{
					bool allow = true;
					activeModule.Leaving(ref allow);
					if (!allow)
						return;
					activeModule.Leave();
				}

				activeModule = value;
				Analyzer.Options.SetInt32("ActiveModule", Analyzer.Modules.IndexOf(value));

				foreach (AnalyzerHeaderElement element in header.BottomElements)
				{
					AnalyzerHeaderButton button = element as AnalyzerHeaderButton;
					if (button != null)
						button.Selected = button.Tag == value;
				}
				foreach (ToolStripItem item in modulesMenu.DropDownItems)
				{
					if (item is ToolStripMenuItem)
						((ToolStripMenuItem)item).Checked = item.Tag == value;
				}

				header.DockImage = value.GetLargeImage();
				header.DockName = value.GetName();
				value.Enter(modulePanel);
				UpdateHeading();
			}
		}

		/// <summary>
		/// Shows the active module's heading in the header bar.
		/// </summary>
		public void UpdateHeading()
		{
			if (activeModule != null)
				header.DockStateText = activeModule.Heading;
			header.Invalidate();
		}

		private void Header_ElementClick(object sender, ElementClickEventArgs e)
		{
			AnalyzerHeaderButton button = e.Element as AnalyzerHeaderButton;
			if (button == null)
				return;
			if (button.Tag is Module)
				ActiveModule = (Module)button.Tag;
			else if ((string)button.Tag == "Tools")
				header.ShowDropdownMenu(button, DropdownOf(toolsMenu));
			else if ((string)button.Tag == "Help")
				header.ShowDropdownMenu(button, DropdownOf(helpMenu));
			else if ((string)button.Tag == "Info")
				AboutMenu_Click(sender, EventArgs.Empty);
			else if ((string)button.Tag == "Feedback")
				Analyzer.EmailSupport(Analyzer.AppStrings["FullName"] + " Feedback");
		}

		/// <summary>
		/// A drop-down holding the entries of a menu of the menu bar.
		/// </summary>
		private static ContextMenuStrip DropdownOf(ToolStripMenuItem menu)
		{
			ContextMenuStrip dropdown = new ContextMenuStrip();
			foreach (ToolStripItem item in menu.DropDownItems)
			{
				ToolStripMenuItem source = (ToolStripMenuItem)item;
				dropdown.Items.Add(new ToolStripMenuItem(source.Text, source.Image, delegate(object s, EventArgs a) { source.PerformClick(); }));
			}
			return dropdown;
		}

		private void ModuleMenuItem_Click(object sender, EventArgs e)
		{
			ActiveModule = (Module)((ToolStripItem)sender).Tag;
		}

		private void ExitMenu_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OptionsMenu_Click(object sender, EventArgs e)
		{
			using (OptionsDialog dialog = new OptionsDialog())
			{
				dialog.ShowDialog(this);
			}
			foreach (Module module in Analyzer.Modules)
				module.RefreshColors();
		}

		private void SettingsMenu_Click(object sender, EventArgs e)
		{
			using (SettingPorterDialog dialog = new SettingPorterDialog())
			{
				dialog.ShowDialog(this);
			}
		}

		private void RegistrationMenu_Click(object sender, EventArgs e)
		{
			using (RegistrationDialog dialog = new RegistrationDialog(Analyzer.Badge, Analyzer.RegistrationInfo))
			{
				dialog.ShowDialog(this);
			}
		}

		private void UpdatesMenu_Click(object sender, EventArgs e)
		{
			try
			{
				Analyzer.CreateUpdater(this).Execute();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ContentsMenu_Click(object sender, EventArgs e)
		{
			Analyzer.ShowHelp(activeModule != null ? activeModule.GetHelpTopic() : "");
		}

		private void AboutMenu_Click(object sender, EventArgs e)
		{
			using (Form about = (Form)Activator.CreateInstance(Analyzer.Badge.AboutForm))
			{
				about.ShowDialog(this);
			}
		}

		private void StopButton_Click(object sender, EventArgs e)
		{
			Analyzer.TaskManager.Stop();
		}

		/// <summary>
		/// Shows the running task and its action, or "Ready" when none runs.
		/// </summary>
		private void StatusTimer_Tick(object sender, EventArgs e)
		{
			TaskSnapshot[] snapshot = Analyzer.TaskManager.GetSnapshot();
			if (snapshot.Length == 0)
				statusLabel.Text = localizer["Ready"];
			else if (snapshot.Length == 1)
				statusLabel.Text = string.IsNullOrEmpty(snapshot[0].CurrentAction) ? snapshot[0].Name : snapshot[0].Name + ": " + snapshot[0].CurrentAction;
			else
				statusLabel.Text = snapshot[0].Name + " (" + localizer["MultipleActionsRunning"] + ")";
			stopButton.Enabled = snapshot.Length > 0;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (activeModule != null)
			{
				bool allow = true;
				activeModule.Leaving(ref allow);
				if (!allow)
				{
					e.Cancel = true;
					return;
				}
			}
			isClosing = true;
			statusTimer.Enabled = false;
			base.OnFormClosing(e);
			Analyzer.Commit();
		}
	}

	/// <summary>
	/// Help > About: product, version, registration state.
	/// </summary>
	public class AnalyzerAboutForm : Form
	{
		public AnalyzerAboutForm()
		{
			Text = "About " + Analyzer.AppStrings["FullName"];
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 160);

			Label label = new Label();
			label.SetBounds(12, 12, 336, 100);
			label.Text = string.Format("{0}\r\nVersion {1}\r\n\r\n{2}\r\n\r\n{3}", Analyzer.AppStrings["FullName"],
				Analyzer.Badge.GetVersionString(), Analyzer.RegistrationInfo.Action, Analyzer.AppStrings["Company"]);
			Controls.Add(label);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(273, 125, 75, 23);
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
