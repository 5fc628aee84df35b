/*
 * Wraps the web module SOAP proxy so that every service call first makes sure the proxy exists and
 * its login is still accepted, reconnecting the client when it is not. Each public method zeroes
 * the shared checkSoapDepth counter, runs CheckSoap, and then forwards to the proxy method of the
 * same name. CheckSoap and TryAgain call each other when a login is refused or fails, and the
 * counter ends this loop by throwing WebModuleClientException once more than ten checks are
 * nested.
 */
using System;
using SyviNia.Analyzer.VantageWebModule;
using static SyviNia.Library.Sizing;
using System.Diagnostics;
using System.Threading;

namespace SyviNia.Analyzer.Classes
{
    /// <summary>
    /// Provides a class that exposes the API of the VantageWebModule.Service class through the WebModuleClient
    /// class in such a way that recursive calls are automatically compensated for.
    /// </summary>
    public class WebModuleServiceInterface
    {
        /// <summary>
        /// Counts the CheckSoap calls nested in the current check chain; the public methods reset
        /// it before each call.
        /// </summary>
        private int checkSoapDepth;
        private WebModuleClient client;
        /// <summary>
        /// Stays null until BuildSoap runs with a client present; ClearSoap disposes it and sets it
        /// back to null.
        /// </summary>
        private Service soap;

        public WebModuleServiceInterface(WebModuleClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Makes no service call, so a true result says nothing about whether the login is still
        /// valid.
        /// </summary>
        public bool IsAvailable()
        {
            return client != null && soap != null;
        }

        public void ClearSoap()
        {
            if (soap != null)
            {
                soap.Dispose();
                soap = null;
            }
        }

        /// <summary>
        /// Does nothing when there is no client or a proxy already exists, so repeated calls keep
        /// the same proxy.
        /// </summary>
        public void BuildSoap()
        {
            if (client != null && soap == null)
                soap = client.BuildSoap();
        }

        /// <summary>
        /// Makes sure the proxy is usable before a public call forwards to it, cycling the
        /// connection through TryAgain until VerifyLogin succeeds or the depth limit is reached.
        /// </summary>
        private void CheckSoap()
        {
            #region "Get name of calling method"

            string caller = "(unknown)";
            try
            {
                // Frame 0 is CheckSoap itself, so the loop skips the CheckSoap frames in a row.
                // The name logged is then the public method that started the check, or TryAgain
                // for a check nested through it. Any failure here leaves the name as (unknown).
                StackTrace trace = new StackTrace(0, false);
                int frameOffset = 0;
                while (frameOffset < trace.FrameCount && trace.GetFrame(frameOffset).GetMethod().Name == "CheckSoap")
                    frameOffset++;
                if (frameOffset < trace.FrameCount)
                    caller = trace.GetFrame(frameOffset).GetMethod().Name;
            }
            catch { }

            #endregion

            // Example: a public call sets the counter to 0 and this step makes it 1. Each refused
            // login goes through TryAgain into a new CheckSoap, so the eleventh nested check sees
            // 11 and gives up.
            checkSoapDepth++;
            if (checkSoapDepth > 10)
            {
                try
                {
                    client.Disconnect();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("(From {0}) Web client error while disconnecting: {1}", caller, ex));
                }

                // The counter is zeroed before the throw because this frame's finally block is
                // never reached; the decrements in the outer frames then stop at 0.
                checkSoapDepth = 0;
                throw new WebModuleClientException(client, string.Format("(From {0}) SOAP check method exceeded maximum stack depth. Service is inaccessible.", caller));
            }

            try
            {
                BuildSoap();
                // While the client reports that it is connecting, the check stops after building
                // the proxy and skips login verification.
                if (client.Connecting)
                    return;


                try
                {
                    if (soap.VerifyLogin())
                    {
                        checkSoapDepth = 0;
                        return;
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("(From {0}) Login was not verified by service. Cycling connection.", caller));
                        TryAgain(caller);
                    }
                }
                catch (WebModuleClientException)
                {
                    // A WebModuleClientException, including a depth-limit one from the nested
                    // check after a refused login, is rethrown without starting another reconnect
                    // cycle.
                    throw;
                }
                catch (Exception xe)
                {
                    // Any other failure of the VerifyLogin call is logged and handled the same way
                    // as a refused login.
                    Trace.WriteLine("VerifyLogin exception: " + xe.ToString());
                    Trace.WriteLine(string.Format("(From {0}) SOAP call generated error. Cycling connection.", caller));
                    TryAgain(caller);
                }
            }
            finally
            {
                if (checkSoapDepth > 0)
                    checkSoapDepth--;
            }
        }

