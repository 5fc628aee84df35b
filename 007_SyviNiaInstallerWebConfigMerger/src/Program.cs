/*
 * Merges one XML config file into another in place, driven by the command line `--mergewebconfig
 * <target> <source>`. Main opens an append-mode trace log in the temp folder, loads both documents
 * and calls MergeWebConfig, which walks the source tree recursively through XmlMerge; it then
 * rewrites the target with tab indentation. When the target file does not exist, the source file
 * is copied instead. Elements are paired by name, and "add" entries are paired by their
 * identifying attributes. The extension helpers AttrVal and Find supply the attribute and node
 * lookups the merge relies on.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Linq;

namespace SyviNia.Installer.WebConfigMerger
{
	static class Program
	{
		/// <summary>
		/// WinForms message boxes need the single-threaded apartment.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			try
			{
				string file = Path.Combine(Path.GetTempPath(), "SyviNia.Installer.WebConfigMerger.log");
				Stream stream = null;
				try
				{
					// FileShare.ReadWrite lets several runs append to the same log file at once.
					stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					string logFolder = Path.GetDirectoryName(file);
					if (!Directory.Exists(logFolder))
					{
						Directory.CreateDirectory(logFolder);
					}
					stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				}
				catch (Exception ex)
				{
					// If the log file cannot be opened, tracing goes only to the default listeners
					// and the merge still runs.
					Trace.WriteLine("ERROR: Unable to create helper log at '" + file + "': " + ex.ToString());
					stream = null;
				}

				if (stream != null)
					Trace.Listeners.Add(new TextWriterTraceListener(stream));

				// AutoFlush writes each line out immediately, because the listener is never closed
				// before Main returns.
				Trace.AutoFlush = true;

				Log("----------------------------------------------------------------");
				Log("SyviNia Installer Web.Config Merger starting with args: \"{0}\"", string.Join("\" \"", args));
				// With no arguments the user sees a message, yet the exit code is still 0.
				if (args.Length == 0)
				{
					MessageBox.Show("Invalid parameters");
					return 0;
				}

				string arg = args[0];
				if (arg == "--mergewebconfig")
				{
					// The target path comes first and the source second. If either argument is
					// missing, the IndexOutOfRangeException reaches the outer catch, which returns
					// 1.
					var webConfigTargetPath = args[1];
					var webConfigSourcePath = args[2];
					try
					{
						Log("Merging web config from {0} into {1}", webConfigSourcePath, webConfigTargetPath);

						if (File.Exists(webConfigTargetPath))
						{
							Log("Loading web config from target {0}", webConfigTargetPath);
							var targetXml = new XmlDocument();
							targetXml.Load(webConfigTargetPath);

							Log("Loading web config from source {0}", webConfigSourcePath);
							var sourceXml = new XmlDocument();
							sourceXml.Load(webConfigSourcePath);

							MergeWebConfig(sourceXml, targetXml);

							var settings = new XmlWriterSettings()
							{
								Indent = true,
								IndentChars = "\t",
								NewLineChars = "\r\n",
								NewLineHandling = NewLineHandling.Replace
							};
							// File.Create truncates the target, so the whole merged document
							// replaces the old content, written with tabs and CRLF line endings.
							using (var f = File.Create(webConfigTargetPath))
							using (var writer = XmlWriter.Create(f, settings))
								targetXml.Save(writer);
						}
						else
						{
							Log("No existing web config at {0}, copying source file", webConfigTargetPath);
							File.Copy(webConfigSourcePath, webConfigTargetPath);
						}
						Log("Merged web config from {0} into {1}", webConfigSourcePath, webConfigTargetPath);
					}
					catch (Exception ex)
					{
						// A failed merge is logged and shown, but the exit code stays 0.
						Log("Failed to merge web config: {0}", ex);
						MessageBox.Show("Unable to merge settings in Web.Config: " + ex.Message);
					}
				}
				else
				{
					MessageBox.Show("Unknown command: " + string.Join(" ", args));
					return 1;
				}
				return 0;
			}
			catch (Exception ex)
			{
				Log("Action failed: {0}\n\n{1}", string.Join(", ", args), ex);
				MessageBox.Show("Action failed: " + string.Join(", ", args) + "\n\n" + ex.ToString());
				return 1;
			}
		}

		/// <summary>
		/// The message always goes through string.Format, so any literal braces in it must be
		/// doubled even when no arguments are passed.
		/// </summary>
		static void Log(string message, params object[] args)
		{
			string msg = string.Format("{0}\t{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), string.Format(message, args));
			Trace.WriteLine(msg);
			Console.WriteLine(msg);
		}

		#region Merge Web Config

		private static void MergeWebConfig(XmlDocument sourceXml, XmlDocument targetXml)
		{
			// Only the children of the two roots are merged; root attributes and root names are
			// not compared.
			XmlMerge(sourceXml.DocumentElement, targetXml.DocumentElement);
		}

		private static void XmlMerge(XmlNode source, XmlNode target)
		{
			Log("XML Merge: Merging node '{0}' -> '{1}'", source.Name, target.Name);

			// Each source child pairs with the first target child of the same name. For example,
			// two source `<location>` elements would both merge into the first target
			// `<location>`. Comment nodes pair with any existing target comment and are then left
			// unchanged, because their attribute collection is null and they have no children.
			foreach (XmlNode sourceChild in source.ChildNodes)
			{
				var targetNode = target.ChildNodes.Find(n => n.Name == sourceChild.Name);

				// Special behaviour to merge elements with "add" values
				// Copy the child to the target if the target element does not already exist.
				//
				// Otherwise copy the attributes from the source child into the target child
				if (sourceChild.Name == "add")
				{
					Log("XML Merge: Merging {0} add directive {1}", sourceChild.ParentNode.Name, sourceChild.OuterXml);
					XmlNode sameName = null;
					switch (target.Name)
					{
						case "handlers":
						case "httpHandlers":
							// Handler entries match on name or path, so a source entry with a new
							// name but an existing path overwrites the target entry for that path
							// instead of adding a duplicate. Entries that lack a name match on path alone.
							sameName = target.ChildNodes.Find(x => x.Name == "add" && ((x.AttrVal("name") != "" && x.AttrVal("name") == sourceChild.AttrVal("name")) || x.AttrVal("path") == sourceChild.AttrVal("path")));
							break;
						default:
							// Entries are identified by their name, or by their key (appSettings).
							sameName = target.ChildNodes.Find(x => x.Name == "add" && x.AttrVal("name") == sourceChild.AttrVal("name") && x.AttrVal("key") == sourceChild.AttrVal("key"));
							break;
					}
					// Example: the source holds appSettings `<add key="A" value="2"/>` and the
					// target holds `<add key="A" value="1"/>`. The match is found, so the target's
					// attributes become key="A" value="2". A source key="B" finds no match and is
					// appended to the target.
					if (sameName == null)
					{
						Log("XML Merge: Cloning {0} add directive {1}", sourceChild.ParentNode.Name, sourceChild.OuterXml);
						// ImportNode is needed because the source node belongs to a different
						// document; the deep import also brings along its children.
						var copy = target.OwnerDocument.ImportNode(sourceChild, true);
						target.AppendChild(copy);
					}
					else if (targetNode != null)
					{
						Log("XML Merge: Copying {0} add directive {1}", sourceChild.ParentNode.Name, sourceChild.OuterXml);
						XmlCopyAttributes(sameName, sourceChild);
					}
				}
				// Clone node into target if it does not exist
				else if (targetNode == null)
				{
					Log("XML Merge: Cloning child '{0}' from source", sourceChild.Name);
					var copy = target.OwnerDocument.ImportNode(sourceChild, true);
					target.AppendChild(copy);
				}
				else
				{
					Log("XML Merge: Merging child '{0}' -> '{1}'", sourceChild.Name, targetNode.Name);

					// Merge attributes
					if (sourceChild.Attributes != null)
					{
						foreach (XmlAttribute sourceAttrib in sourceChild.Attributes)
						{
							// Source values overwrite matching target attributes, and attributes
							// that exist only in the target are kept.
							var targetAttrib = targetNode.Attributes.Find(a => a.Name == sourceAttrib.Name);
							if (targetAttrib == null)
								targetNode.Attributes.Append((XmlAttribute)targetNode.OwnerDocument.ImportNode(sourceAttrib, true));
							else
								targetAttrib.Value = sourceAttrib.Value;
						}
					}

					// Merge child elements
					if (sourceChild.HasChildNodes || targetNode.HasChildNodes)
						XmlMerge(sourceChild, targetNode);
				}
			}
		}

		private static void XmlCopyAttributes(XmlNode target, XmlNode source)
		{
			// Attributes found only in the target entry are dropped, while the entry's child nodes
			// are left as they are. Note that the parameter order is target first, then source.
			target.Attributes.RemoveAll();
			foreach (XmlAttribute sourceAttrib in source.Attributes)
				target.Attributes.Append((XmlAttribute)target.OwnerDocument.ImportNode(sourceAttrib, true));
		}

		#endregion

		public static string AttrVal(this XmlNode node, string name)
		{
			// A missing attribute yields "", so an absent attribute and an empty-valued one
			// compare as equal in the matching predicates.
			var attrib = node.Attributes[name];
			if (attrib == null) return "";
			return attrib.Value;
		}

		/// <summary>
		/// This is a linear scan that returns the first node matching the predicate, or null when
		/// none does.
		/// </summary>
		public static XmlNode Find(this XmlNodeList nodes, Func<XmlNode, bool> predicate)
		{
			foreach (XmlNode node in nodes)
			{
				if (predicate(node)) return node;
			}
			return null;
		}

		public static XmlAttribute Find(this XmlAttributeCollection attribs, Func<XmlAttribute, bool> predicate)
		{
			foreach (XmlAttribute attrib in attribs)
			{
				if (predicate(attrib)) return attrib;
			}
			return null;
		}
	}
}
