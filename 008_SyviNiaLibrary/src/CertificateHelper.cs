/*
 * Builds a short readable label for a certificate from the first attribute value of its subject
 * and issuer names.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace SyviNia.Library
{
	public static class CertificateHelper
	{
		public static string Describe( X509Certificate2 certificate )
		{
			string who = FriendlyNameFromDN( certificate.Subject );
			string by = FriendlyNameFromDN( certificate.Issuer );

			return string.Format( "{0} (issued by '{1}')", who, by );
		}

		public static string FriendlyNameFromDN( string dn )
		{
			try
			{
				// For "CN=Foo, O=Bar" this yields "Foo"; without a comma, Substring(0, -1) throws
				// and the catch returns dn unchanged.
				string result = dn.Substring( dn.IndexOf( '=' ) + 1 );
				result = result.Substring( 0, result.IndexOf( ',' ) );
				return result;
			}
			catch
			{
				// anything went wrong - return original string
				return dn;
			}
		}
	}
}
