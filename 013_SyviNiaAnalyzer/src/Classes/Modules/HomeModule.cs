using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using SyviNia.Analyzer.Display;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// The start page: a tile for each other module, links to help and support, and the news feed.
	/// </summary>
	public class HomeModule : Module
	{
		private HomeModuleForm homeForm;
		private List<NewsArticle> newsArticles = new List<NewsArticle>();
		private bool newsRequested;

		public HomeModule()
		{
			localizer = Analyzer.GetLocalizer("Modules.Home");
			homeForm = new HomeModuleForm();
			homeForm.Module = this;
		}

		public List<NewsArticle> NewsArticles
		{
			get { return newsArticles; }
		}

		public override int GetImageIndex()
		{
			return Icons.Toolbar["ModuleHome"];
		}

		public override Image GetLargeImage()
		{
			return Icons.Graphics["Banner"];
		}

		public override ModuleForm GetModuleForm()
		{
			return homeForm;
		}

		public override void Enter(Control host)
		{
			base.Enter(host);
			Trace.WriteLine("Home dock entered.");

			// The feed is fetched once, the first time the page is shown.
			if (!newsRequested)
			{
				newsRequested = true;
				homeForm.NewsStatus = "Loading...";
				homeForm.ThreadGetNews();
			}
		}

		public override void Refresh()
		{
			homeForm.ReloadModules();
		}

		/// <summary>
		/// Asks for the feed again.
		/// </summary>
		public void RefreshDownloadedNews()
		{
			homeForm.ThreadGetNews();
		}

		/// <summary>
		/// Reads the RSS feed named by the "NewsFeed" option (on a worker thread) and shows its
		/// items, or the error, on the form's thread.
		/// </summary>
		public void DownloadNewsThread()
		{
			List<NewsArticle> articles = new List<NewsArticle>();
			string error = null;
			try
			{
				string url = Analyzer.Options.GetString("NewsFeed", Analyzer.AppStrings["Links.News"]);
				using (WebClient client = new WebClient())
				using (XmlReader reader = XmlReader.Create(new StringReader(client.DownloadString(url))))
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.Name == "item")
							articles.Add(new NewsArticle(reader));
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}

			if (!homeForm.IsHandleCreated)
				return;
			homeForm.BeginInvoke(new MethodInvoker(delegate
			{
				if (error != null)
				{
					homeForm.NewsError(error);
					return;
				}
				newsArticles.Clear();
				newsArticles.AddRange(articles);
				homeForm.NewsStatus = "";
				homeForm.DisplayNews();
			}));
		}
	}
}

namespace SyviNia.Analyzer.Classes.Modules
{
	/// <summary>
	/// One item of the news feed on the home page: title and date, the text, and its links.
	/// </summary>
	public class NewsArticleControl : UserControl
	{
		private HtmlRenderControl htmlControl;
		private string title;
		private string body;
		private DateTime date;
		private List<NewsArticleLink> links = new List<NewsArticleLink>();

		public NewsArticleControl()
		{
			this.DoubleBuffered = true;
			this.Dock = DockStyle.Top;
			this.Height = 96;
			this.Controls.Add(htmlControl = new HtmlRenderControl());
			htmlControl.Dock = DockStyle.Fill;
		}

		public string Title
		{
			get { return title; }
			set { title = value; UpdateHtml(); }
		}

		public string Body
		{
			get { return body; }
			set { body = value; UpdateHtml(); }
		}

		public DateTime Date
		{
			get { return date; }
			set { date = value; UpdateHtml(); }
		}

		public List<NewsArticleLink> Links
		{
			get { return links; }
			set { links = value ?? new List<NewsArticleLink>(); UpdateHtml(); }
		}

		private void UpdateHtml()
		{
			System.Text.StringBuilder html = new System.Text.StringBuilder();
			html.Append("<b>" + System.Web.HttpUtility.HtmlEncode(title ?? "") + "</b>");
			if (date != DateTime.MinValue)
				html.Append(" <i>" + date.ToShortDateString() + "</i>");
			html.Append("<br>" + (body ?? ""));
			foreach (NewsArticleLink link in links)
				html.Append(link.htmlfriendlyLink());
			htmlControl.Html = html.ToString();
		}
	}
}