        /// <summary>
        /// Disconnects and reconnects the client, then re-enters CheckSoap whether or not the
        /// reconnect worked; only the depth counter limits this recursion.
        /// </summary>
        private void TryAgain(string caller)
        {
            try
            {
                client.Disconnect();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("(From {0}) Web client error while disconnecting: {1}", caller, ex));
            }

            try
            {
                client.Connect();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("(From {0}) Web client error while connecting: {1}", caller, ex));
            }

            // The test cycles++ < 10 allows up to ten more Connect calls, each after a 2 second
            // sleep, so one TryAgain can wait about 20 seconds. Unlike the first attempt,
            // exceptions from these calls are not caught.
            int cycles = 0;
            while (!client.Connected && cycles++ < 10)
            {
                Trace.WriteLine(string.Format("(From {0}) Web client was not connected after cycle. Trying again in 2 seconds", caller));
                Thread.Sleep(2000);
                client.Connect();
            }

            if (!client.Connected)
                Trace.WriteLine(string.Format("(From {0}) Failed to reconnect to web service. Service is inaccessible.", caller));

            // The nested check raises the counter again, so repeated failures end in the
            // depth-limit exception.
            CheckSoap();
        }

        /// <summary>
        /// Zeroing the counter first gives each public call a fresh depth budget.
        /// </summary>
        public int ModuleServiceVersion()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.ModuleServiceVersion();
        }

        public string ModuleBuild()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.ModuleBuild();
        }

        public string ModuleRegistrationStatus()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.ModuleRegistrationStatus();
        }

        public bool Login(string username, string password, out string error)
        {
            checkSoapDepth = 0;
            CheckSoap();
            // Sends the local machine name and user name with the login as a comment of the form
            // Computer="...", UserName="...".
            string comment = @"Computer=""" + Environment.MachineName + @""", UserName=""" + Environment.UserName + @"""";
            return soap.Login(username, password, comment, out error);
        }

        public bool Heartbeat()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.Heartbeat();
        }

        /// <summary>
        /// CheckSoap has already called the proxy's VerifyLogin once, so this is a second call, and
        /// its result is the one returned.
        /// </summary>
        public bool VerifyLogin()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.VerifyLogin();
        }

        public string WhoAmI()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.WhoAmI();
        }

        public void UploadOrganization(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadOrganization(ticket);
        }

        public void DownloadOrganization(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.DownloadOrganization(ticket);
        }

        public void UploadPermissions(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadPermissions(ticket);
        }

        public void DownloadPermissions(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.DownloadPermissions(ticket);
        }

        public void UploadAliases(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadAliases(ticket);
        }

        public void UploadProfiles(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadProfiles(ticket);
        }

        public void UploadTemplates(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadTemplates(ticket);
        }

        public void UploadCDN(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadCDN(ticket);
        }

        public void UploadJunk(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadJunk(ticket);
        }

        public void UploadRoles(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadRoles(ticket);
        }

        public Guid CreateReport(string title, ReportType type, Access access, string attribution, Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.CreateReport(title, type, access, attribution, ticket);
        }

        public Guid CreateStorage(string name, string[] schemaNames, DateTime rangeStart, DateTime rangeEnd, Access access, string attribution, Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.CreateStorage(name, schemaNames, rangeStart, rangeEnd, access, attribution, ticket);
        }

        public TransferMechanism GetTransferMechanism()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.GetTransferMechanism();
        }

        public Guid TransferOpen(TransferDirection direction)
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.TransferOpen(direction);
        }

        public void TransferClose(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.TransferClose(ticket);
        }

        public byte[] TransferRead(Guid ticket)
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.TransferRead(ticket);
        }

        public void TransferWrite(Guid ticket, byte[] data)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.TransferWrite(ticket, data);
        }

        public int GetTransferDataPort()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.GetTransferDataPort();
        }

        public string GetTransferSharePath()
        {
            checkSoapDepth = 0;
            CheckSoap();
            return soap.GetTransferSharePath();
        }

        public void PurgeAnalyses(DateTime purgeLimit)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.PurgeAnalyses(purgeLimit);
        }

        public void PurgeStorages(DateTime purgeLimit)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.PurgeStorages(purgeLimit);
        }

        public void PurgeReports(DateTime purgeLimit)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.PurgeReports(purgeLimit);
        }

        public void UploadSizeUnit(SizeUnits unit)
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.UploadSizeUnit(unit);
        }

        /// <summary>
        /// The proxy's CommitAll runs only if CheckSoap returns normally; a depth-limit exception
        /// stops the call before it reaches the proxy.
        /// </summary>
        public void CommitAll()
        {
            checkSoapDepth = 0;
            CheckSoap();
            soap.CommitAll();
        }
    }
}
