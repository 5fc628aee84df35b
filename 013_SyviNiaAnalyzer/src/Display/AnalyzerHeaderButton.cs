/*
 * Draws one clickable header-bar entry made of an icon, a Tahoma 8pt label and state overlays.
 * MeasureWidth gives the width its slot needs, and Paint draws into a given rectangle for a
 * Normal, Hover or Down state. Paint combines that state with Enabled, Selected and Checked:
 * Checked adds an underline, the state sets a darkening overlay, and Down shifts the icon and text
 * by one pixel. The color pairs Paint reads are filled by UpdateColors, which the constructor
 * calls once so they exist before the first paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using SyviNia.Library;
using static SyviNia.Library.EyeCandy;

namespace SyviNia.Analyzer.Display
{
    // AnalyzerHeaderButton
    public class AnalyzerHeaderButton : AnalyzerHeaderElement
    {
        // Members
        private ColorPair normalColors;
        private ColorPair hoverColors;
        private ColorPair downColors;
        private ColorPair disabledColors;

        /// <summary>
        /// These pairs are used while Selected is true, chosen by the same Normal/Hover/Down state
        /// as the unselected set.
        /// </summary>
        private ColorPair selectedNormalColors;
        private ColorPair selectedHoverColors;
        private ColorPair selectedDownColors;

        /// <summary>
        /// Shown instead of image while Enabled is false; it is built once in the constructor.
        /// </summary>
        private Image disabledImage;
        private Image image;

        // Attributes
        private string text;
        private object tag;
        /// <summary>
        /// Selected switches Paint to the selected color pairs and brushes. It is separate from
        /// Checked, which only adds the underline.
        /// </summary>
        private bool selected;

        // Constructor
        public AnalyzerHeaderButton(string text, object tag, Image image)
        {
            this.text = text;
            this.tag = tag;
            this.image = image;

            // Derived once from the icon through Saturate. The cast needs image to be a Bitmap,
            // otherwise it throws InvalidCastException.
            this.disabledImage = Saturate((Bitmap)image, 0.0d, 0.0d);

            Checked = false;

            // Fills every color pair so Paint never reads an unset pair.
            UpdateColors();
        }

        // Properties
        public override bool Interactive
        {
            get
            {
                // Always true for buttons, unlike AnalyzerHeaderSeparator, which returns false.
                return true;
            }
        }

        public Image Image
        {
            get
            {
                return image;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
        }

        public bool Checked { get; set; }

        // Methods
        public override string GetToolTip()
        {
            // Return default tooltip
            return text;
        }

        public override void Paint(Graphics g, Rectangle rect, ElementState state)
        {
            // Get color set for button state and desired effect
            ColorPair colors;

			// Disabled takes priority over selection; within each set, Down and Hover replace the
			// normal pair.
			if (!Enabled)
			{
                colors = disabledColors;
			}
			else if (selected)
			{
                colors = selectedNormalColors;
				
				if (state == ElementState.Down)
				{
                    colors = selectedDownColors;
				}
				else if (state == ElementState.Hover)
				{
                    colors = selectedHoverColors;
				}
			}
			else
			{
                colors = normalColors;

				if (state == ElementState.Down)
				{
					colors = downColors;
				}
				else if (state == ElementState.Hover)
				{
					colors = hoverColors;
				}
			}

			bool newStyle = true;

			if (newStyle)
			{
				if (Checked)
				{
					// Checked marks the button with a 2-pixel bar in the user color along the
					// bottom edge of rect.
					g.FillRectangle(new SolidBrush(EyeCandy.UserColor), rect.Left, rect.Top + rect.Height - 2, rect.Width, 2);
				}

				// Hover overlay
				int alpha = 0;

				if (!Enabled)
				{
					alpha = 16;
				}
				else if (state == ElementState.Down)
				{
					alpha = 64;
				}
				else if (state == ElementState.Hover)
				{
					alpha = 32;
				}

				// Alpha 0 in the Normal state leaves the background untouched, while Hover (32),
				// Down (64) and disabled (16) darken it with translucent black. The fill extends
				// one pixel below rect.
				g.FillRectangle(new SolidBrush(Color.FromArgb(alpha, Color.Black)), rect.Left, rect.Top, rect.Width, rect.Height + 1);
			}
			else
			{
				SyviNia.Library.EyeCandy.DrawSpecular(g, rect, colors.Top, colors.Bottom);
			}

			// Draw icon
			if (image != null)
			{
				Image buttonIcon = Enabled ? image : disabledImage;

				// The icon sits 4 pixels from the left edge and moves 1 pixel right and down while
				// pressed.
				g.DrawImage(buttonIcon, rect.Left + 4 + (state == ElementState.Down ? 1 : 0),
					rect.Top + (rect.Height / 2 - image.Width / 2) + (state == ElementState.Down ? 1 : 0), image.Width, image.Height);
			}

			Font tahoma = new Font("Tahoma", 8.0f);
			SizeF dim = g.MeasureString(text, tahoma);

			// The label starts 6 pixels past the icon, and ty centres the floored text height in
			// rect using integer division. For example, a height of 13.6 in a 24-pixel rect gives
			// 24/2 - 13/2 = 12 - 6 = 6.
			int tx = rect.Left + image.Width + 6;
			int ty = rect.Top + rect.Height / 2 - (int)System.Math.Floor(dim.Height) / 2;
			Brush outline = newStyle ? new SolidBrush(Color.FromArgb(96, 96, 96)) : Brushes.Silver;
			Brush white = newStyle ? Brushes.Black : Brushes.White;
			Brush black = newStyle ? Brushes.Black : new SolidBrush(Color.FromArgb(96, 96, 96));
			Brush grey = newStyle ? Brushes.Black : new SolidBrush(Color.FromArgb(160, 160, 160));

			// Draw text according to state
			if (!Enabled)
			{
				// Disabled
            	DrawButtonText(g, text, tahoma, tx, ty, outline, SystemBrushes.ControlDark);
            }
			else if (selected)
			{
				// Pressed text is offset by one pixel to match the icon's shift.
				if (state == ElementState.Down)
				{
					// Clicked
                	DrawButtonText(g, text, tahoma, tx + 1, ty + 1, white, SystemBrushes.ControlDark);
				}
				else
				{
					// Enabled, not clicked
                	DrawButtonText(g, text, tahoma, tx, ty, white, SystemBrushes.ControlDark);
				}
			}
			else
			{
				if (state == ElementState.Down)
				{
					// Clicked
                	DrawButtonText(g, text, tahoma, tx + 1, ty + 1, grey, SystemBrushes.WindowText);
				}
				else
				{
					// Enabled, not clicked
                	DrawButtonText(g, text, tahoma, tx, ty, black, SystemBrushes.WindowText);
				}
			}
        }

        /// <summary>
        /// Draws the label with its top-left corner at (x, y) using textBrush.
        /// </summary>
        private void DrawButtonText(Graphics g, string text, Font font, int x, int y, Brush textBrush, Brush outlineBrush)
        {
            g.DrawString(text, font, textBrush, x, y);
        }

        public override int MeasureWidth(Graphics g)
        {
            // The width is the icon plus 8 pixels of padding, plus the truncated text width and 6
            // more when text is non-empty. For example, a 16-pixel icon and text 40.7 wide give 24
            // + 40 + 6 = 70.
            int result = image.Width + 8;

            // Measure text, if any
            if (text != "")
            {
                Font tahoma = new Font("Tahoma", 8.0f);
                SizeF textSize = g.MeasureString(text, tahoma);

                result += (int)textSize.Width + 6;
            }

            return result;
        }

        public override void UpdateColors()
        {
            // Rebuilds all seven pairs from the current EyeCandy styles. The hover, disabled and
            // selected-hover pairs pass extra adjustment arguments to GetColors.
            normalColors = EyeCandy.GetColors(Style.Inside);
            hoverColors = EyeCandy.GetColors(Style.Inside, 0.0d, 0.0d, 0.10d);
            downColors = EyeCandy.GetColors(Style.Outside);
            disabledColors = EyeCandy.GetColors(Style.Outside, 0.0d, 0.0d, -0.10d);

            selectedNormalColors = EyeCandy.GetColors(Style.Selected);
            selectedHoverColors = EyeCandy.GetColors(Style.Selected, 0.0d, 1.0d, 0.15d);
            selectedDownColors = EyeCandy.GetColors(Style.Selected);
        }

        // Selected
        public bool Selected
        {
            get
            {
                return selected;
            }

            set
            {
                // Only stores the flag and triggers no repaint here, so the change shows on the
                // next paint of the header.
                selected = value;
            }
        }
    }
}
