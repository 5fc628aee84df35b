/*
 * Word document that passes all its constructor arguments to WordDocument and only changes the
 * table-of-contents heading, read from the "Documents" localizer's TableOfContents string.
 */
using System.Drawing;
using SyviNia.Library.Documents;

namespace SyviNia.Analyzer.Classes.Documents
{
	public class AnalyzerWordDocument : WordDocument
	{
		public AnalyzerWordDocument(string title, string filename, string styleFile, System.Drawing.Image background) : base(title, filename, 
			styleFile, background)
		{
		}

		protected override string StringTableOfContents
		{
			get { return Analyzer.GetLocalizer("Documents").GetString("TableOfContents"); }
		}
	}
}
