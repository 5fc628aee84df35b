using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyviNia.Analyzer.Classes.Modules;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Controls;
using Xunit;
using Action = System.Action;
using AnalyzerApp = SyviNia.Analyzer.Analyzer;

namespace SyviNia.Tests.Analyzer
{
	/// <summary>
	/// Profiles made, edited, saved and opened from the profile module, as a user clicks.
	/// </summary>
	[Collection("Analyzer")]
	public class ProfileDialogTests
	{
		private static ProfileModule Start()
		{
			AnalyzerApp.Profiles = new ProfileCollection();
			string root = TestStorage.StartAnalyzer();
			AnalyzerApp.Paths["Profiles"] = Path.Combine(root, "Profiles");
			Directory.CreateDirectory(AnalyzerApp.Paths["Profiles"]);
			// The main window is the owner the module's prompts open over.
			AnalyzerApp.CreateModules();
			AnalyzerApp.CreateMainForm().Show();
			return AnalyzerApp.profileModule;
		}

		/// <summary>Types the path into the open/save file dialog and presses its Open/Save button.</summary>
		private static Action<Form> ChooseFile(string path)
		{
			return form =>
			{
				ComboBox name = Modal.Controls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
				name.Text = path;
				Button button = Modal.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Open");
				Modal.Later(form, f => button.PerformClick());
			};
		}

		/// <summary>
		/// New Profile refuses a profile with no name with the dialog's own message; the named one gets
		/// an include typed in the keyword prompt, is renamed by Edit Profile, saved, and opened back.
		/// </summary>
		[Fact]
		public void ProfileIsMadeEditedSavedAndOpened()
		{
			ProfileModule module = Start();
			Control moduleForm = module.GetModuleForm();
			string refusal = null;

			Modal.Answer(() => Modal.ClickLink(moduleForm, "NewProfile"),
				Modal.Refused("profileName", "", "News", text => refusal = text));
			Assert.Contains("must have a name", refusal);
			Profile profile = AnalyzerApp.Profiles.Find("News");
			Assert.NotNull(profile);

			Modal.Answer(() => Modal.Press(Modal.Find<SpyBar>(moduleForm, "includesSpyBar").Items["NewInclude"]),
				Modal.Type("valueBox", "bbc.co.uk"));
			Modal.Answer(() => Modal.ClickLink(moduleForm, "EditProfile"), Modal.Type("profileName", "World news"));
			Assert.Equal("World news", profile.Name);

			string file = Path.Combine(AnalyzerApp.Paths["Profiles"], "mine.Profiles");
			Modal.Answer(() => Modal.ClickLink(moduleForm, "Save"), ChooseFile(file));
			Modal.Answer(() => Modal.ClickLink(moduleForm, "DeleteProfile"), Modal.Close(DialogResult.Yes));
			Assert.Empty(AnalyzerApp.Profiles);
			Modal.Answer(() => Modal.ClickLink(moduleForm, "LoadProfiles"), ChooseFile(file));

			Assert.Equal("World news", new FastProfiler(AnalyzerApp.Profiles).Resolve("http://www.bbc.co.uk/news").Name);
			AnalyzerApp.MainForm.Dispose();
		}

		/// <summary>Troubleshoot Profiles reports an include two profiles share as an exact duplicate.</summary>
		[Fact]
		public void TroubleshootFindsAnIncludeTwoProfilesShare()
		{
			TestStorage.StartAnalyzer();
			AnalyzerApp.Profiles = new ProfileCollection();
			foreach (string name in new[] { "News", "Sport" })
			{
				Profile profile = new Profile(name);
				profile.Includes.Add("bbc.co.uk");
				AnalyzerApp.Profiles.Add(profile);
			}
			TShootProfileForm form = new TShootProfileForm();

			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new SyviNia.Analyzer.Classes.Tasks.ProblemProfileTask(form)));

			Assert.Equal("Exact Duplicate -- News and Sport both include 'bbc.co.uk'.", Assert.Single(form.ProblemList).Description);
		}

		/// <summary>Match Profile names the profile whose include a searched address matches exactly.</summary>
		[Fact]
		public void MatcherNamesTheProfileThatIncludesTheAddress()
		{
			TestStorage.StartAnalyzer();
			AnalyzerApp.Profiles = new ProfileCollection();
			Profile news = new Profile("News");
			news.Includes.Add("bbc.co.uk");
			AnalyzerApp.Profiles.Add(news);
			AnalyzerApp.Profiles.Add(new Profile("Sport"));
			TShootMatchProfileForm form = new TShootMatchProfileForm();

			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new SyviNia.Analyzer.Classes.Tasks.ProfileMatcherTask(form, "BBC.co.uk")));

			Assert.Equal("Exact match -- News includes bbc.co.uk.", Assert.Single(form.MatchList).Description);
		}

		/// <summary>
		/// Match Profile finds an include and an exclude typed with capitals, as the keyword prompt
		/// keeps them, for the same address in lower case.
		/// </summary>
		[Fact]
		public void MatcherFindsKeywordsStoredWithCapitals()
		{
			TestStorage.StartAnalyzer();
			AnalyzerApp.Profiles = new ProfileCollection();
			Profile news = new Profile("News");
			news.Includes.Add("BBC.co.uk");
			AnalyzerApp.Profiles.Add(news);
			Profile sport = new Profile("Sport");
			sport.Excludes.Add("BBC.co.uk");
			AnalyzerApp.Profiles.Add(sport);
			TShootMatchProfileForm form = new TShootMatchProfileForm();

			Assert.True(AnalyzerApp.TaskManager.RunUnthreaded(new SyviNia.Analyzer.Classes.Tasks.ProfileMatcherTask(form, "bbc.co.uk")));

			Assert.Equal(new[] { "Exact match -- News includes bbc.co.uk.", "Exact exclude match -- Sport excludes bbc.co.uk." }, form.MatchList.Select(m => m.Description));
			Assert.Equal(new[] { "BBC.co.uk", "BBC.co.uk" }, form.MatchList.Select(m => m.Keyword));
		}
	}
}
