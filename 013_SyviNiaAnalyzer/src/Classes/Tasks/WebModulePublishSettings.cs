/*
 * Holds how a report is split when published: a mode, a group level for per-group publishing, a
 * custom expression, an attributed value, and whether only immediate subordinates count for
 * per-manager publishing. Read and Write map these to a Publish XML element, and Clone copies
 * every field.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;

namespace SyviNia.Analyzer.Classes.Tasks
{
	public class WebModulePublishSettings : ISyviNiaXml, ICloneable
	{
		private PublishMode mode = PublishMode.Single;
		private int modeGroupLevel = 0;
		private string customExpression = null;
		private string attributed = null;
		private bool immediateSubordinates = true;

		public WebModulePublishSettings()
		{
		}

		public WebModulePublishSettings(XmlReader reader)
		{
			Read(reader);
		}

		public PublishMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		public int ModeGroupLevel
		{
			get { return modeGroupLevel; }
			set { modeGroupLevel = value; }
		}

		public string CustomExpression
		{
			get { return customExpression; }
			set { customExpression = value; }
		}

		public string Attributed
		{
			get { return attributed; }
			set { attributed = value; }
		}

		public bool ImmediateSubordinates
		{
			get { return immediateSubordinates; }
			set { immediateSubordinates = value; }
		}

		private void Clear()
		{
			// Uses the same values as the field initializers; Read calls this so absent elements
			// fall back to them.
			mode = PublishMode.Single;
			modeGroupLevel = 0;
			attributed = null;
			customExpression = null;
			immediateSubordinates = true;
		}

		public void Read(XmlReader reader)
		{
			reader.ReadStartElement("Publish");
			Clear();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Attributed":
						try { attributed = reader.ReadElementString("Attributed");	}
						catch { attributed = null; }
						break;
					case "Mode":
						// For an unrecognised mode name, TryParse sets mode to
						// default(PublishMode) rather than keeping the earlier value; a bad number
						// likewise gives level 0.
						Enum.TryParse<PublishMode>(reader.ReadElementString("Mode"), out mode);
						break;
					case "ModeGroupLevel":
						int.TryParse(reader.ReadElementString("ModeGroupLevel"), out modeGroupLevel);
						break;
					case "CustomExpression":
						try { customExpression = reader.ReadElementString("CustomExpression"); }
						catch { customExpression = null; }
						break;
					case "ImmediateSubordinates":
						immediateSubordinates = XmlSupport.ReadBoolean(reader, true);
						break;
					default: reader.Skip(); break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Publish");
			writer.WriteElementString("Mode", mode.ToString());
			// The group level is written only for PerGroup, so other modes read back with level 0.
			if (mode == PublishMode.PerGroup)
				writer.WriteElementString("ModeGroupLevel", modeGroupLevel.ToString());
			// Null strings are omitted rather than written empty, so a read restores them as null
			// through Clear.
			if (attributed != null)
				writer.WriteElementString("Attributed", attributed);
			if (customExpression != null)
				writer.WriteElementString("CustomExpression", customExpression);
			writer.WriteElementString("ImmediateSubordinates", immediateSubordinates.ToString());
			writer.WriteEndElement();
		}

		public object Clone()
		{
			// All five fields are enums, ints, bools or strings, so a member-wise copy is a full
			// copy.
			return new WebModulePublishSettings
				{
					Attributed = attributed,
					Mode = mode,
					ModeGroupLevel = modeGroupLevel,
					CustomExpression = customExpression,
					immediateSubordinates = immediateSubordinates
				};
		}
	}
}
