using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TaskPadLink = SyviNia.Controls.TaskPadLink;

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

		/// <summary>Clicks the module's task pad link with that ID (or name, for a link without one).</summary>
		internal static void ClickLink(Control moduleForm, string id)
		{
			TaskPadLink link = Controls(moduleForm).OfType<TaskPadLink>().First(l => l.ID == id || l.Name == id);
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
		}

		/// <summary>Clicks a tool bar or menu item as the mouse does: the item's Click, then its bar's ItemClicked.</summary>
		internal static void Press(ToolStripItem item)
		{
			item.PerformClick();
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
		}

		/// <summary>Fills the dialog's text box of that name and presses its OK button.</summary>
		internal static Action<Form> Type(string box, string text)
		{
			return form => { Find<TextBox>(form, box).Text = text; Later(form, Click("buttonOk")); };
		}

		/// <summary>
		/// Answers a dialog that must refuse what is typed first: the refusal's message box is read and
		/// closed, then the second text is typed into the same dialog; returns the message.
		/// </summary>
		internal static Action<Form>[] Refused(string box, string refused, string accepted, Action<string> message)
		{
			Form dialog = null;
			return new Action<Form>[]
			{
				form => { dialog = form; Type(box, refused)(form); },
				messageBox => { message(Text(messageBox)); messageBox.DialogResult = DialogResult.OK; Later(dialog, Type(box, accepted)); }
			};
		}

		/// <summary>
		/// Does the step once the answer has returned and the window is on top and not closing, so a
		/// window the step opens is answered too.
		/// </summary>
		internal static void Later(Form form, Action<Form> step)
		{
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				if (form.DialogResult != DialogResult.None || Application.OpenForms.Cast<Form>().Last(f => f.Visible && f.Modal) != form)
					return;
				timer.Dispose();
				step(form);
			};
			timer.Start();
		}

		/// <summary>Lets the window's messages run until the condition holds, for up to 20 seconds.</summary>
		internal static bool WaitFor(Func<bool> done)
		{
			DateTime limit = DateTime.Now.AddSeconds(20);
			while (!done() && DateTime.Now < limit)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return done();
		}

		/// <summary>The control of that name anywhere on the window.</summary>
		public static T Find<T>(Control parent, string name) where T : Control
		{
			return Controls(parent).OfType<T>().First(c => c.Name == name);
		}

		/// <summary>The window's labels, or a message box's text (Mono draws it without a label).</summary>
		internal static string Text(Form form)
		{
			FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (message != null)
				return (string)message.GetValue(form);
			return string.Join(" ", Controls(form).OfType<Label>().Select(l => l.Text));
		}

		/// <summary>Every control on the window, nested ones included.</summary>
		internal static IEnumerable<Control> Controls(Control parent)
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
