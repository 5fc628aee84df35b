/*
 * Writes a MIME multipart/related file part by part, so calls must run in order. The constructor
 * creates the file and writes the headers, each Add appends one base64-encoded part, and Close
 * writes the closing boundary and closes the stream. Every part shares one boundary and one
 * Content-Location prefix, so parts can refer to each other by name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SyviNia.Library.Documents
{
    public class MhtBuilder
    {
        private String pagePath;
        private String boundary;
        private Stream stream;

        public MhtBuilder(String filename, String subject)
        {
            FileInfo fi = new FileInfo(filename);
            DirectoryInfo di = new DirectoryInfo(fi.DirectoryName);
            if (!di.Exists) di.Create();
            stream = fi.Create();

            // The boundary holds the current tick count in hex; parts are separated by it with two
            // extra leading dashes.
            boundary = String.Format("--=Part{0:x}", DateTime.Now.Ticks);
            pagePath = "http://mht.report.example/";

            WriteLine("Subject: {0}", subject);
            WriteLine("MIME-Version: 1.0");
            WriteLine("Content-Type: multipart/related; boundary=\"{0}\"; type=\"text/html\"", boundary);
            WriteLine();
            WriteLine(Resources.Strings.Localizer.GetFormat("Documents.GeneratedBy", GetType()));
            WriteLine();
        }
        
        private void WriteLine()
        {
            WriteLine("");
        }
        private void WriteLine(String text)
        {
            // Text is encoded as ASCII, so characters outside it, for example in the subject,
            // become question marks.
            Byte[] data = Encoding.ASCII.GetBytes(text + "\r\n");
            stream.Write(data, 0, data.Length);
        }
        private void WriteLine(String text, params Object[] args)
        {
            WriteLine(String.Format(text, args));
        }

        private static String GetContentType(String name)
        {
            // A name with no extension or an unlisted one falls through to text/html.
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".bmp": return "image/bmp";
                case ".svg": return "image/svg+xml";
                case ".css": return "text/css";
                case ".js": return "application/javascript";
                default: return "text/html";
            }
        }

        public void Add(String filename)
        {
            using (FileStream source = File.OpenRead(filename))
                Add(Path.GetFileName(filename), source);
        }
        public void Add(String name, Stream source)
        {
            WriteLine("--" + boundary);
            // Each part is labelled by its file extension; unknown extensions are labelled text/html.
            WriteLine("Content-Type: {0}", GetContentType(name));
            WriteLine("Content-Transfer-Encoding: base64");
            WriteLine("Content-Location: {0}{1}", pagePath, name);
            WriteLine();

            // Each chunk read from the base64 stream, at most 77 characters, is written as its own
            // line ending in CR LF.
            Stream encoder = new CryptoStream(source, new ToBase64Transform(), CryptoStreamMode.Read);
            Byte[] crlf = new Byte[] { 0xD, 0xA };
            Byte[] data = new Byte[77];
            Int32 count = 0;
            while ((count = encoder.Read(data, 0, data.Length)) > 0)
            {
                stream.Write(data, 0, count);
                stream.Write(crlf, 0, crlf.Length);
            }
            // Closing the CryptoStream also closes source.
            encoder.Close();

            // Blank lines end the part before the next boundary.
            WriteLine();
            WriteLine();
        }

        public void Close()
        {
            // The boundary followed by two dashes marks the end of the multipart body.
            WriteLine("--" + boundary + "--");
            stream.Close();
        }
    }
}
