using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using SyviNia.Library.Forms;

namespace SyviNia.Library
{
	/// <summary>
	/// Draws a small subset of HTML as wrapped text: &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;a href&gt;,
	/// &lt;br&gt; and &lt;p&gt;; other tags are ignored and entities are decoded. Links are
	/// remembered with their areas so a control can hit-test them.
	/// </summary>
	public class HtmlRender
	{
		private static readonly Regex tokens = new Regex("<(?<close>/?)(?<tag>[a-zA-Z]+)(?<attrs>[^>]*)>|(?<text>[^<]+)", RegexOptions.Compiled);
		private static readonly Regex hrefAttr = new Regex("href\\s*=\\s*(\"(?<v>[^\"]*)\"|'(?<v>[^']*)'|(?<v>[^\\s>]+))", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		private string html = "";
		private HtmlRenderOptions options = new HtmlRenderOptions();
		private List<KeyValuePair<RectangleF, string>> links = new List<KeyValuePair<RectangleF, string>>();
		private string activeLink;

		public string Html
		{
			get { return html; }
			set { html = value ?? ""; }
		}

		public HtmlRenderOptions Options
		{
			get { return options; }
		}

		/// <summary>
		/// Link drawn in the active colour (the one under the mouse), or null.
		/// </summary>
		internal string ActiveLink
		{
			get { return activeLink; }
			set { activeLink = value; }
		}

		public void Draw(Graphics g, Font font, int x, int y)
		{
			Draw(g, font, SystemColors.ControlText, new Rectangle(x, y, int.MaxValue / 2, int.MaxValue / 2));
		}

		/// <summary>
		/// Draws into bounds, wrapping at its right edge, and returns the height used.
		/// </summary>
		internal int Draw(Graphics g, Font font, Color textColor, Rectangle bounds)
		{
			links.Clear();
			StringFormat sf = StringFormat.GenericTypographic;
			sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			float lineHeight = font.GetHeight(g);
			float cx = bounds.Left;
			float cy = bounds.Top;
			bool bold = false, italic = false, underline = false;
			string href = null;
			foreach (Match m in tokens.Matches(html))
			{
				if (m.Groups["tag"].Success)
				{
					string tag = m.Groups["tag"].Value.ToLowerInvariant();
					bool closing = m.Groups["close"].Value == "/";
					switch (tag)
					{
						case "b":
						case "strong":
							bold = !closing;
							break;
						case "i":
						case "em":
							italic = !closing;
							break;
						case "u":
							underline = !closing;
							break;
						case "a":
							Match h = hrefAttr.Match(m.Groups["attrs"].Value);
							href = closing || !h.Success ? null : HttpUtility.HtmlDecode(h.Groups["v"].Value);
							break;
						case "br":
							cx = bounds.Left;
							cy += lineHeight;
							break;
						case "p":
							if (cx != bounds.Left || cy != bounds.Top)
							{
								cx = bounds.Left;
								cy += closing ? lineHeight : lineHeight * 1.5f;
							}
							break;
					}
					continue;
				}
				FontStyle style = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0) | (underline || href != null ? FontStyle.Underline : 0);
				Color color = textColor;
				if (href != null)
				{
					Color linkColor = href == activeLink ? options.ColorLinkActive : options.ColorLink;
					if (!linkColor.IsEmpty)
					{
						color = linkColor;
					}
				}
				string text = Regex.Replace(HttpUtility.HtmlDecode(m.Groups["text"].Value), "\\s+", " ");
				using (Font runFont = new Font(font, style))
				using (SolidBrush brush = new SolidBrush(color))
				{
					foreach (string word in Regex.Split(text, "(?<= )"))
					{
						if (word.Length == 0)
						{
							continue;
						}
						SizeF size = g.MeasureString(word, runFont, PointF.Empty, sf);
						if (cx + size.Width > bounds.Right && cx > bounds.Left)
						{
							cx = bounds.Left;
							cy += lineHeight;
							if (word == " ")
							{
								continue;
							}
						}
						g.DrawString(word, runFont, brush, cx, cy, sf);
						if (href != null)
						{
							links.Add(new KeyValuePair<RectangleF, string>(new RectangleF(cx, cy, size.Width, lineHeight), href));
						}
						cx += size.Width;
					}
				}
			}
			return (int)Math.Ceiling(cy - bounds.Top + (cx > bounds.Left ? lineHeight : 0));
		}

		/// <summary>
		/// The link drawn at the point by the last Draw, or null.
		/// </summary>
		internal string LinkAt(PointF point)
		{
			foreach (KeyValuePair<RectangleF, string> link in links)
			{
				if (link.Key.Contains(point))
				{
					return link.Value;
				}
			}
			return null;
		}
	}
}
