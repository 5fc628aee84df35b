/*
 * Stores a report for publishing later and publishes such stored reports. SavePendingStoredReport
 * writes a settings XML file and a report XML file into a per-web-module folder under
 * Reports/PENDING, and ZipIt packs both into one zip and deletes the loose files.
 * OpenPendingStoredReport does the reverse: it extracts the two entries next to the zip and reads
 * the settings in the same element order WriteSettings wrote them. It then rebuilds the report by
 * its stored type, uploads it through the web module client, optionally emails people and deletes
 * the files. Because the settings are read positionally, WriteSettings and the reads in
 * OpenPendingStoredReport must stay in the same order.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;

using ICSharpCode.SharpZipLib.Zip;
using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using SyviNia.Reports;
using SyviNia.Analyzer.VantageWebModule;
using Access = SyviNia.Common.Organization.Access;
using SyviNia.Analyzer.Classes.Tasks;
using SyviNia.Analyzer.Display;

namespace SyviNia.Analyzer.Classes
{
  public class StoredToPublishLater
  {
    public StoredToPublishLater()
    {
    }

    /// <summary>
    /// Every exception is caught and traced, so callers get no failure signal. The zip is deleted
    /// only when CreateReport returns a non-empty id; otherwise it stays in place for a later
    /// attempt.
    /// </summary>
    public void OpenPendingStoredReport(string zipFileLocation, WebModuleClient client, Synopsis synopsis)
    {
      try
      {        
        string reportFile = "";
        string settingFile = "";
        string path = Path.GetDirectoryName(zipFileLocation);
        ZipFile file = new ZipFile(zipFileLocation);

        // A pending zip made by ZipIt holds exactly a report file and a settings file; any other
        // entry count throws into the outer catch before anything is extracted.
        if (file.Count != 2)
        {
          throw new Exception("Incorrect format for pending report");
        }

        // The entry ending in ".settings" is the settings file and the other entry is the report.
        // Both paths point into the zip's own folder, where ExtractZip puts them.
        foreach (ZipEntry entry in file)
        {
          if (entry.Name.EndsWith(".settings", StringComparison.Ordinal))
          {
            settingFile = path + @"\" + entry.Name;
            continue;
          }
          
          reportFile = path + @"\" + entry.Name;
        }

        // The archive is closed here, before FastZip opens the same file again to extract it.
        file.Close();
        file = null;

        FastZip pendingReport = new FastZip();
        // A null file filter extracts every entry into the zip's folder.
        pendingReport.ExtractZip(zipFileLocation, path, null);

        // ReadElementString consumes elements in sequence, so these reads only work while they
        // follow the exact order used by WriteSettings.
        XmlReader reader = XmlReader.Create(settingFile);

        reader.ReadStartElement();
        string webModuleName = reader.ReadElementString("WebModuleName"); 
        // Only the exact text "Analysis" gives an analysis report; any other Type value is treated
        // as Trend.
        ReportType reportType = reader.ReadElementString("Type") == ReportType.Analysis.ToString() ? ReportType.Analysis : ReportType.Trend;
        string attributes = reader.ReadElementString("Attributes");
        string subject = reader.ReadElementString("Subject");
        string body = reader.ReadElementString("Body");
        // WriteSettings stores bool.ToString(), which gives "True", so this comparison with
        // "true" ignores case.
        bool notify = string.Equals(reader.ReadElementString("Notify"), "true", StringComparison.OrdinalIgnoreCase) ? true : false;
        // Access reads its own XML from the current reader position, so it must come after Notify,
        // just as access.Write comes after Notify in WriteSettings.
        Access access = new Access(reader);
        reader.ReadEndElement();
        reader.Close();
        reader = null;

        // ReadStartElement consumes the "Report" wrapper written by WriteReport, and the stored
        // Type decides which StoredReport class parses the content.
        reader = XmlReader.Create(reportFile);
        reader.ReadStartElement();
        StoredReport report;
        if (reportType == ReportType.Analysis)
        {
          report = new StoredAnalysisReport(reader);
        }
        else
        {
          report = new StoredTrendReport(reader);
        }
        reader.ReadEndElement();
        reader.Close();
        reader = null;

        if (client.EnsureConnection())
        {
          string name = report.Title;
          Guid reportID = Guid.Empty;
          try
          {
            // The report is uploaded first and its result is passed to CreateReport. A failure is
            // logged to the synopsis and leaves reportID empty, so no notification or cleanup
            // follows.
            reportID = client.Service.CreateReport(name, reportType, WebModuleHelper.ToWebModuleAccess(access), attributes, WebModuleHelper.Upload(client, report));
          }
          catch (Exception ex)
          {
            synopsis.Add(string.Format("Error while publishing stored report '{0}'", name), ex);
            Trace.WriteLine(string.Format("Error while publishing stored report '{0}': {1}", name, ex));
          }

          if (reportID != Guid.Empty)
          {
            if (notify == true)
            {
              // Recipients are chosen from the organization by the attributes and access settings.
              // The name given to the email is the extracted report file name, which carries the
              // GUID suffix added in SavePendingStoredReport.
              Notify(client, Analyzer.Organization.ByAccess(attributes, access), Path.GetFileName(reportFile), client.GetReportUrl(reportID), attributes, subject, body);
            }

            CleanUpFileAndZip(reportFile, settingFile, zipFileLocation);
          }
        }
        else
        {
          // Without a connection, only the extracted files are removed; the zip is kept so the
          // report can be opened again later.
          Trace.WriteLine("Error attempting to publish pending report.");
          CleanUpFiles(reportFile, settingFile);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
      }
    }

    public void SavePendingStoredReport(string reportName, ReportType reportType, Access access, string attributes, string subject, string body, StoredReport report, string webmodule, bool notify)
    {
      // The settings keep the web module name as given, while slashes are replaced only for the
      // folder name, e.g. "a/b" gives the folder "a-b".
      string originalWebmodule = webmodule;

      if (webmodule.Contains(@"/"))
      {
        webmodule = webmodule.Replace(@"/", @"-");
      }

      string path = Path.Combine(Analyzer.Paths["Reports"], "PENDING", webmodule);

      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }

      // The "n" GUID format is 32 hex digits without hyphens, so two pending reports with the same
      // name still get distinct files.
      string file = PathHelper.MakeValidFilename(reportName + "_" + Guid.NewGuid().ToString("n"));
      string reportFile = Path.Combine(path, file);
      string zipFile = Path.Combine(path, file + ".zip");
      string settingFile = Path.Combine(path, file + ".settings");

      // Notify is stored as bool.ToString(), i.e. "True" or "False".
      WriteSettings(originalWebmodule, settingFile, reportType, attributes, subject, body, notify.ToString(), access);
      WriteReport(report, reportFile);
      // After this call, only the .zip remains in the folder, because ZipIt deletes the settings
      // and report files.
      ZipIt(zipFile, settingFile, reportFile, path, reportName, report.Title);
    }

    /// <summary>
    /// The report entry is written first and the settings entry second. Entry names are bare file
    /// names, so extraction places them directly in the zip's folder.
    /// </summary>
    private void ZipIt(string zipFilename, string settingFilename, string reportFilename, string location, string reportName, string reportTitle)
    {
      using (Stream stream = File.Create(zipFilename))
      {
        using (ZipOutputStream zos = new ZipOutputStream(stream))
        {
          try
          {
            ZipEntry report = new ZipEntry(Path.GetFileName(reportFilename));
            zos.PutNextEntry(report);

            using (Stream inputStream = File.OpenRead(reportFilename))
            {
              StreamPipe.Pipe(inputStream, zos);
            }

            zos.CloseEntry();
            
            ZipEntry setting = new ZipEntry(Path.GetFileName(settingFilename));
            zos.PutNextEntry(setting);
            
            using (Stream inputStream = File.OpenRead(settingFilename))
            {
              StreamPipe.Pipe(inputStream, zos);
            }
          }
          finally
          {
            // The finally block closes the last entry and finishes the archive even when a copy
            // throws. The exception still propagates, and the CleanUpFiles call below is then
            // skipped.
            zos.CloseEntry();
            zos.Finish();
            zos.Close();
            zos.Dispose();
          }
        }
      }

      CleanUpFiles(reportFilename, settingFilename);
    }

    /// <summary>
    /// A person is mailed only when the web module grants them Allow and their email is non-empty.
    /// Send failures are traced and do not stop the loop.
    /// </summary>
    private void Notify(WebModuleClient webModule, Person[] people, string reportName, string reportUrl, string reportAttributed, string subject, string body)
    {
      Trace.WriteLine("Email notifications are set to ON");

      foreach (Person person in people)
      {
        if (webModule.Permissions[Analyzer.Organization, person, "Web Module"] == PermissionMode.Allow)
        {
          string emailAddress = person.Email;
          if (emailAddress != "")
          {
            // In the subject, %attributed% gets the raw attributes string. In the body, it gets
            // the entity's display path, or "Everybody" when no entity matches.
            string emailSubject = AdjustEmail(subject, reportName, reportUrl, reportAttributed);
            Entity entity = Analyzer.Organization.ByQualified(reportAttributed);
            string emailBody = AdjustEmail(body, reportName, reportUrl, entity != null ? entity.DisplayPath : "Everybody");

            Trace.WriteLine(string.Format("Email Notification attempting to send to '{0}'", emailAddress));
            if (!Email.Send(emailAddress, emailSubject, emailBody))
            {
              Trace.WriteLine(string.Format("Email Notification failed to send to '{0}'", emailAddress));
            }
            else
            {
              Trace.WriteLine(string.Format("Email Notification has been sent to '{0}'", emailAddress));
            }
          }
        }
      }
    }

    /// <summary>
    /// Each placeholder is replaced literally and case-sensitively; e.g. "New: %name%" with
    /// reportName "Sales_x" becomes "New: Sales_x".
    /// </summary>
    private string AdjustEmail(string input, string reportName, string reportUrl, string reportAttributed)
    {
      input = input.Replace("%name%", reportName);
      input = input.Replace("%url%", reportUrl);
      input = input.Replace("%attributed%", reportAttributed);

      return input;
    }

    /// <summary>
    /// Each file is deleted only if it exists, so passing paths that were never extracted or are
    /// already gone does nothing.
    /// </summary>
    private void CleanUpFiles(string file, string settingFile)
    {
      if (File.Exists(settingFile))
      {
        File.Delete(settingFile);
      }

      if (File.Exists(file))
      {
        File.Delete(file);
      }
    }

    private void CleanUpFileAndZip(string file, string settingFile, string zip)
    {
      if (File.Exists(zip))
      {
        File.Delete(zip);
      }

      CleanUpFiles(file, settingFile);
    }

    /// <summary>
    /// Element order here is the contract that OpenPendingStoredReport reads back positionally:
    /// WebModuleName, Type, Attributes, Subject, Body, Notify, then Access.
    /// </summary>
    public void WriteSettings(string webmodulename, string settingFile, ReportType reportType, string attributes, string subject, string body, string notify, Access access)
    {
      XmlWriter writer = XmlWriter.Create(settingFile);

      writer.WriteStartElement("Settings");
      writer.WriteElementString("WebModuleName", webmodulename);
      writer.WriteElementString("Type", reportType.ToString());
      writer.WriteElementString("Attributes", attributes);
      writer.WriteElementString("Subject", subject);
      writer.WriteElementString("Body", body);
      writer.WriteElementString("Notify", notify);

      access.Write(writer);

      writer.WriteEndElement();
      writer.Close();
    }

    /// <summary>
    /// The report content is wrapped in a "Report" element, which OpenPendingStoredReport strips
    /// with ReadStartElement and ReadEndElement.
    /// </summary>
    public void WriteReport(StoredReport report, string file)
    {
      XmlWriter writer = XmlWriter.Create(file);

      writer.WriteStartElement("Report");
      report.Write(writer);
      writer.WriteEndElement();

      writer.Close();
    }
  }
}
