/*
 * Describes a record filter and turns it into an expression string, either from a custom
 * expression kept as text or from a list of criteria. FilterDefinition picks the source by its
 * mode. CriterionCollection joins the criteria's clauses with "and", skipping empty ones. Each
 * Criterion subclass builds its own clause and display text. In XML, the element name of each
 * criterion selects the class that reads it back, and cloning copies every criterion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Collections;
using System.ComponentModel;

namespace SyviNia.Common
{
	[Serializable]
	public class FilterDefinition : ICloneable, Library.ISyviNiaXml
	{
		public FilterDefinition() { }
		public FilterDefinition(XmlReader reader)
		{
			Read(reader);
		}
		public FilterDefinition(string expression)
		{
			mode = FilterMode.Expression;
			customFilter = expression;
		}

		/// <summary>
		/// FilterMode.Criteria uses the criteria list; any other mode returns customFilter as
		/// written.
		/// </summary>
		private FilterMode mode;
		public FilterMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}
		private string customFilter;
		public string CustomFilter
		{
			get { return customFilter; }
			set { customFilter = value; }
		}
		private CriterionCollection criteria = new CriterionCollection();
		public CriterionCollection Criteria
		{
			get { return criteria; }
		}

		/// <summary>
		/// An empty list yields null, while a list whose clauses are all empty yields "".
		/// </summary>
		public string GetExpression()
		{
			switch (mode)
			{
				case FilterMode.Criteria:
					if (criteria.Count == 0)
						return null;
					else
						return criteria.GetExpression();

				default:
					return customFilter;
			}
		}

		#region Utility functions
		public void Copy(FilterDefinition source)
		{
			this.mode = source.mode;
			this.customFilter = source.customFilter;
			this.criteria = (CriterionCollection)source.criteria.Clone();
		}

		public object Clone()
		{
			FilterDefinition clone = new FilterDefinition();
			clone.Copy(this);
			return clone;
		}
		#endregion

		#region IO
		#region XML
		/// <summary>
		/// Read in the object from the specified reader
		/// </summary>
		/// <param name="reader">the XmlReader to read from.</param>
		public void Read(XmlReader reader)
		{
			// Attributes are read only when the reader sits on filterDefinition; MoveToElement
			// returns to the element so ReadStartElement can consume it.
			if (reader.Name == "filterDefinition")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "filterMode":
							this.mode = (FilterMode)int.Parse(reader.Value);
							break;

						case "customFilter":
							this.customFilter = reader.Value;
							break;
					}
				}
				reader.MoveToElement();
			}

			reader.ReadStartElement("filterDefinition");
			// A fresh collection replaces the old one, so without a criteria element the filter
			// has no criteria.
			this.criteria = new CriterionCollection();
			if (reader.Name == "criteria")
			{
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("criteria");
				}
				else
				{
					reader.ReadStartElement("criteria");
					while (reader.NodeType != XmlNodeType.EndElement)
					{
						// The element name picks the class; each class's Write emits the name
						// matched here, and unknown elements are skipped whole.
						switch (reader.Name)
						{
							case "criterion":
								this.criteria.Add(new RecordCriterion(reader));
								break;
							case "dateCriterion":
								this.criteria.Add(new DateCriterion(reader));
								break;
							case "relativeDateCriterion":
								this.criteria.Add(new RelativeDateCriterion(reader));
								break;
							case "dayOfWeekCriterion":
								this.criteria.Add(new DayOfWeekCriterion(reader));
								break;
							case "timeCriterion":
								this.criteria.Add(new TimeCriterion(reader));
								break;
							case "manualCriterion":
								this.criteria.Add(new ManualCriterion(reader));
								break;
							default:
								reader.Skip();
								break;
						}
					}
					reader.ReadEndElement();
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Write the object to the specified writer
		/// </summary>
		/// <param name="writer">the XmlWriter to write to.</param>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("filterDefinition");
			// The mode is stored as its integer value, which Read parses back with int.Parse.
			writer.WriteAttributeString("filterMode", ((int)this.mode).ToString());
			writer.WriteAttributeString("customFilter", this.customFilter);
			writer.WriteStartElement("criteria");
			foreach (Criterion criterion in this.criteria)
			{
				criterion.Write(writer);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion
		#endregion
	}

	[Serializable]
	public class CriterionCollection : System.Collections.CollectionBase, ICloneable
	{
		public CriterionCollection() { }

		#region Collection maintenance
		public int Add(Criterion item)
		{
			return List.Add(item);
		}

		public Criterion this[int index]
		{
			get { return (Criterion)List[index]; }
			set { List[index] = value; }
		}

		public void Remove(Criterion item)
		{
			List.Remove(item);
		}
		#endregion

		/// <summary>
		/// Empty clauses are left out and the rest joined by " and ". Example: "(A IN [1])", "" and
		/// "(B)" give "(A IN [1]) and (B)".
		/// </summary>
		public string GetExpression()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int j = 0; j < Count; j++)
			{
				string expr = this[j].GetExpression();
				if (expr != "")
				{
					if (builder.Length > 0)
						builder.Append(" and ");
					builder.Append(expr);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Each criterion is copied through its own Clone, so the two lists share no criterion
		/// objects.
		/// </summary>
		public object Clone()
		{
			CriterionCollection copy = new CriterionCollection();
			foreach (Criterion criterion in this)
				copy.Add((Criterion)criterion.Clone());
			return copy;
		}

	}

	[Serializable]
	public abstract class Criterion
	{
		public abstract string GetName();
		public abstract string GetValuesDisplayString();
		public abstract string GetExpression();
		public abstract object Clone();
		#region IO
		#region XML
		public abstract void Write(XmlWriter writer);
		#endregion
		#endregion
	}

	public abstract class CriterionWithMember : Criterion
	{
		public Member Member;
	}

	/// <summary>
	/// Matches a summary value against a list of values, exactly or, for values reported as globs,
	/// with LIKE.
	/// </summary>
	[Serializable]
	public class RecordCriterion : Criterion, ICloneable, Library.ISyviNiaXml
	{
		public bool Include = true;
		public Queries.SummaryInfo Summary;
		public string Alias;
		public string[] Values;

		public RecordCriterion() { }
		public RecordCriterion(XmlReader reader)
		{
			Read(reader);
		}

		public RecordCriterion(bool include, Queries.SummaryInfo summary, string alias, string[] values)
		{
			this.Include = include;
			this.Summary = summary;
			this.Alias = alias;
			this.Values = values;
		}

		public override string GetName()
		{
			if (Alias != null && Alias.Length > 0)
				return Resources.Strings.Localizer.GetFormat("RecordCriterion.NameAliased", Summary.Name, Alias);
			else
				return Summary.Name;
		}

		public override string GetValuesDisplayString()
		{
			StringBuilder builder = new StringBuilder();
			for (int j = 0; j < this.Values.Length; j++)
			{
				builder.Append(this.Values[j]);
				if (j < Values.Length - 1)
					builder.Append(", ");
			}
			return builder.ToString();
		}

		/// <summary>
		/// Non-glob values form one IN list: quoted for string types or any alias, braced for
		/// DateTime and TimeSpan, raw otherwise. Each glob becomes a LIKE clause joined by OR.
		/// Trailing ", " (2 chars) and " OR " (4 chars) are cut, both parts OR-ed, and the result
		/// wrapped in ( ), or !( ) when Include is false. Example: numeric M with 10 and glob 2*
		/// gives ((M IN [10]) OR (M LIKE "2*")).
		/// </summary>
		public override string GetExpression()
		{
			string member = this.Summary.Expression;
			// Any non-null alias, even an empty one, wraps the member and forces values to be
			// quoted.
			if (Alias != null)
				member = string.Format("Alias(\"{0}\", {1})", Function.Escape(Alias, "\""), member);
			string expr = "";
			System.Text.StringBuilder inBuilder = new System.Text.StringBuilder();
			System.Text.StringBuilder likeBuilder = new System.Text.StringBuilder();
			foreach (string val in Values)
			{
				if (GlobCompiler.IsGlob(val))
				{
					likeBuilder.Append(member);
					likeBuilder.Append(" LIKE \"");
					likeBuilder.Append(Function.Escape(val, "\""));
					likeBuilder.Append("\"");
					likeBuilder.Append(" OR ");
				}
				else
				{
					if (Summary.Type == typeof(string[])
						|| Summary.Type == typeof(string)
						|| Alias != null)
					{
						inBuilder.AppendFormat("\"{0}\"", Function.Escape(val, "\""));
					}
					else if (Summary.Type == typeof(DateTime) || Summary.Type == typeof(TimeSpan))
					{
						inBuilder.Append("{");
						inBuilder.Append(val);
						inBuilder.Append("}");
					}
					else
					{
						inBuilder.Append(val);
					}
					inBuilder.Append(", ");
				}
			}
			if (inBuilder.Length > 2)
			{
				inBuilder.Length -= 2;
				expr = member + " IN [" + inBuilder.ToString() + "]";
			}
			if (likeBuilder.Length > 4)
			{
				likeBuilder.Length -= 4;
				if (expr != "")
					expr = "(" + expr + ") OR (" + likeBuilder.ToString() + ")";
				else
					expr = likeBuilder.ToString();
			}
			// With no values the result is "", which CriterionCollection leaves out.
			if (expr != "")
			{
				if (!Include)
					expr = string.Format("!({0})", expr);
				else
					expr = string.Format("({0})", expr);
			}
			return expr;
		}

		public override object Clone()
		{
			// The values array is copied; Summary is shared with the original.
			return new RecordCriterion(this.Include, this.Summary, Alias, (string[])Values.Clone());
		}

		#region IO
		#region XML
		public void Read(XmlReader reader)
		{
			// Alias is reset only on a criterion element. An empty element leaves Summary and
			// Values unchanged; otherwise the summary comes first, then the values, as Write
			// orders them.
			if (reader.Name == "criterion")
			{
				Alias = null;
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "include":
							this.Include = bool.Parse(reader.Value);
							break;
						case "alias":
							Alias = reader.Value;
							break;
					}
				}
				reader.MoveToElement();
			}
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("criterion");
			}
			else
			{
				reader.ReadStartElement("criterion");
				this.Summary = new SyviNia.Common.Queries.SummaryInfo(reader);
				ArrayList values = new ArrayList();
				if (reader.IsEmptyElement)
				{
					reader.ReadStartElement("values");
				}
				else
				{
					reader.ReadStartElement("values");
					while(reader.NodeType != XmlNodeType.EndElement && reader.Name == "value")
					{
						values.Add(reader.ReadElementString("value"));
					}
					reader.ReadEndElement();
				}
				this.Values = (string[])values.ToArray(typeof(string));
				reader.ReadEndElement();
			}
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("criterion");
			writer.WriteAttributeString("include", this.Include.ToString());
			// The alias attribute appears only for a non-null alias, so null and empty aliases
			// stay distinct after reloading.
			if (Alias != null)
				writer.WriteAttributeString("alias", Alias);
			this.Summary.Write(writer);
			writer.WriteStartElement("values");
			foreach (string value in this.Values)
			{
				writer.WriteElementString("value", value);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// Filters a date member to one day or an inclusive range of days; both ends default to today.
	/// </summary>
	[Serializable]
	public class DateCriterion : CriterionWithMember, ICloneable, Library.ISyviNiaXml
	{
		public DateTime Start = DateTime.Today;
		public DateTime End = DateTime.Today;

		public DateCriterion() { }
		public DateCriterion(XmlReader reader)
		{
			Read(reader);
		}
		public DateCriterion(Member member, DateTime start, DateTime end)
		{
			this.Member = member;
			this.Start = start;
			this.End = end;
		}
		public override string GetName()
		{
			return Member.DisplayName;
		}
		public override string GetValuesDisplayString()
		{
			return Start.ToString() + " to " + End.ToString();
		}
		/// <summary>
		/// Compares the member's Date part, ignoring time of day; equal dates give an equality
		/// test, otherwise both bounds are inclusive, formatted as current-culture short dates.
		/// </summary>
		public override string GetExpression()
		{
			if (Start.Date == End.Date)
				return "[" + Member.Name + ".Date]" + " = {" + Start.ToString("d") + "}";
			return "[" + Member.Name + ".Date]" + " >= {" + Start.ToString("d") + "} and [" + Member.Name + ".Date] <= {" + End.ToString("d") + "}";
		}
		public override object Clone()
		{
			return new DateCriterion(Member, Start, End);
		}

		#region IO
		#region XML
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("dateCriterion");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "member":
						this.Member = Member.GetMember(reader);
						break;
					case "start":
						// The yyyy-MM-dd text from Write carries only the date, so time of day
						// does not survive saving and loading.
						this.Start = DateTime.ParseExact(reader.ReadElementString(), "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
						break;
					case "end":
						this.End = DateTime.ParseExact(reader.ReadElementString(), "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("dateCriterion");
			Member.Write(writer);
			writer.WriteElementString("start", Start.ToString("yyyy-MM-dd"));
			writer.WriteElementString("end", End.ToString("yyyy-MM-dd"));
			writer.WriteEndElement();
		}
		#endregion
		#endregion
	}

	[Serializable]
	public class RelativeDateCriterion : CriterionWithMember, ICloneable, Library.ISyviNiaXml
	{
		public int Periods = 1;
		public TimeUnit TimeUnit;
		public bool IncludeCurrent;

		public RelativeDateCriterion() { }
		public RelativeDateCriterion(XmlReader reader)
		{
			Read(reader);
		}
		public RelativeDateCriterion(Member member, int periods, TimeUnit timeUnit, bool includeCurrent)
		{
			this.Member = member;
			this.Periods = periods;
			this.TimeUnit = timeUnit;
			this.IncludeCurrent = includeCurrent;
		}
		public override string GetName()
		{
			return Member.DisplayName;
		}
		public override string GetValuesDisplayString()
		{
			// Example: 3 periods of Day gives "Last 3 Days.", or with IncludeCurrent "Last 3 Days,
			// including the current day."
			return "Last " + Periods + " " + TimeUnit + (IncludeCurrent ? "s, including the current " + TimeUnit.ToString().ToLower() + "." : "s.");
		}
		public override string GetExpression()
		{
			// Now is cut to the start of its unit for Day, Month and Year (today at midnight),
			// Hour and Minute; other units keep the full time. With IncludeCurrent the current
			// unit counts as one period: one lower bound at offset 1 - Periods. Otherwise the
			// range runs from -Periods up to, not including, offset 0. Example: Periods 3 gives
			// -2, or -3 to 0.
			DateTime now = DateTime.Now;
			switch (TimeUnit)
			{
				case TimeUnit.Day:
				case TimeUnit.Month:
				case TimeUnit.Year:
					now = DateTime.Today;
					break;
				case TimeUnit.Hour:
					now = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
					break;
				case TimeUnit.Minute:
					now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
					break;
			}
			if (IncludeCurrent)
				return "[" + Member.Name + "] >= {" + OffsetDate(now, 1 - Periods, TimeUnit).ToString() + "}";
			else
				return "[" + Member.Name + "] >= {" + OffsetDate(now, -Periods, TimeUnit).ToString() + "} and [" + Member.Name + "] < {" + OffsetDate(now, 0, TimeUnit).ToString() + "}";
		}

		private DateTime OffsetDate(DateTime date, int timePeriods, TimeUnit timeUnit)
		{
			return Common.DateSupport.OffsetDate(date, timePeriods, timeUnit);
		}

		public override object Clone()
		{
			return new RelativeDateCriterion(Member, Periods, TimeUnit, IncludeCurrent);
		}

		#region IO
		#region XML
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("relativeDateCriterion");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "member":
						this.Member = Member.GetMember(reader);
						break;
					case "periods":
						this.Periods = int.Parse(reader.ReadElementString());
						break;
					case "timeUnit":
						// The unit is stored by enum name, the form Write produces.
						this.TimeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), reader.ReadElementString());
						break;
					case "includeCurrent":
						this.IncludeCurrent = bool.Parse(reader.ReadElementString());
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("relativeDateCriterion");
			Member.Write(writer);
			writer.WriteElementString("periods", Periods.ToString());
			writer.WriteElementString("timeUnit", TimeUnit.ToString());
			writer.WriteElementString("includeCurrent", IncludeCurrent.ToString());
			writer.WriteEndElement();
		}
		#endregion
		#endregion
	}

	[Serializable]
	public class DayOfWeekCriterion : CriterionWithMember, ICloneable, Library.ISyviNiaXml
	{
		/// <summary>
		/// Seven flags indexed as the culture's DayNames, Sunday first; index j is also the number
		/// compared with DayOfWeek in the expression.
		/// </summary>
		public bool[] Days = new bool[7];

		public DayOfWeekCriterion() { }
		public DayOfWeekCriterion(XmlReader reader)
		{
			Read(reader);
		}
		public DayOfWeekCriterion(Member member, bool[] days)
		{
			this.Member = member;
			this.Days = days;
		}
		public override string GetName()
		{
			return Member.DisplayName;
		}
		public override string GetValuesDisplayString()
		{
			StringBuilder builder = new StringBuilder();
			string[] dayNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
			for (int j = 0; j < Days.Length; j++)
			{
				if (Days[j])
				{
					builder.Append(dayNames[j]);
					builder.Append(", ");
				}
			}
			// Drops the trailing ", " after the last selected day; no selection gives "".
			if (builder.Length >= 2)
				builder.Remove(builder.Length - 2, 2);
			return builder.ToString();
		}

		public override string GetExpression()
		{
			string expr = "";
			// No selected day means no clause, which CriterionCollection skips; otherwise each
			// selected day adds DayOfWeek([member])=j, joined with Or.
			if (!Days[0] && !Days[1] && !Days[2] && !Days[3] && !Days[4] && !Days[5] && !Days[6])
				return "";
			for (int j = 0; j < Days.Length; j++)
			{
				if (Days[j])
					expr = FunctionParser.AddFiltersStrings(expr, "DayOfWeek([" + Member.Name + "])=" + j, JoinOperator.Or);
			}
			return expr;
		}

		public override object Clone()
		{
			return new DayOfWeekCriterion(Member, Days == null ? null : (bool[])Days.Clone());
		}

		#region IO
		#region XML
		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("dayOfWeekCriterion");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "member":
						this.Member = Member.GetMember(reader);
						break;
					case "days":
						reader.ReadStartElement();
						// Fills Days in document order into the existing array; it has seven
						// slots, and flags without a day element keep their previous values.
						for (int j = 0; reader.Name == "day"; j++)
						{
							this.Days[j] = bool.Parse(reader.ReadElementString("day"));
						}
						reader.ReadEndElement();
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("dayOfWeekCriterion");
			Member.Write(writer);
			writer.WriteStartElement("days");
			foreach (bool day in Days)
			{
				writer.WriteElementString("day", day.ToString());
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion
		#endregion
	}

}
