/*
 * Keeps an in-memory list of saved analyses, one record per analysis with its name, Guid, schema
 * type, owner attribution and creation date, and stores each analysis body as its own XML file
 * named by its Guid. The list itself is serialized through Read and Write under a
 * WebAnalyses/Analyses element. Callers add an analysis, later open it by Guid, and delete it or
 * purge old ones by date; deletion removes the file and the record and then asks VantageWeb to
 * persist the list. Most list access takes a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SyviNia.Library;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using System.IO;

namespace SyviNia.Vantage.WebModule.Code
{
	public class WebAnalyses : ISyviNiaXml
	{
		/// <summary>
		/// Shared access rule for non-admin lookups: Everybody is off and Attributed is on, as set
		/// in the static constructor.
		/// </summary>
		public static readonly Access DefaultAccess = new Access();

		static WebAnalyses()
		{
			DefaultAccess.Everybody = false;
			DefaultAccess.Attributed = true;
		}

		public WebAnalyses()
		{
		}

		public WebAnalyses(XmlReader reader)
		{
			Read(reader);
		}

		/// <summary>
		/// Admins receive a copy of the whole list; other users receive only the analyses that
		/// VantageWeb.HasAccess allows under DefaultAccess for the record's attribution.
		/// </summary>
		public WebAnalysis[] GetRelevantAnalyses(LoginInfo login)
		{
			if(login.IsAdmin)
			{
            lock(analyses)
            {
               return analyses.ToArray();
            }
         }
			List<WebAnalysis> result = new List<WebAnalysis>();
        
			lock(analyses)
			{
             
            foreach(WebAnalysis analysis in analyses)
				{
					// don't view someone else's personal analyses
					if(VantageWeb.HasAccess(login.User, analysis.Attribution, DefaultAccess))
					{
						result.Add(analysis);
					}
				}
			}
			
			return result.ToArray();
		}

		/// <summary>
		/// Linear search by Guid; returns null when absent.
		/// </summary>
		public WebAnalysis this[Guid guid]
		{
			get
			{
				lock (analyses)
				{
					foreach (WebAnalysis analysis in analyses)
					{
						if (analysis.Guid.Equals(guid))
						{
							return analysis;
						}
					}
				}
				return null;
			}
		}

		public int IndexOf(Guid guid)
		{
			lock (analyses)
			{
				for (int i = 0; i < analyses.Count; ++i)
				{
					if (analyses[i].Guid.Equals(guid))
					{
						return i;
					}
				}
			}
			return -1;
		}

		public void RemoveAt(int analysisIndex)
		{
			lock(analyses)
			{
				analyses.RemoveAt(analysisIndex);
			}
		}

		/// <summary>
		/// IndexOf and RemoveAt lock again on the same list; the lock is reentrant on one thread,
		/// so the index cannot change between lookup and removal.
		/// </summary>
		public void Remove(Guid id)
		{
			lock(analyses)
			{
				int i = IndexOf(id);
				if(i != -1 )
					RemoveAt(i);
			}
		}

		/// <summary>
		/// Does nothing for an unknown Guid; failures while deleting the file or committing are
		/// logged, not thrown.
		/// </summary>
		public void Delete(Guid guid)
		{
			if(this[guid] != null)
			{
				string path = AnalysisPath(guid);
				try
				{
					if (File.Exists(path))
						File.Delete(path);
					
            	Remove(guid);
					VantageWeb.CommitAnalyses();
				}
				catch(Exception x)
				{
					VantageWeb.Log(LogLevel.Error, "Failed to delete Analysis : '{0}', EX : '{1}'", path, x.Message );
				}
			}
		}

		/// <summary>
		/// Returns null when no file exists for the Guid.
		/// </summary>
		public AnalysisRoot Open(Guid guid)
		{
			if(File.Exists(AnalysisPath(guid)))
			{
				return (AnalysisRoot)XmlSupport.Read(AnalysisPath(guid), typeof(AnalysisRoot) );
			}
			return null;
		}

		/// <summary>
		/// The file is the Guid's string form plus ".VantageAnalysis" in the analysis store
		/// directory.
		/// </summary>
		private string AnalysisPath(Guid guid)
		{
			return System.IO.Path.Combine(VantageWeb.Paths.AnalysisStorePath, guid.ToString()) + ".VantageAnalysis";
		}

		/// <summary>
		/// Attribution is the owner's qualified user name, or an empty string when no owner or user
		/// is given. The record is listed before its file is written.
		/// </summary>
		public WebAnalysis Add(LoginInfo owner, AnalysisRoot root)
		{
			WebAnalysis analysis = new WebAnalysis();
			analysis.Date = DateTime.Now;
			analysis.Name = root.Name;
			analysis.Guid = Guid.NewGuid();
			analysis.Schema = root.Schema;
			analysis.Attribution = owner != null && owner.User != null ? owner.User.Qualified : "";
			lock (analyses)
			{
				analyses.Add(analysis);
			}
			Commit(analysis, root);
			return analysis;
		}

		private void Commit(WebAnalysis analysis, AnalysisRoot root)
		{
			XmlSupport.Write(AnalysisPath(analysis.Guid), root);
		}

		/// <summary>
		/// Appends to the current list rather than replacing it; unknown elements at either level
		/// are skipped.
		/// </summary>
		public void Read(System.Xml.XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement("WebAnalyses");
				return;
			}
			reader.ReadStartElement("WebAnalyses");
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				string name = reader.Name;
				switch (name)
				{
					case "Analyses":
						if (reader.IsEmptyElement)
						{
							reader.ReadStartElement("Analyses");
						}
						else
						{
							reader.ReadStartElement("Analyses");
							while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
							{
								name = reader.Name;
								switch (name)
								{
									case "WebAnalysis":
										analyses.Add(new WebAnalysis(reader));
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
						}
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("WebAnalyses");
			writer.WriteStartElement("Analyses");
			foreach (WebAnalysis analysis in analyses)
			{
				analysis.Write(writer);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}


		public void Clear()
		{
			lock (analyses)
			{
				analyses.Clear();
			}
		}

		/// <summary>
		/// Walks backwards so that removing an entry does not shift the entries not yet visited.
		/// </summary>
		public void Purge(DateTime limit)
		{
			for (int i = analyses.Count-1; i > -1; --i)
			{
				if (analyses[i].Date < limit)
				{
					Delete(analyses[i].Guid);
				}
			}
		}

		private List<WebAnalysis> analyses = new List<WebAnalysis>();
	}

	public class WebAnalysis : ISyviNiaXml
	{
		public WebAnalysis()
		{
		}

		public WebAnalysis(XmlReader reader)
		{
			Read(reader);
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public Guid Guid
		{
			get
			{
				return guid;
			}
			set
			{
				guid = value;
			}
		}

		public Type Schema
		{
			get
			{
				return schema;
			}
			set
			{
				schema = value;
			}
		}

		public string Attribution
		{
			get
			{
				return attribution;
			}
			set
			{
				attribution = value;
			}
		}

		public DateTime Date
		{
			get
			{
				return date;
			}
			set
			{
				date = value;
			}
		}

		public void Read(System.Xml.XmlReader reader)
		{
			reader.ReadStartElement("WebAnalysis");
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "Date":
						// Dates round-trip as tick counts; new DateTime(ticks) restores the value
						// with an unspecified Kind.
						date = new DateTime(long.Parse(reader.ReadElementString("Date")));
						break;
					case "Name":
						name = reader.ReadElementString("Name");
						break;
					case "Guid":
						guid = new Guid(reader.ReadElementString("Guid"));
						break;
					case "Schema":
						schema = XmlSupport.GetType(reader.ReadElementString("Schema"));
						break;
					case "Attribution":
						attribution = reader.ReadElementString("Attribution");
						break;
					default:
						reader.Skip();
						break;
				}
			}
			reader.ReadEndElement();
		}

		public void Write(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("WebAnalysis");
			writer.WriteElementString("Date", date.Ticks.ToString());
			writer.WriteElementString("Name", name);
			writer.WriteElementString("Guid", guid.ToString());
			writer.WriteElementString("Schema", XmlSupport.GetTypeString(schema));
			writer.WriteElementString("Attribution", attribution);
			writer.WriteEndElement();
		}


		private string name;
		private Guid guid;
		private Type schema;
		private string attribution;
		private DateTime date;
	}


}
