/*
 * Exposes a session-based SOAP service through which a client logs in, moves files in and out
 * using GUID-keyed transfers, and then loads configuration into the shared VantageWeb state. That
 * configuration covers organization, permissions, aliases, profiles, templates, roles and
 * site-clean files. The service also stores uploaded reports and storages, and edits organization
 * users, groups and their permissions. Most methods start with the same guard order: EnforceLogin,
 * then EnforceRegistration, then usually EnforcePermission("Options"), and each failure becomes a
 * SoapException through ServiceError. An upload is opened with TransferOpen, filled and closed by
 * the client, and then consumed by an Upload or Create method that calls WaitFinish, reads the
 * file at PathFor, and deletes or moves it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Xml.Serialization;

using SyviNia.Common;
using static SyviNia.Common.Organization;
using SyviNia.Library;
using static SyviNia.Library.Sizing;
using SyviNia.Reports;

using SyviNia.Vantage.WebModule.Code;

namespace SyviNia.Vantage.WebModule
{
    /// <summary>
    /// Summary description for Service
    /// </summary>
    [WebService(Namespace = "http://www.syvinia.com/wsdl/vantagewebmodule")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class Service : System.Web.Services.WebService
    {
        /// <summary>
        /// This defines the service version. The web module installed in Vantage won't operate with versions other than what it expects.
        /// </summary>
        [WebMethod]
        public int ModuleServiceVersion()
        {
            // A fixed constant that is not derived from the build number, which ModuleBuild
            // reports separately; the client compares this value against the one it expects.
            return 6;
        }

        /// <summary>
        /// Returns the "more official" build information of the web module. (Not the literal build number the SyviNia developers or lab use.)
        /// </summary>
        [WebMethod]
        public string ModuleBuild()
        {
            return VantageWeb.Badge.Version.ToString();
        }

        /// <summary>
        /// Returns the registration status of the web module. Should be one of: sitekey, license, expired
        /// </summary>
        [WebMethod]
        public string ModuleRegistrationStatus()
        {
            return VantageWeb.Registration.Action;
        }

        /// <summary>
        /// Returns the LoginInfo that Login stored in the session. ServiceError always throws, so
        /// the cast is reached only when the entry is set. TransferOpen and TransferClose use the
        /// returned value for logging; the other callers use this only as a check. It relies on
        /// Session, so it only works inside methods marked EnableSession = true.
        /// </summary>
        private LoginInfo EnforceLogin()
        {
            if (Session["Login"] == null)
                ServiceError("You are not logged in to this web module.");

            return (LoginInfo)Session["Login"];
        }

        /// <summary>
        /// Reads the login from the session itself rather than taking it from EnforceLogin, so
        /// every caller runs EnforceLogin first. VantageWeb.HasPermission alone decides the
        /// outcome, and every caller in this class passes "Options".
        /// </summary>
        private void EnforcePermission(string permission)
        {
            if (!VantageWeb.HasPermission((LoginInfo)Session["Login"], permission))
                ServiceError("Permission denied");
        }

        /// <summary>
        /// Only IsExpired is tested; any registration that is not expired passes.
        /// </summary>
        private void EnforceRegistration()
        {
            if (VantageWeb.Registration.IsExpired)
                ServiceError("Web Module has expired");
        }

        /// <summary>
        /// Throws a SoapException with the client fault code carrying the message. Because it never
        /// returns, callers write their guards without else branches and rely on the code after a
        /// failed check never running.
        /// </summary>
        private void ServiceError(string message)
        {
            throw new System.Web.Services.Protocols.SoapException(message, System.Web.Services.Protocols.SoapException.ClientFaultCode);
        }

        /// <summary>
        /// Formats with string.Format before throwing. An array passed as args spreads across the
        /// placeholders, which is why the group-permission methods cast their path to object[].
        /// </summary>
        private void ServiceError(string message, params object[] args)
        {
            ServiceError(string.Format(message, args));
        }

        /// <summary>
        /// Logs in the web module user. This is really only useful for things like the transfering methods (that just take a GUID and no username & password.)
        /// </summary>
        /// <param name="username">The username to login as.</param>
        /// <param name="password">The password of the user to login as.</param>
        /// <param name="computer">The computer name "announcing" itself to the web module.</param>
        /// <param name="error">Output parameter - if the return value is false, then this is the error message. </param>
        /// <returns>True if the login was successful, false otherwise. Check the "error" parameter on return.</returns>
        [WebMethod(EnableSession = true)]
        public bool Login(string username, string password, string computer, out string error)
        {
            // Cleared up front so that a successful login returns a null error.
            error = null;

            // An unconfigured module returns false with a message, without throwing and without
            // logging.
            if (!VantageWeb.IsConfigured)
            {
                error = "This web module has not yet been configured";
                return false;
            }

            try
            {
                // Any exception thrown during authentication is caught below, and its message
                // becomes the returned error text.
                LoginInfo li = LoginInfo.Authenticate(Context.Request, username, password);
                
                // The computer name is only logged; nothing checks it.
                VantageWeb.Log(LogLevel.Info, "Connection from: " + computer);
                
                // The session is cleared before the new login is stored, so nothing left by an
                // earlier login in this session carries over.
                Session.Clear();
                Session["Login"] = li;

                return true;
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the caller gets only ex.Message
                // through the out parameter.
                VantageWeb.Log(LogLevel.Error, "Login authentication error: {0}", ex);
                error = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// Reports whether the session holds a login without throwing, unlike EnforceLogin.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool Heartbeat()
        {
            return Session["Login"] != null;
        }

        /// <summary>
        /// Performs the same check as Heartbeat.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool VerifyLogin()
        {
            return Session["Login"] != null;
        }

        /// <summary>
        /// Returns a plain text message instead of throwing when there is no login.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public string WhoAmI()
        {
            if (Session["Login"] == null)
                return "You are not logged in.";

            return ((LoginInfo)Session["Login"]).Name;
        }

        /// <summary>
        /// File transfer method. Used for uploading the Seg file ahead of time (because the seg file is many times too big for asmx.)
        /// This method relies on a file already being transferred through one of the other transfer mechanisms. Use the file
        /// Guid in order to retrieve a file. The file will be unlinked when this method returns.
        /// </summary>
        /// <param name="uploadGuid">A file Guid.</param>
        [WebMethod(EnableSession = true)]
        public void UploadOrganization(Guid uploadGuid)
        {
            // The guards run in a fixed order: login, then registration, then the "Options"
            // permission. EnforcePermission reads the session login, so it must come after
            // EnforceLogin.
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Blocks until the upload behind this GUID has finished, so the file read next is
            // complete.
            VantageWeb.Transfers.WaitFinish(uploadGuid);

            // The XML is read into the existing VantageWeb.Organization object, which is passed as
            // the target.
            using (Stream sGuid = File.OpenRead(VantageWeb.Transfers.PathFor(uploadGuid)))
                XmlSupport.Read(sGuid, VantageWeb.Organization);
            // Delete runs after the stream is closed. If Read throws, this line is not reached and
            // the transfer file remains.
            VantageWeb.Transfers.Delete(uploadGuid);
        }

        [WebMethod(EnableSession = true)]
        public void DownloadOrganization(Guid downloadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // No WaitFinish is needed here because the service produces the file. File.Create
            // overwrites anything already at the path for this GUID, and the XML is written there
            // for the client to fetch under that GUID.
            using (Stream sGuid = File.Create(VantageWeb.Transfers.PathFor(downloadGuid)))
                XmlSupport.Write(sGuid, VantageWeb.Organization);
        }

        [WebMethod(EnableSession = true)]
        public void UploadPermissions(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Follows the same wait, read and delete sequence as UploadOrganization, with
            // VantageWeb.Permissions as the target.
            VantageWeb.Transfers.WaitFinish(uploadGuid);

            using (Stream sGuid = File.OpenRead(VantageWeb.Transfers.PathFor(uploadGuid)))
                XmlSupport.Read(sGuid, VantageWeb.Permissions);
            VantageWeb.Transfers.Delete(uploadGuid);
        }

        [WebMethod(EnableSession = true)]
        public void DownloadPermissions(Guid downloadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Writes the permissions XML to the GUID's path, overwriting any existing file, in the
            // same way as DownloadOrganization.
            using (Stream sGuid = File.Create(VantageWeb.Transfers.PathFor(downloadGuid)))
                XmlSupport.Write(sGuid, VantageWeb.Permissions);
        }

        [WebMethod(EnableSession = true)]
        public void UploadAliases(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.Transfers.WaitFinish(uploadGuid);

            using (Stream sGuid = File.OpenRead(VantageWeb.Transfers.PathFor(uploadGuid)))
                XmlSupport.Read(sGuid, VantageWeb.Aliases);
            VantageWeb.Transfers.Delete(uploadGuid);

            // The resolver is rebuilt only after the new aliases are read, so filters built
            // afterwards resolve against the freshly loaded collection.
            FilterUtils.Resolver = new AliasResolver(VantageWeb.Aliases);
        }

        [WebMethod(EnableSession = true)]
        public void UploadProfiles(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.Transfers.WaitFinish(uploadGuid);

            using (Stream sGuid = File.OpenRead(VantageWeb.Transfers.PathFor(uploadGuid)))
                XmlSupport.Read(sGuid, VantageWeb.Profiles);
            VantageWeb.Transfers.Delete(uploadGuid);

            // The profile resolver is rebuilt from the just-loaded profiles, mirroring the alias
            // upload.
            FilterUtils.ProfileResolver = new FastProfiler(VantageWeb.Profiles);
        }

        /// <summary>
        /// Strips DateCriterion and RelativeDateCriterion entries from this node's hit filter, then
        /// recurses into every child, so recursion depth equals the depth of the subtree. The loop
        /// walks backwards so that RemoveAt never shifts an index not yet visited. For example,
        /// criteria [Date, Text, RelativeDate] become [Text]: index 2 is removed, index 1 is kept,
        /// and index 0 is removed.
        /// </summary>
        private void DateFilterCriteriaRemoval(AnalysisTemplateTreeNode parentNode)
        {
            //Cycle through each criter and look for the DateCriterion and RelativeDateCriterion types and remove them.
            for (int i = parentNode.HitFilter.Criteria.Count - 1; i > -1; i--)
            {
                if (parentNode.HitFilter.Criteria[i] is SyviNia.Common.DateCriterion || parentNode.HitFilter.Criteria[i] is RelativeDateCriterion)
                {
                    parentNode.HitFilter.Criteria.RemoveAt(i);
                }
            }

            //Check to see if there are children of the node, if so re-run this method with the child as the parent.
            if (parentNode.Children.Count > 0)
            {
                // Each child is cast to AnalysisTemplateTreeNode, so any child of another type
                // makes the cast throw.
                foreach (var curNode in parentNode.Children)
                {
                    DateFilterCriteriaRemoval((AnalysisTemplateTreeNode)curNode);
                }
            }
        }

        [WebMethod(EnableSession = true)]
        public void UploadTemplates(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.Transfers.WaitFinish(uploadGuid);

            // All template state is emptied before the new file is read. If the read below throws,
            // the module is left with no templates.
            VantageWeb.ClearTemplateCollection();

            // The global collections are cleared here as well, so a collection missing from the
            // uploaded file ends up empty rather than keeping its old contents.
            GlobalObject.AnalysisTemplates.Clear();
            GlobalObject.ComparisonReportTemplates.Clear();
            GlobalObject.TrendReportTemplates.Clear();

            // The XML is read into the existing VantageWeb.Templates object.
            using (Stream sGuid = File.OpenRead(VantageWeb.Transfers.PathFor(uploadGuid)))
                XmlSupport.Read(sGuid, VantageWeb.Templates);
            VantageWeb.Transfers.Delete(uploadGuid);

            if (VantageWeb.Templates != null)
            {
                // Each analysis template has date criteria removed from its root filter, and then
                // from every node under the tree root.
                if (VantageWeb.Templates.analysisTemplates != null)
                foreach (AnalysisTemplate curTemplate in VantageWeb.Templates.analysisTemplates)
                {

                    //This needs to be done as all reports change the template's root node filter triggering on-the-fly template saves.
                    //Cycle through each criter and look for the DateCriterion and RelativeDateCriterion types and remove them.
                    for (int i = curTemplate.Root.HitFilter.Criteria.Count - 1; i > -1; i--)
                    {
                        // Uses the same backward removal as DateFilterCriteriaRemoval, applied to
                        // the template's root filter.
                        if (curTemplate.Root.HitFilter.Criteria[i] is SyviNia.Common.DateCriterion || curTemplate.Root.HitFilter.Criteria[i] is RelativeDateCriterion)
                        {
                            curTemplate.Root.HitFilter.Criteria.RemoveAt(i);
                        }
                    }

                    //Loop through each child of the root node
                    foreach (AnalysisTemplateTreeNode curRoot in curTemplate.Tree.Root.Children)
                    {
                        // The helper is called on each child of Tree.Root, while the root-level
                        // filter handled above comes from curTemplate.Root.
                        DateFilterCriteriaRemoval(curRoot);
                    }
                }

                //Assign the new, "scrubbed" templates to the global collections
                if (VantageWeb.Templates.analysisTemplates != null)
                {
                    // Each global collection is replaced by reference with the scrubbed list. A
                    // null list leaves the global as the empty collection cleared earlier.
                    GlobalObject.AnalysisTemplates = VantageWeb.Templates.analysisTemplates;
                }

                if (VantageWeb.Templates.comparisonReportTemplates != null)
                {
                    GlobalObject.ComparisonReportTemplates = VantageWeb.Templates.comparisonReportTemplates;
                }

                if (VantageWeb.Templates.trendReportTemplates != null)
                {
                    GlobalObject.TrendReportTemplates = VantageWeb.Templates.trendReportTemplates;
                }
            }
        }

        [WebMethod(EnableSession = true)]
        public Guid CreateReport(string title, ReportType type, Access access, string attribution, Guid uploadGuid)
        {
            // Requires only login and registration, not the "Options" permission, so any logged-in
            // user can store a report.
            EnforceLogin();
            EnforceRegistration();

            // A new GUID names the stored report file and is returned as the report's identifier.
            Guid reportGuid = Guid.NewGuid();

            VantageWeb.Transfers.WaitFinish(uploadGuid);

            // The transfer file is moved rather than copied, so no Transfers.Delete is needed. The
            // result is "<guid>.VantageReport" in the report store.
            File.Move(VantageWeb.Transfers.PathFor(uploadGuid), Path.Combine(VantageWeb.Paths.ReportStorePath, reportGuid.ToString() + ".VantageReport"));
            // The report is registered only after the move succeeds; a failed move throws before
            // anything is recorded.
            VantageWeb.Reports.Add(reportGuid, title, type, access, attribution);

            return reportGuid;
        }

        [WebMethod(EnableSession = true)]
        public Guid CreateStorage(string name, string[] schemaNames, DateTime rangeStart, DateTime rangeEnd, Access access, string attribution, Guid uploadGuid)
        {
            EnforceLogin();
            // Like CreateReport, this needs no "Options" permission.
            EnforceRegistration();

            Guid storageGuid = Guid.NewGuid();

            // Schema names are resolved before any file work, giving one Type per name in the same
            // order.
            Type[] schemas = new Type[schemaNames.Length];
            for (int i = 0; i < schemaNames.Length; i++)
            {
                schemas[i] = XmlSupport.GetType(schemaNames[i]);
            }

            // Entries are extracted into a directory named by the GUID. The uploaded archive sits
            // beside that directory under the same GUID with a ".VantageStorage" extension.
            string path = Path.Combine(VantageWeb.Paths.StoragesStorePath, storageGuid.ToString());
            string pathTemp = Path.Combine(VantageWeb.Paths.StoragesStorePath, storageGuid.ToString() + ".VantageStorage");
            VantageWeb.Transfers.WaitFinish(uploadGuid);
            // The transfer file is moved to the temporary archive path, which takes it out of the
            // transfer area.
            File.Move(VantageWeb.Transfers.PathFor(uploadGuid), pathTemp);

            Directory.CreateDirectory(path);
            ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(pathTemp);

            try
            {
                // Every entry is piped into a file whose path EntryPathFor checks, so no entry can
                // be written outside the storage directory.
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry ze in zip)
                    using (Stream input = zip.GetInputStream(ze))
                        using (Stream output = File.Create(EntryPathFor(path, ze.Name)))
                            StreamPipe.Pipe(input, output);
            }
            finally
            {
                // Closing the archive in finally releases the file handle even if extraction
                // throws. The delete below needs that handle closed.
                zip.Close();
            }
            // Reached only if extraction succeeded; otherwise the temporary archive and the partly
            // filled directory stay on disk, and the storage is never registered.
            File.Delete(pathTemp);

            VantageWeb.Storages.Add(name, storageGuid, schemas, rangeStart, rangeEnd, access, attribution);

            return storageGuid;
        }

        /// <summary>
        /// Resolves an archive entry name against baseDir and throws through ServiceError if the
        /// result escapes it. A trailing separator is appended so that a sibling directory sharing
        /// a prefix does not pass. For example, with root C:\S\abc\ the entry "data.xml" resolves
        /// to C:\S\abc\data.xml and is accepted. The entry "..\abcd\x" resolves to C:\S\abcd\x,
        /// which does not start with "C:\S\abc\", so it is rejected. The comparison ignores case.
        /// </summary>
        private string EntryPathFor(string baseDir, string entryName)
        {
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            string target = Path.GetFullPath(Path.Combine(root, entryName));
            if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                ServiceError("Invalid entry name '{0}' in storage archive", entryName);

            return target;
        }

        /// <summary>
        /// Informs of the current transfer mechanism the service wants the client to use.
        /// </summary>
        /// <returns>The transfer mechanism the service wants for transferring data to/from the web module service.</returns>
        [WebMethod] //Anonymous method b/c we can't authenticate and go through the SSL handshake
        public TransferMechanism GetTransferMechanism()
        {
            // Has no guards and no session, so a client can ask before it logs in.
            return VantageWeb.Settings.TransferMode;
        }

        /// <summary>
        /// Requests a new data transfer from/to the web module.
        /// </summary>
        /// <param name="direction">The direction of the transfer (upload or download)</param>
        /// <returns>A GUID pertaining to the file transfer.</returns>
        [WebMethod(EnableSession = true)]
        public Guid TransferOpen(TransferDirection direction)
        {
            // The login is kept so the log line can name the user.
            LoginInfo login = EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            TransferHandler th = VantageWeb.Transfers.StartTransfer(direction);
            VantageWeb.Log(LogLevel.Debug, "Transfer {0} ({1}) from \"{2}\" ({3}) starting.", th.Guid, direction, login.Name, Context.Request.UserHostAddress);

            return th.Guid;
        }

        /// <summary>
        /// Closes a previously opened data transfer.
        /// </summary>
        /// <param name="transfer">The guid of the file transfer to close.</param>
        [WebMethod(EnableSession = true)]
        public void TransferClose(Guid transfer)
        {
            LoginInfo login = EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The handler is fetched before EndTransfer so that its totals are still available for
            // the log line.
            TransferHandler th = VantageWeb.Transfers[transfer];

            VantageWeb.Transfers.EndTransfer(th.Guid);
            // The rate is TotalTransferred divided by TotalSeconds, with a float cast so the
            // division is not integer division. For example, 8192 bytes over 2 seconds logs "8,192
            // bytes transferred @ ~4,096.00 B/s".
            VantageWeb.Log(LogLevel.Debug, "Transfer {0} ({1}) from \"{2}\" ({3}) ended. {4:n0} bytes transferred @ ~{5:n2} B/s.", th.Guid, th.Direction, login.Name, Context.Request.UserHostAddress, th.TotalTransferred, (float)th.TotalTransferred / th.TotalSeconds);
        }

        /// <summary>
        /// Reads a chunk of data from an already opened download transfer.
        /// </summary>
        /// <param name="transfer">The transfer GUID.</param>
        /// <returns>"Up to" 4KB worth of data. The number of bytes returned will vary, but there is no guarantee of how many bytes may be returned.</returns>
        [WebMethod(EnableSession = true)]
        public byte[] TransferRead(Guid transfer)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The chunk size is 4096 bytes, matching the documented limit.
            byte[] buffer = new byte[1024 * 4];
            // The cast requires the GUID to belong to a transfer opened as a download; an upload
            // handler makes the cast throw.
            int bufferRead = ((TransferDownloadHandler)VantageWeb.Transfers[transfer]).Read(buffer);
            // A full read is returned as it is. A shorter read is copied into an array of exactly
            // the bytes read, so the client sees the true length. For example, a 100-byte read
            // returns 100 bytes, and a 0-byte read returns an empty array.
            if (bufferRead == buffer.Length) 
                 return buffer;

            byte[] newBuffer = new byte[bufferRead];
            Array.Copy(buffer, newBuffer, bufferRead);
            return newBuffer;
        }

        /// <summary>
        /// Writes a chunk of data to an already opened upload transfer.
        /// </summary>
        /// <param name="transfer">The transfer GUID.</param>
        /// <param name="data">Up to 4KB worth of data (possibly less).</param>
        [WebMethod(EnableSession = true)]
        public void TransferWrite(Guid transfer, byte[] data)
        {
            // After the guards, the GUID must belong to an upload transfer, because the handler is
            // cast to TransferUploadHandler before writing.
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            ((TransferUploadHandler)VantageWeb.Transfers[transfer]).Write(data);
        }

        /// <summary>
        /// Tells the service we're ready for a data xfer, then informs the client which port to connect to.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public int GetTransferDataPort()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            //Just in case the service has been closed sometime after the web module started, we open it here.
            VantageWeb.Transfers.Listener.Open();
            // The port comes from settings and does not depend on the listener call above.
            return VantageWeb.Settings.TransferDataPort;
        }

        /// <summary>
        /// Returns the UNC path to the file share used to transfer files.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public string GetTransferSharePath()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Returns the configured share location after the standard guards.
            return VantageWeb.Settings.TransferShareLocation;
        }

        [WebMethod(EnableSession = true)]
        public void PurgeAnalyses(DateTime purgeLimit)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Purge changes the collection, and CommitAll right after it persists the change. The
            // organization edit methods do not commit; that is left to CommitOrganization.
            VantageWeb.Analyses.Purge(purgeLimit);
            VantageWeb.CommitAll();
        }

        [WebMethod(EnableSession = true)]
        public void PurgeStorages(DateTime purgeLimit)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Follows the same purge-then-commit sequence, for storages.
            VantageWeb.Storages.Purge(purgeLimit);
            VantageWeb.CommitAll();
        }

        [WebMethod(EnableSession = true)]
        public void PurgeReports(DateTime purgeLimit)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Follows the same purge-then-commit sequence, for reports.
            VantageWeb.Reports.Purge(purgeLimit);
            VantageWeb.CommitAll();
        }

        [WebMethod(EnableSession = true)]
        public void CommitAll()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Hands the save to VantageWeb behind the standard guards; CommitOrganization and
            // CommitPermissions do the same for one area each.
            VantageWeb.CommitAll();
        }

        [WebMethod(EnableSession = true)]
        public void CommitOrganization()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.CommitOrganization();
        }

        [WebMethod(EnableSession = true)]
        public void CommitPermissions()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.CommitPermissions();
        }

        [WebMethod(EnableSession = true)]
        public bool OrganizationUserExists(string dn)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // A user exists when ByUnique finds a person for the DN. When other methods here call
            // this, it repeats all three guards.
            return VantageWeb.Organization.ByUnique(dn) != null;
        }

        [WebMethod(EnableSession = true)]
        public string[] OrganizationGetGrouping()
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            return VantageWeb.Organization.GroupAliases;
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationSetGrouping(string[] groupingLevels)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The existing groups are cleared before the new aliases are assigned, so the old
            // group tree does not survive a change of grouping levels.
            VantageWeb.Organization.Groups.Clear();
            VantageWeb.Organization.GroupAliases = groupingLevels;
        }

        /// <summary>
        /// A serializable snapshot of a Person for SOAP. The constructor copies the person's lists
        /// into new arrays.
        /// </summary>
        public struct OrganizationUserInfo
        {
            public string DistinguishedName, Name, Login, Email, Manager;
            public string[] AdditionalAttributes;
            public string[] Subordinates;
            public string[] GroupPath;

            public OrganizationUserInfo(Person person)
            {
                DistinguishedName = person.DistinguishedName;
                Name = person.Name;
                Login = person.Login;
                Email = person.Email;
                Manager = person.Manager;
                AdditionalAttributes = person.AdditionalAttributes.ToArray();
                Subordinates = person.Subordinates.ToArray();
                GroupPath = person.GroupPath;
            }
        }

        /// <summary>
        /// A serializable snapshot of a Group, with its attributes copied into a new array.
        /// </summary>
        public struct OrganizationGroupInfo
        {
            public string Name;
            public string[] Path;
            public string[] Attributes;

            public OrganizationGroupInfo(Group group)
            {
                Name = group.Name;
                Path = group.Path;
                Attributes = group.Attributes.ToArray();
            }
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationCreateUser(OrganizationUserInfo userInfo)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // A duplicate DN is rejected before any Person is built, so nothing is added on
            // failure.
            if (OrganizationUserExists(userInfo.DistinguishedName))
                ServiceError("User DN '{0}' already exists", userInfo.DistinguishedName);

            Person person = new Person();
            person.DistinguishedName = userInfo.DistinguishedName;
            person.Name = userInfo.Name;
            person.Login = userInfo.Login;
            person.Email = userInfo.Email;
            // Both null and empty managers are stored as null. For example, "" becomes null, while
            // "cn=x" is kept.
            person.Manager = userInfo.Manager != null && userInfo.Manager != string.Empty ? userInfo.Manager : null;
            person.Subordinates.Clear();
            person.Subordinates.AddRange(userInfo.Subordinates);
            person.AdditionalAttributes.Clear();
            person.AdditionalAttributes.AddRange(userInfo.AdditionalAttributes);
            person.GroupPath = userInfo.GroupPath;

            // The person is added only after every field is filled.
            VantageWeb.Organization.Add(person);
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationDeleteUser(string dn)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // A missing DN throws before Delete, so Delete always receives a person that was
            // found.
            if (!OrganizationUserExists(dn))
                ServiceError("User DN '{0}' does not exist", dn);

            VantageWeb.Organization.Delete(VantageWeb.Organization.ByUnique(dn));
        }

        [WebMethod(EnableSession = true)]
        public OrganizationUserInfo OrganizationGetUser(string dn)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            if (!OrganizationUserExists(dn))
                ServiceError("User DN '{0}' does not exist", dn);

            // The found person is returned as an OrganizationUserInfo snapshot.
            return new OrganizationUserInfo(VantageWeb.Organization.ByUnique(dn));
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationSetUser(OrganizationUserInfo userInfo)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            if (!OrganizationUserExists(userInfo.DistinguishedName))
                ServiceError("User DN '{0}' does not exist", userInfo.DistinguishedName);

            // Unlike OrganizationCreateUser, Manager is copied as given, so an empty string stays
            // empty here.
            Person person = VantageWeb.Organization.ByUnique(userInfo.DistinguishedName);
            person.Name = userInfo.Name;
            person.Login = userInfo.Login;
            person.Email = userInfo.Email;
            person.Manager = userInfo.Manager;
            person.AdditionalAttributes.Clear();
            person.AdditionalAttributes.AddRange(userInfo.AdditionalAttributes);
            person.Subordinates.Clear();
            person.Subordinates.AddRange(userInfo.Subordinates);

            // The old path is saved, and GroupPath is changed before Prune runs, so the person no
            // longer sits on oldPath when it is examined. Force then receives the new path.
            string[] oldPath = person.GroupPath;
            person.GroupPath = userInfo.GroupPath;
            VantageWeb.Organization.Prune(oldPath);
            VantageWeb.Organization.Groups.Force(userInfo.GroupPath);

            // Runs after every field and group change, so it sees the final state of the edit.
            VantageWeb.Organization.InvalidateMap();
        }

        /// <summary>
        /// Not a web method, but it still runs the full guards, so callers run them twice.
        /// </summary>
        bool OrganizationGroupExists(string[] path)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            return VantageWeb.Organization.Groups.ByPath(path) != null;
        }

        [WebMethod(EnableSession = true)]
        public OrganizationGroupInfo OrganizationGetGroup(string[] path)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The path is joined with "/" for the message. For example, ["Sales","East"] gives
            // "Group 'Sales/East' does not exist".
            if (!OrganizationGroupExists(path))
                ServiceError("Group '{0}' does not exist", string.Join("/", path));

            return new OrganizationGroupInfo(VantageWeb.Organization.Groups.ByPath(path));
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationSetGroup(OrganizationGroupInfo groupInfo)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            if (!OrganizationGroupExists(groupInfo.Path))
                ServiceError("Group '{0}' does not exist", string.Join("/", groupInfo.Path));

            // Only Attributes are replaced; the Name in groupInfo is ignored.
            Group group = VantageWeb.Organization.Groups.ByPath(groupInfo.Path);
            group.Attributes.Clear();
            group.Attributes.AddRange(groupInfo.Attributes);

            VantageWeb.Organization.InvalidateMap();
        }

        [WebMethod(EnableSession = true)]
        public void OrganizationSetUserPassword(string userDN, string password)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            if (!OrganizationUserExists(userDN))
                ServiceError("User DN '{0}' does not exist", userDN);

            Person person = VantageWeb.Organization.ByUnique(userDN);
            // The stored value is keyed by the person's current Login, so a later login change
            // does not alter what was stored here.
            person.Password = VantageWeb.Passwords.Store(person.Login, password);
        }

        [WebMethod(EnableSession = true)]
        public string[] OrganizationEnumUsers(string[] groupPath)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // An unknown path returns an empty array instead of throwing, unlike
            // OrganizationGetGroup.
            Group group = VantageWeb.Organization.Groups.ByPath(groupPath);
            if (group == null) return new string[0];

            List<string> r = new List<string>();
            foreach (Person person in VantageWeb.Organization.ByGroupMembership(group, false))
                r.Add(person.DistinguishedName);

            return r.ToArray();
        }

        [WebMethod(EnableSession = true)]
        public string[] OrganizationEnumGroups(string[] groupPath)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            Group group = VantageWeb.Organization.Groups.ByPath(groupPath);
            if (group == null) return new string[0];

            List<string> r = new List<string>();
            // Only the names of direct subgroups are returned; the caller appends a name to
            // groupPath to go one level deeper.
            foreach (Group subGroup in group)
                r.Add(subGroup.Name);

            return r.ToArray();
        }

        /// <summary>
        /// Mirrors eleven named permission keys as fields. The constructor reads those keys and
        /// Commit writes the same eleven back, so adding a permission means changing both.
        /// </summary>
        public struct PermissionInfo
        {
            public PermissionMode WebModule_Login, WebModule_IdentifyUsers;
            public PermissionMode Report_View, Report_Delete, Report_Export, Report_PermCol;
            public PermissionMode DynReport_View, DynReport_Export;
            public PermissionMode Analysis_View, Analysis_FA;
            public PermissionMode OrgFilter;

            public PermissionInfo(Permissions perms)
            {
                // With no Permissions object, every field is set to 0.
                if (perms != null)
                {
                    WebModule_Login = perms["Web Module"];
                    WebModule_IdentifyUsers = perms["Identify Users"];
                    Report_View = perms["Report"];
                    Report_Delete = perms["Report.Delete"];
                    Report_Export = perms["Report.Export"];
                    Report_PermCol = perms["Report.Permissions Column"];
                    DynReport_View = perms["Dynamic Report"];
                    DynReport_Export = perms["Dynamic Report.Export"];
                    Analysis_View = perms["Analysis"];
                    Analysis_FA = perms["Analysis.Further Analysis"];
                    OrgFilter = perms["Organization Filter"];
                }
                else
                {
                    WebModule_Login = 0;
                    WebModule_IdentifyUsers = 0;
                    Report_Delete = 0;
                    Report_View = 0;
                    Report_Export = 0;
                    Report_PermCol = 0;
                    DynReport_View = 0;
                    DynReport_Export = 0;
                    Analysis_View = 0;
                    Analysis_FA = 0;
                    OrgFilter = 0;
                }
            }

            public void Commit(Permissions perms)
            {
                perms["Web Module"] = WebModule_Login;
                perms["Identify Users"] = WebModule_IdentifyUsers;
                perms["Report"] = Report_View;
                perms["Report.Export"] = Report_Export;
                perms["Report.Delete"] = Report_Delete;
                perms["Report.Permissions Column"] = Report_PermCol;
                perms["Dynamic Report"] = DynReport_View;
                perms["Dynamic Report.Export"] = DynReport_Export;
                perms["Analysis"] = Analysis_View;
                perms["Analysis.Further Analysis"] = Analysis_FA;
                perms["Organization Filter"] = OrgFilter;
            }
        }

        [WebMethod(EnableSession = true)]
        public PermissionInfo GetUserPermissions(string userDN)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The DN is looked up as a person, and a missing one throws before permissions are
            // read.
            Entity entity = VantageWeb.Organization.ByUnique(userDN);
            if (entity == null)
                ServiceError("Entity '{0}' does not exist", userDN);

            // If ByEntity finds nothing, the constructor yields all-zero permissions.
            return new PermissionInfo(VantageWeb.Permissions.ByEntity(entity));
        }

        [WebMethod(EnableSession = true)]
        public void SetUserPermissions(string userDN, PermissionInfo permissions)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            Entity entity = VantageWeb.Organization.ByUnique(userDN);
            if (entity == null)
                ServiceError("Entity '{0}' does not exist", userDN);

            // A fresh "Custom" Permissions object keyed by the entity's Qualified name is filled
            // by Commit before it is added.
            Permissions p = new Permissions(entity.Qualified, "Custom");
            permissions.Commit(p);
            VantageWeb.Permissions.Add(p);
        }

        [WebMethod(EnableSession = true)]
        public PermissionInfo GetGroupPermissions(string[] groupPath)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // The cast to object[] spreads the path across the format arguments, so only its first
            // element fills {0}. For example, ["Sales","East"] gives "Entity 'Sales' does not
            // exist".
            if (!OrganizationGroupExists(groupPath))
                ServiceError("Entity '{0}' does not exist", (object[])groupPath);

            Entity entity = VantageWeb.Organization.Groups.ByPath(groupPath);
            return new PermissionInfo(VantageWeb.Permissions.ByEntity(entity));
        }

        [WebMethod(EnableSession = true)]
        public void SetGroupPermissions(string[] groupPath, PermissionInfo permissions)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            if (!OrganizationGroupExists(groupPath))
                ServiceError("Entity '{0}' does not exist", (object[])groupPath);

            // Builds a "Custom" set for the group's Qualified name in the same way as
            // SetUserPermissions.
            Permissions p = new Permissions(VantageWeb.Organization.Groups.ByPath(groupPath).Qualified, "Custom");
            permissions.Commit(p);
            VantageWeb.Permissions.Add(p);
        }

        [WebMethod(EnableSession = true)]   
        public void UploadSizeUnit(SizeUnits unit)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // Both the in-memory value and the stored setting are updated, the setting as the
            // enum's integer value.
            VantageWeb.UnitsOfMemory = unit;
            VantageWeb.Settings.Properties.SetInt32("UnitsOfMemory", (int)VantageWeb.UnitsOfMemory);
        }

        [WebMethod(EnableSession = true)]
        public void UploadCDN(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            // WaitFinish is outside the try, so if it throws the finally does not run and the
            // transfer is not deleted.
            VantageWeb.Transfers.WaitFinish(uploadGuid);
            // Copy errors are logged and swallowed, so the caller sees success even when the file
            // was not installed.
            try
            {
                // The copy overwrites any existing CDN file, and DomainFile is pointed at it only
                // after the copy succeeds.
                File.Copy(VantageWeb.Transfers.PathFor(uploadGuid), VantageWeb.Paths.CdnPath, true);
                FilterUtils.DomainFile = VantageWeb.Paths.CdnPath;
            }
            catch (Exception ex)
            {
                VantageWeb.Log(LogLevel.Error, "Site Clean copy and allocation failure (CDN). ERROR: " + ex.Message);
                VantageWeb.Log(LogLevel.Debug, "Site Clean CDN Error: " + ex.ToString());
            }
            finally
            {
                // The transfer file is deleted whether the copy succeeded or failed.
                VantageWeb.Transfers.Delete(uploadGuid);
            }
        }

        [WebMethod(EnableSession = true)]
        public void UploadJunk(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.Transfers.WaitFinish(uploadGuid);
            try
            {
                // Follows the same overwrite-then-assign sequence as UploadCDN, for the junk file.
                File.Copy(VantageWeb.Transfers.PathFor(uploadGuid), VantageWeb.Paths.JunkPath, true);
                FilterUtils.JunkFile = VantageWeb.Paths.JunkPath;
            }
            catch (Exception ex)
            {
                VantageWeb.Log(LogLevel.Error, "Site Clean copy and allocation failure (JUNK). ERROR: " + ex.Message);
                VantageWeb.Log(LogLevel.Debug, "Site Clean Junk Error: " + ex.ToString());
            }
            finally
            {
                // The transfer file is removed in every case once WaitFinish has returned.
                VantageWeb.Transfers.Delete(uploadGuid);
            }
        }

        [WebMethod(EnableSession = true)]
        public void UploadRoles(Guid uploadGuid)
        {
            EnforceLogin();
            EnforceRegistration();
            EnforcePermission("Options");

            VantageWeb.Transfers.WaitFinish(uploadGuid);
            try
            {
                File.Copy(VantageWeb.Transfers.PathFor(uploadGuid), VantageWeb.Paths.RolesPath, true);
                // Roles are read back from the copied file rather than from the transfer file.
                VantageWeb.RolesCollection = (Roles)XmlSupport.Read(VantageWeb.Paths.RolesPath, typeof(Roles));
                // If this step throws, RolesCollection has already been replaced while permissions
                // were not updated; the error is only logged.
                VantageWeb.Permissions.UpdatePermissions(VantageWeb.RolesCollection);
            }
            catch (Exception ex)
            {
                VantageWeb.Log(LogLevel.Error, "Roles copy and allocation failure. ERROR: " + ex.Message);
                VantageWeb.Log(LogLevel.Debug, "Roles Error: " + ex.ToString());
            }
            finally
            {
                VantageWeb.Transfers.Delete(uploadGuid);
            }
        }
    }
}
