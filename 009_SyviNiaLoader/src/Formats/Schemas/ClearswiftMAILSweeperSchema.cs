namespace SyviNia.Loader.Formats.Schemas {
    using System;

    using SyviNia.Common;

    /// <summary>
    /// Schema for Clearswift MAILSweeper logs
    /// </summary>
    [Serializable]
    [DisplayName("Clearswift MAILSweeper")]
    public class ClearswiftMAILSweeperSchema : EmailSchema, ICloneable {
        /// <summary>
        /// Empty strings and a zero size are the defaults when a line omits these fields.
        /// </summary>
        private string id = "";
        private string classification = "";
        private long size = 0;

        public ClearswiftMAILSweeperSchema() {
        }

        /// <summary>
        /// Returns a copy of the object
        /// </summary>
        /// <returns></returns>
        public override object Clone() {
            // The base Clone(clon) copies the inherited fields first; only the fields declared
            // here are copied after it.
            ClearswiftMAILSweeperSchema clon = new ClearswiftMAILSweeperSchema();
            this.Clone(clon);
            // Id goes through its setter while the others are assigned directly; both store the
            // same value.
            clon.Id = this.id;
            clon.classification = this.classification;
            clon.size = this.size;
            return clon;
        }

        /// <summary>
        /// The ID associated with the hit data.
        /// </summary>
        [Message, DisplayName("ID"), ImageName("Id"),
        Description("The ID associated with the hit data.")]
        public string Id {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The grouping the record was assigned to.
        /// </summary>
        [Basic, Normalised, ImageName("Category"),
        Description("The grouping the record was assigned to.")]
        public string Classification {
            get { return classification; }
            set { classification = value; }
        }

        /// <summary>
        /// Summable and ByteSize let reports total this field and show it as a byte count, so it
        /// must stay numeric.
        /// </summary>
        [Summable, ByteSize, Basic]
        public long Size {
            get { return size; }
            set { size = value; }
        }
    }
}
