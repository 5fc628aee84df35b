/*
 * Keeps a table of named colours derived from one default colour and saves it to and from XML. An
 * entry holds a fixed colour, hue, saturation and luminance offsets against the default, or the
 * name of another entry to contrast with in black or white. ColorSet owns the table and recomputes
 * every automatic entry when Auto(Color) gets a new default. ColorEntry holds one entry's settings
 * and raises Changed from most setters. Add attaches a listener so an entry's change raises the
 * set's own Changed; entries placed by Read or Clone go straight into the table without it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace SyviNia.Common
{
	[Serializable]
	public class ColorSet : ICloneable, Library.ISyviNiaXml
	{
		private Color defaultColor;
		/// <summary>
		/// Maps entry name to ColorEntry; a missing key yields null, which the lookups below test
		/// for instead of catching.
		/// </summary>
		private Hashtable colorEntries = new Hashtable();

		public ColorSet(Color defaultColor)
		{
			this.defaultColor = defaultColor;
		}

		private void Add(ColorEntry entry)
		{
			Add(entry, true);
		}

		/// <summary>
		/// With auto set, the colour is computed from defaultColor before storing, so a contrast
		/// entry only gets black or white if the entry it names is already present. A duplicate
		/// name makes Hashtable.Add throw before the listener is attached.
		/// </summary>
		private void Add(ColorEntry entry, bool auto)
		{
			if (auto)
				Auto(defaultColor, entry);
			colorEntries.Add(entry.Name, entry);
			entry.Changed += new System.EventHandler(entry_Changed);
			OnChanged();
		}

		private void Add(string name, Color color, double hue, double saturation, double luminance)
		{
			Add(new ColorEntry(name, color, hue, saturation, luminance));
		}

		public void Add(string name, Color color)
		{
			Add(new ColorEntry(name, color));
		}

		/// <summary>
		/// Starts as Color.Empty with Auto on and stays Empty if the named contrast entry is not in
		/// the table yet.
		/// </summary>
		public void Add(string name, string contrastEntry)
		{
			Add(new ColorEntry(name, contrastEntry));
		}

		public void Add(string name, double hue, double saturation, double luminance)
		{
			Add(name, Adjust(defaultColor, hue, saturation, luminance), hue, saturation, luminance);
		}

		/// <summary>
		/// Only the stored offsets change; Color is recomputed at the next Auto(Color), and only if
		/// the entry's Auto flag is set. Each setter raises the entry's Changed too, so listeners
		/// get several events.
		/// </summary>
		public void Force(string name, double hue, double saturation, double luminance)
		{
			ColorEntry entry = (ColorEntry)colorEntries[name];
			if (entry != null)
			{
				entry.Hue = hue;
				entry.Saturation = saturation;
				entry.Luminance = luminance;
				OnChanged();
			}
			else
			{
				Add(name, hue, saturation, luminance);
			}
		}

		/// <summary>
		/// Clearing Auto first keeps a later Auto(Color) from overwriting the colour set here.
		/// </summary>
		public void Force(string name, Color color)
		{
			ColorEntry entry = (ColorEntry)colorEntries[name];
			if (entry != null)
			{
				entry.Auto = false;
				entry.Color = color;
				OnChanged();
			}
			else
			{
				Add(name, color);
			}
		}

		/// <summary>
		/// The ContrastEntry setter raises no event, so OnChanged here reports the change; the
		/// colour itself waits for a later Auto call.
		/// </summary>
		public void Force(string name, string contrastEntry)
		{
			ColorEntry entry = (ColorEntry)colorEntries[name];
			if (entry != null)
			{
				entry.Auto = true;
				entry.ContrastEntry = contrastEntry;
				OnChanged();
			}
			else
			{
				Add(name, contrastEntry);
			}
		}

		/// <summary>
		/// Leaving the Changing bracket raises Changed, and the OnChanged call after it raises it a
		/// second time.
		/// </summary>
		public void Auto(Color color)
		{
			Changing = true;
			defaultColor = color;
			foreach (DictionaryEntry pair in colorEntries)
				Auto(color, (ColorEntry)pair.Value);
			Changing = false;
			OnChanged();
		}

		/// <summary>
		/// Entries without Auto are left alone. A contrast entry is resolved first, recursively, so
		/// its colour is current before its brightness is read: above 0.5 gives black, otherwise
		/// white. A missing contrast entry leaves the colour unchanged.
		/// </summary>
		public void Auto(Color color, ColorEntry entry)
		{
			if (entry.Auto)
			{
				if (entry.ContrastEntry != null)
				{
					ColorEntry contrast = (ColorEntry)colorEntries[entry.ContrastEntry];
					if (contrast != null)
					{
						Auto(color, contrast);
						entry.Color = (contrast.Color.GetBrightness() > 0.5) ? Color.Black : Color.White;
						return;
					}
				}
				else
				{
					entry.Color = Adjust(color, entry.Hue, entry.Saturation, entry.Luminance);
				}
			}
		}

		public Color this[string name]
		{
			get 
			{ 
				// Reading an unknown name throws ArgumentException, while setting one is ignored;
				// a colour set on an Auto entry is replaced at the next Auto(Color).
				ColorEntry entry = (ColorEntry)colorEntries[name];
				if (entry == null)
					throw new ArgumentException(string.Format("Color '{0}' does not exist in this ColorSet", name), "name");
				return entry.Color; 
			}
			set
			{
				ColorEntry entry = (ColorEntry)colorEntries[name];
				if (entry != null)
					entry.Color = value;
			}
		}

		public bool Contains(string name)
		{
			return colorEntries.ContainsKey(name);
		}

		public ColorEntry GetEntry(string name)
		{
			return (ColorEntry)colorEntries[name];
		}

		/// <summary>
		/// Hue is the base hue scaled to 0..1 plus an offset, saturation a factor on the base,
		/// luminance an offset on the brightness; each is clamped to 0..1, hue included, so it does
		/// not wrap. Example: base hue 180, saturation 0.8, brightness 0.5 with 0.1, 0.5, 0.2 gives
		/// H 0.6, S 0.4, L 0.7.
		/// </summary>
		private Color Adjust(Color color, double hue, double saturation, double luminance)
		{
			Library.RGBHSL.HSL hsl = Library.RGBHSL.RGB_to_HSL(color);
			hsl.H = color.GetHue() / 360f + hue;
			hsl.S = saturation * color.GetSaturation();
			hsl.L = color.GetBrightness() + luminance;
			if (hsl.H > 1)
				hsl.H = 1;
			else if (hsl.H < 0)
				hsl.H = 0;
			if (hsl.S > 1)
				hsl.S = 1;
			else if (hsl.S < 0)
				hsl.S = 0;
			if (hsl.L > 1)
				hsl.L = 1;
			else if (hsl.L < 0)
				hsl.L = 0;
			return Library.RGBHSL.HSL_to_RGB(hsl);
		}

		public ICollection GetEntries()
		{
			return colorEntries.Values;
		}

		/// <summary>
		/// Existing entries are overwritten in place; new ones are added without Auto so they keep
		/// the source's colours. Entries absent from the source remain.
		/// </summary>
		public void Copy(ColorSet source)
		{
			Changing = true;
			defaultColor = source.defaultColor;
			foreach (ColorEntry entry in source.colorEntries.Values) 
			{
				ColorEntry local = (ColorEntry)this.colorEntries[entry.Name];
				if (local != null)
				{
					local.Copy(entry);
				}
				else
				{
					Add(new ColorEntry(entry), false);
				}
			}
			Changing = false;
			OnChanged();
		}

		/// <summary>
		/// The cloned entries go straight into the table, so the clone does not listen to them and
		/// starts with no Changed subscribers.
		/// </summary>
		public object Clone()
		{
			ColorSet clone = new ColorSet(defaultColor);
			foreach (DictionaryEntry entry in colorEntries)
				clone.colorEntries.Add(entry.Key, ((ColorEntry)entry.Value).Clone());
			return clone;
		}

		/// <summary>
		/// A nesting counter: true increments, false decrements, and reaching zero (never below)
		/// raises Changed. OnChanged does not consult it, so entry events still fire inside a
		/// batch.
		/// </summary>
		protected bool Changing
		{
			get { return changing > 0; }
			set 
			{ 
				changing += value ? 1 : -1;
				if (changing <= 0)
				{
					changing = 0;
					OnChanged();
				}
			}
		}

		[NonSerialized]
		private int changing;

		private void entry_Changed(object sender, System.EventArgs e)
		{
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}

		[field: NonSerialized]
		public event EventHandler Changed;


		public Color Default
		{
			get { return defaultColor; }
			set { defaultColor = value; }
		}

		public void Clear()
		{
			this.defaultColor = Color.Empty;
			this.colorEntries.Clear();
		}

		public ColorSet(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Clear runs first so entries from an earlier load do not remain. Unknown children are
		/// consumed by ReadElementString; a repeated entry name throws.
		/// </summary>
		public void Read(XmlReader reader)
		{
			Clear();
			reader.ReadStartElement("colorSet");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "defaultColor":
						this.defaultColor = Library.XmlSupport.ReadColor(reader, "defaultColor");
						break;
					
					case "colorEntries":
						if (reader.IsEmptyElement)
						{
							reader.ReadStartElement("colorEntries");
						}
						else
						{
							reader.ReadStartElement("colorEntries");
							while (reader.NodeType != XmlNodeType.EndElement)
							{
								// Only colorEntry elements are read. Any other child node here
								// is skipped.
								if (reader.Name == "colorEntry")
								{
									ColorEntry entry = new ColorEntry(reader);
									this.colorEntries.Add(entry.Name, entry);
								}
								else
								{
									reader.Skip();
								}
							}
							reader.ReadEndElement();
						}
						break;

					default:
						reader.ReadElementString();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("colorSet");
			Library.XmlSupport.WriteColor(writer, "defaultColor", this.defaultColor);
			writer.WriteStartElement("colorEntries");
			// Hashtable key order is not defined, so output order can differ from insertion order.
			foreach (string key in this.colorEntries.Keys)
			{
				((ColorEntry)this.colorEntries[key]).Write(writer);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Holds one colour: fixed when Auto is false, otherwise offsets against the set's default or,
	/// when ContrastEntry is set, the name of the entry to contrast with.
	/// </summary>
	[Serializable]
	public class ColorEntry : ICloneable, IComparable, Library.ISyviNiaXml
	{
		private string name;
		private Color color;
		private double hue;
		private double saturation;
		private double luminance;
		private string contrastEntry;
		private bool auto;

		internal ColorEntry(ColorEntry original)
		{
			Copy(original);
		}
	
		internal ColorEntry(string name, Color color)
			: this(name, color, 0, 0, 0, false)
		{
		}

		internal ColorEntry(string name, string contrastEntry)
			: this(name, Color.Empty, 0, 0, 0, true, contrastEntry)
		{
		}

		internal ColorEntry(string name, Color color, double hue, double saturation, double luminance)
			: this(name, color, hue, saturation, luminance, true)
		{
		}

		internal ColorEntry(string name, Color color, double hue, double saturation, double luminance, bool auto)
			: this(name, color, hue, saturation, luminance, auto, null)
		{
		}
		
		internal ColorEntry(string name, Color color, double hue, double saturation, double luminance, bool auto, string contrastEntry)
		{
			this.name = name;
			this.color = color;
			this.hue = hue;
			this.saturation = saturation;
			this.luminance = luminance;
			this.auto = auto;
			this.contrastEntry = contrastEntry;
		}

		/// <summary>
		/// Renaming does not re-key the entry in a ColorSet's table and raises no Changed event.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public Color Color
		{
			get { return color; }
			set 
			{ 
				color = value;
				OnChanged();
			}
		}

		public double Hue
		{
			get { return hue; }
			set 
			{ 
				hue = value;
				OnChanged();
			}
		}

		public double Saturation
		{
			get { return saturation; }
			set 
			{ 
				saturation = value;
				OnChanged();
			}
		}

		public double Luminance
		{
			get { return luminance; }
			set 
			{ 
				luminance = value;
				OnChanged();
			}
		}

		public string ContrastEntry
		{
			get { return contrastEntry; }
			set { contrastEntry = value; }
		}

		public bool Auto
		{
			get { return auto; }
			set 
			{ 
				auto = value;
				OnChanged();
			}
		}

		public void Copy(ColorEntry source)
		{
			this.name = source.Name;
			this.color = source.Color;
			this.hue = source.Hue;
			this.saturation = source.Saturation;
			this.luminance = source.Luminance;
			this.auto = source.Auto;
			this.contrastEntry = source.ContrastEntry;
			OnChanged();
		}

		public object Clone()
		{
			return new ColorEntry(name, color, hue, saturation, luminance, auto, contrastEntry);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}
		[field: NonSerialized]
		public event EventHandler Changed;

		/// <summary>
		/// Orders by name; an argument that is not a ColorEntry fails the cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			return name.CompareTo(((ColorEntry)obj).Name);
		}

		public void Clear()
		{
			this.name = "";
			this.color = Color.Empty;
			this.hue = 0;
			this.saturation = 0;
			this.luminance = 0;
			this.auto = false;
			this.contrastEntry = null;
		}

		public ColorEntry(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Clear resets every field first, so one missing from the XML keeps its reset value;
		/// contrastEntry stays null.
		/// </summary>
		public void Read(XmlReader reader)
		{
			Clear();
			reader.ReadStartElement("colorEntry");
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "name":
						this.name = Library.XmlSupport.ReadIfExists(reader, "name");
						break;

					case "color":
						this.color = Library.XmlSupport.ReadColor(reader, "color");
						break;

					case "hue":
						this.hue = Library.XmlSupport.ReadDouble(reader, "hue");
						break;

					case "saturation":
						this.saturation = Library.XmlSupport.ReadDouble(reader, "saturation");
						break;

					case "luminance":
						this.luminance = Library.XmlSupport.ReadDouble(reader, "luminance");
						break;

					case "auto":
						this.auto = bool.Parse(Library.XmlSupport.ReadIfExists(reader, "auto"));
						break;

					case "contrastEntry":
						this.contrastEntry = Library.XmlSupport.ReadIfExists(reader, "contrastEntry");
						break;

					default:
						reader.ReadElementString();
						break;
				}
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// Doubles use the invariant culture, independent of the current decimal separator;
		/// contrastEntry is written only when set, which Read turns back into null.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("colorEntry");
			writer.WriteElementString("name", this.name);
			Library.XmlSupport.WriteColor(writer, "color", this.color);
			Library.XmlSupport.WriteElement(writer, "hue", this.hue.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Library.XmlSupport.WriteElement(writer, "saturation", this.saturation.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Library.XmlSupport.WriteElement(writer, "luminance", this.luminance.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Library.XmlSupport.WriteElement(writer, "auto", this.auto);
			if (this.contrastEntry != null)
				Library.XmlSupport.WriteElement(writer, "contrastEntry", this.contrastEntry);
			writer.WriteEndElement();
		}
	}
}
