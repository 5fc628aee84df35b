/*
 * Adds an identifier, a classification and a long size to EmailSchema, and supplies a Clone that
 * returns a separate MAILSweeperSchema carrying the same values.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("MAILSweeper")]
    public class MAILSweeperSchema : EmailSchema, ICloneable
    {
        private String id = "";
        private String classification = "";
        private long size = 0;

        public override object Clone()
        {
            MAILSweeperSchema sc = new MAILSweeperSchema();
            // The base helper copies the inherited email values into sc before the three own
            // values are set. Id goes through its setter and the other two through fields, which
            // has the same effect because the setter only assigns.
            Clone(sc);
            sc.Id = id;
            sc.classification = classification;
            sc.size = size;

            return sc;
        }

        [DisplayName("ID")]
        [ImageName("Id")]
        [Description("Unique identifier for the record.")]
        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        [Normalised]
        [Basic]
        [ImageName("Category")]
        [Description("The grouping the record was assigned to.")]
        public String Classification
        {
            get { return classification; }
            set { classification = value; }
        }

        [Summable]
        [ByteSize]
        [Basic]
        public long Size
        {
            get { return size; }
            set { size = value; }
        }
    }
}
