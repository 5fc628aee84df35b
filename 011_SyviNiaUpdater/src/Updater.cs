/*
 * Checks a web update service for a newer release of the host application and, if the user
 * accepts, downloads a zip package, extracts it to a temp folder and hands off to a separate stub
 * executable. Callers set ProductID, SerialNumber, BuildNumber, PrimaryAssemblyPath, Folders and
 * FileMasks, then either call Execute or call CheckForNew followed by ShowUpdate. CheckForNew
 * stores the service proxy, the chosen package, the progress form and the result flags in fields
 * that ShowUpdate, DownloadAndInstall and Close read later. When SiteCleanBasePath is set,
 * CheckForNew first refreshes three local data files from a second server by comparing server
 * stamps with local write times. Versions are compared with the local Version class, whose
 * CompareTo is positive when its argument is the newer one.
 */
namespace SyviNia.Updater
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Windows.Forms;
    using ICSharpCode.SharpZipLib.Zip;
    using SyviNia.Library;
    using SyviNia.Updater.UpdaterWebService;

    /// <summary>
    /// State of one update run. ShowUpdate passes packageFile straight to AvailableForm, so it
    /// needs a CheckForNew call that got as far as choosing a package; before that, packageFile is
    /// still null.
    /// </summary>
    public sealed class Updater
    {
        /// <summary>
        /// Default endpoint. CheckForNew does not assign ServiceUrl to the proxy directly: it
        /// passes it through UpdateSettings.ServiceUrl and uses that result.
        /// </summary>
        public const string DefaultServiceUrl = "http://update.syvinia.example/autoupdate/update.asmx";
        private string serviceUrl = DefaultServiceUrl;
        /// <summary>
        /// Web service proxy, created anew on each CheckForNew call and null until the first one.
        /// </summary>
        private Update service;
        private int productID;
        private string buildNumber;
        private string primaryAssemblyPath;
        private string serialNumber;
        private string[] folders;
        private string[] fileMasks;
        private WebClient webClient;
        private IWin32Window ownerWindow;
        /// <summary>
        /// ID of the server version record that exactly matched the running build; it is sent back
        /// to AvailableFiles.
        /// </summary>
        private int versionID;
        private Version primaryAssemblyVersion;
        /// <summary>
        /// Newest file returned by AvailableFiles, picked after the descending sort in CheckForNew;
        /// it is both offered to the user and downloaded.
        /// </summary>
        private UpdateFile packageFile;
        /// <summary>
        /// Non-null only while the progress form from a non-silent CheckForNew is open; ShowUpdate
        /// uses it as the dialog owner, and Close closes it and clears the field.
        /// </summary>
        private SearchingForm searchingForm;

        private string lastError;
        /// <summary>
        /// Set only at the end of CheckForNew. Together with a false return, it tells 'no newer
        /// package' apart from a failure described in lastError.
        /// </summary>
        private bool upToDate;

        /// <summary>
        /// Empty by default, which makes CheckForNew skip UpdateSiteClean.
        /// </summary>
        private string siteCleanBasePath = "";
        private string siteCleanDefaultPath = "";

        /// <summary>
        /// A new instance of Updater using a given IWin32Window as its parent
        /// </summary>
        /// <param name="ownerWindow"></param>
        public Updater(IWin32Window ownerWindow)
        {
            this.ownerWindow = ownerWindow;
        }

        /// <summary>
        /// The instance of Update used to communicate with the update web service
        /// </summary>
        internal Update Service
        {
            get { return service; }
        }

        /// <summary>
        /// ID of the product being updated as provided by the update service
        /// </summary>
        public int ProductID
        {
            get { return productID; }
            set { productID = value; }
        }

        /// <summary>
        /// The URL to the web service
        /// </summary>
        public string ServiceUrl
        {
            get { return serviceUrl; }
            set { serviceUrl = value; }
        }

        /// <summary>
        /// The build number of your software
        /// </summary>
        public string BuildNumber
        {
            get { return buildNumber; }
            set { buildNumber = value; }
        }

        /// <summary>
        /// The filename of your main executable within the folder(s) you are updating
        /// </summary>
        public string PrimaryAssemblyPath
        {
            get { return primaryAssemblyPath; }
            set { primaryAssemblyPath = value; }
        }

        /// <summary>
        /// Your Customer Serial Number
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        /// <summary>
        /// Collection of folder(s) to search for assemblies to update
        /// </summary>
        public string[] Folders
        {
            get { return folders; }
            set { folders = value; }
        }

        /// <summary>
        /// File mask(s) to use while searching for assemblies to update
        /// </summary>
        public string[] FileMasks
        {
            get { return fileMasks; }
            set { fileMasks = value; }
        }

        public WebClient WebClient
        {
            get { return webClient; }
            set { webClient = value; }
        }

        /// <summary>
        /// Folder holding the local cdn.xml, junk.xml and publicsuffixes.dat; a non-empty value
        /// turns on the refresh in CheckForNew.
        /// </summary>
        public string SiteCleanBasePath
        {
            get { return siteCleanBasePath; }
            set { siteCleanBasePath = value; }
        }

        /// <summary>
        /// Folder from which the default cdn.xml and junk.xml are copied into SiteCleanBasePath
        /// when those files are missing.
        /// </summary>
        public string SiteCleanDefaultPath
        {
            get { return siteCleanDefaultPath; }
            set { siteCleanDefaultPath = value; }
        }

        /// <summary>
        /// Throws if the input isn't correct
        /// </summary>
        private void Validate()
        {
            // Runs before any UI or network work. BuildNumber and PrimaryAssemblyPath are not
            // checked here; a BuildNumber that Version.Parse cannot read throws later, inside
            // CheckForNew.
            if (productID == 0)
            {
                throw new InvalidOperationException("ProductID must be non-zero");
            }
            if ((folders == null) || (folders.Length == 0))
            {
                throw new InvalidOperationException("Folders must contain at least one path to search for assemblies to update");
            }
            if (serialNumber == null)
            {
                throw new InvalidOperationException("SerialNumber must not be null");
            }
            if ((fileMasks == null) || (fileMasks.Length == 0))
            {
                throw new InvalidOperationException("FileMasks must contain at least one file mask to search for");
            }
        }

        /// <summary>
        /// Message from the last failed CheckForNew; Execute shows it when the check returns false
        /// and UpToDate is false.
        /// </summary>
        public string LastError
        {
            get { return lastError; }
            set { lastError = value; }
        }

        public bool UpToDate
        {
            get { return upToDate; }
            set { upToDate = value; }
        }

        /// <summary>
        /// Polls until the asynchronous call completes. Sleep(0) only yields the rest of the time
        /// slice to other ready threads, so the loop keeps a core busy while it waits.
        /// </summary>
        private void WaitFor(IAsyncResult result)
        {
            const int millisecondsTimeout = 0;

            while (!result.IsCompleted)
            {
                Thread.Sleep(millisecondsTimeout);
            }
        }

        public void UpdateSiteClean()
        {
            // Every failure inside is logged with Trace and swallowed, so a site-clean problem
            // never stops the version check that CheckForNew runs next.
            try
            {
                string junkFile = UpdateSettings.SiteCleanUrl + "/data/junkurls/xml";
                string junkDateFile = UpdateSettings.SiteCleanUrl + "/data/junkurls/lastmod";
                string cdnFile = UpdateSettings.SiteCleanUrl + "/data/domainsubs/xml";
                string cdnDateFile = UpdateSettings.SiteCleanUrl + "/data/domainsubs/lastmod";
                string publicSuffixFile = UpdateSettings.SiteCleanUrl + "/data/publicsuffixes/data";
                string publicSuffixDateFile = UpdateSettings.SiteCleanUrl + "/data/publicsuffixes/lastmod";

                // Opening the junk timestamp URL serves as a connectivity probe; if it throws,
                // none of the three files is checked or touched.
                try
                {
                    using (WebClient client = new WebClient())
                    using (client.OpenRead(junkDateFile))
                    {
                        Trace.WriteLine("UpdateSiteClean: Checking for internet connectivity: Connection OK.");
                    }
                }
                catch
                {
                    Trace.WriteLine("UpdateSiteClean: Checking for internet connectivity: Connection FAILED.");
                    return;
                }

                Trace.WriteLine("Checking for new cdns, junk, and public suffixes xml files");

                var cdnXml = Path.Combine(siteCleanBasePath, "cdn.xml");
                var junkXml = Path.Combine(siteCleanBasePath, "junk.xml");
                var publicSuffixxml = Path.Combine(siteCleanBasePath, "publicsuffixes.dat");

                // Missing cdn.xml and junk.xml are seeded from the default folder before the
                // server check. The public suffix file has no default copy, so if it is absent it
                // only appears through a download below.
                if (!File.Exists(cdnXml))
                {
                    try
                    {
                        File.Copy(Path.Combine(siteCleanDefaultPath, "cdn.xml"), cdnXml);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error while copying default CDN data file: " + e);
                    }
                }

                if (!File.Exists(junkXml))
                {
                    try
                    {
                        File.Copy(Path.Combine(siteCleanDefaultPath, "junk.xml"), junkXml);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Error while copying default Junk data file: " + e);
                    }
                }

                // Shared by all three sections. Each section overwrites it before comparing, and a
                // failed read or parse jumps to that section's catch, so a value left by an
                // earlier section is never compared.
                DateTime lastUpdated = DateTime.MinValue;

                #region Get cdn file last modified date from server and compare to local cdn.xml file, if changed then download
                try
                {
                    Trace.WriteLine("Checking for CDN Date");
                    using (var response = new StreamReader(WebAccess.GetRequest(cdnDateFile).GetResponse().GetResponseStream()))
                    {
                        var lastUpdateString = response.ReadLine();

                        //Fast parse the time from json (avoid newtonsoft json here)
                        var start = lastUpdateString.IndexOf(":\"", StringComparison.Ordinal) + 2;
                        // Takes the text between the first :" and the first '.', then turns the
                        // 'T' separator into a space. A line shaped
                        // {"k":"<date>T<time>.<fraction>"} becomes "<date> <time>" for
                        // DateTime.Parse. A line with no '.' gives Substring a negative length,
                        // and that exception lands in the catch.
                        lastUpdateString = lastUpdateString.Substring(start, (lastUpdateString.IndexOf('.') - start)).Replace('T', ' ');
                        lastUpdated = DateTime.Parse(lastUpdateString);
                    }

                    //Has the cdn data been updated since the last time we downloaded anything?
                    if (File.GetLastWriteTime(cdnXml) < lastUpdated)
                    {
                        Trace.WriteLine("Downloading new cdn xml");
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(cdnFile, cdnXml);
                        }

                        // Records the fetch time as the file's write time, which the next run
                        // compares with the server stamp. The parsed stamp carries no time zone,
                        // so both sides are compared as plain clock values.
                        File.SetLastWriteTime(cdnXml, DateTime.Now);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Error while checking/downloading CDN data last modified date: " + e);
                }
                #endregion Get cdn file last modified date from server and compare to local cdn.xml file, if changed then download

                #region Get junk file last modified date from server and compare to local junk.xml file, if changed then download
                try
                {
                    Trace.WriteLine("Checking for Junk Date");
                    // Same read, parse, compare and download sequence as the CDN block. It has its
                    // own try, so a failure here leaves the other two data sets unaffected.
                    using (var response = new StreamReader(WebAccess.GetRequest(junkDateFile).GetResponse().GetResponseStream()))
                    {
                        var lastUpdateString = response.ReadLine();

                        //Fast parse the time from json (avoid newtonsoft json here)
                        var start = lastUpdateString.IndexOf(":\"", StringComparison.Ordinal) + 2;
                        lastUpdateString = lastUpdateString.Substring(start, (lastUpdateString.IndexOf('.') - start)).Replace('T', ' ');
                        lastUpdated = DateTime.Parse(lastUpdateString);
                    }

                    //Has the junkDate been updated since the last time we downloaded anything?
                    if (File.GetLastWriteTime(junkXml) < lastUpdated)
                    {
                        Trace.WriteLine("Downloading new junk xml");
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(junkFile, junkXml);
                        }

                        File.SetLastWriteTime(junkXml, DateTime.Now);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Error while checking/downloading Junk data last modified date: " + e);
                }
                #endregion Get junk file last modified date from server and compare to local junk.xml file, if changed then download

                #region Get public suffix file last modified date from server and compare to local publicsuffixes.dat file, if changed then download
                try
                {
                    Trace.WriteLine("Checking for public suffix Date");
                    using (var response = new StreamReader(WebAccess.GetRequest(publicSuffixDateFile).GetResponse().GetResponseStream()))
                    {
                        var lastUpdateString = response.ReadLine();

                        //Fast parse the time from json (avoid newtonsoft json here)
                        var start = lastUpdateString.IndexOf(":\"", StringComparison.Ordinal) + 2;
                        lastUpdateString = lastUpdateString.Substring(start, (lastUpdateString.IndexOf('.') - start)).Replace('T', ' ');
                        lastUpdated = DateTime.Parse(lastUpdateString);
                    }

                    //Has the public suffix data been updated since the last time we downloaded anything?
                    if (File.GetLastWriteTime(publicSuffixxml) < lastUpdated)
                    {
                        Trace.WriteLine("Downloading new public suffix data");
                        using (WebClient client = new WebClient())
                        {
                            client.DownloadFile(publicSuffixFile, publicSuffixxml);
                        }

                        File.SetLastWriteTime(publicSuffixxml, DateTime.Now);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Error while checking/downloading public suffix data last modified date: " + e);
                }
                #endregion Get public suffix file last modified date from server and compare to local publicsuffixes.dat file, if changed then download
            }
            catch (Exception e)
            {
                Trace.WriteLine("UpdateSiteClean: Error while attempting to update cdn and/or junk xmls. ERROR: " + e);
            }
        }

        /// <summary>
        /// Checks for a new version of the software available 
        /// </summary>
        /// <param name="silent">true=no UI will be shown false=UI will be shown to notify the user that we are checking</param>
        /// <returns>true if newer version been found, false otherwise</returns>
        public bool CheckForNew(bool silent)
        {
            // Validation runs before the progress form is created, so an invalid setup throws
            // without leaving a form open.
            Validate();

            if (!silent)
            {
                // Kept in searchingForm so that ShowUpdate can parent its dialog to it and Close
                // can dismiss it.
                searchingForm = new SearchingForm("software");
                searchingForm.Show();
                Application.DoEvents(); // show the form
            }

            if (!String.IsNullOrEmpty(SiteCleanBasePath))
            {
                UpdateSiteClean();
            }

            // Parsed by the local Version class and sent in its ToString form, so a build number
            // of 1.02.3 goes to the service as 1.2.3.
            primaryAssemblyVersion = Version.Parse(buildNumber);
            // try to find the most appropriate version for this/those assembl(ies)

            // request details
            Trace.WriteLine(String.Format("Update started {0}", DateTime.Now));

            Trace.WriteLine("Connecting to service");

            // connect to the service
            service = new Update();
            // Proxy settings come from WebAccess, and the URL comes from UpdateSettings given
            // ServiceUrl.
            service.Proxy = WebAccess.ProxySettings.GetProxy();
            service.Url = UpdateSettings.ServiceUrl(ServiceUrl);

            // requesting product version
            Trace.WriteLine("Requesting product version(s)");
            ClientBuildInfo version = new ClientBuildInfo();
            // Only the primary assembly's file name is reported, not its folder.
            version.Filename = Path.GetFileName(primaryAssemblyPath);
            version.Version = primaryAssemblyVersion.ToString();

            // matching product version
            UpdateVersion[] versions = service.AvailableVersions(
                serialNumber,
                primaryAssemblyVersion.ToString(),
                productID,
                new ClientBuildInfo[]
				{
					version
				});

            Trace.WriteLine("Received " + versions.Length + " product version(s);");
            foreach (UpdateVersion v in versions)
            {
                Trace.WriteLine(String.Format("  {0} (released {1:yyyy-MM-dd})", v.Version, v.Released));
            }

            if (versions.Length == 0)
            {
                lastError = "No product versions matching your software were found";
                return false;
            }

            UpdateVersion matchesCurrent = null;
            foreach (UpdateVersion v in versions)
            {
                // Equals needs the same number of components: 1.2 does not match 1.2.0, because
                // the absent Release (-1) compares below 0. A build number whose component count
                // differs from the server's versions therefore ends in the 'no matching versions'
                // error.
                if (primaryAssemblyVersion.Equals(Version.Parse(v.Version)))
                {
                    matchesCurrent = v;
                    break;
                }
            }

            if (matchesCurrent == null)
            {
                lastError = "No product versions matching your software were found";
                return false;
            }

            // The exact match is used only for its ID; the files listed for that version record
            // are what may be offered.
            versionID = matchesCurrent.ID;

            // request files details
            Trace.WriteLine("Requesting product version files");

            UpdateFile[] files = service.AvailableFiles(
                serialNumber,
                productID,
                versionID,
                new ClientBuildInfo[]
				{
					version
				});

            Trace.WriteLine("Received " + files.Length + " product file(s);");
            foreach (UpdateFile file in files)
            {
                Trace.WriteLine(String.Format("  {0} v{1} (released {2:yyyy-MM-dd})", file.Filename, file.Version, file.Released));
            }

            if (files.Length == 0)
            {
                lastError = "No files for your product version were found";
                return false;
            }

            // sort the versions, newest first
            Array.Sort(files,
                (Comparison<UpdateFile>)
                delegate(UpdateFile a, UpdateFile b)
                {
                    return Version.Parse(a.Version).CompareTo(Version.Parse(b.Version));
                });

            packageFile = files[0];

            // Up to date when the newest package is not newer than the running build. With current
            // 2.0 and package 2.1, CompareTo gives 1, upToDate is false and the method returns
            // true; with 2.1 against 2.1 it gives 0 and the method returns false. The earlier
            // error returns do not change upToDate.
            upToDate = primaryAssemblyVersion.CompareTo(Version.Parse(packageFile.Version)) <= 0;

            return !upToDate;
        }

        /// <summary>
        /// Show the update interface asking if they want to download the update and let them cancel the update if they want
        /// </summary>
        /// <returns></returns>
        public bool ShowUpdate()
        {
            try
            {
                // Parents the dialog to the progress form while it is open, otherwise to the
                // window given to the constructor.
                IWin32Window ownerWindow = (searchingForm == null) ? this.ownerWindow : searchingForm;
                if (AvailableForm.Execute(ownerWindow, packageFile))
                {
                    // Exceptions from DownloadAndInstall, including the missing-stub
                    // FileNotFoundException, reach the catch below, so the user sees the message
                    // and the UI is closed.
                    DownloadAndInstall(packageFile);
                    return true;
                }
            }
            catch (Exception e)
            {
                Fail(e);
            }
            return false;
        }

        /// <summary>
        /// Full interactive run: a non-silent check, then either the offer dialog or one message
        /// box. A false result from CheckForNew covers both the up-to-date case and an error, told
        /// apart by upToDate. Close runs on each branch, and Fail also closes the UI on exceptions.
        /// </summary>
        public void Execute()
        {
            try
            {
                // Check for new updates and prompt if there are
                if (CheckForNew(false))
                {
                    ShowUpdate();
                    // After ShowUpdate's Fail path this call only writes the trace line, since
                    // Close has already cleared searchingForm.
                    Close();
                }
                else
                {
                    if (upToDate)
                    {
                        NoUpdates();
                    }
                    else
                    {
                        MessageBox.Show(
                            "Updater failed: " + lastError,
                            "Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    Close();
                }
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        private void DownloadAndInstall(UpdateFile file)
        {
            Trace.WriteLine(String.Format("Downloading:  {0} v{1} (from {2})", file.Filename, file.Version, file.URL));

            // Create location to download the zip file to
            string outputFile = Path.GetTempFileName();

            // Uses the constructor's window, not the progress form that ShowUpdate may have
            // chosen.
            bool downloadSuccessful = DownloadForm.Execute(ownerWindow, file, outputFile);

            // If the download does not succeed, nothing further happens: no extraction, no stub,
            // and no CloseApplication event.
            if (downloadSuccessful)
            {
                // Generate a temp location to extract the zip to
                string zipExtractLocation = outputFile + "_ex";

                Trace.WriteLine($"Temp Extraction location: {zipExtractLocation}; ");
                Directory.CreateDirectory(zipExtractLocation);
                Trace.WriteLine("Temp location created");

                Trace.WriteLine("Extracting zip to temp location");

                #region Zip Extraction

                // Pass the file path and file name to the ZipFile constructor.
                ZipFile zipFile = new ZipFile(outputFile);
                // Full path with exactly one trailing separator, so a sibling folder such as
                // ..._ex2 cannot pass the prefix check below.
                string extractRoot = Path.GetFullPath(zipExtractLocation)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // Walk each file in the zip and extract to extraction location
                foreach (ZipEntry zipEntry in zipFile)
                {
                    // Resolves .. segments before the check. Under root C:\T\a.tmp_ex\, an entry
                    // ..\x resolves to C:\T\x, fails StartsWith, and stops the install with
                    // InvalidDataException; entries already written stay on disk.
                    string fileLocation = Path.GetFullPath(Path.Combine(zipExtractLocation, zipEntry.Name));
                    if (!fileLocation.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        zipFile.Close();
                        throw new InvalidDataException($"Update package entry '{zipEntry.Name}' points outside the extraction location.");
                    }

                    if (zipEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(fileLocation);
                        continue;
                    }
                    // Archives may list files without separate directory entries, so each file's
                    // parent folder is created first.
                    Directory.CreateDirectory(Path.GetDirectoryName(fileLocation));

                    using (Stream zipStream = zipFile.GetInputStream(zipEntry))
                    using (FileStream outStream = File.Create(fileLocation))
                    {
                        // Copies in 4096-byte chunks; a Read that returns 0 marks the end of the
                        // entry.
                        byte[] buffer = new byte[4096];
                        int len = 0;
                        while ((len = zipStream.Read(buffer, 0, 4096)) > 0)
                        {
                            outStream.Write(buffer, 0, len);
                        }
                    }
                }
                zipFile.Close();

                #endregion Zip Extraction

                Trace.WriteLine("Zip extracted to temp location");

                Trace.WriteLine("Cleanup: Deleting downloaded zip file");
                // Deleting the zip is best effort: a failure is only logged, and installation
                // continues.
                try
                {
                    File.Delete(outputFile);
                    Trace.WriteLine("Cleanup SUCCESSFUL: Zip file deleted");
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Cleanup FAILED: Downloaded zip file was not deleted! ERROR: {ex}");
                }

                //Find Updater Stub
                string autoUpdateStubPath = Path.Combine(Path.GetDirectoryName(primaryAssemblyPath), "SyviNia.Updater.Stub.exe");

                //Build the stub arguments: extraction location, primary folder and primary path
                string startupDetails =
                    $"\"{zipExtractLocation}\" \"{Path.GetDirectoryName(primaryAssemblyPath)}\" \"{primaryAssemblyPath}\"";

                Trace.WriteLine($"Installation Details:  Updater location:\"{autoUpdateStubPath}\";  Extraction location, Full Primary Path, Primary Path:\"{startupDetails}\";");

                //Verify the stub exists so this doesn't break
                if (!File.Exists(autoUpdateStubPath))
                {
                    Trace.WriteLine($"Updater Stub path is incorrect: 'File not found' at location: {autoUpdateStubPath}");
                    throw new FileNotFoundException($"Unable to continue installation. The updater stub path is incorrect: 'File not found' at location: {autoUpdateStubPath}");

                }

                // Launch Updater to perform the actual upgrade/installation
                Process.Start(autoUpdateStubPath, startupDetails);
                // Raised only after the stub process has been started.
                OnCloseApplication();
            }
        }

        /// <summary>
        /// Raised at the end of a successful DownloadAndInstall; the Updater never ends the host
        /// application itself.
        /// </summary>
        public event EventHandler CloseApplication;

        private void OnCloseApplication()
        {
            // With no subscriber, the event is simply not raised.
            if (CloseApplication != null)
            {
                CloseApplication(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fail to update
        /// </summary>
        /// <param name="e">The exception that caused the failure</param>
        private void Fail(Exception e)
        {
            // Writes the full exception to the trace but shows the user only its Message.
            Trace.WriteLine("Updater Fail; " + e.ToString());
            MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.Close();
        }

        /// <summary>
        /// Close any open UI
        /// </summary>
        private void Close()
        {
            Trace.WriteLine("Updater closed");
            if (searchingForm != null)
            {
                searchingForm.Close();
                // Clearing the field makes a repeated Close only log, and makes ShowUpdate fall
                // back to the constructor's window.
                searchingForm = null;
            }
        }

        /// <summary>
        /// Notify the user that there are no updates waiting for them
        /// </summary>
        private void NoUpdates()
        {
            // Shown by Execute when CheckForNew returned false with upToDate set.
            MessageBox.Show("Your software is currently up-to-date", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }

    /// <summary>
    /// Four-part version in which a component of -1 means absent. CompareTo reverses the usual .NET
    /// sign and is positive when the argument is greater; the operators are written to match, so a
    /// &gt; b still means a is newer.
    /// </summary>
    public class Version : IComparable
    {
        public int Major;
        public int Minor;
        public int Release;
        public int Build;

        private Version()
        {
            // -1 marks a component as absent. ToString leaves it out, and CompareTo stops at the
            // first position where both sides are absent.
            Major = -1;
            Minor = -1;
            Release = -1;
            Build = -1;
        }

        public Version(string file)
            : this()
        {
            // Uses the file's version resource when its major part is non-zero. Otherwise it
            // builds 1.year.month.day from the file's last write time, so unversioned files still
            // order by modification date.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
            if (info.FileMajorPart != 0)
            {
                From(info);
            }
            else
            {
                FileInfo fileInfo = new FileInfo(file);
                Major = 1;
                Minor = fileInfo.LastWriteTime.Year;
                Release = fileInfo.LastWriteTime.Month;
                Build = fileInfo.LastWriteTime.Day;
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Appends only the components that are present: Major 3, Minor 1 and the rest -1 give
            // "3.1".
            if (Major >= 0)
            {
                builder.Append(Major);
            }
            if (Minor >= 0)
            {
                builder.Append('.');
                builder.Append(Minor);
            }
            if (Release >= 0)
            {
                builder.Append('.');
                builder.Append(Release);
            }
            if (Build >= 0)
            {
                builder.Append('.');
                builder.Append(Build);
            }
            return builder.ToString();
        }

        private void From(string version)
        {
            // Split always yields at least one element, so Major is always parsed; an empty string
            // or a non-numeric part makes int.Parse throw FormatException. Parts after the fourth
            // are ignored: "5.6.7.8.9" gives 5, 6, 7, 8.
            string[] i = version.Split('.');
            Major = -1;
            Minor = -1;
            Release = -1;
            Build = -1;
            if (i.Length != 0)
            {
                Major = int.Parse(i[0]);
                if (i.Length > 1)
                {
                    Minor = int.Parse(i[1]);
                    if (i.Length > 2)
                    {
                        Release = int.Parse(i[2]);
                        if (i.Length > 3)
                        {
                            Build = int.Parse(i[3]);
                        }
                    }
                }
            }
        }

        private void From(FileVersionInfo info)
        {
            // Maps the four parts of the file version resource onto the four fields in order.
            Major = info.FileMajorPart;
            Minor = info.FileMinorPart;
            Release = info.FileBuildPart;
            Build = info.FilePrivatePart;
        }

        public static Version Parse(string version)
        {
            // Starts from the all-absent private constructor, so components missing from the
            // string stay -1.
            Version v = new Version();
            v.From(version);
            return v;
        }

        public static bool operator >(Version a, Version b)
        {
            // Under the reversed convention, b.CompareTo(a) > 0 means a is greater: 2.0 > 1.9
            // evaluates 1.9.CompareTo(2.0), which returns 1.
            return b.CompareTo(a) > 0;
        }

        public static bool operator <(Version a, Version b)
        {
            return b.CompareTo(a) < 0;
        }

        /// <summary>
        /// Equality goes through CompareTo, so 1.2 == 1.2.0 is false.
        /// </summary>
        public static bool operator ==(Version a, Version b)
        {
            return b.CompareTo(a) == 0;
        }

        public static bool operator !=(Version a, Version b)
        {
            return b.CompareTo(a) != 0;
        }

        public override int GetHashCode()
        {
            return Major ^ Minor ^ Release ^ Build;
        }

        public override bool Equals(object obj)
        {
            // Delegates to CompareTo, which ranks null or a non-Version argument at 1, so those
            // are never equal.
            return CompareTo(obj) == 0;
        }

        /// <summary>
        /// Compares component by component from Major down. It returns 1 when obj is greater, -1
        /// when this is greater, and 0 when all present parts match or both sides run out at the
        /// same position. A present component beats an absent one: 1.2 against 1.2.3 reaches
        /// Release -1 against 3 and returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            if (!(obj is Version))
            {
                return 1;
            }
            Version other = (Version)obj;
            // Both sides absent ends the comparison as equal, even if later fields differ; Parse
            // never sets a field after an absent one.
            if (Major < 0 && other.Major < 0)
            {
                return 0;
            }
            if (other.Major > Major)
            {
                return 1;
            }
            if (other.Major < Major)
            {
                return -1;
            }
            if (Minor < 0 && other.Minor < 0)
            {
                return 0;
            }
            if (other.Minor > Minor)
            {
                return 1;
            }
            if (other.Minor < Minor)
            {
                return -1;
            }
            if (Release < 0 && other.Release < 0)
            {
                return 0;
            }
            if (other.Release > Release)
            {
                return 1;
            }
            if (other.Release < Release)
            {
                return -1;
            }
            if (Build < 0 && other.Build < 0)
            {
                return 0;
            }
            if (other.Build > Build)
            {
                return 1;
            }
            if (other.Build < Build)
            {
                return -1;
            }
            return 0;
        }
    }
}
