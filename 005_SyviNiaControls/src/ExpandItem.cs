namespace SyviNia.Controls
{
	/// <summary>
	/// Data for one row. Setting its properties does not notify the owning view, so the caller
	/// repaints the view.
	/// </summary>
	public class ExpandItem
	{
		private string name;
		private string details;
		private int image;
		private int indent; // in image widths
		private bool expanded;
		private object data;
		/// <summary>
		/// Transparent makes ExpandView draw the details in the row's text colour.
		/// </summary>
		private System.Drawing.Color detailColor = System.Drawing.Color.Transparent;
	
		public ExpandItem(string name, string details, int image) : this(name, details, image, 0)
		{
		}

		public ExpandItem(string name, string details, int image, int indent)
		{
			// Names and details are limited to 4096 characters here only; the setters store values
			// as given.
			this.name = SyviNia.Library.StringSupport.Limit(name, 4096);
			this.details = SyviNia.Library.StringSupport.Limit(details, 4096);
			this.image = image;
			this.indent = indent;
		}

		public string Name
		{
			get {return this.name;}
			set {this.name = value;}
		}

		public string Details
		{
			get {return this.details;}
			set {this.details = value;}
		}

		public System.Drawing.Color DetailColor
		{
			get {return this.detailColor;}
			set {this.detailColor = value;}
		}

		public int Image
		{
			get {return this.image;}
			set {this.image = value;}		
		}

		public int Indent
		{
			get {return this.indent;}
			set {this.indent = value;}
		}

		public bool Expanded
		{
			get {return this.expanded;}
			set {this.expanded = value;}
		}

		public object Data
		{
			get {return this.data;}
			set {this.data = value;}
		}
	}
}
