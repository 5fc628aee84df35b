using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Answers the modal windows a user action opens, as a user would: each window the action shows
	/// is handed, in order, to the next answer, which clicks, types or closes it.
	/// </summary>
	internal static class Modal
	{
		/// <summary>Runs the action; returns the titles or texts of the windows it showed.</summary>
		public static List<string> Answer(Action action, params Action<Form>[] answers)
		{
			List<string> shown = new List<string>();
			HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			int next = 0;
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !before.Contains(f));
				if (form == null)
					return;
				before.Add(form);
				shown.Add(form.Text + ": " + Text(form));
				if (next < answers.Length)
					answers[next++](form);
				else
					form.DialogResult = DialogResult.Cancel;
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return shown;
		}

		/// <summary>Closes the window with the given result, as its button would.</summary>
		public static Action<Form> Close(DialogResult result)
		{
			return form => form.DialogResult = result;
		}

		/// <summary>Clicks the button of that name on the window.</summary>
		public static Action<Form> Click(string buttonName)
		{
			return form => Find<Button>(form, buttonName).PerformClick();
		}

		/// <summary>The control of that name anywhere on the window.</summary>
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return Controls(parent).OfType<T>().First(c => c.Name == name);
		}

		/// <summary>The window's labels, or a message box's text (Mono draws it without a label).</summary>
		private static string Text(Form form)
		{
			FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (message != null)
				return (string)message.GetValue(form);
			return string.Join(" ", Controls(form).OfType<Label>().Select(l => l.Text));
		}

		private static IEnumerable<Control> Controls(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in Controls(child))
					yield return grandChild;
			}
		}
	}
}
