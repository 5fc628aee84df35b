/*
 * Asks for a name for a duplicated task and rejects any name for which Analyzer.Tasks already
 * returns a task.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes;
using SyviNia.Common.Display;

namespace SyviNia.Analyzer.Display
{
	public class DuplicateTaskDialog : OkCancelDialog
	{
		public DuplicateTaskDialog()
		{ 
			InitializeComponent();
		}

		/// <summary>
		/// Base validation runs first; a non-null lookup adds a message to e.
		/// </summary>
		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);

			if (Analyzer.Tasks[duplicatedNameBox.Text] != null)
				e.Append("A task by that name already exists");
		}

		/// <summary>
		/// Reads and writes the text box directly.
		/// </summary>
		public string DuplicatedName
		{
			get { return duplicatedNameBox.Text; }
			set { duplicatedNameBox.Text = value; }
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.duplicatedNameBox = new System.Windows.Forms.TextBox();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lowerPanel
			// 
			this.lowerPanel.Location = new System.Drawing.Point(0, 50);
			this.lowerPanel.Size = new System.Drawing.Size(384, 40);
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.duplicatedNameBox);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(384, 50);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(208, 0);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Duplicated Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// duplicatedNameBox
			// 
			this.duplicatedNameBox.Location = new System.Drawing.Point(120, 16);
			this.duplicatedNameBox.Name = "duplicatedNameBox";
			this.duplicatedNameBox.Size = new System.Drawing.Size(248, 20);
			this.duplicatedNameBox.TabIndex = 1;
			// 
			// DuplicateTaskDialog
			// 
			this.ClientSize = new System.Drawing.Size(384, 90);
			this.Name = "DuplicateTaskDialog";
			this.Text = "Duplicate Task";
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.clientPanel.PerformLayout();
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Fields

		private IContainer components;
		private TextBox duplicatedNameBox;
		private Label label1;

		#endregion
	}
}
