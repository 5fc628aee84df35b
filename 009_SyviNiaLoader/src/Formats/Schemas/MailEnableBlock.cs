/*
 * Defines a schema type derived from EmailSchema that adds no fields or parsing of its own.
 */
using System;
using System.Windows.Forms;


namespace SyviNia.Loader.Formats.Schemas {
	public class MailEnableBlock : EmailSchema {

		#region ICloneable methods

		public override object Clone(){
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion // ICloneable methods

	}

}
