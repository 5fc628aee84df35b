/*
 * Draws a header strip with a user-coloured square holding the dock image, a large dock name, HTML
 * state text, an optional logo, and two rows of clickable elements. Each row is an ElementList
 * that lays out its elements from an anchor point and tracks which index is hovered and which is
 * pressed. The control forwards every mouse event to both lists and then invalidates, so the next
 * paint shows the new state. A click is raised only when press and release land on the same
 * enabled, interactive element, and the list's ElementClick is re-raised as the header's own
 * ElementClick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Analyzer
{
	namespace Display
	{
		public class AnalyzerHeader : System.Windows.Forms.UserControl, IColorable
		{
			public enum AnalyzerElementDirection
			{
				LeftToRight,
				RightToLeft
			}
			public enum AnalyzerElementOrientation
			{
				Top,
				Bottom
			}
			public enum AnalyzerElementStyle
			{
				Normal,
				Flat
			}

			/// <summary>
			/// One row of header elements laid out from Origin, either growing rightward from it or
			/// ending at it, with a one-pixel gap after each element.
			/// </summary>
			public class ElementList: System.Collections.IEnumerable
			{
				private Point origin;
				private int height;
				private Color edgeColor;
				AnalyzerElementDirection direction;
				AnalyzerElementOrientation orientation;
				AnalyzerElementStyle style;

				private AnalyzerHeader header;
				private List<AnalyzerHeaderElement> list = new List<AnalyzerHeaderElement>();
				
				/// <summary>
				/// The header is kept so the list can call CreateGraphics to measure its elements
				/// outside of painting.
				/// </summary>
				public ElementList(AnalyzerHeader header, 
								   Point origin, 
								   int height, 
								   AnalyzerElementDirection direction, 
								   Color edgeColor,
								   AnalyzerElementOrientation orientation,
								   AnalyzerElementStyle style)
				{
					this.header = header;
					this.origin = origin;
					this.height = height;
					this.direction = direction;
					this.edgeColor = edgeColor;
					this.orientation = orientation;
					this.style = style;
				}

				public Point Origin { get { return origin; } set { origin = value; } }
				public int Height { get { return height; } set { height = value; } }
				/// <summary>
				/// Recomputed on every read by measuring each element, gap pixels included.
				/// </summary>
				public int Width { get { return GetElementsWidth(); } }
				public Color EdgeColor { get { return edgeColor; } set { edgeColor = value; } }
				public AnalyzerElementDirection Direction { get { return direction; } set { direction = value; } }
				public AnalyzerElementOrientation Orientation { get { return orientation; } set { orientation = value; } }
				public AnalyzerElementStyle Style { get { return style; } set { style = value; } }
				/// <summary>
				/// Sets the element's back references so it can later find its row, which
				/// ShowDropdownMenu relies on.
				/// </summary>
				public void Add(AnalyzerHeaderElement element)
				{
					element.Header = header;
					element.Elements = this;
					list.Add(element);
				}
				public int Count { get { return list.Count; } }
				public AnalyzerHeaderElement this[int index] { get { return list[index]; } }

				public void UpdateColors()
				{
					foreach (AnalyzerHeaderElement element in this)
					{
						element.UpdateColors();
					}
				}

                /// <summary>
                /// For RightToLeft, two elements 40 and 30 wide with origin.X = 337 give a total of
                /// 72, so x starts at 265: the first element covers 265–305, the second 306–336,
                /// and the row ends one pixel before the origin.
                /// </summary>
                public void Render(Graphics g)
                {
					int x = 0;
					if (direction == AnalyzerElementDirection.RightToLeft)
					{
						x = origin.X - GetElementsWidth();
					}
					else
					{
						x = origin.X;
					}

					Pen edgePen = new Pen(edgeColor);
					for(int i = 0; i < this.Count; i ++)
					{
						AnalyzerHeaderElement element = this[i];
						int width = element.MeasureWidth(g);
						Rectangle rectangle = new Rectangle(x, origin.Y, width, height);
						// The pressed state wins over hover when both indices point at the same
						// element.
						element.Paint(g, rectangle,
							i == downElement ? ElementState.Down :
							i == hoverElement ? ElementState.Hover :
							ElementState.Normal);
						// Bottom rows draw a separator in the gap pixel left of each element, the
						// first one included.
						if (orientation == AnalyzerElementOrientation.Bottom)
						{
							g.DrawLine(edgePen, x - 1, rectangle.Top, x - 1, rectangle.Bottom);
						}
						x += width + 1;
					}
				}

				/// <summary>
				/// -1 means no element is hovered or pressed.
				/// </summary>
				int hoverElement = -1;
				int downElement = -1;

				public int HoverElement { get { return hoverElement; } }
				public int DownElement { get { return downElement; } }

				/// <summary>
				/// Adds one gap pixel per element, so an empty list has width 0.
				/// </summary>
				private int GetElementsWidth()
				{
					Graphics g = header.CreateGraphics();
					int width = 0;
					for(int i = 0; i < Count; i ++)
					{
						width += this[i].MeasureWidth(g) + 1;
					}
					g.Dispose();
					return width;
				}


				/// <summary>
				/// Repeats Render's layout walk to map a point to an index. Both vertical bounds
				/// are inclusive, and a point on the gap pixel at left + width counts as the
				/// element to its left; -1 is returned outside the row.
				/// </summary>
				private int ElementHit(int x, int y)
				{
					using (Graphics g = header.CreateGraphics())
					{
						if (y < origin.Y || y > origin.Y + height)
						{
							return -1;
						}
						
						int left = 0;
						if (direction == AnalyzerElementDirection.RightToLeft)
						{
							left = origin.X - GetElementsWidth();
						}
						else
						{
							left = origin.X;
						}
						for(int i = 0; i < Count; i ++)
						{
							AnalyzerHeaderElement element = this[i];
							int width = element.MeasureWidth(g);
							if (x >= left && x <= left + width)
							{
								return i;
							}
							left += width + 1;
						}
						return -1;
					}
				}

				/// <summary>
				/// Matches the button by reference and returns its top-left corner, or (-1,-1) if
				/// the button is not in this list.
				/// </summary>
				public Point GetPosition(AnalyzerHeaderButton button)
				{
					using (Graphics g = header.CreateGraphics())
					{
						int left = 0;
						if (direction == AnalyzerElementDirection.RightToLeft)
						{
							left = origin.X - GetElementsWidth();
						}
						else
						{
							left = origin.X;
						}
						for(int i = 0; i < Count; i ++)
						{
							AnalyzerHeaderElement element = this[i];
							if (element == button)
							{
								return new Point(left, origin.Y);
							}
							int width = element.MeasureWidth(g);
							left += width + 1;
						}
						return new Point(-1,-1);
					}
				}


				public System.Collections.IEnumerator GetEnumerator()
				{
					return list.GetEnumerator();
				}

				/// <summary>
				/// A press on a disabled element is not recorded, so releasing over it can never
				/// raise a click.
				/// </summary>
				internal void MouseDown(MouseEventArgs e)
				{
					downElement = ElementHit(e.X, e.Y);
					if (downElement != -1 && (! this[downElement].Enabled))
					{
						downElement = -1;
					}
				}

				/// <summary>
				/// The pressed index is cleared on every release, whether or not a click fired.
				/// </summary>
				internal void MouseUp(MouseEventArgs e)
				{
					if (ElementHit(e.X, e.Y) == downElement && downElement != -1)
					{
						if (this[downElement].Enabled && this[downElement].Interactive)
						{
							OnElementClick(new ElementClickEventArgs(this[downElement]));
						}
					}
					downElement = -1;
				}

				public event ElementClickEventHandler ElementClick;
				private void OnElementClick(ElementClickEventArgs e)
				{
					if (ElementClick != null)
						ElementClick(this, e);
				}

				/// <summary>
				/// Only updates the hover index; the header repaints afterwards.
				/// </summary>
				internal void MouseMove(MouseEventArgs e)
				{
					int element = ElementHit(e.X, e.Y);
					if (element != hoverElement)
					{
						hoverElement = element;
					}
				}

				internal void MouseLeave()
				{
					hoverElement = -1;
				}

				internal void Clear()
				{
					list.Clear();
				}
			}

			/// <summary>
			/// Snapshot of which row is hovered and at which index, compared before and after a
			/// mouse move to detect a change in hover.
			/// </summary>
			private class HoverInfo
			{
				private ElementList list;
				private int index;

				public HoverInfo(ElementList list)
				{
					this.list = list;
					this.index = (list == null ? -1 : list.HoverElement);
				}

				public ElementList List { get { return list; } }
				public int Index { get { return index; } }

				/// <summary>
				/// The constant hash code keeps equal snapshots in the same bucket, because
				/// equality depends only on List and Index.
				/// </summary>
				public override int GetHashCode()
				{
					return 0;
				}

				public override bool Equals(object obj)
				{
					return this == (HoverInfo)obj;
				}

				/// <summary>
				/// Compares the row by reference together with the index; "nothing hovered" is a
				/// null list with index -1.
				/// </summary>
				public static bool operator==(HoverInfo a, HoverInfo b)
				{
					return a.List == b.List && a.Index == b.Index;
				}

				public static bool operator!=(HoverInfo a, HoverInfo b)
				{
					return ! (a == b);
				}
			}


			private ToolTip buttonTip;
			private string dockName = "?";
			private string dockStateText;
			private Image dockImage;

			private ElementList topElements;
			private ElementList bottomElements;

			private EyeCandy.ColorPair barColors;

			private HtmlRender htmlRender;
			private SyviNia.Library.ImageResourceManager bauble;
			private System.Drawing.Bitmap baubleReflect;
			private Bitmap baubleShadow;
			private Bitmap baubleBody;
			private Bitmap baubleColorHighlight;
			private Bitmap baubleHighlight;

			private System.Drawing.Image headerLogo;

			public AnalyzerHeader()
			{
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();

				// UserPaint with double buffering lets OnPaint draw the whole surface itself
				// without flicker.
				this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint |
					System.Windows.Forms.ControlStyles.ResizeRedraw |
					System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
					System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

				if (SyviNia.Common.Icons.Graphics != null)
				{
					headerLogo = SyviNia.Common.Icons.Graphics["HeaderLogo"];
				}

				// If any step here throws, the exception is swallowed and the later fields stay
				// null; OnResize checks both lists for null.
				try
				{
					bauble = new SyviNia.Library.ImageResourceManager(typeof(AnalyzerHeader).Namespace + "." + typeof(AnalyzerHeader).Name, typeof(AnalyzerHeader).Assembly);

					// Top row: 22 px high, flat, gray edge colour. Bottom row: 32 px high with
					// silver separators. Both are anchored on their right end.
					topElements = new ElementList(this, new Point(0,0), 22, 
						AnalyzerElementDirection.RightToLeft, Color.Gray,
						AnalyzerElementOrientation.Top, AnalyzerElementStyle.Flat);
					bottomElements = new ElementList(this, new Point(0,0), 32, 
						AnalyzerElementDirection.RightToLeft, Color.Silver,
						AnalyzerElementOrientation.Bottom, AnalyzerElementStyle.Normal);
					// Both rows share one handler, so the header raises a single event for either
					// row.
					topElements.ElementClick += new ElementClickEventHandler(Elements_ElementClick);
					bottomElements.ElementClick += new ElementClickEventHandler(Elements_ElementClick);
					buttonTip = new System.Windows.Forms.ToolTip();
				}
				catch
				{
				}
				htmlRender = new HtmlRender();


				UpdateColors();
			}			

			/// <summary>
			/// Anchors both rows 16 px from the right edge, with the bottom row sitting flush on
			/// the bottom edge. At the designer size 353×106 the top origin is (337,0) and the
			/// bottom origin is (337,74).
			/// </summary>
			protected override void OnResize(EventArgs e)
			{
				base.OnResize(e);
				if (topElements != null)
				{
					topElements.Origin = new Point(Width - 16, 0);
				}

				if (bottomElements != null)
				{
					bottomElements.Origin = new Point(Width - 16, Height - bottomElements.Height);
				}
			}


			public string DockName
			{
				get
				{
					return dockName;
				}
				set
				{
					dockName = value;
					Invalidate();
				}
			}

			public string DockStateText
			{
				get
				{
					return dockStateText;
				}
				set
				{
					dockStateText = value;

					// The text is handed to the HTML renderer here, and OnPaint only draws what
					// the renderer already holds.
					htmlRender.Html = dockStateText;

					Invalidate();
				}
			}

			public Image DockImage
			{
				get
				{
					return dockImage;
				}
				set
				{
					dockImage = value;
					Invalidate();
				}
			}

			public ElementList TopElements { get { return topElements; } }
			public ElementList BottomElements { get { return bottomElements; } }


			/// <summary>
			/// Recomputes the bar colours and tints the bauble bitmaps from the current user
			/// colour, then refreshes each row's elements and repaints. The constructor calls it
			/// once so all of these are set before the first paint.
			/// </summary>
			public void UpdateColors()
			{
				barColors = EyeCandy.GetColors(EyeCandy.Style.Reverse);

				baubleReflect = EyeCandy.Saturate((System.Drawing.Bitmap)bauble["BaubleReflect"], EyeCandy.UserColor);
				baubleBody = EyeCandy.Saturate((System.Drawing.Bitmap)bauble["BaubleBody"], EyeCandy.UserColor);
				baubleColorHighlight = EyeCandy.Multiply((System.Drawing.Bitmap)bauble["BaubleColourHighlight"], Color.FromArgb(EyeCandy.HighlightIntensity, EyeCandy.UserColor));
				baubleHighlight = EyeCandy.Multiply((System.Drawing.Bitmap)bauble["BaubleHighlight"], Color.FromArgb(EyeCandy.HighlightIntensity, Color.White));
				baubleShadow = (Bitmap)bauble["BaubleShadow"];

				topElements.UpdateColors();
				bottomElements.UpdateColors();

				Invalidate();
			}



			protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
			{
				base.OnPaintBackground(e);
			}

			/// <summary>
			/// Fixed layout: a 64×64 user-colour square at the top left, the image inset 8 px at
			/// 48×48, the name at (72,8) in a 16-point font, and the state text at (84,48) in a
			/// 7-point font.
			/// </summary>
			protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			{
				base.OnPaint(e);

				Color buttonBackGround = Color.White;

				e.Graphics.FillRectangle(new LinearGradientBrush(ClientRectangle, buttonBackGround, Color.White, LinearGradientMode.Vertical), ClientRectangle);
				e.Graphics.FillRectangle(new System.Drawing.SolidBrush(EyeCandy.UserColor), 0,0,64,64);



				if (dockImage != null)
					e.Graphics.DrawImage(dockImage, 8, 8, 48, 48);

				Font nameFont = new System.Drawing.Font(Font.FontFamily, 16);
				float nameHeight = e.Graphics.MeasureString("Wg", nameFont).Height;
				e.Graphics.DrawString(dockName, nameFont, SystemBrushes.WindowText, 72, 8);

				htmlRender.Draw(e.Graphics, new Font(Font.FontFamily, 7), 84, 48);

				if (headerLogo != null)
				{
					// The logo's right edge sits topElements.Width pixels in from the control's
					// right edge.
					e.Graphics.DrawImage(headerLogo, Width - (headerLogo.Width + topElements.Width), 4);
				}

				// The rows are drawn last so they paint over the background and text.
				topElements.Render(e.Graphics);
				bottomElements.Render(e.Graphics);

			}

			/// <summary>
			/// Each list hit-tests against its own vertical band, so forwarding to both is
			/// harmless.
			/// </summary>
			protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseDown(e);				
				topElements.MouseDown(e);
				bottomElements.MouseDown(e);
				Invalidate();
			}

			protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseUp(e);
				topElements.MouseUp(e);
				bottomElements.MouseUp(e);
				Invalidate();
			}


			/// <summary>
			/// Fire the ElementClick event
			/// </summary>
			/// <param name="e"></param>
			protected void OnElementClick(ElementClickEventArgs e)
			{
				if (ElementClick != null)
					ElementClick(this, e);
			}

			/// <summary>
			/// Event sent when the user clicks any of the header elements
			/// </summary>
			public event ElementClickEventHandler ElementClick;

			/// <summary>
			/// Re-raises the row's click with the header as sender.
			/// </summary>
			private void Elements_ElementClick(object sender, ElementClickEventArgs e)
			{
				OnElementClick(e);
			}


			/// <summary>
			/// Show a ContextMenuStrip as a drop down from the specified button
			/// </summary>
			/// <param name="button">the button to be associated with</param>
			/// <param name="menu">the menu to be shown</param>
			public void ShowDropdownMenu(AnalyzerHeaderButton button, ContextMenuStrip menu)
			{
				// The button must already belong to a list, because its row supplies the position
				// and direction.
				AnalyzerHeader.ElementList list = button.Elements;
				Point p = list.GetPosition(button);

				// The menu opens one pixel below the row. For LeftToRight it aligns with the
				// button's left edge and drops to the right; otherwise it aligns with the right
				// edge and drops to the left.
				if (list.Direction == AnalyzerHeader.AnalyzerElementDirection.LeftToRight)
				{
					menu.Show(this, new Point(p.X, p.Y + list.Height + 1), System.Windows.Forms.ToolStripDropDownDirection.BelowRight);
				}
				else
				{
					using (Graphics g = CreateGraphics())
					{
						menu.Show(this, new Point(p.X + button.MeasureWidth(g), p.Y + list.Height + 1), System.Windows.Forms.ToolStripDropDownDirection.BelowLeft);
					}
				}
			}



			/// <summary>
			/// The top row takes priority. When neither row is hovered, the list is null and the
			/// index is -1.
			/// </summary>
			private HoverInfo GetHoverInfo()
			{
				return new HoverInfo(
					this.TopElements.HoverElement != -1 ? this.TopElements : 
					this.BottomElements.HoverElement != -1 ? this.BottomElements :
					null);
			}

			/// <summary>
			/// Hover is snapshotted before and after the lists update, so the cursor and tooltip
			/// change only when the hovered element changes.
			/// </summary>
			protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseMove(e);

				HoverInfo infoA = GetHoverInfo();

				topElements.MouseMove(e);
				bottomElements.MouseMove(e);

				HoverInfo infoB = GetHoverInfo();
				if (infoA != infoB)
				{
					// A hand cursor is shown only over an interactive element.
					Cursor = infoB.Index != -1 && infoB.List[infoB.Index].Interactive ? Cursors.Hand : Cursors.Default;
					buttonTip.SetToolTip(this, (infoB.List != null && infoB.Index != -1) ? infoB.List[infoB.Index].GetToolTip() : null);
				}
				Invalidate();
			}

			/// <summary>
			/// Clears hover in both rows and resets the tooltip and cursor, because OnMouseMove
			/// stops firing once the pointer leaves.
			/// </summary>
			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				topElements.MouseLeave();
				bottomElements.MouseLeave();
				buttonTip.SetToolTip(this, null);
				Cursor = Cursors.Default;
				Invalidate();
			}

			#region Component Designer generated code
			/// <summary> 
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components;

			/// <summary> 
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// Managed components are released only on an explicit dispose, not from a
				// finalizer.
				if( disposing )
				{
					if(components != null)
						components.Dispose();
				}
				base.Dispose( disposing );
			}

			/// <summary> 
			/// Required method for Designer support - do not modify 
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.SuspendLayout();
				// 
				// AnalyzerHeader
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Name = "AnalyzerHeader";
				this.Size = new System.Drawing.Size(353, 106);
				this.ResumeLayout(false);

			}
		#endregion
		}
	}
}
