using System;
using Novell.Directory.Ldap;
using Novell.Directory.Ldap.Utilclass;
using Novell.Directory.Ldap.Asn1;
using Novell.Directory.Ldap.Controls;

namespace SyviNia.Common.Ldap
{
	/// <summary>
	/// Implementation of Active Directory Paged results LDAPv3 control.
	/// 
	/// RFC2696, section 2, describes the request control of the paged results extension. 
	/// 
	/// Object identifier: 1.2.840.113556.1.4.319 Criticality: true
	/// 
	/// Control Value: 
	/// 
	///	A sequence holding the requested page size and the cookie
	/// returned by the server for the previous page.
	/// </summary>
	public class ActiveDirectoryPageResultControl : LdapControl
	{

		/// <summary> Object identifiers used on the Ldap Controls for
		/// paged results
		/// </summary>
		public static readonly string RequestOID = "1.2.840.113556.1.4.319";
		/// <summary>
		/// The response shares the request's OID, so the class registered under it is what the
		/// library builds for response controls.
		/// </summary>
		public static readonly string ResponseOID = "1.2.840.113556.1.4.319";

		static ActiveDirectoryPageResultControl()
		{
			// Register the response extension class.
			try
			{
				// If registration fails, responses stay plain LdapControl objects, so the search
				// loops never see a new cookie and stop after one page.
				LdapControl.register(ResponseOID,
					  System.Type.GetType("SyviNia.Common.Ldap.ActiveDirectoryPageResultResponse"));
			}
			catch (Exception)
			{
				// Ignore - If the loader did not and the app did not load it
				// it is not available.
			}
		}
		private int count;
		private sbyte[] cookie;

		/// <summary>
		/// Create the control, used when sending a paged results search off to the server.
		/// </summary>
		public ActiveDirectoryPageResultControl(int count, sbyte[] cookie) : base(ActiveDirectoryPageResultControl.RequestOID, true, null)
		{
			// Count is set first: BuildRequest returns early while cookie is still null, so the
			// value is encoded once, when Cookie is assigned.
			Count = count;
			Cookie = cookie;
		}

		/// <summary>
		/// Gets the size of the page (in number of entries) that will be send by the server.
		/// </summary>
		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				this.count = value;
				BuildRequest();
			}
		}

		/// <summary>
		/// Gets or sets the cookie that will be used to identify the entries to return.
		/// </summary>
		public sbyte[] Cookie
		{
			get
			{
				return cookie;
			}
			set
			{
				this.cookie = value;
				BuildRequest();
			}
		}

		/// <summary>
		/// Build the ASN.1 object based on the page size and cookie
		/// </summary>
		private void BuildRequest()
		{
			// While there is no cookie nothing is encoded; an empty array is encoded and asks for
			// the first page.
			if (cookie == null)
			{
				return;
			}

			Asn1Sequence seq = new Asn1Sequence();

			// Order must match the control's SEQUENCE: page size first, then cookie.
			seq.add(new Asn1Integer(count));
			seq.add(new Asn1OctetString(cookie));

			setValue(seq.getEncoding(new LBEREncoder()));
		}
	}
}
