/*
 * Paints a button's background as a vertical two-color gradient picked from the inherited button
 * state, plus an optional border. Each color pair and the border flag are properties whose setters
 * trigger a repaint. The background override lets the base draw first, fills the whole client area
 * with the gradient, then adds the border.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Controls
{
	[DesignerCategory("Code")]
	public class GradientButton : SpyButton
	{
		private void InitializeComponent()
		{
			this.Name = "TestControl";
		}

		/// <summary>
		/// Top and bottom gradient colors for each visual state, defaulting to system palette
		/// colors.
		/// </summary>
		Color colorDownTop = SystemColors.ControlDark;
		Color colorDownBottom = SystemColors.Control;
		Color colorHoverTop = SystemColors.ControlLightLight;
		Color colorHoverBottom = SystemColors.Control;
		Color colorSelectedTop = SystemColors.ControlDark;
		Color colorSelectedBottom = SystemColors.Highlight;
		Color colorNormalTop = SystemColors.ControlLightLight;
		Color colorNormalBottom = SystemColors.ControlDark;
		bool showBorder = false;

		public GradientButton()
			: base()
		{
			InitializeComponent();
		}

		public Color ColorDownTop
		{
			set
			{
				colorDownTop = value;
				// Invalidate schedules a repaint, so a new color shows without waiting for a state
				// change.
				Invalidate();
			}
			get
			{
				return colorDownTop;
			}
		}

		public Color ColorDownBottom
		{
			set
			{
				colorDownBottom = value;
				Invalidate();
			}
			get
			{
				return colorDownBottom;
			}
		}

		public Color ColorHoverTop
		{
			set
			{
				colorHoverTop = value;
				Invalidate();
			}
			get
			{
				return colorHoverTop;
			}
		}

		public Color ColorHoverBottom
		{
			set
			{
				colorHoverBottom = value;
				Invalidate();
			}
			get
			{
				return colorHoverBottom;
			}
		}

		public Color ColorSelectedTop
		{
			set
			{
				colorSelectedTop = value;
				Invalidate();
			}
			get
			{
				return colorSelectedTop;
			}
		}

		public Color ColorSelectedBottom
		{
			set
			{
				colorSelectedBottom = value;
				Invalidate();
			}
			get
			{
				return colorSelectedBottom;
			}
		}

		public Color ColorNormalTop
		{
			set
			{
				colorNormalTop = value;
				Invalidate();
			}
			get
			{
				return colorNormalTop;
			}
		}

		public Color ColorNormalBottom
		{
			set
			{
				colorNormalBottom = value;
				Invalidate();
			}
			get
			{
				return colorNormalBottom;
			}
		}

		[DefaultValue(false)]
		public bool ShowBorder
		{
			set
			{
				showBorder = value;
				Invalidate();
			}
			get
			{
				return showBorder;
			}
		}

		protected void RenderGradient(Graphics g)
		{
			Brush b;
			Color cTop, cBottom;
			// Checks run in priority order: disabled beats pressed, pressed beats hover, and hover
			// beats selected, so a selected button under the mouse shows hover colors. Disabled
			// uses fixed greys that ignore the properties.
			if(!Enabled)
			{
				cTop = Color.FromArgb(160, 160, 160);
				cBottom = Color.FromArgb(192, 192, 192);
			}
			else if(State == SpyButtonState.Down)
			{
				cTop = colorDownTop;
				cBottom = colorDownBottom;
			}
			else if(State == SpyButtonState.Hover)
			{
				cTop = colorHoverTop;
				cBottom = colorHoverBottom;
			}
			else if(selected)
			{
				cTop = colorSelectedTop;
				cBottom = colorSelectedBottom;
			}
			else
			{
				cTop = colorNormalTop;
				cBottom = colorNormalBottom;
			}
			// At 90 degrees the gradient runs downward, so cTop sits at the top edge and cBottom
			// at the bottom.
			b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, Width, Height), cTop, cBottom, 90);
			g.FillRectangle(b, 0, 0, Width, Height);
		}

		protected override void RenderBackground(Graphics g)
		{
			// The base draws first because the gradient then covers the entire client rectangle.
			base.RenderBackground(g);
			RenderGradient(g);
			if(ShowBorder)
			{
				g.DrawRectangle(new Pen(Colors.Edge), 0, 0, Width, Height);
			}
		}
	}
}
