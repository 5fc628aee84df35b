/*
 * Lets the user set how a custom log format splits its lines and which split field feeds each
 * header of the format. TheWorkings runs from the constructor and from both Set Fields buttons. It
 * pushes the delimiter and quote settings into the CustomFormat, parses the first few source lines
 * into Fields, widens fieldCount, and then rebuilds the preview columns and one ComboBox per
 * header. Commit later reads those ComboBoxes back into the format's locations, so its mapping
 * reflects whatever RefreshViewSet last built.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SyviNia.Controls;
using static SyviNia.Library.EyeCandy;
using static SyviNia.Loader.Resources.Strings;

namespace SyviNia.Loader.Formats.Display
{
	public class CustomConfigForm : BlankForm
	{
		public CustomConfigForm(Format format)
		{
			InitializeComponent();

			Localizer.Localize(this);

			this.Custom = (CustomFormat)format;
			connection = Custom.ConnectionString; 

			// An empty delimiter becomes a single space before it is shown. Regex.Escape turns a
			// tab into the two characters \t, and UnescapeDelimiter reverses this when the box is
			// read.
			if (Custom.Delimiter == string.Empty) { Custom.Delimiter = " "; }
			txtDelimiter.Text = System.Text.RegularExpressions.Regex.Escape(Custom.Delimiter);
			cboxQuotes.Checked = Custom.QuoteEncaped;

			TheWorkings();
		}
		 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region VS Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat5 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat6 = new System.Drawing.StringFormat();
			this.inputDelimiter = new System.Windows.Forms.TextBox();
			this.labelDelimiter = new System.Windows.Forms.Label();
			this.checkBoxQuote = new System.Windows.Forms.CheckBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.buttonTryParse = new System.Windows.Forms.Button();
			this.labelSample = new System.Windows.Forms.Label();
			this.fieldMapView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.label1 = new System.Windows.Forms.Label();
			this.view1 = new SyviNia.Controls.View();
			this.viewColumn3 = new SyviNia.Controls.ViewColumn();
			this.pnlLog = new System.Windows.Forms.Panel();
			this.viewLog = new SyviNia.Controls.View();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlFields = new System.Windows.Forms.Panel();
			this.viewSet = new SyviNia.Controls.View();
			this.viewColumn5 = new SyviNia.Controls.ViewColumn();
			this.viewColumn6 = new SyviNia.Controls.ViewColumn();
			this.label2 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.txtDelimiter = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.cboxQuotes = new System.Windows.Forms.CheckBox();
			this.viewColumn4 = new SyviNia.Controls.ViewColumn();
			this.delimiterToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlLog.SuspendLayout();
			this.pnlFields.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// inputDelimiter
			// 
			this.inputDelimiter.Location = new System.Drawing.Point(82, 36);
			this.inputDelimiter.MaxLength = 4;
			this.inputDelimiter.Name = "inputDelimiter";
			this.inputDelimiter.Size = new System.Drawing.Size(40, 20);
			this.inputDelimiter.TabIndex = 0;
			this.inputDelimiter.Text = ";";
			this.inputDelimiter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelDelimiter
			// 
			this.labelDelimiter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDelimiter.Location = new System.Drawing.Point(12, 37);
			this.labelDelimiter.Name = "labelDelimiter";
			this.labelDelimiter.Size = new System.Drawing.Size(68, 15);
			this.labelDelimiter.TabIndex = 0;
			this.labelDelimiter.Text = "Delimiter";
			this.labelDelimiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxQuote
			// 
			this.checkBoxQuote.Checked = true;
			this.checkBoxQuote.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxQuote.Location = new System.Drawing.Point(168, 37);
			this.checkBoxQuote.Name = "checkBoxQuote";
			this.checkBoxQuote.Size = new System.Drawing.Size(152, 15);
			this.checkBoxQuote.TabIndex = 1;
			this.checkBoxQuote.Text = "Text qualified with quotes";
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(8, 15);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(288, 15);
			this.labelDescription.TabIndex = 0;
			this.labelDescription.Text = "Please configure how you would like your log line read";
			// 
			// buttonTryParse
			// 
			this.buttonTryParse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonTryParse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonTryParse.Location = new System.Drawing.Point(256, 62);
			this.buttonTryParse.Name = "buttonTryParse";
			this.buttonTryParse.Size = new System.Drawing.Size(64, 22);
			this.buttonTryParse.TabIndex = 3;
			this.buttonTryParse.Text = "Set Fields";
			this.buttonTryParse.Click += new System.EventHandler(this.buttonTryParse_Click);
			// 
			// labelSample
			// 
			this.labelSample.Location = new System.Drawing.Point(8, 67);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(242, 16);
			this.labelSample.TabIndex = 17;
			this.labelSample.Text = "Sample log data: ";
			// 
			// fieldMapView
			// 
			this.fieldMapView.BackColor = System.Drawing.SystemColors.Window;
			this.fieldMapView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.fieldMapView.Location = new System.Drawing.Point(0, 0);
			this.fieldMapView.Name = "fieldMapView";
			this.fieldMapView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.fieldMapView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.fieldMapView.SelectedIndex = -1;
			this.fieldMapView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.fieldMapView.Size = new System.Drawing.Size(400, 272);
			this.fieldMapView.TabIndex = 0;
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Header";
			this.viewColumn1.Text = "Header";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 100;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Linkedlogfield";
			this.viewColumn2.Text = "Field Selection";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat2;
			this.viewColumn2.Width = 206;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Enabled = false;
			this.label1.Location = new System.Drawing.Point(8, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 19);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please select the field number that matches the header";
			// 
			// view1
			// 
			this.view1.AllowColumnClick = false;
			this.view1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.view1.BackColor = System.Drawing.SystemColors.Window;
			this.view1.Columns.Add(this.viewColumn3);
			this.view1.Enabled = false;
			this.view1.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.view1.Location = new System.Drawing.Point(11, 85);
			this.view1.Name = "view1";
			this.view1.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.view1.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.view1.SelectedIndex = -1;
			this.view1.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.view1.ShowFooter = false;
			this.view1.Size = new System.Drawing.Size(309, 87);
			this.view1.TabIndex = 19;
			// 
			// viewColumn3
			// 
			this.viewColumn3.ID = "Field01";
			this.viewColumn3.Text = "Header";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn3.TextFormat = stringFormat3;
			this.viewColumn3.Width = 100;
			// 
			// pnlLog
			// 
			this.pnlLog.Controls.Add(this.viewLog);
			this.pnlLog.Controls.Add(this.label3);
			this.pnlLog.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlLog.Enabled = false;
			this.pnlLog.Location = new System.Drawing.Point(0, 76);
			this.pnlLog.Name = "pnlLog";
			this.pnlLog.Size = new System.Drawing.Size(354, 129);
			this.pnlLog.TabIndex = 35;
			// 
			// viewLog
			// 
			this.viewLog.AllowColumnClick = false;
			this.viewLog.BackColor = System.Drawing.SystemColors.Window;
			this.viewLog.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.viewLog.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.viewLog.Location = new System.Drawing.Point(0, 19);
			this.viewLog.Name = "viewLog";
			this.viewLog.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.viewLog.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.viewLog.SelectedIndex = -1;
			this.viewLog.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.viewLog.ShowFooter = false;
			this.viewLog.ShowSortHighlight = false;
			this.viewLog.Size = new System.Drawing.Size(354, 110);
			this.viewLog.TabIndex = 32;
			this.viewLog.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.viewLog_NeedData);
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(354, 16);
			this.label3.TabIndex = 31;
			this.label3.Text = "Sample log data: ";
			// 
			// pnlFields
			// 
			this.pnlFields.Controls.Add(this.viewSet);
			this.pnlFields.Controls.Add(this.label2);
			this.pnlFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFields.Enabled = false;
			this.pnlFields.Location = new System.Drawing.Point(0, 205);
			this.pnlFields.Name = "pnlFields";
			this.pnlFields.Size = new System.Drawing.Size(354, 425);
			this.pnlFields.TabIndex = 36;
			// 
			// viewSet
			// 
			this.viewSet.AllowColumnClick = false;
			this.viewSet.AllowSelection = false;
			this.viewSet.BackColor = System.Drawing.SystemColors.Window;
			this.viewSet.Columns.Add(this.viewColumn5);
			this.viewSet.Columns.Add(this.viewColumn6);
			this.viewSet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewSet.ItemHeight = 23;
			this.viewSet.ItemHeightMax = 23;
			this.viewSet.ItemHeightMin = 23;
			this.viewSet.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.viewSet.Location = new System.Drawing.Point(0, 21);
			this.viewSet.Name = "viewSet";
			this.viewSet.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.viewSet.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.viewSet.SelectedIndex = -1;
			this.viewSet.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.viewSet.ShowFooter = false;
			this.viewSet.ShowSortHighlight = false;
			this.viewSet.Size = new System.Drawing.Size(354, 404);
			this.viewSet.TabIndex = 32;
			this.viewSet.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.viewSet_NeedData);
			// 
			// viewColumn5
			// 
			this.viewColumn5.ID = "Header";
			this.viewColumn5.Text = "Header";
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn5.TextFormat = stringFormat4;
			this.viewColumn5.Width = 150;
			// 
			// viewColumn6
			// 
			this.viewColumn6.FillWidth = true;
			this.viewColumn6.ID = "Linkedlogfield";
			this.viewColumn6.Text = "Field Selection";
			stringFormat5.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat5.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat5.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat5.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn6.TextFormat = stringFormat5;
			this.viewColumn6.Width = 201;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(354, 21);
			this.label2.TabIndex = 31;
			this.label2.Text = "Please select the field number that matches the header";
			this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.txtDelimiter);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Controls.Add(this.button1);
			this.panel3.Controls.Add(this.cboxQuotes);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(354, 76);
			this.panel3.TabIndex = 34;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(288, 15);
			this.label4.TabIndex = 32;
			this.label4.Text = "Please configure how you would like your log line read";
			// 
			// txtDelimiter
			// 
			this.txtDelimiter.Location = new System.Drawing.Point(68, 40);
			this.txtDelimiter.MaxLength = 4;
			this.txtDelimiter.Name = "txtDelimiter";
			this.txtDelimiter.Size = new System.Drawing.Size(40, 20);
			this.txtDelimiter.TabIndex = 31;
			this.txtDelimiter.Text = ";";
			this.txtDelimiter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.delimiterToolTip.SetToolTip(this.txtDelimiter, "Enter \\t for the tab delimiter");
			// 
			// label5
			// 
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Location = new System.Drawing.Point(21, 43);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 15);
			this.label5.TabIndex = 33;
			this.label5.Text = "Delimiter";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(267, 38);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 30;
			this.button1.Text = "Set Fields";
			this.button1.Click += new System.EventHandler(this.buttonTryParse_Click);
			// 
			// cboxQuotes
			// 
			this.cboxQuotes.Checked = true;
			this.cboxQuotes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cboxQuotes.Location = new System.Drawing.Point(116, 37);
			this.cboxQuotes.Name = "cboxQuotes";
			this.cboxQuotes.Size = new System.Drawing.Size(151, 27);
			this.cboxQuotes.TabIndex = 34;
			this.cboxQuotes.Text = "Text qualified with quotes";
			// 
			// viewColumn4
			// 
			this.viewColumn4.ID = "ViewColumn";
			this.viewColumn4.Text = "ViewColumn";
			stringFormat6.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat6.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat6.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat6.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat6.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn4.TextFormat = stringFormat6;
			// 
			// delimiterToolTip
			// 
			this.delimiterToolTip.AutomaticDelay = 200;
			// 
			// CustomConfigForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(354, 630);
			this.Controls.Add(this.pnlFields);
			this.Controls.Add(this.pnlLog);
			this.Controls.Add(this.panel3);
			this.Name = "CustomConfigForm";
			this.Text = "Configuring your custom log";
			this.pnlLog.ResumeLayout(false);
			this.pnlFields.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		public bool QuoteEncaped 
		{ 
			get
			{
				return checkBoxQuote.Checked;
			}
			set
			{ 
				checkBoxQuote.Checked = value;
			}
		}

		public string Delimiter 
		{ 
			get
			{
				return inputDelimiter.Text;
			}
			set
			{ 
				inputDelimiter.Text = value;
			}
		}

		private static string UndefinedCaption
		{ get { return Localizer["CPCustomConfigForm.ClickToDefine"]; } }
		#endregion

		#region Methods

		public override bool Commit() 
		{
			// fieldCount is the widest line seen in the preview, or the stored count if that was
			// larger.
			Custom.FieldCount = this.fieldCount;
			Custom.QuoteEncaped = cboxQuotes.Checked;
			Custom.Delimiter = UnescapeDelimiter(txtDelimiter.Text);
			// Resetting to 0 before the loop means unselected headers (-1) never raise the
			// maximum.
			Custom.HighestAssignedValue = 0;

			int temp = 0;

			for (int i = 0; i <= Combos.Count - 1; i++) 
			{
				// Item 0 is "No Selection", so subtracting one maps it to -1 and "FieldN" to N.
				// For example, index 3 gives 2.
				temp = (Combos[i] as ComboBox).SelectedIndex - 1;

				if (temp > Custom.HighestAssignedValue) 
				{
					Custom.HighestAssignedValue = temp;
				}
				Custom.AllLocations[i] = temp;		
			}

			Custom.LoaderSetup = true;
			return true;
		}

		/// <summary>
		/// Regex.Unescape turns typed escapes such as \t into real characters. On an invalid
		/// escape, such as a trailing backslash, it throws ArgumentException, and the raw text is
		/// kept as the delimiter.
		/// </summary>
		private static string UnescapeDelimiter(string text)
		{
			try
			{
				return System.Text.RegularExpressions.Regex.Unescape(text);
			}
			catch (ArgumentException)
			{
				return text;
			}
		}


		#endregion

		#region Control Events
		private void TheWorkings() 
		{
			// With no stored source, the user is asked to pick a sample file. fieldCount starts at
			// 0 because no earlier count applies.
			if (connection == null || connection == string.Empty) 
			{
				this.fieldCount = 0;
				CustomInputForm cif = new CustomInputForm();

				if (cif.Execute()) 
				{
					connection = cif.Connection;
				}
			}
			else
			{
				this.fieldCount = Custom.FieldCount;
			}

			if (txtDelimiter.Text == string.Empty) { txtDelimiter.Text = " "; }

			if (connection != null && connection != string.Empty) 
			{
				this.Fields.Clear();
				// The settings go into Custom before parsing, so GetFields splits with the values
				// currently in the boxes, not the saved ones.
				Custom.QuoteEncaped = cboxQuotes.Checked;
				Custom.Delimiter = UnescapeDelimiter(txtDelimiter.Text);

				try
				{
					using (StreamReader sr = new StreamReader(LoaderSupport.GetStream(connection, Custom.SftpOption)))
					{
						string[] result;
						int tempCount = 0;

						// Reads PreviewLineCount lines and keeps each parsed line under its line
						// index. fieldCount only grows. For example, a stored count of 2 and lines
						// of 3, 5 and 4 fields give 5.
						for (int i = 0; i < PreviewLineCount; i++)
						{
							result = Custom.GetFields(sr.ReadLine());

							Fields.Add(i, result);
							tempCount = result.Length;

							if (tempCount > this.fieldCount)
							{
								this.fieldCount = tempCount;
							}
						}
					}
				}
				catch {}

				pnlFields.Enabled = true;
				pnlLog.Enabled = true;
				RefreshViewLog();
				RefreshViewSet();
			}
		}

		private void buttonTryParse_Click(object sender, System.EventArgs e)
		{	
			TheWorkings();
		}

		private void RefreshViewSet()
		{
			if (this.fieldCount > 0)
			{
				this.viewSet.Count = Custom.AllFields.Length;

				// The old ComboBoxes are disposed before new ones are built, so repeated Set
				// Fields clicks do not stack controls on the view.
				for (int i = 0; i < Combos.Count; i++) { (Combos[i] as ComboBox).Dispose(); }

				Combos.Clear();

				int tempLocation = 0;

				for (int i = 0; i <= Custom.AllFields.Length - 1; i++)
				{
					ComboBox cb = new ComboBox();

					cb.Parent = this.viewSet;
					cb.Width = viewSet.Columns[1].Width -15;
					// x 155 sits past the 150-wide header column, and y steps by 23 to match
					// viewSet's fixed 23-pixel rows below its 21-pixel label.
					cb.Location = new System.Drawing.Point(155, 21 + tempLocation);
					cb.Items.Add("No Selection");

					for (int j = 0; j < this.fieldCount; j++)
					{
						cb.Items.Add("Field" + j.ToString()); 
					}

					// A stored location that points past the current field list, or one of -2,
					// falls back to "No Selection". For example, location 2 selects item 3,
					// "Field2".
					if (Custom.AllLocations[i] + 1 > this.fieldCount || Custom.AllLocations[i] + 1 == -1)
					{
						cb.SelectedIndex = 0;
					}
					else
					{
						cb.SelectedIndex = Custom.AllLocations[i] + 1;
					}

					Combos.Add(i, cb);

					tempLocation += 23;
				}
			}
		}

		private void RefreshViewLog()
		{
			this.viewLog.Columns.Clear();

			for ( int i = 0; i < this.fieldCount; i++ )
			{
				this.viewLog.Columns.Add(new ViewColumn("Field " + i.ToString(), 80) );
			}

			// Rows are not filled here: the view raises NeedData for each of the PreviewLineCount
			// rows, and viewLog_NeedData supplies their cells.
			this.viewLog.Count = CustomConfigForm.PreviewLineCount;
		}

		private void viewSet_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			e.Item.BackColor = Colors.Stripe;
			// Only the header name is drawn. The field choice for each row is the ComboBox that
			// RefreshViewSet places over the second column.
			e.Item[0] = Custom.AllFields[e.Index];
		}
		#endregion

		#region ViewLog Events


		private void viewLog_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			e.Item.BackColor = Colors.Stripe;
			
			// A row with no parsed line, such as after a read failure, shows as empty instead of
			// throwing.
			string[] fieldText = Fields[e.Index] as string[] ?? new string[0];

			for (int i = 0; i < fieldText.Length; i++)
			{
				e.Item[i] = fieldText[i];
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// Maps a preview line index to that line's string[] of fields.
		/// </summary>
		private Hashtable Fields = new Hashtable();
		/// <summary>
		/// Maps a header index to its ComboBox. Commit reads it by the same 0-based keys.
		/// </summary>
		private Hashtable Combos = new Hashtable();
		private string connection;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelSample;
		private System.Windows.Forms.Label labelDelimiter;
		private System.Windows.Forms.TextBox inputDelimiter;
		private System.Windows.Forms.CheckBox checkBoxQuote;
		private System.Windows.Forms.Button buttonTryParse;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private CustomFormat Custom;
		private static readonly int PreviewLineCount = 5;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.View fieldMapView;
		private SyviNia.Controls.View view1;
		private SyviNia.Controls.ViewColumn viewColumn3;
		private System.Windows.Forms.Label label1;
		private int fieldCount;
		private System.Windows.Forms.Panel pnlLog;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel pnlFields;
		private System.Windows.Forms.Label label2;
		private SyviNia.Controls.View viewLog;
		private SyviNia.Controls.View viewSet;
		private SyviNia.Controls.ViewColumn viewColumn5;
		private SyviNia.Controls.ViewColumn viewColumn6;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtDelimiter;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox cboxQuotes;
		private System.Windows.Forms.ToolTip delimiterToolTip;
		private SyviNia.Controls.ViewColumn viewColumn4;
		#endregion
	}
}
