/*
 * Keeps process-wide static registries of analysis templates, comparison analysis templates,
 * comparison report templates, summary and trend report templates, their outputs and alias groups.
 * Add methods append to these registries, and Get methods scan them in insertion order for the
 * first ID match. CreateComparisonAT turns a comparison report template into an analysis template
 * tree one level at a time, and each usable level becomes a query node with an optional
 * Alias-wrapped key column, aggregate columns, an ordering and a bar chart. Other helpers clone
 * templates while AND-joining filters, and format values and expressions as strings. Smaller types
 * map URL substrings to profile names, compare match items by position, and describe merge columns
 * and merge inputs.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Charts;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Library;

namespace SyviNia.Reports
{
	/// <summary>
	/// GlobalObject holds the templates, reports and alias groups shared across the application.
	/// </summary>
	public class GlobalObject
 	{
		public static string Organization = "<Organization>";
		// these variables are static and shared, i.e they are not thread-specific 
		static AnalysisTemplates analysisTemplates = new AnalysisTemplates();
		/// <summary>
		/// Analysis templates generated from comparison report templates. GetAnalysisTemplate
		/// searches these after analysisTemplates. Only a getter is exposed, so the collection
		/// object cannot be replaced, but AddComparisonAT can still add to it.
		/// </summary>
		static AnalysisTemplates comparisonATs = new AnalysisTemplates();
		static ComparisonReportTemplates comparisonReportTemplates = new ComparisonReportTemplates();
		static Analyses analyses = new Analyses();
		static SummaryReportTemplates summaryReportTemplates = new SummaryReportTemplates();
		static SummaryReports summaryReports = new SummaryReports();
		static ArrayList analysisSchedules = new ArrayList();
		static ArrayList executedAnalysisSchedules = new ArrayList();
		static TrendReportTemplates trendReportTemplates = new TrendReportTemplates();
		static TrendReports trendReports = new TrendReports();
		/// <summary>
		/// Untyped list. GetAliasGroup casts every element to AliasGroup, so it relies on
		/// AddAliasGroup being the only way entries get in.
		/// </summary>
		static ArrayList aliasGroups = new ArrayList();

		/// <summary>
		/// The setter swaps the whole shared collection, so every later lookup through
		/// GetAnalysisTemplate and GetTemplate searches the new collection.
		/// </summary>
		public static AnalysisTemplates AnalysisTemplates
		{
			get{ return analysisTemplates; }
			set { analysisTemplates = value; }
		}
		public static AnalysisTemplates ComparisonATs
		{
			get{ return comparisonATs; }
		}

		public static ComparisonReportTemplates ComparisonReportTemplates
		{
			get{ return comparisonReportTemplates; }
			set { comparisonReportTemplates = value; }
		}

		public static SummaryReportTemplates SummaryReportTemplates
		{
			get { return summaryReportTemplates; }
		}

		public static TrendReportTemplates TrendReportTemplates
		{
			get { return trendReportTemplates; }
			set{ trendReportTemplates = value; }
		}

		/// <summary>
		/// Get an analysis template, comparison report template, or trend report template with the given templateID
		/// </summary>
		/// <param name="templateID"></param>
		/// <returns></returns>
		public static Template GetTemplate( TemplateID templateID )
		{
			// The lookup order is analysis templates (comparison analysis templates included),
			// then comparison report templates, then trend report templates. Summary report
			// templates are never searched here. The result is null when nothing matches.
			AnalysisTemplate at = GetAnalysisTemplate( templateID );
			if( at != null )
			{	return at; }

			ComparisonReportTemplate crt = GetComparisonReportTemplate( templateID );
			if( crt != null )
			{	return crt;}

			return GetTrendReportTemplate( templateID );
		}

		/// <summary>
		/// Creates an analysis template from the given comparison report template 
		/// </summary>
		/// <param name="templateID">
		/// The ID of the comparison template to create an analysis template from</param>
		/// <param name="aliases">The source aliases</param>
		/// <returns></returns>
		public static AnalysisTemplate	CreateComparisonAT( TemplateID templateID, Aliases aliases )
		{
			// Resolves the ID with GetComparisonReportTemplate and delegates to the overload that
			// takes the template object.
			return CreateComparisonAT( GetComparisonReportTemplate( templateID ), aliases );
		}


		/// <summary>
		/// Creates an analysis template from the given comparison report template 
		/// </summary>
		/// <param name="template">The comparison report template to create the analysis template from</param>
		/// <param name="aliases">The source aliases</param>
		/// <returns></returns>
		public static AnalysisTemplate	CreateComparisonAT( ComparisonReportTemplate template, Aliases aliases )
		{
			// The key columns are the candidates that a level's SummaryExpression must equal. The
			// aggregate columns are added to every level's query.
			Summaries summaries = Summaries.Get( template.Schema, null, true, true );
			Column[] keyColumns = summaries.CreateKeyColumns();
			Column[] aggregateColumns = summaries.CreateAggregateColumns();
			
			// The root node carries no query or filter. It only anchors the level nodes below it.
			AnalysisTemplateTreeNode root = new AnalysisTemplateTreeNode( null, "root", null, null );
			Tree tree = new Tree( (TreeNode) root, typeof		(AnalysisTemplateTreeNode) );
			AnalysisTemplate analysisTemplate = new AnalysisTemplate( template.ID.DisplayName, 
				tree, template.Schema );
			Type totalsSchema = template.Schema;
			// Levels are chained, and each in-use level becomes a child of the node built for the
			// previous one. Checking stops at the first level that is not in use or that yields
			// null. For example, if Level1 and Level2 are in use and Level3 is not, the tree is
			// root > L1 > L2 and Level4 is ignored even if it is in use.
			if( template.Level1.InUse )
			{
				AnalysisTemplateTreeNode levelNode = 
					ComparisonLevelToTemplateNode( totalsSchema, 
					template.Level1, root, keyColumns, aggregateColumns, aliases );
				if( levelNode != null && template.Level2.InUse )
				{
					levelNode = 
						ComparisonLevelToTemplateNode( totalsSchema, 
						template.Level2, levelNode, keyColumns, aggregateColumns, aliases );
					if( levelNode != null && template.Level3.InUse )
					{
						levelNode = 
							ComparisonLevelToTemplateNode( totalsSchema, 
							template.Level3, levelNode, keyColumns, aggregateColumns, aliases );
						if( levelNode != null && template.Level4.InUse )
						{
							levelNode = 
								ComparisonLevelToTemplateNode( totalsSchema, 
								template.Level4, levelNode, keyColumns, aggregateColumns, aliases );
						}
					}
				}
				// The template is returned only if the last level that was tried produced a node.
				// If Level1 is unused, or any attempted level fails validation, null is returned
				// and the partly built template is dropped.
				if( levelNode != null )
				{ return analysisTemplate;}
			}

			return null;
		}

		/// <summary>
		/// For an individual comparison report template level, create an analaysis template tree node from that
		/// comparison report template level.
		/// </summary>
		/// <param name="templateSchema"></param>
		/// <param name="level"></param>
		/// <param name="parentNode"></param>
		/// <param name="summaryColumns"></param>
		/// <param name="aggregateColumns"></param>
		/// <param name="aliases"></param>
		/// <returns></returns>
		static AnalysisTemplateTreeNode ComparisonLevelToTemplateNode( Type templateSchema, 
			ComparisonReportLevel level, AnalysisTemplateTreeNode parentNode, 
			Column[] summaryColumns, Column[] aggregateColumns, Aliases aliases )
		{ return ComparisonLevelToTemplateNode( templateSchema, 
			  level, parentNode, 
			  summaryColumns, aggregateColumns, 
			  aliases, "" ); }

		/// <summary>
		/// Builds one level's node from a query over templateSchema filtered by the level's hit
		/// filter. It returns null when level.SummaryExpression equals none of the key column
		/// expressions, which tells CreateComparisonAT to stop chaining.
		/// </summary>
		static AnalysisTemplateTreeNode ComparisonLevelToTemplateNode( Type templateSchema, 
			ComparisonReportLevel level, AnalysisTemplateTreeNode parentNode, 
			Column[] summaryColumns, Column[] aggregateColumns, 
			Aliases aliases, string hitFilter )
		{
			AnalysisTemplateTreeNode newNode = null;
			QueryDefinition queryDef = new QueryDefinition( templateSchema );
			queryDef.Filter = level.HitFilter.GetExpression();

			string colStr = "";
			Column summaryColumn = null;
			if( Validate( level.SummaryExpression, summaryColumns ) )
			{
				// The alias wrapper is used only when level.AliasName equals the Name of one of
				// the aliases that FindForSummary returns for this schema, display name and
				// summary expression. Any other alias name is silently ignored.
				bool bAlias = Validate(level.AliasName, aliases.FindForSummary( templateSchema, level.Display, level.SummaryExpression ) );
				// add the key column first
				
				if( bAlias )
				{
					 // For example, AliasName Region with SummaryExpression Host() gives
					 // Alias("Region", Host()). The name goes through Function.Escape with the
					 // double-quote character before it is placed inside the quoted literal.
					 colStr = "Alias(\"" + Function.Escape( level.AliasName, "\"") + "\", ";
				}
				colStr += level.SummaryExpression;
				if( bAlias )
				{
					colStr += ")";
				}
				// The key column is added first, under the level's Display name, so it leads the
				// query's columns.
				summaryColumn= new SyviNia.Common.Queries.Column( colStr, level.Display );
				queryDef.Columns.Add( summaryColumn );
				// Every aggregate column is added unless its expression equals the summary
				// expression. This keeps the key expression from appearing twice.
				foreach( Column column in aggregateColumns )
				{
					if( column.Expression.CompareTo( level.SummaryExpression ) != 0 )
					{
						queryDef.Columns.Add( column );
					}
				}
				queryDef.Having = level.Having;
				// The order column is looked up by name among the columns just added. A null
				// result means the level names no such column, and then no ordering or chart is
				// set.
				Column orderColumn = queryDef.Columns[level.OrderColumn];
				bool isKeyColumn = false;
				if( orderColumn != null )
				{
					// Ordering by a grouped (key) column sorts ascending, and ordering by an
					// aggregate sorts descending. For example, keys are listed in order, while a
					// count column lists the largest first.
					isKeyColumn = orderColumn.Grouped;
					QueryOrderDirection orderDirection =
						isKeyColumn ? QueryOrderDirection.Ascending : QueryOrderDirection.Descending;
					queryDef.Order = new QueryOrder(level.OrderColumn, orderDirection );
				}
				// The node is built with parentNode as its parent. It keeps the level's hit filter
				// alongside the query.
				newNode = new AnalysisTemplateTreeNode( parentNode, level.Display, queryDef, level.HitFilter );
				newNode.ChartSettings = new ChartSettings();
				Column barColumn = null;
				// When the order column is the key, the chart plots the first aggregate column, so
				// this branch needs aggregateColumns to have at least one entry. When ordering is
				// by an aggregate, that column is plotted. With no order column there is no chart.
				if( isKeyColumn )
				{
					// Columns are cloned so the chart's column is a separate object from the one
					// the query holds.
					barColumn = (Column) aggregateColumns[0].Clone();
				}
				else
				{
					if( orderColumn != null )
					{
						barColumn = (Column) queryDef.Columns[level.OrderColumn].Clone();
					}					
				}
				if( barColumn != null )
				{
					newNode.ChartSettings.AggregateCharts.Add( new AggregateChart( true, barColumn, ChartType.Bar, 25 ) );
				}
			}
			return newNode;
		}

		/// <summary>
		/// Make sure the given summary expression is one of the possible choices
		/// </summary>
		/// <param name="summaryExpression"></param>
		/// <param name="summaryColumns"></param>
		/// <returns></returns>
		static bool Validate( string summaryExpression, Column[] summaryColumns )
		{
			// string.CompareTo compares using the current culture, and a result of 0 counts as
			// equal. An empty array, or an expression matching no column, gives false.
			bool bStatus = false;
			int i = 0;
			while( i < summaryColumns.Length )
			{
				if( summaryColumns[i++].Expression.CompareTo( summaryExpression ) == 0 ){ return true;}
			}
			return bStatus;
		}

		/// <summary>
		/// Same search as the column overload, but over alias names. Matching stops at the first
		/// equal name.
		/// </summary>
		static bool Validate( string aliasName, Alias[] aliases )
		{
			bool bStatus = false;
			int i = 0;
			while( i < aliases.Length )
			{
				if( aliases[i++].Name.CompareTo( aliasName ) == 0 ){ return true;}
			}
			return bStatus;
		}


		/// <summary>
		/// Adds an Analysis template
		/// </summary>
		/// <param name="argTemplate"></param>
		/// <returns>The insertion index</returns>
		public static int AddAnalysisTemplate( AnalysisTemplate argTemplate )
		{
			// No duplicate check is made. A second template with a matching ID is appended, but
			// GetAnalysisTemplate keeps returning the first one.
			return analysisTemplates.Add( argTemplate );
		}

		/// <summary>
		/// Regular analysis templates are searched first, so one with a matching ID shadows a
		/// comparison analysis template. The result is null when neither collection matches.
		/// </summary>
		public static AnalysisTemplate GetAnalysisTemplate( TemplateID templateID)
		{
			// Look through everything.
			for (int i=0; i<analysisTemplates.Count; i++)
			{
				if(analysisTemplates[i].ID.Matches(templateID) )
				{
					return analysisTemplates[i]; 
				}
			}
			for (int i=0; i<comparisonATs.Count; i++)
			{
				if(comparisonATs[i].ID.Matches(templateID) )
				{
					return comparisonATs[i]; 
				}
			}
			return null;
		}

		/// <summary>
		/// Add a comparison analysis template (i.e. an analysis template generated from a comparison report template)
		/// </summary>
		/// <param name="argTemplate"></param>
		/// <returns></returns>
		public static int AddComparisonAT( AnalysisTemplate argTemplate )
		{
			return comparisonATs.Add( argTemplate );
		}

		
		/// <summary>
		/// Get a comparison analysis template (i.e. an analysis template generated from a comparison report template)
		/// </summary>
		/// <param name="templateID"></param>
		/// <returns></returns>
		public static AnalysisTemplate GetComparisonAT( TemplateID templateID)
		{
			// Searches comparisonATs only. The result == null condition ends the loop at the first
			// match.
			AnalysisTemplate result = null;

			for (int i=0; result == null && i<comparisonATs.Count; i++)
				{
					if(comparisonATs[i].ID.Matches(templateID) )
					{
						result = comparisonATs[i]; 
					}
			}
			
			return result;
		}

		/// <summary>
		/// Add a comparison report template
		/// </summary>
		/// <param name="argTemplate"></param>
		/// <returns></returns>
		public static int AddComparisonReportTemplate( ComparisonReportTemplate argTemplate )
		{
			return comparisonReportTemplates.Add( argTemplate );
		}

		/// <summary>
		/// Get a comparison report template with the given templateID
		/// </summary>
		/// <param name="templateID"></param>
		/// <returns></returns>
		public static ComparisonReportTemplate GetComparisonReportTemplate( TemplateID templateID)
		{
			// The first template whose ID matches is returned, or null if none matches.
			// CreateComparisonAT(TemplateID, Aliases) relies on this lookup.
			ComparisonReportTemplate result = null;

			for (int i=0; result == null && i<comparisonReportTemplates.Count; i++)
				{
					if(comparisonReportTemplates[i].ID.Matches(templateID) )
					{
						result = comparisonReportTemplates[i]; 
					}
			}
			
			return result;
		}

		/// <summary>
		/// Add an analysis to the GlobalObject 
		/// </summary>
		/// <param name="argAnalysis"></param>
		/// <returns>The insertion index</returns>
		public static int AddAnalysis( Analysis argAnalysis )
		{
			return analyses.Add( argAnalysis );
		}

		public static Analysis GetAnalysis( ScheduledTemplateOutputID argAnalysisID )
		{
			Analysis result = null;
			
			// Analyses are identified by ScheduledTemplateOutputID rather than TemplateID. The
			// first match wins.
			for (int i=0; result == null && i<analyses.Count; i++)
			{
				if(analyses[i].ID.Matches(argAnalysisID) )
				{
					result = analyses[i]; 
				}
			}
			
			return result;
		}

		public static int AddSummaryReport( SummaryReport argSummaryReport )
		{
			return summaryReports.Add( argSummaryReport );
		}

		/// <summary>
		/// Get a summary report output with the given ScheduledTemplateOutputID
		/// </summary>
		/// <param name="argSummaryReportID"></param>
		/// <returns></returns>
		public static SummaryReport GetSummaryReport( ScheduledTemplateOutputID argSummaryReportID )
		{
			SummaryReport result = null;
			
			for (int i=0; result == null && i<summaryReports.Count; i++)
			{
				if(summaryReports[i].ID.Matches(argSummaryReportID) )
				{
					result = summaryReports[i]; 
				}
			}
			
			return result;
		}

		/// <summary>
		/// Get a summary report template with the given templateID
		/// </summary>
		/// <param name="templateID"></param>
		/// <returns></returns>
		public static SummaryReportTemplate GetSummaryReportTemplate( TemplateID templateID )
		{
			SummaryReportTemplate result = null;

			for (int i=0; result == null && i<summaryReportTemplates.Count; i++)
			{
				// Matching is delegated to SummaryReportTemplate.IsSameTemplate instead of
				// ID.Matches, so the match rule for summary templates lives in that class.
				if( summaryReportTemplates[i].IsSameTemplate( templateID ) )
				{
					result = summaryReportTemplates[i]; 
				}
			}
			
			return result;
		}

		/// <summary>
		/// Add a summary report template
		/// </summary>
		/// <param name="argTemplate"></param>
		/// <returns></returns>
		public static int AddSummaryReportTemplate( SummaryReportTemplate argTemplate )
		{
			return summaryReportTemplates.Add( argTemplate );
		}

		/// <summary>
		/// Add a trend report template
		/// </summary>
		/// <param name="argTemplate"></param>
		/// <returns></returns>
		public static int AddTrendReportTemplate( TrendReportTemplate argTemplate )
		{
			return trendReportTemplates.Add( argTemplate );
		}

		/// <summary>
		/// Get a trend report template with the given ID
		/// </summary>
		/// <param name="templateID"></param>
		/// <returns></returns>
		public static TrendReportTemplate GetTrendReportTemplate( TemplateID templateID)
		{
			TrendReportTemplate result = null;

			// Returns the first trend report template whose ID matches, or null. GetTemplate falls
			// through to this as its last lookup.
			for (int i=0; result == null && i<trendReportTemplates.Count; i++)
			{
				if(trendReportTemplates[i].ID.Matches(templateID) )
				{
					result = trendReportTemplates[i]; 
				}
			}
			
			return result;
		}

		/// <summary>
		/// Add a trend report to the GlobalObject 
		/// </summary>
		/// <param name="report"></param>
		/// <returns>The insertion index</returns>
		public static int AddTrendReport( TrendReport report )
		{
			return trendReports.Add( report );
		}

		public static TrendReport GetTrendReport( ScheduledTemplateOutputID argTrendReportID )
		{
			TrendReport result = null;
			
			for (int i=0; result == null && i<trendReports.Count; i++)
			{
				if(trendReports[i].ID.Matches(argTrendReportID) )
				{
					result = trendReports[i]; 
				}
			}
			
			return result;
		}

		public static AliasGroup GetAliasGroup( string argName )
		{
			AliasGroup result = null;

			for( int i = 0; result == null && i < aliasGroups.Count; i++ )
			{
				AliasGroup temp = (AliasGroup) aliasGroups[i];
				// Names are compared with string.Equals, which is exact and case-sensitive. A null
				// argName matches nothing.
				if( temp.Name.Equals( argName ) )
				{
					result = temp;
				}
			}

			return result;
		}

		public static int AddAliasGroup( AliasGroup group )
		{
			return aliasGroups.Add( group );
		}


		public static string GetTestResultString( bool result )
		{
			if( result )
				return "Success";
			else
				return "FAIL";
		}

		/// <summary>
		/// The source template is cloned, so the template kept in the registry keeps its original
		/// filter. Only the clone's root hit filter is replaced.
		/// </summary>
		public static AnalysisTemplate CloneAndAddFilter( AnalysisTemplate sourceTemplate, string paramAndExecutionFilter )
		{
			AnalysisTemplate result = (AnalysisTemplate) sourceTemplate.Clone();
			FilterDefinition filterDef;

			// An existing root filter is combined with the new one through
			// FunctionParser.AddFiltersStrings using JoinOperator.And. Without a root filter, the
			// new filter is used alone.
			if( result.Root.HitFilter != null )
			{
				filterDef = new FilterDefinition(
					FunctionParser.AddFiltersStrings( sourceTemplate.Root.HitFilter.GetExpression(), 
					paramAndExecutionFilter, JoinOperator.And ) );
			}
			else
			{
				filterDef = new FilterDefinition( paramAndExecutionFilter );
			}
			result.Root.HitFilter = filterDef;
			return result;
		}

		/// <summary>
		/// Given a source trend report template and an execution filter (e.g. Date() == 01/01/2004), return a clone of the source with an "AND" join of the two filters.
		/// </summary>
		/// <param name="sourceTemplate"></param>
		/// <param name="executionFilter"></param>
		/// <returns></returns>
		public static TrendReportTemplate CloneAndAddFilter( TrendReportTemplate sourceTemplate, string executionFilter )
		{
			// Up to three filters are combined: the template's hit filter AND the execution
			// filter, then that result AND the global filter. For example, with no hit filter,
			// execution filter E and global filter G, the clone's HitFilter becomes the And-join
			// of E and G.
			TrendReportTemplate result = (TrendReportTemplate) sourceTemplate.Clone();
			string filter = "";
			
			string localAndParameterFilter;

			if( result.HitFilter != null )
			{
				localAndParameterFilter = FunctionParser.AddFiltersStrings( sourceTemplate.HitFilter, 
					executionFilter, JoinOperator.And );
			}
			else
			{
				localAndParameterFilter = executionFilter;
			}

			// GlobalFilter is a filter object and is read through GetExpression(), while HitFilter
			// here is already a string.
			if( sourceTemplate.GlobalFilter != null )
			{
				filter = FunctionParser.AddFiltersStrings( localAndParameterFilter, 
					sourceTemplate.GlobalFilter.GetExpression(), JoinOperator.And );
			}
			else
			{
				filter = localAndParameterFilter;
			}

			result.HitFilter = filter;
			return result;
		}

		/// <summary>
		/// argObject must not be null, because GetType on null throws. Only the runtime type of
		/// argObject decides the format.
		/// </summary>
		public static string GetRowValueString( object argObject, Type argType )
		{
			string result;
			if( argObject.GetType() == typeof( DateTime ) )
			{
				// A DateTime is wrapped in braces around its ToString text, which follows the
				// current culture's format.
				result = "{" + argObject.ToString() + "}";
			}
			else if( argObject.GetType() == typeof( string ) )
			{
				// A string is single-quoted after Function.Escape runs on it with the single-quote
				// character. Any other type is written as its plain ToString text.
				result = "'" + Function.Escape( argObject.ToString(), "'") + "'";
			}
			else
			{
				result = argObject.ToString();
			}
			return result;
		}

		/// <summary>
		/// Builds the same Alias("name", expr) form that ComparisonLevelToTemplateNode builds. An
		/// empty alias name returns the expression unchanged.
		/// </summary>
		public static string GetExprWithAlias( string summaryExpr, string aliasName )
		{
			string expr = "";
			if( aliasName == "" )
			{
				expr = summaryExpr;
			}
			else
			{
				expr = "Alias(\"" + Function.Escape( aliasName, "\"") + "\", " + summaryExpr + ")";
			}
			return expr;
		}

		public static string GetAggregateString( SyviNia.Common.Queries.Aggregate aggregateType )
		{
			string result = "";
			// Aggregate.None maps to KEY because it marks a key column rather than an aggregate.
			// CountDistinct is shortened to CountDist. Any unlisted value gives an empty string.
			switch( aggregateType )
			{
				case Aggregate.Avg:
					result = "Avg";
					break;
				case Aggregate.Count:
					result = "Count";
					break;
				case Aggregate.CountDistinct:
					result = "CountDist";
					break;
				case Aggregate.Max:
					result = "Max";
					break;
				case Aggregate.Min:
					result = "Min";
					break;
				case Aggregate.None:
					result = "KEY";
					break;
				case Aggregate.Sum:
					result = "Sum";
					break;
				default:
					break;
			}
			return result;
		}

		public static bool IsBaseSchema( Type type )
		{
			// inherit is false, so only a type that carries BaseSchemaAttribute itself counts. A
			// subclass of such a type does not.
			return Attribute.GetCustomAttribute( type, typeof(BaseSchemaAttribute), false ) != null;
		}
	}

	/// <summary>
	/// The ProfileResolver class takes a Hashtable whose keys are strings and whose values are 
	/// string collections of AppSignatures pulled from the profiles in the ProfileManager.
	/// For each string collection, this class checks to see if any of the AppSignatures appear
	/// in the accessed url passed in. If one of the AppSignatures is found in the accessed
	/// url, the resolver returns the key from the hashtable whose collection this AppSignature is part
	/// of.
	/// 
	/// For example: Office is part of the Bank profile. Office exists in the accessed url
	/// bank.example/office/user/login.asp. Therefore, when Resolve is called with the previously 
	/// mentioned url, "Bank" will be returned. 
	/// </summary>
	internal class ProfileResolver : IProfileResolver
	{
		/// <summary>
		/// Keys must be strings and values StringCollections. Resolve casts every entry and throws
		/// InvalidCastException for anything else.
		/// </summary>
		Hashtable profileGroups;

		public ProfileResolver( Hashtable profileGroups )
		{
			this.profileGroups = profileGroups;
		}

		/// <summary>
		/// Returns the key of the first group, in Hashtable enumeration order, that has any
		/// signature occurring in value as an ordinal, case-sensitive substring. The result is an
		/// empty string when nothing matches. If several groups match, the winner depends on that
		/// order, which Hashtable does not define. An empty signature matches every value, because
		/// IndexOf of an empty string returns 0.
		/// </summary>
		public string Resolve(string value)
		{
			string returnVal = "" ;

			foreach( DictionaryEntry entry in profileGroups )
			{
				string key = (string)entry.Key;
				StringCollection values = (StringCollection) entry.Value;
				
				bool found = false;
				for( int i = 0; !found && i < values.Count; i++ )
				{
					string val = values[i];
					if( value.IndexOf( val, System.StringComparison.Ordinal) > -1 )
					{
						returnVal = key;
						found = true;
					}
				}
				if( found )
				{
					break;
				}
			}
			return returnVal;
		}
	}

	[Serializable]
	public class StringCollectionCloneable  : StringCollection, ICloneable
	{
		/// <summary>
		/// Copies each string in order into a new collection of the same type. Adding or removing
		/// items in one collection afterwards does not affect the other.
		/// </summary>
		public object Clone()
		{
			StringCollectionCloneable collection = new StringCollectionCloneable();
			
			for( int i = 0 ; i < this.Count; i++ )
			{
				collection.Add( this[i] );
			}

			return collection;
		}
	}

	/// <summary>
	/// Typed wrapper over CollectionBase for System.Type items. IndexOf returns -1 when the type is
	/// absent.
	/// </summary>
	public class Types : System.Collections.CollectionBase
	{
		public int Add( System.Type item )
		{
			return List.Add( item );
		}

		public Type this[ int index ]
		{
			get { return (Type) List[index];}
		}

		public int IndexOf( Type type )
		{
			return List.IndexOf( type );
		}

	}
	/// <summary>
	/// Item to Match
	/// </summary>
	public class MatchItem
	{
		/// <summary>
		/// Together these four values identify a match. Match compares all of them.
		/// </summary>
		private ScheduledTemplateOutputID analysisID;
		private AnalysisTemplateTreeNode keyToRNH;
		private FieldValues keysToAN;
		private FieldValues rowKeyCausingMatch;

		public ScheduledTemplateOutputID AnalysisID{ get { return analysisID;}}
		public AnalysisTemplateTreeNode KeyToRNH {get { return keyToRNH; }}
		public FieldValues KeysToAN {get { return keysToAN; }}
		public FieldValues RowKeyCausingMatch {get { return rowKeyCausingMatch; }}

		public MatchItem( ScheduledTemplateOutputID analysisID, AnalysisTemplateTreeNode keyToRNCH, FieldValues keysToAN, FieldValues rowKeyCausingMatch )
		{
			this.analysisID = analysisID;
			this.keyToRNH = keyToRNCH;
			this.keysToAN = keysToAN;
			this.rowKeyCausingMatch = rowKeyCausingMatch;
		}

		public bool Match( MatchItem argItem )
		{
			// The analysis IDs are compared with Matches and the other three values with Equals,
			// and all four must agree. A null argItem throws.
			return
				analysisID.Matches( argItem.AnalysisID )
				&& keyToRNH.Equals( argItem.KeyToRNH )
				&& keysToAN.Equals( argItem.KeysToAN )
				&& rowKeyCausingMatch.Equals(argItem.RowKeyCausingMatch);
		}
	}
	public class MatchItems : CollectionBase
	{
		public MatchItem this[ int index ] { get { return (MatchItem) List[index]; } }
		public int Add( MatchItem item ){ return List.Add( item ); }

		public bool Match( MatchItems argItems )
		{
			// Lists match only if their counts are equal and each item matches the item at the
			// same index, so order matters. A list [a, b] does not match [b, a] unless a matches
			// b.
			bool bMatch = ( Count == argItems.Count );
			int i = 0;
			while( bMatch && i < Count )
			{
				bMatch = this[i].Match( argItems[i] );
				i++;
			}
			return bMatch;
		}
	}

	public class MergeColumn
	{
		MergeType mergeType;
		Type dataType;
		AliasGroup mergeGroup;
		SyviNia.Common.Queries.Aggregate aggregate;
		string displayName;

		public	MergeType	MergeType { get { return mergeType; } }
		public	Type	DataType { get { return dataType; } }
		public	AliasGroup	MergeGroup { get { return mergeGroup; } }
		public	SyviNia.Common.Queries.Aggregate	Aggregate { get { return aggregate; } }
		public string Name 
		{
			get
			{
				// An alias merge is named after its alias group, and a value or aggregate merge
				// after its display name. Any other merge type gives null.
				switch( mergeType )
				{
					case MergeType.AliasMerge:
						return mergeGroup.Name;
					case MergeType.ValueMerge:
					case MergeType.AggregateMerge:
						return displayName;
				}
				return null;
			}
		}

		public MergeColumn( Type dataType, MergeType mergeType, AliasGroup mergeGroup) : this( dataType, mergeType )
		{
			this.mergeGroup = mergeGroup;
		}

		public MergeColumn( Type dataType, MergeType mergeType, 
			string displayName) : this(dataType, mergeType) 
		{
			this.displayName = displayName;
		}

		public MergeColumn( Type dataType, MergeType mergeType, SyviNia.Common.Queries.Aggregate aggregate,
			string displayName) : this(dataType, mergeType) 
		{
			// Only Count, Sum, Min and Max are accepted for an aggregate merge. Avg, CountDistinct
			// and None throw ArgumentException before displayName is set.
			if( aggregate == SyviNia.Common.Queries.Aggregate.Count ||
				aggregate == SyviNia.Common.Queries.Aggregate.Sum ||
				aggregate == SyviNia.Common.Queries.Aggregate.Min ||
				aggregate == SyviNia.Common.Queries.Aggregate.Max )
			{
				this.aggregate = aggregate;
			}
			else
			{
				throw new ArgumentException("Attempting to create a MergeColumn of type 'MergeType.AggregateMerge' using " +
					aggregate.ToString() + ". This is not a mergeable aggregate type" );
			}
			this.displayName = displayName;
		}

		/// <summary>
		/// The public constructors chain to this one and then set only the field that their merge
		/// type uses.
		/// </summary>
		MergeColumn( Type dataType, MergeType mergeType )
		{
			this.mergeType = mergeType;
			this.dataType = dataType;
		}

		/// <summary>
		/// Based on the type of merge: 
		///		For alias merge: Match the keyValue against the alias, and return AliasItem.Name
		///		For value merge: always return original key value
		/// For aggreagte merge: throw exception
		/// </summary>
		/// <param name="keyValue"></param>
		/// <returns></returns>
		public object ResolveKeyValue( object keyValue ){
			// For an alias merge, the key becomes the name of the matched alias item, and the raw
			// key is kept when no alias matches. For a value merge, the key passes through
			// unchanged. Every other merge type throws, because it is not a key column.
			object returnVal = null;
			switch( this.mergeType )
			{
				case MergeType.AliasMerge:
					AliasMatch match = this.mergeGroup.Match( keyValue );
					if( match == null )
					{
						returnVal = keyValue;
					}
					else
					{
						returnVal = match.AliasItemMatched.Name;
					}
					break;
				case MergeType.ValueMerge:
					returnVal = keyValue;
					break;
				default:
					throw new Exception("Should not be calling MergeColumn.ResolveKeyValue() on a MergeColumn with mergeType == MergeType.Aggregate - i.e. the column is not a key column" ) ;
			}
			return returnVal;
		}
	}


	public class MergeColumns : CollectionBase{
		public MergeColumn this[ int index ] { get { return (MergeColumn) List[index]; } }
		public int Add( MergeColumn column ) { return List.Add( column ); }
	}

	public class MergeDefinition{
		MergeColumns	columns;

		public MergeColumns Columns { get { return columns; } }

		/// <summary>
		/// Counts the leading columns up to the first AggregateMerge, so key columns are expected
		/// to come before aggregates. For example, columns [Alias, Value, Aggregate, Value] give 2,
		/// and the trailing Value column is not counted.
		/// </summary>
		public int KeyFieldCount
		{
			get 
			{
				int i = 0, count = 0;

				bool isKey = true;
				while(i < columns.Count && isKey )
				{
					if( columns[i].MergeType == MergeType.AggregateMerge )
					{
						isKey = false;
						
					}
					else
					{
						count++;
						isKey = true;
					}
					i++;
				}
				return count;
			}
		}

		public MergeDefinition( MergeColumns columns){
			this.columns = columns;
		}
	}

	public class MergeInputTemplateElement
	{
		AnalysisTemplate sourceTemplate;
		AnalysisTemplateTreeNode sourceATN;
		StringCollection columnsToMerge;

		public AnalysisTemplate SourceTemplate{ get { return sourceTemplate; }}
		public AnalysisTemplateTreeNode	SourceATN	{ get { return sourceATN; } }
		public StringCollection ColumnsToMerge { get { return columnsToMerge; } }

		public MergeInputTemplateElement( AnalysisTemplate sourceTemplate, AnalysisTemplateTreeNode sourceATN, 
			StringCollection columnsToMerge )
		{
			// Every name in columnsToMerge must exist among the node's query columns. A null
			// columnsToMerge passes validation, and a null sourceATN throws here.
			if( ValidateColumns( columnsToMerge, sourceATN.QueryDef.Columns ) )
			{
				this.sourceTemplate = sourceTemplate;
				this.sourceATN = sourceATN;
				this.columnsToMerge = columnsToMerge;
			}
			else
			{
				throw new ArgumentException("Not all of the columns in columnsToMerge exist in sourceATN.QueryDef.Columns");
			}
		}

		private bool ValidateColumns(StringCollection columnsToMerge, ColumnCollection queryDefColumns )
		{
			bool bValid = true;
			if( columnsToMerge != null )
			{
				for( int i = 0 ; bValid && i < columnsToMerge.Count ; i++ )
				{
					// The column indexer returning null is what marks a missing name. The loop
					// stops at the first missing one.
					bValid = ( queryDefColumns[ columnsToMerge[i] ] != null );
				}
			}
			return bValid;
		}
	}

	public class MergeInputTemplateElements : CollectionBase
	{
		public	MergeInputTemplateElement this[ int index ]{ get{ return (MergeInputTemplateElement)List[index]; }}
		public	int Add( MergeInputTemplateElement element ) { return List.Add( element ); }

		/// <summary>
		/// Returns SourceATN of the first element whose SourceTemplate == argTemplate, or null when
		/// no element matches.
		/// </summary>
		public AnalysisTemplateTreeNode GetATNForThisAT( AnalysisTemplate argTemplate )
		{
			bool bFind = true;
			int i = 0;
			AnalysisTemplateTreeNode result = null;
			while( bFind && i < List.Count)
			{
				MergeInputTemplateElement mite = (MergeInputTemplateElement) List[i];
				if( mite.SourceTemplate == argTemplate )
				{
					result = mite.SourceATN;
				}
				bFind = ( result == null );
				i++;
			}
			return result;
		}

		/// <summary>
		/// Same search as GetATNForThisAT, but it returns the whole element.
		/// </summary>
		public MergeInputTemplateElement GetMITEForThisAT( AnalysisTemplate argTemplate )
		{
			bool bFind = true;
			int i = 0;
			MergeInputTemplateElement result = null;
			while( bFind && i < List.Count)
			{
				MergeInputTemplateElement mite = (MergeInputTemplateElement) List[i];
				if( mite.SourceTemplate == argTemplate )
				{
					result = mite;
				}
				bFind = ( result == null );
				i++;
			}
			return result;
		}
	}

	public class MergeInput{
		MergeInputTemplateElement templateElement;
		Analysis sourceAnalysis;
		FieldValues keyToAN;

		public MergeInputTemplateElement TemplateElement { get { return templateElement; } }
		public AnalysisTemplateTreeNode KeyToRNH { get { return templateElement.SourceATN; } }
		public Analysis SourceAnalysis { get { return sourceAnalysis; } }
		public FieldValues KeyToAN { get { return keyToAN; }}
		/// <summary>
		/// Each of these properties walks the chain again on every access. The analysis's Table is
		/// looked up by the template node, then that node's Table by keyToAN. A missing entry
		/// yields null, and the next property in the chain then throws.
		/// </summary>
		public ResultNodeHash SourceRNH { get{ return (ResultNodeHash) sourceAnalysis.Table[ KeyToRNH ]; }}
		public AnalysisNode SourceNode { get { return (AnalysisNode)SourceRNH.Table[ keyToAN ];}}
		public QueryDataTable DataTable{ get{ return SourceNode.Element.DataTable; }}

		public MergeInput( MergeInputTemplateElement templateElement, Analysis sourceAnalysis, FieldValues keyToAN ){
			this.templateElement = templateElement;
			this.sourceAnalysis = sourceAnalysis;
			this.keyToAN = keyToAN;
		}
	}

	public class MergeInputs : CollectionBase
	{
		public	MergeInput this[ int index ]{ get{ return (MergeInput) List[index]; }}
		public	int	Add( MergeInput input ){ return List.Add( input ); }
	}

	public class MergedDataTable: QueryDataTable
	{
		public MergedDataTable() : base( null ){}

		/// <summary>
		/// Copies the first keyFieldCount columns of the row by position, so the key columns must
		/// be the leftmost ones, matching MergeDefinition.KeyFieldCount. For example, a count of 2
		/// and the row [x, y, 5] give the values (x, y). A count larger than the row's column count
		/// throws from the DataRow indexer.
		/// </summary>
		public static FieldValues KeyFieldValues( System.Data.DataRow row, int keyFieldCount ){
			FieldValues values;
			object[] keyValues = new object[keyFieldCount];
			
			for( int i = 0 ; i < keyFieldCount ; i++ )
			{
				keyValues[i] = row[i];
			}
			values = new FieldValues( keyValues );

			return values;
		}
	}
}
