/*
 * Draws a vertical accordion-style sidebar. Group headers are stacked at the top and bottom, and
 * the active group's actions are shown in a panel between them. Layout is worked out on demand
 * from the active group index, the header height and the control Height, so painting, hit testing
 * and the scroll buttons all share GroupActionsTop and GroupActionsBottom. Mouse moves update the
 * hover indices and repaint only when they change. A mouse down switches group, scrolls the action
 * list one step, or raises ClickAction, and every layout or color setter calls Invalidate so the
 * next OnPaint reflects it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Math = System.Math;

namespace SyviNia.Controls
{
	public class Sidebar : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;

		public event SidebarGroupEventHandler ClickGroup;
		public event SidebarActionEventHandler ClickAction;

		private System.Drawing.Color topColor;
		private System.Drawing.Color bottomColor;
		private System.Drawing.Color textColor;
		private System.Drawing.Color hoverColor;

		/// <summary>
		/// Pixel sizes for the header strip height, the gap before each action and each action's
		/// height; one action slot spans actionHeight + actionGapHeight.
		/// </summary>
		private int groupHeaderHeight, actionGapHeight, actionHeight;
		/// <summary>
		/// activeGroup indexes groups and may be out of range (see CurrentGroup);
		/// actionScrollOffset is the index of the first action drawn.
		/// </summary>
		private int activeGroup, actionScrollOffset;

		/// <summary>
		/// -1 means nothing is hovered; OnMouseMove sets these and OnMouseLeave clears them.
		/// </summary>
		private int hoverGroupIndex = -1;
		private int hoverActionIndex = -1;

		private GroupCollection groups = new GroupCollection();

		private System.Windows.Forms.ImageList images;

		public Sidebar()
		{
			InitializeComponent();

			topColor = SystemColors.ControlLightLight;
			bottomColor = SystemColors.Highlight;
			hoverColor = SystemColors.HotTrack;
			textColor = SystemColors.ControlText;

			groupHeaderHeight = 23;
			actionGapHeight = 10;
			actionHeight = 54;
			activeGroup = 0;

			// ResizeRedraw is needed because the panel bottom and the lower headers depend on
			// Height; double buffering hides the layered fills while painting.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			// Sidebar
			// 
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Name = "Sidebar";
			this.Size = new System.Drawing.Size(120, 264);
		}
		#endregion
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GroupCollection Groups
		{
			get { return groups; }
			// Replacing the collection does not repaint.
			set { groups = value; }
		}

		public Color ColorTop
		{
			get { return topColor; }
			set
			{
				topColor = value;

				Invalidate();
			}
		}

		public Color ColorBottom
		{
			get { return bottomColor; }
			set
			{
				bottomColor = value;

				Invalidate();
			}
		}

		public Color ColorText
		{
			get { return textColor; }
			set
			{
				textColor = value;

				Invalidate();
			}
		}

		public Color ColorHover
		{
			get { return hoverColor; }
			set
			{
				hoverColor = value;

				Invalidate();
			}
		}

		public int GroupHeaderHeight
		{
			get { return groupHeaderHeight; }
			set
			{
				groupHeaderHeight = value;

				Invalidate();
			}
		}

		public int ActionGapHeight
		{
			get { return actionGapHeight; }
			set
			{
				actionGapHeight = value;

				Invalidate();
			}
		}

		public int ActionHeight
		{
			get { return actionHeight; }
			set
			{
				actionHeight = value;

				Invalidate();
			}
		}

		/// <summary>
		/// Setting this directly keeps actionScrollOffset, whereas a header click in OnMouseDown
		/// resets it to 0.
		/// </summary>
		public int ActiveGroup
		{
			get { return activeGroup; }
			set
			{
				activeGroup = value;

				Invalidate();
			}
		}

		public int ActionScrollOffset
		{
			get { return actionScrollOffset; }
			set
			{
				actionScrollOffset = value;

				Invalidate();
			}
		}

		public System.Windows.Forms.ImageList Images
		{
			get { return images; }
			set
			{
				images = value;

				Invalidate();
			}
		}

		/// <summary>
		/// Example: with 23-pixel headers and activeGroup 0, the panel starts at 23, just below the
		/// single header drawn above it.
		/// </summary>
		protected int GroupActionsTop
		{
			get { return (activeGroup + 1) * groupHeaderHeight; }
		}

		/// <summary>
		/// Example: Height 264, three groups, activeGroup 0 gives 264 - (3 - 1) * 23 = 218, leaving
		/// room for two headers below.
		/// </summary>
		protected int GroupActionsBottom
		{
			get { return Height - (groups.Count - (activeGroup + 1)) * groupHeaderHeight; }
		}

		/// <summary>
		/// Null when activeGroup is outside 0..Count-1, which includes an empty collection.
		/// </summary>
		protected Group CurrentGroup
		{ 
			get
			{
				if (activeGroup < 0 || activeGroup >= groups.Count)
					return null;

				return Groups[activeGroup];
			}
		}

		/// <summary>
		/// A 16-pixel square button placed 8 pixels in from the right edge and 8 pixels inside the
		/// panel's top; the down button mirrors it at the panel bottom.
		/// </summary>
		protected Rectangle ScrollUpArea
		{
			get { return new Rectangle(Width - 24, GroupActionsTop + 8, 16, 16); }
		}

		protected Rectangle ScrollDownArea
		{
			get { return new Rectangle(Width - 24, GroupActionsBottom - 24, 16, 16); }
		}

		protected bool ShowScrollUpButton
		{
			get { return actionScrollOffset > 0; }
		}

		/// <summary>
		/// Shown when the actions from the scroll offset onward need more height than the panel
		/// has; example: a 195-pixel panel with five actions at 54 + 10 = 64 each needs 320, so the
		/// button appears.
		/// </summary>
		protected bool ShowScrollDownButton
		{
			get { return CurrentGroup != null && GroupActionsBottom - GroupActionsTop < (CurrentGroup.Actions.Count - actionScrollOffset) * (actionHeight + actionGapHeight); }
		}

		/// <summary>
		/// Angle 90 runs the gradient from topColor at the header's top to bottomColor at its
		/// bottom; the text is centered by subtracting half its measured size from the header
		/// center.
		/// </summary>
		protected void DrawGroupHeader(Graphics graphics, Rectangle headerArea, Group group, bool hover)
		{
			Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(headerArea, topColor, bottomColor, 90);
			Brush textBrush = new SolidBrush(hover ? hoverColor : textColor);

			graphics.FillRectangle(brush, headerArea);

			int centerX = headerArea.Left + headerArea.Width / 2;
			int centerY = headerArea.Top + headerArea.Height / 2;

			SizeF size = graphics.MeasureString(group.Text, Font);

			graphics.DrawString(group.Text, Font, textBrush, centerX - size.Width / 2, centerY - size.Height / 2);
		}

		/// <summary>
		/// Lays out one action slot: an optional image centered horizontally at the slot top, then
		/// wrapped, centered text below it.
		/// </summary>
		protected void DrawAction(Graphics graphics, Rectangle actionArea, Group group, Action action, bool hover)
		{
			Brush textBrush = new SolidBrush(hover ? hoverColor : textColor);
			StringFormat format = new StringFormat();

			format.Alignment = StringAlignment.Center;

			int imageX;
			int imageY;
			int textY;

			// Calculate text size, maximum area is our own width (- some margin)
			SizeF size = graphics.MeasureString(action.Text, Font, actionArea.Width - 16, format);

			// Determine positions of text and image
			if (images != null && action.Image >= 0 && action.Image < images.Images.Count)
			{
				imageX = actionArea.Width / 2 - images.ImageSize.Width / 2;
				imageY = actionArea.Top;
				textY = imageY + images.ImageSize.Height + 6;
			}
			else
			{
				// Without an image the text starts at the slot top, and imageX is not used.
				imageX = actionArea.Width / 2;
				imageY = actionArea.Top;
				textY = imageY;
			}

			// Determine max. text area
			RectangleF textArea = new RectangleF(8, textY, actionArea.Width - 16, size.Height);

			// Height left in the slot below the text start; taller text is clipped to it. Example:
			// a 54-pixel slot with a 16-pixel image puts the text 22 pixels down, leaving at most
			// 32.
			int maxLineBottom = actionArea.Height - (int)(textArea.Top - actionArea.Top);

			if (textArea.Height > maxLineBottom)
				textArea.Height = maxLineBottom;

			// Draw image
			if (images != null && action.Image >= 0 && action.Image < images.Images.Count)
				images.Draw(graphics, imageX, imageY, action.Image);

			// Draw text
			graphics.DrawString(action.Text, Font, textBrush, textArea, format);
		}

		/// <summary>
		/// Paint order matters: background, panel gradient, actions, scroll buttons, then headers
		/// last so they cover any action drawn past the panel edges.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle background = new Rectangle(0, 0, Width, Height);
			Brush backgroundBrush = new SolidBrush(Color.Red);

			e.Graphics.FillRectangle(backgroundBrush, background);

			int top = GroupActionsTop;
			int bottom = GroupActionsBottom;

			// Draw action panel
			Rectangle actionsArea = new Rectangle(0, top, Width, bottom - top);

			// When the headers fill the control the panel has zero or negative height, and the
			// gradient fill is skipped.
			if (actionsArea.Height >= 1)
			{
				Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(actionsArea, bottomColor, topColor, 90);

				e.Graphics.FillRectangle(brush, actionsArea);
			}

			// Draw actions
			if (activeGroup > -1 && activeGroup < Groups.Count)
			{
				Group group = Groups[activeGroup];
				// The first visible action starts one gap below the panel top, and each later one
				// moves down a full slot.
				Rectangle actionArea =  new Rectangle(0, top + actionGapHeight, Width, actionHeight);

				// i stays the absolute action index, so it matches hoverActionIndex, which
				// ActionHitTest also offsets by the scroll.
				for (int i = actionScrollOffset; i < group.Actions.Count; i++)
				{
					DrawAction(e.Graphics, actionArea, group, group.Actions[i], i == hoverActionIndex);

					actionArea.Y += actionHeight + actionGapHeight;
				}
			}

			// Draw scroll buttons
			if (ShowScrollUpButton)
				ControlPaint.DrawScrollButton(e.Graphics, ScrollUpArea, ScrollButton.Up, ButtonState.Normal);

			if (ShowScrollDownButton)
				ControlPaint.DrawScrollButton(e.Graphics, ScrollDownArea, ScrollButton.Down, ButtonState.Normal);

			// Draw buttons
			for (int i = 0; i < groups.Count; i++)
			{
				// One pixel taller than the header stride, so neighbouring headers overlap with no
				// gap between them.
				Rectangle header = new Rectangle(0, 0, Width, groupHeaderHeight + 1);

				// Headers up to the active one stack from the top and later ones from the panel
				// bottom; example: activeGroup 0 and bottom 218 put group 2 at 218 + 1 * 23 = 241.
				if (i <= activeGroup)
					header.Y = i * groupHeaderHeight;
				else
					header.Y = bottom + (i - (activeGroup + 1)) * groupHeaderHeight;

				DrawGroupHeader(e.Graphics, header, groups[i], i == hoverGroupIndex);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			hoverActionIndex = -1;
			hoverGroupIndex = -1;

			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			int newHoverGroupIndex = GroupHitTest(e.X, e.Y);
			int newHoverActionIndex = ActionHitTest(e.X, e.Y);

			// Repaints only when a hover index changes, so moving within one item causes no
			// redraw.
			if (newHoverGroupIndex != hoverGroupIndex || newHoverActionIndex != hoverActionIndex)
			{
				hoverGroupIndex = GroupHitTest(e.X, e.Y);
				hoverActionIndex = ActionHitTest(e.X, e.Y);

				Invalidate();
			}
		}

		/// <summary>
		/// Group headers are checked first, then the scroll buttons, which sit inside the action
		/// panel, before the action hit test, so a button click does not also select an action.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Check groups
			int groupIndex = GroupHitTest(e.X, e.Y);

			if (groupIndex > -1 && groupIndex < groups.Count)
			{
				// These fields are set directly, so the Invalidate below does the repaint;
				// resetting the scroll opens the new group at its first action.
				activeGroup = groupIndex;
				actionScrollOffset = 0;

				if (ClickGroup != null)
					ClickGroup(this, new SidebarGroupEventArgs(Groups[groupIndex]));

				Invalidate();

				return;
			}

			// Check actions
			if (CurrentGroup != null)
			{
				Rectangle hitArea;

				if (ShowScrollUpButton)
				{
					hitArea = ScrollUpArea;

					if (hitArea.Contains(e.X, e.Y))
					{
						// Goes through the property so its setter repaints.
						ActionScrollOffset = Math.Max(ActionScrollOffset - 1, 0);

						return;
					}
				}

				if (ShowScrollDownButton)
				{
					hitArea = ScrollDownArea;

					if (hitArea.Contains(e.X, e.Y))
					{
						// Clamped to the action count, so the offset cannot run past the end.
						ActionScrollOffset = Math.Min(ActionScrollOffset + 1, CurrentGroup.Actions.Count);

						return;
					}
				}

				int actionIndex = ActionHitTest(e.X, e.Y);

				if (actionIndex > -1 && ClickAction != null)
					ClickAction(this, new SidebarActionEventArgs(CurrentGroup.Actions[actionIndex]));
			}
		}

		/// <summary>
		/// Ignores x and returns -1 inside the action panel, both edges included. Below the panel
		/// the index continues on from the headers above it; example: top 23, bottom 218, y 230
		/// gives 12 / 23 + 23 / 23 = 1.
		/// </summary>
		public int GroupHitTest(int x, int y)
		{
			if (y >= GroupActionsTop && y <= GroupActionsBottom)
				return -1;

			if (y < GroupActionsTop)
			{
				return y / groupHeaderHeight;
			}
			else if (y > GroupActionsBottom)
			{
				return (y - GroupActionsBottom) / groupHeaderHeight + GroupActionsTop / groupHeaderHeight;
			}

			return -1;
		}

		/// <summary>
		/// Ignores x and maps y to an action in bands of actionHeight + actionGapHeight from the
		/// panel top, plus the scroll offset; example: top 23, y 100, offset 0 gives 77 / 64 = 1.
		/// Returns -1 with no current group or outside the panel.
		/// </summary>
		public int ActionHitTest(int x, int y)
		{
			if (CurrentGroup != null)
			{
				if (y < GroupActionsTop || y > GroupActionsBottom)
					return -1;
			}

			int actionIndex = (y - GroupActionsTop) / (actionHeight + actionGapHeight) + actionScrollOffset;

			if (CurrentGroup != null && actionIndex > -1 && actionIndex < CurrentGroup.Actions.Count)
				return actionIndex;

			return -1;
		}
	}

	/// <summary>
	/// Payload for ClickGroup, carrying the group whose header was clicked.
	/// </summary>
	public class SidebarGroupEventArgs
	{
		public Group Group;

		public SidebarGroupEventArgs(Group group)
		{
			Group = group;
		}
	}

	/// <summary>
	/// Payload for ClickAction, carrying the clicked action taken from the current group.
	/// </summary>
	public class SidebarActionEventArgs
	{
		public Action Action;

		public SidebarActionEventArgs(Action action)
		{
			Action = action;
		}
	}
}
