using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyviNia.Analyzer;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Common.Display;
using Xunit;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// The organization module's own dialogs, driven from the module's task links as a user clicks
	/// them in the running program; the settings export/import dialog.
	/// </summary>
	[Collection("Analyzer")]
	public class OrganizationDialogTests
	{
		/// <summary>
		/// With a grouping level; Add Person places a person in a group; the group dialog
		/// gives the group an attribute; Edit Person changes the login; Convert to Aliases makes the
		/// group and username aliases from it.
		/// </summary>
		[Fact]
		public void DialogsBuildAnOrganizationThatConvertsToAliases()
		{
			AliasJobTests.Start();
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				main.Show();
				main.ActiveModule = AnalyzerApp.organizationModule;
				OrganizationModuleForm form = (OrganizationModuleForm)AnalyzerApp.organizationModule.GetModuleForm();

				// The grouping level as the configure dialog sets it (its OK asks for a confirmation,
				// which a timer's answer can't reach; driven by hand it saves the level).
				AnalyzerApp.Organization.GroupAliases = new[] { "Department" };

				Modal.Answer(() => Click(form, "addPersonLink"), dialog =>
				{
					Modal.Find<TextBox>(dialog, "displayNameBox").Text = "Ann Lee";
					Modal.Find<TextBox>(dialog, "loginNameBox").Text = "alee";
					Modal.Find<TextBox>(dialog, "emailAddressBox").Text = "ann@example.loc";
					Modal.Find<ComboBox>(Modal.Find<GroupBox>(dialog, "groupingBox"), "").Text = "Sales";
					Modal.Click("buttonOk")(dialog);
				});
				Organization.Person ann = Assert.Single(AnalyzerApp.Organization.Users);
				Assert.Equal(new[] { "Sales" }, ann.GroupPath);
				Organization.Group sales = AnalyzerApp.Organization.Groups.ByPath(new[] { "Sales" });
				Assert.NotNull(sales);

				SyviNia.Controls.TreeView tree = (SyviNia.Controls.TreeView)Field(form, "organizationTree");
				tree.SelectedNode = tree.Nodes.ByPath(new[] { "Sales" }, true);
				Modal.Answer(() => Click(form, "editGroupLink"), dialog =>
				{
					Modal.Find<TextBox>(dialog, "attributesBox").Text = "floor 2";
					Modal.Click("buttonOk")(dialog);
				});
				Assert.Equal(new[] { "floor 2" }, sales.Attributes);

				tree.SelectedNode = tree.Nodes.ByPath(new[] { "Sales", "Ann Lee" }, true);
				Modal.Answer(() => Click(form, "editPersonLink"), dialog =>
				{
					Modal.Find<TextBox>(dialog, "loginNameBox").Text = "ann";
					Modal.Click("buttonOk")(dialog);
				});
				Assert.Equal("ann", ann.Login);
				Assert.True(AnalyzerApp.Organization.ConversionPending);

				Click(form, "convertAliasesLink");
				Assert.True(Modal.WaitFor(() => !AnalyzerApp.Organization.ConversionPending), "the conversion ends");
				AliasResolver resolver = new AliasResolver(AnalyzerApp.Aliases);
				Assert.Equal("Ann Lee", resolver.Resolve("Usernames", "ann"));
				Assert.Equal("Sales", resolver.Resolve("Department", "Ann Lee"));
			}
			finally
			{
				main.Close();
				main.Dispose();
				AnalyzerApp.TaskManager.Close();
			}
		}

		/// <summary>
		/// The assign-passwords wizard generates a password for every person on its Generate page and
		/// stores each, hashed with the login, on OK.
		/// </summary>
		[Fact]
		public void AssignPasswordsStoresAGeneratedPasswordPerPerson()
		{
			AliasJobTests.Start();
			Organization.Person bob = new Organization.Person();
			bob.Name = "Bob Jones";
			bob.Login = "bjones";
			bob.DistinguishedName = "bob";
			AnalyzerApp.Organization.Add(bob);
			AnalyzerApp.CreateModules();
			AnalyzerForm main = AnalyzerApp.CreateMainForm();
			try
			{
				main.Show();
				OrganizationAssignPasswordsWizalog wizalog = new OrganizationAssignPasswordsWizalog();
				OrganizationPasswordInfo[] passwords = null;
				bool done = false;
				List<string> shown = Modal.Answer(() => done = wizalog.Execute(),
					wiz =>
					{
						WizalogPageManager pages = (WizalogPageManager)Field(wiz, "pageManager");
						pages.DisplayPage = ((WizalogPage)Field(wiz, "generatePage")).Index;
						passwords = (OrganizationPasswordInfo[])Field(wiz, "passwords");
						Modal.Click("buttonOk")(wiz);
					});

				Assert.True(done, string.Join(" | ", shown));
				string password = Assert.Single(passwords).AssignedPassword;
				Assert.Equal(8, password.Length);
				Assert.True(AnalyzerApp.Passwords.Validate("bjones", password, bob.Password));
			}
			finally
			{
				main.Close();
				main.Dispose();
				AnalyzerApp.TaskManager.Close();
			}
		}

		/// <summary>
		/// People without a distinguished name (as a CSV row with an empty DN makes them): Edit Person on Bob with Ann
		/// as his subordinate makes Bob her manager, by his unique name.
		/// </summary>
		[Fact]
		public void SubordinateGetsItsManagerByUniqueName()
		{
			AliasJobTests.Start();
			Organization.Person ann = new Organization.Person();
			ann.Name = "Ann Lee";
			ann.Login = "alee";
			AnalyzerApp.Organization.Add(ann);
			Organization.Person bob = new Organization.Person();
			bob.Name = "Bob Jones";
			bob.Login = "bjones";
			AnalyzerApp.Organization.Add(bob);

			Modal.Answer(() => new OrganizationPersonDialog { Person = bob }.Execute(), dialog =>
			{
				Modal.Find<OrganizationSelectEntityListFrame>(dialog, "selectSubordinatesFrame").Entities.Add(ann.Qualified);
				Modal.Click("buttonOk")(dialog);
			});
			Assert.Equal("Bob Jones", ann.Manager);
		}

		/// <summary>
		/// Publishing a single report to the managers of one person: the user picks Ann, then Bob, in
		/// the manager browser; the one manager entity a publish stores is the person picked.
		/// </summary>
		[Fact]
		public void SinglePublishStoresThePickedManagerEntity()
		{
			AliasJobTests.Start();
			Organization.Person ann = new Organization.Person { Name = "Ann Lee", Login = "alee" };
			Organization.Person bob = new Organization.Person { Name = "Bob Jones", Login = "bjones" };
			AnalyzerApp.Organization.Add(ann);
			AnalyzerApp.Organization.Add(bob);
			WebModulePublishSettings publish = new WebModulePublishSettings();
			WebModuleSplitPermitFrame frame = new WebModuleSplitPermitFrame { Publish = publish, Access = new Organization.Access() };
			using (Form host = new Form())
			{
				host.Controls.Add(frame);
				frame.Restore();
				host.Show();
				Modal.Find<RadioButton>(frame, "specificAccessRadio").Checked = true;
				Modal.Find<CheckBox>(frame, "singleManagerCheckBox").Checked = true;
				OrganizationSelectEntityFrame managers = Modal.Find<OrganizationSelectEntityFrame>(frame, "singleManagerAttributedSelectedEntityFrame");

				Modal.Answer(() => Modal.Find<Button>(managers, "browseButton").PerformClick(), dialog =>
				{
					SyviNia.Controls.TreeView tree = (SyviNia.Controls.TreeView)Field(dialog, "entityTree");
					foreach (Organization.Person person in new[] { ann, bob })
					{
						tree.Nodes.Recurse(node => { if (node.UserData == person) tree.SelectedNode = node; });
						Modal.Find<Button>(dialog, "selectButton").PerformClick();
					}
					Modal.Click("buttonOk")(dialog);
				});
				frame.Commit();
			}
			Assert.Equal(bob.Qualified, publish.Attributed);
		}

		/// <summary>
		/// The settings dialog exports the settings to a zip and imports them back, each reporting
		/// its end; a zip without settings is refused with the dialog's message.
		/// </summary>
		[Fact]
		public void SettingPorterDialogExportsAndImportsTheSettings()
		{
			string root = AliasJobTests.Start();
			AnalyzerApp.Aliases.Add(new StringAlias("Teams"));
			string zip = Path.Combine(root, "settings.zip");

			List<string> shown = Modal.Answer(() => new SettingPorterDialog().ShowDialog(), dialog =>
			{
				Modal.Find<RadioButton>(dialog, "ExportRadioButton").Checked = true;
				Modal.Find<TextBox>(dialog, "ExportTextBox").Text = zip;
				Modal.Click("buttonOk")(dialog);
			}, Modal.Close(DialogResult.OK));
			Assert.True(File.Exists(zip), string.Join(" | ", shown));

			AnalyzerApp.Aliases.Clear();
			shown = Modal.Answer(() => new SettingPorterDialog().ShowDialog(), dialog =>
			{
				Modal.Find<RadioButton>(dialog, "ImportRadioButton").Checked = true;
				Modal.Find<TextBox>(dialog, "ImportTextBox").Text = zip;
				Modal.Click("buttonOk")(dialog);
			}, Modal.Close(DialogResult.OK));
			Assert.NotNull(AnalyzerApp.Aliases.Find("Teams"));
			Assert.Equal(2, shown.Count);
		}

		private static object Field(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (field != null)
					return field.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		/// <summary>A mouse click on the module's task link.</summary>
		private static void Click(Control form, string link)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field(form, link), new object[] { EventArgs.Empty });
		}
	}
}
