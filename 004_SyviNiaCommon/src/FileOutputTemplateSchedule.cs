/*
 * Adds file output settings to a template schedule: a target folder, a file name, and whether the
 * name is date-prefixed. Subclasses supply these through the protected constructor, and they stay
 * read-only afterwards.
 */
using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// A template schedule whose output is written to a file
	/// </summary>
	public abstract class FileOutputTemplateSchedule : TemplateSchedule
	{
		private string outputFolder;
		public string OutputFolder { get { return outputFolder; } }

		private string outputName;
		public string OutputName { get { return outputName; } }

		private bool datePrefixed;
		public bool DatePrefixed { get { return datePrefixed; } }

		protected FileOutputTemplateSchedule (string scheduleID, TemplateID templateID, string outputFolder, string outputName, bool datePrefixed) :
			base (scheduleID, templateID)
		{
			this.outputFolder = outputFolder;
			this.outputName = outputName;
			this.datePrefixed = datePrefixed;
		}
	}
}
