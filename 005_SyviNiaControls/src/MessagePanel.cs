using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyviNia.Library;

namespace SyviNia.Controls
{
	/// <summary>
	/// Framed information bar with an icon and a message in simple HTML (bold, links, line breaks);
	/// Text holds the HTML. With AutoSize the bar grows to the height of the wrapped message.
	/// </summary>
	public class MessagePanel : Panel
	{
		private const int IconSize = 16;

		private HtmlRenderControl message;

		public MessagePanel()
		{
			SetStyle(ControlStyles.ResizeRedraw |
						ControlStyles.AllPaintingInWmPaint |
						ControlStyles.OptimizedDoubleBuffer, true);

			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Padding = new Padding(IconSize + 12, 6, 6, 6);

			// The message takes the panel's colours, as child controls do by default.
			message = new HtmlRenderControl();
			message.Dock = DockStyle.Fill;
			Controls.Add(message);
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				message.Html = value;
				if (AutoSize && Parent != null)
				{
					Parent.PerformLayout(this, "Text");
				}
			}
		}

		/// <summary>
		/// The height of the message wrapped to the given width, plus the padding. The message is
		/// measured as plain text: line breaks kept, other tags dropped.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			int width = proposedSize.Width > 0 && proposedSize.Width < int.MaxValue / 2 ? proposedSize.Width : Width;
			int textWidth = Math.Max(1, width - Padding.Horizontal);
			string plain = Regex.Replace(Text ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			plain = System.Web.HttpUtility.HtmlDecode(Regex.Replace(plain, "<[^>]*>", ""));
			int textHeight;
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				// Measured in bold so that bold runs in the message still fit.
				textHeight = (int)Math.Ceiling(g.MeasureString(plain, bold, textWidth).Height);
			}
			return new Size(width, Math.Max(IconSize, textHeight) + Padding.Vertical);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawIcon(SystemIcons.Information, new Rectangle(6, Padding.Top, IconSize, IconSize));
			using (Pen pen = new Pen(EyeCandy.Colors.Edge))
			{
				e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
