/*
 * Extends EmailSchema with four values from a MAILSweeper msw record: an error code, a
 * classification, a size and a policy name. Each property is a plain accessor over a field that
 * starts at zero or empty text.
 */
using System;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// A class that defines the format of a MAILSweeper msw
    /// </summary>
    [Serializable]
    [DisplayName("MAILSweeper MSW")]
    public class MAILSweeperMSWSchema : EmailSchema
    {
        /// <summary>
        /// Starts at 0, so an unset code reads the same as a logged code of 0.
        /// </summary>
        private int errorCode = 0;
        private String classification = "";
        /// <summary>
        /// Int64, so byte counts above 2,147,483,647 still fit. Size carries ByteSize and Summable,
        /// while ErrorCode carries neither.
        /// </summary>
        private Int64 size = 0;
        private String policy = "";

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MAILSweeperMSWSchema()
        {
        }

        [DisplayName("Error Code")]
        [ImageName("Error")]
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        [Normalised]
        [DisplayName("Classification")]
        [ImageName("Category")]
        public String Classification
        {
            get { return classification; }
            set { classification = value; }
        }

        [ByteSize]
        [Summable]
        [DisplayName("Size")]
        public Int64 Size
        {
            get { return size; }
            set { size = value; }
        }

        [Normalised]
        [DisplayName("Policy")]
        [ImageName("Policy")]
        public String Policy
        {
            get { return policy; }
            set { policy = value; }
        }
    }
}
