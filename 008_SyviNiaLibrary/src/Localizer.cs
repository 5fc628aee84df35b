/*
 * Translates Windows Forms user interfaces and individual strings through resource lookups keyed
 * by dotted names. A Localizer obtains a LocalizerAccess from GetLocalizerAccess, which draws on a
 * static cache keyed by UI culture, resource name and assembly, and reads either resx files loaded
 * from disk (after UseExternalStrings) or embedded ResourceManager resources. SetCulture changes
 * the thread culture and stamps a global time; each instance compares it with its own stamp in
 * CheckCulture before lookups and reloads its access when it is older. AutoLocalizer walks a
 * form's controls, menus and tool strips, builds keys such as "FormType.control", and assigns the
 * text found. Its List methods print the same keys and current texts as resx data lines.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace SyviNia.Library
{
	public class Localizer
	{
		/// <summary>
		/// Returned by the single-argument GetString and by the indexer when no key matches, so a
		/// missing string shows up visibly on screen.
		/// </summary>
		private string UnknownString
		{ get { return "<unknown resource string>"; } }
		
		/// <summary>
		/// Constructs a new Localised resource manager.
		/// </summary>
		/// <param name="resource">The name of the resource to load.</param>
		/// <param name="assembly">The assembly containing the set of resources.</param>
		public Localizer(string resource, Assembly assembly) : this(resource, assembly, null)
		{
		}
		
		/// <summary>
		/// Constructs a new Localised resource manager with a given context.
		/// </summary>
		/// <param name="resource">The name of the resource to load.</param>
		/// <param name="assembly">The assembly containing the set of resources.</param>
		/// <param name="context">The name of the context to ask for strings with.</param>
		public Localizer(string resource, Assembly assembly, string context)
		{
			// Applying the global culture to this thread first matters because GetLocalizerAccess
			// keys its cache on CultureInfo.CurrentUICulture.
			if (customCulture != null)
			{
				Thread.CurrentThread.CurrentCulture = customCulture;
				Thread.CurrentThread.CurrentUICulture = customCulture;
			}
			
			this.access = GetLocalizerAccess(resource, assembly);
			this.lastCultureUpdate = DateTime.Now;
			this.assembly = assembly;
			this.resource = resource;
			this.context = context;
		}
		
		/// <summary>
		/// Cache key for loaded resource access; two keys match only when culture, resource name
		/// and assembly are all equal.
		/// </summary>
		private class ResourceCacheInfo
		{
			
			private CultureInfo culture;
			private string resource;
			private Assembly assembly;
			
			public ResourceCacheInfo(CultureInfo culture, string resource, Assembly assembly)
			{
				this.culture = culture;
				this.resource = resource;
				this.assembly = assembly;
			}
			
			public CultureInfo Culture
			{
				get { return culture; }
			}
			
			public string Resource
			{
				get { return resource; }
			}
			
			public Assembly Assembly
			{
				get { return assembly; }
			}
			
			public override bool Equals(object obj)
			{
				if (!(obj is ResourceCacheInfo))
					return false;
				
				ResourceCacheInfo other = (ResourceCacheInfo)obj;
				
				if (!other.culture.Equals(culture))
					return false;
				
				if (!other.resource.Equals(resource))
					return false;
				
				if (!other.assembly.Equals(assembly))
					return false;
				
				return true;
			}
			
			/// <summary>
			/// XOR of the three hashes keeps equal keys on equal hashes, as Equals compares exactly
			/// these fields.
			/// </summary>
			public override int GetHashCode()
			{
				return culture.GetHashCode() ^ resource.GetHashCode() ^ assembly.GetHashCode();
			}
		}
		
		/// <summary>
		/// Shared by every Localizer, so instances for the same resource, assembly and UI culture
		/// reuse one LocalizerAccess.
		/// </summary>
		private static Dictionary<ResourceCacheInfo, LocalizerAccess> resourceCache =
			new Dictionary<ResourceCacheInfo, LocalizerAccess>();
		
		/// <summary>
		/// Moved forward by SetCulture; any instance whose lastCultureUpdate is earlier reloads its
		/// access in CheckCulture.
		/// </summary>
		private static DateTime lastGlobalCultureUpdate = DateTime.Now;
		
		// External strings
		internal class ExternalStringSet
		{
			
			private string location;
			private Dictionary<string, string> strings =
				new Dictionary<string, string>();
			
			/// <summary>
			/// Loads at construction, so the file's strings are fixed when the set is first
			/// requested.
			/// </summary>
			public ExternalStringSet(string location)
			{
				this.location = location;
				Load();
			}
			
			/// <summary>
			/// A missing file returns before Clear, leaving any strings already held in place.
			/// </summary>
			public void Load()
			{
				if (!File.Exists(location))
					return;
				
				strings.Clear();
				using (XmlReader reader = XmlReader.Create(location))
				{
					// Expects a "root" element whose "data" children carry a "name" attribute and
					// a nested "value" element, as in resx files.
					reader.ReadStartElement("root");
					// Every child that is not "data", including whitespace and other elements such
					// as headers, is skipped whole.
					while (reader.NodeType != XmlNodeType.EndElement)
						if (reader.Name == "data")
						{
							string name = null;
							string value = null;
							// Reads the name attribute, then MoveToElement returns to the element
							// so that ReadStartElement can consume it.
							reader.MoveToAttribute("name");
							name = reader.Value;
							reader.MoveToElement();
							
							reader.ReadStartElement("data");
							reader.ReadStartElement("value");
							value = reader.ReadString();
							reader.ReadEndElement();
							reader.ReadEndElement();
							
							// On duplicate names the first entry wins.
							if (name != null && value != null && !strings.ContainsKey(name))
								strings.Add(name, value);
						}
					else
						reader.Skip();
					
					reader.ReadEndElement();
				}
			}
			
			/// <summary>
			/// Returns null for an unknown key so callers can fall back to another set.
			/// </summary>
			public string GetString(string stringName)
			{
				if (!strings.ContainsKey(stringName))
					return null;
				
				return strings[stringName];
			}
		}
		
		/// <summary>
		/// Lazily maps resource names to string sets read from
		/// "&lt;location&gt;/&lt;resource&gt;.resx".
		/// </summary>
		internal class ExternalLocalisationSet
		{
			
			private string location;
			private Dictionary<string, ExternalStringSet> stringSets =
				new Dictionary<string, ExternalStringSet>();
			
			public ExternalLocalisationSet(string location)
			{
				this.location = location;
			}
			
			public ExternalStringSet this[string resource]
			{
				get {
					// Each resource file is read once and then reused; for example "Strings-de"
					// under "lang" reads "lang/Strings-de.resx".
					if (!stringSets.ContainsKey(resource))
						stringSets[resource] =
							new ExternalStringSet(Path.Combine(location, resource + ".resx"));
					
					return stringSets[resource];
				}
			}
		}
		
		private static ExternalLocalisationSet externalStrings = null;
		
		private static CultureInfo customCulture = null;
		
		/// <summary>
		/// Makes all new localisers use a specific culture.  This is global.
		/// </summary>
		public static void SetCulture(string culture)
		{
			CultureInfo info;
			// Names with a hyphen are built directly; a bare language such as "de" takes the first
			// specific culture with that two-letter name, in the order GetCultures returns them.
			if (culture.Contains("-"))
				info = new CultureInfo(culture);
			else
				info = Array.Find<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures),
				                               delegate(CultureInfo info_) {
				                               	return info_.TwoLetterISOLanguageName == culture;
				                               });
			
			// An unmatched language leaves the culture, customCulture and the global stamp
			// unchanged.
			if (info == null)
				return;
			
			Thread.CurrentThread.CurrentCulture = info;
			Thread.CurrentThread.CurrentUICulture = info;
			
			// Stored so that Localizers built later, possibly on other threads, apply the same
			// culture in their constructor.
			customCulture = info;
			lastGlobalCultureUpdate = DateTime.Now;
		}
		
		/// <summary>
		/// Makes all new localisers use strings loaded from resx files in a
		/// specific location.  This is global.
		/// </summary>
		public static void UseExternalStrings(string location, string culture)
		{
			externalStrings = new ExternalLocalisationSet(location);
			// Emptying the cache stops existing embedded-resource access from being reused instead
			// of the new external files.
			resourceCache.Clear();
			
			// SetCulture also moves the global stamp, which makes live instances reload through
			// CheckCulture.
			SetCulture(culture);
		}
		
		/// <summary>
		/// A strict comparison means an instance built after the last SetCulture keeps its access.
		/// </summary>
		private void CheckCulture()
		{
			if (lastGlobalCultureUpdate > lastCultureUpdate)
			{
				this.access = GetLocalizerAccess(resource, assembly);
				this.lastCultureUpdate = DateTime.Now;
			}
		}
		
		/// <summary>
		/// Refreshes the access before walking the form so the whole form uses one culture.
		/// </summary>
		public void Localize(ContainerControl form)
		{
			CheckCulture();
			AutoLocalizer.Localize(form, this);
		}
		
		public class AutoLocalizer
		{
			private AutoLocalizer()
			{
			}
			
			public static void Localize(ContainerControl form, string resource, Assembly assembly)
			{
				Localizer localizer = new Localizer(resource, assembly);
				Localize(form, localizer);
			}
			
			public static void Localize(ContainerControl form, Localizer localizer)
			{
				// The form's own title is looked up with an empty name, giving keys such as
				// "MainForm.".
				LocaliseObject(localizer, form, form, "");
				LocalizeChildren(localizer, form, form);
			}
			
			public static void LocalizeChildren(Localizer localizer, ContainerControl form, Control container)
			{
				foreach (Control c in container.Controls)
				{
					// Controls implementing ILocalizable localize themselves and are not descended
					// into below; tool strip items get keys prefixed with the strip's name.
					if (c is ILocalizable)
						(c as ILocalizable).Localize(localizer, form, c.Name);
					else if (c is ToolStrip)
						LocaliseToolStripItems(localizer, form, (c as ToolStrip).Items, c.Name);
					else
						LocaliseObject(localizer, form, c, c.Name);

					// Context menu items share the "menu." prefix regardless of which control owns
					// them.
					if (c.ContextMenu != null)
						LocaliseContextMenu(localizer, form, c.ContextMenu.MenuItems);

					if (c.ContextMenuStrip != null)
						LocaliseToolStripItems(localizer, form, c.ContextMenuStrip.Items, "menu");

					// Nested containers such as panels are walked recursively with the same form,
					// so their keys still start with the form's type name.
					if (c.Controls.Count > 0 && !(c is ILocalizable))
						LocalizeChildren(localizer, form, c);
				}
			}
			
			public static void LocaliseContextMenu(Localizer localizer, ContainerControl form,
			                                       Menu.MenuItemCollection items)
			{
				foreach (MenuItem item in items)
				{
					// Keys come from the displayed text with "&" and "." removed; "&Open..."
					// becomes "menu.Open".
					string labelName = item.Text.Replace("&", "").Replace(".", "").Trim();
					LocaliseObject(localizer, form, item, "menu." + labelName);
					
					if (item.MenuItems.Count > 0)
						LocaliseContextMenu(localizer, form, item.MenuItems);
				}
			}
			
			public static void LocaliseToolStripItems(Localizer localizer, ContainerControl form,
			                                          ToolStripItemCollection items, string baseName)
			{
				foreach (ToolStripItem item in items)
				{
					// Items hosting controls are skipped entirely, including any children.
					if (!(item is ToolStripControlHost))
					{
						LocaliseObject(localizer, form, item, baseName + "." + item.Name);
						
						// Sub-items extend the dotted path, e.g. "mainMenu.fileMenu.saveItem".
						if (item is ToolStripDropDownButton)
							LocaliseToolStripItems(localizer, form, (item as ToolStripDropDownButton).DropDownItems, baseName + "." + item.Name);
						else if (item is ToolStripMenuItem)
							LocaliseToolStripItems(localizer, form, (item as ToolStripMenuItem).DropDownItems, baseName + "." + item.Name);
					}
				}
			}
			
			/// <summary>
			/// Walks from the form's runtime type up through its base types, stopping before Form
			/// or UserControl, so a derived form can inherit strings from its base class. For
			/// MyDialog : BaseDialog : Form and name "ok", it tries "MyDialog.ok" then
			/// "BaseDialog.ok".
			/// </summary>
			public static string GetLocalisedText(Localizer localizer, ContainerControl form, string name)
			{
				Type type = form.GetType();
				while (type != null && type != typeof(Form) && type != typeof(UserControl))
				{
					string result;
					if (localizer.GetString(type.Name + "." + name, out result))
						return result;
					
					type = type.BaseType;
				}
				
				return null;
			}
			
			public static void LocaliseObject(Localizer localizer, ContainerControl form, object c, string name)
			{
				// These controls are never touched, so their Text is left as it is.
				if (c is TextBox || c is DateTimePicker || c is ComboBox)
					return;
				
				string text = GetLocalisedText(localizer, form, name);
				if (text == null)
					return;
				
				// LinkLabel must be tested before the general Control case, as it is a Control
				// too.
				if (c is LinkLabel)
				{
					// Without brackets the whole text is the link; with them, the bracketed part
					// becomes the link and the brackets are removed.
					if (text.IndexOf('[') == -1)
					{
						(c as LinkLabel).Text = text;
						(c as LinkLabel).LinkArea = new LinkArea(0, text.Length);
					}
					else
					{
						(c as LinkLabel).Text = text.Replace("[", "").Replace("]", "");
						// For "Click [here] now": start is 6 and "]" is at 11, so the link covers
						// 11 - 7 = 4 characters, "here", in "Click here now".
						int start = text.IndexOf('[');
						(c as LinkLabel).LinkArea = new LinkArea(start, text.IndexOf(']', start) - (start + 1));
					}
				}
				else if (c is Control)
					(c as Control).Text = text;
				else if (c is MenuItem && (c as MenuItem).Text != "-")
					(c as MenuItem).Text = text;
				else if (c is ToolStripItem)
				{
					(c as ToolStripItem).Text = text;
					// A tool tip is looked up separately under "<name>.ToolTipText" and changed
					// only when found.
					string tt = GetLocalisedText(localizer, form, name + ".ToolTipText");
					if (tt != null)
						(c as ToolStripItem).ToolTipText = tt;
				}
			}
			
			// Tools that help with localisation
			
			public static void ListTexts(ContainerControl form)
			{
				// Prints the same keys that Localize looks up, so the output can be pasted into a
				// resx file and translated.
				ListText(form, "", form.Text);
				ListTexts(form, form);
			}
			
			public static void ListTexts(ContainerControl form, Control container)
			{
				foreach (Control c in container.Controls)
				{
					if (c is ILocalizable)
						(c as ILocalizable).ListTexts(form, c.Name);
					else if (c is ToolStrip)
						ListToolStripItems(form, (c as ToolStrip).Items, c.Name);
					else if (c is LinkLabel)
					{
						string forOutput = (c as LinkLabel).Text;
						LinkArea area = (c as LinkLabel).LinkArea;
						// Inserting "]" first keeps area.Start valid for the "[" insert, producing
						// the bracket form LocaliseObject reads back.
						if (area.Length != forOutput.Length)
							forOutput = forOutput.Insert(area.Start + area.Length, "]").Insert(area.Start, "[");
						
						ListText(form, c.Name, forOutput);
					}
					else
						ListText(form, c.Name, c.Text);
					
					if (c.ContextMenu != null)
						ListContextMenu(form, c.ContextMenu.MenuItems);

					if (c.ContextMenuStrip != null)
						ListToolStripItems(form, c.ContextMenuStrip.Items, "menu");

					if (c.Controls.Count > 0 && !(c is ILocalizable))
						ListTexts(form, c);
				}
			}
			
			public static void ListContextMenu(ContainerControl form, Menu.MenuItemCollection items)
			{
				foreach (MenuItem item in items)
				{
					string labelName = item.Text.Replace("&", "").Replace(".", "").Trim();
					ListText(form, "menu." + labelName, item.Text);
					
					if (item.MenuItems.Count > 0)
						ListContextMenu(form, item.MenuItems);
				}
			}
			
			public static void ListToolStripItems(ContainerControl form, ToolStripItemCollection items, string baseName)
			{
				foreach (ToolStripItem item in items)
				{
					if (!(item is ToolStripControlHost))
					{
						ListText(form, baseName + "." + item.Name, item.Text);
						
						// Tool tips that are empty or equal to the item text are not listed.
						if (item.ToolTipText != null && item.ToolTipText != "" && item.ToolTipText != item.Text)
							ListText(form, baseName + "." + item.Name + ".ToolTipText", item.ToolTipText);
						
						if (item is ToolStripDropDownButton)
							ListToolStripItems(form, (item as ToolStripDropDownButton).DropDownItems, baseName + "." + item.Name);
						else if (item is ToolStripMenuItem)
							ListToolStripItems(form, (item as ToolStripMenuItem).DropDownItems, baseName + "." + item.Name);
					}
				}
			}
			
			public static void ListText(ContainerControl form, string name, string text)
			{
				if (text != null && text != "")
				{
					// Only "&" is escaped into an XML entity before the line is written to the
					// console.
					text = text.Replace("&", "&amp;");
					Console.WriteLine("  <data name=\"" + form.GetType().Name + "." + name + "\"><value>" + text + "</value></data>");
				}
			}
		}
		
		// Private members
		private LocalizerAccess access;

		/// <summary>
		/// Prefix added to lookups by GetString(name, defaultText); null means no prefix.
		/// </summary>
		private string context;
		private string resource;
		private Assembly assembly;
		/// <summary>
		/// Compared with lastGlobalCultureUpdate to decide whether this instance's access is stale.
		/// </summary>
		private DateTime lastCultureUpdate;
		
		private static LocalizerAccess GetLocalizerAccess(string resource, Assembly assembly)
		{
			LocalizerAccess result = null;
			
			// The key uses the current UI culture, so each culture gets its own cached access.
			ResourceCacheInfo key = new ResourceCacheInfo(CultureInfo.CurrentUICulture, resource, assembly);
			if (resourceCache.ContainsKey(key))
			{
				result = resourceCache[key];
			}
			else
			{
				// External files win when they contain the "LocalizerTag" entry: first
				// "<resource>-<language>.resx", then "<resource>.resx"; if neither has it,
				// embedded resources are used.
				if (externalStrings != null)
				{
					// First try with a specific culture
					ExternalStringSet enResourceSet = externalStrings[resource + "-" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName];
					
					// If that didn't work, fall back to the generic resource
					ExternalStringSet resourceSet = externalStrings[resource];
					
					if (enResourceSet.GetString("LocalizerTag") == null)
					{
						enResourceSet = resourceSet;
						resourceSet = null;
						
						if (enResourceSet.GetString("LocalizerTag") == null)
							enResourceSet = null;
					}
					
					if (enResourceSet != null)
						result = new ExternalLocalizerAccess(enResourceSet, resourceSet);
				}
				
				// For English the main resource is the primary set; otherwise a resource named
				// "<resource>-<language>" is tried, with the main resource passed as the second
				// set.
				if (result == null)
				{
					// Try to load first resource set
					ResourceManager enResourceSet =
						Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "en" ?
						// If the language is en, we should use the main resource set
						new ResourceManager(resource, assembly) :
						// Otherwise, first falling back to the locale specific again
						new ResourceManager(resource + "-" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, assembly);
					
					// Load top-level resources
					ResourceManager resourceSet = new ResourceManager(resource, assembly);
					
					// Try to validate that we have loaded the localisation
					// resources properly, an exception will be thrown otherwise.
					// Specifically, we need to know if LocalizerTag was not found, so that we use
					// the top-level resources and the top-level culture instead
					
					try {
						// The lookup serves only as a probe; ResourceManager throws when the named
						// resource cannot be found.
						enResourceSet.GetString("LocalizerTag");
					} catch {
						// Falling back to the main resource leaves no second set.
						enResourceSet = resourceSet;
						resourceSet = null;
						
						try {
							enResourceSet.GetString("LocalizerTag");
						} catch {
							// Neither the language resource nor the main one could be read, so no
							// access can be built.
							throw new InvalidOperationException("LocalizerTag could not be located in string resources");
						}
					}
					
					result = new InternalLocalizerAccess(enResourceSet, resourceSet);
				}
				
				// Only reached on a cache miss, so Add cannot meet an existing key.
				resourceCache.Add(key, result);
			}
			
			return result;
		}

		/// <summary>
		/// Gets a string with the following key in the resource
		/// </summary>
		/// <param name="name">Resource key</param>
		/// <returns>The string at that key</returns>
		public string this[string name]
		{
			get { return GetString(name); }
		}
		
		/// <summary>
		/// Gets a string with the following key in the resource
		/// </summary>
		/// <param name="name">Resource key</param>
		/// <returns>The string at that key</returns>
		public string GetString(string name)
		{
			return GetString(name, UnknownString);
		}
		
		/// <summary>
		/// Gets a string with the following key in the resource
		/// </summary>
		/// <param name="name">Resource key</param>
		/// <param name="defaultText">The string to return if the key was not found</param>
		/// <returns>The string at that key</returns>
		public string GetString(string name, string defaultText)
		{
			string result;
			// Tries the context-prefixed key, then "root.<name>", then the bare name; with context
			// "dialog" and name "title" that is "dialog.title", "root.title", "title".
			if (!GetString(context != null ? context + "." + name : name, out result) &&
			    !GetString("root." + name, out result) &&
			    !GetString(name, out result))
				result = null;
			
			if (result != null)
				return result;
			
			return defaultText;
		}
		
		/// <summary>
		/// Gets a string with the following key in the resource
		/// </summary>
		/// <param name="name">Resource key</param>
		/// <param name="result">The string at that key, or null</param>
		/// <returns>Whether the key was found</returns>
		public bool GetString(string name, out string result)
		{
			// Any exception from the culture check or the lookup is turned into a failed result
			// instead of escaping.
			try {
				CheckCulture();
				result = access.GetString(name);
				
				if (result == null)
				{
					// On a miss, the last dotted segment is retried under "root.";
					// "MainForm.okButton" falls back to "root.okButton".
					int dotPos = name.LastIndexOf('.');
					if (dotPos > -1)
					{
						string rootName = name.Substring(dotPos + 1, name.Length - (dotPos + 1));
						result = access.GetString("root." + rootName);
					}
					else
					{
						result = access.GetString("root." + name);
					}
				}
				
				return result != null;
			} catch {
				result = null;
				return false;
			}
		}
		
		/// <summary>
		/// A missing key formats the "&lt;unknown resource string&gt;" text instead of throwing.
		/// </summary>
		public string GetFormat(string name, object arg0)
		{ return string.Format(GetString(name), arg0); }
		
		public string GetFormat(string name, object arg0, object arg1)
		{ return string.Format(GetString(name), arg0, arg1); }
		
		public string GetFormat(string name, object arg0, object arg1, object arg2)
		{ return string.Format(GetString(name), arg0, arg1, arg2); }
		
		public string GetFormat(string name, params object[] args)
		{ return string.Format(GetString(name), args); }

		public Localizer GetContext(string context)
		{
			// Contexts nest with dots; a localizer with context "a" asked for "b" gets "a.b". The
			// new instance shares the cached access.
			return new Localizer(resource, assembly, (this.context != null && this.context != ""?this.context + ".":"") + context);
		}
	}
}
