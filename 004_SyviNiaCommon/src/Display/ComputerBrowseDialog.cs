/*
 * Lets the user pick a computer name from a tree. When the dialog is shown, a BackgroundWorker
 * gathers names into a shared list from NetEnum and DNS lookups, and polls for cancellation
 * between items. When the worker completes, or when Stop is pressed, JobDone copies the list under
 * a lock and adds the names under the single "Network" node that Restore creates. OK stays
 * disabled until JobDone runs. Validation accepts only a Level 2 node, and Commit stores that
 * node's Name.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.ComponentModel;
using System.DirectoryServices;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia.Common.Display
{
	public class ComputerBrowseDialog : OkCancelDialog
	{
		/// <summary>
		/// Image list loaded from resources; the dialog looks up its icons by name, such as
		/// "Network" and "Computer".
		/// </summary>
		private ImageListResourceManager images;
		
		/// <summary>
		/// If set before the dialog is shown, JobDone preselects the node with this name. After
		/// Commit it holds the chosen name, or "" when no computer node was selected.
		/// </summary>
		private string selectedComputer;
		private SyviNia.Controls.TreeView computerTree;
		private TreeViewNode networkNode;
		/// <summary>
		/// The current worker. It is set to null after Commit, Cancel or Stop, and CheckCancelState
		/// treats null as a cancellation.
		/// </summary>
		private BackgroundWorker bw = null;
		private ViewColumn viewColumn1;
		/// <summary>
		/// Set by JobDone and cleared at the start of each DoWork, so the tree is filled once per
		/// run whether completion or Stop gets there first.
		/// </summary>
		private bool inUse = false;
		/// <summary>
		/// Replaced at the start of each run and written only under foundLock, because JobDone
		/// reads it from the UI thread.
		/// </summary>
		List<string> foundComputers;
		private readonly object foundLock = new object();
		
		#region Constructor
		
		public ComputerBrowseDialog() : base()
		{
			InitializeComponent();
			
			// Images
			images = new ImageListResourceManager("SyviNia.Common.Properties.Resources", typeof(ComputerBrowseDialog).Assembly, new Size(16, 16));
			
			// Set the images
			computerTree.Images = images.ImageList;
		}
		
		#region Properties
		
		public string SelectedComputer
		{
			get
			{
				return this.selectedComputer;
			}
			
			set
			{
				this.selectedComputer = value;
			}
		}
		
		#endregion
		
		#endregion

		#region Configs
		
		protected override void Restore()
		{
			base.Restore();
			
			// Add the network node
			networkNode = this.computerTree.Nodes.Add("Network", images["Network"]);
			// JobDone adds every computer under this node, so Restore must run before any lookup
			// completes.
			networkNode.Expanded = true;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			
			// Make sure there is a selection
			if ((this.computerTree.SelectedNode == null) || (this.computerTree.SelectedNode.Level != 2))
			{
				e.Append("You must select a computer");
			}
			
		}
		
		protected override void Commit()
		{
			base.Commit();
			// Assign selection.
			if ((computerTree.SelectedNode != null) && (computerTree.SelectedNode.Level == 2))
			{
				selectedComputer = computerTree.SelectedNode.Name;
			}
			else
			{
				// A selection that is not at Level 2 clears any name supplied before the dialog
				// was shown.
				selectedComputer = "";
			}
			//cleanup
			if (bw != null)
			{
				// Disposing and nulling the worker makes CheckCancelState true for any lookup
				// still in progress.
				bw.Dispose();
				bw = null;
			}
		}
		
		//clean up
		protected override void Cancel()
		{
			if (bw != null)
			{
				bw.Dispose();
				bw = null;
			}
			
			base.Cancel();
		}
		#endregion

		private void ComputerBrowseDialog_Shown(object sender, EventArgs e)
		{
			// Mode 0 runs NetEnum and then DNS.
			ThreadLookup(0);
		}

		private void ThreadLookupRunAll()
		{
			// Runs all three sources in sequence. Its completion handler only restores the UI; it
			// does not call JobDone.
			bw = new BackgroundWorker();
			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;
			
			bw.DoWork += delegate(object o, DoWorkEventArgs args)
			{
				if (!CheckCancelState())
				{
					NetEnumLookup(); // Windows computers
				}
				if (!CheckCancelState())
				{
					DNSLookup(); // Linux/Mac
				}
				if (!CheckCancelState())
				{
					DirectoryServicesLookup(); // WinNT version
				}
				if (CheckCancelState())
				{
					args.Cancel = true;
				}
			};
			bw.ProgressChanged += delegate(object o, ProgressChangedEventArgs args)
			{};
			bw.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs args)
			{
				this.ProgressPanel.Visible = false;
				buttonOk.Enabled = true;
				StopButton.Visible = false;
				this.computerTree.Visible = true;
			};
			bw.RunWorkerAsync();
		}

		/// <summary>
		/// whichMethod 0 runs NetEnum and then DNS, 1 runs NetEnum only, 2 runs DNS only and 3 runs
		/// directory services. Any other value runs no lookup.
		/// </summary>
		private void ThreadLookup(int whichMethod)
		{
			bw = new BackgroundWorker();
			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;
			
			bw.DoWork += delegate(object o, DoWorkEventArgs args)
			{
				inUse = false;
				foundComputers = new List<string>();
				if (whichMethod == 0)
				{
					if (!CheckCancelState())
					{
						NetEnumLookup(); // Windows computers
					}
					if (!CheckCancelState())
					{
						DNSLookup(); // Linux/Mac
					}
				}
				else if (whichMethod == 1)
				{
					if (!CheckCancelState())
					{
						NetEnumLookup(); // Windows computers
					}
				}
				else if (whichMethod == 2)
				{
					if (!CheckCancelState())
					{
						DNSLookup(); // Linux/Mac
					}
				}
				else if (whichMethod == 3)
				{
					if (!CheckCancelState())
					{
						DirectoryServicesLookup(); // WinNT version
					}
				}
				if (CheckCancelState())
				{
					args.Cancel = true;
				}
			};
			bw.ProgressChanged += delegate(object o, ProgressChangedEventArgs args)
			{};
			bw.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs args)
			{
				// JobDone touches controls, so it runs here on the thread that started the worker.
				// It is skipped if Stop has already filled the tree.
				if (!inUse)
				{
					JobDone();
				}
			};
			bw.RunWorkerAsync();
		}
		
		private void NetEnumLookup()
		{
			// Make a nice list of computers using NetEnum API (enumerates one level below the root)
			try
			{
				TreeViewNode matchNode = null;
				string log = "";
				foreach (string netEnumComputer in NetEnum.EnumComputerNames(bw, out log))
				{
					if (CheckCancelState())
					{
						return;
					}
					if (!foundComputers.Contains(netEnumComputer))
					{
						lock (foundLock)
						{
							foundComputers.Add(netEnumComputer);
						}
					}
				}
				// Any diagnostic text returned through the out parameter is passed to ThreadTrace.
				if (log != "")
				{
					ThreadTrace.Write(log);
				}

				if (matchNode != null)
				{
					computerTree.SelectedNode = matchNode;
				}
			}
			catch
			{}
		}
		
		private void DNSLookup()
		{
			try
			{
				TreeViewNode matchNode = null;

				// Doing one level from the local sub-net - hum...
				foreach (System.Net.IPAddress addr in System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName()).AddressList)
				{
					if (CheckCancelState())
					{
						return;
					}
					string match = System.Net.Dns.GetHostEntry(addr).HostName;
					if (!foundComputers.Contains(match))
					{
						lock (foundLock)
						{
							foundComputers.Add(match);
						}
					}
				}
				if (matchNode != null)
				{
					computerTree.SelectedNode = matchNode;
				}
			}
			catch
			{}
		}
		
		private void DirectoryServicesLookup()
		{
			try
			{
				// Use the DirectoryServices library to search the network on a WinNT 
				// network, this will speed up response significantly.
				using (DirectoryEntry d = new DirectoryEntry("WinNT:"))
				{
					foreach (DirectoryEntry workgroupEntry in d.Children)
					{
						if (CheckCancelState())
						{
							return;
						}
						foreach (DirectoryEntry computerEntry in workgroupEntry.Children)
						{
							if (CheckCancelState())
							{
								return;
							}
							if (computerEntry.Name != "Schema")
							{
								if (!foundComputers.Contains(computerEntry.Name))
								{
									lock (foundLock)
									{
										foundComputers.Add(computerEntry.Name);
									}
								}
							}
						}
					}
				}
			}
			catch
			{}
		}
		
		private void JobDone()
		{
			inUse = true;
			TreeViewNode matchNode = null;
			// Add found computers from our list that we built.
			try
			{
				// Disable updates while adding computers
				computerTree.Changing = true;
				List<string> computers;
				// Copying under the lock keeps the loop from enumerating the list while a worker
				// is still adding to it.
				lock (foundLock)
				{
					computers = new List<string>(foundComputers);
				}
				foreach (string foundComputer in computers)
				{
					TreeViewNode newNode = networkNode.Add(foundComputer, images["Computer"]);
					// The comparison ignores case, so "Server1" matches "SERVER1". If several
					// names match, the last one is selected.
					if (String.Compare(selectedComputer, foundComputer, true) == 0)
					{
						matchNode = newNode;
					}
				}
			}
			finally
			{
				// Runs even if adding nodes throws, so the tree's updates are always resumed.
				computerTree.Changing = false;
			}
			// Select the match
			if (matchNode != null)
			{
				this.computerTree.SelectedNode = matchNode;
			}
			// We are finished gathering and can re-enable the UI which was disabled.
			this.ProgressPanel.Visible = false;
			buttonOk.Enabled = true;
			StopButton.Visible = false;
			this.computerTree.Enabled = true;
		}
		
		private bool CheckCancelState()
		{
			// A null worker counts as cancelled.
			return (bw == null || bw.CancellationPending);
		}

		private void StopButton_Click(object sender, EventArgs e)
		{
			if (bw != null)
			{
				StopButton.Enabled = false;
				StopButton.Text = "Stopping...";
				// CancelAsync only raises CancellationPending. A lookup notices it at its next
				// check, and a blocking network call keeps running until it returns.
				bw.CancelAsync();
				
				if (bw != null)
				{
					bw.Dispose();
					bw = null;
				}

				
				// Fills the tree at once with the names gathered so far.
				if (!inUse)
				{
					JobDone();
				}
			}
		}
		
		#region GUI Loader
		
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

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			this.computerTree = new SyviNia.Controls.TreeView();
			this.viewColumn1 = new global::SyviNia.Controls.ViewColumn();
			this.ProgressPanel = new System.Windows.Forms.Panel();
			this.ProgressLabel = new System.Windows.Forms.Label();
			this.ComputerGatheringProgress = new SyviNia.Controls.GelProgress();
			this.StopButton = new System.Windows.Forms.Button();
			this.lowerPanel.SuspendLayout();
			this.clientPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.ProgressPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// commitButton
			// 
			this.buttonOk.Enabled = false;
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.ProgressPanel);
			this.clientPanel.Controls.Add(this.computerTree);
			this.clientPanel.Size = new System.Drawing.Size(344, 335);
			// 
			// lowerPanel
			// 
			this.lowerPanel.Controls.Add(this.StopButton);
			this.lowerPanel.Location = new System.Drawing.Point(0, 335);
			this.lowerPanel.Size = new System.Drawing.Size(344, 40);
			this.lowerPanel.Controls.SetChildIndex(this.buttonsPanel, 0);
			this.lowerPanel.Controls.SetChildIndex(this.StopButton, 0);
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.Location = new System.Drawing.Point(168, 0);
			// 
			// computerTree
			// 
			this.computerTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.computerTree.BackColor = System.Drawing.SystemColors.Window;
			this.computerTree.Changing = false;
			this.computerTree.Columns.Add(this.viewColumn1);
			this.computerTree.Enabled = false;
			this.computerTree.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.computerTree.Location = new System.Drawing.Point(16, 16);
			this.computerTree.Name = "computerTree";
			this.computerTree.PreviewTextColor = System.Drawing.SystemColors.ControlDarkDark;
			this.computerTree.SelectedColor = System.Drawing.SystemColors.Highlight;
			this.computerTree.SelectedIndex = -1;
			this.computerTree.SelectedNode = null;
			this.computerTree.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
			this.computerTree.ShowHeader = false;
			this.computerTree.Size = new System.Drawing.Size(312, 312);
			this.computerTree.TabIndex = 0;
			// 
			// viewColumn1
			// 
			this.viewColumn1.FillWidth = true;
			this.viewColumn1.ID = "ViewColumn";
			this.viewColumn1.Text = "ViewColumn";
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
			stringFormat1.HotkeyPrefix = global::System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
			stringFormat1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.viewColumn1.TextFormat = stringFormat1;
			this.viewColumn1.Width = 309;
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.BackColor = System.Drawing.SystemColors.Window;
			this.ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ProgressPanel.Controls.Add(this.ProgressLabel);
			this.ProgressPanel.Controls.Add(this.ComputerGatheringProgress);
			this.ProgressPanel.Location = new System.Drawing.Point(32, 133);
			this.ProgressPanel.Name = "ProgressPanel";
			this.ProgressPanel.Size = new System.Drawing.Size(280, 60);
			this.ProgressPanel.TabIndex = 2;
			// 
			// ProgressLabel
			// 
			this.ProgressLabel.AutoSize = true;
			this.ProgressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ProgressLabel.Location = new System.Drawing.Point(3, 6);
			this.ProgressLabel.Name = "ProgressLabel";
			this.ProgressLabel.Size = new System.Drawing.Size(127, 13);
			this.ProgressLabel.TabIndex = 3;
			this.ProgressLabel.Text = "Gathering computers";
			// 
			// ComputerGatheringProgress
			// 
			this.ComputerGatheringProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ComputerGatheringProgress.Location = new System.Drawing.Point(0, 28);
			this.ComputerGatheringProgress.Marquee = true;
			this.ComputerGatheringProgress.Name = "ComputerGatheringProgress";
			this.ComputerGatheringProgress.Size = new System.Drawing.Size(278, 30);
			this.ComputerGatheringProgress.TabIndex = 2;
			// 
			// StopButton
			// 
			this.StopButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.StopButton.Location = new System.Drawing.Point(16, 8);
			this.StopButton.Name = "StopButton";
			this.StopButton.Size = new System.Drawing.Size(75, 23);
			this.StopButton.TabIndex = 7;
			this.StopButton.Text = "Stop";
			this.StopButton.UseVisualStyleBackColor = true;
			this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
			// 
			// ComputerBrowseDialog
			// 
			this.ClientSize = new System.Drawing.Size(344, 375);
			this.Name = "ComputerBrowseDialog";
			this.Text = "Browse for Computer";
			this.Shown += new System.EventHandler(this.ComputerBrowseDialog_Shown);
			this.lowerPanel.ResumeLayout(false);
			this.clientPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.ProgressPanel.ResumeLayout(false);
			this.ProgressPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel ProgressPanel;
		private System.Windows.Forms.Label ProgressLabel;
		private SyviNia.Controls.GelProgress ComputerGatheringProgress;
		#endregion

		private System.Windows.Forms.Button StopButton;
	}
}
