using System;
using System.Collections;

using SyviNia.Library;

namespace SyviNia.Common
{
	/// <summary>
	/// A typed list of subnets, as held by a SubnetAliasEntry.
	/// </summary>
	[Serializable]
	public class SubnetCollection : CollectionBase
	{
		public int Add(Subnet subnet)
		{
			return List.Add(subnet);
		}

		public bool Contains(Subnet subnet)
		{
			return List.Contains(subnet);
		}

		public Subnet this[int index]
		{
			get
			{
				return (Subnet)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
	}
}
