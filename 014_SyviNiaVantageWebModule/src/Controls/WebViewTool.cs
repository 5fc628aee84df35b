using System.Collections.Generic;

using System.ComponentModel;

using System.Xml.Serialization;

namespace SyviNia.Vantage.WebModule.Controls
{
	/// <summary>
	/// This class keeps track of an individual tools details, the callback required to process it once executed, and any sub-tools that may want to be included. It performs no work itself, it is purely a data container to allow the WebView object to manage the rendering and callbacks of this class.
	/// </summary>
	public class WebViewTool
	{
		/// <summary>
		/// The name of this tool, as it will appear in the output, e.g. Details
		/// </summary>
		private string name;

		/// <summary>
		/// The description of the tool, as it will appear in the output, e.g. Show Details
		/// </summary>
		private string description;

		/// <summary>
		/// The value that will be passed to the callback when this tools is clicked
		/// </summary>
		private string param;

		/// <summary>
		/// The display that will be shown in the output when this tool is used. Only valid at the root level tool.
		/// </summary>
		private string display;

		/// <summary>
		/// An image to be displayed with this tool instead of the name. Tools can be displayed as images, text and images or combined images.
		/// </summary>
		private string image;

		/// <summary>
		/// The callback that will be performed when this tool is used.
		/// </summary>
		private WebViewToolDelegate callback;

		/// <summary>
		/// A message to be presented to the user when they activate this tool (and optionally any sub-tools). This way you can enforce confirmation for counter-intuitive or destructive operations.
		/// </summary>
		private string confirmText;

		/// <summary>
		/// Custom JavaScript to be invoked when this tool (parent or child) is activated.
		/// </summary>
		private string javascript;

		/// <summary>
		/// Any sub tools that are contained in this tool
		/// </summary>
		private List<WebViewTool> children = new List<WebViewTool>();

		/// <summary>
		/// Any sub tools that are contained in this tool
		/// </summary>
		public List<WebViewTool> Children
		{
			// The list is created with the tool and never replaced, so callers add sub-tools
			// straight into it.
			get { return children; }
		}

		/// <summary>
		/// Create a new WebViewTool, with no callback or confirmation text
		/// </summary>
		/// <param name="name">the name (won't appear in output)</param>
		/// <param name="param">a parameter the will be provide to the WebView vai the callback</param>
		/// <param name="display">the text that will appear in the output for the tool</param>
		/// <param name="description">the descriptive text to be presented to the browser for a tooltip on mouse over</param>
		/// <param name="image">an optional image url to use instead of the string display</param>
		public WebViewTool(string name, string param, string display, string description, string image)
			: this(name, param, display, description, image, null, null, null)
		{
		}

		/// <summary>
		/// Create a new WebViewTool, with a callback but no confirmation text
		/// </summary>
		/// <param name="name">the name (won't appear in output)</param>
		/// <param name="param">a parameter the will be provide to the WebView vai the callback</param>
		/// <param name="display">the text that will appear in the output for the tool</param>
		/// <param name="description">the descriptive text to be presented to the browser for a tooltip on mouse over</param>
		/// <param name="image">an optional image url to use instead of the string display</param>
		/// <param name="callback">the function to perform when this tool is clicked</param>
		public WebViewTool(string name, string param, string display, string description, string image, WebViewToolDelegate callback)
			: this(name, param, display, description, image, callback, null, null)
		{
		}

		/// <summary>
		/// Create a new WebViewTool, with a callback and confirmation text
		/// </summary>
		/// <param name="name">the name (won't appear in output)</param>
		/// <param name="param">a parameter the will be provide to the WebView vai the callback</param>
		/// <param name="display">the text that will appear in the output for the tool</param>
		/// <param name="description">the descriptive text to be presented to the browser for a tooltip on mouse over</param>
		/// <param name="image">an optional image url to use instead of the string display</param>
		/// <param name="callback">the function to perform when this tool is clicked</param>
		/// <param name="confirmText">some text to present to the user to confirm the tool click, before committing the action</param>
		public WebViewTool(string name, string param, string display, string description, string image, WebViewToolDelegate callback, string confirmText)
			: this(name, param, display, description, image, callback, confirmText, null)
		{
		}

		/// <summary>
		/// Create a new WebViewTool, with a callback and confirmation text and custom javascript function
		/// </summary>
		/// <param name="name">the name (won't appear in output)</param>
		/// <param name="param">a parameter the will be provide to the WebView vai the callback</param>
		/// <param name="display">the text that will appear in the output for the tool</param>
		/// <param name="description">the descriptive text to be presented to the browser for a tooltip on mouse over</param>
		/// <param name="image">an optional image url to use instead of the string display</param>
		/// <param name="callback">the function to perform when this tool is clicked</param>
		/// <param name="confirmText">some text to present to the user to confirm the tool click, before committing the action</param>
		/// <param name="javascript">custom JavaScript to be activated to cause specific behaviour from the tool</param>
		public WebViewTool(string name, string param, string display, string description, string image, WebViewToolDelegate callback, string confirmText, string javascript)
		{
			// Values are stored as given; none is checked, so any may be null and the renderer
			// must allow for that.
			this.name = name;
			this.description = description;
			this.param = param;
			this.display = display;
			this.image = image;
			this.callback = callback;
			this.confirmText = confirmText;
			this.javascript = javascript;
		}

		/// <summary>
		/// Retrieve the name of this tool (not likely to be used)
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The description of this tool (used as tooltip for html rendering)
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// The parameter that will be provided when this tool is clicked
		/// </summary>
		public string Param
		{
			get { return param; }
		}

		/// <summary>
		/// What renders in the output for a root level tool
		/// </summary>
		public string Display
		{
			get { return display; }
		}

		/// <summary>
		/// Optional image url for this tool
		/// </summary>
		public string Image
		{
			get { return image; }
		}

		/// <summary>
		/// The function called when this tool (while having no children of its own) is activated
		/// </summary>
		public WebViewToolDelegate Callback
		{
			// Only relevant for a tool without children; a tool with children acts as a container
			// for them.
			get { return callback; }
		}

		/// <summary>
		/// A string asking the user to confirm the user intent to proceed
		/// </summary>
		public string ConfirmText
		{
			get { return confirmText; }
		}

		/// <summary>
		/// Custom JavaScript that will be invoked when this tool is activated. The javascript, if provided, will override the confirmText and perform a javascript confirm invocation instead.
		/// </summary>
		public string Javascript
		{
			// When set, this takes precedence over ConfirmText in how the tool asks for
			// confirmation.
			get { return javascript; }
		}

	}
}
