/*
 * Draws a top-docked, collapsible group panel with a bold caption painted in a header strip and
 * child links laid out below it. The header is not a child control: the top padding reserves its
 * height, and OnPaint draws the caption into that space. Expanding hands the height over to
 * AutoSize, while collapsing turns AutoSize off and pins a fixed small height. Each child's index
 * at the moment it was added is remembered, and a child that becomes visible again is moved back
 * to that index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
namespace SyviNia.Controls
{
	public class TaskPadGroup : Panel
	{
		private const int SidePadding = 12;
		private const int HeaderHeight = 22;
		private const int HeaderPadding = 8;
		private const int BottomPadding = 4;
		private bool expanded;
		/// <summary>
		/// Maps each child to the Controls index it had when first added; the entry is dropped when
		/// the child is removed, and a control already present is not re-recorded.
		/// </summary>
		private Dictionary<Control, int> childOrder = new Dictionary<Control, int>();
        public TaskPadGroup()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.BackColor = SystemColors.ControlDarkDark;
			this.ForeColor = SystemColors.ControlLightLight;
			this.Dock = DockStyle.Top;
			// A top padding of 30 (22 for the header plus an 8-pixel gap) keeps laid-out children
			// below the painted caption; the sides and bottom get 12.
			this.Padding = new Padding(SidePadding, HeaderHeight + HeaderPadding, SidePadding, SidePadding);
			this.Expanded = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

			Rectangle headerRect = new Rectangle(0, 0, Width, HeaderHeight);
            
			// Centres the text in the 22-pixel header by measuring a sample string: for a measured
			// line height of 14 this gives y = 11 - 7 = 4.
			int y = headerRect.Height / 2 - (int)(e.Graphics.MeasureString("Wg", Font).Height / 2);
			using (Font f = new Font(Font, FontStyle.Bold))
				e.Graphics.DrawString(this.Text,f, Brushes.White, 10, y);
		}

		protected virtual Brush GetTextBrush()
		{
			return Brushes.White;
		}

		protected virtual Brush GetTextShadowBrush()
		{
			return Brushes.Black;
		}

		protected virtual void PaintGroupHeader(Graphics g, Rectangle r)
		{
		}

		protected virtual void PaintExpandButton(Graphics graphics, Rectangle headerButtonRect, Image image)
		{
			graphics.DrawImageUnscaled(image, headerButtonRect.Location);
		}

		[Browsable(true)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}

		public TaskPadLink this[string name]
		{
			get
			{
				foreach (Control c in this.Controls)
				{
					if (c is TaskPadLink)
					{
						TaskPadLink l = (TaskPadLink)c;
						// A link matches on either Name or ID, and the first match in Controls
						// order wins; null comes back when no link matches.
						if (l.Name == name || l.ID == name)
							return l;
					}
				}
				
				return null;
			}
		}

		public bool Expanded
		{
			get
			{
				return expanded;
			}
			set
			{
				expanded = value;
				if (expanded)
				{
					this.AutoSize = true;
				}
				else
				{
					this.AutoSize = false;
					// A collapsed group gives up AutoSize and keeps a fixed height of 29 pixels.
					this.Height = 28 + 1;
				}
			}
		}

		internal void UpdateAesthetics()
		{
			foreach (Control c in this.Controls)
			{
				if (c is TaskPadLink)
					((TaskPadLink)c).UpdateAesthetics();
			}
			Invalidate();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (!childOrder.ContainsKey(e.Control))
			{
				// The index is read after the base call, so it is the position the control already
				// holds in Controls.
				childOrder.Add(e.Control, this.Controls.IndexOf(e.Control));
				e.Control.VisibleChanged += new EventHandler(child_VisibleChanged);
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (childOrder.ContainsKey(e.Control))
			{
				childOrder.Remove(e.Control);
			}
		}

		void child_VisibleChanged(object sender, EventArgs e)
		{
			Control control = (Control)sender;
			if (control.Visible && control.Parent == this && childOrder.ContainsKey(control))
			{
				// Showing a child puts it back at its recorded index, keeping the link order
				// stable; a child being removed (its parent already gone) is left alone.
				this.Controls.SetChildIndex(control, childOrder[control]);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
    
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		private System.ComponentModel.IContainer components;
	}
}
