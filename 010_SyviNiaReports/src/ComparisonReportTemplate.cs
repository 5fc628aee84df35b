/*
 * A named comparison report template with four levels, all created up front, of which only level 1
 * starts in use. Read and Write handle a comparisonReportTemplate element in this order: the
 * schema attribute, the template ID, then levels 1 to 4, with each level delegating to
 * ComparisonReportLevel. Assign replaces the four levels with clones of another template's levels
 * and then runs the base assignment. LevelToInt and IntToLevel map between the level objects and
 * the numbers 1 to 4.
 */
using System;
using System.Xml;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Reports
{
	[Serializable()]
	public class ComparisonReportTemplate : SyviNia.Common.Template, ISyviNiaXml
	{
		private ComparisonReportLevel level1;
		private ComparisonReportLevel level2;
		private ComparisonReportLevel level3;
		private ComparisonReportLevel level4;

		#region Properties

		public ComparisonReportLevel Level1
		{
			get
			{
				return level1;
			}
			set
			{
				level1 = value;
			}
		}
		public ComparisonReportLevel Level2
		{
			get
			{
				return level2;
			}
			set
			{
				level2 = value;
			}
		}
		public ComparisonReportLevel Level3
		{
			get
			{
				return level3;
			}
			set
			{
				level3 = value;
			}
		}
		public ComparisonReportLevel Level4
		{
			get
			{
				return level4;
			}
			set
			{
				level4 = value;
			}
		}

		#endregion

		public ComparisonReportTemplate(string name, Type schema)
			: base(name)
		{
			Schema = schema;
			level1 = new ComparisonReportLevel();
			level2 = new ComparisonReportLevel();
			level3 = new ComparisonReportLevel();
			level4 = new ComparisonReportLevel();
			// A new template uses level 1 only. Levels 2 to 4 exist but keep InUse false.
			level1.InUse = true;
		}

		public ComparisonReportTemplate()
		{
			level1 = new ComparisonReportLevel();
			level2 = new ComparisonReportLevel();
			level3 = new ComparisonReportLevel();
			level4 = new ComparisonReportLevel();
			level1.InUse = true;
		}

		/// <summary>
		/// Chaining to the parameterless constructor creates the four levels first, so Read can
		/// fill them in place.
		/// </summary>
		public ComparisonReportTemplate(XmlReader reader)
			: this()
		{
			Read(reader);
		}

		#region Methods: ISyviNiaXml Members

		public void Read(XmlReader reader)
		{
			if (reader.Name == "comparisonReportTemplate")
			{
				while (reader.MoveToNextAttribute())
				{
					switch (reader.Name)
					{
						case "schema":
							// The schema type is resolved through XmlSupport. If the attribute is
							// absent, Schema keeps its current value.
							Schema = XmlSupport.GetType(reader.Value);
							break;
					}
				}
			}

			reader.ReadStartElement("comparisonReportTemplate");
			// The template ID must come first, followed by exactly four comparisonReportLevel
			// elements. This mirrors the order Write uses.
			ID = new TemplateID(reader);
			level1.Read(reader);
			level2.Read(reader);
			level3.Read(reader);
			level4.Read(reader);
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("comparisonReportTemplate");
			writer.WriteAttributeString("schema", XmlSupport.GetTypeString(Schema));
			ID.Write(writer);
			level1.Write(writer);
			level2.Write(writer);
			level3.Write(writer);
			level4.Write(writer);
			writer.WriteEndElement();
		}

		#endregion

		public override void Assign(object source)
		{
			// The cast throws InvalidCastException when source is not a ComparisonReportTemplate.
			// Cloning each level keeps this template's levels separate from the source's.
			ComparisonReportTemplate template = (ComparisonReportTemplate)source;
			level1 = (ComparisonReportLevel)template.Level1.Clone();
			level2 = (ComparisonReportLevel)template.Level2.Clone();
			level3 = (ComparisonReportLevel)template.Level3.Clone();
			level4 = (ComparisonReportLevel)template.Level4.Clone();
			base.Assign(source);
		}

		public int LevelToInt(ComparisonReportLevel level)
		{
			int ilevel = -1;
			// This is a reference comparison, so a level with identical settings that belongs to
			// another template returns -1. For example, LevelToInt(Level3) gives 3, but
			// LevelToInt((ComparisonReportLevel)Level3.Clone()) gives -1.
			if (level == level1)
				return 1;
			else if (level == level2)
				return 2;
			else if (level == level3)
				return 3;
			else if (level == level4)
				return 4;
			return ilevel;
		}
		public ComparisonReportLevel IntToLevel(int level)
		{
			ComparisonReportLevel rlevel = null;
			// Any number outside 1 to 4, such as 0 or 5, returns null.
			switch (level)
			{
				case 1:
					rlevel = level1;
					break;
				case 2:
					rlevel = level2;
					break;
				case 3:
					rlevel = level3;
					break;
				case 4:
					rlevel = level4;
					break;
			}
			return rlevel;
		}
	}
}
