using Novell.Directory.Ldap;
using Novell.Directory.Ldap.Asn1;
using Novell.Directory.Ldap.Controls;

namespace SyviNia.Common.Ldap
{
	/// <summary>
	/// Implementation of the response of the Active Directory Paged results LDAPv3 control.
	///
	/// RFC2696, section 3, describes the response control of the paged results extension.
	/// 
	///    Object identifier: 1.2.840.113556.1.4.319
	///    Control Value: 
	///    
	///        realSearchControlValue ::= SEQUENCE { 
	///                size    INTEGER (0..maxInt), 
	///                -- the server may return the estimated number of entries
	///                
	///                cookie  OCTET STRING
	///                -- opaque cookie used by the client to track the search
	///        }
	/// </summary>

	public class ActiveDirectoryPageResultResponse : LdapControl
	{

		private int count;		// server provided estimate on number of entries.
		private sbyte[] cookie;		// opaque handle used by the client to manage the search on the server.

		/// <summary>
		/// Constructs a new object by decoding the values passed
		/// from the factory object.  The first item is the oid, the second item
		/// indicates if it is critical, the third item is the content of the
		/// value in ASN.1
		/// 
		/// The value holds the size estimate and the cookie, which are
		/// decoded into this control.
		///
		/// </summary>
		public ActiveDirectoryPageResultResponse(string oid, bool critical, sbyte[] values)
			: base(oid, critical, values)
		{

			// Anything other than an ASN.1 sequence in the value is rejected with an exception.
			Asn1Object dec = new LBERDecoder().decode(values);
			if ((dec == null) || !(dec is Asn1Sequence))
			{
				throw new System.Exception("Invalid LDAP response data " + "for PageResultControl: " + ((dec != null) ? dec.ToString() : "(null)"));
			}

			Asn1Sequence seq = (Asn1Sequence)dec;

			// Element 0 must be an INTEGER and element 1 an OCTET STRING; any other type fails the
			// cast here.
			count = ((Asn1Integer)seq.get_Renamed(0)).intValue();
			// An empty cookie marks the last page; the search loops stop when they read a
			// zero-length cookie.
			cookie = ((Asn1OctetString)seq.get_Renamed(1)).byteValue();

		}

		/// <summary>
		/// Gets the server estimate on the number of entries in the result set.
		/// </summary>
		public int Count
		{
			get
			{
				return count;
			}
		}

		/// <summary>
		/// Gets the cookie returned by the server for the paged result set.
		/// Used to keep subsequent requests in synch.
		/// </summary>
		public sbyte[] Cookie
		{
			get
			{
				return cookie;
			}
		}
	}
}
