/*
 * Runs the report-template area of the application. A module owns one report form and keeps that
 * form's analysis, trend and comparison template lists in step with the global template
 * collections. Toolbar actions become dialogs that create, edit, copy, import, export and delete
 * templates, their analysis nodes and their trend elements. Most actions start from
 * GetSelectedTemplateAndType, which reads either the selected list entry or the template open in
 * an editor. They then change a global collection and finish with Refresh to rebuild the lists,
 * SelectNav to reselect, CommitReports and a "TemplatesChanged" dispatch. Report generation checks
 * aliases and storage fields before it hands a task to the task manager, and that task manager's
 * finish event refreshes the report manager.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Web;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Analyzer.Properties;
using SyviNia.Analyzer.Resources;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Controls;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Reports;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// Creates its form once in the constructor and attaches every handler there, so the handlers
	/// stay live for the module's whole life, including while another module is entered.
	/// </summary>
	public class ReportModule : Module
	{
		/// <summary>
		/// The single form this module drives. Every method reads controls and view state from it,
		/// and GetModuleForm hands out this same instance.
		/// </summary>
		private ReportModuleForm reportForm;
		
		/// <summary>
		/// When false, Refresh narrows each list to templates whose schema has at least one table
		/// with records in some storage. The value is read from the options at construction and
		/// changed through ShowUnusableTemplates.
		/// </summary>
		private bool showUnusableTemplates;

		public ReportModule()
		{
			// Set first because the status panel captions below and later messages and button
			// texts are read from this localizer.
			localizer = Analyzer.GetLocalizer("Modules.Report");					

			reportForm = new ReportModuleForm( this );
			// The explicit panel captions are assigned after Localize, so they are what the panels
			// show, whatever Localize put there.
			Analyzer.Localize( reportForm );

			// Panels are addressed by index 0 to 4, so the form's status bar needs at least five
			// panels or these lines throw.
			reportForm.statusBar.Panels[0].Text = localizer["ComparisonHeader.Level"];
			reportForm.statusBar.Panels[1].Text = localizer["ComparisonHeader.Summary"];
			reportForm.statusBar.Panels[2].Text = localizer["ComparisonHeader.Alias"];
			reportForm.statusBar.Panels[3].Text = localizer["ComparisonHeader.Filter"];
			reportForm.statusBar.Panels[4].Text = localizer["ComparisonHeader.OrderBy"];

			// Restores the saved panel height, or 250 when none is stored. It is set before the
			// Resize handler is attached, so restoring the height does not write the option
			// straight back.
			reportForm.reportManagerPanel.Height = Analyzer.Options.GetInt32("reportManagerHeight", 250);

			reportForm.reportManagerPanel.Resize += new EventHandler(reportManagerPanel_Resize);

			// In the analysis tree, selection refreshes the toolbar, expanding rebuilds children
			// (or refuses for leaves), NeedData stripes the root row, and double-click opens
			// properties or the node editor.
			reportForm.analysisTemplateView.SelectionChanged += new ViewSelectionChangedEventHandler(analysisTemplateView_SelectionChanged);
			reportForm.analysisTemplateView.Expanding += new ExpandingEventHandler(analysisTemplateView_Expanding);
			reportForm.analysisTemplateView.NeedData += new TreeViewNeedDataEventHandler(analysisTemplateView_NeedData);
			reportForm.analysisTemplateView.DoubleClick += new EventHandler(analysisTemplateView_DoubleClick);
			reportForm.analysisTemplateView.Images = Analyzer.SummaryIcons.ImageList;
			reportForm.trendEditorView.DoubleClick += new EventHandler(trendEditorView_DoubleClick);
			reportForm.trendEditorView.Images = Analyzer.SummaryIcons.ImageList;

			// All three lists share one handler, because a selection change only alters which
			// buttons and details are shown.
			reportForm.AnalysisTemplates.SelectionChanged += new ReportInterfaceTemplateEventHandler(templates_SelectionChanged);
			reportForm.TrendTemplates.SelectionChanged += new ReportInterfaceTemplateEventHandler(templates_SelectionChanged);
			reportForm.ComparisonTemplates.SelectionChanged += new ReportInterfaceTemplateEventHandler(templates_SelectionChanged);

			showUnusableTemplates = Analyzer.Options.GetBoolean("ShowUnusableTemplates");

			// This is a global subscription. TaskManager_TaskFinish reacts only when this module
			// is the stored active module.
			Analyzer.TaskManager.TaskFinish += new SyviNia.Analyzer.Classes.Tasks.TaskEventHandler(TaskManager_TaskFinish);
		}

		public override void Enter(Control host)
		{
			// The base class runs first; the view switch and resolver setup follow on each entry.
			base.Enter(host);

			System.Diagnostics.Trace.WriteLine("Reports dock entered.");

			// Every entry returns the form to the template lists, whatever editor was open when
			// the module was left.
			reportForm.ActiveView = ReportModuleForm.View.Templates;

			// set the alias resolver to one based of a localiser
			FilterUtils.Resolver = new AliasResolver( Analyzer.Aliases );

			// set the profile resolver
			FilterUtils.ProfileResolver = new FastProfiler( Analyzer.Profiles );
		}

		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleReports"];
		}

		public override System.Drawing.Image GetLargeImage()
		{
			return Properties.Resources.ModuleReports48;
		}

		/// <summary>
		/// Returns the same form built in the constructor on every call.
		/// </summary>
		public override ModuleForm GetModuleForm()
		{
			return reportForm;
		}

		private void templates_SelectionChanged(object sender, ReportInterfaceTemplateEventArgs e)
		{
			// The selection decides which template buttons, node buttons and details are visible,
			// so the toolbar is recomputed.
			RefreshToolbar();
		}

		#region Button Events

		/// <summary>
		/// Creates a template of the type chosen in the dialog, which starts on the type of the
		/// list currently shown. Each branch stamps LastModified, adds the template to its global
		/// collection, rebuilds and reselects the lists, commits, dispatches "TemplatesChanged" and
		/// asks the form to edit the template. Nothing happens when the dialog is cancelled.
		/// </summary>
		internal void NewTemplate()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();

			AddTemplateDialog addTemplateDialog = new AddTemplateDialog(templateAndType.TemplateType);
			if (addTemplateDialog.Execute(reportForm))
			{
				// Get template type
				TemplateType type = addTemplateDialog.TemplateType;

				switch (type)
				{
					case TemplateType.Analysis:
					{
						// A new analysis template gets a tree whose single root node carries the
						// template's name and has no query or filter. Nodes are added later
						// through NewAnalysisNode.
						Tree analysisTree = new Tree(new AnalysisTemplateTreeNode(null, addTemplateDialog.TemplateName,
							null, null),
							typeof(AnalysisTemplateTreeNode));
						AnalysisTemplate template = new AnalysisTemplate(addTemplateDialog.TemplateName, analysisTree, addTemplateDialog.Schema);
						template.ID.Description = addTemplateDialog.TemplateDescription;
						template.ID.LastModified = DateTime.Now;
						Analyzer.AnalysisTemplates.Add(template);

						// Refresh must come before SelectNav. SelectNav searches the list's
						// Templates array, which Refresh rebuilds from the global collection. If
						// the unusable-template filter hides the new template, the search gives
						// -1.
						Refresh();
						SelectNav(template, TemplateType.Analysis);

						Analyzer.CommitReports();
						Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

						reportForm.EditTemplate();

						break;
					}
					case TemplateType.Comparison:
					{
						ComparisonReportTemplate template = new ComparisonReportTemplate(addTemplateDialog.TemplateName, 
							addTemplateDialog.Schema);
						template.ID.Description = addTemplateDialog.TemplateDescription;
						template.ID.LastModified = DateTime.Now;
						
						Analyzer.ComparisonReportTemplates.Add(template);

						Refresh();
						SelectNav(template, TemplateType.Comparison);

						Analyzer.CommitReports();
						Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

						reportForm.EditTemplate();

						break;
					}
					case TemplateType.Trend:
					{
						TrendReportTemplate template = new TrendReportTemplate(addTemplateDialog.TemplateName, 
							addTemplateDialog.Schema);
						template.ID.Description = addTemplateDialog.TemplateDescription;
						template.ID.LastModified = DateTime.Now;
						Analyzer.TrendReportTemplates.Add(template);

						Refresh();
						SelectNav(template, TemplateType.Trend);

						Analyzer.CommitReports();
						Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

						reportForm.EditTemplate();

						break;
					}
				}
			}
		}

		/// <summary>
		/// Switches the form to the tab for templateType, then selects the template by its position
		/// in that tab's current array. Array.IndexOf compares with Equals, and a template absent
		/// from the filtered array gives -1. None and Unknown only switch the tab.
		/// </summary>
		public void SelectNav( Template template, TemplateType templateType)
		{
			reportForm.TemplateView = templateType;
			switch (templateType)
			{
				case TemplateType.Analysis:
					reportForm.AnalysisTemplates.Selected = Array.IndexOf(reportForm.AnalysisTemplates.Templates,template);
					break;
				case TemplateType.Trend:
					reportForm.TrendTemplates.Selected = Array.IndexOf(reportForm.TrendTemplates.Templates,template);
					break;
				case TemplateType.Comparison:
					reportForm.ComparisonTemplates.Selected = Array.IndexOf(reportForm.ComparisonTemplates.Templates,template);
					break;
			}
		}

		/// <summary>
		/// Returns the selected template and it's type based on the view we're currently looking at.
		/// </summary>
		public TemplateAndType GetSelectedTemplateAndType()
		{
			// With the templates view active, the result comes from the selection in the list for
			// the shown type. With any editor view active, it comes from the template being
			// edited. In other views, Template stays null. Enabled is computed last for both
			// sources.
			TemplateAndType template = new TemplateAndType();

			if (reportForm.ActiveView == ReportModuleForm.View.Templates)
			{
				ReportInterface view = null;

				if (reportForm.TemplateView == TemplateType.Analysis)
				{
					view = reportForm.AnalysisTemplates;
				}
				else if (reportForm.TemplateView == TemplateType.Trend)
				{
					view = reportForm.TrendTemplates;
				}
				else if (reportForm.TemplateView == TemplateType.Comparison)
				{
						view = reportForm.ComparisonTemplates;
				}

				template.TemplateType = reportForm.TemplateView;
				// Template is null when the shown type matches none of the three lists or when the
				// list has no selection (Selected == -1).
				template.Template = view != null && view.Selected != -1 ? view.Templates[view.Selected] : null;
			}
			else if ( reportForm.ActiveView == ReportModuleForm.View.AnalysisEditor ||
				reportForm.ActiveView == ReportModuleForm.View.ComparisonEditor ||
				reportForm.ActiveView == ReportModuleForm.View.TrendEditor)
			{
				// Types are matched exactly with GetType, so a subclass of one of these template
				// classes falls through to TemplateType.None.
				if ( reportForm.EditingTemplate.GetType() == typeof( AnalysisTemplate ) )
				{
					template.TemplateType = TemplateType.Analysis;
				}
				else if ( reportForm.EditingTemplate.GetType() == typeof( ComparisonReportTemplate ) )
				{
					template.TemplateType = TemplateType.Comparison;
				}
				else if ( reportForm.EditingTemplate.GetType() == typeof( TrendReportTemplate ) )
				{
					template.TemplateType = TemplateType.Trend;
				}
					else 
					{
						template.TemplateType = TemplateType.None;
					}

				template.Template = reportForm.EditingTemplate;
			}

			// Enabled is true only when a template exists and its schema has records. SchemaUsed
			// scans the storages on each call, and RefreshToolbar calls this method on every
			// selection change. GenerateReport uses Enabled to refuse templates without data.
			template.Enabled = template.Template != null && SchemaUsed(template.Template.Schema);

			return template;
		}

		/// <summary>
		/// Asks for confirmation by display name, then removes the selected template from the
		/// global collection for its type. The dispatch and Refresh that follow run for any
		/// confirmed deletion, including a type of None where no collection is touched.
		/// </summary>
		internal void DeleteTemplate()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			if (reportForm != null && templateAndType.Template != null)
			{
				if (MessageBox.Show(reportForm, localizer.GetFormat("ConfirmDeleteTemplate",
					templateAndType.Template.ID.DisplayName), "Confirm",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					switch (templateAndType.TemplateType)
					{
						case TemplateType.Analysis:
							Analyzer.AnalysisTemplates.Remove( templateAndType.Template );
							break;
						case TemplateType.Comparison:
							Analyzer.ComparisonReportTemplates.Remove( templateAndType.Template );
							break;
						case TemplateType.Trend:
							Analyzer.TrendReportTemplates.Remove( templateAndType.Template );
							break;
					}

					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
					Refresh();
				}
			}
		}

		internal void OpenTemplates()
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.DefaultExt = "Templates";
			fileDialog.Filter = localizer["FilterOpen"];
			fileDialog.InitialDirectory = Analyzer.Paths["Templates"];


			// The extension is the text after the last dot and is compared without regard to case.
			// For example, "a.b.Template" gives "Template" and takes the single-template branch. A
			// name with no dot yields the whole name as the extension, which then ends in the
			// NotValid message.
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				// Work out which extension that file had
				string[] pieces = fileDialog.FileName.Split('.');
				string extension = pieces[pieces.Length - 1];
				if (string.Compare("templates", extension, true) == 0)
				{
					// from now on we should be the right format
					MergeTemplatesDialog mergeTemplatesDialog = new MergeTemplatesDialog();
					mergeTemplatesDialog.FileNameAndPath = fileDialog.FileName;
					// Any exception from the merge dialog becomes the NotValid message, and the
					// finally block refreshes the lists whether or not the merge succeeded.
					try
					{
						mergeTemplatesDialog.Execute();
					}
					catch
					{
						MessageBox.Show(reportForm, localizer.GetFormat("NotValid", fileDialog.FileName));
					}
					finally
					{
						Refresh();
					}
				}
				else if (string.Compare("template", extension, true) == 0)
				{
					// Reads the file as XML into a single-template wrapper. The template's exact
					// class then picks the target collection and the tab to select afterwards.
					SingleTemplateFile templateFile = (SingleTemplateFile) XmlSupport.Read( 
						fileDialog.FileName, typeof( SingleTemplateFile ) );
					if (templateFile.Template != null)
					{
						TemplateType templateType;
						Templates templates = null;
						if (templateFile.Template.GetType() == typeof(AnalysisTemplate))
						{
							templates = GlobalObject.AnalysisTemplates;
							templateType = TemplateType.Analysis;
						}
						else if (templateFile.Template.GetType() == typeof(TrendReportTemplate))
						{
							templates = GlobalObject.TrendReportTemplates;
							templateType = TemplateType.Trend;
						}
						else if (templateFile.Template.GetType() == typeof(ComparisonReportTemplate))
						{
							templates = GlobalObject.ComparisonReportTemplates;
							templateType = TemplateType.Comparison;
						}
						else
						{
							templateType = TemplateType.None; 
						}

						if (templates != null)
						{
							// Duplicates are found by the template's ID. Yes removes the existing
							// entry and adds the file's template. No gives the template a new
							// Family GUID and a numbered name. Cancel leaves the collection as it
							// was.
							int templateExists = templates.IndexOf(templateFile.Template.ID);
							if (templateExists == -1)
							{
								templates.Add(templateFile.Template);
							}
							else
							{
								DialogResult result = MessageBox.Show("A template with the same name is already open. Overwrite it?",
									"Question", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

								switch (result)
								{
									case DialogResult.Yes:
									{
										templates.RemoveAt(templateExists);
										templates.Add(templateFile.Template);
										break;
									}
									case DialogResult.No:
									{
										templateFile.Template.ID.Family = System.Guid.NewGuid().ToString();
									
										// Looks for the smallest free number from 2 upward by
										// display name. For example, "Sales" with "Sales (2)"
										// already present gives "Sales (3)". The user may still
										// edit the name, and declining the input dialog adds
										// nothing.
										int number = 2;
										while ( templates.IndexOf( templateFile.Template.ID.DisplayName + 
											" (" + number.ToString() + ")" ) > -1 ) number++;
										string templateName = templateFile.Template.ID.DisplayName + 
											 " (" + number.ToString() + ")";

										if (InputDialog.StringInput(
											"Template Name", 
											"Enter a new name for the template", 
											ref templateName))
										{
											templateFile.Template.ID.DisplayName = templateName;
											templates.Add(templateFile.Template);
										}
										break;
									}
									case DialogResult.Cancel:
									{
										break;
									}
								}
							}

							// These steps run after any of the three answers, including Cancel,
							// and after a plain add.
							Refresh();
							SelectNav(templateFile.Template, templateType);

							Analyzer.CommitReports();
							Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

							reportForm.EditTemplate();

						}
						else
						{
							MessageBox.Show("Template type not supported", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					else
					{
						MessageBox.Show("Template was null", "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					MessageBox.Show(reportForm, localizer.GetFormat("NotValid", fileDialog.FileName));
				}
			}
		}

		/// <summary>
		/// Commits first, then writes all three global collections together into one XML file. The
		/// suggested file is MyTemplates.Templates in the templates folder.
		/// </summary>
		internal void SaveTemplates()
		{
			Analyzer.CommitReports();
			
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.DefaultExt = "Templates";
			saveDialog.Filter = localizer["FilterSave"];
			saveDialog.InitialDirectory = Analyzer.Paths["Templates"];
			saveDialog.FileName = Path.Combine(Analyzer.Paths["Templates"], "MyTemplates.Templates");

			if (saveDialog.ShowDialog() == DialogResult.OK)
			{
				TemplateCollection theCollection = new TemplateCollection();
				theCollection.analysisTemplates = GlobalObject.AnalysisTemplates;
				theCollection.comparisonReportTemplates = GlobalObject.ComparisonReportTemplates;
				theCollection.trendReportTemplates = GlobalObject.TrendReportTemplates;

				XmlSupport.Write(saveDialog.FileName, theCollection);
			}
		}

		/// <summary>
		/// Opens the properties dialog on the selected template itself, not a copy, with the schema
		/// locked. On OK, the dialog's template replaces the original at the original's position.
		/// If the original is no longer in its collection, or the type is None, the result is
		/// dropped.
		/// </summary>
		internal void EditTemplateProperties()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			Template currentTemplate = templateAndType.Template;
			Templates templates = null;
			Type templateSchema = null;

			EditTemplateDialog editTemplateDialog = new EditTemplateDialog();
			editTemplateDialog.Template = (Template)currentTemplate;

			switch (templateAndType.TemplateType)
			{
				case TemplateType.Analysis:
					templateSchema = ((AnalysisTemplate)currentTemplate).Schema;
					templates = Analyzer.AnalysisTemplates;
					break;
				case TemplateType.Comparison:
					templateSchema = ((ComparisonReportTemplate)currentTemplate).Schema;
					templates = Analyzer.ComparisonReportTemplates;
					break;
				case TemplateType.Trend:
					templateSchema = ((TrendReportTemplate)currentTemplate).Schema;
					templates = Analyzer.TrendReportTemplates;
					break;
				case TemplateType.None:
					break;
			}

			editTemplateDialog.TemplateSchema = templateSchema;
			editTemplateDialog.TemplateType = templateAndType.TemplateType;
			editTemplateDialog.DefaultTemplateName = currentTemplate.ID.DisplayName;
								
			editTemplateDialog.CanEditSchema = false;

			// templates stays null for TemplateType.None, so the dialog result is ignored in that
			// case.
			if ( editTemplateDialog.Execute() && templates != null )
			{
				int index = templates.IndexOf(currentTemplate);
				if (index > -1)
				{
					templates.Replace(index, editTemplateDialog.Template);

					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

					Refresh();
					SelectNav(editTemplateDialog.Template, templateAndType.TemplateType );
				}
			}
		}

		/// <summary>
		/// Opens the properties dialog on a clone of the selected template. On OK, the dialog's
		/// template is inserted directly after the original in its collection, so the copy appears
		/// next to its source.
		/// </summary>
		internal void DuplicateTemplate()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			Template currentTemplate = templateAndType.Template;
			Template cloneTemplate = (Template) currentTemplate.Clone();
			Templates templates = null;
			Type templateSchema = null;

			EditTemplateDialog editTemplateDialog = new EditTemplateDialog();
			editTemplateDialog.Template = cloneTemplate;

			switch (templateAndType.TemplateType)
			{
				case TemplateType.Analysis:
					templateSchema = ((AnalysisTemplate)currentTemplate).Schema;
					templates = Analyzer.AnalysisTemplates;
					break;
				case TemplateType.Comparison:
					templateSchema = ((ComparisonReportTemplate)currentTemplate).Schema;
					templates = Analyzer.ComparisonReportTemplates;
					break;
				case TemplateType.Trend:
					templateSchema = ((TrendReportTemplate)currentTemplate).Schema;
					templates = Analyzer.TrendReportTemplates;
					break;
				case TemplateType.None:
					break;
			}

			editTemplateDialog.TemplateSchema = templateSchema;
			editTemplateDialog.TemplateType = templateAndType.TemplateType;

			// The helper looks at the collection and the clone to give a number for the copy's
			// name.
			UniqueNumberAndInsertIndex nameNumber = TemplateUtils.GetUniqueNumberAndInsertIndex(templates, cloneTemplate);

			// construct a valid copy name, we're only fibbing here so the user can change as wanted
			editTemplateDialog.DefaultTemplateName = currentTemplate.ID.DisplayName;

			// Only a number above 1 is added to the name. For example, "Sales" with uniqueNumber 3
			// is offered as "Sales (3)", and the clone is renamed to match before the dialog
			// opens.
			if (nameNumber.uniqueNumber > 1)
			{
				editTemplateDialog.DefaultTemplateName = 
					editTemplateDialog.DefaultTemplateName + " (" + nameNumber.uniqueNumber + ")";

				cloneTemplate.ID.DisplayName = editTemplateDialog.DefaultTemplateName;
			}

			// The schema may be changed only when the template's schema appears in the list of
			// base schemas.
			editTemplateDialog.CanEditSchema = Analyzer.BaseSchemas.IndexOf( templateSchema ) > -1;

			if ( editTemplateDialog.Execute() && templates != null )
			{
				int index = templates.IndexOf(currentTemplate);
				if (index > -1)
				{
					templates.Insert(index + 1, editTemplateDialog.Template);

					Refresh();
					SelectNav(editTemplateDialog.Template, templateAndType.TemplateType );

					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
				}
			}
		}

		/// <summary>
		/// Filter, DefaultExt and DefaultFolder return the file-dialog settings the base Module
		/// supplies for Load and Save below: localized filter text, the "ntemplate" extension and
		/// the templates folder.
		/// </summary>
		protected override String Filter()
		{
			return localizer["Filter"];
		}

		protected override String DefaultExt()
		{
			return "ntemplate";
		}

		protected override String DefaultFolder()
		{
			return Analyzer.Paths["Templates"];
		}

		/// <summary>
		/// Restores one template from a binary file through TemplateBinder and adds it to the
		/// analysis collection. The cast requires the file to hold an AnalysisTemplate, and any
		/// other root object throws InvalidCastException before the add.
		/// </summary>
		protected override void Load(String fileName)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			// Every type named in the stream passes through this binder, so a file naming a type
			// outside its allowed set stops with a SerializationException.
			formatter.Binder = new TemplateBinder();
			Stream stream = File.OpenRead(fileName);
			AnalysisTemplate template = (AnalysisTemplate) formatter.Deserialize( stream );
			Analyzer.AnalysisTemplates.Add( template );
			stream.Close();

			Refresh();
		}

		/// <summary>
		/// Lets a template file make only the types of this program and the plain framework values,
		/// lists and type references a template holds; any other type in the file is refused.
		/// </summary>
		private sealed class TemplateBinder : System.Runtime.Serialization.SerializationBinder
		{
			/// <summary>
			/// Resolves the type with throwOnError set, so an unknown name throws here. Arrays are
			/// judged by their element type. Allowed types are those from assemblies whose simple
			/// name starts with "SyviNia.", value types, ArrayList, Hashtable and any constructed
			/// List&lt;T&gt;. The type-reference holder the formatter writes for Type values is
			/// also allowed. For example, Int32[] binds through its element, while a type such as
			/// System.IO.FileInfo is refused.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, true);
				Type element = type.IsArray ? type.GetElementType() : type;
				if (element.Assembly.GetName().Name.StartsWith("SyviNia.") || element.IsValueType
					|| element == typeof(System.Collections.ArrayList) || element == typeof(System.Collections.Hashtable)
					|| (element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>))
					|| element.FullName == "System.UnitySerializationHolder")
					return type;
				throw new System.Runtime.Serialization.SerializationException("A template file cannot hold the type " + type.FullName + ".");
			}
		}

		/// <summary>
		/// Writes whichever template GetSelectedTemplateAndType reports, so with an editor open
		/// this is the edited template rather than a list selection.
		/// </summary>
		protected override void Save(String fileName)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (Stream stream = File.Create( fileName ) )
			{
				formatter.Serialize( stream, GetSelectedTemplateAndType().Template );
			}
		}

		/// <summary>
		/// Checks to see if the given template requires data that is not present in the provided storage.
		/// If the data does not exist, then the user is prompted to continue or not.
		/// </summary>
		/// <param name="settings">The report settings holding the storages to open for data.</param>
		/// <param name="template">The template to validate against the storages.</param>
		/// <returns>True, if the data exists (or the user still wants to continue), false otherwise</returns>
		internal bool MissingMembersPrompt(ReportGenerationSettings settings, Template template)
		{
			// A comparison template is first converted into an analysis template, because the
			// member check needs the converted form's Schema and used members. That conversion
			// requires level 1 to be in use, and otherwise an InvalidOperationException goes back
			// to the caller.
			Template tempTemplate = template;

			if (template is ComparisonReportTemplate)
			{
				if (!((ComparisonReportTemplate)tempTemplate).Level1.InUse)
				{
					throw new InvalidOperationException(Strings.Localizer["AnalysisReportTask.NoLevelsInUse"]);
				}

				tempTemplate = GlobalObject.CreateComparisonAT((ComparisonReportTemplate)tempTemplate, Analyzer.Aliases);
			}

			string missingMembers = "";
			// Opens every storage in the settings and checks that each member the template uses
			// exists there. When all are found, the method returns true without any prompt.
			if (!MemberValidator.Validate(settings.Storages.OpenAll(), tempTemplate.Schema, 
				tempTemplate.GetUsedMembers(), out missingMembers))
			{
				// The validator's list of missing names is embedded in the question. Answering No
				// returns false, and Yes continues with default values.
				missingMembers = "The selected template uses field(s) that do not exist in your storage. To resolve "
					+ "this, import your data into a new storage and ensure that the missing fields are selected for "
					+ "import.\n\nMissing Fields: " + missingMembers + "\n\nDefault/blank values will be used for the "
					+ "missing field(s) if you continue. Do you wish to continue generating this report?"; 

				if (MessageBox.Show(missingMembers, "Question", MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question) == DialogResult.No)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Stops at once when there are no storages. With nothing selected, the wizard picks the
		/// template. A selected template whose schema has no data is refused. Otherwise the
		/// selected template's aliases are validated before the wizard opens preset to it. Each
		/// path ends by running an analysis or trend task.
		/// </summary>
		internal void GenerateReport()
		{
			if (Analyzer.Storages.Count == 0)
			{
				MessageBox.Show(reportForm, localizer.GetString("ErrorNoStorages"),
					localizer["GenerateReport"], MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			if (templateAndType.Template == null)
			{
				// Show options selection
				GenerateReportWizalog dialog = new GenerateReportWizalog();
				// The wizard edits a clone of the stored settings. Remember then decides whether
				// the whole edited settings replace the stored ones or only the Remember flag is
				// copied back, so a run without Remember leaves the earlier stored choices in
				// place.
				dialog.ReportSettings = (ReportGenerationSettings)Analyzer.Settings.ReportSettings.Clone();
				bool execute = dialog.Execute();

				if (execute)
				{
					if (dialog.ReportSettings.Remember)
					{
						Analyzer.Settings.ReportSettings = dialog.ReportSettings;
					}
					else
					{
						Analyzer.Settings.ReportSettings.Remember = dialog.ReportSettings.Remember;
					}

					Template template = GlobalObject.GetTemplate(dialog.SelectedTemplateID);

					// query the user concerning missing members (if any)
					if (MissingMembersPrompt(dialog.ReportSettings, template))
					{
						// A comparison template is validated through its converted analysis form.
						// Any alias errors are joined one per line into the ErrorMissingAlias
						// message, and the task starts only when the list is empty.
						if (template is ComparisonReportTemplate)
						{
							ComparisonReportTemplate templateAT = (ComparisonReportTemplate)template;
							UsefulStringCollection sb = GlobalObject.CreateComparisonAT(templateAT, 
								Analyzer.Aliases).Validate(Analyzer.Aliases);
							if (sb.Count == 0)
							{
								AnalysisReportTask task = new AnalysisReportTask(dialog.ReportSettings, templateAT.ID);
								Analyzer.TaskManager.Run(task);
							}
							else
							{
								MessageBox.Show(reportForm, localizer.GetFormat("ErrorMissingAlias", 
									templateAT.ID.DisplayName, sb.ToString("\n")), localizer["InvalidAlias"]);
							}
						}
						else if (template is AnalysisTemplate)
						{
							AnalysisTemplate templateAT = (AnalysisTemplate)template;
							UsefulStringCollection sb = templateAT.Validate(Analyzer.Aliases);
							if (sb.Count == 0)
							{
								AnalysisReportTask task = new AnalysisReportTask(dialog.ReportSettings, templateAT.ID);
								Analyzer.TaskManager.Run(task);
							}
							else
							{
								MessageBox.Show(reportForm, localizer.GetFormat
									("ErrorMissingAlias", templateAT.ID.DisplayName, sb.ToString("\n")),
									localizer["InvalidAlias"]);
							}
						}
						else
						{
							// Any template that is neither comparison nor analysis is handled here
							// through a cast to TrendReportTemplate.
							TrendReportTemplate templateTrend = (TrendReportTemplate) template;
							
							bool isValid;
							string validateMessage = "";
							// Validate can fail in two ways. A thrown exception's message is shown
							// on its own, while a plain false shows ErrorMissingAlias with an
							// empty list of names.
							try
							{
								// Validate
								isValid = templateTrend.Validate(Analyzer.Aliases);
							}
							catch (Exception ex)
							{
								// Failed
								validateMessage = ex.Message;
								isValid = false;
							}
                        
							if (isValid)
							{
								TrendReportTask task = new TrendReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
								Analyzer.TaskManager.Run(task);
							}
							else
							{
								if (validateMessage == "")
								{
									MessageBox.Show(
										reportForm, 
										localizer.GetFormat("ErrorMissingAlias", templateTrend.ID.DisplayName, ""),
										localizer["InvalidAlias"]);
								}
								else
								{
									MessageBox.Show(
										reportForm, 
										validateMessage);
								}
							}
						}
					}
				}

			}
			else if (!templateAndType.Enabled)
			{
				MessageBox.Show(reportForm, "The schema data required for this Report is not available in your " + 
					"storage(s).", localizer["GenerateReport"], MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else if (reportForm != null && templateAndType.Template != null)
			{
				switch (templateAndType.TemplateType)
				{
					case TemplateType.Comparison:
					{
						ComparisonReportTemplate templateCRT = (ComparisonReportTemplate)templateAndType.Template;
						if (templateCRT != null)
						{
							// Aliases are validated on the converted analysis form before the
							// wizard opens, so an invalid comparison never reaches the wizard.
							AnalysisTemplate templateAT = GlobalObject.CreateComparisonAT(templateCRT, Analyzer.Aliases);
							UsefulStringCollection sb = templateAT.Validate(Analyzer.Aliases);
							if (sb.Count == 0)
							{
								// The wizard starts on this template's ID, and its title gets " -
								// " plus the template name.
								GenerateReportWizalog dialog = new GenerateReportWizalog(templateCRT.ID);
								dialog.ReportSettings = (ReportGenerationSettings)Analyzer.Settings.ReportSettings.Clone();
								dialog.Text = dialog.Text + " - " + templateCRT.ID.DisplayName;
								dialog.DocumentName = templateCRT.ID.DisplayName;
								dialog.Schema = templateCRT.Schema;
								bool execute = dialog.Execute();
								if (execute)
								{
									if (dialog.ReportSettings.Remember)
									{
										Analyzer.Settings.ReportSettings = dialog.ReportSettings;
									}
									else
									{
										Analyzer.Settings.ReportSettings.Remember = dialog.ReportSettings.Remember;
									}

									Template selectedTemplate = GlobalObject.GetTemplate(dialog.SelectedTemplateID);

									// query the user concerning missing members (if any)
									if (MissingMembersPrompt(dialog.ReportSettings, selectedTemplate))
									{
										// The wizard may return a different template ID, so the
										// task kind follows the template the wizard returned, not
										// the one validated above. Analysis and comparison
										// templates get AnalysisReportTask, and anything else gets
										// TrendReportTask.
										if ((selectedTemplate is AnalysisTemplate) || (selectedTemplate is ComparisonReportTemplate))
										{
											AnalysisReportTask task = new AnalysisReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
											Analyzer.TaskManager.Run(task);
										} 
										else
										{
											TrendReportTask trendTask = new TrendReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
											Analyzer.TaskManager.Run(trendTask);
										}
									}
								}
							}
							else
							{
								
								MessageBox.Show(reportForm, localizer.GetFormat("ErrorMissingAlias", 
									templateAT.ID.DisplayName, sb.ToString("\n")), localizer["InvalidAlias"]);
							}
						}
						break;
					}
					case TemplateType.Analysis:
					{
						// Same flow as the comparison branch, except that the analysis template is
						// validated directly with no conversion.
						AnalysisTemplate templateAT = (AnalysisTemplate)templateAndType.Template;
						UsefulStringCollection sb = templateAT.Validate(Analyzer.Aliases);
						if (sb.Count == 0)
						{
							GenerateReportWizalog dialog = new GenerateReportWizalog(templateAT.ID);
							dialog.ReportSettings = (ReportGenerationSettings)Analyzer.Settings.ReportSettings.Clone();
							dialog.Text = dialog.Text + " - " + templateAT.ID.DisplayName;
							dialog.DocumentName = templateAT.ID.DisplayName;
							dialog.Schema = templateAT.Schema;
							
							bool execute = dialog.Execute();

							if (execute)
							{
								if (dialog.ReportSettings.Remember)
								{
									Analyzer.Settings.ReportSettings = dialog.ReportSettings;
								}
								else
								{
									Analyzer.Settings.ReportSettings.Remember = dialog.ReportSettings.Remember;
								}

								Template selectedTemplate = GlobalObject.GetTemplate(dialog.SelectedTemplateID);

								// query the user concerning missing members (if any)
								if (MissingMembersPrompt(dialog.ReportSettings, selectedTemplate))
								{
									if ((selectedTemplate is AnalysisTemplate) || (selectedTemplate is ComparisonReportTemplate))
									{
										AnalysisReportTask task = new AnalysisReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
										Analyzer.TaskManager.Run( task );
									} 
									else
									{
										TrendReportTask trendTask = new TrendReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
										Analyzer.TaskManager.Run(trendTask);
									}
								}
							}
						}
						else
						{
							MessageBox.Show(reportForm, localizer.GetFormat("ErrorMissingAlias", 
								templateAT.ID.DisplayName, sb.ToString("\n")), localizer["InvalidAlias"]);
						}
						break;
					}
					case TemplateType.Trend:
					{
						// Trend validation follows the same two failure routes as in the
						// unselected path, an exception message or a generic alias error, before
						// the wizard opens.
						TrendReportTemplate templateTrend = (TrendReportTemplate)templateAndType.Template;
						bool isValid;
						string validateMessage = ""; 
						try
						{
							// Validate
							isValid = templateTrend.Validate(Analyzer.Aliases);
						}
						catch (Exception ex)
						{
							// Failed
							validateMessage = ex.Message;
							isValid = false;
						}
                        
						if (isValid)
						{
							GenerateReportWizalog dialog = new GenerateReportWizalog(templateTrend.ID);
							dialog.ReportSettings = (ReportGenerationSettings)Analyzer.Settings.ReportSettings.Clone();
							dialog.Text = dialog.Text + " - " + templateTrend.ID.DisplayName;
							dialog.DocumentName = templateTrend.ID.DisplayName;
							dialog.Schema = templateTrend.Schema;
							bool execute = dialog.Execute();
							if (execute)
							{
								if (dialog.ReportSettings.Remember)
								{
									Analyzer.Settings.ReportSettings = dialog.ReportSettings;
								}
								else
								{
									Analyzer.Settings.ReportSettings.Remember = dialog.ReportSettings.Remember;
								}
								
								Template selectedTemplate = GlobalObject.GetTemplate(dialog.SelectedTemplateID);

								// query the user concerning missing members (if any)
								if (MissingMembersPrompt(dialog.ReportSettings, selectedTemplate))
								{
									if ((selectedTemplate is AnalysisTemplate) || (selectedTemplate is ComparisonReportTemplate))
									{
										AnalysisReportTask analysisTask = new AnalysisReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
										Analyzer.TaskManager.Run(analysisTask);
									} 
									else
									{
										TrendReportTask trendTask = new TrendReportTask(dialog.ReportSettings, dialog.SelectedTemplateID);
										Analyzer.TaskManager.Run(trendTask);
									}
								}
							}
						}
						else
						{
							if (validateMessage == "")
							{
								MessageBox.Show(
									reportForm, 
									localizer.GetFormat("ErrorMissingAlias", templateTrend.ID.DisplayName, ""),
									localizer["InvalidAlias"]);
							}
							else
							{
								MessageBox.Show(
									reportForm, 
									validateMessage);
							}
						}
						break;
					}
					default:
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns the ATTreeNode that should be inserted into a tree.
		/// Needed to handle the hit filter aliaging.
		/// </summary>
		private AnalysisTemplateTreeNode ComparisonLevelToTemplateNode(Type templateSchema,
			ComparisonReportLevel level,	AnalysisTemplateTreeNode parentNode,
			Column[] summaryColumns,		Column[] aggregateColumns,
			string hitFilter)
		{
			// Turns one comparison level into an analysis tree node whose query filters by the
			// level's hit filter. It returns null when the level's summary expression is not among
			// summaryColumns.
			AnalysisTemplateTreeNode node = null;
			QueryDefinition query = new QueryDefinition(templateSchema);

			query.Filter = level.HitFilter.GetExpression();

			string expr = "";
			Column levelColumn = null;

			if (Validate(level.SummaryExpression, summaryColumns))
			{
				// The level's alias name is applied only when it matches an alias the alias store
				// lists for this schema, display and summary expression.
				Alias[] checkAliases =  Analyzer.Aliases.FindForSummary(templateSchema, level.Display, 
					level.SummaryExpression);

				bool alias = Validate(level.AliasName, checkAliases);

				if (alias)
				{
					// Wraps the expression in an Alias call, escaping double quotes in the name.
					// For example, alias Top over expression Country becomes Alias("Top",
					// Country).
					expr = "Alias(\"" + Function.Escape(level.AliasName, "\"") + "\", ";
				}

				expr += level.SummaryExpression;

				if (alias)
				{
					expr += ")";
				}

				levelColumn = new Column(expr, level.Display);
				query.Columns.Add(levelColumn);

				// Aggregate columns with the same expression as the level's summary are skipped,
				// so the level column is not added twice.
				foreach (Column col in aggregateColumns)
				{
					if (col.Expression.CompareTo(level.SummaryExpression) != 0)
					{
						query.Columns.Add(col);
					}
				}

				query.Having = level.Having;

				string name;
				// The node shows the alias name when one is set, and the level's display text
				// otherwise.
				if (level.AliasName.CompareTo("") == 0)
				{
					name = level.Display;
				}
				else
				{
					name = level.AliasName;
				}
				node = new AnalysisTemplateTreeNode(parentNode, name, query, level.HitFilter);
			}

			return node;
		}

		/// <summary>
		/// Returns true at the first column whose expression equals the given one by string
		/// CompareTo. An empty array gives false.
		/// </summary>
		private bool Validate(string summaryExpression, Column[] summaryColumns)
		{
			bool returnCode = false;
			for (int i = 0; ((!returnCode) && (i < summaryColumns.Length)); i++)
			{
				if (summaryColumns[i].Expression.CompareTo(summaryExpression) == 0)
					returnCode = true;
			}
			return returnCode;
		}

		/// <summary>
		/// Same search as above, matching alias names. It returns false for an empty alias array.
		/// </summary>
		private bool Validate(string aliasName, Alias[] aliases)
		{
			bool returnCode = false;
			for (int i = 0; ((!returnCode) && (i < aliases.Length)); i++)
			{
				if (aliases[i].Name.CompareTo(aliasName) == 0)
					returnCode = true;
			}
			return returnCode;
		}

		/// <summary>
		/// Routes to the analysis or trend handler by template type. Comparison, None and Unknown
		/// do nothing, and nothing runs without a selected template.
		/// </summary>
		internal void NewNode()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			if (reportForm != null && templateAndType.Template != null )
			{
				switch (templateAndType.TemplateType)
				{
					case TemplateType.None:
						break;
					case TemplateType.Analysis:
						NewAnalysisNode();
						break;
					case TemplateType.Comparison:
						break;
					case TemplateType.Trend:
						NewTrendTemplateElement();
						break;
					case TemplateType.Unknown:
						break;
				}
			}
		}

		internal void EditNode()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			if (reportForm != null && templateAndType.Template != null)
			{
				switch (templateAndType.TemplateType)
				{
					case TemplateType.None:
						break;
					case TemplateType.Analysis:
						EditAnalysisNode();
						break;
					case TemplateType.Comparison:
						break;
					case TemplateType.Trend:
						// Trend editing acts on the element selected in the trend view. Index -1
						// is handled inside the called method.
						EditTrendTemplateElement((TrendReportTemplate)templateAndType.Template, reportForm.trendEditorView.SelectedIndex);
						break;
					case TemplateType.Unknown:
						break;
				}
			}
		}

		internal void DeleteNode()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			if (reportForm != null && templateAndType.Template != null)
			{
				switch (templateAndType.TemplateType)
				{
					case TemplateType.None:
						break;
					case TemplateType.Analysis:
						DeleteAnalysisNode();
						break;
					case TemplateType.Comparison:
						break;
					case TemplateType.Trend:
						DeleteTrendTemplateElement((TrendReportTemplate)templateAndType.Template, reportForm.trendEditorView.SelectedIndex);
						break;
					case TemplateType.Unknown:
						break;
				}
			}
		}
		#endregion

		#region Public Methods

		private void RefreshReportManager()
		{
			reportForm.reportManager.Refresh();
		}

		/// <summary>
		/// Returns the input array itself when all templates are shown. Otherwise it returns a new
		/// array that keeps only templates with data, in their original order.
		/// </summary>
		private Template[] FilterUnusableTemplates(Template[] templates)
		{
			if (showUnusableTemplates)
				return templates;

			List<Template> newTemplates = new List<Template>();

			foreach (Template template in templates)
				if (SchemaUsed(template.Schema))
					newTemplates.Add(template);

			return newTemplates.ToArray();
		}

		/// <summary>
		/// Setting the value refreshes immediately, so the lists and the toggle button's caption
		/// and image follow the new setting.
		/// </summary>
		public bool ShowUnusableTemplates
		{
			get
			{
				return showUnusableTemplates;
			}
			set
			{
				showUnusableTemplates = value;
				Refresh();
			}
		}

		public override void Refresh()
		{
			// call the base class to resolve the profiles
			base.Refresh();

			// The three lists are rebuilt from the global collections on every refresh, so any
			// change to those collections shows only after Refresh runs.
			reportForm.AnalysisTemplates.Templates = FilterUnusableTemplates(GlobalObject.AnalysisTemplates.ToArray());
			reportForm.TrendTemplates.Templates = FilterUnusableTemplates(GlobalObject.TrendReportTemplates.ToArray());
			reportForm.ComparisonTemplates.Templates = FilterUnusableTemplates(GlobalObject.ComparisonReportTemplates.ToArray());

			RefreshReportManager();

			RefreshToolbar();
		}

		/// <summary>
		/// Replaces everything in host with one TemplateControl for each template, in array order.
		/// </summary>
		private void BuildTemplateControls(Template[] templates, Control host)
		{
			host.Controls.Clear();
			foreach (Template template in templates)
				host.Controls.Add(new TemplateControl(template));
		}

		/// <summary>
		/// Returns true at the first table of this schema, in any storage, with at least one
		/// record. It returns false when there are no storages or when every matching table is
		/// empty.
		/// </summary>
		public bool SchemaUsed(Type schema)
		{
			Table[] tables;
			foreach (Storage storage in Analyzer.Storages)
			{
				tables = storage.GetTables(schema);
				foreach (Table table in tables)
				{
					if (table.Records > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Recomputes all toolbar state from the current view and selection. List-related groups
		/// show only in the templates view, and the editor group shows in any of the three editors.
		/// Node buttons show for the analysis and trend editors only. Template buttons need a
		/// selection.
		/// </summary>
		public void RefreshToolbar()
		{
			TemplateAndType templateAndType = GetSelectedTemplateAndType();
			bool template = templateAndType.Template != null;

			reportForm.reportsGroup.Visible = reportForm.ActiveView == ReportModuleForm.View.Templates;
			reportForm.templatesGroup.Visible = reportForm.ActiveView == ReportModuleForm.View.Templates;
			reportForm.templatesViewGroup.Visible = reportForm.ActiveView == ReportModuleForm.View.Templates;
			reportForm.editorGroup.Visible = (reportForm.ActiveView == ReportModuleForm.View.AnalysisEditor) ||
				(reportForm.ActiveView == ReportModuleForm.View.ComparisonEditor) ||
				(reportForm.ActiveView == ReportModuleForm.View.TrendEditor);

			reportForm.nodesGroup.Visible = (reportForm.ActiveView == ReportModuleForm.View.AnalysisEditor) ||
				(reportForm.ActiveView == ReportModuleForm.View.TrendEditor);

			reportForm.templatesGroup["DeleteTemplate"].Visible = template;
			reportForm.templatesGroup["EditTemplate"].Visible = template;
			reportForm.templatesGroup["Duplicate"].Visible = template;
			reportForm.templatesGroup["SaveThisTemplate"].Visible = template;
			reportForm.templatesGroup["Properties"].Visible = template;

			// The caption names the action a click would take. While all templates are shown, it
			// offers "Show Available Templates".
			reportForm.templatesViewGroup["UnusableTemplates"].Text = ShowUnusableTemplates ? 
				"Show Available Templates" : "Show All Templates";
			reportForm.templatesViewGroup["UnusableTemplates"].Image = ShowUnusableTemplates ? 
				Icons.Toolbar.GetImage("StopPageGreen") : Icons.Toolbar.GetImage("StopPage");

			if (template)
			{				
				switch (templateAndType.TemplateType)
				{
					case TemplateType.None:
						ButtonVisibleEnabled("NewNode", false);
						ButtonVisibleEnabled("EditNode", false);
						ButtonVisibleEnabled("DeleteNode", false);
						break;
					// For analysis templates, New and Edit need a selected tree node. Delete also
					// needs a level above 1, so the root row (level 1) can never be deleted from
					// the toolbar.
					case TemplateType.Analysis:
						TreeViewNode node = reportForm.analysisTemplateView.SelectedNode;
						ButtonVisibleEnabled("NewNode", localizer.GetString("NewNode"), node != null);
						ButtonVisibleEnabled("EditNode", localizer.GetString("EditNode"), node != null);
						ButtonVisibleEnabled("DeleteNode", localizer.GetString("DeleteNode"), node != null && node.Level > 1);
						break;
					case TemplateType.Comparison:
						ButtonVisibleEnabled("NewNode", false);
						ButtonVisibleEnabled("EditNode", false);
						ButtonVisibleEnabled("DeleteNode", false);
						break;
					// For trend templates, New is always enabled, while Edit and Delete need an
					// element selected (index other than -1).
					case TemplateType.Trend:
					{
						int index = reportForm.trendEditorView.SelectedIndex;
						ButtonVisibleEnabled("NewNode", localizer.GetString("NewElement"));
						ButtonVisibleEnabled("EditNode", localizer.GetString("EditElement"), index != -1);
						ButtonVisibleEnabled("DeleteNode", localizer.GetString("DeleteElement"), index != -1);
						break;
					}
					case TemplateType.Unknown:
						ButtonVisibleEnabled("NewNode", false);
						ButtonVisibleEnabled("EditNode", false);
						ButtonVisibleEnabled("DeleteNode", false);
						break;
					default:
						break;
				}
			}
			else
			{
				ButtonVisibleEnabled("NewNode", false);
				ButtonVisibleEnabled("EditNode", false);
				ButtonVisibleEnabled("DeleteNode", false);
			}


			if (template)
			{
				// Each value is HTML-encoded before it goes into the details pane. A name such as
				// "A<B" therefore shows literally and cannot inject markup.
				string html = 
					string.Format("<b>{0}</b><br>", HttpUtility.HtmlEncode(templateAndType.Template.ID.DisplayName));

				string templateType = templateAndType.Template is AnalysisTemplate ? "Analysis" :
					(templateAndType.Template is ComparisonReportTemplate ? "Comparison" :
					(templateAndType.Template is TrendReportTemplate ? "Trend" : null));

				if (templateType != null)
				{
					html += 
						string.Format("<b>Type:</b> {0}<br>", HttpUtility.HtmlEncode(templateType));
				}

				if (templateAndType.Template.Schema != null)
				{
					html += 
						string.Format("<b>Schema:</b> {0}<br>", HttpUtility.HtmlEncode(SyviNia.Loader.Info.GetSchemaName(templateAndType.Template.Schema)));
				}

				if (templateAndType.Template.ID.Description != null && templateAndType.Template.ID.Description != "")
				{
					html += 
						string.Format("<b>Description:</b> {0}<br>", HttpUtility.HtmlEncode(templateAndType.Template.ID.Description));
				}

				// The link's href is "edit", the value the form's details pane receives for this
				// action.
				html += "<br><a href=\"edit\">Edit...</a>";

				reportForm.detailsHtml.Html = html;

				reportForm.detailsGroup.Visible = true;

				reportForm.GenerateReportsLinkEnable = true;
			}
			else
			{
				reportForm.detailsHtml.Html = "Nothing selected.";
				reportForm.detailsGroup.Visible = false;

				// The generate link stays enabled with no selection too, because GenerateReport
				// then lets the wizard choose a template.
				reportForm.GenerateReportsLinkEnable = true;
			}

			// The collation link needs at least one collation entry and the "Report.Collation"
			// permission.
			reportForm.collateReportLink.Visible = Analyzer.Collation.Count > 0 && Analyzer.Badge.Permits.Allow("Report.Collation");
		}

		/// <summary>
		/// Core overload that all the others call. A null text leaves the current caption
		/// unchanged.
		/// </summary>
		private void ButtonVisibleEnabled(string name, string text, bool visible, bool enabled)
		{
			reportForm.nodesGroup[name].Visible = visible;
			reportForm.nodesGroup[name].Enabled = enabled;
			if (text != null)
				reportForm.nodesGroup[name].Text = text;
		}
		/// <summary>
		/// Overload resolution matters here. (name, bool) hides or shows with Enabled true, (name,
		/// text, bool) shows and sets Enabled, and (name, text) shows and enables. For example,
		/// ("NewNode", false) hides the button.
		/// </summary>
		private void ButtonVisibleEnabled(string name, string text, bool enabled)
		{
			ButtonVisibleEnabled(name, text, true, enabled);
		}
		private void ButtonVisibleEnabled(string name, bool visible)
		{
			ButtonVisibleEnabled(name, null, visible, true);
		}
		private void ButtonVisibleEnabled(string name, bool visible, bool enabled)
		{
			ButtonVisibleEnabled(name, null, visible, enabled);
		}
		private void ButtonVisibleEnabled(string name, string text)
		{
			ButtonVisibleEnabled(name, text, true, true);
		}

		/// <summary>
		/// The report manager repaints its own colours after the base class does.
		/// </summary>
		public override void RefreshColors()
		{
			base.RefreshColors();
			reportForm.reportManager.RefreshColors();
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Loads the template being edited into the control for the newly active editor, then
		/// refreshes the toolbar. This also runs after a trend paste, so that the element count is
		/// reloaded.
		/// </summary>
		internal void ReportViewChanged()
		{
			if ( reportForm != null )
			{
				switch (reportForm.ActiveView)
				{
					case ReportModuleForm.View.AnalysisEditor:
					{
						AnalysisTemplate template = (AnalysisTemplate) reportForm.EditingTemplate;

						reportForm.AnalysisTemplate = template;
						// Changing is held true while the tree is cleared and rebuilt. The finally
						// block makes sure an exception cannot leave the view stuck in that state.
						reportForm.analysisTemplateView.Changing = true;
						try
						{
							reportForm.analysisTemplateView.Nodes.Clear();
							if (template != null)
							{
								TreeViewNode rootNode = new TreeViewNode(template.ID.DisplayName);
								// The root row carries the template's root tree node as UserData.
								// RepopulateAnalysisNode reads that node's children to build the
								// rows beneath it.
								rootNode.UserData = template.Root;
								rootNode.Image = Analyzer.SummaryIcons[ Loader.Info.GetSchemaImage( template.Schema )];
								reportForm.analysisTemplateView.Nodes.Add(rootNode);
								rootNode.Expanded = true;
								reportForm.analysisTemplateView.Nodes.UserData = template.Root;

								RepopulateAnalysisNode(rootNode);
								reportForm.analysisTemplateView.Expand(rootNode, true);
							}
						}
						finally
						{
							reportForm.analysisTemplateView.Changing = false;
						}
					
						// After a rebuild, the root row becomes the selection, so the node buttons
						// have a node to act on.
						if (reportForm.analysisTemplateView.Nodes.Count > 0)
						{
							reportForm.analysisTemplateView.SelectedNode = reportForm.analysisTemplateView.Nodes[0];
						}
						break;
					}
					case ReportModuleForm.View.ComparisonEditor:
					{
						ComparisonReportTemplate template = (ComparisonReportTemplate) reportForm.EditingTemplate;
						reportForm.ComparisonReportTemplate = template;
						if (template != null)
						{
							// Builds the comparison controls for the template's schema, then sets
							// the four level check boxes from each level's InUse. Opening this
							// editor stamps LastModified.
							reportForm.BuildComparisonUI(template.Schema);
							reportForm.level1CheckBox.Checked = template.Level1.InUse;
							reportForm.level2CheckBox.Checked = template.Level2.InUse;
							reportForm.level3CheckBox.Checked = template.Level3.InUse;
							reportForm.level4CheckBox.Checked = template.Level4.InUse;
							reportForm.UpdateComparisonState();
							template.ID.LastModified = DateTime.Now;
						}
						break;
					}
					case ReportModuleForm.View.TrendEditor:
					{
						TrendReportTemplate template = (TrendReportTemplate) reportForm.EditingTemplate;
						// The trend view is sized by count alone, so it must be reset whenever
						// elements are added or removed.
						reportForm.trendEditorView.Count = template.Elements.Count;
						break;
					}
				}

				RefreshToolbar();
			}
		}

		private void navTree_NeedData(object sender, TreeViewNeedDataEventArgs e)
		{
			// Level-1 rows get the stripe colour. Rows that carry a TemplateAndType are drawn grey
			// when Enabled is false.
			if (e.Node.Level == 1)
			{
				e.Item.BackColor = EyeCandy.Colors.Stripe;
			}
			else if(e.Node.UserData is TemplateAndType)
			{
				e.Item.ForeColor = ((TemplateAndType)e.Node.UserData).Enabled ? Color.Black : Color.Gray;
			}
		}

		#endregion

		#region Trends

		private void NewTrendTemplateElement()
		{
			// The new element is passed to the wizard, which fills it. It is added to the template
			// only when the wizard returns true.
			TrendReportTemplate template = (TrendReportTemplate)GetSelectedTemplateAndType().Template;

			TrendReportTemplateElement templateElement = new TrendReportTemplateElement(template.Schema);

			TrendElementWizalog dialog = new TrendElementWizalog(template.Schema, templateElement);
			bool result = dialog.Execute(reportForm);
       
			if (result)
			{
				template.Elements.Add(templateElement);

				template.ID.LastModified = DateTime.Now;

				// The view's count is updated after the add, so the new element becomes visible.
				reportForm.trendEditorView.Count = template.Elements.Count;

				Analyzer.CommitReports();
				Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
			}
		}

		private void EditTrendTemplateElement( TrendReportTemplate template, int index )
		{
			// Index -1 means no element is selected.
			if (index <= -1)
			{
				return;
			}

			// The wizard edits a clone, so cancelling leaves the stored element untouched. On OK,
			// the dialog's element replaces the stored one at the same index.
			TrendReportTemplateElement currentElement = (TrendReportTemplateElement)template.Elements[index].Clone();
			TrendElementWizalog dialog = new TrendElementWizalog(template.Schema, currentElement);
			if (dialog.Execute())
			{
				template.Elements.SetElement(index, dialog.TemplateElement);
				template.ID.LastModified = DateTime.Now;

				Analyzer.CommitReports();
				Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
			}
		}

		private void DeleteTrendTemplateElement( TrendReportTemplate template, int index )
		{
			// Asks for confirmation by element name, removes the element at the index, then
			// shrinks the view's count to match.
			if (index > -1)
			{
				if (MessageBox.Show(reportForm, localizer.GetFormat("ConfirmDeleteTrendElement", 
					template.Elements[index].Name), localizer["ConfirmDelete"], 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					template.Elements.RemoveAt(index);
				
					reportForm.trendEditorView.Count = template.Elements.Count;
					template.ID.LastModified = DateTime.Now;

					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
				}
			}
		}

		private void trendEditorView_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click acts like the Edit button, using the element currently selected.
			EditNode();
		}

		#endregion

		#region Analysis

		private void analysisTemplateView_Expanding(object sender, ExpandingEventArgs e)
		{
			// Expanding a row whose model node has no children is cancelled, so leaves never show
			// as open. Other rows rebuild their children from the model.
			AnalysisTemplateTreeNode node = (AnalysisTemplateTreeNode)e.Node.UserData;
			if (node.Children.Count == 0)
			{
				e.Cancel = true;
				return;
			}
      
			RepopulateAnalysisNode(e.Node);
		}

		/// <summary>
		/// Discards the row's children and rebuilds the whole subtree from the model recursively,
		/// with every row expanded. Recursion depth therefore equals the depth of the template
		/// tree.
		/// </summary>
		internal void RepopulateAnalysisNode(TreeViewNode node)
		{
			AnalysisTemplateTreeNode kiddie = (AnalysisTemplateTreeNode)node.UserData;

			node.Clear();
			for (int i = 0; i < kiddie.Children.Count; i++)
			{
				AnalysisTemplateTreeNode atNode = (AnalysisTemplateTreeNode)kiddie.Children[i];
				TreeViewNode tvNode = new TreeViewNode(atNode.Name);
				string imageName = ImageNameByAnalysisNode(atNode);
				tvNode.Image = Analyzer.SummaryIcons[imageName];
				tvNode.UserData = atNode;
				tvNode.Expanded = true;

				node.Add(tvNode);
				RepopulateAnalysisNode(tvNode);
			}
		}

		/// <summary>
		/// The root row shows "Folder". A node with no key expressions shows "Default". Otherwise
		/// the first key expression picks the icon.
		/// </summary>
		private string ImageNameByAnalysisNode( AnalysisTemplateTreeNode node )
		{
			string imageName = "Default";
			if (node.IsRoot())
				imageName = "Folder";
			else
			{
				string[] exps = node.QueryDef.GetKeyExpressions();
				if (exps.Length == 0)
					return "Default";
				string expression = exps[0];
				imageName = ImageNameByExpression(node.QueryDef.Schema,  expression);
			}
			return imageName;
		}

		// stop it from doing excessive lookups
		private Dictionary<Type, Summaries> summariesCache = new Dictionary<Type, Summaries>();
		/// <summary>
		/// Keyed by expression text alone, not by schema. Entries are written under the expression
		/// after any alias has been stripped.
		/// </summary>
		private Dictionary<string, string> summaryImageCache = new Dictionary<string, string>();

		/// <summary>
		/// Returns "Default" for a null or empty expression, or when no summary key matches.
		/// Summaries are fetched once per schema and kept in summariesCache, and only found image
		/// names are cached by expression.
		/// </summary>
		public string ImageNameByExpression(Type schema, string expression)
		{
			string imageName = "Default";
			if ((expression != null) && (expression != ""))
			{
				if ( summaryImageCache.ContainsKey( expression ) )
				{
					imageName = summaryImageCache[ expression ];
				}
				else
				{
					// Strip off any alias
					string alias;
					// An aliased expression is reduced to its inner expression before the summary
					// lookup, so an aliased column gets the same icon as the plain one.
					if (FunctionParser.IsExpressionAlias(expression))
					{
						FunctionParser.ExtractAlias(expression, out alias, out expression);
					}

					Summaries summaries;
					if( summariesCache.ContainsKey( schema ) )
					{
						summaries = summariesCache[ schema ];
					}
					else
					{
						summariesCache[ schema ] = summaries = Summaries.Get( schema, null, true, true );
					}

					SummaryInfo summaryInfo = Array.Find( summaries.Keys, 
						delegate( SummaryInfo x ) { return x.Expression == expression; } ); 
					if( summaryInfo != null )
					{
						// A summary without an image name still maps to "Default".
						summaryImageCache[ expression ] = imageName = summaryInfo.ImageName ?? "Default";
					}
				}
			}
			return imageName;
		}

		private void analysisTemplateView_NeedData(object sender, TreeViewNeedDataEventArgs e)
		{
			// Only the template's root row gets the stripe background.
			if (((AnalysisTemplateTreeNode)e.Node.UserData).IsRoot())
			{
				e.Item.BackColor = EyeCandy.Colors.Stripe;
			}
		}

		/// <summary>
		/// Builds an empty draft node under the selected node and offers the simple dialog first.
		/// If the simple dialog closes with Ignore, the full wizard opens on the same draft.
		/// </summary>
		private void NewAnalysisNode()
		{
			if (reportForm.analysisTemplateView.SelectedNode != null)
			{
				AnalysisTemplateTreeNode parentNode = (AnalysisTemplateTreeNode)reportForm.analysisTemplateView.SelectedNode.UserData;

				AnalysisTemplateNodeSimpleDialog dialog = new AnalysisTemplateNodeSimpleDialog();
				AnalysisTemplate template = (AnalysisTemplate)GetSelectedTemplateAndType().Template;
				Type schema = ((AnalysisTemplate)template).Schema;
				AnalysisTemplateTreeNode templateNode = new AnalysisTemplateTreeNode(parentNode, "", 
					new QueryDefinition(schema), null);

				bool somethingChanged = false;

				dialog.Schema = schema;
				dialog.TemplateNode = templateNode;
				bool execute = dialog.Execute(reportForm);
				if (execute)
				{
					somethingChanged = true;
				}
				else
				{
					if (dialog.DialogResult == DialogResult.Ignore)
					{
						AnalysisTemplateNodeWizalog wizalog = new AnalysisTemplateNodeWizalog();
						wizalog.Schema = schema;
						wizalog.TemplateNode = templateNode;

						if (wizalog.Execute(reportForm))
						{
							somethingChanged = true;
						}
					}
				}

				// The tree is held in Changing state while it is rebuilt, whether the draft is
				// kept or thrown away.
				reportForm.analysisTemplateView.Changing = true;

				if (somethingChanged)
				{
					RepopulateAnalysisNode(reportForm.analysisTemplateView.SelectedNode);
					reportForm.analysisTemplateView.Expand(reportForm.analysisTemplateView.SelectedNode, false);
					template.ID.LastModified = DateTime.Now;

					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
				}
				else
				{
					// On cancel, the draft is removed from the parent's children and the row
					// rebuilt, so nothing of it remains in the template.
					parentNode.Children.Remove(templateNode);

					RepopulateAnalysisNode(reportForm.analysisTemplateView.SelectedNode);
				}

				reportForm.analysisTemplateView.Changing = false;
			}
		}

		private void EditAnalysisNode()
		{
			// The root row (level 1) is excluded here, and its properties are edited through a
			// double-click instead.
			if (reportForm.analysisTemplateView.SelectedNode != null && reportForm.analysisTemplateView.SelectedNode.Level > 1)
			{
				AnalysisTemplateNodeWizalog dialog = new AnalysisTemplateNodeWizalog();
				// The wizard receives the template's own node, not a copy, and nothing is copied
				// back after it closes.
				dialog.TemplateNode = (AnalysisTemplateTreeNode)reportForm.analysisTemplateView.SelectedNode.UserData;
				AnalysisTemplate template = (AnalysisTemplate)GetSelectedTemplateAndType().Template;
				dialog.Schema = ((AnalysisTemplate)template).Schema;
				bool execute = dialog.Execute(reportForm);
				if (execute)
				{
					TreeViewNode root = reportForm.analysisTemplateView.Nodes[0];
					
					reportForm.analysisTemplateView.Changing = true;
					// The whole tree is rebuilt from the root after an edit, because the edit can
					// change names and icons anywhere below the node.
					RepopulateAnalysisNode(root);
					reportForm.analysisTemplateView.Expand(root, true);
					reportForm.analysisTemplateView.Changing = false;

					template.ID.LastModified = DateTime.Now;

					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );

				}
			}
		}

		/// <summary>
		/// After confirmation, the node is removed from its model parent and its row from the view
		/// parent. The parent row is then rebuilt from the model.
		/// </summary>
		private void DeleteAnalysisNode()
		{
			if (reportForm.analysisTemplateView.SelectedNode != null)
			{
				TreeViewNode selectedNode = reportForm.analysisTemplateView.SelectedNode;
				TreeViewNode parentNode = selectedNode.Parent;
				AnalysisTemplateTreeNode oldNode = (AnalysisTemplateTreeNode)selectedNode.UserData;

				if (MessageBox.Show(reportForm, localizer.GetFormat("ConfirmDeleteAnalysisNode"
					, oldNode.Name), localizer["ConfirmDelete"], MessageBoxButtons.YesNo, MessageBoxIcon.Question)
					== DialogResult.Yes)
				{
					reportForm.analysisTemplateView.Changing = true;
					oldNode.Parent.Children.Remove(oldNode);
					parentNode.Remove(selectedNode);
					RepopulateAnalysisNode(parentNode);
					reportForm.analysisTemplateView.Changing = false;
					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
				}
			}
		}

		private void analysisTemplateView_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on the root row opens the template's properties. Any other row, or no
			// selection, goes to EditAnalysisNode, which ignores the root and null.
			if (reportForm.analysisTemplateView.SelectedIndex != -1 && 
				reportForm.analysisTemplateView.SelectedNode.Level == 1)
			{
				reportForm.EditTemplatePropertiesForEditingTemplate();
			} 
			else
			{
				EditAnalysisNode();
			}
		}

		private void analysisTemplateView_SelectionChanged(object sender, ViewSelectionChangedEventArgs e)
		{
			RefreshToolbar();
		}

		#endregion

		#region Events

		private void TaskManager_TaskFinish(object sender, TaskEventArgs e)
		{
			// The module compares its own position in the module list with the stored ActiveModule
			// option, so finished tasks are ignored while another module is active.
			if (Analyzer.Options.GetInt32("ActiveModule") == Analyzer.Modules.IndexOf(this))
			{
				// Only report and collation tasks refresh the report manager and toolbar.
				if (e.Task is ReportTask ||
					e.Task is ReportCollationTask)
				{
					// Refresh the reports
					reportForm.reportManager.Refresh();

					RefreshToolbar();
				}
			}
		}

		private void reportManagerPanel_Resize(object sender, EventArgs e)
		{
			// Each resize stores the new height, and the constructor reads it back on the next
			// start.
			Analyzer.Options.SetInt32("reportManagerHeight", reportForm.reportManagerPanel.Height);
		}

		#endregion

		#region TreeNode Functional
		/// <summary>
		/// Copies the selected analysis node or trend element to the clipboard as XML text. Nothing
		/// is copied when nothing is selected.
		/// </summary>
		public void CopyNode()
		{
			switch (reportForm.ActiveView)
			{
				case ReportModuleForm.View.AnalysisEditor:
					if (reportForm.analysisTemplateView.SelectedNode == null)
						return;

					using (StringWriter writer = new StringWriter())
					{
						// The XmlWriter is disposed before the StringWriter is read, so its
						// buffered output is flushed into the text. XmlWriter.Create writes an XML
						// declaration first, which PasteNode later skips.
						using (XmlWriter xmlWriter = XmlWriter.Create(writer))
						{
							((AnalysisTemplateTreeNode)reportForm.analysisTemplateView.SelectedNode.UserData).Write(
								xmlWriter);
						}

						Clipboard.SetText(writer.ToString());
					}
					break;
				case ReportModuleForm.View.TrendEditor:
					int index = reportForm.trendEditorView.SelectedIndex;
					if (index == -1)
						return;
					TrendReportTemplateElement trendElement = 
						((TrendReportTemplate)reportForm.EditingTemplate).Elements[index];

					using (StringWriter writer = new StringWriter())
					{
						using (XmlWriter xmlWriter = XmlWriter.Create(writer))
						{
							trendElement.Write(xmlWriter);
						}
						Clipboard.SetText(writer.ToString());
					}
					break;
			}
		}
		/// <summary>
		/// Reads XML from the clipboard and adds it either as a child of the selected analysis node
		/// or as a trend element. A parse failure is written to the trace and the paste is dropped
		/// without any message.
		/// </summary>
		public void PasteNode()
		{
			switch (reportForm.ActiveView)
			{
				case ReportModuleForm.View.AnalysisEditor:
					AnalysisTemplateTreeNode node = null;
					try
					{
						using (StringReader sr = new StringReader(Clipboard.GetText()))
						{
							using (XmlTextReader reader = new XmlTextReader(sr))
							{
								reader.WhitespaceHandling = WhitespaceHandling.Significant;
								if (reader.Read())
								{
									// The XML declaration written by CopyNode shows up as a node
									// named "xml", so the reader moves past it to the element.
									if (reader.Name == "xml")
									{
										reader.Read();
									}

									node = new AnalysisTemplateTreeNode(reader);
								}
							}
						}
					}
					catch (Exception exception)
					{
						System.Diagnostics.Trace.WriteLine(exception.ToString());
						node = null;
					}
					
					if (node == null)
						return;
       
					if (reportForm.analysisTemplateView.SelectedNode == null)
						return;

					AnalysisTemplateTreeNode at = (AnalysisTemplateTreeNode)reportForm.analysisTemplateView.SelectedNode.UserData;
					
					// The paste is accepted when the schemas are equal, when the template's base
					// schema is null or equals the node's schema, or when the node's schema is a
					// base class of the template's schema. For example, a node from a parent
					// schema can be pasted into a derived-schema template, but not the reverse.
					if( reportForm.EditingTemplate.Schema != node.QueryDef.Schema )
					{
						Type baseSchema = Loader.Info.GetBaseSchema( reportForm.EditingTemplate.Schema );
						if( baseSchema != null && baseSchema != node.QueryDef.Schema )
						{
							Type templateBaseType = reportForm.EditingTemplate.Schema.BaseType;
							bool isSchemaDescendant = false;
							while( templateBaseType != null )
							{
								if( templateBaseType == node.QueryDef.Schema )
								{
									isSchemaDescendant = true;
									break;
								}
								templateBaseType = templateBaseType.BaseType;
							}
							if( !isSchemaDescendant )
							{
								MessageBox.Show( "The schema of the copied node is not compatible with the schema of this template", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
								return;
							}
						}
					}
					// The parsed node is cloned and given fresh IDs, so the pasted subtree does
					// not share IDs with the nodes it was copied from.
					AnalysisTemplateTreeNode clone = (AnalysisTemplateTreeNode)((AnalysisTemplateTreeNode)node).Clone();

					RegenGuids(clone);

					// The pasted node becomes the last child of the selected node, and that node's
					// row is rebuilt to show it.
					at.Children.Add(clone);
					clone.Parent = at;

					RepopulateAnalysisNode(reportForm.analysisTemplateView.SelectedNode);
					((AnalysisTemplate)GetSelectedTemplateAndType().Template).ID.LastModified = DateTime.Now;

					Analyzer.CommitReports();
					Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
					break;
				case ReportModuleForm.View.TrendEditor:
					TrendReportTemplateElement trendElement = null;
					try
					{
						using (StringReader sr = new StringReader(Clipboard.GetText()))
						{
							using (XmlTextReader reader = new XmlTextReader(sr))
							{
								reader.WhitespaceHandling = WhitespaceHandling.Significant;
								if (reader.Read())
								{
									if (reader.Name == "xml")
									{
										reader.Read();
									}

									trendElement = new TrendReportTemplateElement(reader);
								}
							}
						}
					}
					catch (Exception exception)
					{
						System.Diagnostics.Trace.WriteLine(exception.ToString());
						trendElement = null;
					}
					if (trendElement != null)
					{
						// The element is inserted before the selected element, or appended at the
						// end when nothing is selected.
						int index = reportForm.trendEditorView.SelectedIndex;
						if (index == -1)
							index = reportForm.trendEditorView.Count;
						((TrendReportTemplate)reportForm.EditingTemplate).Elements.Insert(index, trendElement);
						((TrendReportTemplate)reportForm.EditingTemplate).ID.LastModified = DateTime.Now;

						ReportViewChanged();
						Analyzer.CommitReports();
						Analyzer.Dispatcher.Dispatch( "TemplatesChanged", this );
					}
					break;
			}
		}
		/// <summary>
		/// Gives the node and each of its descendants a new GUID, depth-first through the children.
		/// </summary>
		public void RegenGuids(AnalysisTemplateTreeNode node)
		{
			((ReportTemplateTreeNode)node).ID = System.Guid.NewGuid();
			foreach (AnalysisTemplateTreeNode child in node.Children)
			{
				RegenGuids(child);
			}
		}

		/// <summary>
		/// Checks to see if a parent node exists as a child node somewhere in a parent node
		/// </summary>
		/// <param name="parent">The node to check for the child</param>
		/// <param name="child">The child node</param>
		/// <returns>Whether or not the parent node exists</returns>
		public bool IsChildRecurse(AnalysisTemplateTreeNode parent, AnalysisTemplateTreeNode child)
		{
			// Walks upward from child through its Parent links. It returns true when parent is
			// child itself or any of its ancestors, and false on reaching the top without a match.
			SyviNia.Library.TreeNode node = child;

			while (node != null)
			{
				if ((object)node == (object)parent)
				{
					return true;
				}
				node = node.Parent;
			}
			return false;
		}

		#endregion
	}
}
