using System;

namespace SyviNia.Analyzer
{
	/// <summary>State of a task in the task manager.</summary>
	public enum TaskState
	{
		Pending,
		Running,
		Stopping,
		Stopped
	}

	/// <summary>How a report is split when it is published to the web module.</summary>
	public enum PublishMode
	{
		Single,
		PerUser,
		PerManager,
		PerGroup,
		Custom
	}

	/// <summary>Which records a storage purge removes.</summary>
	public enum StoragePurgeMode
	{
		All,
		Before,
		After,
		Range,
		Relative
	}

	/// <summary>How the date range of a report collation is given.</summary>
	public enum CollationRangeMode
	{
		Absolute,
		Relative
	}

	/// <summary>The kind of values an alias matches.</summary>
	public enum AliasType
	{
		String,
		Subnet
	}

	/// <summary>Kinds of problems the alias troubleshooter reports.</summary>
	public enum AliasProblemType
	{
		Exact,
		Partial,
		Superfluous
	}

	/// <summary>Kinds of problems the profile troubleshooter reports.</summary>
	public enum ProfileProblemType
	{
		Exact,
		Partial,
		SuperfluousInclude,
		SuperfluousExclude,
		OverridingExclude
	}

	/// <summary>How a value matched a profile.</summary>
	public enum ProfileMatchType
	{
		Match_Exact,
		Match_Partial,
		Matched_Include,
		Matched_Exclude,
		Intrusive_Include
	}

	public enum IncludeExclude
	{
		Include,
		Exclude
	}

	/// <summary>Where an analysis comes from.</summary>
	public enum AnalysisType
	{
		Adhoc,
		Template,
		Manual,
		// The analysis wizard names a storage analysis Manual, the summary module Datastore.
		Datastore = Manual
	}

	public enum FieldSelectionView
	{
		Fields,
		Summaries
	}

	public enum WebModuleUpdateStatus
	{
		None,
		Disabled,
		Searching,
		UpToDate,
		Available,
		Error
	}

	public enum WebModuleAuthMode
	{
		Credential,
		Certificate
	}

	public enum OrganizationTreeMode
	{
		All,
		Hierarchy,
		Grouping,
		Ungrouped,
		ManagersOnly
	}
}

namespace SyviNia.Analyzer.Display
{
	public enum ReportViewMode
	{
		Tiles,
		DetailedList,
		CollapsedTiles
	}

	[Flags]
	public enum OrganizationBrowseFlags
	{
		Normal = 0,
		Multiselect = 1,
		UsersOnly = 2
	}
}

namespace SyviNia.Analyzer.Classes.Tasks
{
	/// <summary>The output formats of a report; several may be chosen at once.</summary>
	[Flags]
	public enum ReportFormat
	{
		None = 0,
		MHT = 1,
		LooseHtml = 2,
		Word = 4,
		Text = 8,
		CSV = 16,
		PDF = 32,
		XML = 64
	}
}
