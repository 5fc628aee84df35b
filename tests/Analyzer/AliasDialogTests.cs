using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using Xunit;
using Action = System.Action;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Aliases made and edited in the alias module's own dialogs, as a user clicks through them.
	/// </summary>
	[Collection("Analyzer")]
	public class AliasDialogTests
	{
		/// <summary>Clicks the module's task pad link with that ID.</summary>
		internal static void ClickLink(Control moduleForm, string id)
		{
			TaskPadLink link = AllControls(moduleForm).OfType<TaskPadLink>().First(l => l.ID == id);
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
		}

		/// <summary>Clicks a tool bar or menu item as the mouse does: the item's Click, then its bar's ItemClicked.</summary>
		internal static void Press(ToolStripItem item)
		{
			item.PerformClick();
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
		}

		/// <summary>The text a message box shows (Mono keeps it in a field of its form, not in a Label).</summary>
		internal static string MessageText(Form box)
		{
			return string.Join(" ", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(s => !string.IsNullOrEmpty(s)));
		}

		/// <summary>Fills the dialog's text box of that name and presses its OK button.</summary>
		internal static Action<Form> Type(string box, string text)
		{
			return form => { Modal.Find<TextBox>(form, box).Text = text; Later(form, Modal.Click("buttonOk")); };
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
				messageBox => { message(MessageText(messageBox)); messageBox.DialogResult = DialogResult.OK; Later(dialog, Type(box, accepted)); }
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

		internal static IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				yield return child;
				foreach (Control grandChild in AllControls(child))
					yield return grandChild;
			}
		}

		/// <summary>
		/// New String Alias refuses an alias with no name with the dialog's own message, then adds the
		/// named one; Add Group gives it a group with a value typed into the item prompt; Edit renames it.
		/// </summary>
		[Fact]
		public void StringAliasIsMadeAndEditedInTheDialogs()
		{
			AliasJobTests.Start();
			AliasModule module = new AliasModule();
			Control moduleForm = module.GetModuleForm();
			string refusal = null;

			Modal.Answer(() => ClickLink(moduleForm, "NewAlias"), Refused("aliasName", " ", "Teams", text => refusal = text));
			Assert.Contains("must have a name", refusal);
			StringAlias alias = Assert.IsType<StringAlias>(AnalyzerApp.Aliases.Find("Teams"));

			Modal.Answer(() => ClickLink(moduleForm, "AddKey"),
				form =>
				{
					Modal.Find<TextBox>(form, "keyName").Text = "Blue";
					Later(form, f => { Press(Modal.Find<SpyBar>(f, "spyBar").Items["AddButton"]); Modal.Click("buttonOk")(f); });
				},
				Type("valueBox", "alice"));
			Assert.Equal("Blue", new AliasResolver(AnalyzerApp.Aliases).Resolve("Teams", "alice"));

			Modal.Answer(() => ClickLink(moduleForm, "EditAlias"), Type("aliasName", "Staff teams"));
			Assert.Same(alias, AnalyzerApp.Aliases.Find("Staff teams"));
			Assert.Null(AnalyzerApp.Aliases.Find("Teams"));
		}

		/// <summary>
		/// New Subnet Alias, then Add Group with a subnet typed into the subnet dialog: an address in
		/// that subnet resolves to the group.
		/// </summary>
		[Fact]
		public void SubnetAliasGetsASubnetFromTheSubnetDialog()
		{
			AliasJobTests.Start();
			AliasModule module = new AliasModule();
			Control moduleForm = module.GetModuleForm();

			Modal.Answer(() => ClickLink(moduleForm, "NewSubnetAlias"), Type("aliasName", "Sites"));
			Assert.IsType<SubnetAlias>(AnalyzerApp.Aliases.Find("Sites"));

			Modal.Answer(() => ClickLink(moduleForm, "AddKey"),
				form =>
				{
					Modal.Find<TextBox>(form, "keyName").Text = "Office";
					ToolStripDropDownButton add = (ToolStripDropDownButton)Modal.Find<SpyBar>(form, "spyBar").Items["AddSubnetToolStripDropDownButton"];
					Later(form, f => { Press(add.DropDownItems["addSubnetToolStripMenuItem"]); Modal.Click("buttonOk")(f); });
				},
				form =>
				{
					Modal.Find<IPBox>(form, "CIDRIPIPBox").Text = "10.1.2.0";
					Modal.Find<MaskedTextBox>(form, "CIDRMaskTextBox").Text = "24";
					Later(form, Modal.Click("buttonOk"));
				});

			Assert.Equal("Office", new AliasResolver(AnalyzerApp.Aliases).Resolve("Sites", "10.1.2.77"));
		}
	}
}
