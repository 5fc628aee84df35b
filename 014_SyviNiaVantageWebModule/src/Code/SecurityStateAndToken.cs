/*
 * Declares the transfer direction (upload or download) and transfer mechanism (web service, data
 * port or file share) enumerations, each numbered from zero in declaration order.
 */
using System.Xml.Serialization;
using System.Web.UI.WebControls;
using System.Security.Cryptography.X509Certificates;

using SyviNia.Common;
using SyviNia.Library;

using SyviNia.Vantage.WebModule.Controls;

namespace SyviNia.Vantage.WebModule.Code
{
	public enum TransferDirection
	{
		#region Enumeration items
		Upload,
		Download
		#endregion
	}

	public enum TransferMechanism
	{
		#region Enumeration items
		WebService,
		DataPort,
		FileShare
		#endregion
	}
}
