using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// View with a check box (or, with IsRadio, a radio button) in front of every row. The view
	/// keeps no check states itself: it asks NeedCheckState for each row it paints, and a click on
	/// the box raises StateClicked so that the owner can flip its own state and repaint.
	/// </summary>
	public class CheckView : View
	{
		private bool isRadio;

		public CheckView()
		{
			StateImages = CreateCheckImages(false);
		}

		/// <summary>
		/// Draws radio buttons instead of check boxes; what is checked is still up to the owner.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool IsRadio
		{
			get { return isRadio; }
			set
			{
				isRadio = value;
				// An owner that removed the boxes (StateImages = null) keeps them removed.
				if (StateImages != null)
				{
					StateImages = CreateCheckImages(isRadio);
				}
				Invalidate();
			}
		}

		public event NeedCheckStateEventHandler NeedCheckState;

		protected virtual void OnNeedCheckState(NeedCheckStateEventArgs e)
		{
			if (NeedCheckState != null)
			{
				NeedCheckState(this, e);
			}
		}

		protected override void OnNeedData(ViewNeedDataEventArgs e)
		{
			base.OnNeedData(e);

			NeedCheckStateEventArgs args = new NeedCheckStateEventArgs(e.Index);
			OnNeedCheckState(args);
			// Image 0 is the empty box, 1 the checked one; the disabled pair follows at 2 and 3.
			e.Item.StateImage = (args.State ? 1 : 0) + (Enabled ? 0 : 2);
		}

		/// <summary>
		/// Builds the four 16x16 state glyphs: unchecked, checked, and both again greyed out.
		/// </summary>
		internal static ImageList CreateCheckImages(bool radio)
		{
			ImageList list = new ImageList();
			list.ImageSize = new Size(16, 16);
			list.ColorDepth = ColorDepth.Depth32Bit;

			ButtonState[] states = new ButtonState[]
			{
				ButtonState.Flat,
				ButtonState.Flat | ButtonState.Checked,
				ButtonState.Flat | ButtonState.Inactive,
				ButtonState.Flat | ButtonState.Checked | ButtonState.Inactive
			};
			foreach (ButtonState state in states)
			{
				Bitmap bitmap = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Transparent);
					// The glyph is 13x13, centred in the 16x16 cell.
					if (radio)
					{
						ControlPaint.DrawRadioButton(g, 1, 1, 13, 13, state);
					}
					else
					{
						ControlPaint.DrawCheckBox(g, 1, 1, 13, 13, state);
					}
				}
				list.Images.Add(bitmap);
			}
			return list;
		}
	}
}
