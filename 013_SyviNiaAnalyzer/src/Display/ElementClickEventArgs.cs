using System.Drawing.Drawing2D;

namespace SyviNia.Analyzer.Display
{
	// ElementClickEventArgs
	public class ElementClickEventArgs
	{
		//
		// Fields
		//
		private AnalyzerHeaderElement element;

		//
		// Constructors
		//
		public ElementClickEventArgs (AnalyzerHeaderElement element)
		{
			// Holds the element that was clicked so handlers can tell which toolbar entry raised
			// the event.
			this.element = element;
		}

		//
		// Properties
		//
		public AnalyzerHeaderElement Element
		{
			get {
				return this.element;
			}
		}
	}
}

namespace SyviNia.Analyzer.Display
{
	/// <summary>
	/// Handles a click on an element of the header bar.
	/// </summary>
	public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);

	/// <summary>
	/// How a header element is drawn: at rest, under the mouse, or pressed.
	/// </summary>
	public enum ElementState
	{
		Normal,
		Hover,
		Down
	}
}
