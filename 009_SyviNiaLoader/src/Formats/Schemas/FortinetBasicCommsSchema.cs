/*
 * Abstract base for Fortinet schemas that add group, protocol, kind and action strings to the
 * Fortinet header fields. A subclass creates its own instance and passes it to the protected
 * Clone, which first lets the header base copy its fields and then copies these four.
 */
using System;
	
using SyviNia.Common;
using SyviNia.Loader;

namespace SyviNia.Loader.Formats.Schemas
{
	// group=” “ prot=” “ kind=” “ action=status
	[Serializable]
	[DisplayName("Fortinet Basic Communications Overview")]
	public abstract class FortinetBasicCommsSchema : FortinetHeaderSchema, IFortinetSchema
	{
		private string group;
		private string proto;		
		private string kind;
		private string action;


		public FortinetBasicCommsSchema()
		{
		}

		/// <summary>
		/// Fills the instance the subclass already created and returns it. The order of the four
		/// assignments does not matter.
		/// </summary>
		protected object Clone(FortinetBasicCommsSchema cloned)
		{
			base.Clone(cloned);

			cloned.group = group;
			cloned.proto = proto;
			cloned.action = action;
			cloned.kind = kind;

			return cloned;
		}

		#region Properties

		[DisplayName("Group")]
		[Description("The name of the group creating the traffic.")]
		[Normalised]
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		[DisplayName("Protocol")]
		[Description("The protocol of the program that was used. The protocols are BitTorrent, eDonkey, Gnutella, Kazaa, Skype, or Winny.")]
		[Normalised]		
		public string Proto
		{
			get { return proto; }
			set { proto = value; }
		}

		[DisplayName("Kind")]
		[Description("The type of action taken by the user who is creating the traffic.")]
		[Normalised]	
		public string Kind
		{
			get { return kind; }
			set { kind = value; }
		}
		
		[DisplayName("Action")]
		[Description("The action the FortiGate unit took when the program occurred.")]
		[Normalised]	
		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		
		#endregion Properties
	}
}
