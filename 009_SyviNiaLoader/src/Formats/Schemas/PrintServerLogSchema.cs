#region Using Directives

using System;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas {
	/// <summary>
	/// A schema for parsing the log format of Microsoft Windows Print Server software 
	/// processing print requests.
	/// </summary>
	[Serializable]
	[ImageName("Printer")]
    [DisplayName("Print Server Log")]
	public class PrintServerLogSchema : MessageSchema, ICloneable {
		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="PrintServerLogSchema"/> class.
		/// </summary>
		public PrintServerLogSchema() {}

		#endregion Constructors 

		#region Methods

        public override object Clone()
		{
			// The fields declared in this class are copied into the new instance before the base
			// Clone runs.
			PrintServerLogSchema schema = new PrintServerLogSchema();
			schema.jobOwner = this.jobOwner;
			schema.printerName = this.printerName;
			schema.duration = this.duration;
			schema.pages = this.pages;
			schema.size = this.size;
			schema.completitionCode = this.completitionCode;
			schema.jobName = this.jobName;
			
			// The value returned by the base Clone(schema) is passed straight back to the caller,
			// not the local reference.
			return Clone(schema);
		}

		#endregion

		#region Fields

		private string jobOwner = "";
		private string printerName = "";
		/// <summary>
		/// Duration is a TimeSpan marked Summable, so durations add up across jobs. It defaults to
		/// TimeSpan.Zero.
		/// </summary>
		private TimeSpan duration = TimeSpan.Zero;
		/// <summary>
		/// Pages and Size are longs so that summed totals over many jobs stay within range.
		/// </summary>
		private long pages;
		private long size;
		private string completitionCode = "";
		private string jobName = "";

		#endregion

		#region Properties 

		/// <summary>
		/// Gets or sets the print job information, held in the <see cref="Message"/> property.
		/// </summary>
		[Normalised]
        [DisplayName("PDL")]
		[ImageName("Message")]
		[Description("Information about the print job.")]
		public string PDL
		{
			// PDL has no field of its own. It reads and writes the inherited Message property, so
			// setting either one changes both.
			get { return this.Message; }
			set { this.Message = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="jobOwner"/> property.
		/// </summary>
		/// <value>The value of <see cref="jobOwner"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
		[DisplayName("Job Owner")]
        [ImageName("User")]
		[Description("Who created the print job.")]
		public string JobOwner
		{
			get { return this.jobOwner; }
			set { this.jobOwner = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="printerName"/> property.
		/// </summary>
		/// <value>The value of <see cref="printerName"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [DisplayName("Printer Name")]
        [ImageName("Printer")]
		[Description("Which printer the job was sent to.")]
		public string PrinterName
		{
			get { return this.printerName; }
			set { this.printerName = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="duration"/> property.
		/// </summary>
		/// <value>The value of <see cref="duration"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>TimeSpan.Zero</c>.</para>
		/// </remarks>
        [Basic]
        [Summable]
		[Description("When the job finished.")]
		public TimeSpan Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="pages"/> property.
		/// </summary>
		/// <value>The value of <see cref="pages"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
		[Summable]
		[Basic]
        [Description("The number of pages printed.")]
		public long Pages
		{
			get { return this.pages; }
			set { this.pages = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="size"/> property.
		/// </summary>
		/// <value>The value of <see cref="size"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [Summable]
		[ByteSize]
        [Basic]
		[DisplayName("Job Size")]
		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="completitionCode"/> property.
		/// </summary>
		/// <value>The value of <see cref="completitionCode"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
		[DisplayName("Completition Code")]
		[ImageName("Success")]
		[Description("Shows if the job was completed.")]
		public string CompletitionCode
		{
			get { return this.completitionCode; }
			set { this.completitionCode = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="jobName"/> property.
		/// </summary>
		/// <value>The value of <see cref="jobName"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
		[DisplayName("Job Name")]
		[ImageName("Id")]
        [Description("The name of the job.")]
		public string JobName
		{
			get { return this.jobName; }
			set { this.jobName = value; }
		}

		#endregion Properties 
	}
}
