using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// One task of a TaskPadGroup: an icon followed by a text that underlines under the mouse and
	/// raises TaskClicked when clicked.
	/// </summary>
	[DefaultEvent("TaskClicked")]
	public class TaskPadLink : Control
	{
		private const int ImageSize = 16;
		private const int ImageGap = 4;

		private Image image;
		private string id;
		private string toolTipString;
		private bool hover;
		private ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		public TaskPadLink()
		{
			InitializeComponent();

			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer |
						ControlStyles.UserPaint, true);
			// Not selectable, so the link never takes focus by click or Tab.
			SetStyle(ControlStyles.Selectable, false);

			Cursor = Cursors.Hand;
			Size = new Size(160, 21);
		}

		[Browsable(true)]
		[DefaultValue(null)]
		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Key by which TaskPadGroup's indexer finds the link, besides its Name.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(null)]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		[Browsable(true)]
		[DefaultValue(null)]
		public string ToolTipString
		{
			get { return toolTipString; }
			set
			{
				toolTipString = value;
				// toolTip exists only after InitializeComponent, which the constructor runs first.
				// A null value removes the tip.
				toolTip.SetToolTip(this, value);
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				// The text is drawn in OnPaint, so a change needs a repaint.
				Invalidate();
			}
		}

		public event EventHandler TaskClicked;

		protected virtual void OnTaskClicked(EventArgs e)
		{
			if (TaskClicked != null)
			{
				TaskClicked(this, e);
			}
		}

		internal void UpdateAesthetics()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int textLeft = 0;
			if (image != null)
			{
				// The image is always drawn 16×16 and centred vertically. At Height 21 its top is
				// at (21 - 16) / 2 = 2.
				Rectangle imageRect = new Rectangle(0, (Height - ImageSize) / 2, ImageSize, ImageSize);
				if (Enabled)
				{
					e.Graphics.DrawImage(image, imageRect);
				}
				else
				{
					ControlPaint.DrawImageDisabled(e.Graphics, image, imageRect.X, imageRect.Y, BackColor);
				}
				// With an image the text starts at 16 + 4 = 20 pixels.
				textLeft = ImageSize + ImageGap;
			}

			// The text underlines while the mouse is over the link, as a hyperlink does.
			using (Font font = new Font(Font, (hover && Enabled) ? FontStyle.Underline : FontStyle.Regular))
			using (StringFormat format = new StringFormat())
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				e.Graphics.DrawString(Text, font, brush,
					new Rectangle(textLeft, 0, Math.Max(0, Width - textLeft), Height), format);
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			hover = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hover = false;
			Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// TaskClicked is raised only while enabled, even when OnClick is called directly.
			if (Enabled)
			{
				OnTaskClicked(EventArgs.Empty);
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// components owns the tooltip, so disposing it releases the tip as well.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new ToolTip(this.components);
		}
	}
}
