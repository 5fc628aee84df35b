using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviNia.Controls
{
	/// <summary>
	/// Dotted address box: FieldCount small number fields separated by dots. Text joins the fields
	/// with dots (an empty four-field box reads "..."), and setting Text splits it back at the dots.
	/// Typing a dot, or a third digit, moves on to the next field; Backspace in an empty field goes
	/// back to the previous one.
	/// </summary>
	public class IPBox : UserControl
	{
		private const int DotWidth = 6;

		private TextBox[] fields = new TextBox[0];
		private bool allowInternalTab;
		private bool autoHeight = true;
		private bool readOnly;

		public IPBox()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			BorderStyle = BorderStyle.Fixed3D;
			FieldCount = 4;
		}

		[Category("Behavior")]
		[DefaultValue(4)]
		public int FieldCount
		{
			get { return fields.Length; }
			set
			{
				string text = Text;
				foreach (TextBox box in fields)
				{
					Controls.Remove(box);
					box.Dispose();
				}

				fields = new TextBox[Math.Max(1, value)];
				for (int i = 0; i < fields.Length; i++)
				{
					TextBox box = new TextBox();
					box.BorderStyle = BorderStyle.None;
					box.MaxLength = 3;
					box.TextAlign = HorizontalAlignment.Center;
					box.ReadOnly = readOnly;
					box.BackColor = BackColor;
					box.TabStop = allowInternalTab || i == 0;
					box.KeyPress += new KeyPressEventHandler(field_KeyPress);
					box.KeyDown += new KeyEventHandler(field_KeyDown);
					box.TextChanged += new EventHandler(field_TextChanged);
					fields[i] = box;
					Controls.Add(box);
				}
				Text = text;
				LayoutFields();
			}
		}

		/// <summary>
		/// Lets Tab step from field to field inside the box instead of leaving it.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool AllowInternalTab
		{
			get { return allowInternalTab; }
			set
			{
				allowInternalTab = value;
				for (int i = 0; i < fields.Length; i++)
				{
					fields[i].TabStop = allowInternalTab || i == 0;
				}
			}
		}

		/// <summary>
		/// Keeps the box's height at one line of its font.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(true)]
		public bool AutoHeight
		{
			get { return autoHeight; }
			set
			{
				autoHeight = value;
				LayoutFields();
			}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				foreach (TextBox box in fields)
				{
					box.ReadOnly = value;
				}
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				string[] parts = new string[fields.Length];
				for (int i = 0; i < fields.Length; i++)
				{
					parts[i] = fields[i].Text;
				}
				return string.Join(".", parts);
			}
			set
			{
				string[] parts = (value ?? "").Split('.');
				for (int i = 0; i < fields.Length; i++)
				{
					fields[i].Text = i < parts.Length ? parts[i].Trim() : "";
				}
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			foreach (TextBox box in fields)
			{
				box.BackColor = BackColor;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			LayoutFields();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutFields();
		}

		private void LayoutFields()
		{
			if (fields.Length == 0)
				return;

			if (autoHeight)
			{
				int height = fields[0].PreferredHeight + (Height - ClientSize.Height) + 2;
				if (Height != height)
				{
					Height = height;
				}
			}

			// The fields share the width left after the dots between them.
			int fieldWidth = Math.Max(1, (ClientSize.Width - DotWidth * (fields.Length - 1)) / fields.Length);
			int top = Math.Max(0, (ClientSize.Height - fields[0].PreferredHeight) / 2);
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i].SetBounds(i * (fieldWidth + DotWidth), top, fieldWidth, fields[0].PreferredHeight);
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				for (int i = 0; i < fields.Length - 1; i++)
				{
					Rectangle dot = new Rectangle(fields[i].Right, 0, DotWidth, ClientSize.Height);
					e.Graphics.DrawString(".", Font, brush, dot, format);
				}
			}
		}

		private int IndexOf(object field)
		{
			return Array.IndexOf(fields, field);
		}

		private void field_KeyPress(object sender, KeyPressEventArgs e)
		{
			int index = IndexOf(sender);
			if (e.KeyChar == '.')
			{
				e.Handled = true;
				if (index < fields.Length - 1 && ((TextBox)sender).Text.Length > 0)
				{
					fields[index + 1].Focus();
					fields[index + 1].SelectAll();
				}
			}
			else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void field_KeyDown(object sender, KeyEventArgs e)
		{
			int index = IndexOf(sender);
			TextBox box = (TextBox)sender;
			if (e.KeyCode == Keys.Back && box.Text.Length == 0 && index > 0)
			{
				fields[index - 1].Focus();
				fields[index - 1].SelectionStart = fields[index - 1].Text.Length;
				e.Handled = true;
			}
		}

		private void field_TextChanged(object sender, EventArgs e)
		{
			int index = IndexOf(sender);
			TextBox box = (TextBox)sender;
			// A full field moves on by itself, so an address can be typed without dots.
			if (box.Focused && box.Text.Length == box.MaxLength && index < fields.Length - 1)
			{
				fields[index + 1].Focus();
				fields[index + 1].SelectAll();
			}
			OnTextChanged(EventArgs.Empty);
		}
	}
}
