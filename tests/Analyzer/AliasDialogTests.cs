using System;
using System.IO;
using System.Linq;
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

			Modal.Answer(() => Modal.ClickLink(moduleForm, "NewAlias"), Modal.Refused("aliasName", " ", "Teams", text => refusal = text));
			Assert.Contains("must have a name", refusal);
			StringAlias alias = Assert.IsType<StringAlias>(AnalyzerApp.Aliases.Find("Teams"));

			Modal.Answer(() => Modal.ClickLink(moduleForm, "AddKey"),
				form =>
				{
					Modal.Find<TextBox>(form, "keyName").Text = "Blue";
					Modal.Later(form, f => { Modal.Press(Modal.Find<SpyBar>(f, "spyBar").Items["AddButton"]); Modal.Click("buttonOk")(f); });
				},
				Modal.Type("valueBox", "alice"));
			Assert.Equal("Blue", new AliasResolver(AnalyzerApp.Aliases).Resolve("Teams", "alice"));

			Modal.Answer(() => Modal.ClickLink(moduleForm, "EditAlias"), Modal.Type("aliasName", "Staff teams"));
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

			Modal.Answer(() => Modal.ClickLink(moduleForm, "NewSubnetAlias"), Modal.Type("aliasName", "Sites"));
			Assert.IsType<SubnetAlias>(AnalyzerApp.Aliases.Find("Sites"));

			Modal.Answer(() => Modal.ClickLink(moduleForm, "AddKey"),
				form =>
				{
					Modal.Find<TextBox>(form, "keyName").Text = "Office";
					ToolStripDropDownButton add = (ToolStripDropDownButton)Modal.Find<SpyBar>(form, "spyBar").Items["AddSubnetToolStripDropDownButton"];
					Modal.Later(form, f => { Modal.Press(add.DropDownItems["addSubnetToolStripMenuItem"]); Modal.Click("buttonOk")(f); });
				},
				form =>
				{
					Modal.Find<IPBox>(form, "CIDRIPIPBox").Text = "10.1.2.0";
					Modal.Find<MaskedTextBox>(form, "CIDRMaskTextBox").Text = "24";
					Modal.Later(form, Modal.Click("buttonOk"));
				});

			Assert.Equal("Office", new AliasResolver(AnalyzerApp.Aliases).Resolve("Sites", "10.1.2.77"));
		}
	}
}
