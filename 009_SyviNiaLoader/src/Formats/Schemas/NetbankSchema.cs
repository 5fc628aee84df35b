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
        /// Amounts are doubles, so an amount such as 123456.78 keeps its cents.
        /// </summary>
        private double debit = 0;
        private double credit = 0;
        private double balance = 0;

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
        public double Debit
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
        public double Credit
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
        public double Balance
        {
            get { return this.balance; }
            set { this.balance = value; }
        }
        #endregion
    }
}
