/*
 * Extends MessageSchema for security log entries, describing an attack by name, protocol, source
 * and destination endpoints, source MAC address, interface, priority and log category. Endpoints
 * are stored as IPEndPoint so each keeps its address and port together. Every property stores and
 * returns the assigned value unchanged.
 */
using System;
using System.Net;

using SyviNia.Common;
using SyviNia.Library;
using SyviNia.Loader.Properties;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Provides a schema for the Security log type of Service Gateway 4.5.
	/// </summary>
	[Serializable, DisplayName("SGOS v4.5 Security")]
	public class ServgateSecuritySchema : MessageSchema
	{
		private string id = "";
		private string firewall = "";
		private int priority;
		private string attack = "";
		private string protocol = "";
		/// <summary>
		/// Both endpoints start as new IPEndPoint objects on IPHelper.Blank with port 0, so Source
		/// and Destination are non-null before the setters run, and each instance gets its own pair
		/// of endpoint objects.
		/// </summary>
		private System.Net.IPEndPoint source = new IPEndPoint(IPHelper.Blank, 0);
		private System.Net.IPEndPoint destination = new IPEndPoint(IPHelper.Blank, 0);
		private string sourceMac = "";
		/// <summary>
		/// Named iface because interface is a C# keyword; the property exposes it as Interface.
		/// </summary>
		private string iface = "";
		private int logCategory;
		/// <summary>
		/// Name is Basic and Normalised but has no image name, unlike the other text properties
		/// here.
		/// </summary>
		private string name = "";

		public override object Clone()
		{
			return null;
		}

		[Normalised, ImageName("Id")]
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		[Normalised, ImageName("Device")]
		public string Firewall
		{
			get { return firewall; }
			set { firewall = value; }
		}

		[ImageName("Priority")]
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		[Basic, Normalised, ImageName("IDP")]
		public string Attack
		{
			get { return attack; }
			set { attack = value; }
		}

		[Normalised, ImageName("Protocol")]
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}

		[Basic, ImageName("Computer")]
		public System.Net.IPEndPoint Source
		{
			get { return source; }
			set { source = value; }
		}

		[Basic, ImageName("Computer")]
		public System.Net.IPEndPoint Destination
		{
			get { return destination; }
			set { destination = value; }
		}

		[Normalised, DisplayName("Source MAC"), ImageName("NetworkCard")]
		public string SourceMac
		{
			get { return sourceMac; }
			set { sourceMac = value; }
		}

		[Normalised, ImageName("NetworkCard")]
		public string Interface
		{
			get { return iface; }
			set { iface = value; }
		}

		[DisplayName("Log Category"), ImageName("Category")]
		public int LogCategory
		{
			get { return logCategory; }
			set { logCategory = value; }
		}
		
		[Basic, Normalised]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
