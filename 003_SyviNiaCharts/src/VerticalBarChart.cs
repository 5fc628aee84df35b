/*
 * Hosts a VerticalBarBitmap in a Windows Forms control, exposing its axes and series and
 * forwarding label formatting to the vertical axis. Each paint clips the Graphics to the area
 * inside DockPadding before handing it over, so the renderer's clip-based layout stays clear of
 * the padding; resizing replaces the renderer's bitmap and forces a repaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyviNia.Library;

namespace SyviNia.Charts
{
	/// <summary>
	/// This the VerticalBarWidget
	/// </summary>
	public class VerticalBarChart : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SyviNia.Library.GraphAxis HorizontalAxis
		{
			get { return vbb.HorizontalAxis; }
		}

		public SyviNia.Library.ContinuousGraphAxis VerticalAxis
		{
			get { return vbb.VerticalAxis; }
		}

        public SyviNia.Library.GraphSeries Series
		{
			get { return vbb.Series; }
			set	{ vbb.Series = value; }
		}

		public event FormatLabelEventHandler FormatLabel
		{
			add		{ vbb.VerticalAxis.FormatLabel += value; }
			remove	{ vbb.VerticalAxis.FormatLabel -= value; }
		}

		/// <summary>
		/// Created during field initialization, so the forwarding properties and event work right
		/// after construction.
		/// </summary>
		protected VerticalBarBitmap vbb = new VerticalBarBitmap();


		public VerticalBarChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Double buffering draws each full repaint off-screen before showing it.
			this.SetStyle(ControlStyles.SupportsTransparentBackColor | 
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// VerticalBarChart
			// 
			this.Name = "VerticalBarChart";
			this.SizeChanged += new System.EventHandler(this.VerticalBarChart_SizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalBarChart_Paint);
		}
		#endregion

		private void VerticalBarChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.SetClip(new Rectangle(this.DockPadding.Left, 
				this.DockPadding.Top, 
				this.Width - this.DockPadding.Left - this.DockPadding.Right, 
				this.Height - this.DockPadding.Top - this.DockPadding.Bottom));
			vbb.Paint(e.Graphics);
		}

		private void VerticalBarChart_SizeChanged(object sender, System.EventArgs e)
		{
			// A Bitmap cannot have a zero width or height, so it is replaced only when both are
			// positive; the repaint happens either way.
			if (this.Size.Height > 0)
			{
				if (this.Size.Width > 0)
				{
					vbb.Bitmap = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
				}
			}
			this.Invalidate(); 
		}

	}
}
