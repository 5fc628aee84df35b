/*
 * A DataTable that keeps the QueryDefinition it was built for, plus, per definition column, the
 * schema Member that column reads directly, or null. The constructor resolves those members by
 * parsing each column's expression. GetKeyValuesDisplay uses the definition's Grouped flags to
 * show a row's key. Clone carries both across, and Write and Read serialize the definition
 * followed by an originMembers element. Static Dump helpers write captions and cells as separated
 * text to a file, and TraceDump sends the same to trace output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Xml;
using SyviNia.Library;

namespace SyviNia.Common.Queries
{
	[System.ComponentModel.DesignerCategory("code")]
	public class QueryDataTable: DataTable, ISyviNiaXml
	{
		/// <summary>
		/// Indexed like the definition's columns; an entry stays null unless that column is a plain
		/// field.
		/// </summary>
		private Member[] members;
		private QueryDefinition definition;

		public QueryDataTable()
			: base()
		{
		}

		public QueryDataTable(QueryDefinition definition)
			: this()
		{
			this.definition = definition;
			// A null definition leaves an empty array; Write then writes nothing.
			this.members = new Member[0];

			if (definition != null)
			{
				members = new Member[definition.Columns.Count];
				for (int i = 0; i < definition.Columns.Count; i++)
				{
					Column column = definition.Columns[i];
					// Columns marked IsAll keep a null member.
					if (!column.IsAll)
					{
						object expression = FunctionParser.Parse(column.Expression);
						members[i] = null;
						if (expression is CupField)
						{
							string name = ((CupField)expression).Name;
							// Only an unqualified name is looked up in the schema; a dotted name
							// such as "a.b" leaves the entry null.
							if (name.IndexOf('.') == -1)
								members[i] = Member.GetMember(definition.Schema, name);
						}
					}
				}
			}
			// Makes sorting, searching and filtering in this table ignore case.
			this.CaseSensitive = false;
		}

		public Member[] OriginMembers
		{
			get
			{
				return members;
			}
		}

		/// <summary>
		/// Joins the cells of grouped columns with commas, reading cell i for definition column i,
		/// so table columns must line up with the definition's. For example, grouped cells 7 and
		/// "North" give "7,North", and no grouped column gives an empty string.
		/// </summary>
		public string GetKeyValuesDisplay(DataRow row)
		{
			StringBuilder buffer = new StringBuilder();
			for (int i = 0; i < definition.Columns.Count; i++)
			{
				if (definition.Columns[i].Grouped)
				{
					buffer.Append(row[i]);
					buffer.Append(',');
				}
			}
			if (buffer.Length > 0) buffer.Remove(buffer.Length - 1, 1);
			return buffer.ToString();
		}

		public override DataTable Clone()
		{
			// The cast holds because DataTable.Clone builds an instance of the runtime type; it
			// copies structure without rows, and the definition and members array are then shared
			// by reference.
			QueryDataTable result = (QueryDataTable)base.Clone();
			result.definition = this.definition;
			result.members = this.members;
			return result;
		}

		public QueryDefinition Definition
		{
			get
			{
				return definition;
			}
		}

		public static void Dump(QueryDataTable table, string targetFile)
		{
			Dump(new DataView(table), targetFile);
		}

		public static void Dump(DataView view, string targetFile)
		{
			Dump(view, targetFile, '\t');
		}

		/// <summary>
		/// Writes a header line of captions, then one line per view row in view order, with the
		/// separator between values. Null or DBNull cells come out empty, and a table without
		/// columns writes nothing.
		/// </summary>
		public static void Dump(DataView view, string targetFile, char separator)
		{
			using (StreamWriter writer = new StreamWriter(targetFile))
			{
				StringBuilder buffer = new StringBuilder();
				for (int i = 0; i < view.Table.Columns.Count; i++)
				{
					buffer.Append(view.Table.Columns[i].Caption);
					buffer.Append(separator);
				}
				if (buffer.Length > 0)
				{
					buffer.Length -= 1; // REMOVE LAST SEPARATOR
					writer.WriteLine(buffer.ToString());
				}

				for (int j = 0; j < view.Count; j++)
				{
					// Reuses one buffer, emptied before each row.
					buffer.Length = 0;
					for (int i = 0; i < view.Table.Columns.Count; i++)
					{
						buffer.Append(view[j].Row[i]);
						buffer.Append(separator);
					}

					if (buffer.Length > 0)
					{
						buffer.Length -= 1; // REMOVE LAST SEPARATOR
						writer.WriteLine(buffer.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Same layout as Dump with tabs, sent to Trace and framed by marker lines.
		/// </summary>
		internal static void TraceDump(QueryDataTable table)
		{
			Trace.WriteLine("------ TABLE");
			DataView v = new DataView(table);
			StringBuilder buffer = new StringBuilder();
			for (int i = 0; i < v.Table.Columns.Count; i++)
			{
				buffer.Append(v.Table.Columns[i].Caption);
				buffer.Append('\t');
			}
			if (buffer.Length > 0)
			{
				buffer.Length -= 1; // Last tab
				Trace.WriteLine(buffer.ToString());
			}

			for (int j = 0; j < v.Count; j++)
			{
				buffer.Length = 0;
				for (int i = 0; i < v.Table.Columns.Count; i++)
				{
					buffer.Append(v[j].Row[i]);
					buffer.Append('\t');
				}
				if (buffer.Length > 0)
				{
					buffer.Length -= 1; // Last tab
					Trace.WriteLine(buffer.ToString());
				}
			}
			Trace.WriteLine("------");
		}


		public DataView CreateView()
		{
			return new DataView(this);
		}

		#region ISyviNiaXml Members

		public void Write(XmlWriter writer)
		{
			// Without a definition nothing is written, which ReadTable skips as empty tableData.
			if (definition == null) return;
			definition.Write(writer);

			// A null member is written as an empty member element so positions stay aligned with
			// the definition's columns.
			writer.WriteStartElement("originMembers");
			foreach (Member member in members)
			{
				if (member != null)
					member.Write(writer);
				else
				{
					writer.WriteStartElement("member");
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		public void Read(XmlReader reader)
		{
			// Reads in the order Write produces: the definition first, then originMembers.
			this.definition = new QueryDefinition(reader);

			reader.MoveToContent();
			// Taken before ReadStartElement, which moves past the element and loses this flag.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement("originMembers");
			List<Member> memberList = new List<Member>();
			if (!isEmpty)
			{
				while (reader.NodeType != XmlNodeType.EndElement)
					memberList.Add(Member.GetMember(reader));
				reader.ReadEndElement();
			}

			members = memberList.ToArray();
		}

		#endregion
	}
}
