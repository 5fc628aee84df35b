using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using SyviNia.Analyzer.Display;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// The web modules the analyzer publishes to: connection, status and permissions.
	/// </summary>
	public class WebModule : Module
	{
		/// <summary>
		/// The permissions a web module checks for each user or group, in the order they are shown.
		/// </summary>
		public static readonly string[] PermissionsList = new string[] {
			"Web Module", "Identify Users",
			"Report", "Report.Delete", "Report.Export", "Report.Permissions Column",
			"Dynamic Report", "Dynamic Report.Export",
			"Analysis", "Analysis.Further Analysis",
			"Organization Filter" };

		private WebModuleForm webForm;

		public WebModule()
		{
			localizer = Analyzer.GetLocalizer("Modules.Web");
			webForm = new WebModuleForm(this);
			Analyzer.Localize(webForm);
		}

		public override string GetName()
		{
			return "Web Module";
		}

		public override string GetDescription()
		{
			return "Connect to your Web Modules, publish reports and storages to them and control who may see what.";
		}

		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleWebModule"];
		}

		public override Image GetLargeImage()
		{
			return Properties.Resources.ModuleWebModule48;
		}

		public override ModuleForm GetModuleForm()
		{
			return webForm;
		}

		public override void Enter(Control host)
		{
			base.Enter(host);
			Trace.WriteLine("Web module dock entered.");
		}
	}
}
