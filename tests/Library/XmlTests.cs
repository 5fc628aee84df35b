using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using SyviNia.Library;
using Xunit;

namespace SyviNia.Tests.Library
{
    public class XmlTests
    {
        private static XmlReader Reader(StringBuilder xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml.ToString()), new XmlReaderSettings { IgnoreWhitespace = true });
            reader.MoveToContent();
            return reader;
        }

        private static StringBuilder Write(Action<XmlWriter> write)
        {
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true }))
                write(writer);
            return xml;
        }

        [Fact]
        public void PropertyBagRoundTrip()
        {
            PropertyBag bag = new PropertyBag();
            bag.SetString("Style", "Default");
            bag.SetInt32("Port", 8080);
            bag["MaxLogSize"] = 5000000000L;
            bag.SetBoolean("Secure", true);
            bag["When"] = new DateTime(2020, 5, 6, 7, 8, 9);
            bag["Nothing"] = null;

            PropertyBag read = new PropertyBag(Reader(Write(bag.Write)));
            Assert.Equal("Default", read.GetString("Style"));
            Assert.Equal(8080, read.GetInt32("Port"));
            Assert.Equal(5000000000L, read.GetInt64("MaxLogSize", 0));
            Assert.True(read.GetBoolean("Secure"));
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), read["When"]);
            Assert.True(read.Contains("Nothing"));
            Assert.Null(read["Nothing"]);
            Assert.Equal(7, read.GetInt32("Missing", 7));
            int count = 0;
            foreach (DictionaryEntry entry in read)
                count++;
            Assert.Equal(6, count);
        }

        [Fact]
        public void ValuesRoundTrip()
        {
            StringBuilder xml = Write(w =>
            {
                w.WriteStartElement("root");
                XmlSupport.WriteArray<string>(w, "Servers", new[] { "a", "b & c" });
                XmlSupport.WriteIntArray(w, "Days", new[] { 1, 31 });
                XmlSupport.WriteDateTime(w, "Stored", new DateTime(2001, 2, 3));
                XmlSupport.WriteElement(w, "flag", false);
                w.WriteElementString("legacy", "1");
                XmlSupport.WriteElement(w, "empty", "");
                w.WriteEndElement();
            });
            XmlReader reader = Reader(xml);
            reader.ReadStartElement("root");
            Assert.Equal(new[] { "a", "b & c" }, reader.ReadArray<string>("Servers"));
            Assert.Equal(new[] { 1, 31 }, XmlSupport.ReadIntArray(reader, "Days"));
            Assert.Equal(new DateTime(2001, 2, 3), XmlSupport.ReadDateTime(reader, "Stored", DateTime.MinValue));
            Assert.False(XmlSupport.ReadBoolean(reader, true));
            Assert.True(XmlSupport.ReadBoolean(reader, false));
            Assert.Null(XmlSupport.ReadIfExists(reader, "other"));
            Assert.Equal("fallback", XmlSupport.ReadString(reader, "fallback"));
            reader.ReadEndElement();
        }

        [Fact]
        public void TypesRoundTrip()
        {
            Assert.Equal(typeof(Subnet), XmlSupport.GetType(XmlSupport.GetTypeString(typeof(Subnet))));
            Assert.Equal(typeof(int), XmlSupport.GetType(XmlSupport.GetTypeString(typeof(int))));
            Assert.Equal(IPAddress.Parse("1.2.3.4"), XmlSupport.Convert("1.2.3.4", typeof(IPAddress)));
            Assert.Equal(Subnet.Parse("10.0.0.0/8"), XmlSupport.Convert("10.0.0.0/8", typeof(Subnet)));
            Assert.Throws<FormatException>(() => XmlSupport.Convert("x", typeof(int)));
        }

        [Fact]
        public void TableRoundTrip()
        {
            DataTable table = new DataTable("hits");
            table.Columns.Add("Client", typeof(IPAddress));
            table.Columns.Add("Bytes", typeof(long));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(IPAddress.Parse("10.0.0.1"), 12L, "a");
            table.Rows.Add(IPAddress.Parse("10.0.0.2"), 34L, DBNull.Value);

            XmlReader reader = Reader(Write(w => XmlSupport.WriteTable(w, table)));
            DataTable read = XmlSupport.ReadTable(reader);
            Assert.Equal("hits", read.TableName);
            Assert.Equal(typeof(long), read.Columns["Bytes"].DataType);
            Assert.Equal(2, read.Rows.Count);
            Assert.Equal(IPAddress.Parse("10.0.0.2"), read.Rows[1]["Client"]);
            Assert.Equal(34L, read.Rows[1]["Bytes"]);
            Assert.Equal(DBNull.Value, read.Rows[1]["Name"]);
        }

        private class Node : TreeNode
        {
            public string Name;
            public Node() { }
            public Node(Node parent, string name) : base(parent, uint.MaxValue) { Name = name; }
            protected override Type NodeType { get { return typeof(Node); } }
            public override string XmlElement { get { return "node"; } }
            public override void ReadAttribute(XmlReader reader)
            {
                if (reader.Name == "name") Name = reader.Value; else base.ReadAttribute(reader);
            }
            public override void WriteAttributes(XmlWriter writer)
            {
                base.WriteAttributes(writer);
                writer.WriteAttributeString("name", Name);
            }
            public override void Assign(object source)
            {
                Name = ((Node)source).Name;
                base.Assign(source);
            }
        }

        [Fact]
        public void TreeRoundTrip()
        {
            Node root = new Node(null, "root");
            Node child = new Node(root, "child");
            new Node(child, "leaf");
            new Node(root, "second");
            Tree tree = new Tree(root, typeof(Node));

            Tree read = new Tree(null, null);
            read.Read(Reader(Write(tree.Write)));
            Assert.Equal(typeof(Node), read.NodeType);
            Assert.Equal(3, read.Height);
            Assert.Equal(4, read.Root.SubtreeCount);
            Node leaf = (Node)read.Root.Children[0].Children[0];
            Assert.Equal("leaf", leaf.Name);
            Assert.Equal(new[] { "root", "child" }, new[] { ((Node)leaf.GetParentTrace()[0]).Name, ((Node)leaf.GetParentTrace()[1]).Name });

            Tree copy = (Tree)tree.Clone();
            Assert.NotSame(root, copy.Root);
            Assert.Equal("second", ((Node)copy.Root.Children[1]).Name);
        }
    }
}
