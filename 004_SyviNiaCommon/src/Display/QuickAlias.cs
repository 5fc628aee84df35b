using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using static SyviNia.Common.Resources.Strings;

namespace SyviNia.Common.Display
{
	/// <summary>
	/// Adds an item to one of the offered aliases: the user picks the alias from Aliases and types
	/// (or picks) the name the item is to be shown as. After OK, Alias and Key name the choice;
	/// the caller adds the values to Alias.Entries.Force(Key).
	/// </summary>
	public class QuickAlias : OkCancelDialog
	{
		private ArrayList aliases = new ArrayList();
		private Alias alias;
		private string key = "";

		public QuickAlias() : base()
		{
			InitializeComponent();
			Localizer.Localize(this);
		}

		#region Properties

		/// <summary>
		/// The aliases offered, in the order shown.
		/// </summary>
		public ArrayList Aliases
		{
			get
			{
				return aliases;
			}
		}

		/// <summary>
		/// The item shown as being added.
		/// </summary>
		public string ItemName
		{
			get
			{
				return itemName.Text;
			}
			set
			{
				itemName.Text = value;
			}
		}

		/// <summary>
		/// The chosen alias; null until the dialog commits.
		/// </summary>
		public Alias Alias
		{
			get
			{
				return alias;
			}
		}

		/// <summary>
		/// The alias entry (the name the item is shown as) chosen.
		/// </summary>
		public string Key
		{
			get
			{
				return key;
			}
		}

		#endregion

		protected override void Restore()
		{
			base.Restore();
			aliasBox.Items.Clear();
			foreach (Alias item in aliases)
				aliasBox.Items.Add(item);
			if (aliasBox.Items.Count > 0)
				aliasBox.SelectedIndex = 0;
		}

		protected override void OnValidate(ValidateEventArgs e)
		{
			base.OnValidate(e);
			if (aliasBox.SelectedIndex == -1)
				e.Append(Localizer.GetString("QuickAlias.RequireAlias"));
			if (keyBox.Text.Trim() == "")
				e.Append(Localizer.GetString("QuickAlias.RequireAs"));
		}

		protected override void Commit()
		{
			base.Commit();
			alias = (Alias)aliasBox.SelectedItem;
			key = keyBox.Text.Trim();
		}

		/// <summary>
		/// Offers the entries of the chosen alias as names; a new name may still be typed.
		/// </summary>
		private void aliasBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string text = keyBox.Text;
			keyBox.Items.Clear();
			Alias selected = aliasBox.SelectedItem as Alias;
			if (selected != null)
			{
				foreach (AliasEntry entry in selected.Entries)
					keyBox.Items.Add(entry.Key);
			}
			keyBox.Text = text;
		}

		#region Windows Form Designer generated code

		private Label label1;
		private Label itemName;
		private Label label2;
		private ComboBox aliasBox;
		private Label label3;
		private ComboBox keyBox;

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.itemName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.aliasBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.keyBox = new System.Windows.Forms.ComboBox();
			this.clientPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// clientPanel
			// 
			this.clientPanel.Controls.Add(this.keyBox);
			this.clientPanel.Controls.Add(this.label3);
			this.clientPanel.Controls.Add(this.aliasBox);
			this.clientPanel.Controls.Add(this.label2);
			this.clientPanel.Controls.Add(this.itemName);
			this.clientPanel.Controls.Add(this.label1);
			this.clientPanel.Size = new System.Drawing.Size(328, 104);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Add item:";
			// 
			// itemName
			// 
			this.itemName.AutoEllipsis = true;
			this.itemName.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.itemName.Location = new System.Drawing.Point(88, 12);
			this.itemName.Name = "itemName";
			this.itemName.Size = new System.Drawing.Size(232, 16);
			this.itemName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "To alias:";
			// 
			// aliasBox
			// 
			this.aliasBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.aliasBox.Location = new System.Drawing.Point(88, 40);
			this.aliasBox.Name = "aliasBox";
			this.aliasBox.Size = new System.Drawing.Size(232, 21);
			this.aliasBox.TabIndex = 3;
			this.aliasBox.SelectedIndexChanged += new System.EventHandler(this.aliasBox_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "As:";
			// 
			// keyBox
			// 
			this.keyBox.Location = new System.Drawing.Point(88, 72);
			this.keyBox.Name = "keyBox";
			this.keyBox.Size = new System.Drawing.Size(232, 21);
			this.keyBox.Sorted = true;
			this.keyBox.TabIndex = 5;
			// 
			// QuickAlias
			// 
			this.ClientSize = new System.Drawing.Size(328, 144);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickAlias";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add to Alias";
			this.clientPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
