/*
 * Paints a gradient-style button by overriding RenderBackground. A color pair is chosen from
 * whether the button is enabled and whether it is pressed or hovered, then drawn as a specular
 * fill inside the optional one-pixel border. A selected button gets a highlight shaped by
 * SelectedStyle, and the border is drawn last. Setting SelectedStyle repaints at once, while a
 * change to ConvexNotSelected shows only at the next repaint.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SyviNia.Library;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Controls
{
    public class GelButton : GradientButton
    {
		#region Designer Stuff
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion

		#endregion

        public GelButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chooses the shape of the highlight drawn over a selected button; Gel has the same value
        /// as Full, so both give the full-face highlight.
        /// </summary>
        public enum GelButtonSelectedStyle
        {
            Full,
            Tip,
            TipBottom,
            // The full-face highlight under the name callers use.
            Gel = Full
        }

        private GelButtonSelectedStyle selectedStyle = GelButtonSelectedStyle.Full;
        /// <summary>
        /// Gets and sets the selected indication style.
        /// </summary>
        [DefaultValue(GelButtonSelectedStyle.Full)]
        public GelButtonSelectedStyle SelectedStyle
        {
            get { return selectedStyle; }
            set
            {
                selectedStyle = value;
                this.Invalidate();
            }
        }

        private bool convexNotSelected = false;
        /// <summary>
        /// Gets or sets whether a convex style is used when not selected.
        /// </summary>
        [DefaultValue(false)]
        public bool ConvexNotSelected
        {
            get { return convexNotSelected; }
            set { convexNotSelected = value; }
        }


        protected override void RenderBackground(Graphics g)
        {
            ColorPair cp;
            // The convex style is used only while the button is not selected; a selected button
            // always gets the flat horizontal style.
            Style style = (convexNotSelected && !selected) ? Style.ConvexHorizontal : Style.Horizontal;
            if (!Enabled)
            {
                // A disabled button ignores state and style and gets a fixed pair of greys.
                cp = new ColorPair(Color.FromArgb(160, 160, 160), Color.FromArgb(192, 192, 192));
            }
            else if (this.State == SpyButtonState.Down)
            {
                // Pressed and hovered buttons differ from the resting colors only in the last
                // argument, -0.1 and 0.1.
                cp = EyeCandy.GetColors(style, 0, 1, -0.1);
            }
            else if (this.State == SpyButtonState.Hover)
            {
                cp = EyeCandy.GetColors(style, 0, 1, 0.1);
            }
            else
            {
                cp = EyeCandy.GetColors(style);
            }

            Rectangle rect = this.ClientRectangle;
            // With a border, the fill is inset by one pixel on each side so it doesn't cover the
            // border line; for a 100x30 button this gives (1,1,98,28).
            Rectangle specRect = this.ShowBorder ?
                new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height - 2) : rect;
            EyeCandy.DrawSpecular(g, specRect, cp);

            if (this.Selected)
            {
                Rectangle specSelect = Rectangle.Empty;
                // For that 100x30 bordered button, Tip is a 5-pixel strip at the right edge,
                // (94,1,5,28), and TipBottom is a 3-pixel strip along the bottom, (1,26,98,3).
                if (selectedStyle == GelButtonSelectedStyle.Tip)
                {
                    specSelect = new Rectangle(specRect.Right - 5, specRect.Top, 5, specRect.Height);
                }
                else if (selectedStyle == GelButtonSelectedStyle.TipBottom)
                {
                    specSelect = new Rectangle(specRect.Left, specRect.Bottom - 3, specRect.Width, 3);
                }
                else
                {
                    // Full, and any other value, covers the whole client area rather than the
                    // inset one; the border drawn afterwards still lies on top.
                    specSelect = this.ClientRectangle;
                }
                EyeCandy.DrawSpecular(g, specSelect, Style.TopHigh);
            }

            if (this.ShowBorder)
            {
                // Width - 1 and Height - 1 keep the pen's right and bottom lines inside the
                // control.
                g.DrawRectangle(new Pen(Colors.Edge), 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
