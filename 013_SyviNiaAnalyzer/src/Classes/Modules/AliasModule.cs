/*
 * Runs the alias module: it owns an AliasModuleForm and keeps its alias list, group buttons and
 * menus in step with the shared Analyzer.Aliases collection, and it handles creating, editing,
 * deleting, loading, saving, importing and exporting aliases. Most editing actions change the
 * collection, call Analyzer.CommitAliases, dispatch "AliasesChanged" and then call Refresh, which
 * re-sorts the aliases, binds the selected one to the frame and sets what is visible. Longer work
 * is handed to Analyzer.TaskManager, and successful results come back through the TaskFinish
 * handler. Unassigned values are held twice: the raw list from the build task, and a sorted,
 * de-duplicated, filtered copy that backs the unassigned view.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Collections.Generic;

using SyviNia.Library;
using SyviNia.Analyzer.Classes;
using SyviNia.Analyzer.Display;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Database;
using SyviNia.Loader;
using SyviNia.Analyzer.Classes.Tasks;
using View = SyviNia.Controls.View;

namespace SyviNia.Analyzer.Classes.Modules
{
	public class AliasModule : Module
	{
		#region Private Variables
		/// <summary>
		/// Re-entrancy guard for Refresh: a call made while one is in progress is ignored.
		/// </summary>
		private bool refreshing = false;
		private AliasModuleForm aliasForm;
		/// <summary>
		/// The alias the current unassigned list was built for; a selection change clears the lists
		/// only when the alias differs from this one.
		/// </summary>
		private Alias unassignedAlias;
		/// <summary>
		/// Raw values returned by the last BuildUnassignedTask, before filtering.
		/// </summary>
		internal StringCollection unassigned = new StringCollection();
		/// <summary>
		/// Sorted, de-duplicated subset of unassigned that the unassigned view draws from; values
		/// added to a group are removed from it.
		/// </summary>
		private ArrayList filteredUnassigned = new ArrayList();
		/// <summary>
		/// Current sort order for the alias list; it is replaced when a column header is clicked so
		/// that later Refresh calls keep the chosen order.
		/// </summary>
		private AliasComparer aliasComparer = new AliasComparer();
		#endregion
		#region Constructor
		public AliasModule()
		{
			localizer = Analyzer.GetLocalizer("Modules.Alias");
			aliasForm = new AliasModuleForm(this);
			Analyzer.Localize(aliasForm);
			aliasForm.aliasFrame.AllAliases = Analyzer.Aliases;
			aliasForm.unassignedSpyBar.Items["RefreshUnassigned"].Image = Icons.Toolbar.GetImage("RefreshGlyph");
			aliasForm.findSpyBar.Items["Find"].Image = Icons.Toolbar.GetImage("FilterGlyph");
			aliasForm.findSpyBar.Items["Clear"].Image = Icons.Toolbar.GetImage("ClearGlyph");
			aliasForm.aliasFrame.AllAliases = Analyzer.Aliases;
			aliasForm.aliasFrame.StripeColor = EyeCandy.UserColor;
			aliasForm.aliasView.Images = Icons.Toolbar.ImageList;
			aliasForm.aliasView.NeedData += new ButtonViewNeedDataEventHandler(AliasView_NeedData);
			aliasForm.aliasView.SelectionChanged += new ViewSelectionChangedEventHandler(AliasView_SelectionChanged);
			aliasForm.aliasView.DoubleClick += new EventHandler(AliasView_DoubleClick);
			aliasForm.aliasView.ColumnClicked += new ViewColumnClickedEventHandler(AliasView_ColumnClicked);
			aliasForm.unassignedView.NeedData += new ViewNeedDataEventHandler(UnassignedView_NeedData);
			aliasForm.unassignedView.SelectionChanged += new ViewSelectionChangedEventHandler(UnassignedView__SelectionChanged);
			// Refresh runs before the task handler is attached, so the first render does not
			// depend on any task finishing.
			Refresh();
			Analyzer.TaskManager.TaskFinish += new TaskEventHandler(TaskManager_TaskFinish);
		}
		#endregion
		#region Public Methods
		public void UpdateAllAliases()
		{
			// The form may not exist yet if this is called while the constructor is still running.
			if (null != aliasForm)
				aliasForm.aliasFrame.AllAliases = Analyzer.Aliases;
		}
		public override void RefreshColors()
		{
			base.RefreshColors();
			aliasForm.aliasFrame.StripeColor = EyeCandy.UserColor;
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Only successful tasks are handled, and they are routed by runtime type; failed tasks and
		/// other task types are ignored here.
		/// </summary>
		private void TaskManager_TaskFinish(object sender, TaskEventArgs e)
		{
			if (e.Task.Result == TaskResult.Success)
			{
				if (e.Task is ResolveIPsTask)
					TaskCompleted((ResolveIPsTask)e.Task);
				else if (e.Task is BuildUnassignedTask)
					TaskCompleted((BuildUnassignedTask)e.Task);
				else if (e.Task is ImportLdapTask)
					TaskCompleted((ImportLdapTask)e.Task);
				else if (e.Task is ImportUsersTask)
					TaskCompleted((ImportUsersTask)e.Task);
			}
		}

		private void TaskCompleted(ResolveIPsTask task)
		{
			Refresh();
		}

		/// <summary>
		/// Takes the new raw list, resets the filter to show all of it, and shows again the buttons
		/// that UnassignedList hid while the task ran.
		/// </summary>
		private void TaskCompleted(BuildUnassignedTask task)
		{
			unassigned = task.Unassigned;
			ClearUnassigned();
			aliasForm.groupsGroup["ShowUnassigned"].Visible = Analyzer.Aliases.Valid(aliasForm.aliasView.SelectedIndex);
			aliasForm.unassignedSpyBar.Items["RefreshUnassigned"].Visible = Analyzer.Aliases.Valid(aliasForm.aliasView.SelectedIndex);
			// Resolve is offered only when there is a selected alias and at least one unassigned
			// value to resolve.
			aliasForm.groupsGroup["Resolve"].Visible = Analyzer.Aliases.Valid(aliasForm.aliasView.SelectedIndex) && filteredUnassigned.Count > 0;
		}

		private void TaskCompleted(ImportLdapTask task)
		{
			Refresh();
		}

		private void TaskCompleted(ImportUsersTask task)
		{
			Refresh();
		}

		#endregion
		#region Module Overrides
		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleAliases"];
		}

		public override Image GetLargeImage()
		{
			return SyviNia.Analyzer.Properties.Resources.ModuleAliases48;
		}

		public override ModuleForm GetModuleForm()
		{
			return aliasForm;
		}

		#endregion
		#region Internal Methods
		/// <summary>
		/// Opens the configuration dialog for a new alias and adds the alias only if the dialog is
		/// confirmed. The first Refresh sorts the list and updates the view's Count, so IndexOf
		/// gives the alias's sorted position and that index is in range; the second Refresh then
		/// binds the frame, heading and buttons to the new selection.
		/// </summary>
		internal void NewAlias(Alias alias)
		{
			BuildAllSummaries();
			using (ConfigureAliasForm form = new ConfigureAliasForm(alias, aliasForm.aliasFrame.AllSummaries, Analyzer.Aliases))
			{
				if (form.Execute(aliasForm))
				{
					Analyzer.Aliases.Add(alias);
					Analyzer.CommitAliases();
					Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
					Refresh();
					aliasForm.aliasView.SelectedIndex = Analyzer.Aliases.IndexOf(alias);
					Refresh();
				}
			}
		}

		/// <summary>
		/// Builds one summary for each schema type that has data: every table across all storages
		/// with records and an origin type derived from BaseSchema counts, and when several tables
		/// share a type only the first adds a summary, because ContainsKey skips the rest.
		/// </summary>
		protected void BuildAllSummaries()
		{
			aliasForm.aliasFrame.AllSummaries.Clear();
			foreach (Storage storage in Analyzer.Storages)
			{
				foreach (Table table in storage.GetTables())
				{
					if (table.Records > 0 && table.OriginType != null && table.OriginType.IsSubclassOf(typeof(SyviNia.Loader.Formats.Schemas.BaseSchema)))
					{
						if (!aliasForm.aliasFrame.AllSummaries.ContainsKey(table.OriginType))
							aliasForm.aliasFrame.AllSummaries.Add(table.OriginType, SyviNia.Common.Queries.Summaries.Get(table.OriginType, null, false, true));
					}
				}
			}
		}
		#endregion
		#region Saving and Loading
		protected override string Filter()
		{
			return localizer["Filter"];
		}

		protected override string DefaultExt()
		{
			return "Aliases";
		}

		protected override string DefaultFolder()
		{
			return Analyzer.Paths["Aliases"];
		}

		protected override void Save(string fileName)
		{
			XmlSupport.Write(fileName, Analyzer.Aliases);
		}

		protected override void Load(string fileName)
		{
			ISyviNiaXml xml = new Aliases();

			try
			{
				using (StreamReader reader = new StreamReader(fileName))
				{
					if (reader.Peek() == '<')
					{
						XmlTextReader xmlReader = new XmlTextReader(reader);
						xmlReader.WhitespaceHandling = WhitespaceHandling.Significant;
						xmlReader.MoveToContent();

						if (xmlReader.Name == "object")
						{
							((Aliases)xml).LoadFromAnalyzerXml(fileName);
						}
						else if (xmlReader.Name == "stringAlias")
						{
							xml = new StringAlias(xmlReader);
						}
						else if (xmlReader.Name == "subnetAlias")
						{
							xml = new SubnetAlias(xmlReader);
						}
						else if (xmlReader.Name == "aliases")
						{
							((Aliases)xml).Read(xmlReader);
						}
					}
					else
					{
						// The first field of each line is the entry key; repeated keys add to the
						// same entry, and empty fields are skipped.
						xml = new StringAlias(Path.GetFileNameWithoutExtension(fileName));

						string input = reader.ReadLine();
						// An empty file counts as invalid at once, so the loop does not run and
						// the message below is shown.
						bool invalid = null == input;
						while (null != input && !invalid)
						{
							string[] parts = LoaderSupport.ExtractQuotes(input, ",");
							if (0 < parts.Length)
							{
								int loc = ((Alias)xml).Entries.IndexOf(parts[0]);
								if (-1 == loc)
									loc = ((Alias)xml).Entries.Add(parts[0]);

								for (int values = 1; values < parts.Length; values++)
								{
									if ("" != parts[values])
										((AliasEntry)((StringAlias)xml)[loc]).Values.Add(parts[values]);
								}
							}
							else
								invalid = true;

							input = reader.ReadLine();
						}
						// Reading stops at the first line that gives no fields. Setting xml to
						// null makes it neither Alias nor Aliases, so nothing from the file is
						// added.
						if (invalid)
						{
							MessageBox.Show(localizer.GetFormat("NotValid", fileName));
							xml = null;
						}
					}
				}

				// A single alias with a new name is added directly. If the name exists, Yes merges
				// into the existing alias, No adds a renamed copy and Cancel adds nothing.
				if (xml is Alias)
				{
					string name = ((Alias)xml).Name;
					Alias existing = Analyzer.Aliases.Find(name);
					if (null == existing)
					{
						Analyzer.Aliases.Add((Alias)xml);
					}
					else
					{
						DialogResult fileMove = MessageBox.Show(aliasForm, localizer.GetFormat("MergeAlias", name), localizer.GetString("MergeAliasTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
						if (DialogResult.Yes == fileMove)
						{
							existing.Merge((Alias)xml);
						}
						else if (DialogResult.No == fileMove)
						{
							// The loop increments before testing, so the first suffix tried is "
							// (2)": if "Hosts (2)" exists but "Hosts (3)" does not, counter ends
							// at 3 and the copy is named "Hosts (3)".
							int counter = 1;
							while (null != Analyzer.Aliases.Find(((Alias)xml).Name + " (" + (++counter).ToString() + ")")) ;

							((Alias)xml).Name = ((Alias)xml).Name + " (" + counter.ToString() + ")";
							Analyzer.Aliases.Add((Alias)xml);
						}
					}
				}
				else if (xml is Aliases)
				{
					// When the current list is empty the prompt is skipped and treated as Yes. No
					// clears the current list first, so the file's aliases replace it; Yes keeps
					// it and merges by name; Cancel leaves it unchanged.
					DialogResult fileMove = (0 == Analyzer.Aliases.Count) ? DialogResult.Yes : MessageBox.Show(aliasForm, localizer.GetString("MergeAliases"), localizer.GetString("MergeAliasTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (DialogResult.No == fileMove)
					{
						Analyzer.Aliases.Clear();
					}

					if (DialogResult.Yes == fileMove || DialogResult.No == fileMove)
					{
						foreach (Alias alias in (Aliases)xml)
						{
							if (null == Analyzer.Aliases.Find(alias.Name))
							{
								Analyzer.Aliases.Add(alias);
							}
							else
							{
								Analyzer.Aliases.Find(alias.Name).Merge(alias);
							}
						}
					}
				}
				// The change notice is sent whichever answer was given, including Cancel.
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
			}
			catch (Exception e)
			{
				// A read or parse failure ends the load with an error box; aliases already added
				// before the exception stay in the collection.
				MessageBox.Show(localizer.GetFormat("ErrorLoading", e.Message), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Runs after the try block, so the view is refreshed whether or not the load
			// succeeded.
			Refresh();
		}
		#endregion
		#region Refresh
		public override void Refresh()
		{
			if (!refreshing)
			{
				refreshing = true;

				// Sorting first keeps list indices in step with what the view shows, since
				// SelectedIndex below indexes straight into the sorted collection.
				Analyzer.Aliases.Sort(aliasComparer);

				aliasForm.aliasView.Count = Analyzer.Aliases.Count;
				bool validAlias = Analyzer.Aliases.Valid(aliasForm.aliasView.SelectedIndex);
				Alias alias = (validAlias) ? Analyzer.Aliases[aliasForm.aliasView.SelectedIndex] : null;
				aliasForm.aliasFrame.Alias = alias;
				aliasForm.aliasFrame.Refresh();

				Heading = (validAlias) ? localizer.GetFormat("HeaderAliasSelected", Analyzer.Aliases[aliasForm.aliasView.SelectedIndex].Name) :
					localizer.GetString("HeaderNothingSelected");
				aliasForm.aliasesGroup["NewAlias"].Visible = true;
				aliasForm.aliasesGroup["EditAlias"].Visible = validAlias;
				aliasForm.aliasesGroup["DeleteAlias"].Visible = validAlias;
				aliasForm.aliasesGroup["LoadAlias"].Visible = true;
				aliasForm.aliasesGroup["SaveAlias"].Visible = Analyzer.Aliases.Count > 0;
				aliasForm.aliasesGroup["SaveThisAlias"].Visible = validAlias;
				aliasForm.aliasesGroup["TShoot"].Visible = Analyzer.Aliases.Count > 0;
				aliasForm.aliasesGroup["TShootSingle"].Visible = validAlias;
				aliasForm.importExportGroup["ExportCSV"].Visible = validAlias;
				aliasForm.importExportGroup["ResolveNew"].Visible = true;
				aliasForm.groupsGroup["AddKey"].Visible = validAlias;
				// Editing or deleting a group also needs a selection inside the alias frame.
				aliasForm.groupsGroup["Edit"].Visible = validAlias && aliasForm.aliasFrame.ValidSelection;
				aliasForm.groupsGroup["DeleteKey"].Visible = validAlias && aliasForm.aliasFrame.ValidSelection;
				aliasForm.groupsGroup["ClearKeys"].Visible = validAlias;
				aliasForm.groupsGroup["ShowUnassigned"].Visible = validAlias;
				aliasForm.groupsGroup["ImportFromDomain"].Visible = validAlias;
				aliasForm.groupsGroup["Resolve"].Visible = validAlias && filteredUnassigned.Count > 0;
				aliasForm.unassignedSpyBar.Items["RefreshUnassigned"].Visible = validAlias;

				// Runs after the visibility settings above, because the navigation menu copies
				// them.
				MenuRefresh();
				refreshing = false;
			}
		}
		#region Menu Refresh
		private void MenuRefresh()
		{
			NavMenuRefresh();
			UnassignedMenuRefresh();
		}

		private void UnassignedMenuRefresh()
		{
			bool validSelection = -1 != aliasForm.unassignedView.SelectedIndex;
			// Adding to the selected group needs both an unassigned value and a group in the frame
			// to be selected.
			bool validAliasSelection = -1 < aliasForm.aliasFrame.aliasValues.SelectedIndex;
			aliasForm.unassignedMenu.Items["addToNewGroup"].Enabled = validSelection;
			aliasForm.unassignedMenu.Items["addToSelectedGroup"].Enabled = validSelection & validAliasSelection;
			// Adding as several groups is enabled only when more than one unassigned value is
			// selected.
			aliasForm.unassignedMenu.Items["addAsMultipleGroups"].Enabled = validSelection && 1 < aliasForm.unassignedView.Selected.Count;
		}

		private void NavMenuRefresh()
		{
			// Menu items are enabled to match the visibility Refresh just gave the matching
			// buttons.
			aliasForm.navMenu.Items["editToolStripMenuItem"].Enabled = aliasForm.aliasesGroup["EditAlias"].Visible;
			aliasForm.navMenu.Items["deleteToolStripMenuItem"].Enabled = aliasForm.aliasesGroup["DeleteAlias"].Visible;
			aliasForm.navMenu.Items["saveAllAliasesToolStripMenuItem"].Enabled = aliasForm.aliasesGroup["SaveAlias"].Visible;
			aliasForm.navMenu.Items["saveThisAliasToolStripMenuItem"].Enabled = (-1 != aliasForm.aliasView.SelectedIndex);
			aliasForm.navMenu.Items["troubleshootSelectedAliasToolStripMenuItem"].Enabled = (-1 != aliasForm.aliasView.SelectedIndex);
		}
		#endregion
		#endregion
		#region View Events
		private void AliasView_NeedData(object sender, ButtonViewNeedDataEventArgs e)
		{
			// The view asks for rows by index, so an index outside the collection leaves the item
			// unfilled.
			if (Analyzer.Aliases != null && Analyzer.Aliases.Valid(e.ItemIndex))
			{
				e.Item.Name = Analyzer.Aliases[e.ItemIndex].Name;
				e.Item.Details = Analyzer.Aliases[e.ItemIndex].Description;
				e.Item.Image = Icons.Toolbar["ModuleAliases"];
			}
		}

		/// <summary>
		/// Called with null arguments from Enter, and it does not use them. The unassigned lists
		/// are cleared only when the frame's alias differs from the one they were built for;
		/// Refresh then binds the frame to the new selection.
		/// </summary>
		private void AliasView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			if (unassignedAlias != aliasForm.aliasFrame.Alias)
			{
				unassigned.Clear();
				filteredUnassigned.Clear();
			}
			unassignedAlias = aliasForm.aliasFrame.Alias;
			SetupUnassigned();

			Refresh();
		}
		#endregion
		#region Alias Actions
		#region Groups
		/// <summary>
		/// Group edits go through the frame and are then committed; the frame is left to update its
		/// own display.
		/// </summary>
		internal void AddKey()
		{
			aliasForm.aliasFrame.AddKey();
			Analyzer.CommitAliases();
		}

		internal void DeleteKey()
		{
			aliasForm.aliasFrame.DeleteKey();
			Analyzer.CommitAliases();
		}

		/// <summary>
		/// Removes every group from the frame's alias only after the user confirms.
		/// </summary>
		internal void ClearKeys()
		{
			if (DialogResult.Yes == MessageBox.Show(aliasForm, localizer.GetString("ConfirmDeleteAll"), localizer["DeleteAllGroups"], MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				aliasForm.aliasFrame.Alias.Entries.Clear();
				Analyzer.CommitAliases();
				Refresh();
			}
		}

		internal void EditKey()
		{
			aliasForm.aliasFrame.Edit();
			Analyzer.CommitAliases();
		}

		internal void AddValue()
		{
			aliasForm.aliasFrame.AddValue();
		}

		#endregion
		#region Import/Export
		/// <summary>
		/// Reads each chosen CSV file into the selected alias, which must be a valid index when the
		/// dialog is confirmed. Each file has its own try, so a failing file shows its error and
		/// the remaining files are still read. A line without fields stops that file, but lines
		/// already read stay in the alias.
		/// </summary>
		internal void ImportCSV()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "CSV files|*.csv";
			dialog.DefaultExt = "csv";
			dialog.InitialDirectory = DefaultFolder();
			dialog.Multiselect = true;

			if (DialogResult.OK == dialog.ShowDialog(Analyzer.MainForm))
			{
				Alias alias = Analyzer.Aliases[aliasForm.aliasView.SelectedIndex];
				foreach (string fileName in dialog.FileNames)
				{
					try
					{
						using (StreamReader reader = new StreamReader(fileName))
						{
							string input = reader.ReadLine();
							bool invalid = null == input;
							while (null != input && !invalid)
							{
								string[] parts = LoaderSupport.ExtractQuotes(input, ",");
								if (0 < parts.Length)
								{
									if (alias is StringAlias)
									{
										StringAlias stringAlias = (StringAlias)alias;
										int loc = stringAlias.Entries.IndexOf(parts[0]);
										if (-1 == loc)
											loc = stringAlias.Entries.Add(parts[0]);

										for (int values = 1; values < parts.Length; values++)
										{
											// For string aliases a value already present in the
											// entry is not added again.
											if ("" != parts[values] && !((AliasEntry)stringAlias[loc]).Values.Contains(parts[values]))
												((AliasEntry)stringAlias[loc]).Values.Add(parts[values]);
										}
									}
									else if (alias is SubnetAlias)
									{
										for (int values = 1; values < parts.Length; values++)
										{
											if ("" != parts[values])
												((SubnetAlias)alias).Add(parts[0], parts[values]);
										}
									}
								}
								else
									invalid = true;

								input = reader.ReadLine();
							}
							if (invalid)
							{
								MessageBox.Show(localizer.GetFormat("NotValid", fileName));
							}
						}
					}
					catch (Exception e)
					{
						MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				// Commit, notice and refresh run once after all files, whether or not some of them
				// failed.
				Analyzer.CommitAliases();
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
				Refresh();
			}
		}

		/// <summary>
		/// Writes one line per entry, with the key and each value in double quotes and separated by
		/// commas, so entry web with values a and b becomes "web","a","b". An entry with no values
		/// is written as "web", followed by a line break.
		/// </summary>
		internal void ExportCSV()
		{
			Analyzer.CommitAliases();
			Alias alias = Analyzer.Aliases[aliasForm.aliasView.SelectedIndex];
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "CSV files|*.csv";
			dialog.DefaultExt = "csv";
			dialog.InitialDirectory = DefaultFolder();
			dialog.FileName = alias.Name + ".csv";

			if (DialogResult.OK == dialog.ShowDialog())
			{
				using (StreamWriter writer = new StreamWriter(dialog.FileName))
				{
					foreach (AliasEntry entry in alias.Entries)
					{
						writer.Write("\"" + entry.Key + "\",");
						for (int i = 0; i < entry.Values.Count - 1; i++)
						{
							writer.Write("\"" + entry.Values[i].ToString() + "\",");
						}
						if (entry.Values.Count > 0)
							writer.WriteLine("\"" + entry.Values[entry.Values.Count - 1].ToString() + "\"");
						else
							writer.WriteLine();
					}
				}
			}
		}
		#endregion
		#region Import actions
		/// <summary>
		/// The wizard starts from the saved LDAP settings and targets the frame's alias by name.
		/// Settings are stored back and the task is run only when the wizard is confirmed; a
		/// successful finish then refreshes through TaskFinish.
		/// </summary>
		internal void ImportLdap()
		{
			using (ImportLdapWizalog dialog = new ImportLdapWizalog())
			{
				dialog.Task = new ImportLdapTask();
				dialog.Task.Assign(Analyzer.Settings.ImportLdapSettings);
				dialog.Task.AliasName = aliasForm.aliasFrame.Alias.Name;

				if (dialog.Execute(Analyzer.MainForm))
				{
					Analyzer.Settings.ImportLdapSettings.Assign(dialog.Task);
					Analyzer.TaskManager.Run(dialog.Task);
				}
			}
		}

		/// <summary>
		/// A selected string alias that has a parent is treated as the group alias, and its parent,
		/// found by name, as the user alias; any other selected alias becomes the user alias, or
		/// null if it is not a string alias.
		/// </summary>
		internal void ImportFromDomain()
		{
			ImportWindowsUsersWizalog window = new ImportWindowsUsersWizalog();
			window.AllAliases = Analyzer.Aliases;

			if (Analyzer.Aliases.Valid(aliasForm.aliasView.SelectedIndex))
			{
				Alias alias = Analyzer.Aliases[aliasForm.aliasView.SelectedIndex];
				if (alias is StringAlias && ((StringAlias)alias).HasParent)
				{
					window.GroupAlias = (StringAlias)alias;
					window.UserAlias = Analyzer.Aliases.Find(((StringAlias)alias).Parent) as StringAlias;
				}
				else
					window.UserAlias = alias as StringAlias;
			}
			if (window.Execute(aliasForm))
			{
				ImportUsersTask task = new ImportUsersTask();
				task.ClearBeforeImport = window.ClearBeforeImport;
				// The null-conditional operator passes a null target name when no alias of that
				// kind was set.
				task.AliasTargetGroups = window.GroupAlias?.Name;
				task.AliasTargetUsers = window.UserAlias?.Name;
				task.DomainController = window.Domain;
				task.ImportGroups = window.Groups;
				task.ImportUsers = window.Users;
				task.PrefixDomain = window.PrefixDomain;
				task.EnteredDomainText = window.EnteredDomainText;
				task.SuffixEnable = window.SuffixEnable;
				task.Suffix = window.SuffixText;

				Analyzer.TaskManager.Run(task);
			}
		}
		#endregion
		#region Unassigned
		private void UnassignedView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			((View)sender).Stripe(e, EyeCandy.Colors.Stripe);
			if (e.Index >= 0 && e.Index < unassigned.Count)
			{
				e.Item[0] = (string)filteredUnassigned[e.Index];
			}
		}

		private void UnassignedView__SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			UnassignedMenuRefresh();
		}

		/// <summary>
		/// Hides the unassigned buttons while the build task runs; TaskCompleted for that task
		/// shows them again. The alias is recorded so a later selection change can tell whether the
		/// list still belongs to it.
		/// </summary>
		internal void UnassignedList()
		{
			aliasForm.groupsGroup["ShowUnassigned"].Visible = false;
			aliasForm.unassignedSpyBar.Items["RefreshUnassigned"].Visible = false;
			aliasForm.groupsGroup["Resolve"].Visible = false;
			Analyzer.TaskManager.Run(new BuildUnassignedTask(aliasForm.aliasFrame.Alias, Analyzer.Storages.GetLocations()));
			unassignedAlias = aliasForm.aliasFrame.Alias;
		}

		/// <summary>
		/// Keeps the values that contain the search text, ignoring case; an empty search string
		/// matches every value, since IndexOf returns 0 for it.
		/// </summary>
		internal void FindUnassigned(string value)
		{
			filteredUnassigned.Clear();
			foreach (string unassignedValue in unassigned)
			{
				if (-1 < unassignedValue.IndexOf(value, StringComparison.OrdinalIgnoreCase))
					filteredUnassigned.Add(unassignedValue);
			}
			SetupUnassigned();
		}

		internal void ClearUnassigned()
		{
			filteredUnassigned.Clear();
			filteredUnassigned.AddRange(unassigned);
			SetupUnassigned();
		}

		/// <summary>
		/// Sorts and then removes adjacent duplicates, walking backwards so each removal leaves the
		/// indices still to check unchanged: "b","a","b" sorts to "a","b","b", and i = 2 matches i
		/// = 1, leaving "a","b".
		/// </summary>
		private void SetupUnassigned()
		{
			filteredUnassigned.Sort();
			for (int i = filteredUnassigned.Count - 1; i > 0; i--)
			{
				if ((string)filteredUnassigned[i] == (string)filteredUnassigned[i - 1])
					filteredUnassigned.RemoveAt(i);
			}
			UpdateUassignedView();
		}

		private void UpdateUassignedView()
		{
			// Clearing the selection before changing Count keeps an old index from pointing into a
			// list whose contents have changed.
			aliasForm.unassignedView.SelectedIndex = -1;
			aliasForm.unassignedView.Count = filteredUnassigned.Count;
			aliasForm.unassignedView.Columns[0].Footer = localizer.GetFormat("UnassignedItems", filteredUnassigned.Count.ToString());
		}
		#endregion
		#region Resolve Unassigned
		/// <summary>
		/// Only values that parse as IP addresses are sent to the resolve task; host names and
		/// other text are left out. A successful finish refreshes the module.
		/// </summary>
		internal void ResolveAddresses()
		{
			if (null == aliasForm.aliasFrame.Alias)
				return;

			List<IPAddress> addresses = new List<IPAddress>();
			foreach (object obj in filteredUnassigned)
			{
				IPAddress address;
				if (IPAddress.TryParse((string)obj, out address))
					addresses.Add(address);
			}

			Analyzer.TaskManager.Run(new ResolveIPsTask(aliasForm.aliasFrame.Alias.Name, addresses.ToArray()));
		}
		#endregion
		#region Add Unassigned to Alias
		private void MenuAddNew_Click(object sender, EventArgs e)
		{
			AddToNewGroup();
		}

		private void MenuAddToSelected_Click(object sender, EventArgs e)
		{
			AddToSelectedGroup();
		}

		private void MenuAddMultiple_Click(object sender, EventArgs e)
		{
			AddToMultipleGroups();
		}

		/// <summary>
		/// The first selected value becomes the key of the new group and every selected value, the
		/// first included, becomes a value. For subnet aliases each value that parses as an address
		/// becomes a single-host subnet with prefix 32, and others are dropped.
		/// </summary>
		internal void AddToNewGroup()
		{
			View view = aliasForm.unassignedView;
			ViewItem firstItem = view[view.Selected.First];

			AliasEntry newEntry = null;
			if (aliasForm.aliasFrame.Alias is StringAlias)
			{
				newEntry = new StringAliasEntry(firstItem[0]);
				foreach (int i in view.Selected)
				{
					((StringAliasEntry)newEntry).Values.Add(view[i][0]);
				}
			}
			else if (aliasForm.aliasFrame.Alias is SubnetAlias)
			{
				newEntry = new SubnetAliasEntry(firstItem[0]);
				foreach (int i in view.Selected)
				{
					IPAddress address;
					if (IPAddress.TryParse(view[i][0], out address))
						((SubnetAliasEntry)newEntry).Values.Add(new Subnet(address,32));
				}
			}
			using (AliasForm form = new AliasForm(aliasForm.aliasFrame.Alias, newEntry))
			{
				Analyzer.Localize(form);
				EyeCandy.UpdateUI(form);
				if (form.Execute(Analyzer.MainForm))
				{
					// The entry is added and its values removed from the filtered list only when
					// the dialog is confirmed.
					if (newEntry is StringAliasEntry)
						((StringAliasEntries)aliasForm.aliasFrame.Alias.Entries).Add((StringAliasEntry)newEntry);
					else if (newEntry is SubnetAliasEntry)
						((SubnetAliasEntries)aliasForm.aliasFrame.Alias.Entries).Add((SubnetAliasEntry)newEntry);

					foreach (object value in newEntry.Values)
					{
						if (filteredUnassigned.Contains(value))
							filteredUnassigned.RemoveAt(filteredUnassigned.IndexOf(value));
					}

					aliasForm.aliasFrame.Refresh();
					UpdateUassignedView();
				}
			}
			// Commit, notice and refresh run whether or not the dialog was confirmed.
			Analyzer.CommitAliases();
			Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
			Refresh();
		}

		/// <summary>
		/// Appends the selected unassigned values to the group selected in the frame, with
		/// addresses stored as single-host subnets with prefix 32 for subnet entries. Rows with no
		/// columns are skipped, and the names collected are then removed from the filtered list.
		/// </summary>
		internal void AddToSelectedGroup()
		{
			View view = aliasForm.unassignedView;
			AliasEntry entry = aliasForm.aliasFrame.AliasEntry;
			List<string> names = new List<string>();
			foreach (int i in view.Selected)
			{
				if (view[i].ColumnCount > 0)
				{
					names.Add(view[i][0]);
					if (entry is StringAliasEntry)
					{
						((StringAliasEntry)entry).Values.Add(view[i][0]);
					}
					else if (entry is SubnetAliasEntry)
					{
						IPAddress address;
						if (IPAddress.TryParse(view[i][0], out address))
							((SubnetAliasEntry)entry).Values.Add(new Subnet(address, 32));
					}
				}
			}

			Analyzer.CommitAliases();
			Analyzer.Dispatcher.Dispatch("AliasesChanged", this);

			foreach (string name in names)
			{
				if (filteredUnassigned.Contains(name))
					filteredUnassigned.RemoveAt(filteredUnassigned.IndexOf(name));
			}
			names.Clear();
			names = null;

			UpdateUassignedView();
			Refresh();
		}

		/// <summary>
		/// Creates one group for each selected non-empty value, using the value as both key and
		/// single value; for subnet aliases only values that parse as addresses become groups.
		/// </summary>
		internal void AddToMultipleGroups()
		{
			View view = aliasForm.unassignedView;
			List<string> names = new List<string>();
			foreach (int i in view.Selected)
			{
				if (view[i].ColumnCount > 0 && view[i][0] != "")
				{
					names.Add(view[i][0]);
					if (aliasForm.aliasFrame.Alias is StringAlias)
						((StringAliasEntries)aliasForm.aliasFrame.Alias.Entries).Add(new StringAliasEntry(view[i][0], view[i][0]));
					else if (aliasForm.aliasFrame.Alias is SubnetAlias)
					{
						IPAddress address;
						if (IPAddress.TryParse(view[i][0], out address))
							((SubnetAliasEntries)aliasForm.aliasFrame.Alias.Entries).Add(new SubnetAliasEntry(view[i][0], new Subnet(address,32)));
					}
				}
			}

			Analyzer.CommitAliases();
			Analyzer.Dispatcher.Dispatch("AliasesChanged", this);

			// Every selected name is removed from the filtered list, including an address that did
			// not parse and so created no group.
			foreach (string name in names)
			{
				if (filteredUnassigned.Contains(name))
					filteredUnassigned.RemoveAt(filteredUnassigned.IndexOf(name));
			}
			names.Clear();
			names = null;

			UpdateUassignedView();
			Refresh();
		}
		#endregion
		#region New, Edit, Delete, Save
		internal void NewStringAlias()
		{
			NewAlias(new StringAlias());
			Refresh();
		}

		internal void NewSubnetAlias()
		{
			NewAlias(new SubnetAlias());
			Refresh();
		}

		/// <summary>
		/// Summaries are rebuilt before the frame's configuration runs so they match the current
		/// storages.
		/// </summary>
		internal void Edit()
		{
			if (aliasForm.aliasView.SelectedIndex != -1)
			{
				BuildAllSummaries();
				aliasForm.aliasFrame.Configure();

				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
				Refresh();
			}
		}

		internal void Delete()
		{
			// The short-circuit means the confirmation is shown only when an alias is selected.
			if (aliasForm.aliasView.SelectedIndex != -1 && DialogResult.Yes == MessageBox.Show(aliasForm, localizer.GetFormat("ConfirmDeleteAlias", Analyzer.Aliases[aliasForm.aliasView.SelectedIndex].Name), localizer["Delete"], MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				Analyzer.Aliases.RemoveAt(aliasForm.aliasView.SelectedIndex);
				Analyzer.CommitAliases();
				Analyzer.Dispatcher.Dispatch("AliasesChanged", this);
				// Keeps the selection in range: with three aliases and the last one deleted, the
				// selection moves from index 2 to 1; deleting the only alias sets it to -1.
				if (aliasForm.aliasView.SelectedIndex >= Analyzer.Aliases.Count)
					aliasForm.aliasView.SelectedIndex = Analyzer.Aliases.Count - 1;
			}
			Refresh();
		}

		/// <summary>
		/// Commits pending changes first, then writes only the given alias to the chosen file.
		/// </summary>
		internal void SaveAlias(Alias alias)
		{
			Analyzer.CommitAliases();
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Filter();
			dialog.DefaultExt = "Alias";
			dialog.InitialDirectory = DefaultFolder();

			dialog.FileName = alias.Name + ".Alias";
			if (DialogResult.OK == dialog.ShowDialog(Analyzer.MainForm))
			{
				XmlSupport.Write(dialog.FileName, alias);
			}
		}
		#endregion
		#endregion
		#region AliasView Events
		private void AliasView_DoubleClick(object sender, EventArgs e)
		{
			Edit();
		}

		/// <summary>
		/// The list is re-sorted with the new comparer, and that comparer is kept for later Refresh
		/// calls.
		/// </summary>
		private void AliasView_ColumnClicked(object sender, ViewColumnClickedEventArgs e)
		{
			aliasComparer = new AliasComparer(e.ColumnIndex, e.SortDirection);
			Analyzer.Aliases.Sort(aliasComparer);
		}
		#endregion

		#region Docking
		public override void Enter(Control host)
		{
			base.Enter(host);
			Trace.WriteLine("Aliases dock entered.");
			// Selects the first alias when nothing is selected and the list is not empty, then
			// runs the selection-change handling so the frame and unassigned lists match.
			if (-1 == aliasForm.aliasView.SelectedIndex && 0 < aliasForm.aliasView.Count)
			{
				aliasForm.aliasView.SelectedIndex = 0;
			}
			AliasView_SelectionChanged(null, null);
		}
		#endregion

		/// <summary>
		/// Orders aliases by name in column 0 or by entry count in column 1, multiplying by the
		/// direction so a negative direction reverses the order. Any other column, or an object
		/// that is not an Alias, compares as equal.
		/// </summary>
		private class AliasComparer : IComparer
		{
			/// <summary>
			/// Defaults give ascending order by name.
			/// </summary>
			private readonly int column = 0;
			private readonly int direction = 1;
			public AliasComparer()
			{
			}

			public AliasComparer(int column, int direction)
			{
				this.column = column;
				this.direction = direction;
			}

			public int Compare(object x, object y)
			{
				if (!(x is Alias) || !(y is Alias))
					return 0;

				switch (column)
				{
					case 0:
						return Comparer.Default.Compare(((Alias)x).Name, ((Alias)y).Name) * direction;
					case 1:
						return Comparer.Default.Compare(((Alias)x).Entries.Count, ((Alias)y).Entries.Count) * direction;
					default:
						return 0;
				}
			}
		}
	}
}
