/*
 * Stores the multithreading switch and a derived thread count. OnLoadComplete shows the stored
 * flag, and saveButton_Click writes both values and calls Propagate.
 */
using System;
using SyviNia.Library;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Options
{
	public class Performance : System.Web.UI.Page
	{
		protected OptionsList OptionsList;
		protected System.Web.UI.WebControls.CheckBox enableMultithreadingBox;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Button saveButton;
		protected StatusLabel statusLabel;

		protected void Page_Load(object sender, EventArgs e)
		{
			VantageWeb.EnsureAll(this, "Options");
		}

		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);

			// When no value is stored, the checkbox shows the PerformanceSettings.UseThreading
			// default.
			enableMultithreadingBox.Checked = VantageWeb.Settings.Properties.GetBoolean("PerformanceEnableMultithreading", PerformanceSettings.UseThreading);
		}

		protected void saveButton_Click(object sender, EventArgs e)
		{
			VantageWeb.Settings.Properties.SetBoolean("PerformanceEnableMultithreading", enableMultithreadingBox.Checked);
			// The thread count is derived from the machine each time the page is saved and is not
			// edited by the user; for example, 4 logical processors give 8.
			VantageWeb.Settings.Properties.SetInt32("PerformanceThreadCount", Environment.ProcessorCount * 2);

			VantageWeb.Settings.Propagate();

			statusLabel.SetStatus(true, VantageWeb.Localize("Options.Performance.Saved"));
		}
	}
}
