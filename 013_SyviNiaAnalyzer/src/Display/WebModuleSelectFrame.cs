/*
 * Shows the web module servers as a checkable list and keeps which ones are ticked in a bit array
 * indexed like Analyzer.WebModuleServers.Clients. The view pulls each row's text, icon and tick
 * through its NeedData and NeedCheckState events. Clicks toggle bits, and SelectedWebModules
 * converts between bits and server names.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using SyviNia.Controls;
using SyviNia.Common;
using SyviNia.Common.Display;
 
namespace SyviNia.Analyzer.Display
{
	public partial class WebModuleSelectFrame : Frame
	{
		private bool multiSelect;
		/// <summary>
		/// Starts empty so that MultiSelect's SetAll still works when Icons.Toolbar is null and the
		/// list is never sized.
		/// </summary>
		private BitArray selected = new BitArray(0);
	
		public WebModuleSelectFrame()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			if(Icons.Toolbar != null)
			{
				this.webModulesView.Images = Icons.Toolbar.ImageList;
				this.webModulesView.Count = Analyzer.WebModuleServers.Clients.Count;
				this.selected = new BitArray(Analyzer.WebModuleServers.Clients.Count, false);
			}

			this.MultiSelect = true;
		}

		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool MultiSelect
		{
			get
			{
				return this.multiSelect;
			}

			set
			{
				this.multiSelect = value;
				// Changing the mode discards any existing selection.
				this.selected.SetAll(false);
				this.webModulesView.IsRadio = !this.multiSelect;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string[] SelectedWebModules
		{
			get
			{
				List<string> servers = new List<string>();
				
				for(int i = 0; i < this.selected.Count; i++)
				{
					if(this.selected[i])
					{
						servers.Add(Analyzer.WebModuleServers.Clients[i].Server);
					}
				}

				return servers.ToArray();
			}

			set
			{
				this.selected.SetAll(false);
				
				if(value != null)
				{
					foreach(string server in value)
					{
						int index = Analyzer.WebModuleServers.IndexOf(server);

						// Names that IndexOf can't find, or whose index lies beyond the array, are
						// skipped.
						if(index >= 0 && index < this.selected.Count)
						{
							this.selected[index] = true;
						}
					}

					// With exactly one client, that client ends up selected after any non-null
					// assignment, even an empty array.
					if(this.selected.Count == 1)
					{
						this.selected[0] = true;
					}
				}
			}
		}

		private void webModulesView_NeedData(object sender, ViewNeedDataEventArgs e)
		{
			e.Item[0] = Analyzer.WebModuleServers.Clients[e.Index].Server;
			e.Item.Image = Icons.Toolbar["WebModule"];
		}

		private void webModulesView_NeedCheckState(object sender, NeedCheckStateEventArgs e)
		{
			e.State = this.selected[e.Index];
		}

		private void webModulesView_StateClicked(object sender, ViewStateClickedEventArgs e)
		{
			if(!this.multiSelect)
			{
				// In radio mode every bit is cleared before the toggle. Clicking the ticked row
				// therefore leaves it ticked, and clicking another row moves the tick there.
				this.selected.SetAll(false);
			}

			this.selected[e.ItemIndex] = !this.selected[e.ItemIndex];
		}
	}
}
