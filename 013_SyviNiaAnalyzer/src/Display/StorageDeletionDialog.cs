/*
 * Lets the user pick several storages in a SelectStorageFrame, starting from a selection the
 * caller supplies. The two-argument constructor gives the frame its storage collection and stores
 * the initial selection. Restore, a base dialog hook, needs a non-empty collection. It adds any
 * selected location the collection lacks, refreshes the frame's count and marks the selection.
 * Commit copies the frame's selection back into SelectedStorages before the base commit, so
 * callers read the result there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Analyzer.Display
{
	public class StorageDeletionDialog : SyviNia.Common.Display.OkCancelDialog
    {
        private string[] selectedStorages;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private Panel panel2;
        private Label deleteLabel;
        private SelectStorageFrame storageFrame;

		public StorageDeletionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Analyzer.Localize(this);

            // Set after InitializeComponent so it overrides the designer's MultiSelect = false.
            storageFrame.MultiSelect = true;
		}

        public StorageDeletionDialog(TaskStorages storages, string[] taskStorages) : this()
        {
            storageFrame.Storages = storages;
            // Only stored here; Restore later merges it into the frame and selects it.
            SelectedStorages = taskStorages;
        }

        public string[] SelectedStorages
        {
            get
            {
                return selectedStorages;
            }

            set
            {
                selectedStorages = value;
            }
        }

        /// <summary>
        /// Restore window data
        /// </summary>
        protected override void Restore()
        {
            base.Restore();

            // the task properties dialog will assign Storages before calling this function
            if (storageFrame.Storages.Count <= 0)
                throw new InvalidOperationException("Storages have not been assigned");

            storageFrame.IsTask = true;

            // add the selected storages (task storages) to the list
            if (SelectedStorages != null)
            {
                // An empty array skips the merge but still reaches the count refresh and the
                // selection assignment.
                if (selectedStorages.Length > 0)
                {
                    foreach (string storageLocation in selectedStorages)
                    {
                        // Skipping existing entries avoids duplicates: with storages {A, B} and a
                        // selection of {B, C}, only C is added, giving {A, B, C}.
                        if (!storageFrame.Storages.Contains(storageLocation))
                            storageFrame.Storages.Add(storageLocation);
                    }
                }

                // Runs after the merge so the count includes added locations, and before the
                // selection so every selected location is already listed.
                this.storageFrame.UpdateStorageViewCount();
                this.storageFrame.SelectedLocations = SelectedStorages;
            }
        }

        /// <summary>
        /// Used to retrieve window data
        /// </summary>
        protected override void Commit()
        {
            // The frame's selection is copied before base.Commit runs, so SelectedStorages holds
            // the user's final choice.
            SelectedStorages = storageFrame.SelectedLocations;
            
            base.Commit();
        }

		#region Windows Form Designer generated code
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
            this.panel2 = new System.Windows.Forms.Panel();
            this.deleteLabel = new System.Windows.Forms.Label();
            this.storageFrame = new SyviNia.Analyzer.Display.SelectStorageFrame();
            this.lowerPanel.SuspendLayout();
            this.clientPanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // clientPanel
            // 
            this.clientPanel.Controls.Add(this.storageFrame);
            this.clientPanel.Controls.Add(this.panel2);
            this.clientPanel.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.deleteLabel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(8, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(434, 35);
            this.panel2.TabIndex = 5;
            this.panel2.Visible = false;
            // 
            // deleteLabel
            // 
            this.deleteLabel.AutoSize = true;
            this.deleteLabel.Location = new System.Drawing.Point(13, 10);
            this.deleteLabel.Name = "deleteLabel";
            this.deleteLabel.Size = new System.Drawing.Size(168, 13);
            this.deleteLabel.TabIndex = 0;
            this.deleteLabel.Text = "Selected storages will be deleted.";
            // 
            // storageFrame
            // 
            this.storageFrame.BackColor = System.Drawing.Color.Transparent;
            this.storageFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storageFrame.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.storageFrame.Location = new System.Drawing.Point(8, 43);
            this.storageFrame.MultiSelect = false;
            this.storageFrame.Name = "storageFrame";
            this.storageFrame.ShowBorder = true;
            this.storageFrame.Size = new System.Drawing.Size(434, 267);
            this.storageFrame.TabIndex = 6;
            // 
            // StorageDeletionDialog
            // 
            this.ClientSize = new System.Drawing.Size(450, 350);
            this.Name = "StorageDeletionDialog";
            this.Text = "Storage Deletion";
            this.lowerPanel.ResumeLayout(false);
            this.clientPanel.ResumeLayout(false);
            this.buttonsPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
