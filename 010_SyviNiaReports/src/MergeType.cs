namespace SyviNia.Reports
{
	/// <summary>
	/// Describes the types of merge that analysis templates can use..
	/// </summary>
	public enum MergeType
	{
		/// <summary>
		/// All children will be put into one drilldown folder, named by the alias
		/// </summary>
		AliasMerge,
		/// <summary>
		/// Into a drilldown folder named by the value
		/// </summary>
		ValueMerge,
		/// <summary>
		/// Into one EqualityNode
		/// </summary>
		AggregateMerge
	}
}
