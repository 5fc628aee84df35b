/*
 * Declares the IMetaRefresh interface and the delegate types for the web controls' callbacks: a
 * chart asking for its data, an organization filter asking for an attribution string for an item,
 * and a WebView asking its owner for row count, cell text, footers, column data types, row
 * identities and trend details, and handing it sorting, filtering, tool actions and link clicks.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;


using SyviNia.Common;
using SyviNia.Common.Queries;
using SyviNia.Charts;
using System.Security.Principal;

namespace SyviNia.Vantage.WebModule
{
	public interface IMetaRefresh
	{
		string Target { get; }
		int Frequency { get; }
	}
}

namespace SyviNia.Vantage.WebModule.Controls
{
	public delegate WebChartData NeedDataDelegate(WebChart sender);

	public delegate string OrganizationFilterNeedAttributionDelegate<T>(T o);

	public delegate int WebViewNeedCountDelegate(WebView sender);
	public delegate string WebViewNeedDataDelegate(WebView sender, int column, int row, int physicalRow);
	public delegate string WebViewNeedFooterDelegate(WebView sender, int column);
	public delegate void WebViewPerformSortDelegate(WebView sender, int column, int direction, int[] indexes);
	/// <summary>
	/// The filter callback answers a filter string with an array of row indexes.
	/// </summary>
	public delegate int[] WebViewPerformFilterDelegate(WebView sender, string filter);
	public delegate Type WebViewNeedDataTypeDelegate(WebView sender, int column);
	public delegate string WebViewNeedIdentityDelegate(WebView sender, int row, int physicalRow);
	public delegate string WebViewNeedTrendDateTimeFilterDelegate(WebView sender, int row);
	public delegate bool WebViewNeedDataTrendDelegate(WebView sender);
	public delegate void WebViewToolDelegate(WebView view, WebViewTool tool, string param);
	public delegate void WebViewCustomToolDelegate(WebView sender, string toolString, string name, string param);
	public delegate void WebViewLinkClickedEventHandler(object sender, WebViewLinkClickedEventArgs e);
}
