/*
 * Limits a member's values to a set of time ranges, turning each range into an inclusive bounds
 * check and joining the checks with "or". It is stored as a timeCriterion XML element holding the
 * member and the range collection.
 */
using System;
using System.Text;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common.Resources;

namespace SyviNia.Common
{
	[Serializable]
	public class TimeCriterion : CriterionWithMember, ICloneable, ISyviNiaXml
	{
		public TimeSet Times = new TimeSet();

		public TimeCriterion()
		{
		}

		public TimeCriterion(XmlReader reader)
		{
			Read(reader);
		}

		public TimeCriterion(Member member, TimeSet times)
		{
			Member = member;
			Times = times;
		}

		public override string GetName()
		{
			return Member.DisplayName;
		}

		public override string GetValuesDisplayString()
		{
			return Times.ToString();
		}

		public override string GetExpression()
		{
			// An empty time set gives an empty expression.
			if (Times.Items.Count == 0)
				return "";

			// For DateTime members only the time of day is compared.
			string secondary = Member.Type == typeof(DateTime) ? ".TimeOfDay" : "";

			StringBuilder buffer = new StringBuilder();
			buffer.Append("(");
			for (int i = 0; i < Times.Items.Count; i++)
			{
				// Example: a DateTime member Start with one range gives "(([Start.TimeOfDay] >=
				// {lower} and [Start.TimeOfDay] <= {upper}))", where the bounds are each item's
				// string form.
				buffer.Append("([" + Member.Name + secondary + "] >= {" + Times.Items[i].Lower + "} and [" +
				              Member.Name + secondary + "] <= {" + Times.Items[i].Upper + "})");

				if (i != Times.Items.Count - 1)
					buffer.Append(" or ");
			}
			buffer.Append(")");

			return buffer.ToString();
		}

		public override object Clone()
		{
			// The clone shares the Member but gets its own copy of the time set.
			return new TimeCriterion(Member, (TimeSet) Times.Clone());
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("timeCriterion");

			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "member":
						Member = Member.GetMember(reader);
						break;
					
					case "timeRangeCollection":
						Times = new TimeSet(reader);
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
			writer.WriteStartElement("timeCriterion");
			Member.Write(writer);

			Times.Write(writer);

			writer.WriteEndElement();
		}
	}
}
