using System;
using System.Xml.Serialization;
using SyviNia.Common;

namespace SyviNia.Loader.Formats.Schemas
{
    /// <summary>
    /// Layout for bank statement lines, built on MessageSchema. It has a currency icon and no
    /// NetAsq fields.
    /// </summary>
    [Serializable]
    [DisplayNameAttribute("Banking Details")]
    [ImageNameAttribute("Currency")]
    public class NetbankSchema : MessageSchema
    {
        /// <summary>
        /// Amounts are single-precision floats. About seven significant digits survive, so an
        /// amount such as 123456.78 can lose its cents, and summed totals can drift.
        /// </summary>
        private float debit = 0;
        private float credit = 0;
        private float balance = 0;

        public NetbankSchema() { }

        /// <summary>
        /// Cloning a bank record always throws.
        /// </summary>
        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Properties
        /// <summary>
        /// Amount of money taken out of the bank.
        /// </summary>
        [BasicAttribute]
        [CurrencyAttribute]
        [SummableAttribute]
        public float Debit
        {
            get { return this.debit; }
            set { this.debit = value; }
        }

        /// <summary>
        /// Amount of money put into the bank.
        /// </summary>
        [BasicAttribute]
        [CurrencyAttribute]
        [SummableAttribute]
        public float Credit
        {
            get { return this.credit; }
            set { this.credit = value; }
        }

        /// <summary>
        /// Total amount of money in the bank.
        /// </summary>
        [BasicAttribute]
        [CurrencyAttribute]
        [SummableAttribute]
        public float Balance
        {
            get { return this.balance; }
            set { this.balance = value; }
        }
        #endregion
    }
}
