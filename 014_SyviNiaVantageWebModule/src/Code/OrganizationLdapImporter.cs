using System;



using System.Security.Cryptography;

using SyviNia.Library;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// When the webmodule is loaded it can run auxiliary methods. This class will pull information from organizations ldap servers and import that information.
	/// </summary>
	[Obsolete("Webmodule no longer performs its own import")]
	public class OrganizationLdapImporter
	{

	}
}
