// Stand-in for the update web service that the updater (011) calls, which can't be had. Not the product's code.
// It answers the two SOAP calls of SyviNia.Updater.UpdaterWebService.Update (AvailableVersions, AvailableFiles)
// from a folder of packages, and serves the folder's files (the package zips, and site-clean data files if any)
// over plain GET, on 127.0.0.1 only. It stops by itself after --idle seconds without a request (default 300)
// or after --seconds seconds in all.
//
//   mono UpdateService.exe --packages <folder> [--port 8731] [--idle 300] [--seconds N]
//
// A package is a zip named "<productID>-<version>.zip" (e.g. "21-2.3.0.0.zip"); it is offered to every version
// of that product (the updater itself decides whether it is newer). AvailableVersions answers with the client's
// own version (ID 1) when the folder holds a package of the product, else with none.
// Site-clean data (the updater's UpdateSiteClean, pointed here by SYVINIA_SITECLEAN_URL) is served the same way from
// data/junkurls/{lastmod,xml}, data/domainsubs/{lastmod,xml}, data/publicsuffixes/{lastmod,data} under the folder,
// each lastmod holding a line such as {"lastmod":"2026-01-01T00:00:00.000Z"}.
namespace UpdateService
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml;

    public class Server
    {
        public const string Namespace = "http://www.syvinia.com/wsdl/autoupdate/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string folder;
        private readonly int port;
        private readonly HttpListener listener = new HttpListener();
        private DateTime lastRequest = DateTime.UtcNow;
        private Thread thread;

        public Server(string folder, int port)
        {
            this.folder = Path.GetFullPath(folder);
            this.port = port;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture); }
        }

        public string ServiceUrl
        {
            get { return BaseUrl + "/autoupdate/update.asmx"; }
        }

        /// <summary>Starts answering on a background thread.</summary>
        public void Start()
        {
            listener.Start();
            thread = new Thread(delegate() { Serve(TimeSpan.MaxValue, TimeSpan.MaxValue); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        /// <summary>Answers requests until idle or lifetime run out.</summary>
        public void Run(TimeSpan idle, TimeSpan lifetime)
        {
            listener.Start();
            Serve(idle, lifetime);
            listener.Close();
        }

        private void Serve(TimeSpan idle, TimeSpan lifetime)
        {
            DateTime started = DateTime.UtcNow;
            while (listener.IsListening)
            {
                IAsyncResult pending;
                try
                {
                    pending = listener.BeginGetContext(null, null);
                }
                catch (Exception)
                {
                    return;
                }
                while (!pending.AsyncWaitHandle.WaitOne(500))
                {
                    DateTime now = DateTime.UtcNow;
                    if (!listener.IsListening || now - lastRequest > idle || now - started > lifetime)
                    {
                        return;
                    }
                }
                HttpListenerContext context;
                try
                {
                    context = listener.EndGetContext(pending);
                }
                catch (Exception)
                {
                    return;
                }
                lastRequest = DateTime.UtcNow;
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Request failed: " + e.Message);
                }
                finally
                {
                    try { context.Response.Close(); } catch (Exception) { }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Console.WriteLine("{0:HH:mm:ss} {1} {2}", DateTime.Now, request.HttpMethod, request.Url.AbsolutePath);
            if (request.HttpMethod == "POST")
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(request.InputStream);
                XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
                names.AddNamespace("soap", SoapNamespace);
                XmlElement call = (XmlElement)document.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
                string method = call == null ? "" : call.LocalName;
                if (method == "AvailableVersions")
                {
                    WriteVersions(context.Response, Arg(call, "version"), Packages(Int32.Parse(Arg(call, "productID"), CultureInfo.InvariantCulture)).Count > 0);
                }
                else if (method == "AvailableFiles")
                {
                    WriteFiles(context.Response, Packages(Int32.Parse(Arg(call, "productID"), CultureInfo.InvariantCulture)));
                }
                else
                {
                    WriteFault(context.Response, "Unknown method '" + method + "'");
                }
                return;
            }

            string path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/')));
            if (request.HttpMethod != "GET" || !path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(path);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
        }

        private static string Arg(XmlElement call, string name)
        {
            foreach (XmlNode node in call.ChildNodes)
            {
                if (node.LocalName == name)
                {
                    return node.InnerText;
                }
            }
            throw new ArgumentException("Missing argument '" + name + "'");
        }

        /// <summary>The package files of a product: name -> version.</summary>
        private SortedDictionary<string, string> Packages(int productID)
        {
            SortedDictionary<string, string> packages = new SortedDictionary<string, string>(StringComparer.Ordinal);
            string prefix = productID.ToString(CultureInfo.InvariantCulture) + "-";
            foreach (string file in Directory.GetFiles(folder, prefix + "*.zip"))
            {
                string name = Path.GetFileName(file);
                packages[name] = Path.GetFileNameWithoutExtension(name).Substring(prefix.Length);
            }
            return packages;
        }

        private void WriteVersions(HttpListenerResponse response, string version, bool known)
        {
            Write(response, "AvailableVersions", delegate(XmlWriter writer)
            {
                if (known)
                {
                    writer.WriteStartElement("UpdateVersion", Namespace);
                    writer.WriteElementString("ID", Namespace, "1");
                    writer.WriteElementString("Version", Namespace, version);
                    writer.WriteElementString("Released", Namespace, XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc));
                    writer.WriteEndElement();
                }
            });
        }

        private void WriteFiles(HttpListenerResponse response, SortedDictionary<string, string> packages)
        {
            Write(response, "AvailableFiles", delegate(XmlWriter writer)
            {
                foreach (KeyValuePair<string, string> package in packages)
                {
                    writer.WriteStartElement("UpdateFile", Namespace);
                    writer.WriteElementString("Filename", Namespace, package.Key);
                    writer.WriteElementString("Version", Namespace, package.Value);
                    writer.WriteElementString("Released", Namespace, XmlConvert.ToString(File.GetLastWriteTimeUtc(Path.Combine(folder, package.Key)), XmlDateTimeSerializationMode.Utc));
                    writer.WriteElementString("URL", Namespace, BaseUrl + "/" + Uri.EscapeDataString(package.Key));
                    writer.WriteEndElement();
                }
            });
        }

        private delegate void ResultWriter(XmlWriter writer);

        private static void Write(HttpListenerResponse response, string method, ResultWriter result)
        {
            MemoryStream body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                writer.WriteStartElement(method + "Response", Namespace);
                writer.WriteStartElement(method + "Result", Namespace);
                result(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            Send(response, 200, body.ToArray());
        }

        private static void WriteFault(HttpListenerResponse response, string message)
        {
            MemoryStream body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                writer.WriteStartElement("soap", "Fault", SoapNamespace);
                writer.WriteElementString("faultcode", "soap:Client");
                writer.WriteElementString("faultstring", message);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            Send(response, 500, body.ToArray());
        }

        private static void Send(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string packages = null;
            int port = 8731, idle = 300, seconds = -1;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--packages": packages = args[i + 1]; break;
                    case "--port": port = Int32.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--idle": idle = Int32.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--seconds": seconds = Int32.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                }
            }
            if (packages == null || !Directory.Exists(packages))
            {
                Console.Error.WriteLine("Usage: UpdateService.exe --packages <folder> [--port 8731] [--idle 300] [--seconds N]");
                return 2;
            }
            Server server = new Server(packages, port);
            Console.WriteLine("Update service stand-in at {0} serving {1}", server.ServiceUrl, Path.GetFullPath(packages));
            server.Run(TimeSpan.FromSeconds(idle), seconds < 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(seconds));
            Console.WriteLine("Update service stand-in stopped");
            return 0;
        }
    }
}
