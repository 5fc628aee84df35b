using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using SyviNia.Library;
using SyviNia.Library.Documents;
using Xunit;

namespace SyviNia.Tests.Library
{
    public class DocumentTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "documents-" + Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static DataTable Hosts(int rows)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Host Name", typeof(string));
            table.Columns.Add("Bytes", typeof(long));
            for (int i = 0; i < rows; i++)
            {
                table.Rows.Add(i == 0 ? "a \"b\", c" : "host" + i, (long)(i + 1) * 100);
            }
            return table;
        }

        private static void Write(Document document, DataTable table)
        {
            document.BeginSection("Traffic");
            document.Paragraph("Bytes per host");
            document.Table(table, Document.TableOptions.Default);
            document.EndSection();
            document.Close();
        }

        [Fact]
        public void CsvTableHasRankQuotedCellsAndTotals()
        {
            string file = Path.Combine(folder, "r.csv");
            Write(new CsvDocument("Report", file), Hosts(2));

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("#,\"Host Name\",Bytes", lines);
            Assert.Contains("1,\"a \"\"b\"\", c\",100", lines);
            Assert.Contains("2,host1,200", lines);
            // footer: rank "-", the total label, then the sum of the numeric column
            Assert.Matches("^-,[^,]+,300$", Array.Find(lines, l => l.StartsWith("-,")));
        }

        [Fact]
        public void HtmlTableEncodesCellsAlignsNumbersAndLinksNames()
        {
            string file = Path.Combine(folder, "r.html");
            Write(new FlatHtmlDocument("Report", file, Path.Combine(folder, "none.css")), Hosts(2));

            string html = File.ReadAllText(file);
            Assert.Contains("<tr class=\"header\">", html);
            Assert.Contains("href=\"http://a &quot;b&quot;, c\"", html);
            Assert.Contains("<tr class=\"rowOdd\">", html);
            Assert.Matches("<td align=\"right\">\\s*200\\s*</td>", html);
            Assert.Contains("<a href=\"#1.\">1. Traffic</a>", html);
        }

        [Fact]
        public void FramedHtmlKeepsItsTableOfContents()
        {
            string file = Path.Combine(folder, "f.html");
            Write(new LooseHtmlDocument("Report", file, Path.Combine(folder, "none.css"), null, null), Hosts(2));

            string toc = File.ReadAllText(Path.Combine(folder, "f_files", "toc.html"));
            Assert.Contains("page1.html\" target=\"wsyReportFrame\">Traffic</a>", toc);
        }

        private static string PdfText(byte[] pdf)
        {
            string raw = Encoding.GetEncoding("iso-8859-1").GetString(pdf);
            StringBuilder text = new StringBuilder();
            foreach (Match m in Regex.Matches(raw, "<<([^<>]*)>>\nstream\n"))
            {
                int length = int.Parse(Regex.Match(m.Groups[1].Value, "/Length (\\d+)").Groups[1].Value);
                byte[] data = new byte[length];
                Array.Copy(pdf, m.Index + m.Length, data, 0, length);
                if (m.Groups[1].Value.Contains("/FlateDecode"))
                {
                    using (DeflateStream inflate = new DeflateStream(new MemoryStream(data, 2, length - 2), CompressionMode.Decompress))
                    using (MemoryStream output = new MemoryStream())
                    {
                        inflate.CopyTo(output);
                        data = output.ToArray();
                    }
                }
                text.Append(Encoding.GetEncoding("iso-8859-1").GetString(data));
            }
            return text.ToString();
        }

        [Fact]
        public void PdfIsWellFormedAndHoldsTableOverPagesWithContents()
        {
            string file = Path.Combine(folder, "r.pdf");
            Write(new PdfSyviNiaDocument("Report", file, null), Hosts(120));

            byte[] pdf = File.ReadAllBytes(file);
            string raw = Encoding.GetEncoding("iso-8859-1").GetString(pdf);
            Assert.StartsWith("%PDF-1.", raw);
            // every cross-reference entry points at its object
            int xref = int.Parse(Regex.Match(raw, "startxref\n(\\d+)").Groups[1].Value);
            string[] entries = raw.Substring(xref).Split('\n');
            int count = int.Parse(entries[1].Split(' ')[1]);
            for (int i = 1; i < count; i++)
            {
                Assert.StartsWith(i + " 0 obj", raw.Substring(int.Parse(entries[2 + i].Substring(0, 10))));
            }

            string text = PdfText(pdf);
            Assert.Contains("(a \"b\", c) Tj", text);
            Assert.Contains("(12000) Tj", text);
            Assert.Contains("(Table of Contents) Tj", text);
            // 120 rows need more than one table page; each continuation is numbered
            Assert.Contains("(Page 3) Tj", text);
            Assert.Contains("/Title (Traffic Page: 1)", raw);
        }

        [Fact]
        public void TrendTableTakesLabelsFromFormatLabel()
        {
            GraphSeriesCollection gsc = new GraphSeriesCollection();
            gsc.FormatLabel += (sender, e) => e.Label = "<" + e.Column + ":" + e.Value + ">";
            GraphSeries series = new GraphSeries();
            series.Text = "Web";
            series.Add(new PointF(0, 5));
            series.Add(new PointF(1, 7));
            series[0].Time = new DateTime(2020, 1, 1, 10, 0, 0);
            series[1].Time = new DateTime(2020, 1, 1, 11, 0, 0);
            gsc.Add(series);

            string file = Path.Combine(folder, "t.csv");
            CsvDocument document = new CsvDocument("Trend", file);
            document.Table(gsc, "Time", false, TimeSpan.Zero, Document.TableOptions.Default, "Hour");
            document.Close();

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("Time,Web", lines[0]);
            Assert.Equal(new DateTime(2020, 1, 1, 11, 0, 0).ToString("t") + ",<0:7>", lines[2].Replace("\"", ""));
            Assert.EndsWith(",<0:12>", lines[3]);
        }
    }
}
