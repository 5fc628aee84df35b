using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Controls;
using SyviNia.Library;

namespace SyviNia
{
	namespace Analyzer
	{
		namespace Display
		{
			public class AnalyzerTaskPadGroup : SyviNia.Controls.TaskPadGroup
			{
				private System.ComponentModel.IContainer components;

				public AnalyzerTaskPadGroup()
				{
					// This call is required by the Windows.Forms Designer.
					InitializeComponent();
				}

				/// <summary>
				/// This draws a glass effect on the group header
				/// </summary>
				/// <param name="g"></param>
				/// <param name="r"></param>
				protected override void PaintGroupHeader(Graphics g, Rectangle r)
				{
					// Insets the header by 1 pixel on the left, top and right, leaving the bottom
					// edge in place.
					r = new Rectangle(r.Left + 1, r.Top + 1, r.Width - 2, r.Height - 1);
					EyeCandy.DrawSpecular(g, r, EyeCandy.GetColors(EyeCandy.Style.Primary));
					// This width always works out to 22, so the second glossy fill covers the
					// rightmost 22 pixels of the header, behind the expand arrow.
					Rectangle newRect = new Rectangle(r.Right - 22, r.Top, r.Width-(r.Width-22), r.Height);
					EyeCandy.DrawSpecular(g, newRect, EyeCandy.GetColors(EyeCandy.Style.TerminalBlue));
				}

				/// <summary>
				/// This draws the arrow icon to minimise items
				/// </summary>
				/// <param name="graphics"></param>
				/// <param name="headerButtonRect"></param>
				/// <param name="image"></param>
				protected override void PaintExpandButton(Graphics graphics, Rectangle headerButtonRect, System.Drawing.Image image)
				{
					// Drawn at a fixed spot 20 pixels in from the control's right edge and 3 down.
					// This falls inside the 22-pixel strip when the header spans the full width.
					graphics.DrawImage(image, Width - 20,3);
				}

				protected override Brush GetTextBrush()
				{
					return SystemBrushes.WindowText;
				}

				protected override Brush GetTextShadowBrush()
				{
					// A transparent shadow brush means the header text shows no visible shadow.
					return System.Drawing.Brushes.Transparent;
				}

				#region Component Designer generated code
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

				/// <summary>
				/// Required method for Designer support - do not modify
				/// the contents of this method with the code editor.
				/// </summary>
				private void InitializeComponent()
				{
					this.components = new System.ComponentModel.Container();
				}
				#endregion
			}
		}
	}
}
