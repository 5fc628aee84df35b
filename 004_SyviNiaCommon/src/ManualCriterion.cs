/*
 * A criterion whose expression is a free text string given directly; that string is both its
 * display value and its expression. It is stored as the HTML-encoded text of a manualCriterion XML
 * element.
 */
using System;
using System.Web;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common.Resources;

namespace SyviNia.Common
{
	[Serializable]
	public class ManualCriterion : Criterion, ICloneable, ISyviNiaXml
	{
		public string Expression;

		public ManualCriterion()
		{
		}

		public ManualCriterion(XmlReader reader)
		{
			Read(reader);
		}

		public ManualCriterion(string expression)
		{
			Expression = expression;
		}

		public override string GetName()
		{
			return Strings.Localizer["ManualCriterion.Name"];
		}

		public override string GetValuesDisplayString()
		{
			return Expression;
		}

		public override string GetExpression()
		{
			return Expression;
		}

		public override object Clone()
		{
			return new ManualCriterion(Expression);
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("manualCriterion");
			// Decoding undoes the HtmlEncode applied in Write, so the expression survives a round
			// trip unchanged.
			Expression = HttpUtility.HtmlDecode(XmlSupport.ReadString(reader, ""));
			reader.ReadEndElement();
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteStartElement("manualCriterion");
			writer.WriteString(HttpUtility.HtmlEncode(Expression));
			writer.WriteEndElement();
		}
	}
}
