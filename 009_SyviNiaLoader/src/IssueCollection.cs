/*
 * A list of Issue objects, guarded by locks on the instance itself. It adds issues of set
 * priorities with localized messages, summarises them by count and by highest severity, keeps at
 * most one "not found" notice, and writes and reads them as an issues XML element.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;

using SyviNia.Library;
using SyviNia.Loader.Formats.Display;
using SyviNia.Loader.Resources;

namespace SyviNia.Loader {
	[Serializable]
	public class IssueCollection : List<Issue>, ISyviNiaXml {

		/// <summary>
		/// Create a default issue collection.
		/// </summary>
		public IssueCollection() { }

		/// <summary>
		/// Copies another collection's issues while holding both locks. Format.Clone uses this so
		/// that a clone gets its own list.
		/// </summary>
		public IssueCollection(ICollection<Issue> collection) {
			lock(this) {
				lock(collection) {
					this.Add(collection);
				}
			}
		}

		/// <summary>
		/// Counts every issue except those with priority None or Debug. For example, Fatal, Debug
		/// and Information give 2.
		/// </summary>
		public int TotalIssues {
			get {
				lock(this) {
					int total = 0;
					for (int i=0; i < Count; i++) {
						if (this[i].Priority!=IssuePriority.None && this[i].Priority!=IssuePriority.Debug) {
							total++;
						}
					}
					return total;
				}
			}
		}

		/// <summary>
		/// Excludes only Debug, so None issues are counted here.
		/// </summary>
		public int TotalIssuesNoDebug {
			get {
				lock(this) {
					int total = 0;
					for (int i=0; i < Count; i++) {
						if (this[i].Priority!=IssuePriority.Debug) {
							total++;
						}
					}
					return total;
				}
			}
		}

		/// <summary>
		/// Any single Fatal issue makes this true. AddFatal is how formats put one there.
		/// </summary>
		public bool Fatality() {
			lock(this) {
				for (int i=0; i < Count; i++) {
					if (this[i].Priority==IssuePriority.Fatal) {
						return true;
					}
				}
			}
			return false;
		}

		public void RemoveSQLExistFatals() {
			lock(this) {
				// Walks backwards so that RemoveAt does not shift entries not yet visited.
				for (int i = Count - 1; i > -1; i--) {
					if (	this[i].Priority == IssuePriority.Fatal &&
							this[i].Message.StartsWith("Input does not exist", StringComparison.Ordinal)) {
							RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Only Information issues whose message ends in either text count. AddNotFound writes
		/// these texts.
		/// </summary>
		public bool NotFoundIssueExists() {
			lock(this) {
				for (int i = Count - 1; i > -1; i--) {
					if (this[i].Priority==IssuePriority.Information) {
						if (this[i].Message.EndsWith("File not found", StringComparison.Ordinal)) {
							return true;
						} else if (this[i].Message.EndsWith("Folder not found", StringComparison.Ordinal)) {
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false in every case, whether or not anything was removed.
		/// </summary>
		public bool RemoveNotFoundIssues() {
			lock(this) {
				for (int i = Count - 1; i > -1; i--) {
					if (this[i].Priority==IssuePriority.Information) {
						if (this[i].Message.EndsWith("File not found", StringComparison.Ordinal)) {
							RemoveAt(i);
						} else if (this[i].Message.EndsWith("Folder not found", StringComparison.Ordinal)) {
							RemoveAt(i);
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Returns the highest severity present, or None for an empty list. For example, Low,
		/// Fatal, Medium gives Fatal, because Medium (4) ranks below Fatal (6) and is skipped.
		/// </summary>
		public IssuePriority GetIssuePriority() {
			IssuePriority priority = IssuePriority.None;

			lock(this) {
				for(int i = 0; i < this.Count; i++) {
					IssuePriority p = this[i].Priority;
					if (Severity(p) < Severity(priority)) {
						continue;
					}

					switch(p) {
					case IssuePriority.Fatal:
						priority = IssuePriority.Fatal;
						break;
					case IssuePriority.High:
						priority = IssuePriority.High;
						break;
					case IssuePriority.Medium:
						priority = IssuePriority.Medium;
						break;
					case IssuePriority.Low:
						priority = IssuePriority.Low;
						break;
					case IssuePriority.Information:
						priority = IssuePriority.Information;
						break;
					case IssuePriority.Debug:
						priority = IssuePriority.Debug;
						break;
					// An enum value not listed above maps to None.
					default:
						priority = IssuePriority.None;
						break;
					}
				}
			}

			return priority;
		}

		/// <summary>
		/// Ranks priorities from Fatal (6) down to Debug (1). None and any other value rank 0.
		/// </summary>
		private static int Severity(IssuePriority p) {
			switch(p) {
			case IssuePriority.Fatal: return 6;
			case IssuePriority.High: return 5;
			case IssuePriority.Medium: return 4;
			case IssuePriority.Low: return 3;
			case IssuePriority.Information: return 2;
			case IssuePriority.Debug: return 1;
			default: return 0;
			}
		}

		/// <summary>
		/// Adds nothing if a file or folder "not found" notice already exists. So after a file
		/// notice, a later folder notice is dropped.
		/// </summary>
		public void AddNotFound(bool file=true) {
			string description = "File not found";
			if (!file) {
				description = "Folder not found";
			}
			if (!NotFoundIssueExists()) {
				AddInfo(description);
			}
		}

		public void AddInfo(string info) {
			AddInfo(info, null);
		}

		/// <summary>
		/// The line text is stored as the issue's Data.
		/// </summary>
		public void AddInfo(string info, string line) {
			Issue issue = new Issue(info, IssuePriority.Information, line);
			Add(issue);
		}

		public void AddDebug(string debug, string line) {
			Issue issue = new Issue(debug, IssuePriority.Debug, line);
			Add(issue);
		}

		/// <summary>
		/// Add an issue describing an incorrect field count.
		/// </summary>
		/// <param name="expectedFieldCount">
		/// The count expected.
		/// </param>
		/// <param name="foundCount">
		/// The actual count.
		/// </param>
		/// <param name="line">
		/// The line on which the error occured.
		/// </param>
		/// <returns>
		/// Always false.
		/// </returns>
		public bool AddFieldCountIssue(int expectedFieldCount, int foundCount) {
			return AddFieldCountIssue(expectedFieldCount, foundCount, "");
		}

		/// <summary>
		/// Only a count above the expected one gives the long-line message. Equal counts take the
		/// short-line branch. For example, expected 5 and found 7 reports a long line.
		/// </summary>
		public bool AddFieldCountIssue(int expectedFieldCount, int foundCount, string line) {
			if (expectedFieldCount < foundCount) {
				Add(new Issue(Strings.Localizer.GetFormat("Issue.LongLine", foundCount, expectedFieldCount), IssuePriority.Medium, line));
			} else {
				Add(new Issue(Strings.Localizer.GetFormat("Issue.ShortLine", foundCount, expectedFieldCount), IssuePriority.Medium, line));
			}

			// Returns false so that a parser can write "return Issues.AddFieldCountIssue(...)" to
			// record the issue and fail in one step. The other bool Add methods follow the same
			// pattern.
			return false;
		}

		/// <summary>
		/// Add an issue describing a field with an invalid value
		/// </summary>
		public bool AddIssue(string name, string value, IssuePriority priority, string line) {
			Issue error = new Issue(Strings.Localizer.GetFormat("Issue.InvalidValueFor", name, value), priority, line);
			Add(error);
			return false;
		}
		/// <summary>
		/// These overloads default the priority to High. The two-argument form stores an empty
		/// string as the line.
		/// </summary>
		public bool AddIssue(string name, string value, string line) {
			return AddIssue(name, value, IssuePriority.High, line);
		}
		public bool AddIssue(string name, string value) {
			return AddIssue(name, value, IssuePriority.High, "");
		}

		public bool AddUnsupportedLogLineIssue(string line) {
			Issue issue = new Issue(Strings.Localizer["Issue.UnsupportedLine"], IssuePriority.High, line);
			Add(issue);
			return false;
		}

		public bool AddMsgIssue(string message, string line) {
			Issue issue = new Issue(message, IssuePriority.High, line);
			Add(issue);
			return false;
		}

		public bool AddFatal(string reason) {
			Issue issue = new Issue(reason, IssuePriority.Fatal, null);
			Add(issue);
			return false;
		}

		/// <summary>
		/// This hides List&lt;Issue&gt;.Add, so the lock applies only to calls made through an
		/// IssueCollection reference.
		/// </summary>
		public void Add(Issue issue) {
			lock(this) {
				base.Add(issue);
			}
		}


		/// <summary>
		/// Holds the source collection's lock for the whole loop, and each item then takes this
		/// collection's lock separately.
		/// </summary>
		public void Add(ICollection<Issue> collection) {
			lock(collection) {
				foreach(Issue issue in collection) {
					this.Add(issue);
				}
			}
		}

		public void Clear() {
			lock(this) {
				base.Clear();
			}
		}

		/// <summary>
		/// Writes each issue inside its own issue element, all wrapped in one issues element.
		/// </summary>
		public void Write(XmlWriter writer) {
			writer.WriteStartElement("issues");
			foreach(Issue issue in this) {
				writer.WriteStartElement("issue");
				issue.Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Expects the reader to be on the issues element. Issues read here are added after any
		/// already present. An empty issues element is consumed and nothing is added.
		/// </summary>
		public void Read(XmlReader reader) {
			if(reader.IsEmptyElement) {
				reader.ReadStartElement();
				return;
			}

			reader.ReadStartElement("issues");
			while(reader.NodeType != XmlNodeType.EndElement) {
				reader.ReadStartElement("issue");
				Add(new Issue(reader));
				reader.ReadEndElement();
			}

			reader.ReadEndElement();
		}

	}

}
