/*
 * Defines result nodes, which are lists of elements each wrapping a QueryDataTable, together with
 * their XML form. ResultNodeHash maps FieldValues keys to result nodes. Concrete types are written
 * by name in Type elements and recreated on read through Activator with an XmlReader argument.
 * Every element or node subclass read this way therefore needs a public constructor taking an
 * XmlReader that consumes its own XML.
 */
using System;
using System.Xml;
using System.Collections;
using SyviNia.Library;
using SyviNia.Common.Queries;

namespace SyviNia.Reports
{
	public abstract class ResultNodeElement : ISyviNiaXml
	{
		protected QueryDataTable 		dataTable;

		protected ResultNodeElement(QueryDataTable dataTable)
		{
			this.dataTable = dataTable;
		}

		public ResultNodeElement(XmlReader reader)
		{
			Read(reader);
		}

		public void Read(XmlReader reader)
		{
			// The reader must be positioned on an Element start tag. Unknown child elements are
			// skipped. If there is no dataTable child, dataTable keeps its previous value, which
			// is null when called from the reader constructor.
			if(reader.Name=="Element")
			{
				reader.ReadStartElement("Element");
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					switch(reader.Name)
					{
						case "dataTable":
							dataTable = (QueryDataTable)XmlSupport.ReadTable(reader);
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
			else
				throw new XmlException("Expected Element");
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("Element");
			XmlSupport.WriteTable(writer, dataTable);
			writer.WriteEndElement();
		}
	}

	public class ResultNodeElements : CollectionBase
	{
		public int Add(ResultNodeElement element)
		{
			return List.Add(element);
		}

		public ResultNodeElement this[int index]
		{
			get
			{
				return (ResultNodeElement)List[index];
			}
		}
	}

	public abstract class ResultNode : ISyviNiaXml
	{
		protected ResultNodeElements 		elements;

		public ResultNodeElements 			Elements
		{
			get { return elements; }
		}

		protected ResultNode()
		{
			elements = new ResultNodeElements();
		}

		protected ResultNode(ResultNodeElements elements) : this()
		{
			// The chained constructor creates an empty collection, which is then replaced by the
			// caller's collection reference.
			this.elements = elements;
		}

		protected ResultNode(ResultNodeElement element) : this()
		{
			elements.Add(element);
		}

		public ResultNode(XmlReader reader) : this()
		{
			Read(reader);
		}

		public void Read(XmlReader reader)
		{
			if(reader.Name=="ResultNode")
			{
				reader.ReadStartElement("ResultNode");
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					switch(reader.Name)
					{
						case "Elements":
							// A self-closing <Elements/> has no end tag for the loop below to stop
							// at, so it is consumed whole with Skip.
							if(reader.IsEmptyElement)
							{
								reader.Skip();
								break;
							}
							reader.ReadStartElement("Elements");
							while(reader.NodeType != XmlNodeType.EndElement)
							{
								switch(reader.Name)
								{
									case "Element":
										reader.ReadStartElement("Element");
										// The Type child must come before the inner Element. Write
										// emits them in that order.
										Type fanToRead = null;
										ResultNodeElement fanElement = null;
										while(reader.NodeType != XmlNodeType.EndElement)
										{
											switch(reader.Name)
											{
												case "Type":
													fanToRead = XmlSupport.GetType(reader.ReadElementString("Type"));
													break;
												case "Element":
													if(fanToRead == null)
														throw new XmlException("Element Type must be declared before element");
													// The type's XmlReader constructor consumes the
													// inner Element, which for ResultNodeElement is
													// ResultNodeElement.Read.
													fanElement = (ResultNodeElement)Activator.CreateInstance(fanToRead, new object[]{reader});
													break;
												default:
													reader.Skip();
													break;
											}
										}
										reader.ReadEndElement();
										// An Element wrapper missing either its Type or its inner
										// element is dropped without an error.
										if(fanToRead != null && fanElement != null)
											elements.Add(fanElement);
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
			else
				throw new XmlException("Expected ResultNode");
		}

		public void Write(XmlWriter writer)
		{
			// Writes ResultNode > Elements > Element > (Type, Element), the nesting that Read
			// walks.
			writer.WriteStartElement("ResultNode");
			writer.WriteStartElement("Elements");
			foreach(ResultNodeElement element in elements)
			{
				writer.WriteStartElement("Element");
				writer.WriteElementString("Type", XmlSupport.GetTypeString(element.GetType()));
				element.Write(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}

	public class ResultNodes : CollectionBase
	{
		public int Add(ResultNode node)
		{
			return List.Add(node);
		}

		public ResultNode this[int index]
		{
			get
			{
				return (ResultNode)List[index];
			}
		}
	}

	public class ResultNodeHash : ISyviNiaXml
	{
		private Hashtable table;

		public ResultNodeHash(XmlReader reader) : this()
		{
			Read(reader);
		}

		public Hashtable Table
		{
			get { return table; }
		}

		public ResultNodeHash()
		{
			// Keys are compared with QuerySupport.KeyComparer. Add throws ArgumentException if an
			// equal key is already present.
			table = new Hashtable(new QuerySupport.KeyComparer());
		}

		public void Add(FieldValues keyElements, ResultNode resultSet)
		{
			table.Add(keyElements, resultSet);
		}

		public void Read(XmlReader reader)
		{
			if(reader.Name=="ResultNodeHash")
			{
				// An empty <ResultNodeHash/> is consumed and leaves the table empty.
				if(reader.IsEmptyElement)
				{
					reader.ReadStartElement("ResultNodeHash");
					return;
				}
				reader.ReadStartElement("ResultNodeHash");
				while(reader.NodeType != XmlNodeType.EndElement)
				{
					switch(reader.Name)
					{
						case "Entry":
							reader.ReadStartElement("Entry");
							FieldValues keyElements = null;
							ResultNode resultSetElements = null;
							while(reader.NodeType != XmlNodeType.EndElement)
							{
								switch(reader.Name)
								{
									case "fieldValues":
										keyElements = new FieldValues(reader);
										break;
									case "Node":
                                        reader.ReadStartElement("Node");
                                        Type nodeType = null;
                                        while (reader.NodeType != XmlNodeType.EndElement)
                                        {
											switch(reader.Name)
											{
												case "Type":
                                                    nodeType = XmlSupport.GetType(reader.ReadElementString("Type"));
													break;
												case "ResultNode":
                                                    if (nodeType == null)
														throw new XmlException("Node Type must be declared before node");
                                                    resultSetElements = (ResultNode)Activator.CreateInstance(nodeType, new object[] { reader });
													break;
												default:
													reader.Skip();
													break;
											}
										}
										reader.ReadEndElement();
										break;
									default:
										reader.Skip();
										break;
								}
							}
							reader.ReadEndElement();
							// Unlike ResultNode.Read, an incomplete entry is an error here rather
							// than being skipped.
							if(keyElements != null && resultSetElements != null)
								Add(keyElements, resultSetElements);
							else
								throw new XmlException("Corrupted report; ResultNodeHash block does not contain valid fieldValues and ResultNode");
							break;
						default:
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
			else
				throw new XmlException("Expected ResultNodeHash");
		}

		public void Write(XmlWriter writer)
		{
			writer.WriteStartElement("ResultNodeHash");
			// Entries are written in Hashtable enumeration order, which is unspecified.
			foreach(FieldValues key in table.Keys)
			{
				writer.WriteStartElement("Entry");
				key.Write(writer);
				writer.WriteStartElement("Node");
				// The node's type name is written before the node so Read can create it with
				// Activator.
				writer.WriteElementString("Type", XmlSupport.GetTypeString(table[key].GetType()));
				((ResultNode)table[key]).Write(writer);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
