/*
 * Lets the user name a report template, pick the schema it reads and choose its report type, then
 * exposes those choices through read-only properties. The constructor preselects the type radio
 * button, Restore fills the schema list from storage tables and built-in schemas, and OnValidate
 * collects every missing or invalid entry. SetEditMode must run before Restore so the locked
 * schema can be reselected. The nameEdited flag lets the name follow the chosen schema until the
 * user types one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer;
using SyviNia.Common;
using SyviNia.Common.Display;
using SyviNia.Database;
using SyviNia.Library;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Reports;
using SyviNia.Analyzer.Resources;

namespace SyviNia.Analyzer.Display
{
	public class AddTemplateDialog : OkCancelDialog
	{
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private TextBox nameBox;
		private RadioButton comparisonRadio;
		private RadioButton trendRadio;
		private RadioButton summaryRadio;
		private RadioButton analysisRadio;
		private ComboBox schemaBox;
		private Label label7;
		private TextBox descriptionBox;
		private Label label8;
		private HelpProvider helpProvider;
		/// <summary>
		/// Set by any change to the name text, including the dialog's own; while false, picking a
		/// schema or type rewrites the name.
		/// </summary>
		private bool nameEdited = false;
		private bool editMode = false;
		
		/// <summary>
		/// Schema to reselect in Restore when editMode is set; only assigned by SetEditMode.
		/// </summary>
		private System.Type editSchema;

		void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comparisonRadio = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.trendRadio = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.summaryRadio = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.analysisRadio = new System.Windows.Forms.RadioButton();
			this.schemaBox = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.descriptionBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 408);
			this.lowerPanel.Size = new System.Drawing.Size(370, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.descriptionBox);
			this.clientPanel.Controls.Add(this.label8);
			this.clientPanel.Controls.Add(this.schemaBox);
			this.clientPanel.Controls.Add(this.label7);
			this.clientPanel.Controls.Add(this.label6);
			this.clientPanel.Controls.Add(this.analysisRadio);
			this.clientPanel.Controls.Add(this.label5);
			this.clientPanel.Controls.Add(this.summaryRadio);
			this.clientPanel.Controls.Add(this.label4);
			this.clientPanel.Controls.Add(this.trendRadio);
			this.clientPanel.Controls.Add(this.label3);
			this.clientPanel.Controls.Add(this.comparisonRadio);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.nameBox);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(370, 408);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(194, 0);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nameBox
			// 
			this.nameBox.Location = new System.Drawing.Point(96, 16);
			this.nameBox.Name = "nameBox";
			this.nameBox.Size = new System.Drawing.Size(256, 21);
			this.nameBox.TabIndex = 0;
			this.nameBox.TextChanged += new System.EventHandler(this.nameBox_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(16, 152);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Report Type";
			// 
			// comparisonRadio
			// 
			this.comparisonRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.comparisonRadio.Location = new System.Drawing.Point(24, 176);
			this.comparisonRadio.Name = "comparisonRadio";
			this.comparisonRadio.Size = new System.Drawing.Size(152, 18);
			this.comparisonRadio.TabIndex = 2;
			this.comparisonRadio.Text = "Comparison";
			this.comparisonRadio.Click += new System.EventHandler(this.schemaBox_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Enabled = false;
			this.label3.Location = new System.Drawing.Point(40, 200);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(304, 32);
			this.label3.TabIndex = 4;
			this.label3.Text = "This report enables you to drilldown into 4 levels of data and report on specific" +
				" information at each level";
			// 
			// trendRadio
			// 
			this.trendRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.trendRadio.Location = new System.Drawing.Point(24, 288);
			this.trendRadio.Name = "trendRadio";
			this.trendRadio.Size = new System.Drawing.Size(152, 18);
			this.trendRadio.TabIndex = 3;
			this.trendRadio.Text = "Trend";
			this.trendRadio.Click += new System.EventHandler(this.schemaBox_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Enabled = false;
			this.helpProvider.SetHelpNavigator(this.label4, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.label4.Location = new System.Drawing.Point(40, 312);
			this.label4.Name = "label4";
			this.helpProvider.SetShowHelp(this.label4, true);
			this.label4.Size = new System.Drawing.Size(304, 32);
			this.label4.TabIndex = 6;
			this.label4.Text = "This report enables you to view trends of specific summary items over time, and " +
				"predict future values";
			// 
			// summaryRadio
			// 
			this.summaryRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.summaryRadio.Location = new System.Drawing.Point(24, 344);
			this.summaryRadio.Name = "summaryRadio";
			this.summaryRadio.Size = new System.Drawing.Size(152, 18);
			this.summaryRadio.TabIndex = 4;
			this.summaryRadio.Text = "Summary";
			this.summaryRadio.Visible = false;
			// 
			// label5
			// 
			this.label5.Enabled = false;
			this.label5.Location = new System.Drawing.Point(40, 368);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(304, 32);
			this.label5.TabIndex = 8;
			this.label5.Text = "This report enables you to define a set of drilldown paths and report on specific" +
				" information at each level";
			this.label5.Visible = false;
			// 
			// label6
			// 
			this.label6.Enabled = false;
			this.label6.Location = new System.Drawing.Point(40, 256);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(304, 32);
			this.label6.TabIndex = 10;
			this.label6.Text = "This report enables you to define a set of drilldown paths and report on specific" +
				" information at each level";
			// 
			// analysisRadio
			// 
			this.analysisRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.analysisRadio.Location = new System.Drawing.Point(24, 232);
			this.analysisRadio.Name = "analysisRadio";
			this.analysisRadio.Size = new System.Drawing.Size(152, 18);
			this.analysisRadio.TabIndex = 5;
			this.analysisRadio.Text = "Analysis";
			this.analysisRadio.Click += new System.EventHandler(this.schemaBox_SelectedIndexChanged);
			// 
			// schemaBox
			// 
			this.schemaBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.schemaBox.Location = new System.Drawing.Point(96, 48);
			this.schemaBox.MaxDropDownItems = 20;
			this.schemaBox.Name = "schemaBox";
			this.schemaBox.Size = new System.Drawing.Size(256, 21);
			this.schemaBox.TabIndex = 1;
			this.schemaBox.SelectedIndexChanged += new System.EventHandler(this.schemaBox_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(48, 21);
			this.label7.TabIndex = 11;
			this.label7.Text = "Schema";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// descriptionBox
			// 
			this.descriptionBox.Location = new System.Drawing.Point(96, 80);
			this.descriptionBox.Multiline = true;
			this.descriptionBox.Name = "descriptionBox";
			this.descriptionBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descriptionBox.Size = new System.Drawing.Size(256, 64);
			this.descriptionBox.TabIndex = 13;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label8.Location = new System.Drawing.Point(16, 80);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 21);
			this.label8.TabIndex = 12;
			this.label8.Text = "Description";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AddTemplateDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(370, 448);
			this.helpProvider.SetHelpKeyword(this, "templates");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.KeywordIndex);
			this.Name = "AddTemplateDialog";
			this.helpProvider.SetShowHelp(this, true);
			this.Text = "Add Template";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		public AddTemplateDialog(TemplateType templateType)
		{
			InitializeComponent();

			helpProvider.HelpNamespace = Analyzer.PathAppHelp
				+ Analyzer.reportModule.GetHelpTopic();

			switch (templateType)
			{
				case TemplateType.Analysis:		analysisRadio.Checked = true; break;
				case TemplateType.Comparison:		comparisonRadio.Checked = true; break;
				case TemplateType.Summary:		summaryRadio.Checked = true; break;
				case TemplateType.Trend:		trendRadio.Checked = true; break;
			}

			Analyzer.Localize(this);
		}

		protected override void Restore()
		{
			base.Restore();

			schemaBox.Items.Clear();

			// Keyed by type so a schema backing several tables, or present in several storages,
			// appears once; the values are unused.
			Hashtable schemaTypes = new Hashtable();	// For full-sets
			foreach (Storage s in Analyzer.Storages)	// Add all of the current pkg schemas
			{
				foreach(Table t in s.GetTables())
				{
					if (t.OriginType.IsSubclassOf(typeof(BaseSchema)))
					{
						schemaTypes[t.OriginType] = null;
					}
				}
			}

			ArrayList schemas = new ArrayList(schemaBox.Items);

			//Iterate the Pkgs & Subsets to build the friendly names.
			foreach (Type schemaType in schemaTypes.Keys)	// Add all of the full-sets
			{
				schemas.Add(new FriendlySchema(schemaType));
			}

			// The sorted block holds only the storage schemas; the built-in schemas added below
			// follow it in their own order.
			schemas.Sort();

			//Add the friendly names...
			foreach (FriendlySchema schema in schemas)
			{
				schemaBox.Items.Add(schema);
			}


			foreach (Type schemaType in Analyzer.BaseSchemas)	// Add in the reduced set schemas
			{
				if (schemaType.Name != "WindowsEventSchema" && schemaType.Name != "WindowsEvents")
				{
					schemaBox.Items.Add(new FriendlySchema(schemaType));
				}
			}

			if (editMode)
			{
				FriendlySchema schema = new FriendlySchema(editSchema);
				// If no item matches, IndexOf gives -1, which leaves nothing selected and makes
				// OnValidate report the missing schema.
				int index = schemaBox.Items.IndexOf(schema);
				schemaBox.SelectedIndex = index;
			}
			else
			{
				if (schemaBox.Items.Count > 0)
				{
					schemaBox.SelectedIndex = 0;
				}
			}
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate (e);

			if(!PathHelper.ValidFilename(nameBox.Text))
			{
				e.Append(Strings.Localizer["AddTemplateDialog.NameContainsInvalidChars"]);
				e.Append(new string(PathHelper.InvalidFilenameChars));
			}

			// Checked separately from the filename test, so a blank or all-space name still
			// produces this message.
			if(nameBox.Text.Trim().Length==0)
				e.Append(Strings.Localizer["AddTemplateDialog.RequireName"]);

			if (schemaBox.SelectedIndex==-1)
				e.Append(Strings.Localizer["AddTemplateDialog.RequireSchema"]);

			if (comparisonRadio.Checked==false && trendRadio.Checked==false && summaryRadio.Checked==false && analysisRadio.Checked==false)
				e.Append(Strings.Localizer["AddTemplateDialog.RequireReportType"]);
		}

		public string TemplateName
		{
			get { return nameBox.Text; }
		}

		public string TemplateDescription
		{
			get { return descriptionBox.Text; }
		}
		
		public System.Type Schema
		{
			get { return ((FriendlySchema) schemaBox.Items[schemaBox.SelectedIndex]).Schema; }
		}

		public TemplateType TemplateType
		{
			get 
			{
				if (comparisonRadio.Checked)
					return TemplateType.Comparison;
				else if (trendRadio.Checked)
					return TemplateType.Trend;
				else if (summaryRadio.Checked)
					return TemplateType.Summary;
				else if (analysisRadio.Checked)
					return TemplateType.Analysis;

				// Only reached when no radio button is checked, a state OnValidate rejects.
				throw new InvalidOperationException(Strings.Localizer["AddTemplateDialog.NoTypeSelected"]);
			}
		}

		public void SetEditMode(Type schema, string name)
		{
			editMode = true;
			editSchema = schema;

			comparisonRadio.Enabled = false;
			trendRadio.Enabled = false;
			analysisRadio.Enabled = false;
			summaryRadio.Enabled = false;
			schemaBox.Enabled = false;
			
			// Setting the text fires nameBox_TextChanged, so nameEdited becomes true and later
			// schema changes keep this name.
			nameBox.Text = name;
			nameBox.SelectAll();
		}

		private void nameBox_TextChanged(object sender, EventArgs e)
		{
			this.nameEdited = true;
		}

		/// <summary>
		/// Also handles Click on the comparison, trend and analysis radio buttons, so choosing a
		/// type refreshes the default name.
		/// </summary>
		private void schemaBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!this.nameEdited)
			{
				this.nameBox.Text = schemaBox.Text;

				string templateType = "";
				
				if(this.comparisonRadio.Checked)
					templateType = Strings.Localizer.GetFormat("AddTemplateDialog.DefaultName.Comparison",this.nameBox.Text);
				else if(this.analysisRadio.Checked)
					templateType = Strings.Localizer.GetFormat("AddTemplateDialog.DefaultName.Analysis",this.nameBox.Text);
				else if(this.trendRadio.Checked)
					templateType = Strings.Localizer.GetFormat("AddTemplateDialog.DefaultName.Trend",this.nameBox.Text);
				
				// The assignment above fired nameBox_TextChanged; clearing the flag again keeps
				// the name tracking the schema until the user edits it.
				this.nameEdited = false;
			}
		}
	}
}
