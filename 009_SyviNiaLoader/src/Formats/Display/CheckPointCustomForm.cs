/*
 * Front page of the custom CheckPoint format setup: it shows the first line of the format's source
 * and a spinner for how many fields a log line has. Configure applies the count and opens
 * CPCustomConfigForm for delimiter, quoting and field positions, while Commit stores only the
 * count.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using SyviNia.Library;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Resources;


namespace SyviNia.Loader.Formats.Display
{
	public class CheckPointCustomForm : BlankForm
	{
		private System.Windows.Forms.Label labelNoFields;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.NumericUpDown inputNoFields;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonConfigure;
		private System.Windows.Forms.Label labelSample;
		private System.Windows.Forms.RichTextBox richTextBoxSample;
		private string sampleFileName;
		private string sampleFileLine = "";
		private Firewall1CustomFormat fw1Custom;

		public CheckPointCustomForm(Format format)
		{

			InitializeComponent();
			// Localize this Form
			Strings.Localizer.Localize(this);

			// Throws InvalidCastException for any format that isn't a Firewall1CustomFormat.
			fw1Custom = (Firewall1CustomFormat)format;

			sampleFileName = format.ConnectionString;
			if ( sampleFileName == null || sampleFileName == "" )
				{
					sampleFileLine = Strings.Localizer["CPCustomConfigForm.NoFileAvailable"];
				}
			else
				{
					// Reading Sample File
					using ( StreamReader readStream = new StreamReader ( LoaderSupport.GetStream(sampleFileName,fw1Custom.SftpOption) ) )
					{
						sampleFileLine = readStream.ReadLine();
					}
				}
			// The spinner accepts 1 to 90, and NumericUpDown throws ArgumentOutOfRangeException if
			// FieldCount lies outside that range.
			inputNoFields.Value = (decimal) fw1Custom.FieldCount;

			richTextBoxSample.Text = sampleFileLine;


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

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelNoFields = new System.Windows.Forms.Label();
			this.inputNoFields = new System.Windows.Forms.NumericUpDown();
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonConfigure = new System.Windows.Forms.Button();
			this.labelSample = new System.Windows.Forms.Label();
			this.richTextBoxSample = new System.Windows.Forms.RichTextBox();
			((System.ComponentModel.ISupportInitialize)(this.inputNoFields)).BeginInit();
			this.SuspendLayout();
			// 
			// labelNoFields
			// 
			this.labelNoFields.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelNoFields.Location = new System.Drawing.Point(8, 32);
			this.labelNoFields.Name = "labelNoFields";
			this.labelNoFields.Size = new System.Drawing.Size(88, 16);
			this.labelNoFields.TabIndex = 0;
			this.labelNoFields.Text = "Number of Fields";
			this.labelNoFields.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// inputNoFields
			// 
			this.inputNoFields.Location = new System.Drawing.Point(120, 32);
			this.inputNoFields.Maximum = new System.Decimal(new int[] {
																		  90,
																		  0,
																		  0,
																		  0});
			this.inputNoFields.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.inputNoFields.Name = "inputNoFields";
			this.inputNoFields.Size = new System.Drawing.Size(40, 20);
			this.inputNoFields.TabIndex = 1;
			this.inputNoFields.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.inputNoFields.Value = new System.Decimal(new int[] {
																		15,
																		0,
																		0,
																		0});
			// 
			// labelTitle
			// 
			this.labelTitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(304, 16);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Please specify your custom log file fields";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonConfigure
			// 
			this.buttonConfigure.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonConfigure.Location = new System.Drawing.Point(192, 32);
			this.buttonConfigure.Name = "buttonConfigure";
			this.buttonConfigure.Size = new System.Drawing.Size(64, 24);
			this.buttonConfigure.TabIndex = 2;
			this.buttonConfigure.Text = "Configure";
			this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
			// 
			// labelSample
			// 
			this.labelSample.Location = new System.Drawing.Point(8, 56);
			this.labelSample.Name = "labelSample";
			this.labelSample.Size = new System.Drawing.Size(168, 16);
			this.labelSample.TabIndex = 0;
			this.labelSample.Text = "Sample line for your log file:";
			// 
			// richTextBoxSample
			// 
			this.richTextBoxSample.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBoxSample.Location = new System.Drawing.Point(8, 72);
			this.richTextBoxSample.Name = "richTextBoxSample";
			this.richTextBoxSample.Size = new System.Drawing.Size(304, 40);
			this.richTextBoxSample.TabIndex = 0;
			this.richTextBoxSample.Text = "richTextBox1";
			// 
			// CheckPointCustomForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 120);
			this.Controls.Add(this.labelSample);
			this.Controls.Add(this.richTextBoxSample);
			this.Controls.Add(this.buttonConfigure);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.inputNoFields);
			this.Controls.Add(this.labelNoFields);
			this.Name = "CheckPointCustomForm";
			((System.ComponentModel.ISupportInitialize)(this.inputNoFields)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Store the user input into the format object.
		/// </summary>
		public override bool Commit()
		{
			fw1Custom.FieldCount=(int) inputNoFields.Value;
			return true;
		}

		private void buttonConfigure_Click(object sender, System.EventArgs e)
		{
			int fc = (int)inputNoFields.Value;
			// Changing the count clears every field location, because stored positions could
			// exceed the new number of rows the configuration form builds.
			if(fw1Custom.FieldCount!=fc)
			{
				for (int i=0;i<fw1Custom.AllLocations.Length;i++)
				{
					fw1Custom.AllLocations[i]=-1;
				}
			}
			// FieldCount must be set before the configuration form is built, since its constructor
			// sizes its rows from it; the new count stays even if that form is cancelled.
			fw1Custom.FieldCount=fc;
			CPCustomConfigForm form = new CPCustomConfigForm(fw1Custom);
			if(form.Execute())
			{
				fw1Custom.LoaderSetup = true;
				fw1Custom.QuoteEncaped=form.QuoteEncaped;
				fw1Custom.Delimiter=form.Delimiter;
			}
		}
	}
}
