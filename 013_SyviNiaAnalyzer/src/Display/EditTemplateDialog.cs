/*
 * Edits a working copy of a report template's name, description, schema and filter, and writes it
 * back only on commit. The caller sets TemplateSchema, TemplateType, DefaultTemplateName, Template
 * and CanEditSchema before Restore runs, and Restore needs Template to be non-null so it can clone
 * it. Restore fills the schema list and filter frame from the clone, the combo's selection handler
 * keeps editTemplateSchema current, and Commit moves the clone into Template.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Database;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Library;
using SyviNia.Reports;

namespace SyviNia.Analyzer.Display
{
	public class EditTemplateDialog : OkCancelDialog
	{
		private ComboBox schemaBox;
		private Label schemaLabel;
		private TextBox nameBox;
		private Label nameLabel;
		private Label typeInfoLabel;
		private Label typeLabel;
		private IContainer components;
		/// <summary>
		/// Working clone made in Restore; Template is replaced by it only in Commit.
		/// </summary>
		private Template editTemplate;
		/// <summary>
		/// Schema picked in the combo, applied to the template in Commit.
		/// </summary>
		private Type editTemplateSchema;

		private Type templateSchema;
		public Type TemplateSchema
		{
			get { return templateSchema; }
			set { templateSchema = value; }
		}
		
		private TemplateType templateType;
		public TemplateType TemplateType
		{
			get { return templateType; }
			set { templateType = value; }
		}

		private string defaultTemplateName;
		public string DefaultTemplateName
		{
			get { return defaultTemplateName; }
			set { defaultTemplateName = value; }
		}

		private Template template;
		public Template Template
		{
			get { return template; }
			set { template = value; }
		}

		private FilterFrame filterFrame;
		private Label labelFilter;

		private bool canEditSchema;
		public bool CanEditSchema
		{
			get { return canEditSchema; }
			set { canEditSchema = value; }
		}

		private TextBox descriptionBox;
		private Label label8;
		private Label labelFilterNote;
		private Localizer localizer;

		public EditTemplateDialog()
		{
			InitializeComponent();

			EyeCandy.UpdateUI(this);
			Analyzer.Localize(this);
			localizer = Analyzer.GetLocalizer("EditTemplate");

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.schemaBox = new System.Windows.Forms.ComboBox();
			this.schemaLabel = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.typeInfoLabel = new System.Windows.Forms.Label();
			this.typeLabel = new System.Windows.Forms.Label();
			this.filterFrame = new FilterFrame();
			this.labelFilter = new System.Windows.Forms.Label();
			this.descriptionBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.labelFilterNote = new System.Windows.Forms.Label();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(8, 7);
			this.buttonOk.Size = new System.Drawing.Size(75, 22);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(88, 7);
			this.buttonCancel.Size = new System.Drawing.Size(75, 22);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 460);
			this.lowerPanel.Size = new System.Drawing.Size(439, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.labelFilterNote);
			this.clientPanel.Controls.Add(this.descriptionBox);
			this.clientPanel.Controls.Add(this.label8);
			this.clientPanel.Controls.Add(this.labelFilter);
			this.clientPanel.Controls.Add(this.filterFrame);
			this.clientPanel.Controls.Add(this.typeLabel);
			this.clientPanel.Controls.Add(this.typeInfoLabel);
			this.clientPanel.Controls.Add(this.schemaBox);
			this.clientPanel.Controls.Add(this.schemaLabel);
			this.clientPanel.Controls.Add(this.nameBox);
			this.clientPanel.Controls.Add(this.nameLabel);
			this.clientPanel.Size = new System.Drawing.Size(439, 460);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(263, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
			// 
			// schemaBox
			// 
			this.schemaBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.schemaBox.Location = new System.Drawing.Point(96, 45);
			this.schemaBox.MaxDropDownItems = 20;
			this.schemaBox.Name = "schemaBox";
			this.schemaBox.Size = new System.Drawing.Size(328, 21);
			this.schemaBox.TabIndex = 14;
			this.schemaBox.SelectedIndexChanged += new System.EventHandler(this.schemaBox_SelectedIndexChanged);
			// 
			// schemaLabel
			// 
			this.schemaLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.schemaLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.schemaLabel.Location = new System.Drawing.Point(16, 45);
			this.schemaLabel.Name = "schemaLabel";
			this.schemaLabel.Size = new System.Drawing.Size(56, 19);
			this.schemaLabel.TabIndex = 15;
			this.schemaLabel.Text = "Schema:";
			this.schemaLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameBox
			// 
			this.nameBox.Location = new System.Drawing.Point(96, 15);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(328, 20);
			this.nameBox.TabIndex = 12;
			// 
			// nameLabel
			// 
			this.nameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.nameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.nameLabel.Location = new System.Drawing.Point(16, 15);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(48, 19);
			this.nameLabel.TabIndex = 13;
			this.nameLabel.Text = "Name:";
			this.nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// typeInfoLabel
			// 
			this.typeInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.typeInfoLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.typeInfoLabel.Location = new System.Drawing.Point(16, 141);
			this.typeInfoLabel.Name = "typeInfoLabel";
			this.typeInfoLabel.Size = new System.Drawing.Size(114, 15);
			this.typeInfoLabel.TabIndex = 16;
			this.typeInfoLabel.Text = "Template Type:";
			// 
			// typeLabel
			// 
			this.typeLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.typeLabel.Location = new System.Drawing.Point(114, 141);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(200, 15);
			this.typeLabel.TabIndex = 17;
			this.typeLabel.Text = "Analysis/Comparison/Summary/Trend";
			// 
			// filterFrame
			// 
			this.filterFrame.AllowedMembers = null;
			this.filterFrame.BackColor = System.Drawing.Color.Transparent;
			this.filterFrame.Filter = null;
			this.filterFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.filterFrame.ForeColor = System.Drawing.SystemColors.ControlText;
			this.filterFrame.Location = new System.Drawing.Point(15, 190);
			this.filterFrame.Name = "filterFrame";
			this.filterFrame.Schema = null;
			this.filterFrame.Size = new System.Drawing.Size(411, 230);
			this.filterFrame.TabIndex = 18;
			// 
			// labelFilter
			// 
			this.labelFilter.AutoSize = true;
			this.labelFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelFilter.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelFilter.Location = new System.Drawing.Point(16, 169);
			this.labelFilter.Name = "labelFilter";
			this.labelFilter.Size = new System.Drawing.Size(94, 13);
			this.labelFilter.TabIndex = 19;
			this.labelFilter.Text = "Template filter:";
			// 
			// descriptionBox
			// 
			this.descriptionBox.Location = new System.Drawing.Point(96, 74);
			this.descriptionBox.Multiline = true;
			this.descriptionBox.Name = "descriptionBox";
			this.descriptionBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descriptionBox.Size = new System.Drawing.Size(328, 60);
			this.descriptionBox.TabIndex = 21;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label8.Location = new System.Drawing.Point(16, 74);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(80, 20);
			this.label8.TabIndex = 20;
			this.label8.Text = "Description";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelFilterNote
			// 
			this.labelFilterNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelFilterNote.Location = new System.Drawing.Point(116, 169);
			this.labelFilterNote.Name = "labelFilterNote";
			this.labelFilterNote.Size = new System.Drawing.Size(198, 18);
			this.labelFilterNote.TabIndex = 22;
			this.labelFilterNote.Text = "(This will apply to the whole template)";
			// 
			// EditTemplateDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(439, 497);
			this.ForeColor = System.Drawing.Color.Crimson;
			this.Name = "EditTemplateDialog";
			this.Text = "Template Properties";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Restore()
		{
			base.Restore ();

			typeLabel.Text = templateType.ToString();

			// Edits go to a clone, so Template keeps its old object until Commit runs.
			editTemplate = (Template)template.Clone();
			editTemplateSchema = templateSchema;

			schemaBox.Enabled = canEditSchema;

			// For a base schema, offer it plus every table origin type in any storage that derives
			// from it; Hashtable keys drop duplicates, so two tables sharing one origin type give
			// one entry.
			if (Analyzer.BaseSchemas.IndexOf(templateSchema) > -1)
			{
				Hashtable schemaSet = new Hashtable();
				foreach (Storage storage in Analyzer.Storages)
				{
					Table[] tables = storage.GetTables();
					foreach (Table table in tables)
					{
						Type tableBaseSchema = table.OriginType;
						if (tableBaseSchema.IsSubclassOf(templateSchema))
						{
							schemaSet[tableBaseSchema] = null;
						}
					}
				}

				ArrayList schemas = new ArrayList();
				foreach (Type s in schemaSet.Keys)
				{
					schemas.Add(new FriendlySchema(s));
				}
				schemas.Sort();

				// Inserted after sorting so the base schema always stays first.
				schemas.Insert(0, new FriendlySchema(templateSchema));
				foreach (object o in schemas)
				{
					schemaBox.Items.Add(o);
				}
			}
			else
			{
				schemaBox.Items.Add(new FriendlySchema(templateSchema));
			}
			
			nameBox.Text = defaultTemplateName;
			descriptionBox.Text = template.ID.Description;

			// Only trend and analysis templates get a bound filter; types with no case here leave
			// the frame with no filter or schema.
			switch  (templateType)
			{
				case TemplateType.TrendReport:
					filterFrame.Filter = ((TrendReportTemplate)editTemplate).GlobalFilter;
					filterFrame.Schema = editTemplate.Schema;
					filterFrame.Restore();
					break;

				case TemplateType.AnalysisReport:
					filterFrame.Filter = ((ReportTemplateTreeNode)((AnalysisTemplate)editTemplate).Root).HitFilter;
					filterFrame.Schema = editTemplate.Schema;
					filterFrame.Restore();
					break;

				case TemplateType.ComparisonReport:
					// Hide the filter UI elements, way too complex with complex templates like comparison and summary
					filterFrame.Visible = false;
					labelFilter.Visible = false;
					labelFilterNote.Visible = false;

					// Shrinks the dialog by the hidden frame plus 18 pixels, e.g. 230 + 18 = 248
					// pixels less.
					Height = Height - filterFrame.Height - 18;
					break;
			}

			// Refresh selects the current schema in the combo.
			Refresh();
		}

		protected override void Commit()
		{
			base.Commit();

			// A changed name gives the clone a new Guid Family and the typed DisplayName; an
			// unchanged name leaves both as cloned.
			if (nameBox.Text != defaultTemplateName)
			{
				editTemplate.ID.Family = Guid.NewGuid().ToString();
				editTemplate.ID.DisplayName = nameBox.Text;
			}

			template = editTemplate;

			// Read before overwriting so ChangeSchema gets both the new and the old schema.
			Type oldSchema = template.Schema;
			template.Schema = editTemplateSchema;
			template.ID.Description = descriptionBox.Text;
			template.ID.LastModified = DateTime.Now;

            switch (templateType)
            {
                case TemplateType.AnalysisReport:
                    ((AnalysisTemplate)template).ChangeSchema(editTemplateSchema, oldSchema);
                    filterFrame.Commit();
                    break;

                case TemplateType.TrendReport:
                    filterFrame.Commit();
                    break;
            }
		}

		public override void Refresh()
		{
			base.Refresh ();

			// Matches only if FriendlySchema compares by value; a miss falls back to index 0, the
			// first listed schema.
			int schemaIndex = schemaBox.Items.IndexOf(new FriendlySchema(editTemplateSchema));
			if (schemaIndex > -1)
			{
				// Setting SelectedIndex raises SelectedIndexChanged, which resets
				// editTemplateSchema to the selected entry.
				schemaBox.SelectedIndex = schemaIndex;
			}
			else if (schemaBox.Items.Count>0)
			{
				schemaBox.SelectedIndex = 0;
			}
		}

		private void schemaBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Runs on user picks and on the programmatic selection made in Refresh.
			editTemplateSchema = ((FriendlySchema)schemaBox.SelectedItem).Schema;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			// No checks of its own; validation is left to the base dialog.
			base.OnValidate (e);
		}
	}
}
