/*
 * Adds a resume-or-restart choice to the storage selection dialog; ResetInputs being true means
 * returning to the start, and setting it checks exactly one of the two radio buttons.
 */
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Tasks;

namespace SyviNia.Analyzer.Display
{
	public partial class SelectStorageImportNewDialog : SelectStorageDialog
	{
		public SelectStorageImportNewDialog( TaskStorages storages )
			: base( storages )
		{
			this.InitializeComponent();
		}

		public bool ResetInputs
		{
			get
			{
				return this.returnRadio.Checked;
			}
			set
			{
				this.resumeRadio.Checked = !value;
				this.returnRadio.Checked = value;
			}
		}
	}
}
