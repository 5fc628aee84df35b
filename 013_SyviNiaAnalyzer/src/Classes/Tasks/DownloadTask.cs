/*
 * Streams a URL into a local file, one buffer of at most 4096 bytes per Process call, and keeps a
 * count of bytes written plus a speed estimate taken about once a second. Open must run first: it
 * opens the web and file streams and reads Content-Length. Process is then called while IsActive
 * holds, and IsActive turns false once a read returns no data. Close releases both streams
 * afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

using SyviNia.Common;

using SyviNia.Library;

namespace SyviNia.Analyzer.Classes.Tasks {
  public class DownloadTask : Task {
    private string url;
    private string target;
    private byte[] buffer;
    private System.Net.WebClient client;
    private System.IO.Stream webStream;
    private System.IO.Stream outStream;
    private long transferred;
    private long length;
    private bool finished;
    private int lastSpeedCheck;
    private long speedCounter;
    private long estSpeed;

    public DownloadTask(string url, string target) {
      this.url = url;
      this.target = target;
    }

    public override string Name {
      get { return string.Format("Download {0}", url); }
    }

    /// <summary>
    /// Copies only url and target. The source must be a DownloadTask, or the cast throws
    /// InvalidCastException.
    /// </summary>
    public override void Assign(Task source) {
      this.url = ((DownloadTask)source).url;
      this.target = ((DownloadTask)source).target;
    }

    public override string CurrentAction {
      // The speed is shown in KB by dividing the byte count by 1024. For example, 51200 bytes
      // gives 50 KB/s.
      get { return string.Format("Receiving data at {0:n0} KB/s. {1:n0}% complete.", estSpeed / 1024f, Progress * 100); }
    }

    public override bool IsActive {
      get { return base.IsActive && !finished; }
    }

    protected override long Position {
      get { return transferred; }
    }

    protected override long Size {
      get { return length; }
    }

    public override void Open() {
      lastSpeedCheck = Environment.TickCount;
      speedCounter = 0;
      estSpeed = 0;

      buffer = new byte[4096];
      client = WebAccess.GetClient();
      webStream = client.OpenRead(url);
      outStream = File.Create(target);
      transferred = 0;
      finished = false;

      string slength = client.ResponseHeaders[HttpResponseHeader.ContentLength];

      // A missing, empty or unparsable Content-Length leaves Size at -1.
      if (slength == null || slength == "" || !long.TryParse(slength, out length))
        length = -1;
    }

    public override void Process() {
      int len = webStream.Read(buffer, 0, buffer.Length);

      if (len > 0) { // Are we finished pushing data?
        outStream.Write(buffer, 0, len);
        transferred += len;

        speedCounter += len;

        // Once at least 1000 ms have passed, the bytes counted since the last check become the
        // estimate, so estSpeed holds bytes per roughly one second.
        if (Environment.TickCount - lastSpeedCheck >= 1000) {
          lastSpeedCheck = Environment.TickCount;
          estSpeed = speedCounter;
          speedCounter = 0;
        }

        // Sleeping 50 ms after each chunk limits throughput. At 4096 bytes per chunk, that means
        // fewer than 20 chunks, or about 80 KB, per second.
        Thread.Sleep(50);
      }
      else
        finished = true;
    }

    public override void Close() {
      buffer = null;

      webStream.Close();
      webStream = null;

      outStream.Close();
      outStream = null;

      client = null;
    }
  }
}
