/*
 * Abstract base for filters on a node's QueryDataTable. It carries a name and a field and
 * serializes as a bare summaryFilter element. Its subclasses are: All, shown as "All"; Keep, a
 * rank direction and count shown as "Top 10" or "Bottom 10"; and Having, an expression, comparator
 * and threshold. ToString builds each display text.
 */
using System;
using System.Xml;

using SyviNia.Library;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	/// <summary>
	/// Base class for objects that filter a node's queryData.
	/// </summary>
	[Serializable]
	public abstract class SummaryFilter : ISyviNiaXml
	{
		/// <summary>
		/// Neither name nor field is included by Read or Write. The XML element carries no
		/// attributes or content.
		/// </summary>
		string name;
		string field;

		public string Name
		{
			set
			{
				name			= value;
			}
			get
			{
				return name;
			}
		}

		public string Field
		{
			set
			{
				field			= value;
			}
			get
			{
				return field;
			}
		}

		/// <summary>
		/// This is the core subset filter method. Implementing classes should
		/// manipulate the query data as appropriate for the implementation.
		/// </summary>
		/// <param name="queryResult"></param>
		public abstract void Filter(QueryDataTable queryResult);
	
		public SummaryFilter()
		{
		}

		/// <summary>
		/// Accepts both &lt;summaryFilter/&gt; and an empty start/end pair. ReadEndElement throws
		/// XmlException if the pair has child content.
		/// </summary>
		public virtual void Read(XmlReader reader)
		{
			/*	<summaryFilter/>							*/
			if(reader.IsEmptyElement)
			{
				reader.ReadStartElement("summaryFilter");
				return;
			}
			reader.ReadStartElement("summaryFilter");
			reader.ReadEndElement();
		}

		public virtual void Write(XmlWriter writer)
		{
			writer.WriteStartElement("summaryFilter");
			writer.WriteEndElement();
		}
	}

	[Serializable]
	public class SummaryFilterAll : SummaryFilter
	{
		public SummaryFilterAll()
		{
		}

		/// <summary>
		/// Deserializes through the base Read, so the reader must be on a summaryFilter element.
		/// </summary>
		public SummaryFilterAll(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// See base class description
		/// </summary>
		/// <param name="queryResult"></param>
		public override void Filter(QueryDataTable queryResult)
		{
			// do nothing
		}

		public override string ToString()
		{
			return "All";
		}
	}

	[Serializable]
	public class SummaryFilterKeep : SummaryFilter
	{
		int				keepNumber;
		/// <summary>
		/// KeepDirection chooses the label: Ascending keeps the bottom ranks and Descending keeps
		/// the top.
		/// </summary>
		RankDirection	keepDirection;

		public int KeepNumber
		{
			get { return keepNumber; }
			set { keepNumber = value; }
		}

		public RankDirection KeepDirection
		{
			get { return keepDirection; }
			set { keepDirection = value; }
		}
	
		/// <summary>
		/// See base class description
		/// </summary>
		/// <param name="queryResult"></param>
		public override void Filter(QueryDataTable queryResult)
		{
			// do nothing
		}

		/// <summary>
		/// Ascending maps to "Bottom" and Descending to "Top". Any other value gives an empty
		/// string.
		/// </summary>
		private string RankString(RankDirection direction)
		{
			string val = "";
			switch(direction)
			{
				case RankDirection.Ascending:
					val = "Bottom";
					break;
				case RankDirection.Descending:
					val = "Top";
					break;
			}
			return val;
		}

		/// <summary>
		/// For example, Descending with keepNumber 10 gives "Top 10". An unmapped direction gives "
		/// 10".
		/// </summary>
		public override string ToString()
		{
			return RankString(keepDirection) + " " + keepNumber.ToString();
		}
	}

	[Serializable]
	public class SummaryFilterHaving : SummaryFilter
	{
		string			expression;
		float			havingValue;
		HavingComparator havingComparator;

		/// <summary>
		/// There is no setter, so the expression is fixed by the constructor.
		/// </summary>
		public string Expression
		{
			get { return expression;  }
		}

		public float HavingValue
		{
			get { return havingValue; }
			set { havingValue = value; }
		}

		public HavingComparator HavingComparator
		{
			get { return havingComparator; }
			set { havingComparator = value; }
		}

		public SummaryFilterHaving(string expression, HavingComparator comparator, float havingValue)
		{
			this.expression = expression;
			this.havingComparator = comparator;
			this.havingValue = havingValue;
		}

		/// <summary>
		/// See base class description
		/// </summary>
		/// <param name="queryResult"></param>
		public override void Filter(QueryDataTable queryResult)
		{
		}

		/// <summary>
		/// LessThan maps to "&lt;" and MoreThan to "&gt;". Any other comparator gives an empty
		/// string.
		/// </summary>
		private string ComparatorString(HavingComparator comparator)
		{
			string val = "";
			switch(comparator)
			{
				case HavingComparator.LessThan:
					val = "<";
					break;
				case HavingComparator.MoreThan:
					val = ">";
					break;
			}
			return val;
		}

		public override string ToString()
		{
			// For example, the expression "Total" with MoreThan and 5 gives "Total > 5". The float
			// uses current-culture formatting.
			return expression + " " + ComparatorString(havingComparator) + " " + havingValue.ToString();
		}
	}
}
