/*
 * Compresses the trace log in the local data folder into a zip file beside it, emails that zip to
 * the support address taken from the application strings, and then deletes the zip. All the work
 * happens in a single Process call, which sets finished at the end so IsActive turns false; Open
 * only resets that flag. CurrentAction reports which step is running or which one failed.
 */
using System;
using System.IO;

using SyviNia.Common;

using SyviNia.Library;

using ICSharpCode.SharpZipLib.Zip;

namespace SyviNia.Analyzer.Classes.Tasks {
  public class EmailTraceLogTask : Task {
    private bool finished;
    private string currentAction;

    public EmailTraceLogTask() {
    }

    public override string Name {
      get { return string.Format("Emailing Trace Log to '{0}'", global::SyviNia.Analyzer.Analyzer.AppStrings.GetString("Links.Email.Support")); }
    }

    /// <summary>
    /// Nothing to copy, because the task keeps no settings.
    /// </summary>
    public override void Assign(Task source) {
    }

    public override string CurrentAction {
      get { return currentAction; }
    }

    public override bool IsActive {
      get { return base.IsActive && !finished; }
    }

    public override void Open() {
      finished = false;
    }

    private string ZipIt() {
      string source = Analyzer.PathLocalData + "\\Trace.log";
      string target = Analyzer.PathLocalData + "\\Trace.zip";

      using (FileStream fs = File.Create(target)) {
        using (ZipOutputStream os = new ZipOutputStream(fs)) {
          try {
            // The archive holds a single entry named after the log file, without its folder.
            ZipEntry entry = new ZipEntry(Path.GetFileName(source));
            os.PutNextEntry(entry);
            // FileShare.ReadWrite lets the log be read while another handle still has it open for
            // writing.
            using (Stream s = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
              StreamPipe.Pipe(s, os);
            }
          }
          finally {
            // Runs even if piping throws, so the entry is closed and the archive finished before
            // the exception moves up.
            os.CloseEntry();
            os.Finish();
            os.Close();
            os.Dispose();
          }
        }
      }

      return target;
    }

    public override void Process() {
      currentAction = "Compressing trace log";

      string path = ZipIt();

      currentAction = "Sending trace log";

      if (!Email.Send(global::SyviNia.Analyzer.Analyzer.AppStrings.GetString("Links.Email.Support"), "Trace Log Information", "", new string[] { path })) {
        Synopsis.Add("Failed to send email. Please check your email options.", SynopsisMessageType.Error);
        currentAction = "Failed to send email.";
        // A failed send marks the task failed but still lets the cleanup below run.
        result = TaskResult.Failed;
      }

      try {
        currentAction = "Removing compressed trace log";
        // If the delete fails, only a warning is added and the task result is left unchanged.
        File.Delete(path);
      }
      catch (Exception ex) {
        Synopsis.Add("Failed to remove temp zip: " + ex.Message, SynopsisMessageType.Warning);
        currentAction = "Could not remove compressed trace log";
      }

      finished = true;
    }

    public override void Close() {
    }
  }
}
