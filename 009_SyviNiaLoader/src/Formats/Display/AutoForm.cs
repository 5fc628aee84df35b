/*
 * Builds an editor form at run time from the public properties of a Format object that carry
 * exactly one FormatPropertyAttribute: each bool becomes a full-width check box, and each string
 * becomes a label plus a text box. The constructor stores the format and lays out the controls,
 * recording each property-to-control pair in controlMap. Restore then copies the current property
 * values into the controls. Commit later walks the same map and writes the control values back
 * through reflection, so both directions cover only properties that got a control.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace SyviNia.Loader.Formats.Display
{
	public class AutoForm : BlankForm
	{
		public AutoForm(Format format)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.format = format;
			// Restore only visits entries in controlMap, so the map must be built first.
			BuildControlMap();
			Restore();
		}



		/// <summary>
		/// Top edge of the next row; it starts at 8 and grows by currentHeight after each placed
		/// control.
		/// </summary>
		private int currentY;
		private int currentHeight;
		private int labelWidth;
		private int labelX;
		private int controlWidth;
		private int controlX;

		private Dictionary<PropertyInfo, Control> controlMap = new Dictionary<PropertyInfo, Control>();
		private Format format;
		private System.ComponentModel.IContainer components;

		private void BuildControlMap()
		{
			currentY = 8;
			labelWidth = 128;
			labelX = 8;
			// With a form Width of 400, controlWidth is 400 - 152 = 248 and controlX is 144, so a
			// text box spans 144 to 392, and a check box, 384 wide from x 8, ends at the same
			// edge.
			controlWidth = this.Width - (labelWidth + 24);
			controlX = labelX + labelWidth + 8;

			foreach (PropertyInfo i in format.GetType().GetProperties())
			{
				object[] attributes = i.GetCustomAttributes(typeof(FormatPropertyAttribute), false);
				currentHeight = 24;

				if (attributes.Length == 1)
				{
					FormatPropertyAttribute details = (FormatPropertyAttribute)attributes[0];

					Control c = null;

					// Properties of any other type get no control and do not advance currentY.
					if (i.PropertyType == typeof(bool))
					{
						c = GenControl<CheckBox>(i, details, true);
					}
					else if (i.PropertyType == typeof(String))
					{
						GenLabel(i, details);
						c = GenControl<TextBox>(i, details, false);
					}

					if (c != null)
					{
						controlMap[i] = c;
						currentY += currentHeight;
					}
				}
			}
			this.Height = currentY;
		}

		private void GenLabel(PropertyInfo property, FormatPropertyAttribute details)
		{
			Label l = new Label();
			l.Text = details.Display;
			l.Location = new Point(labelX, currentY + 4);
			l.AutoSize = false;
			l.Width = labelWidth;
			l.Height = 22;
			Controls.Add(l);
		}

		private T GenControl<T>(PropertyInfo property, FormatPropertyAttribute details, bool selfLabeled) where T : Control, new()
		{
			T c = new T();
			c.Text = selfLabeled ? details.Display : "";
			c.Location = selfLabeled ? new Point(8, currentY) : new Point(controlX, currentY);
			c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			c.Width = selfLabeled ? labelWidth + controlWidth + 8 : controlWidth;

			// A Height of -1 keeps the control's default height and the 24-pixel row; any other
			// value sets both.
			if (details.Height != -1) c.Height = currentHeight = details.Height;

			Controls.Add(c);
			return c;
		}
		
		/// <summary> 
		/// Restores the controls to contain the latest changes in the object
		/// </summary>
		private void Restore()
		{
			foreach (PropertyInfo i in controlMap.Keys)
			{
				if (i.PropertyType == typeof(bool) && controlMap[i] is CheckBox)
				{
					((CheckBox)controlMap[i]).Checked = (bool)i.GetValue(format, null);
				}
				else if (i.PropertyType == typeof(string) && controlMap[i] is TextBox)
				{
					((TextBox)controlMap[i]).Text = (string)i.GetValue(format, null);
				}
			}
		}
		/// <summary> 
		/// Commits the control contents to the object
		/// </summary>
		public override bool Commit()
		{
			foreach (PropertyInfo i in controlMap.Keys)
			{
				if (i.PropertyType == typeof(bool) && controlMap[i] is CheckBox)
				{
					i.SetValue(format, ((CheckBox)controlMap[i]).Checked, null);
				}
				else if (i.PropertyType == typeof(string) && controlMap[i] is TextBox)
				{
					i.SetValue(format, ((TextBox)controlMap[i]).Text, null);
				}
			}

			return true;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
