using System;
using System.Drawing;
using System.Windows.Forms;

using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Common;

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Carries the template a report list event is about.
	/// </summary>
	public class ReportInterfaceTemplateEventArgs : EventArgs
	{
		private readonly Template template;

		public ReportInterfaceTemplateEventArgs(Template template)
		{
			this.template = template;
		}

		public Template Template
		{
			get { return template; }
		}
	}

	public delegate void ReportInterfaceTemplateEventHandler(object sender, ReportInterfaceTemplateEventArgs e);

	/// <summary>
	/// The list of report templates of one kind, one card (TemplateControl) per template, under a
	/// header with the kind's image and title. A click selects a card; its run and edit buttons
	/// raise TemplateRunClick and TemplateEditClick.
	/// </summary>
	public class ReportInterface : UserControl
	{
		private Template[] templates = new Template[0];
		private int selected = -1;
		private ReportViewMode viewMode = ReportViewMode.Tiles;

		private Panel headerPanel;
		private PictureBox headerImage;
		private Label headerLabel;
		private Panel listPanel;

		public event ReportInterfaceTemplateEventHandler SelectionChanged;
		public event ReportInterfaceTemplateEventHandler TemplateRunClick;
		public event ReportInterfaceTemplateEventHandler TemplateEditClick;

		/// <summary>
		/// smallImage, when given, is shown in the header in place of image.
		/// </summary>
		public ReportInterface(string title, Template[] templates, Image image, Image smallImage)
		{
			InitializeComponent();
			headerLabel.Text = title;
			headerImage.Image = smallImage ?? image;
			Templates = templates;
		}

		public bool ShowHeader
		{
			get { return headerPanel.Visible; }
			set { headerPanel.Visible = value; }
		}

		public ReportViewMode ViewMode
		{
			get { return viewMode; }
			set
			{
				viewMode = value;
				foreach (Control control in listPanel.Controls)
					control.Height = CardHeight;
			}
		}

		private int CardHeight
		{
			// Collapsed cards and list rows keep the title line only.
			get { return viewMode == ReportViewMode.Tiles ? 88 : 40; }
		}

		/// <summary>
		/// The templates shown, in order. Setting them clears the selection.
		/// </summary>
		public Template[] Templates
		{
			get { return templates; }
			set
			{
				templates = value ?? new Template[0];
				selected = -1;
				listPanel.SuspendLayout();
				listPanel.Controls.Clear();
				// Controls docked to the top stack in reverse order of adding.
				for (int i = templates.Length - 1; i >= 0; i--)
				{
					TemplateControl card = new TemplateControl(templates[i]);
					card.Height = CardHeight;
					card.Usable = Analyzer.reportModule == null || Analyzer.reportModule.SchemaUsed(templates[i].Schema);
					card.MouseClick += new MouseEventHandler(Card_MouseClick);
					card.DoubleClick += new EventHandler(Card_DoubleClick);
					listPanel.Controls.Add(card);
				}
				listPanel.ResumeLayout();
			}
		}

		/// <summary>
		/// Index of the selected template in Templates, or -1.
		/// </summary>
		public int Selected
		{
			get { return selected; }
			set
			{
				if (value < -1 || value >= templates.Length)
					value = -1;
				selected = value;
				foreach (TemplateControl card in listPanel.Controls)
					card.Selected = selected != -1 && card.Template == templates[selected];
				if (selected != -1)
					listPanel.ScrollControlIntoView(CardOf(templates[selected]));
				if (SelectionChanged != null)
					SelectionChanged(this, new ReportInterfaceTemplateEventArgs(selected != -1 ? templates[selected] : null));
			}
		}

		private TemplateControl CardOf(Template template)
		{
			foreach (TemplateControl card in listPanel.Controls)
				if (card.Template == template)
					return card;
			return null;
		}

		private void Card_MouseClick(object sender, MouseEventArgs e)
		{
			TemplateControl card = (TemplateControl)sender;
			Selected = Array.IndexOf(templates, card.Template);
			Focus();

			// The same button places TemplateControl paints: run at the top right, edit left of
			// it.
			Rectangle runRect = new Rectangle(card.Width - 52, 0, 42, 22);
			Rectangle editRect = new Rectangle(card.Width - 74, 0, 22, 22);
			if (runRect.Contains(e.Location) && TemplateRunClick != null)
				TemplateRunClick(this, new ReportInterfaceTemplateEventArgs(card.Template));
			else if (editRect.Contains(e.Location) && TemplateEditClick != null)
				TemplateEditClick(this, new ReportInterfaceTemplateEventArgs(card.Template));
		}

		private void Card_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return (keyData == Keys.Up || keyData == Keys.Down) || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down && selected < templates.Length - 1)
				Selected = selected + 1;
			else if (e.KeyCode == Keys.Up && selected > 0)
				Selected = selected - 1;
			base.OnKeyDown(e);
		}

		private void InitializeComponent()
		{
			this.headerPanel = new Panel();
			this.headerImage = new PictureBox();
			this.headerLabel = new Label();
			this.listPanel = new Panel();
			this.SuspendLayout();
			//
			// headerImage
			//
			this.headerImage.Dock = DockStyle.Left;
			this.headerImage.Name = "headerImage";
			this.headerImage.Size = new Size(40, 40);
			this.headerImage.SizeMode = PictureBoxSizeMode.CenterImage;
			//
			// headerLabel
			//
			this.headerLabel.Dock = DockStyle.Fill;
			this.headerLabel.Font = new Font(SystemFonts.DefaultFont.FontFamily, 12, FontStyle.Bold);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// headerPanel
			//
			this.headerPanel.Controls.Add(this.headerLabel);
			this.headerPanel.Controls.Add(this.headerImage);
			this.headerPanel.Dock = DockStyle.Top;
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new Size(300, 40);
			//
			// listPanel
			//
			this.listPanel.AutoScroll = true;
			this.listPanel.Dock = DockStyle.Fill;
			this.listPanel.Name = "listPanel";
			this.listPanel.Padding = new Padding(4);
			//
			// ReportInterface
			//
			this.Controls.Add(this.listPanel);
			this.Controls.Add(this.headerPanel);
			this.Name = "ReportInterface";
			this.Size = new Size(300, 400);
			this.ResumeLayout(false);
		}
	}
}
