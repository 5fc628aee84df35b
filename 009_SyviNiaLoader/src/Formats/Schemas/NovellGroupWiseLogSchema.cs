#region Using Directives

using System;

using SyviNia.Library;
using SyviNia.Common;

#endregion

namespace SyviNia.Loader.Formats.Schemas {
	/// <summary>
	/// A schema for parsing the log format of Novell GroupWise.
	/// </summary>
	[Serializable]
    [DisplayName("GroupWise Log")]
	public class NovellGroupWiseLogSchema : UserSchema, ICloneable {
		#region Fields (18) 

        /// <summary>
        /// Only Direction, Subject, DestName and Size have display metadata. The numbered fields
        /// carry the position names shown in their display names.
        /// </summary>
        private string direction = "";
        private string subject = "";
        private string destName = "";
        /// <summary>
        /// Size is a long because it is marked Summable and ByteSize. Totals over many records can
        /// exceed the int range, for example 3,000,000 records of 1,000 bytes each total
        /// 3,000,000,000.
        /// </summary>
        private long size;
        /// <summary>
        /// The numbered fields keep the numbers used in their display names. Numbers with no field
        /// here are not stored by this schema.
        /// </summary>
        private string field4 = "";
        private string field5 = "";
        private string field6 = "";
        private string field7 = "";
        private string field8 = "";
        private string field10 = "";
        private string field12 = "";
        private string field13 = "";
        private string field14 = "";
        private string field15 = "";
        /// <summary>
        /// These numbered values are longs that default to 0. Unlike Size they are not marked
        /// Summable, so they are not totalled.
        /// </summary>
        private long field17;
        private long field18;
        private long field20;
        private string field21 = "";

		#endregion Fields 

		#region Constructors 

		/// <summary>
		/// Constructs a default instance of the <see cref="NovellGroupWiseLogSchema"/> class.
		/// </summary>
		public NovellGroupWiseLogSchema() {}

		#endregion Constructors 

		#region Methods 

        /// <summary>
        /// Every field declared above must appear in this list. A field left out keeps its default
        /// value in the clone, with no error raised.
        /// </summary>
        public override object Clone()
		{
			NovellGroupWiseLogSchema schema = new NovellGroupWiseLogSchema();
			// Base state is copied before this type's fields so both parts of the record end up in
			// the same new instance.
			Clone(schema);
			schema.direction = this.direction;
			schema.subject = this.subject;
			schema.destName = this.destName;
			schema.size = this.size;
			schema.field4 = this.field4;
			schema.field5 = this.field5;
			schema.field6 = this.field6;
			schema.field7 = this.field7;
			schema.field8 = this.field8;
			schema.field10 = this.field10;
			schema.field12 = this.field12;
			schema.field13 = this.field13;
			schema.field14 = this.field14;
			schema.field15 = this.field15;
			schema.field17 = this.field17;
			schema.field18 = this.field18;
			schema.field20 = this.field20;
			schema.field21 = this.field21;
			
			return schema;
		}

		#endregion Methods 

		#region Properties 

		/// <summary>
		/// Gets or sets the <see cref="direction"/> property.
		/// </summary>
		/// <value>The value of <see cref="direction"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [ImageName("Direction")]
		[Description("Direction of the traffic logged.")]
		public string Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="subject"/> property.
		/// </summary>
		/// <value>The value of <see cref="subject"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [ImageName("Subject")]
		[Description("The subject field of the logged traffic")]
		public string Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="destName"/> property.
		/// </summary>
		/// <value>The value of <see cref="destName"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Basic]
		[Normalised]
        [DisplayName("Destination Name")]
        [ImageName("Computer")]
		[Description("The destination of the logged traffic")]
		public string DestName
		{
			get { return this.destName; }
			set { this.destName = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="size"/> property.
		/// </summary>
		/// <value>The value of <see cref="size"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
		[Basic]
		[Summable]
		[ByteSize]
		public long Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field4"/> property.
		/// </summary>
		/// <value>The value of <see cref="field4"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 04")]
		public string Field4
		{
			get { return this.field4; }
			set { this.field4 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field5"/> property.
		/// </summary>
		/// <value>The value of <see cref="field5"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 05")]
		public string Field5
		{
			get { return this.field5; }
			set { this.field5 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field6"/> property.
		/// </summary>
		/// <value>The value of <see cref="field6"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 06")]
		public string Field6
		{
			get { return this.field6; }
			set { this.field6 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field7"/> property.
		/// </summary>
		/// <value>The value of <see cref="field7"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 07")]
		public string Field7
		{
			get { return this.field7; }
			set { this.field7 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field8"/> property.
		/// </summary>
		/// <value>The value of <see cref="field8"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 08")]
		public string Field8
		{
			get { return this.field8; }
			set { this.field8 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field10"/> property.
		/// </summary>
		/// <value>The value of <see cref="field10"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 10")]
		public string Field10
		{
			get { return this.field10; }
			set { this.field10 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field12"/> property.
		/// </summary>
		/// <value>The value of <see cref="field12"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 12")]
		public string Field12
		{
			get { return this.field12; }
			set { this.field12 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field13"/> property.
		/// </summary>
		/// <value>The value of <see cref="field13"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 13")]
		public string Field13
		{
			get { return this.field13; }
			set { this.field13 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field14"/> property.
		/// </summary>
		/// <value>The value of <see cref="field14"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 14")]
		public string Field14
		{
			get { return this.field14; }
			set { this.field14 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field15"/> property.
		/// </summary>
		/// <value>The value of <see cref="field15"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
		[Normalised]
        [DisplayName("Unknown Field 15")]
		public string Field15
		{
			get { return this.field15; }
			set { this.field15 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field17"/> property.
		/// </summary>
		/// <value>The value of <see cref="field17"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [DisplayName("Unknown Field 17")]
		public long Field17
		{
			get { return this.field17; }
			set { this.field17 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field18"/> property.
		/// </summary>
		/// <value>The value of <see cref="field18"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [DisplayName("Unknown Field 18")]
		public long Field18
		{
			get { return this.field18; }
			set { this.field18 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field20"/> property.
		/// </summary>
		/// <value>The value of <see cref="field20"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>0</c>.</para>
		/// </remarks>
        [DisplayName("Unknown Field 20")]
		public long Field20
		{
			get { return this.field20; }
			set { this.field20 = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="field21"/> property.
		/// </summary>
		/// <value>The value of <see cref="field21"/>.</value>
		/// <remarks>
		/// <para>Default value is <c>""</c>.</para>
		/// </remarks>
        [DisplayName("Unknown Field 21")]
		public string Field21
		{
			get { return this.field21; }
			set { this.field21 = value; }
		}

		#endregion Properties 
	}
}
