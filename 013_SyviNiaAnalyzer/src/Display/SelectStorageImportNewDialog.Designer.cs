namespace SyviNia.Analyzer.Display
{
	partial class SelectStorageImportNewDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.returnRadio = new System.Windows.Forms.RadioButton();
			this.resumeRadio = new System.Windows.Forms.RadioButton();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add( this.panel2 );
			this.clientPanel.Controls.SetChildIndex( this.panel2, 0 );
			// 
			// panel2
			// 
			this.panel2.Controls.Add( this.returnRadio );
			this.panel2.Controls.Add( this.resumeRadio );
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point( 8, 174 );
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size( 434, 57 );
			this.panel2.TabIndex = 4;
			this.panel2.Visible = false;
			// 
			// returnRadio
			// 
			this.returnRadio.AutoSize = true;
			this.returnRadio.Location = new System.Drawing.Point( 16, 32 );
			this.returnRadio.Name = "returnRadio";
			this.returnRadio.Size = new System.Drawing.Size( 184, 17 );
			this.returnRadio.TabIndex = 1;
			this.returnRadio.TabStop = true;
			this.returnRadio.Text = "Return to start of log file or table";
			this.returnRadio.UseVisualStyleBackColor = true;
			// 
			// resumeRadio
			// 
			this.resumeRadio.AutoSize = true;
			this.resumeRadio.Location = new System.Drawing.Point( 16, 8 );
			this.resumeRadio.Name = "resumeRadio";
			this.resumeRadio.Size = new System.Drawing.Size( 181, 17 );
			this.resumeRadio.TabIndex = 0;
			this.resumeRadio.TabStop = true;
			this.resumeRadio.Text = "Resume import from last position";
			this.resumeRadio.UseVisualStyleBackColor = true;
			// 
			// SelectStorageImportNewDialog
			// 
			this.ClientSize = new System.Drawing.Size( 450, 350 );
			this.Name = "SelectStorageImportNewDialog";
			this.lowerPanel.ResumeLayout( false );
			this.clientPanel.ResumeLayout( false );
			this.buttonsPanel.ResumeLayout( false );
			this.panel2.ResumeLayout( false );
			this.panel2.PerformLayout();
			this.ResumeLayout( false );

		}

		#endregion

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton returnRadio;
		private System.Windows.Forms.RadioButton resumeRadio;
	}
}
