/*
 * Reads Windows event log records exported as XML, with one event per line passed to Parse. The
 * values are found by scanning the text for element names, not by using an XML parser. Each step
 * cuts the string forward past a marker and reads up to the next "</" or "/>". The elements must
 * therefore appear in this order: Provider, EventID, Level, Task, Keywords, TimeCreated,
 * EventRecordID, Channel, Computer, optional Security, then EventData or UserData. Parse does not
 * catch exceptions from a missing marker or a non-numeric number.
 */
namespace SyviNia.Loader.Formats {
	using System;
	using System.IO;
	using Schemas;
    
	[Serializable, FormatInfo("Microsoft Windows Events", "Windows XML Logs"), FormatSchema(typeof(WindowsEventLogs))]
	public class WindowsXMLLogsFormat : XMLFormat {
		protected WindowsEventLogs current;

		public WindowsXMLLogsFormat() {
		}
		public override object Current {
			get {
				return current;
			}
		}
		public override bool Open() {
			current=new WindowsEventLogs();
			return base.Open();
		}
		public override void Close() {
			base.Close();
			current=null;
		}
		public override bool Detect() {
			// When the base check fails, the first line of the stream is checked for an XML
			// declaration.
			if(!base.Detect()) {
				try {
					using(var sr = new StreamReader(GetStream())) {
                        return sr.ReadLine().StartsWith("<?xml version=\"", StringComparison.Ordinal);
					}
				} catch (Exception e) {
					Issues.Add(new Issue(e));
					return false;
				}
			}
			return true;
		}				
		
		protected override bool Parse(string line) {	                  
			// The Data tags become spaces, so several data values end up space-separated in the
			// message.
			line=line.Replace("<Data>"," ");
            line=line.Replace("</Data>"," ");
            line=line.Substring(line.IndexOf("Provider Name", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('=')+1);
            // The -1 drops the character before "/>": after '=', the text "\"Foo\" />" yields
            // "\"Foo\"", and trimming the quotes gives Foo.
            current.EventType = line.Substring(0, line.IndexOf("/>", StringComparison.Ordinal)-1).Trim('"');			
			line=line.Substring(line.IndexOf("EventID", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);			
			// The text up to the next "</" is the number, so "<EventID>4624</EventID>" gives 4624.
			current.EventIdentifier = long.Parse(line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)));			
			line=line.Substring(line.IndexOf("Level", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);			
			// The numeric Level is stored as EventTypeID.
			current.EventTypeID = int.Parse(line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)));
            line = line.Substring(line.IndexOf("Task", StringComparison.Ordinal));
            line = line.Substring(line.IndexOf('>') + 1);
            current.EventType = line.Substring(0, line.IndexOf("</", StringComparison.Ordinal));
            line=line.Substring(line.IndexOf("Keywords", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);			
			// Keywords are split on commas into separate categories.
			current.Categories = line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)).Split(',');						
			line=line.Substring(line.IndexOf("TimeCreated", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('=')+1);
			DateTime dt;
			// Takes the quoted SystemTime attribute value; TimeWritten then copies the same time.
			LoaderSupport.TryISO8601DateTime(line.Substring(0,line.IndexOf("/>", StringComparison.Ordinal)).Trim().Trim('"'),out dt);
			current.DateTime = dt;
			current.TimeWritten = current.DateTime;
            line=line.Substring(line.IndexOf("EventRecordID", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);						
			current.NewRecordNumber = long.Parse(line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)).Trim());
			line=line.Substring(line.IndexOf("Channel", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);			
			current.SourceName = line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)).Trim();
			line=line.Substring(line.IndexOf("Computer", StringComparison.Ordinal));
			line=line.Substring(line.IndexOf('>')+1);			
			current.MachineName = line.Substring(0,line.IndexOf("</", StringComparison.Ordinal)).Trim();
			current.User = "";
            // The user stays empty unless a Security element with a UserID attribute follows
            // Computer.
            if (line.Contains("<Security UserID=")) {
                line = line.Substring(line.IndexOf('=') + 1);
                current.User = line.Substring(0, line.IndexOf("/>", StringComparison.Ordinal)).Trim().Trim('"');
            }
            // Moves past the next "System" marker, which closes the system section, before reading
            // the event payload.
            line = line.Substring(line.IndexOf("System", StringComparison.Ordinal)); 
			line=line.Substring(line.IndexOf('>')+1);																					
			// The message is the EventData content, else the UserData content, else all remaining
			// text.
			if (line.Contains("<EventData")) {
                line = line.Substring(line.IndexOf("EventData", StringComparison.Ordinal));
                line = line.Substring(line.IndexOf('>') + 1);
                current.Message = line.Substring(0, line.IndexOf("</EventData>", StringComparison.Ordinal)).Trim();
            } else if (line.Contains("<UserData")) {
                line = line.Substring(line.IndexOf("UserData", StringComparison.Ordinal));
                line = line.Substring(line.IndexOf('>') + 1);
                current.Message = line.Substring(0, line.IndexOf("</UserData>", StringComparison.Ordinal)).Trim();
            } else {
				current.Message=line;
			}        
			return true;
		}		
	}
}
