/*
 * Shows a stored analysis or trend report as a tree of views with a table, chart or trend graph
 * for the selected node. OnLoadComplete reads the "id" parameter, checks access and opens the
 * stored report. One of the BuildReport overloads then fills templateTree and registers a
 * ReportView per node in the session dictionary, under a fresh Guid that the node's value carries
 * as "view:"+guid. On every load the selected node's Guid finds its view, which is bound to
 * dataView, dataChart and trendGraph through a WebViewDataAdapter kept in session. Page_Load runs
 * before OnLoadComplete, so an "ImageClick" postback's RunFurtherAnalysis uses the adapter and
 * active view stored by the previous request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SyviNia.Charts;
using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Vantage.WebModule.Code;
using SyviNia.Vantage.WebModule.Controls;
using TreeNode = System.Web.UI.WebControls.TreeNode;

namespace SyviNia.Vantage.WebModule.Reports {
	public partial class Default : Page {
		/// <summary>
		/// Session-backed Guid string of the view bound last; OnLoadComplete compares it with the
		/// selected node to decide whether dataView's sorting must be saved and reset.
		/// </summary>
		private string ActiveReportViewID {
			get {
				return (string)Session[ "ActiveReportViewID" ];
			}
			set {
				Session[ "ActiveReportViewID" ] = value;
			}
		}
		/// <summary>
		/// Session-backed view bound last. RunFurtherAnalysis and TreeFilterBuilder read it on
		/// postbacks, so it has to be set by an earlier OnLoadComplete before an "ImageClick"
		/// arrives.
		/// </summary>
		private ReportDataView ActiveReportView {
			get {
				return (ReportDataView)Session[ "ActiveReportView" ];
			}
			set {
				Session[ "ActiveReportView" ] = value;
			}
		}
		/// <summary>
		/// Session-backed adapter created in OnLoadComplete; RunFurtherAnalysis takes its
		/// further-analysis filter, schema and date range from it.
		/// </summary>
		private WebViewDataAdapter Adapter {
			get {
				return (WebViewDataAdapter)Session[ "ActiveReportAdapter" ];
			}
			set {
				Session[ "ActiveReportAdapter" ] = value;
			}
		}
		/// <summary>
		/// Session-backed map from Guid string to view for every tree node. OnLoadComplete replaces
		/// it with an empty dictionary before a build, and both BuildReport paths add to it, so it
		/// must not be null when they run.
		/// </summary>
		private Dictionary<string, ReportView> ActiveReportViews {
			get {
				return (Dictionary<string, ReportView>)Session[ "ActiveReportViews" ];
			}
			set {
				Session[ "ActiveReportViews" ] = value;
			}
		}

		protected void Page_Load( object sender, EventArgs e ) {
			// When EnsureAll returns false, postback handling is skipped.
			if ( !VantageWeb.EnsureAll( this, "Report", true ) ) {
				return;
			}

			// Asking for a postback reference makes the page render the __doPostBack script and
			// its target/argument hidden fields, which the next two reads depend on.
			ClientScript.GetPostBackEventReference( this, string.Empty );
			string postback_id = Request.Form[postEventSourceID];
			string postback_arg = Request.Form[postEventArgumentID];

			// The event target "ImageClick" marks a click in a view; its argument is the clicked
			// value passed on as a filter.
			if( IsPostBack && postback_id == "ImageClick" ) {
				RunFurtherAnalysis( postback_arg );
			}
		}
		#region Analysis Report

		/// <summary>
		/// Entry point for analysis reports: clears the tree and adds a root whose empty value maps
		/// to no view, so selecting it shows the cover panel. It then builds the tree recursively
		/// from the template root, starting from the special_case key.
		/// </summary>
		private void BuildReport( WebReport report, StoredAnalysisReport reportData ) {
			templateTree.Nodes.Clear();

			var rootNode = new TreeNode( report.Title, "", VantageWeb.VirtualPath( "/Images/reports.png" ) );
			templateTree.Nodes.Add( rootNode );

			// Nested so its shape matches the special-case test in the recursive overload:
			// Values[0] is a FieldValues whose own first value is the string "special_case".
			FieldValues specialCase = new FieldValues( new FieldValues( "special_case" ) );

			BuildReport( report, reportData, rootNode.ChildNodes, reportData.Template.Root, specialCase );

			// Collapsing and then selecting the root makes the first render show the cover panel
			// with only the first level visible.
			templateTree.CollapseAll();
			rootNode.Select();
			rootNode.Expand();

			// Strips relative-date criteria from the hit filters of every template node below the
			// root; the root's own HitFilter is left as is and later becomes the adapter's
			// TemplateFilter.
			foreach( AnalysisTemplateTreeNode subnode in reportData.Template.Tree.Root.Children ) {
				DateFilterCriteriaRemoval( subnode );
			}
		}

		/// <summary>
		/// Recursive step: for each child template node that has results, it takes the result keys
		/// that start with currentKey. A special-case key gives an item node directly under
		/// treeNode. Any other key gives a folder named after the key's display name, with the item
		/// node below it. Each new item registers an AnalysisReportView and recurses with its key,
		/// so deeper levels only see keys extending it.
		/// </summary>
		private void BuildReport( WebReport report, StoredAnalysisReport reportData, TreeNodeCollection treeNode, AnalysisTemplateTreeNode templateNode, FieldValues currentKey ) {
			Dictionary<string, ResultNodeHash> reportNodes = reportData.Report;
			Guid guid = templateNode.ID;
			// Result entry for the current template node; it is only consulted when a child has
			// more than one matching key.
			ResultNodeHash resultNodeHash = reportNodes.ContainsKey( guid.ToString() ) ? reportNodes[ guid.ToString() ] : null;

			foreach( AnalysisTemplateTreeNode subNode in templateNode.Children ) {
				guid = subNode.ID;
				ResultNodeHash subNodeHash = reportNodes.ContainsKey( guid.ToString() ) ? reportNodes[ guid.ToString() ] : null;

				if( subNodeHash != null ) {
					List<FieldValues> keyMatches = new List<FieldValues>();

					// KeyMatch treats a null or empty currentKey as a prefix of everything, so
					// after a special-case level every key of the child is accepted.
					foreach( FieldValues key in subNodeHash.Table.Keys ) {
						if( KeyMatch( currentKey, key ) ) {
							keyMatches.Add( key );
						}
					}

					List<FieldValues> filteredKeyMatches = new List<FieldValues>();
					FieldValues tocheck = currentKey;
					// A null currentKey only arrives from the special-case recursion; the
					// exporter's special-case key is then used to find the parent's entry.
					if( tocheck == null ) {
						tocheck = Exporter.SpecialCase;
					}
					// With several matches, the child keys are rebuilt from the parent's data
					// table: each row's key columns are appended to currentKey. The items then
					// follow the row order of the parent's table view instead of the enumeration
					// order of subNodeHash.Table.Keys.
					if( keyMatches.Count > 1 && tocheck != null && resultNodeHash.Table.ContainsKey( tocheck ) ) {
						// This is an analysis node that contains child analysis nodes. All of the
						// children would have a key that is an extension to it's parent
						QueryDataTable childdata = ( (AnalysisNode)resultNodeHash.Table[ tocheck ] ).Element.DataTable;
						// Positions of the key columns in each row of the parent's data table.
						int[] keyindexes = childdata.Definition.GetKeyIndexes();
						foreach( DataRowView childview in childdata.CreateView() ) {
							object[] childkeys = new object[keyindexes.Length];
							int i = 0;
							foreach( int index in keyindexes ) {
								childkeys[ i++ ] = childview.Row[ index ];
							}
							// With no current key, the row values are wrapped twice, giving the
							// same nested shape as the special-case key.
							FieldValues fullkey = ( currentKey != null ) ? currentKey.GetCopyOfValuesAppended( new FieldValues( childkeys ) ) : new FieldValues( new FieldValues( childkeys ) );
							filteredKeyMatches.Add( fullkey );
						}
					} else {
						filteredKeyMatches.AddRange( keyMatches );
					}

					foreach( FieldValues key in filteredKeyMatches ) {
						// Checked again because the keys rebuilt from rows have not been tested
						// yet.
						if( KeyMatch( currentKey, key ) ) {
							TreeNode keyNode = null;
							TreeNode itemNode = null;
							if( key.Values.Length == 1 && ( (FieldValues)key.Values[ 0 ] ).Values[ 0 ] is string && ( (string)( (FieldValues)key.Values[ 0 ] ).Values[ 0 ] ) == "special_case" ) {
								keyNode = null;
								// Reusing an existing node with the same name avoids a duplicate,
								// and in that case no further recursion happens.
								itemNode = Find( treeNode, subNode.Name );
								if( itemNode == null ) {
									guid = Guid.NewGuid();
									ActiveReportViews.Add( guid.ToString(), new AnalysisReportView( subNode, key, ( (AnalysisNode)subNodeHash.Table[ key ] ).Element.DataTable.CreateView() ) );
									itemNode = new TreeNode( subNode.Name, "view:" + guid, VantageWeb.VirtualPath( "/Images/PageGraph.png" ) );
									treeNode.Add( itemNode );
									// Recursing with a null key makes the next level accept every
									// result key of its children.
									BuildReport( report, reportData, itemNode.ChildNodes, subNode, null );
								}
							} else {
								// Keys with the same display name share one folder, since the
								// folder is found by its text.
								string keyName = VantageWeb.KeyName( (LoginInfo)Session[ "login" ], templateNode.QueryDef.GetKeyDisplayNames(), key, true );
								keyNode = Find( treeNode, keyName );

								if( keyNode == null ) {
									keyNode = new TreeNode( keyName, "key:" + keyName, VantageWeb.VirtualPath( "/Images/Folder.png" ) );
									treeNode.Add( keyNode );
								}

								itemNode = Find( keyNode.ChildNodes, subNode.Name );
								// An item node is only made when the result entry for the key is
								// an AnalysisNode.
								if( itemNode == null && subNodeHash.Table[ key ] as AnalysisNode != null ) {
									guid = Guid.NewGuid();
									ActiveReportViews.Add( guid.ToString(), new AnalysisReportView( subNode, key, ( (AnalysisNode)subNodeHash.Table[ key ] ).Element.DataTable.CreateView() ) );
									itemNode = new TreeNode( subNode.Name, "view:" + guid, VantageWeb.VirtualPath( "/Images/PageGraph.png" ) );
									keyNode.ChildNodes.Add( itemNode );
									BuildReport( report, reportData, itemNode.ChildNodes, subNode, key );
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region Trend Report

		/// <summary>
		/// Entry point for trend reports: one folder per template element, paired by index with
		/// reportData.Report, so Report needs at least as many entries as Template.Elements. Each
		/// folder maps to a description view, and BuildTrendNode adds its graph nodes.
		/// </summary>
		private void BuildReport( WebReport report, StoredTrendReport reportData ) {
			templateTree.Nodes.Clear();

			TreeNode rootNode = new TreeNode( report.Title, "", VantageWeb.VirtualPath( "/Images/reports.png" ) );
			templateTree.Nodes.Add( rootNode );

			for( int index = 0 ; index < reportData.Template.Elements.Count ; index++ ) {
				TrendReportTemplateElement templateElement = reportData.Template.Elements[ index ];
				TrendReportElement reportElement = reportData.Report[ index ];
				string guid = Guid.NewGuid().ToString();

				TreeNode trendNode = new TreeNode( templateElement.Name, "view:" + guid, VantageWeb.VirtualPath( "/Images/Folder.png" ) );
				ActiveReportViews[ guid ] = new ReportDescriptionView( templateElement.Name, templateElement.Description );

				rootNode.ChildNodes.Add( trendNode );

				BuildTrendNode( report, reportData, templateElement, reportElement, trendNode );
			}

			templateTree.CollapseAll();
			rootNode.Select();
			rootNode.Expand();
		}

		/// <summary>
		/// Groups the element's rows first by series identifier and then by checked aggregate
		/// column into GraphSeries, keyed by time index, while tracking the overall min and max
		/// index. A second pass adds one tree node per checked aggregate. That node holds either
		/// one combined graph view or, with SeparateGraph, one child view per identifier.
		/// </summary>
		private void BuildTrendNode( WebReport report, StoredTrendReport reportData, TrendReportTemplateElement templateElement, TrendReportElement reportElement, TreeNode elementNode ) {
			LoginInfo login = (LoginInfo)Session[ "Login" ];
			QueryDataTable dataTable = reportElement.Table;

			// An element without rows keeps its folder but gets no child nodes.
			if( dataTable.Rows.Count <= 0 ) {
				return;
			}

			// Every point added here or padded by FillInMissingTimes uses this size and colour
			// until the combined branch recolours them.
			float graphSize = 5;
			Color graphColour = Color.Red;
			DataView dataView = dataTable.CreateView();
			dataView.Sort = "Time";

			// sort the data into graph series
			string identifierName = templateElement.SeriesIDColumnDisplay;
			// Titles are anonymised only when the title column is anonymous and the user also
			// lacks "Identify Users".
			bool anonymiseGraphTitles = VantageWeb.IsAnonymousColumn( GetTemplateElementTitle( templateElement ) );
			bool anonymiseData = !VantageWeb.HasPermission( login, "Identify Users" );
			// When the identifier is the organisation, all rows fall into one series titled with
			// the localized organisation label, and sorting is by time alone.
			bool isOrganisation = identifierName.CompareTo( GlobalObject.Organization ) == 0;

			string sortString;
			if( isOrganisation ) {
				sortString = "";
			} else {
				sortString = identifierName + ", ";
			}

			dataView.Sort = sortString + "Time";
			// Case-insensitive, so string titles that differ only in case share one set of series.
			Hashtable analysisLookup = new Hashtable( StringComparer.CurrentCultureIgnoreCase );

			// maxTime starts at 1, so the padded range always runs up to at least index 1.
			long minTime = long.MaxValue, maxTime = 1;
			foreach( DataRowView dataRow in dataView ) {
				object title;
				if( isOrganisation ) {
					title = VantageWeb.Localize( "Reports.Organization" );
				} else {
					title = dataRow[ templateElement.SeriesIDColumnDisplay ];
				}

				Hashtable displayLookup = (Hashtable)analysisLookup[ title ];
				if( displayLookup == null ) {
					displayLookup = new Hashtable( StringComparer.CurrentCultureIgnoreCase );
					analysisLookup.Add( title, displayLookup );
				}

				// sort the aggregates into graph lines
				foreach( AggregateCol aggregateCol in templateElement.AggregateCols ) {
					if( aggregateCol.IsChecked ) {
						// One GraphSeries per (title, aggregate display) pair, created on first
						// use.
						GraphSeries graphSeries = (GraphSeries)displayLookup[ aggregateCol.Display ];
						if( graphSeries == null ) {
							graphSeries = new GraphSeries();
							graphSeries.ForeColor = Color.Empty;
							graphSeries.ShadeUnder = false;
							graphSeries.ShowAverage = false;
							graphSeries.Smooth = false;
							// The field name loses its square brackets, so "[Bytes]" looks up
							// "Bytes". The Member is kept in Data for gsc_FormatLabel.
							Member member = Member.GetMember( reportData.Template.Schema, aggregateCol.Field.Trim( new char[] { '[', ']' } ) );
							graphSeries.Data = member;

							displayLookup.Add( aggregateCol.Display, graphSeries );
						}

						float yValue;
						// TimeSpan values are plotted as ticks; gsc_FormatLabel turns them back
						// into readable times.
						if( dataTable.Columns[ aggregateCol.Display ].DataType == typeof( TimeSpan ) ) {
							TimeSpan dataValue = (TimeSpan)dataRow[ aggregateCol.Display ];
							yValue = dataValue.Ticks;
						} else {
							yValue = Convert.ToSingle( dataRow[ aggregateCol.Display ] );
						}

						// The modulo folds wrapped periods onto each other, so with timeWrap 12 a
						// rounded index of 14 plots at 2. With long.MaxValue, the unwrapped case,
						// the index is unchanged.
						long timeIndex = ToTimeIndex( (long)dataRow[ "Time" ], templateElement.TimeGroup, templateElement.TimeWrap );
						int pointIndex = graphSeries.Add( graphSize, graphColour, title.ToString(), new PointF( timeIndex, yValue ) );
						// The time index is stored in Data as well, because FillInMissingTimes and
						// GraphTimeSorter match and order points by it.
						graphSeries[ pointIndex ].Data = timeIndex;
						graphSeries[ pointIndex ].Time = DateTime.MinValue + TimeIndexToSpan( timeIndex, templateElement.TimeUnit );

						if( minTime > timeIndex ) minTime = timeIndex;
						if( maxTime < timeIndex ) maxTime = timeIndex;
					}
				}
			}

			// Runs after all rows so minTime and maxTime cover every series before padding.
			foreach( AggregateCol aggregateCol in templateElement.AggregateCols ) {
				if( aggregateCol.IsChecked ) {
					string nodeGuid = Guid.NewGuid().ToString();
					// The value starts as the bare Guid without "view:"; only the combined branch
					// prefixes it and registers a view under it.
					TreeNode col = new TreeNode( aggregateCol.Display, nodeGuid, VantageWeb.VirtualPath( "/Images/PageGraph.png" ) );
					elementNode.ChildNodes.Add( col );

					ArrayList sortedkeys = new ArrayList( analysisLookup.Keys );
					// Series are ordered by IpComparer before being turned into nodes or added to
					// a collection.
					sortedkeys.Sort( new IpComparer() );

					if( aggregateCol.SeparateGraph ) {
						col.ImageUrl = VantageWeb.VirtualPath( "/Images/Folder.png" );
						for( int i = 0 ; i < sortedkeys.Count ; i++ ) {
							object title = sortedkeys[ i ];
							Hashtable displayLookup = (Hashtable)analysisLookup[ title ];

							// Anonymised after the lookup, because analysisLookup is keyed by the
							// original title.
							if( anonymiseGraphTitles && anonymiseData ) {
								title = VantageWeb.Anonymise( title );
							}

							GraphSeries graphSeries = (GraphSeries)displayLookup[ aggregateCol.Display ];
							// Padding gives every series a point at each index from minTime to
							// maxTime. JoinGraphSeriesToDataTable needs this because it takes row
							// labels from the first series.
							FillInMissingTimes( graphSeries, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, graphSize, graphColour );

							string id = Guid.NewGuid().ToString();
							TreeNode child = new TreeNode( title.ToString(), "view:" + id, VantageWeb.VirtualPath( "/Images/PageGraph.png" ) );
							col.ChildNodes.Add( child );

							GraphSeriesCollection gsc = new GraphSeriesCollection();
							gsc.FormatLabel += new FormatLabelEventHandler( gsc_FormatLabel );
							gsc.Add( graphSeries );
							graphSeries.ForeColor = Color.Black;

							// The table is built before trend lines are added, so trend lines
							// never become table columns.
							DataTable table = JoinGraphSeriesToDataTable( gsc, templateElement );
							AddTrendSerieses( templateElement, gsc );

							ActiveReportViews[ id ] = new TrendReportView( templateElement, reportElement, aggregateCol, title, gsc, table );
						}
					} else {
						col.Value = "view:" + nodeGuid;
						GraphSeriesCollection gsc = new GraphSeriesCollection();
						gsc.FormatLabel += new FormatLabelEventHandler( gsc_FormatLabel );

						for( int i = 0 ; i < sortedkeys.Count ; i++ ) {
							object title = sortedkeys[ i ];
							Hashtable displayLookup = (Hashtable)analysisLookup[ title ];

							if( anonymiseGraphTitles && anonymiseData ) {
								title = VantageWeb.Anonymise( title );
							}

							GraphSeries graphSeries = (GraphSeries)displayLookup[ aggregateCol.Display ];
							// The series text becomes the legend entry and the table column
							// header.
							graphSeries.Text = title.ToString();
							FillInMissingTimes( graphSeries, minTime, maxTime, templateElement.TimeGroup, templateElement.TimeUnit, graphSize, graphColour );

							gsc.Add( graphSeries );
						}
						// Colorise sets series colours, and they are copied onto the points, which
						// were all created red.
						gsc.Colorise();
						foreach( GraphSeries graph in gsc )
							foreach( GraphPoint point in graph )
								point.ForeColor = graph.ForeColor;

						DataTable table = JoinGraphSeriesToDataTable( gsc, templateElement );
						AddTrendSerieses( templateElement, gsc );

						ActiveReportViews[ nodeGuid ] = new TrendReportView( templateElement, reportElement, aggregateCol, null, gsc, table );
					}
				}
			}
		}

		#region Trend Trend
		/// <summary>
		/// Title used for the anonymity check and the first table column: the alias if set, else
		/// the series display name when a series field exists, else "-".
		/// </summary>
		private string GetTemplateElementTitle( TrendReportTemplateElement templateElement ) {
			if( templateElement.AliasName != "" && templateElement.AliasName != null ) {
				return templateElement.AliasName;
			} else if( templateElement.SeriesIDColumnField != "" ) {
				return templateElement.SeriesIDColumnDisplay;
			}
			return "-";
		}
		/// <summary>
		/// Adds a zero-valued point for each index from minTime to maxTime, in steps of step, that
		/// the series lacks. For example, with range 0..6, step 2 and existing indexes {0, 4}, it
		/// adds 2 and 6. step must be above zero for the loop to end.
		/// </summary>
		private void FillInMissingTimes( GraphSeries series, long minTime, long maxTime, long step, TrendTimeUnit timeUnit, float size, Color color ) {
			for( long i = minTime ; i <= maxTime ; i += step ) {
				bool found = false;
				foreach( GraphPoint point in series ) {
					if( point.Data is long && (long)point.Data == i ) {
						found = true;
						break;
					}
				}

				if( !found ) {
					int pointIndex = series.Add( size, color, "", new PointF( i, 0f ) );
					series[ pointIndex ].Data = i;
					series[ pointIndex ].Time = DateTime.MinValue + TimeIndexToSpan( i, timeUnit );
				}
			}

			// Added points are appended at the end, so the series is re-sorted by index.
			series.Sort( new GraphTimeSorter() );
		}
		/// <summary>
		/// Orders GraphPoints by their long Data value; any pair where either side is not such a
		/// point compares as equal.
		/// </summary>
		internal class GraphTimeSorter : IComparer {

			#region IComparer Members

			public int Compare( object x, object y ) {
				if( !( x is GraphPoint ) || !( ( (GraphPoint)x ).Data is long ) ||
					!( y is GraphPoint ) || !( ( (GraphPoint)y ).Data is long ) ) {
					return 0;
				}

				return (int)( (long)( (GraphPoint)x ).Data - (long)( (GraphPoint)y ).Data );
			}

			#endregion
		}
		/// <summary>
		/// Rounds the raw time to its group and wraps it by timeWrap.
		/// </summary>
		private long ToTimeIndex( long index, long timeGroup, long timeWrap ) {
			return( FilterUtils.Round( index, timeGroup ) % timeWrap );
		}
		/// <summary>
		/// Turns a time index into a span of the template's unit; unknown units give zero.
		/// </summary>
		private TimeSpan TimeIndexToSpan( long timeIndex, TrendTimeUnit timeUnit ) {
			switch( timeUnit ) {
				case TrendTimeUnit.Year:
					return( FilterUtils.TimeSpan( timeIndex, 0, 0 ) );
				case TrendTimeUnit.Month:
					return( FilterUtils.TimeSpan( 0, timeIndex, 0 ) );
				case TrendTimeUnit.Day:
					return( FilterUtils.TimeSpan( timeIndex, 0, 0, 0 ) );
				case TrendTimeUnit.Hour:
					return( FilterUtils.TimeSpan( 0, timeIndex, 0, 0 ) );
				case TrendTimeUnit.Minute:
					return( FilterUtils.TimeSpan( 0, 0, timeIndex, 0 ) );
				default:
					return( TimeSpan.FromTicks( 0 ) );
			}
		}

		/// <summary>
		/// Only Average and Linear add anything; other trend types leave the collection untouched.
		/// </summary>
		private void AddTrendSerieses( TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection ) {
			switch( templateElement.TrendType ) {
				case TrendType.Average:
					AddAverageTrends( templateElement, seriesCollection );
					break;
				case TrendType.Linear:
					AddLinearTrends( templateElement, seriesCollection );
					break;
				default:
					break;
			}
		}

		private void AddAverageTrends( TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection ) {
			foreach( GraphSeries series in seriesCollection ) {
				series.ShowAverage = true;
			}
		}

		/// <summary>
		/// Least-squares fit per series with time in seconds (ticks / 1e7): slope m1 = (nΣtH −
		/// ΣtΣH)/(nΣt² − (Σt)²), intercept c1 = (ΣH − m1Σt)/n. For points (0s,1) and (10s,3): a =
		/// 20, b = 100, m1 = 0.2, c1 = 1, so the line runs from 1 to 3. Lines span the min and max
		/// times across all series.
		/// </summary>
		private void AddLinearTrends( TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection ) {
			if( seriesCollection.Count <= 0 ) {
				return;
			}

			// Seeded from the first point, so the first series must hold at least one point.
			DateTime minTime = seriesCollection[ 0 ][ 0 ].Time;
			DateTime maxTime = seriesCollection[ 0 ][ 0 ].Time;

			foreach( GraphSeries series in seriesCollection ) {
				foreach( GraphPoint point in series ) {
					if( minTime > point.Time ) minTime = point.Time;
					if( maxTime < point.Time ) maxTime = point.Time;
				}
			}

			// Lines are collected separately and appended only after every series has been fitted.
			GraphSeriesCollection trendCollection = new GraphSeriesCollection();

			foreach( GraphSeries series in seriesCollection ) {
				double sumT = 0;
				double sumH = 0;
				double sumTH = 0;
				double sumTT = 0;
				double sumHH = 0;
				int count = 0;

				foreach( GraphPoint point in series ) {
					double time = point.Time.Ticks / 1.0E7;

					sumT += time;
					sumH += point.Location.Y;
					sumTH += ( time * point.Location.Y );
					sumTT += ( time * time );
					sumHH += ( point.Location.Y * point.Location.Y );
					count++;

					if( minTime > point.Time ) minTime = point.Time;
					if( maxTime < point.Time ) maxTime = point.Time;
				}
				// A series with one point or fewer ends fitting for it and for every later series.
				if( count <= 1 ) 
					break;

				double a = ( count * sumTH - sumT * sumH );
				double b = ( count * sumTT - sumT * sumT );

				double m1 = a / b;
				double c1 = ( ( sumH - m1 * sumT ) / count );

				AddTrendLine( templateElement, trendCollection, minTime, maxTime, (float)( m1 * minTime.Ticks / 1.0E7 + c1 ), (float)( m1 * maxTime.Ticks / 1.0E7 + c1 ), series.ForeColor );
			}
			foreach( GraphSeries series in trendCollection ) {
				seriesCollection.Add( series );
			}
		}

		/// <summary>
		/// Extends the fitted line by Backwards and Forwards units beyond the data range. The
		/// endpoint values are recomputed from the line through the two given points, with hours
		/// since DateTime.MinValue as x, and an end that falls below zero is clamped to zero.
		/// </summary>
		private void AddTrendLine( TrendReportTemplateElement templateElement, GraphSeriesCollection seriesCollection, DateTime minTime, DateTime maxTime,
			float minY, float maxY, Color color ) {
			DateTime minVectorTime = minTime;
			DateTime maxVectorTime = maxTime;

			// Units other than these five leave the extended times equal to the data range.
			switch( templateElement.TimeUnit ) {
				case TrendTimeUnit.Year:
					minVectorTime = minTime.AddYears( -templateElement.Backwards );
					maxVectorTime = maxTime.AddYears( templateElement.Forwards );
					break;
				case TrendTimeUnit.Month:
					minVectorTime = minTime.AddMonths( -templateElement.Backwards );
					maxVectorTime = maxTime.AddMonths( templateElement.Forwards );
					break;
				case TrendTimeUnit.Day:
					minVectorTime = minTime - new TimeSpan( templateElement.Backwards, 0, 0, 0 );
					maxVectorTime = maxTime + new TimeSpan( templateElement.Forwards, 0, 0, 0 );
					break;
				case TrendTimeUnit.Hour:
					minVectorTime = minTime - new TimeSpan( 0, templateElement.Backwards, 0, 0 );
					maxVectorTime = maxTime + new TimeSpan( 0, templateElement.Forwards, 0, 0 );
					break;
				case TrendTimeUnit.Minute:
					minVectorTime = minTime - new TimeSpan( 0, 0, templateElement.Backwards, 0 );
					maxVectorTime = maxTime + new TimeSpan( 0, 0, templateElement.Forwards, 0 );
					break;
			}

			// vector.One is used as the slope and vector.Two as the intercept in y = One × hours +
			// Two below.
			TwoFloats vector = SpyGraphRender.ExplicitVector( (float)( maxTime - DateTime.MinValue ).TotalHours, (float)( minTime - DateTime.MinValue ).TotalHours, maxY, minY );
			float minVectorY = vector.One * (float)( minVectorTime - DateTime.MinValue ).TotalHours + vector.Two;
			float maxVectorY = vector.One * (float)( maxVectorTime - DateTime.MinValue ).TotalHours + vector.Two;

			// To prevent invalid points on the graph elsewhere...
			if( minVectorY < 0 ) {
				minVectorY = 0;
				// The time moves to where the line crosses zero, −Two/One hours, converted to
				// ticks with 3.6E10 ticks per hour.
				minVectorTime = new DateTime( (long)( -vector.Two / vector.One * 3.6E+10f ) );
			}
			if( maxVectorY < 0 ) {
				maxVectorY = 0;
				maxVectorTime = new DateTime( (long)( -vector.Two / vector.One * 3.6E+10f ) );
			}

			// The x locations are 0; the two points' Time values place the dashed line.
			GraphSeries line = new GraphSeries();
			line.DashStyle = DashStyle.Dash;
			line.ForeColor = color;
			line.LineWidth = 1;
			line.ShadeUnder = false;
			line.ShowAverage = false;
			line.ShowPoints = false;
			line.Smooth = false;
			line.Add( new PointF( 0, minVectorY ) );
			line.Add( new PointF( 0, maxVectorY ) );
			line[ 0 ].Time = minVectorTime;
			line[ 1 ].Time = maxVectorTime;

			seriesCollection.Add( line );
		}

		#endregion

		/// <summary>
		/// Labels axis and table values by the Member of the column's series. Byte sizes become
		/// size strings. DateTime and TimeSpan values are ticks, shown as 0, as seconds to three
		/// decimals below one second (5,000,000 ticks gives "0.500"), or as a time string.
		/// Everything else is shown as a whole number.
		/// </summary>
		private void gsc_FormatLabel( object sender, FormatLabelEventArgs e ) {
			GraphSeriesCollection gsc = sender as GraphSeriesCollection;

			if( gsc == null ) {
				return;
			}

			Member member = gsc[ e.Column ].Data as Member;

			if( member != null && member.IsByteSize ) {
				e.Label = VantageWeb.Metrics.ToSize( (long)e.Value );
			} else if( member != null && ( member.Type == typeof( DateTime ) || member.Type == typeof( TimeSpan ) ) ) {
				if( e.Value == 0 ) {
					e.Label = 0.ToString();
				} else if( e.Value < 1.0E+7 ) {
					e.Label = ( ( e.Value / 1.0E+7f ) ).ToString( "n3" );
				} else {
					e.Label = VantageWeb.Metrics.ToTime( new TimeSpan( (long)e.Value ) );
				}
			} else {
				e.Label = e.Value.ToString( "n0" );
			}
		}
		#endregion
		/// <summary>
		/// For trend views, a "RowNumber: N" argument is replaced by a date filter for row N, since
		/// Substring(11) skips the 11-character prefix. The adapter filter, tree-position filter
		/// and clicked filter are ANDed, wrapped in parentheses and queued as an analysis task over
		/// the adapter's schema and dates.
		/// </summary>
		protected void RunFurtherAnalysis( string clicked ) {
			if( ActiveReportView is TrendReportView && clicked.Contains( "RowNumber: " ) ) {
				// This is the trend report double-click
				clicked = GatherTrendDateTimeFurtherAnalysis( Int32.Parse(clicked.Substring(11)) );
			}

			string filter = "(" + FunctionParser.AddFiltersStrings( FunctionParser.AddFiltersStrings( Adapter.FurtherAnalysisFilter, TreeFilterBuilder(), JoinOperator.And ), clicked, JoinOperator.And ) + ")";

			CreateAnalysisTask task = new CreateAnalysisTask( (LoginInfo)Session[ "Login" ], Adapter.Schema, Adapter.StartDate, Adapter.EndDate, filter );

			// Add this task
			VantageWeb.TaskManager.QueueAndMonitor( Response, Session, task );
		}
		#region DataSet Maker

		/// <summary>
		/// Column 0 holds period labels under the element title, and each series adds a column
		/// headed by its text or "-". Colours are kept per column, transparent for the label
		/// column. Rows follow the first series' points, so padding has to run first.
		/// </summary>
		private DataTable JoinGraphSeriesToDataTable( GraphSeriesCollection gsc, TrendReportTemplateElement templateElement ) {
			string dateColumnName = GetTemplateElementTitle( templateElement );
			// Wrapped data (TimeWrap below long.MaxValue) gets labels such as "Year n", "Month MM"
			// or "Day n" instead of full dates.
			bool multiYear = templateElement.TimeWrap != long.MaxValue;

			bool multiday;
			try {
				// Compares the first point of the first series with the last series' point at the
				// first series' last index; any failure, such as an empty collection, counts as
				// single-day.
				multiday = gsc[ 0 ][ 0 ].Time.Date != gsc[ gsc.Count - 1 ][ gsc[ 0 ].Count - 1 ].Time.Date;
			} catch {
				multiday = false;
			}

			var dataTable = new TrendDataTable( GetTemplateElementTitle( templateElement ) );
			var colours = new List<Color>();

			dataTable.Columns.Add( new DataColumn( dateColumnName ) );
			colours.Add( Color.Transparent );

			for( int index = 0 ; index < gsc.Count ; index++ ) {
				string column = ( gsc[ index ].Text != null && gsc[ index ].Text != "" ) ? gsc[ index ].Text : "-";
				dataTable.Columns.Add( new DataColumn( column ) );
				colours.Add( gsc[ index ].ForeColor );
			}
			dataTable.ColumnColors = colours.ToArray();

			List<object> newRow = new List<object>();
			for( int row = 0 ; row < gsc[ 0 ].Count ; row++ ) {
				newRow.Clear();

				switch( templateElement.TimeUnit ) {
					case TrendTimeUnit.Year:
						if( multiYear ) {
							newRow.Add( "Year " + gsc[ 0 ][ row ].Time.Year.ToString() );
						} else {
							newRow.Add( gsc[ 0 ][ row ].Time.Year.ToString() );
						}
						break;
					case TrendTimeUnit.Month:
						if( multiday ) {
							if( multiYear ) {
								newRow.Add( "Month " + gsc[ 0 ][ row ].Time.ToString( "MM" ) );
							} else {
								newRow.Add( gsc[ 0 ][ row ].Time.ToString( "MMMM" ) + " " + gsc[ 0 ][ row ].Time.Year.ToString() );
							}
						} else {
							newRow.Add( gsc[ 0 ][ row ].Time.ToString( "MMMM" ) );
						}
						break;
					case TrendTimeUnit.Day:
						if( multiday ) {
							if( multiYear ) {
								newRow.Add( "Day " + gsc[ 0 ][ row ].Time.DayOfYear );
							} else {
								newRow.Add( gsc[ 0 ][ row ].Time.ToString( "d" ) );
							}
						} else {
							newRow.Add( gsc[ 0 ][ row ].Time.ToString( "d" ) );
						}
						break;
					case TrendTimeUnit.Hour:
					case TrendTimeUnit.Minute:
						if( multiday ) {
							newRow.Add( gsc[ 0 ][ row ].Time.ToString( "g" ) );
						} else {
							newRow.Add( gsc[ 0 ][ row ].Time.ToString( "t" ) );
						}
						break;
					default:
						newRow.Add( gsc[ 0 ][ row ].Time.ToString( "g" ) );
						break;
				}
				// A series shorter than the first gives no cell for this row, so such rows hold
				// fewer values.
				for( int col = 0 ; col < gsc.Count ; col++ ) {
					if( row < gsc[ col ].Count ) {
						// DoFormatLabel raises FormatLabel, so cells get the same text as graph
						// labels.
						newRow.Add( gsc.DoFormatLabel( col, gsc[ col ][ row ].Location.Y ) );
					}
				}
				dataTable.Rows.Add( newRow.ToArray() );
			}

			return ( dataTable );
		}
		#endregion
		#region Code that Should Be Generic

		/// <summary>
		/// Finds the first node with the given text. Does not search all sub nodes.
		/// </summary>
		private TreeNode Find( TreeNodeCollection nodes, string text ) {
			// Only direct children are compared, by exact text.
			foreach( TreeNode node in nodes ) {
				if( node.Text == text ) {
					return( node );
				}
			}
			return( null );
		}

		/// <summary>
		/// True when key1 is a prefix of key2. For example, (A) matches (A,B) but not (B) or a
		/// shorter key. A null or empty key1 matches anything.
		/// </summary>
		private bool KeyMatch( FieldValues key1, FieldValues key2 ) {
			if( key1 == null || key1.Values.Length == 0 ) {
				return( true );
			}

			if( key2.Values.Length < key1.Values.Length ) {
				return( false );
			}
			for( int i = 0 ; i < key1.Values.Length ; i++ ) {
				if( !key1.Values[ i ].Equals( key2.Values[ i ] ) ) {
					return( false );
				}
			}
			return( true );
		}

		#endregion
		#region Error Stuff

		/// <summary>
		/// OnLoadComplete checks errorPanel.Visible afterwards to skip view binding.
		/// </summary>
		private void ShowError( string message ) {
			reportPanel.Visible = false;
			errorPanel.Visible = true;
			errorLabel.Text = message;
		}

		#endregion
		/// <summary>
		/// Builds the filter for the selected tree position. For analysis views, the view key's
		/// values are paired by index with the key expressions of its ancestor template nodes, root
		/// first, and each pair becomes "(expr IN [value])" joined by " &amp;&amp; ". The
		/// special-case key gives "". For trend views, the selected node's text filters the
		/// element's first column.
		/// </summary>
		protected string TreeFilterBuilder() {

			if( ActiveReportView.GetType() == typeof( AnalysisReportView ) ) {
				AnalysisReportView rView = (AnalysisReportView)ActiveReportView;
				if( rView.Key.ToString() == "((special_case))" ) {
					return "";
				}
				List<string> keyValues = new List<string>();
				List<Type> keyTypes = new List<Type>();
				// Each key part's values are stripped of parentheses, and parts with several
				// values are reversed before being added to the flat list.
				foreach( FieldValues value in (object[])rView.Key.Values ) {
					List<string> tempValues = new List<string>();
					List<Type> tempTypes = new List<Type>();
					for( int i = 0; i < ( (object[])value.Values ).Length; i++ ) {
						tempValues.Add( ( (object[])value.Values )[ i ].ToString().Trim( new char[] { '(', ')' } ) );
						tempTypes.Add( ( (object[])value.Values )[ i ].GetType() );
					}
					// Flip - Issue with Browser side filtering
					if( ( (object[])value.Values ).Length > 1 ) {
						tempValues.Reverse();
						tempTypes.Reverse();
					}
					keyValues.AddRange( tempValues );
					keyTypes.AddRange( tempTypes );
				}
				AnalysisTemplateTreeNode node = rView.Node;
				List<string> expressions = new List<string>();
				TreeNode selectedNode = templateTree.SelectedNode;
				// Expressions are gathered child-first while climbing, then reversed to root-first
				// to line up with the key values.
				while( node.Parent != null ) {

					node = (AnalysisTemplateTreeNode)node.Parent;

					if( node.QueryDef != null ) {

						expressions.AddRange( node.QueryDef.GetKeyExpressions() );
					}
				}
				expressions.Reverse();

				string filter = " && ";
				for( int i = 0; i < expressions.Count; i++ ) {

					string filterName = expressions[ i ];
					// Needs at least as many key values and types as expressions.
					Type filterType = keyTypes[ i ];
					string filterValue = keyValues[i];

					if( filterValue.Contains( "\\" ) ) {

						// Backslashes are doubled before quotes are escaped, so the backslashes
						// added for quotes are not doubled: a"b becomes a\"b.
						filterValue = filterValue.Replace( "\\", "\\\\" );
					}
					filterValue = filterValue.Replace( "\"", "\\\"" );
					//	Alias is the Name in the DB that matches up with our Alias column
					if( filterName.StartsWith( "Alias", StringComparison.Ordinal ) ) {
						filter += "(" + filterName + " IN [\"" + filterValue + "\"])";
					} else if( filterType == typeof( string[] ) || filterType == typeof( string ) ) {
						// Strings are quoted, dates and spans go in braces, and other values are
						// written bare.
						filter += "(" + filterName + " IN [\"" + filterValue + "\"])";
					} else if( filterType == typeof( DateTime ) || filterType == typeof( TimeSpan ) ) {
						filter += "(" + filterName + " IN [{" + filterValue + "}])";
					} else {
						filter += "(" + filterName + " IN [" + filterValue + "])";
					}
					filter += " && ";
				}

				// Trims the leading and trailing separators, so a filter of only " && " ends up
				// empty.
				if( filter.StartsWith( " && ", StringComparison.Ordinal ) ) {
					filter = filter.Substring( 4 );
				}
				if( filter.EndsWith( " && ", StringComparison.Ordinal ) ) {
					filter = filter.Substring( 0, filter.Length - 4 );
				}
				if( filter == " && " ) {
					filter = "";
				}
				return filter;
			} else {
				TrendReportView tRView = (TrendReportView)ActiveReportView;
				TreeNode selectedNode = templateTree.SelectedNode;
				string filter = selectedNode.Text;
				// The element table's first column expression is the series identifier being
				// filtered.
				string filterName = tRView.ReportElement.Table.Definition.Columns[ 0 ].Expression;

				// Do not filter on total or if this is the Organisation SelectedNode
				if( filterName.StartsWith( "Round(Total", StringComparison.Ordinal ) || selectedNode.Parent == null || selectedNode.Parent.Parent == null || selectedNode.Parent.Parent.Parent == null ) {

					// Only nodes three levels below the root, the per-identifier children of a
					// separate graph, get a filter. The form returned starts with " && ", unlike
					// the analysis branch.
					return "";
				}

				if( filter.Contains( "\\" ) ) {

					filter = filter.Replace( "\\", "\\\\" );
				}
				return " && (" + filterName + " IN [\"" + filter + "\"])";
			}
		}

		protected void errorOkButton_Click( object sender, EventArgs e ) {
			// Leaves the error state by going back to the reports list.
			Response.Redirect( VantageWeb.VirtualPath( "/Reports/" ) );
		}

		private void DateFilterCriteriaRemoval( AnalysisTemplateTreeNode parentNode ) {
			// Walks backwards so RemoveAt does not shift criteria not yet checked, then repeats
			// for every descendant.
			for( int i = parentNode.HitFilter.Criteria.Count - 1; i > -1; i-- ) {
				if( parentNode.HitFilter.Criteria[ i ] is RelativeDateCriterion ) {
					parentNode.HitFilter.Criteria.RemoveAt( i );
				}
			}
			if( parentNode.Children.Count > 0 ) {
				foreach( AnalysisTemplateTreeNode childNode in parentNode.Children ) {
					DateFilterCriteriaRemoval( childNode );
				}
			}
		}

		/// <summary>
		/// Returns a date filter for one trend row: the row's time from the first series, up to one
		/// time group of the unit later. A zero offset gives a date-equality filter; otherwise it
		/// gives an inclusive range. The active view must be a TrendReportView and row must lie
		/// within the first series.
		/// </summary>
		public string GatherTrendDateTimeFurtherAnalysis( int row ) {
			DateTime start = ( (TrendReportView)ActiveReportView ).Gsc[ 0 ][ row ].Time;
			TimeSpan offset;
			switch( ( (TrendReportView)ActiveReportView ).TemplateElement.TimeUnit ) {
				case TrendTimeUnit.Year:
					offset = FilterUtils.TimeSpan( ( (TrendReportView)ActiveReportView ).TemplateElement.TimeGroup, 0, 0 );
					break;
				case TrendTimeUnit.Month:
					offset = FilterUtils.TimeSpan( 0, ( (TrendReportView)ActiveReportView ).TemplateElement.TimeGroup, 0 );
					break;
				case TrendTimeUnit.Day:
					offset = FilterUtils.TimeSpan( ( (TrendReportView)ActiveReportView ).TemplateElement.TimeGroup, 0, 0, 0 );
					break;
				case TrendTimeUnit.Hour:
					offset = FilterUtils.TimeSpan( 0, ( (TrendReportView)ActiveReportView ).TemplateElement.TimeGroup, 0, 0 );
					break;
				case TrendTimeUnit.Minute:
					offset = FilterUtils.TimeSpan( 0, 0, ( (TrendReportView)ActiveReportView ).TemplateElement.TimeGroup, 0 );
					break;
				default:
					offset = TimeSpan.FromTicks( 0 );
					break;
			}
			DateTime end = start + offset;
			if( start == end ) {
				return String.Format( "([DateTime.Date] = {0:yyyy-MM-dd})", start );
			} else {
				return "(([DateTime] >= {" + start.ToString() + "}) AND " +
					"([DateTime] <= {" + end.ToString() + "}))";
			}
		}

		protected override void OnLoadComplete( EventArgs e ) {
			base.OnLoadComplete( e );

			// Without an id there is nothing to show.
			if( Request.Params[ "id" ] == null ) {
				ShowError( VantageWeb.Localize("Reports.NoReportSpecified") );
				return;
			}

			LoginInfo login = (LoginInfo)Session[ "login" ];
			// The id must be in Guid form for this conversion.
			WebReport report = VantageWeb.Reports[ new Guid( Request.Params[ "id" ] ) ];
			StoredReport storedReport = null;

			if( report != null ) {
				Title = VantageWeb.Localize( "Reports.ViewTitle" ) + " - " + report.Title;
			}

			errorPanel.Visible = false;

			// Rebuilds when the tree is empty, no report is active, or another id was asked for.
			// Otherwise the existing tree and session views are reused, and storedReport stays
			// null.
			if( templateTree.Nodes.Count == 0 || Session[ "ActiveReport" ] == null ||  !( (WebReport)Session[ "ActiveReport" ] ).Guid.Equals( new Guid( Request.Params[ "id" ] ) ) ) {
				Session[ "ActiveReport" ] = null;

				if( report == null ) {
					ShowError( VantageWeb.Localize("Reports.ReportDoesNotExist") );
				} else if( login.IsAdmin || VantageWeb.HasAccess( login.User, report.Attribution, report.Access ) ) {
					storedReport = VantageWeb.Reports.Open( report.Guid );

					if( storedReport != null ) {
						reportPanel.Visible = true;
						errorPanel.Visible = false;
						switch( report.Type ) {
							case ReportType.Analysis:
								try {
									Title = VantageWeb.Localize( "Reports.ViewTitle" ) + " - " + report.Title;
									Session[ "ActiveReport" ] = report;
									Session[ "ActiveReportData" ] = storedReport;
									// A fresh dictionary is needed because the build adds to it
									// and node Guids are new.
									ActiveReportViews = new Dictionary<string, ReportView>();
									BuildReport( report, (StoredAnalysisReport)storedReport );
								} catch( Exception ex ) {
									ShowError( VantageWeb.Localize( "Reports.ReportUnloadable", ex.ToString() ) );
								}
								break;
							case ReportType.Trend:
								try {
									Title = VantageWeb.Localize( "Reports.ViewTitle" ) + " - " + report.Title;
									Session[ "ActiveReport" ] = report;
									Session[ "ActiveReportData" ] = storedReport;
									ActiveReportViews = new Dictionary<string, ReportView>();
									BuildReport( report, (StoredTrendReport)storedReport );
								} catch( Exception ex ) {
									ShowError( VantageWeb.Localize( "Reports.ReportUnloadable", ex.ToString() ) );
								}
								break;
							default:
								ShowError( VantageWeb.Localize("Reports.UnsupportedReportType") );
								break;
						}
					} else {
						ShowError( VantageWeb.Localize("Reports.ReportFileMissing") );
					}
				} else {
					ShowError( VantageWeb.Localize("Reports.Denied") );
				}
			}

			// Binds the selected node when no error is shown.
			if( errorPanel.Visible == false ) {
				if( Session[ "ActiveReport" ] != null ) {
					reportPanel.Visible = true;
					// Only the root has no parent, so the cover shows when the root is selected.
					reportCoverPanel.Visible = ( templateTree.SelectedNode != null && templateTree.SelectedNode.Parent == null );
					reportTablePanel.Visible = false;
					reportDescriptionPanel.Visible = false;

					if( reportCoverPanel.Visible && storedReport != null ) {
						reportTitleLabel.Text = storedReport.Title;
						reportDescriptionLabel.Text = storedReport.ID.Description;
						reportDatesIncludedTitleLabel.Text = VantageWeb.Localize("Reports.DatesIncluded");
						reportDatesIncludedLabel.Text = storedReport.DateMin.ToShortDateString() + " - " + storedReport.DateMax.ToShortDateString();
						reportAttributedTitleLabel.Text = VantageWeb.Localize("Reports.AttributedTo");
						reportAttributedLabel.Text = VantageWeb.DisplayPathAttribution( login, report.Attribution );
						reportGeneratedApp.Text = VantageWeb.Localize("Reports.PreparedBy");
						reportGeneratedApp.Visible = false;
						reportPublishLabel.Text = VantageWeb.Localize("Reports.PublishedOn", storedReport.DateStored.ToShortDateString() );
					} else {
						TreeNode node = templateTree.SelectedNode;
						// Strips the five-character "view:" prefix; shorter values, such as the
						// root's empty value, give "".
						string nodeguid = node.Value.Length > 5 ? node.Value.Substring( 5 ) : "";
						if ( ActiveReportViews != null && ActiveReportViews.ContainsKey( nodeguid ) ) {
							ReportView view = ActiveReportViews[ nodeguid ];

							reportTablePanel.Visible = ( view == null || view is ReportDataView );
							reportDescriptionPanel.Visible = ( view != null && view is ReportDescriptionView );
							if( view != null ) {
								if( view is ReportDataView ) {
									ReportDataView table = (ReportDataView)view;

									tableTitleLabel.Text = view.Title;

									// When switching views, the old analysis view keeps dataView's
									// sort column and direction, dataView is reset, and the new
									// view's saved sort is restored with its DataView sort
									// cleared.
									if( nodeguid != ActiveReportViewID ) {
										if( ActiveReportView != null && ActiveReportView is AnalysisReportView ) {
											( (AnalysisReportView)ActiveReportView ).SortColumn = dataView.SortColumn;
											( (AnalysisReportView)ActiveReportView ).SortDirection = dataView.SortDirection;
										}
										dataView.Reset();
										if( table is AnalysisReportView ) {
											AnalysisReportView aTable = (AnalysisReportView)table;
											dataView.SortColumn = aTable.SortColumn;
											dataView.SortDirection = aTable.SortDirection;
										}
										table.View.Sort = "";
									}

									ActiveReportView = table;
									WebTable webTable = new WebTable( table.View );
									ActiveReportViewID = nodeguid;

									QueryDefinition temp = webTable.Definition;


									if( view is TrendReportView ) {
										temp = ( (TrendReportView)view ).ReportElement.Table.Definition;
									}

									// Analysis views get a rank column, and their user column is
									// scrambled when the user lacks "Identify Users". Trend views
									// use the element table's definition.
									Adapter = new WebViewDataAdapter( dataView, webTable, ( ( view is AnalysisReportView ? WebViewDataAdapter.Options.RankColumn : 0 ) | ( view is AnalysisReportView && !VantageWeb.HasPermission( login, "Identify Users" ) ? WebViewDataAdapter.Options.ScrambleUser : 0 ) ), temp );

									Adapter.WebView.AllowFurtherAnalysis = false;

									// Further analysis needs both permissions and the stored
									// report, which is reopened on requests that did not rebuild.
									if( VantageWeb.HasPermission( login, "Analysis.Further Analysis" ) && VantageWeb.HasPermission( login, "Analysis" ) ) {
										Adapter.WebView.AllowFurtherAnalysis = true;

										if( storedReport == null ) {
											storedReport = VantageWeb.Reports.Open( report.Guid );
										}

										Adapter.SeparatorFilter = storedReport.SeparatorFilter;

										if( view is TrendReportView ) {
											var trendView = (TrendReportView)view;
											Adapter.IsWrappedTrendData = (trendView.TemplateElement.TimeWrap != long.MaxValue);
											Adapter.TemplateFilter = ( (StoredTrendReport)storedReport ).Template.GlobalFilter;
										} else {
											Adapter.TemplateFilter = ( (AnalysisTemplateTreeNode)( (StoredAnalysisReport)storedReport ).Template.Root ).HitFilter;
										}

										if( storedReport != null ) {
											Adapter.FurtherAnalysisPrep( ( (LoginInfo)Session[ "Login" ] ), storedReport.DateMin, storedReport.DateMax );
										}
									}

									// Cleared first so a view without a chart or graph shows none
									// from the previous view.
									dataChart.ChartData = null;
									trendGraph.GraphData = null;
									if( view is AnalysisReportView ) {
										AnalysisReportView analysisReportView = (AnalysisReportView)view;
										if( analysisReportView.Node != null ) {
											bool showChart = false;
											if( analysisReportView.Node.ChartSettings.IncludeCharts ) {
												foreach( AggregateChart chart in analysisReportView.Node.ChartSettings.AggregateCharts ) {
													if( chart.Include ) {
														// Charts the sorted column when dataView is sorted
														// on a column above 0 whose definition column (one
														// lower) is not grouped; otherwise it charts the
														// chart's own column. With several included charts,
														// the last one wins.
														dataChart.ChartData = new WebChartData( analysisReportView.Node.QueryDef, webTable, ( ( dataView.SortColumn > 0 ) && !( (QueryDataTable)analysisReportView.View.Table ).Definition.Columns[ dataView.SortColumn - 1 ].Grouped ) ? dataView.Columns[ dataView.SortColumn ].Name : chart.ChartColumn.Display, chart.ChartType, (int)chart.ItemsToChart, true );
														showChart = true;
													}
												}
											}
											dataChart.Visible = showChart;
										}
									}
									if( view is TrendReportView ) {
										TrendReportView trendReportView = (TrendReportView)view;
										// Trend views show the table and graph as set on the
										// aggregate column.
										dataView.Visible = trendReportView.AggregateCol.IncludeTable;
										trendGraph.Visible = trendReportView.AggregateCol.IncludeChart;
										trendGraph.GraphData = new WebTrendGraphData( view.Title, trendReportView.AggregateCol, trendReportView.TemplateElement, trendReportView.Gsc );
									}
								} else if( view is ReportDescriptionView ) {
									ReportDescriptionView dview = (ReportDescriptionView)view;
									descriptionTitleLabel.Text = dview.Title;
									descriptionLabel.Text = dview.Description;
								}
							} else {
								// A null view registered under the Guid shows the invalid-view
								// title.
								tableTitleLabel.Text = VantageWeb.Localize("Reports.InvalidView");
							}
						}
					}
					errorPanel.Visible = false;
				} else {
					// The session lost the active report, for example when it expired.
					ShowError( VantageWeb.Localize("Reports.NoReportActive") );
				}
			}
		}

	}
}
