using System.Drawing;
using SyviNia.Library;
using System;
using System.Xml;

namespace SyviNia.Vantage.WebModule.Code
{
	/// <summary>
	/// Class representing the colors in the web module.
	/// </summary>
	public class WebColors : ISyviNiaXml
	{
		/// <summary>
		/// Construct a new WebColors object.
		/// </summary>
		public WebColors()
		{
			baseColor = Color.Black;
		}

		/// <summary>
		/// Get or set the base color.
		/// </summary>
		public Color BaseColor
		{
			get { return baseColor; }
			set { baseColor = value; }
		}

		/// <summary>
		/// Get the light variant of the base color.
		/// </summary>
		public Color Light
		{
			// Each variant is derived fresh from baseColor on every get, so changing BaseColor
			// updates all of them.
			get { return EyeCandy.Adjust(baseColor, 0, 0.7, 0.25); }
		}

		/// <summary>
		/// Get the dark variant of the base color.
		/// </summary>
		public Color Dark
		{
			get { return EyeCandy.Adjust(baseColor, 0, 1.2, -0.3); }
		}

		public Color LinkNormal
		{
			get { return EyeCandy.Adjust(baseColor, 0, 1, 0); }
		}

		public Color LinkHover
		{
			get { return EyeCandy.Adjust(baseColor, 0, 1, 0.1); }
		}

		public Color LinkVisited
		{
			get { return EyeCandy.Adjust(baseColor, 0, 1, -0.1); }
		}

		/// <summary>
		/// Convert a Color to an HTML string.
		/// </summary>
		public string ToHtml(Color color)
		{
			// Each channel is written as two lowercase hex digits, so red 255, green 128, blue 0
			// gives "#ff8000".
			return string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
		}

		#region ISyviNiaXml Members

		/// <summary>
		/// Read web colors from XML.
		/// </summary>
		public void Read(XmlReader reader)
		{
			// An empty <WebColors/> has no end tag, so it is consumed whole and the current base
			// colour is kept.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("WebColors");
				return;
			}

			reader.ReadStartElement("WebColors");

			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "BaseColor":
						string hex = reader.ReadElementString("BaseColor");
						// Values that are not six characters long are ignored and the colour stays
						// as it was; six non-hex characters make int.Parse throw.
						if (hex.Length == 6)
						{
							int r = int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
							int g = int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
							int b = int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
							// Alpha is fixed at 255, so alpha is never stored or restored.
							baseColor = Color.FromArgb(r, g, b);
						}
						break;
					default:
						reader.Skip();
						break;
				}
			}

			reader.ReadEndElement();
		}

		/// <summary>
		/// Write web colors to XML.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("WebColors");

			// Written without the "#" so that Read's six-character check accepts it.
			writer.WriteElementString("BaseColor",
				string.Format("{0:x2}{1:x2}{2:x2}", baseColor.R, baseColor.G, baseColor.B));

			writer.WriteEndElement();
		}

		#endregion
		#region Private members

		/// <summary>
		/// Base color.
		/// </summary>
		Color baseColor;
		#endregion
	}
}
