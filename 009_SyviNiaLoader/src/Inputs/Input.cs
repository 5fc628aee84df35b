/*
 * Base class for one node in a tree of loader inputs, holding progress counters, size, issues,
 * format, filters and per-date info. Several settings (Enabled, Deleted, Offset, DateTime,
 * FilterExpressions, the format type) are resolved through the Parent container, so where a node
 * sits in the tree changes what it reports. The counter setters walk up the parent chain and mark
 * each container Dirty. Update refreshes Size from the connection string, Write/ReadOne/Read
 * persist the fields as XML elements, and Clone builds a new instance of the runtime type and
 * fills it through Assign.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using SyviNia.Loader.Inputs;
using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Loader.Display;
using SyviNia.Loader.Formats;
using System.Collections.Generic;
using SyviNia.Loader.Formats.Display;
using System.Diagnostics.Eventing.Reader;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader.Inputs
{
	[Serializable]
	public abstract class Input : ISyviNiaXml,ICloneable
	{
		#region Private Fields
		/// <summary>
		/// Keyed by date; Read and Assign rebuild it, and Reset clears it.
		/// </summary>
		private Dictionary<DateTime, InputDateInfo> dateInfo=new Dictionary<DateTime, InputDateInfo>();
		private long totalBytesUsed=0;
		/// <summary>
		/// Value of totalBytesUsed seen at the last IsImporting call, used only to detect progress
		/// between calls.
		/// </summary>
		private long lastBytesUsed=0;
		private long totalHits=0;
		private long totalFilteredHits=0;
		private long position = 0;
		private long size=0;
		private bool enabled=true;
		private bool deleted=false;
		private bool issuesLimitReached=false;
		private string group=null;
		private Format format=null;
		private TimeSpan offset=TimeSpan.Zero;
		private string dateTime="";
		private string inputName;
		private IssueCollection issues=new IssueCollection();
		/// <summary>
		/// Set by InputCollection when this input is added or inserted, or when the collection's
		/// Owner changes; null for a root input.
		/// </summary>
		internal InputContainer parent;
		private Hashtable filterExpressions=new Hashtable();
		#endregion
		#region Public Constructors
		public Input()
		{
		}
		#endregion

		#region Connection Methods
		public abstract string GetConnectionString();

		public string GetConnectionScheme() 
		{
			string cs = GetConnectionString();

			if ( string.IsNullOrEmpty(cs) )
			{
				return "";
			}

			int colonPos = cs.IndexOf (':');

			if ( colonPos == -1 )
			{
				return "";
			}

			return cs.Substring (0, colonPos);
		}
		#endregion

		private int sqlCommandTimeout = 180;

		#region Public Methods
		public int SQLCommandTimeout
		{
			get
			{
				return sqlCommandTimeout;
			}
			set
			{
				sqlCommandTimeout = value;
			}
		}

		/// <summary>
		/// Builds the editing form, hands it this input and lets it load its values through Restore
		/// before returning it.
		/// </summary>
		public virtual SyviNia.Loader.Display.ParentForm Form()
		{
			ParentForm form=new ParentForm();
			form.input=this;
		    form.Restore();
			return form;
		}

		/// <summary>
		/// Defaults to Bytes; subclasses can override it.
		/// </summary>
		public virtual InputSizeType SizeType {
			get {
				return InputSizeType.Bytes;
			}
		}

		#region public Properties
		public Dictionary<DateTime, InputDateInfo> DateInfo
		{
			get
			{
				return dateInfo;
			}
		}

		public virtual long TotalBytesUsed
		{
			get{return totalBytesUsed;}
			set
			{
				totalBytesUsed=value;
				InvalidatePropertyCache();
			}
		}

		/// <summary>
		/// Reports progress since the previous call and records the current total as a side effect.
		/// If TotalBytesUsed goes from 100 to 250, the first call returns true and a second call
		/// with no change returns false.
		/// </summary>
		public virtual bool IsImporting()
		{
			try
			{
				bool importing=false;
				if(lastBytesUsed!=totalBytesUsed)
				{
					lastBytesUsed=totalBytesUsed;
					importing=true;
				}
				return importing;
			}
			catch
			{
				return false;
			}
		}

		public virtual long TotalHits
		{
			get{return totalHits;}
			set
			{
				totalHits=value;
				InvalidatePropertyCache();
			}
		}

		public virtual long TotalFilteredHits
		{
			get{return totalFilteredHits;}
			set
			{
				totalFilteredHits=value;
				InvalidatePropertyCache();
			}
		}

		public virtual long Position
		{
			get{return position;}
			set
			{
				position=value;
				InvalidatePropertyCache();
			}
		}

		public virtual long Size
		{
			get{return size;}
			set
			{
				size=value;
				InvalidatePropertyCache();
			}
		}

		/// <summary>
		/// Walks from this input up through every ancestor and marks each container Dirty,
		/// including this one if it is a container. This is why every counter setter calls it.
		/// </summary>
		internal void InvalidatePropertyCache()
		{
			for (Input input = this; input != null; input = input.Parent)
			{
				if (input is InputContainer)
				{
					((InputContainer) input).Dirty = true;
				}
			}
		}

		/// <summary>
		/// This is grouped by container
		/// But note the parent returns container
		/// </summary>
		public bool Enabled
		{
			// Effective value: false if this input or any ancestor is disabled, because the check
			// recurses through Parent.Enabled.
			get
			{
				if (Parent != null)
				{
					return enabled && Parent.Enabled;
				}
				else
				{
					return enabled;
				}
			}
			set{enabled=value;}
		}

		/// <summary>
		/// This is grouped by container
		/// </summary>
		public bool Deleted
		{
			// Effective value: true if this input or any ancestor is flagged deleted.
			get
			{
				if (Parent != null)
				{
					return deleted || Parent.Deleted;
				}
				else
				{
					return deleted;
				}
			}
			set
			{
				deleted=value;
			}
		}

		public bool IssuesLimitReached
		{
			get{return issuesLimitReached;}
			set{issuesLimitReached=value;}
		}

		public string Group
		{
			get{return group;}
			set{group=value;}
		}

		public Format Format
		{
			get{return format;}
			// The setter stores a clone, so later changes to the caller's Format do not reach this
			// input. Read and Assign set the field directly and skip this clone.
			set{format=value!=null ? (Format) value.Clone() : null;}
		}

		/// <summary>
		/// This is grouped by container
		/// </summary>
		public TimeSpan Offset
		{
			// TimeSpan.Zero means "not set", so the value is taken from the nearest ancestor with
			// a non-zero offset; an explicit zero can't override a parent's offset.
			get
			{
				if (offset == TimeSpan.Zero && Parent != null)
				{
					return Parent.Offset;
				}
				else
				{
					return offset;
				}
			}
			set{offset=value;}
		}

		/// <summary>
		/// This is grouped by container
		/// </summary>
		public string DateTime
		{
			// An empty string means "not set", so the value comes from the nearest ancestor that
			// has one.
			get
			{
				if (dateTime == "" && Parent != null)
				{
					return Parent.DateTime;
				}
				else
				{
					return dateTime;
				}
			}
			set
			{
				dateTime=value;
			}
		}

		public string InputName
		{
			get{return inputName;}
			set{inputName=value;}
		}

		public IssueCollection Issues
		{
			get{return issues;}
		}

		public InputContainer Parent
		{
			get{return parent;}
		}

		public Hashtable FilterExpressions
		{
			// Returns the direct parent's own table, not a value resolved further up. For a child
			// of a child, this is the middle container's table, even if that one is empty. The
			// setter always writes this input's own table.
			get
			{
				if (Parent != null)
				{
					return Parent.filterExpressions;
				}
				else
				{
					return filterExpressions;
				}
			}
			set
			{
				filterExpressions=value;
			}
		}
		#endregion

		public virtual string GetDataType() 
		{
			return "";
		}

		public virtual void Update() 
		{
			try 
			{
				if ( Enabled ) 
				{
					ThreadTrace.Write ("Input.Update: Updating '{0}'", GetDisplayPath());
					string connstr = GetConnectionString();
					if (connstr.StartsWith("sftp", StringComparison.Ordinal))
					{
						if (parent != null) 
						{
							InputOnlineContainer container = (InputOnlineContainer) parent;
							container.Update(this);
						}
					}
					else if(connstr.EndsWith(".evtx", StringComparison.Ordinal))
					{
						// A "?" in the string gives Size 0 without reading the log.
						if (connstr.Contains("?"))
						{
							Size = 0;
						}
						else
						{
							UpdateEventLogSize(connstr);
						}
					} 
					else if (connstr.StartsWith("file:///",StringComparison.Ordinal)) 
					{
						if (connstr.EndsWith(".gz", StringComparison.Ordinal))
						{
							Size = 0; //trying to do this causes an unhandled exception - though not sure why
						}
						else
						{
							string filename = connstr.Substring(8);
							try 
							{
								FileInfo fi = new FileInfo(filename);
								Size = fi.Length;
							}
							catch 
							{
								Size = 0;
							}
						}
					}
					else 
					{
						using (Stream s = LoaderSupport.GetStream (GetConnectionString(), null)) 
						{
							// A stream that can't seek leaves Size at its previous value.
							if (s.CanSeek) 
							{
								try 
								{
									Size = s.Length;
								} 
								catch (NotSupportedException) 
								{
									Size = 0;
								}
							}
						}
					}
					ThreadTrace.Write("Input.Update: '{0}' updated", GetDisplayPath());
				}
				else 
				{
					ThreadTrace.Write ("Input.Update: '{0}' is not enabled", GetDisplayPath());
				}
			}
			catch(Exception ex) 
			{
				ThreadTrace.Write ("Input.Update: Error while updating '{0}': {1}", GetDisplayPath(), ex.ToString());
				Size = 0;

				Issues.AddFatal (Strings.Localizer["Input.RetrieveSizeFailed"]+" ("+ex.Message+")");
			}
		}

		/// <summary>
		/// Sets Size to the record count of an .evtx file. Kept apart from Update so that where the
		/// event log reader types are missing (not Windows) only this call fails, and Update records
		/// that as this input's issue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UpdateEventLogSize(string connstr)
		{
			EventLogInformation eli;
			EventLogSession session = new EventLogSession();
			try 
			{
				eli = session.GetLogInformation(connstr.Substring(8), PathType.FilePath);
				if (eli != null)
				{
					Size = (long) eli.RecordCount;
				}
				else
				{
					Size = 0;
				}
			} 
			catch 
			{
				Library.ThreadTrace.Write ("Input.Update: Couldnt retrieve size info : ", GetDisplayPath());
				Size = 0;
			}
		}

		/// <summary>
		/// Zeroes the counters through their setters, so the containers above are marked Dirty, and
		/// clears the date info. Issues are cleared only when this input's own enabled flag is set,
		/// not the inherited value.
		/// </summary>
		public void Reset()
		{
			Position=0;
			TotalHits=0;
			TotalFilteredHits = 0;
			TotalBytesUsed=0;

			dateInfo.Clear();

			if (enabled)
			{
				Issues.Clear();
			}
			IssuesLimitReached=false;
			
			// When you use your custom CiscoIPS Format that named "filter" and when you click "Refresh"
			// an exception occurs, because this named "filter" is also load with the current input.
			if (this.Format != null)
			{
				this.Format.Clear();
			}
		}

		/// <summary>
		/// Returns this input's format, or else the nearest ancestor's, or null if none in the
		/// chain has one.
		/// </summary>
		public Format GetFormatType() 
		{
			if (format!=null) 
			{
				return format;
			} 
			else if (parent!=null) 
			{
				return parent.GetFormatType();
			} 
			return null;
		}

		/// <summary>
		/// Case-insensitive match on InputName; a null InputName or compareTo throws.
		/// </summary>
		public virtual bool EqualsName(string compareTo)
		{
			return (this.InputName.ToLower()==compareTo.ToLower());
		}
		
		#endregion

		#region ISyviNiaXml Methods
		/// <summary>
		/// Writes one child element per field. The format is wrapped in a "format" element whose
		/// "type" child holds the assembly-qualified name, or "null". Filters are written with
		/// their key type as the "schema" attribute, and date entries go under "Dates". ReadOne
		/// matches elements by name, so the order only has to stay consistent with itself.
		/// </summary>
		public virtual void Write(XmlWriter writer)
		{
			writer.WriteElementString("totalBytesUsed",totalBytesUsed.ToString());
			writer.WriteElementString("totalHits",totalHits.ToString());
			writer.WriteElementString("position",position.ToString());
			writer.WriteElementString("size",size.ToString());
			writer.WriteElementString("enabled",enabled ? "1" : "0");
			writer.WriteElementString("deleted",deleted ? "1" : "0");
			writer.WriteElementString("issuesLimitReached",issuesLimitReached ? "1" : "0");
			writer.WriteElementString("group",group);
			writer.WriteStartElement("format");
			if(format!=null)
			{
				writer.WriteElementString("type",format.GetType().AssemblyQualifiedName);
				format.Write(writer);
			}
			else
			{
				writer.WriteElementString("type","null");
			}
			writer.WriteEndElement();
			writer.WriteElementString("offset",offset.ToString());
			writer.WriteElementString("dateTime",dateTime);
			writer.WriteElementString("inputName",inputName);
			writer.WriteElementString("totalFilteredHits",totalFilteredHits.ToString());
			issues.Write(writer);

			//save out the filters
			writer.WriteStartElement("filters");
			foreach(DictionaryEntry entry in filterExpressions)
			{
				writer.WriteStartElement("filter");
				writer.WriteAttributeString("schema",XmlSupport.GetTypeString((Type) entry.Key));
					((FilterDefinition) entry.Value).Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("Dates");
			foreach(DateTime dt in dateInfo.Keys)
			{
				dateInfo[dt].Write(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the element at the reader's position if its name is known and returns true; it
		/// returns false without moving so that Read can skip it. Fields are set directly, so
		/// loading does not mark containers Dirty.
		/// </summary>
		public virtual bool ReadOne(XmlReader reader)
		{
			switch (reader.Name)
			{
				case "totalBytesUsed":
					{
						totalBytesUsed=long.Parse(reader.ReadElementString("totalBytesUsed"));
						break;
					}
				case "totalHits":
					{
						totalHits=long.Parse(reader.ReadElementString("totalHits"));
						break;
					}
				case "totalFilteredHits":
					{
						totalFilteredHits=long.Parse(reader.ReadElementString("totalFilteredHits"));
						break;
					}
				case "position":
					{
						position=long.Parse(reader.ReadElementString("position"));
						break;
					}
				case "size":
					{
						size=long.Parse(reader.ReadElementString("size"));
						break;
					}
				case "enabled":
					{
						enabled=reader.ReadElementString("enabled")=="1" ? true : false;
						break;
					}
				case "deleted":
					{
						deleted=reader.ReadElementString("deleted")=="1" ? true : false;
						break;
					}
				case "issuesLimitReached":
					{
						issuesLimitReached=reader.ReadElementString("issuesLimitReached")=="1" ? true : false;
						break;
					}
				case "group":
					{
						group=reader.ReadElementString("group");
						break;
					}
				case "format":
					{
						reader.ReadStartElement("format");
						string typeString=reader.ReadElementString("type");
						if(typeString!="null")
						{
							// If the saved type can't be loaded, the reader skips forward to the
							// closing "format" element so ReadEndElement below still matches, and
							// the format is left null.
							Type type=Type.GetType(typeString);
							if(type!=null)
							{
								format=(Format) Activator.CreateInstance(type);
								format.Read(reader);
							}
							else
							{
								while(reader.Name!="format")
								{
									reader.Skip();
								}
								format=null;
							}
						}
						else
						{
							format=null;
						}
						reader.ReadEndElement();
						break;
					}
				case "offset":
					{
						offset=TimeSpan.Parse(reader.ReadElementString());
						break;
					}
				case "dateTime":
					{
						dateTime=reader.ReadElementString();
						break;
					}
				case "inputName":
					{
						inputName=reader.ReadElementString();
						break;
					}
				case "issues":
					{
						issues=new IssueCollection();
						issues.Read(reader);
						break;
					}
				case "filters":
					{
						if(reader.IsEmptyElement==true)
						{
							reader.ReadStartElement("filters");
						}
						else
						{
							reader.ReadStartElement("filters");
									
							while(reader.NodeType!=XmlNodeType.EndElement)
							{
								// Only "filter" elements with a "schema" attribute are read. A
								// filter whose schema type can't be resolved is still read, so the
								// reader advances, but it is dropped. A duplicate schema type
								// makes Hashtable.Add throw.
								if(reader.Name=="filter")
								{
									if(reader.MoveToAttribute("schema")==true)
									{
										Type type=XmlSupport.GetType(reader.Value);
										reader.ReadStartElement("filter");
										FilterDefinition mask=new FilterDefinition(reader);
										//add filter to collection
										if(type!=null)
										{
											filterExpressions.Add(type,mask);
										}
										reader.ReadEndElement();
									}
								}
								else
								{
									reader.Skip();
								}
							}
							reader.ReadEndElement();
						}
						break;
					}
				case "Dates":
					{
						//reset currinputdates. Will be repopulated next time through.
						dateInfo.Clear();

						if(reader.IsEmptyElement==true)
						{
							reader.ReadStartElement("Dates");
						}
						else
						{
							reader.ReadStartElement("Dates");
									
							// Each InputDateInfo reads its own element. A later entry with the
							// same Date replaces an earlier one.
							while(reader.NodeType!=XmlNodeType.EndElement)
							{
								InputDateInfo test=new InputDateInfo(reader);
								dateInfo[test.Date]=test;
							}
							reader.ReadEndElement();
						}
						break;
					}
				default:
					{
						return false;
					}
			}
			return true;

		}


		/// <summary>
		/// Reads sibling elements until the parent's end element and leaves that end element for
		/// the caller to consume. The caller must already have moved past the start element.
		/// </summary>
		public virtual void Read(XmlReader reader)
		{
			while(reader.NodeType!=XmlNodeType.EndElement)
			{
				if(!ReadOne(reader))
				{
					reader.Skip();
				}
			}
		}
		#endregion

		#region ICloneable Methods
		/// <summary>
		/// Copies plain fields as they are. The format and the parent are shared references, and
		/// the parent is copied even though the copy is not in that parent's collection. Issues are
		/// appended to this input's existing list, filterExpressions is a shallow Hashtable copy,
		/// and date entries are cloned one by one.
		/// </summary>
		public virtual void Assign(Input source)
		{
			totalBytesUsed=source.totalBytesUsed;
			totalHits=source.totalHits;
			totalFilteredHits=source.totalFilteredHits;
			position=source.position;
			size=source.size;
			issuesLimitReached=source.issuesLimitReached;
			enabled=source.enabled;
			deleted=source.deleted;

			parent=source.parent;

			group=source.group;
			format=source.format;
			offset=source.offset;
			dateTime=source.dateTime;
			inputName=source.inputName;

			try
			{
				foreach(Issue issue in source.Issues)
				{
					issues.Add(issue);
				}
			}
			catch {}

			filterExpressions=(Hashtable) source.filterExpressions.Clone();

			foreach(DateTime dt in source.DateInfo.Keys)
			{
				DateInfo.Add(dt,(InputDateInfo) source.DateInfo[dt].Clone());
			}
		}

		/// <summary>
		/// Creates the runtime type through its parameterless constructor, so every subclass needs
		/// one, and lets the virtual Assign copy the state.
		/// </summary>
		public object Clone()
		{
			Input copy=(Input) Activator.CreateInstance(GetType());
			copy.Assign(this);
			return copy;
		}
		#endregion

		#region Get DisplayName methods
		public virtual string GetDisplayName()
		{
			return this.InputName;
		}

		/// <summary>
		/// Joins display names from the root down with backslashes, e.g. "Server\Logs\a.log".
		/// </summary>
		public string GetDisplayPath()
		{
			if (parent == null)
			{
				return GetDisplayName();
			}
			else
			{
				return parent.GetDisplayPath() + "\\" + GetDisplayName();
			}
		}
		#endregion
	}
}
