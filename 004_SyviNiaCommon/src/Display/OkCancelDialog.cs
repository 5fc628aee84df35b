using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// A dialog with a client panel over a lower panel holding OK and Cancel. Restore fills the
	/// controls when the dialog loads; closing with OK runs OnValidate, keeps the dialog open while
	/// it reports problems, and then runs Commit; any other close runs Cancel.
	/// </summary>
	public class OkCancelDialog : Dialog
	{
		protected System.Windows.Forms.Panel clientPanel;
		protected System.Windows.Forms.Panel lowerPanel;
		protected System.Windows.Forms.Panel buttonsPanel;
		protected System.Windows.Forms.Button buttonOk;
		protected System.Windows.Forms.Button buttonCancel;

		public OkCancelDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.clientPanel = new System.Windows.Forms.Panel();
			this.lowerPanel = new System.Windows.Forms.Panel();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.lowerPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clientPanel.Location = new System.Drawing.Point(0, 0);
			this.clientPanel.Name = "clientPanel";
			this.clientPanel.Size = new System.Drawing.Size(292, 226);
			this.clientPanel.TabIndex = 0;
			// 
			// lowerPanel
			// 
			this.lowerPanel.Controls.Add(this.buttonsPanel);
			this.lowerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lowerPanel.Location = new System.Drawing.Point(0, 226);
			this.lowerPanel.Name = "lowerPanel";
			this.lowerPanel.Size = new System.Drawing.Size(292, 40);
			this.lowerPanel.TabIndex = 1;
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Controls.Add(this.buttonOk);
			this.buttonsPanel.Controls.Add(this.buttonCancel);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonsPanel.Location = new System.Drawing.Point(116, 0);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(176, 40);
			this.buttonsPanel.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOk.Location = new System.Drawing.Point(8, 8);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(91, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// OkCancelDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.clientPanel);
			this.Controls.Add(this.lowerPanel);
			this.Name = "OkCancelDialog";
			this.lowerPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the dialog modally; true when it closed with OK (after Commit).
		/// </summary>
		public bool Execute()
		{
			return Execute(null);
		}

		public bool Execute(IWin32Window owner)
		{
			DialogResult result = (owner == null) ? ShowDialog() : ShowDialog(owner);
			return result == DialogResult.OK;
		}

		/// <summary>
		/// Copies the edited object's values into the controls.
		/// </summary>
		protected virtual void Restore()
		{
		}

		/// <summary>
		/// Copies the controls' values back to the edited object.
		/// </summary>
		protected virtual void Commit()
		{
		}

		/// <summary>
		/// Undoes whatever the dialog changed while open.
		/// </summary>
		protected virtual void Cancel()
		{
		}

		/// <summary>
		/// Appends to e every problem that keeps the dialog from closing with OK.
		/// </summary>
		protected virtual void OnValidate(ValidateEventArgs e)
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode)
				Restore();
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel)
				return;

			if (DialogResult == DialogResult.OK)
			{
				ValidateEventArgs validate = new ValidateEventArgs();
				OnValidate(validate);
				if (!validate.Valid)
				{
					if (validate.Message != null && validate.Message.Trim() != "")
						MessageBox.Show(this, validate.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					DialogResult = DialogResult.None;
					return;
				}
				Commit();
			}
			else
			{
				Cancel();
			}
		}
	}
}
