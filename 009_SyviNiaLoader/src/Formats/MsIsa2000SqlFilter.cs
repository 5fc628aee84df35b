/*
 * Binds MSIsaFilter2000Schema to a SQL-based format derived from MsIsaSqlBase and gives the twelve
 * column names that make up its signature.
 */
using System;
using System.Data.SqlClient;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Resources;
using SyviNia.Loader.Inputs;
using SR = System.Reflection;

namespace SyviNia.Loader.Formats
{
    [Serializable]
    [FormatSchema(typeof(MSIsaFilter2000Schema))]
    public class MsIsa2000SqlFilter : MsIsaSqlBase
    {
        #region Data Members
        MSIsaFilter2000Schema current;
        #endregion

        #region Constructors
        public MsIsa2000SqlFilter()
        {
        }
        #endregion

        #region Methods
        protected override bool Parse(object[] fields)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new array on each read; the columns run from PFlogDate and PFlogTime through
        /// the addresses, protocol, parameters and flags to IPHeader and Payload.
        /// </summary>
        protected override string[] Signature
        {
            get { return new string[] { "PFlogDate", "PFlogTime", "SourceAddress", "DestinationAddress", "Protocol", "Param#1", "Param#2", "TcpFlags", "FilterRule", "Interface", "IPHeader", "Payload" }; }
        }

        public override object Current
        {
            get { return current; }
        }
        #endregion
    }
}
