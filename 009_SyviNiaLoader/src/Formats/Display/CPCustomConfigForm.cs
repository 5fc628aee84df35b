/*
 * Lets the user set a custom CheckPoint format's delimiter and quote option, test them on a line
 * from its source, and link each column position of a log line to one of the format's fields. The
 * constructor builds a display entry for every field, once in field order and once sorted, and
 * inverts the format's AllLocations (field index to position, -1 for none) into linkedField
 * (position to field name). The grid reads its rows through fieldMapView_NeedData. A double-click
 * opens CPCustomPickerForm over the sorted list and writes the choice back to both arrays.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Common.Display;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Formats.Display
{
	public class CPCustomConfigForm : OkCancelDialog
	{
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelSample;
		private System.Windows.Forms.Label labelTryParse;
		private System.Windows.Forms.Label labelDelimiter;
		private System.Windows.Forms.TextBox inputDelimiter;
		private System.Windows.Forms.CheckBox checkBoxQuote;
		private System.Windows.Forms.RichTextBox richTextBoxSample;
		private System.Windows.Forms.Button buttonTryParse;
		
		public bool QuoteEncaped
		{
			get{ return checkBoxQuote.Checked; }
			set{ checkBoxQuote.Checked = value; }
		}

		public string Delimiter
		{
			get{ return inputDelimiter.Text; }
			set{ inputDelimiter.Text = value; }
		}


		/// <summary>
		/// The unsorted list shares indices with AllFields, but the picker shows the sorted one, so
		/// picker indices are mapped back by text lookup.
		/// </summary>
		private string[] sortedFieldList;
		private string[] unsortedFieldList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Firewall1CustomFormat fw1Custom;
		private string sampleFileLine;
		private SyviNia.Controls.ViewColumn viewColumn1;
		private SyviNia.Controls.ViewColumn viewColumn2;
		private SyviNia.Controls.View fieldMapView;
		private string[] fieldList;
		private string[] linkedField;

		private static string UndefinedCaption { get { return Strings.Localizer["CPCustomConfigForm.ClickToDefine"]; } }
		private System.Windows.Forms.Label label1;

		public CPCustomConfigForm(Firewall1CustomFormat format)
		{

			InitializeComponent();
			// Localize this Form
			Strings.Localizer.Localize(this);

			fw1Custom = format;

			unsortedFieldList=new string[fw1Custom.AllFields.Length];
			for (int i=0;i<fw1Custom.AllFields.Length;i++)
			{
				// Example: "Source" and "src" give "Source (src)".
				unsortedFieldList[i]= fw1Custom.LongNames[i]+" ("+fw1Custom.AllFields[i]+")";
			}
			sortedFieldList=sortList(unsortedFieldList);

			// Without a connection string, the sample box shows a localized notice; otherwise only
			// the first line is read.
			string fileName = format.ConnectionString;
			if ( fileName == null || fileName == "" )
			{
				sampleFileLine = Strings.Localizer["CPCustomConfigForm.NoFileAvailable"];
			}else{
			// Reading Sample File
				using ( StreamReader readStream = new StreamReader(LoaderSupport.GetStream(fileName,fw1Custom.SftpOption)))
					{
						sampleFileLine = readStream.ReadLine();
					}
				}
			inputDelimiter.Text=fw1Custom.Delimiter;
			checkBoxQuote.Checked=fw1Custom.QuoteEncaped;

			richTextBoxSample.Text = sampleFileLine;
			labelTryParse.Text = Strings.Localizer["CPCustomConfigForm.LineNotParsedYet"];
			fieldList=new string[fw1Custom.FieldCount];
			linkedField = new string[fw1Custom.FieldCount];
			for (int i=0;i<fieldList.Length;i++)
				{
					fieldList[i] = Strings.Localizer.GetFormat("CPCustomConfigForm.FieldNumber",i);
					linkedField[i]=UndefinedCaption;
				}
			// Each stored position must be below FieldCount, or indexing linkedField throws;
			// CheckPointCustomForm clears every location whenever the field count changes before
			// it opens this form.
			for (int i=0;i<fw1Custom.AllLocations.Length;i++)
			{
				if (fw1Custom.AllLocations[i]!=-1)
				{
					linkedField[fw1Custom.AllLocations[i]]=fw1Custom.AllFields[i];
				}
			}
			fieldMapView.Count=fieldList.Length;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			this.inputDelimiter = new System.Windows.Forms.TextBox();
			this.labelDelimiter = new System.Windows.Forms.Label();
			this.checkBoxQuote = new System.Windows.Forms.CheckBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.richTextBoxSample = new System.Windows.Forms.RichTextBox();
			this.buttonTryParse = new System.Windows.Forms.Button();
			this.labelTryParse = new System.Windows.Forms.Label();
			this.labelSample = new System.Windows.Forms.Label();
			this.fieldMapView = new SyviNia.Controls.View();
			this.viewColumn1 = new SyviNia.Controls.ViewColumn();
			this.viewColumn2 = new SyviNia.Controls.ViewColumn();
			this.label1 = new System.Windows.Forms.Label();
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
			this.lowerPanel.Location = new System.Drawing.Point(0, 465);
			this.lowerPanel.Size = new System.Drawing.Size(328, 37);
			// 
			// clientPanel
			// 
			this.clientPanel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Controls.Add(this.fieldMapView);
			this.clientPanel.Controls.Add(this.labelSample);
			this.clientPanel.Controls.Add(this.labelTryParse);
			this.clientPanel.Controls.Add(this.buttonTryParse);
			this.clientPanel.Controls.Add(this.richTextBoxSample);
			this.clientPanel.Controls.Add(this.labelDescription);
			this.clientPanel.Controls.Add(this.inputDelimiter);
			this.clientPanel.Controls.Add(this.labelDelimiter);
			this.clientPanel.Controls.Add(this.checkBoxQuote);
			this.clientPanel.Dock = System.Windows.Forms.DockStyle.None;
			this.clientPanel.Size = new System.Drawing.Size(328, 465);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(152, 0);
			this.buttonsPanel.Size = new System.Drawing.Size(176, 37);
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
			// richTextBoxSample
			// 
			this.richTextBoxSample.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBoxSample.Location = new System.Drawing.Point(8, 89);
			this.richTextBoxSample.Name = "richTextBoxSample";
			this.richTextBoxSample.Size = new System.Drawing.Size(312, 45);
			this.richTextBoxSample.TabIndex = 0;
			this.richTextBoxSample.Text = "richTextBox1";
			// 
			// buttonTryParse
			// 
			this.buttonTryParse.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonTryParse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonTryParse.Location = new System.Drawing.Point(12, 432);
			this.buttonTryParse.Name = "buttonTryParse";
			this.buttonTryParse.Size = new System.Drawing.Size(64, 22);
			this.buttonTryParse.TabIndex = 3;
			this.buttonTryParse.Text = "Test";
			this.buttonTryParse.Click += new System.EventHandler(this.buttonTryParse_Click);
			// 
			// labelTryParse
			// 
			this.labelTryParse.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelTryParse.Location = new System.Drawing.Point(88, 437);
			this.labelTryParse.Name = "labelTryParse";
			this.labelTryParse.Size = new System.Drawing.Size(232, 15);
			this.labelTryParse.TabIndex = 16;
			this.labelTryParse.Text = "Line hasn\'t been tested yet.";
			this.labelTryParse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSample
			// 
			this.labelSample.Location = new System.Drawing.Point(8, 67);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(152, 15);
			this.labelSample.TabIndex = 17;
			this.labelSample.Text = "Sample line for your log file:";
			// 
			// fieldMapView
			// 
			this.fieldMapView.AllowColumnClick = false;
			this.fieldMapView.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.fieldMapView.BackColor = System.Drawing.SystemColors.Window;
			this.fieldMapView.Columns.Add(this.viewColumn1);
			this.fieldMapView.Columns.Add(this.viewColumn2);
			this.fieldMapView.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.fieldMapView.Location = new System.Drawing.Point(8, 149);
			this.fieldMapView.Name = "fieldMapView";
			this.fieldMapView.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.fieldMapView.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.fieldMapView.SelectedIndex = -1;
			this.fieldMapView.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.fieldMapView.ShowFooter = false;
			this.fieldMapView.Size = new System.Drawing.Size(312, 244);
			this.fieldMapView.TabIndex = 18;
			this.fieldMapView.DoubleClick += new System.EventHandler(this.fieldMapView_DoubleClick);
			this.fieldMapView.NeedData += new SyviNia.Controls.ViewNeedDataEventHandler(this.fieldMapView_NeedData);
			// 
			// viewColumn1
			// 
			this.viewColumn1.ID = "Header";
			this.viewColumn1.Text = "Header";
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.FormatFlags = ((System.Drawing.StringFormatFlags) (System.Drawing.StringFormatFlags.NoWrap));
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat2;
			this.viewColumn1.Width = 100;
			// 
			// viewColumn2
			// 
			this.viewColumn2.FillWidth = true;
			this.viewColumn2.ID = "Linkedlogfield";
			this.viewColumn2.Text = "Linked log field";
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.FormatFlags = ((System.Drawing.StringFormatFlags) (System.Drawing.StringFormatFlags.NoWrap));
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn2.TextFormat = stringFormat3;
			this.viewColumn2.Width = 209;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.label1.Location = new System.Drawing.Point(8, 400);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 30);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please be aware you may need to activate the uncommon fields with the field select" +
				"ion tool.";
			// 
			// CPCustomConfigForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(328, 502);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "CPCustomConfigForm";
			this.Text = "Configuring your custom CheckPoint log";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonTryParse_Click(object sender, System.EventArgs e)
		{
			string fileName = fw1Custom.ConnectionString;
			if ( fileName == null || fileName == "" )
				{
					sampleFileLine = Strings.Localizer["CPCustomConfigForm.NoFileAvailable"];
				}
				else
				{
					// Reading Sample File
					using ( StreamReader readStream = new StreamReader(LoaderSupport.GetStream(fileName, fw1Custom.SftpOption)))
					{
						// The second ReadLine replaces the first, so the test uses the source's
						// second line; with no connection string it parses the localized notice
						// text.
						sampleFileLine = readStream.ReadLine();
						sampleFileLine = readStream.ReadLine();
					}
				}

			// The dialog's delimiter and quote setting are written to the format before Open and
			// TryParse, and they stay there even if the dialog is cancelled; LoaderSetup is true
			// only during the test.
			fw1Custom.LoaderSetup = true;
			fw1Custom.QuoteEncaped=QuoteEncaped;
			fw1Custom.Delimiter=Delimiter;
			fw1Custom.Open();
			bool val = fw1Custom.TryParse( sampleFileLine);
			fw1Custom.LoaderSetup = false;

			// Show Result
			if ( val )
			{
				labelTryParse.Text = Strings.Localizer["CPCustomConfigForm.ParseSuccess"];
			}else{
				labelTryParse.Text = Strings.Localizer["CPCustomConfigForm.ParseFailed"];
			}
		}

		private void fieldMapView_NeedData(object sender, SyviNia.Controls.ViewNeedDataEventArgs e)
		{
			e.Item[0]=fieldList[e.Index];
			e.Item[1]=linkedField[e.Index];
		}

		/// <summary>
		/// Show the picker dialog and then assign the user selection to the selected field.
		/// </summary>
		private void fieldMapView_DoubleClick(object sender, System.EventArgs e)
		{
			int selectedLogField = fieldMapView.SelectedIndex;
			if (selectedLogField == -1)
			{
				return;
			}
			CPCustomPickerForm diag = new CPCustomPickerForm(sortedFieldList);
			// The current link is found by name in AllFields, where the undefined caption yields
			// -1, and translated to its sorted-list row so the picker opens on it.
			int currentField = Array.IndexOf(fw1Custom.AllFields,linkedField[selectedLogField]);
			diag.SelectedItem = currentField == -1 ? -1 : findInList(sortedFieldList,unsortedFieldList[currentField]);
			if(diag.Execute())
			{
				if (diag.SelectedItem!=-1)
				{
					if (linkedField[selectedLogField] != UndefinedCaption)
					{
						fw1Custom.AllLocations[Array.IndexOf(fw1Custom.AllFields,linkedField[selectedLogField])]=-1;
					}
					int line = findInList(unsortedFieldList,sortedFieldList[diag.SelectedItem]);
					// This keeps each field on at most one position. Example: if row 2 held "src"
					// and row 5 now picks it, row 2 reverts to the undefined caption and
					// AllLocations for "src" becomes 5.
					for (int i=0;i<linkedField.Length;i++){
						if (linkedField[i]==fw1Custom.AllFields[line])
						{
							linkedField[i]=UndefinedCaption;
						}
					}
						
					linkedField[selectedLogField]=fw1Custom.AllFields[line];
					fw1Custom.AllLocations[line]=selectedLogField;
				}
				fieldMapView.Invalidate();
			}
		}

		/// <summary>
		/// Returns a sorted copy, so the array passed in keeps the AllFields order.
		/// </summary>
		private string[] sortList(string[] unordered)
		{
			string[] sorted = new string[unordered.Length];
			Array.Copy(unordered,sorted,unordered.Length);
			Array.Sort(sorted);
			return sorted;
		}

		private int findInList(string[] list, string target)
		{
			return Array.IndexOf(list,target);
		}

	}
}
