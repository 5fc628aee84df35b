/*
 * Abstract base for Fortinet traffic schemas, adding source and destination endpoints, interface
 * names, service and status to the Fortinet header fields. Cloning follows the same pattern as the
 * other Fortinet bases: a subclass constructs its own instance and hands it to the protected
 * Clone, which runs the header copy first and then copies these fields.
 */
using System;
using System.Net;
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	[Serializable]
	[DisplayName("Fortinet Basic Traffic Overview")]
	public abstract class FortinetTrafficOverviewSchema : FortinetHeaderSchema, IFortinetSchema
	{
		private IPEndPoint src;
		private string src_int;
		private IPEndPoint dst;
		private string dst_int;
		private string service;
		private string status;

		#region Properties

		[Description("The source IP address and Port.")]
		[ImageName("Computer")]
		[DisplayName("Source")]
		public IPEndPoint Src
		{
			get { return src; }
			set { src = value; }
		}

		[DisplayName("Source Interface")]
		[Description("The name of the source interface.")]
		[Normalised]
		public string Src_int
		{
			get { return src_int; }
			set { src_int = value; }
		}

		[DisplayName("Destiantion")]
		[ImageName("Computer")]
		[Description("The destination IP address and Port.")]
		public IPEndPoint Dst
		{
			get { return dst; }
			set { dst = value; }
		}

		[DisplayName("Destination Interface")]
		[Description("The name of the destination interface.")]
		[Normalised]
		public string Dst_int
		{
			get { return dst_int; }
			set { dst_int = value; }
		}

		[DisplayName("Service")]
		[Description("The service of where the event or activity occurred.")]
		[Normalised]
		public string Service
		{
			get { return service; }
			set { service = value; }
		}

		[DisplayName("Status")]
		[Description("The status of the action the FortiGate unit took when the event occurred.")]
		[Normalised]
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		#endregion Properties

		public FortinetTrafficOverviewSchema()
		{
		}

		/// <summary>
		/// Src and Dst are copied as references, so the clone and the original share the same
		/// IPEndPoint objects. Changing an endpoint's address or port through either object is seen
		/// by both.
		/// </summary>
		protected object Clone(FortinetTrafficOverviewSchema cloned)
		{
			base.Clone(cloned);

			cloned.src = src;
			cloned.src_int = src_int;
			cloned.dst = dst;
			cloned.dst_int = dst_int;
			cloned.service = service;
			cloned.status = status;

			return cloned;
		}
	}
}
