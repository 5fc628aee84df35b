using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using SyviNia.Common.Queries;
using SyviNia.Loader;
using SyviNia.Loader.Formats;
using SyviNia.Loader.Formats.Schemas;
using SyviNia.Loader.Inputs;
using Xunit;

namespace SyviNia.Tests.Loader
{
    /// <summary>
    /// Logs go through the Loader's own path: input -> Detection -> format -> records.
    /// </summary>
    public class LoaderTests
    {
        private static readonly string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Loader", "Data");

        private static InputFile FileInput(string vendor, string name)
        {
            InputContainer folder = new InputContainer();
            folder.Path = DataFolder;
            folder.Group = vendor;
            InputFile input = new InputFile();
            input.InputName = name;
            input.Group = vendor;
            folder.Inputs.Add(input);
            return input;
        }

        /// <summary>Opens the format on the input and returns a copy of every record it gives.</summary>
        private static List<BaseSchema> Load(Format format, Input input)
        {
            format.ConnectionString = input.GetConnectionString();
            List<BaseSchema> records = new List<BaseSchema>();
            Assert.True(format.Open(), string.Join("; ", format.Issues.Select(i => i.Message)));
            try
            {
                while (format.More())
                    if (format.FoundHit())
                        records.Add((BaseSchema)((BaseSchema)format.Current).MemberwiseClone());
            }
            finally
            {
                format.Close();
            }
            return records;
        }

        private static List<BaseSchema> DetectAndLoad(Input input, Type expectedFormat)
        {
            FormatInfo info = Detection.Detect(input);
            Assert.NotNull(info);
            Assert.Equal(expectedFormat, info.FormatType);
            return Load(info.Create(), input);
        }

        [Fact]
        public void IisW3CLogIsDetectedAndParsed()
        {
            List<BaseSchema> records = DetectAndLoad(FileInput("Microsoft IIS", "iis_w3c.log"), typeof(MSIISW3CFormat));

            Assert.Equal(2, records.Count);
            MSIISW3CSchema first = (MSIISW3CSchema)records[0];
            Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 1), first.DateTime);
            Assert.Equal(IPAddress.Parse("192.168.1.20"), first.ClientIP);
            Assert.Equal("alice", first.User);
            Assert.Equal("GET", first.HttpMethod);
            Assert.Equal(200, first.StatusCode);
            Assert.Equal(5120 + 310, first.Size);
            Assert.Equal(TimeSpan.FromMilliseconds(125), first.TimeTaken);
            Assert.Equal(new IPEndPoint(IPAddress.Parse("10.0.0.5"), 80), first.ServerIPPort);
            Assert.Contains("/index.html", first.Site.ToString());

            MSIISW3CSchema second = (MSIISW3CSchema)records[1];
            Assert.Equal(302, second.StatusCode);
            Assert.Equal(443, second.ServerIPPort.Port);
            Assert.StartsWith("https", second.Site.ToString());
        }

        [Fact]
        public void SquidAccessLogIsDetectedAndParsed()
        {
            List<BaseSchema> records = DetectAndLoad(FileInput("Squid Proxy", "squid_access.log"), typeof(SquidNativeLogFormat));

            Assert.Equal(2, records.Count);
            SquidNativeFormatSchema first = (SquidNativeFormatSchema)records[0];
            Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(1709633701.25), first.DateTime);
            Assert.Equal(3021, first.Size);
            Assert.Equal("bob", first.User);
            Assert.Contains("www.example.com/page.html", first.Site.ToString());
        }

        [Fact]
        public void NcsaCommonLogIsParsedAndABadLineBecomesAnIssue()
        {
            InputFile input = FileInput("NCSA", "ncsa_common.log");
            FormatInfo info = Detection.Detect(input);
            Assert.Equal(typeof(NCSACommonLogFormat), info.FormatType);

            Format format = info.Create();
            List<BaseSchema> records = Load(format, input);

            Assert.Equal(2, records.Count);
            NCSACommonLogFormatSchema first = (NCSACommonLogFormatSchema)records[0];
            Assert.Equal(IPAddress.Parse("192.168.1.20"), first.SourceIP);
            Assert.Equal("alice", first.User);
            Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 1), first.DateTime);
            Assert.Equal(TimeSpan.FromHours(1), first.TimeOffset);
            Assert.Equal("GET", first.HttpMethod);
            Assert.Contains("/docs/index.html", first.Site.ToString());
            Assert.Equal(200, first.StatusCode);
            Assert.Equal(2326, first.Size);
            Assert.Equal(404, ((NCSACommonLogFormatSchema)records[1]).StatusCode);

            Issue issue = Assert.Single(format.Issues);
            Assert.Equal("192.168.1.99 - - [yesterday] \"GET / HTTP/1.1\" 200 10", issue.Data);
            Assert.Equal("Invalid Value for DateTime", issue.Message);
        }

        [Fact]
        public void CiscoAsaSyslogIsDetectedAndParsed()
        {
            List<BaseSchema> records = DetectAndLoad(FileInput("Cisco Firewall", "cisco_asa.log"), typeof(CiscoFirewall));

            Assert.Equal(2, records.Count);
            Cisco302013Schema built = Assert.IsType<Cisco302013Schema>(records[0]);
            Assert.Equal("302013", built.Mnemonic);
            Assert.Equal(IPAddress.Parse("93.184.216.34"), built.DestinationIP);
            Assert.Equal(80, built.DestinationPort);
            Assert.Equal(IPAddress.Parse("192.168.1.20"), built.SourceIP);
            Assert.Equal(51000, built.SourcePort);
            Assert.Equal(5, built.DateTime.Day);

            Cisco106023Schema denied = Assert.IsType<Cisco106023Schema>(records[1]);
            Assert.Equal("outside_access_in", denied.ACL);
        }

        [Fact]
        public void FortinetKeyValueLineIsParsed()
        {
            List<BaseSchema> records = DetectAndLoad(FileInput("Fortinet", "fortinet_traffic.log"), typeof(FortinetSyslogFormat));

            FortinetTrafficSchema traffic = Assert.IsType<FortinetTrafficSchema>(Assert.Single(records));
            Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 1), traffic.DateTime);
            Assert.Equal(new IPEndPoint(IPAddress.Parse("192.168.1.20"), 51000), traffic.SourceIPPort);
            Assert.Equal(new IPEndPoint(IPAddress.Parse("93.184.216.34"), 443), traffic.DestinationIPPort);
            Assert.Equal("alice", traffic.User);
            Assert.Equal("HTTPS", traffic.Service);
            Assert.Equal("accept", traffic.Action);
            Assert.Equal(1200, traffic.BytesSent);
            Assert.Equal(5400, traffic.BytesReceived);
        }

        [Fact]
        public void ZipEntriesBecomeInputsThatLoad()
        {
            InputContainer folder = new InputContainer();
            folder.Path = DataFolder;
            folder.Group = "Squid Proxy";
            InputZipContainer zip = new InputZipContainer();
            zip.Path = "logs.zip";
            zip.Group = "Squid Proxy";
            folder.Inputs.Add(zip);

            zip.AddInputs();

            Input entry = Assert.Single(zip.Inputs.Cast<Input>());
            Assert.Equal("squid/access.log", entry.InputName);
            Assert.Equal(2, DetectAndLoad(entry, typeof(SquidNativeLogFormat)).Count);
        }

        [Fact]
        public void TarEntriesBecomeInputsThatLoad()
        {
            InputContainer folder = new InputContainer();
            folder.Path = DataFolder;
            folder.Group = "NCSA";
            InputTarContainer tar = new InputTarContainer();
            tar.Path = "logs.tar";
            tar.Group = "NCSA";
            folder.Inputs.Add(tar);

            tar.AddInputs();

            Input entry = Assert.Single(tar.Inputs.Cast<Input>());
            Assert.Equal("web/access.log", entry.InputName);
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NCSACommonLogFormat)).Create(), entry);
            Assert.Equal(2, records.Count);
            Assert.Equal("alice", ((NCSACommonLogFormatSchema)records[0]).User);
        }

        [Fact]
        public void UpdateMeasuresAFileAndAnUnreadableEventLogOnlyMarksItsInput()
        {
            InputFile log = FileInput("NCSA", "ncsa_common.log");
            log.Update();
            Assert.Equal(new FileInfo(Path.Combine(DataFolder, "ncsa_common.log")).Length, log.Size);
            Assert.Empty(log.Issues);

            InputFile evtx = FileInput("Microsoft Windows Events", "missing.evtx");
            evtx.Update();
            Assert.Equal(0, evtx.Size);
        }

        [Fact]
        public void UpdateOfAFolderThatIsGoneReportsItNotFound()
        {
            InputContainer folder = new InputContainer();
            folder.Path = Path.Combine(DataFolder, "gone");
            folder.Update();
            Assert.Equal("Folder not found", Assert.Single(folder.Issues).Message);
        }

        [Fact]
        public void EventLogsThatCannotBeReadHereEndInTheirOwnIssues()
        {
            // The event log reader types are missing here (not Windows): each input and format
            // still loads, and opening it ends in its own fatal issue instead of an exception.
            InputFile evtx = FileInput("Microsoft Windows Events", "system.evtx");
            Format format = Detection.Detect(evtx).Create();
            format.ConnectionString = evtx.GetConnectionString();
            Assert.False(format.Open());
            format.Close();
            Assert.StartsWith("Error opening reader to log.", Assert.Single(format.Issues).Message);

            WindowsEventFormat2 session = new WindowsEventFormat2();
            Assert.False(session.Open());
            session.Close();
            Assert.StartsWith("Session creation failed.", Assert.Single(session.Issues).Message);

            InputEventPCContainer computer = new InputEventPCContainer();
            computer.InputName = "127.0.0.1";
            computer.AddInputs();
            Assert.StartsWith("Error while updating inputs:", Assert.Single(computer.Issues).Message);
        }

        /// <summary>
        /// A WMI event query whose record number was filled in by an earlier run gets the new
        /// position in place of that number only, not in every place the number's digits occur.
        /// The WMI reader itself cannot run here, so only the rewritten query is read.
        /// </summary>
        [Fact]
        public void ReopenedWmiEventQueryGetsTheNewPositionOnlyAtItsEnd()
        {
            WindowsEventFormat format = new WindowsEventFormat();
            format.ConnectionString = @"\\127.0.0.1\root\cimv2";
            format.Query = "SELECT * FROM Win32_NTLogEvent WHERE LogFile = 'System' AND TimeGenerated > '20091030' AND RecordNumber > 0";
            format.Position = 7;
            Record.Exception(() => format.Open());
            format.Close();
            Assert.Equal("SELECT * FROM Win32_NTLogEvent WHERE LogFile = 'System' AND TimeGenerated > '20091030' AND RecordNumber > 7",
                typeof(WindowsEventFormat).GetField("query", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(format));
        }

        /// <summary>
        /// An FTP folder on a pyftpdlib server started here on 127.0.0.1 (Debian python3-pyftpdlib):
        /// its log is listed, measured (an import skips inputs of size 0) and parsed.
        /// </summary>
        [Fact]
        public void FtpFolderIsListedMeasuredAndParsed()
        {
            string root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "logs"));
            File.Copy(Path.Combine(DataFolder, "squid_access.log"), Path.Combine(root, "logs", "squid_access.log"));
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            System.Diagnostics.Process server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d " + root + " -u user -P pass") { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                for (int i = 0; i < 100 && !server.HasExited; i++)
                {
                    try { using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) break; }
                    catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
                }

                InputOnlineContainer ftp = new InputOnlineContainer();
                ftp.ConnectionType = "ftp://";
                ftp.Path = "127.0.0.1/logs";
                ftp.Port = port;
                ftp.Username = "user";
                ftp.Password = "pass";
                ftp.Group = "Squid Proxy";
                ftp.Mask = "*";
                ftp.AddInputs();
                Assert.Empty(ftp.Issues);
                Input log = Assert.Single(ftp.Inputs.Cast<Input>());
                Assert.Equal("ftp://user:pass@127.0.0.1:" + port + "/logs/squid_access.log", log.GetConnectionString());

                log.Update();
                Assert.Equal(new FileInfo(Path.Combine(DataFolder, "squid_access.log")).Length, log.Size);
                Assert.Equal(2, DetectAndLoad(log, typeof(SquidNativeLogFormat)).Count);
            }
            finally
            {
                if (!server.HasExited)
                    server.Kill();
                server.WaitForExit(5000);
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Only the file mask of an FTP sub-folder is edited in its panel: the commit counts that
        /// as a change and resets the folder's inputs, so they are read again under the new mask.
        /// </summary>
        [Fact]
        public void OnlineSubFolderPanelWithOnlyANewMaskResetsItsInputs()
        {
            InputOnlineContainer ftp = new InputOnlineContainer();
            ftp.ConnectionType = "ftp://";
            ftp.Path = "127.0.0.1/logs";
            InputOnlineContainer sub = new InputOnlineContainer();
            sub.Path = "squid";
            sub.Mask = "*.log";
            ftp.Inputs.Add(sub);
            InputFile log = new InputFile();
            log.InputName = "access.log";
            log.Position = 500;
            sub.Inputs.Add(log);

            using (SyviNia.Loader.Display.ParentForm form = sub.Form())
            {
                SyviNia.Tests.Analyzer.Modal.Find<System.Windows.Forms.TextBox>(form, "maskTextBox").Text = "access*";
                Assert.True(form.Commit());
            }
            Assert.Equal("access*", sub.Mask);
            Assert.Equal(0, log.Position);
        }

        /// <summary>
        /// The file mask of an FTP sub-folder that has one is cleared in its panel: the panel
        /// refuses it as an invalid mask and offers "*", so no empty mask reaches the commit.
        /// </summary>
        [Fact]
        public void OnlineSubFolderPanelRefusesAClearedMask()
        {
            InputOnlineContainer ftp = new InputOnlineContainer();
            ftp.ConnectionType = "ftp://";
            ftp.Path = "127.0.0.1/logs";
            InputOnlineContainer sub = new InputOnlineContainer();
            sub.Path = "squid";
            sub.Mask = "*.log";
            ftp.Inputs.Add(sub);

            using (SyviNia.Loader.Display.ParentForm form = sub.Form())
            {
                System.Windows.Forms.TextBox mask = SyviNia.Tests.Analyzer.Modal.Find<System.Windows.Forms.TextBox>(form, "maskTextBox");
                mask.Text = "";
                bool valid = true;
                List<string> shown = SyviNia.Tests.Analyzer.Modal.Answer(() => valid = form.Validation());
                Assert.False(valid);
                Assert.Equal(new[] { "Error: Invalid filemask" }, shown);
                Assert.Equal("*", mask.Text);
            }
            Assert.Equal("*.log", sub.Mask);
        }

        [Fact]
        public void IbmHttpServerLineIsReadColumnByColumn()
        {
            // LogFormat "%h %l %u %t %D \"%r\" %s %b": the duration in microseconds comes before the request.
            List<BaseSchema> records = Load(Info.GetInfo(typeof(AccessLog)).Create(), FileInput("Apache", "ibm_ihs.log"));

            IBMIHSSchema line = Assert.IsType<IBMIHSSchema>(Assert.Single(records));
            Assert.Equal("GET", line.HttpMethod);
            Assert.Contains("/index.html", line.Site.ToString());
            Assert.Equal(200, line.StatusCode);
            Assert.Equal(6062, line.Size);
            Assert.Equal(TimeSpan.FromTicks(1408040), line.Duration);
            Assert.Equal(TimeSpan.FromHours(1), line.TimeOffset);
        }

        [Fact]
        public void BorderManagerExtendedLineIsReadPastItsStatusColumn()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(BorderManagerExtended)).Create(), FileInput("Novell BorderManager", "bordermanager_extended.log"));

            NovellBorderManagerExtendedSchema line = Assert.IsType<NovellBorderManagerExtendedSchema>(Assert.Single(records));
            Assert.Equal(IPAddress.Parse("192.168.1.20"), line.SourceIP);
            Assert.Equal("GET", line.Method);
            Assert.Contains("www.example.com/some/path", line.Site.ToString());
            Assert.Equal("HTTP/1.0", line.HttpVersion);
            Assert.Equal("Mozilla/1.0 (X11)", line.UserAgent);
        }

        [Fact]
        public void IronPortTrafficMonitorReadsASingleDigitDay()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(IronPortTrafficMonitorLogs)).Create(), FileInput("IronPort", "ironport_traffic.log"));

            IronPortTrafficMonitorLogSchema record = Assert.IsType<IronPortTrafficMonitorLogSchema>(Assert.Single(records));
            Assert.Equal(new DateTime(2015, 1, 5, 10, 0, 0), record.DateTime);
        }

        [Fact]
        public void IPCopReadsAPacketLineWithoutAPrefix()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(IPCop)).Create(), FileInput("IPCop", "ipcop.log"));

            IPCopSchema packet = Assert.IsType<IPCopSchema>(Assert.Single(records));
            Assert.Equal(new IPEndPoint(IPAddress.Parse("192.168.1.20"), 51000), packet.SourceIPPort);
            Assert.Equal("54321", packet.PacketID);
            Assert.Equal("DF", packet.FragmentFlag);
        }

        [Fact]
        public void CheckPointLineDoesNotKeepThePreviousLinesUser()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(Firewall1NormalFormat)).Create(), FileInput("Check Point", "checkpoint_fw1.log"));

            Assert.Equal(2, records.Count);
            Assert.Equal("alice", ((CheckPointFWSchema)records[0]).User);
            Assert.Equal("", ((CheckPointFWSchema)records[1]).User);
        }

        [Fact]
        public void CheckPointCustomLineWithAnEmptyOrDashNumIsReadAsZero()
        {
            Firewall1CustomFormat format = new Firewall1CustomFormat();
            format.LoaderSetup = true;
            format.QuoteEncaped = false;
            format.FieldCount = 2;
            format.AllLocations[Array.IndexOf(format.AllFields, "num")] = 0;
            format.AllLocations[Array.IndexOf(format.AllFields, "action")] = 1;
            List<BaseSchema> records = Load(format, FileInput("Check Point", "checkpoint_custom.log"));

            Assert.Empty(format.Issues);
            Assert.Equal(new[] { 1, 0, 0 }, records.Select(r => ((CheckPointFWSchema)r).Num));
            Assert.Equal("drop", ((CheckPointFWSchema)records[1]).Action);
        }

        /// <summary>
        /// Reads one line as the Check Point custom set-up's test does (Open, then TryParse), with
        /// the named fields mapped to the columns in order; null when the line is rejected.
        /// </summary>
        private static CheckPointFWSchema ReadCheckPointCustomLine(string line, params string[] fields)
        {
            Firewall1CustomFormat format = new Firewall1CustomFormat();
            format.LoaderSetup = true;
            format.QuoteEncaped = false;
            format.FieldCount = fields.Length;
            for (int i = 0; i < fields.Length; i++)
                format.AllLocations[Array.IndexOf(format.AllFields, fields[i])] = i;
            format.Open();
            return format.TryParse(line) ? (CheckPointFWSchema)format.Current : null;
        }

        [Fact]
        public void CheckPointCustomLineWithASplitIkeValueKeepsTheResourceAndTheColumnsAfterIt()
        {
            CheckPointFWSchema record = ReadCheckPointCustomLine("Main Mode;completion;www.example.com;http;alice", "ike", "resource", "service", "user");

            Assert.Equal("Main Mode. completion", record.IKE);
            Assert.Equal("http", record.Service);
            Assert.Equal("alice", record.User);
        }

        [Fact]
        public void CheckPointCustomInformationTakesOnlyTheColumnsTheOtherRepairsLeft()
        {
            CheckPointFWSchema resource = ReadCheckPointCustomLine("www.example.com/a;b;echo request;http;alice", "resource", "information", "service", "user");
            Assert.Equal("echo request", resource.Information);
            Assert.Equal("http", resource.Service);
            Assert.Equal("alice", resource.User);

            CheckPointFWSchema ike = ReadCheckPointCustomLine("Main Mode;completion;echo;request;http;alice", "ike", "information", "service", "user");
            Assert.Equal("echo;request", ike.Information);
            Assert.Equal("http", ike.Service);
            Assert.Equal("alice", ike.User);
        }

        [Fact]
        public void CheckPointCustomInformationWithADelimiterIsRepairedWithoutIkeOrResource()
        {
            CheckPointFWSchema record = ReadCheckPointCustomLine("echo;request;http;alice", "information", "service", "user");

            Assert.NotNull(record);
            Assert.Equal("echo;request", record.Information);
            Assert.Equal("alice", record.User);
        }

        [Fact]
        public void ServUTransferOfAFileOver2GBKeepsItsSize()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(ServUFTPServer)).Create(), FileInput("Serv-U", "servu.log"));

            ServUSchema sent = Assert.IsType<ServUSchema>(Assert.Single(records));
            Assert.Equal("alice", sent.User);
            Assert.Equal(3000000000L, sent.Size);
        }

        [Fact]
        public void UntangleUserFallbackKeepsOneClientOnDifferentPortsInOneGroup()
        {
            SummaryInfo user = Summaries.Get(typeof(UntangleSchema)).Keys.Single(k => k.Description == "A combination of Username and Source IP)");
            QueryEngine engine = new QueryEngine(typeof(UntangleSchema));
            engine.Queries.Add(new QueryDefinition(typeof(UntangleSchema), new[] { user.ToColumn(), new Column(Column.All, "Hits", Aggregate.Count) }));
            engine.Execute(new List<UntangleSchema>
            {
                new UntangleSchema { CClient = new IPEndPoint(IPAddress.Parse("192.168.1.20"), 50001) },
                new UntangleSchema { CClient = new IPEndPoint(IPAddress.Parse("192.168.1.20"), 50002) },
            }.GetEnumerator());
            QueryDataTable result = engine.GetResults()[0];
            engine.Close();

            Assert.Equal(1, result.Rows.Count);
        }

        [Fact]
        public void NetscalerSslVpnRequestLineIsParsed()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NetscalerSyslogFormat)).Create(), FileInput("Citrix", "netscaler_syslog.log"));

            NetscalerSyslogHTTPSchema request = Assert.IsType<NetscalerSyslogHTTPSchema>(Assert.Single(records));
            Assert.Equal(new DateTime(2012, 2, 13, 11, 16, 24), request.DateTime);
            Assert.Equal("alice", request.User);
            Assert.Equal("GET", request.HttpMethod);
            Assert.Contains("intranet.example.com/index.html", request.Site.ToString());
        }

        [Fact]
        public void NetscalerRequestLineAfterAConnectionLineHasItsOwnTime()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NetscalerSyslogFormat)).Create(), FileInput("Citrix", "netscaler_tcpconnstat_http.log"));

            Assert.Equal(2, records.Count);
            Assert.Equal(new DateTime(2012, 2, 13, 9, 0, 0), records[0].DateTime);
            Assert.Equal(new DateTime(2012, 2, 13, 11, 16, 24), Assert.IsType<NetscalerSyslogHTTPSchema>(records[1]).DateTime);
        }

        [Fact]
        public void NetscalerFirewallAlertsAfterAConnectionLineHaveTheirOwnTime()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NetscalerSyslogFormat)).Create(), FileInput("Citrix", "netscaler_tcpconnstat_appfw.log"));

            Assert.Equal(3, records.Count);
            Assert.Equal(new DateTime(2012, 2, 13, 11, 20, 0), Assert.IsType<NetscalerSyslogAPPFWDSchema>(records[1]).DateTime);
            Assert.Equal(new DateTime(2012, 2, 13, 11, 21, 0), Assert.IsType<NetscalerSyslogAPPFWDSchema>(records[2]).DateTime);
        }

        [Fact]
        public void JuniperSAVpnSessionWithANonNumericPortIsKept()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(JuniperSASeriesFormat)).Create(), FileInput("Juniper", "juniper_sa_vpn.log"));

            Assert.Equal(2, records.Count);
            JuniperSASeriesVPNSessionSchema session = Assert.IsType<JuniperSASeriesVPNSessionSchema>(records[0]);
            Assert.Equal(new DateTime(2012, 3, 4, 10, 0, 0), session.DateTime);
            Assert.Equal(0, session.Port);
            Assert.Equal(150, session.Size);
            Assert.Equal(15, Assert.IsType<JuniperSASeriesVPNSessionSchema>(records[1]).Size);
        }

        [Fact]
        public void NetbankAmountsKeepTheirCents()
        {
            List<BaseSchema> records = Load(new NetbankFormat(), FileInput("Netbank", "netbank.csv"));

            Assert.Equal(2, records.Count);
            Assert.Equal(123456.78, ((NetbankSchema)records[0]).Credit);
            Assert.Equal(223456.68, ((NetbankSchema)records[1]).Balance);
        }

        [Fact]
        public void WatchguardSmtpProxyKeepsSenderAndRecipients()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(WatchguardXmlFormat)).Create(), FileInput("Watchguard", "watchguard_smtp.xml"));

            WatchguardProxySMTPReqSchema request = Assert.IsType<WatchguardProxySMTPReqSchema>(Assert.Single(records));
            Assert.Equal("alice@example.com", request.Sender);
            Assert.Equal("bob@example.com", request.Recipients);
        }

        [Fact]
        public void NetScreenDurationIsReadInSeconds()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NetScreen10Format)).Create(), FileInput("NetScreen", "netscreen10_traffic.log"));

            NetScreen10Schema traffic = Assert.IsType<NetScreen10Schema>(Assert.Single(records));
            Assert.Equal(TimeSpan.FromSeconds(30), traffic.Duration);
        }

        [Fact]
        public void NetScreen208SessionIdAboveInt32MaxValueIsKept()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(NetScreen208Format)).Create(), FileInput("NetScreen", "netscreen208_traffic.log"));

            NetScreen208Schema traffic = Assert.IsType<NetScreen208Schema>(Assert.Single(records));
            Assert.Equal(3391536697L, traffic.SessionID);
        }

        [Fact]
        public void StoneGateCopyToCopiesTheServiceHelperAndTheNetworkFields()
        {
            StoneGateSchema source = new StoneGateSchema();
            source.SrvHelpID = "FTP";
            source.SourceIPPort = new IPEndPoint(IPAddress.Parse("192.168.1.20"), 51000);
            source.Size = 1200;
            StoneGateSchema destination = new StoneGateSchema();
            destination.SrvHelpID = "SSH";

            source.CopyTo(destination);

            Assert.Equal("FTP", destination.SrvHelpID);
            Assert.Equal(source.SourceIPPort, destination.SourceIPPort);
            Assert.Equal(1200, destination.Size);
        }

        [Fact]
        public void SquidNativeLineWithAHostNameAndASpacedUserIsReadWhole()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(SquidNativeLogFormat)).Create(), FileInput("Squid Proxy", "squid_native_names.log"));

            Assert.Equal(2, records.Count);
            SquidNativeFormatSchema named = (SquidNativeFormatSchema)records[1];
            Assert.Equal("client.example.net", named.RemoteHostName);
            Assert.Equal(IPAddress.Any, named.RemoteHostIP);
            Assert.Equal("John Smith", named.User);
            Assert.Equal("http://www.example.com/a.html", named.Site.ToString());
        }

        [Fact]
        public void ServgateVirusLinesWithAnEmptyQuotedValueOrATrailingEmptyKeyAreRead()
        {
            ServgateVirus format = (ServgateVirus)Info.GetInfo(typeof(ServgateVirus)).Create();
            List<BaseSchema> records = Load(format, FileInput("ServGate", "servgate_virus.log"));

            Assert.Empty(format.Issues);
            Assert.Equal(2, records.Count);
            ServgateVirusSchema first = (ServgateVirusSchema)records[0];
            Assert.Equal("", first.Recipient);
            Assert.Equal("Hello, world", first.Subject);
            Assert.Equal("EICAR", first.VirusName);
            Assert.Equal(3, first.LogCategory);
            Assert.Equal("alice@example.com", ((ServgateVirusSchema)records[1]).Recipient);
        }

        [Fact]
        public void SmoothWallFirewallLineDoesNotKeepThePreviousLinesFlags()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(SmoothWallFirewall)).Create(), FileInput("SmoothWall", "smoothwall_firewall.log"));

            Assert.Equal(2, records.Count);
            Assert.True(((SmoothWallFirewallSchema)records[0]).SynFlag);
            SmoothWallFirewallSchema udp = (SmoothWallFirewallSchema)records[1];
            Assert.False(udp.SynFlag);
            Assert.False(udp.DontFragmentFlag);
            Assert.Equal(0, udp.RecieveWindow);
            Assert.Equal("", udp.MAC);
            Assert.Equal(76, udp.Size);
        }

        [Fact]
        public void SuperLuminSiteIsBuiltFromTheSplitUriColumns()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(SuperLuminFormat)).Create(), FileInput("SuperLumin", "superlumin_w3c.log"));

            SuperLuminSchema line = Assert.IsType<SuperLuminSchema>(Assert.Single(records));
            Assert.Equal("http://www.example.com:8080/docs/page.html?q=1", line.Site.ToString());
        }

        [Fact]
        public void BlueCoatCustomLineIsReadWithItsDateAndTime()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(BlueCoatProxySGCustomFormat)).Create(), FileInput("BlueCoat", "bluecoat_custom.log"));

            BlueCoatProxySGCustomSchema line = Assert.IsType<BlueCoatProxySGCustomSchema>(Assert.Single(records));
            Assert.Equal(new DateTime(2024, 3, 5, 10, 15, 1), line.DateTime);
            Assert.Equal("News/Media", line.Category);
        }

        [Fact]
        public void TrendMicroImssMessagesKeepTheirOwnOffsetMessageIdAndRecipient()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(TrendMicroIMSS)).Create(), FileInput("Trend Micro", "trendmicro_imss.log"));

            Assert.Equal(2, records.Count);
            TrendMicroIMSSSchema first = (TrendMicroIMSSSchema)records[0];
            Assert.Equal(TimeSpan.FromHours(8), first.TimeOffset);
            Assert.Equal("<m1@example.com>", first.MessageID);
            Assert.Equal("bob@example.com", first.Recipient);
            Assert.Equal("", ((TrendMicroIMSSSchema)records[1]).Recipient);
        }

        [Fact]
        public void TrendMicroIwsvaUrlThatDoesNotParseIsKeptAsAnInvalidSite()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(TrendMicroIWSVA)).Create(), FileInput("Trend Micro", "trendmicro_iwsva.log"));

            Assert.Equal(2, records.Count);
            Assert.Equal("invalid", ((TrendMicroIWSVASchema)records[0]).Site.Scheme);
            Assert.Equal("http://example..com/index.html", ((TrendMicroIWSVASchema)records[0]).Site.Resource);
            Assert.Equal("invalid", ((TrendMicroIWSVASchema)records[1]).Site.Scheme);
        }

        [Fact]
        public void TrusGuardDateIsReadDayFirst()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(AhnLabTrusGuardUTM)).Create(), FileInput("AhnLab", "ahnlab_trusguard.log"));

            Assert.Equal(new DateTime(2013, 5, 21, 0, 5, 51), Assert.Single(records).DateTime);
        }

        [Fact]
        public void WebrootRecordSplitAcrossTwoLinesIsJoined()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(WebrootFormat)).Create(), FileInput("Webroot", "webroot.csv"));

            Assert.Equal(2, records.Count);
            WebrootSchema split = (WebrootSchema)records[0];
            Assert.Equal("alice smith", split.User);
            Assert.Contains("www.example.com/index.html", split.Site.ToString());
            Assert.Equal("bob", ((WebrootSchema)records[1]).User);
        }

        [Fact]
        public void UntangleMailLineKeepsItsSmtpMessageEvent()
        {
            List<BaseSchema> records = Load(Info.GetInfo(typeof(UntangleFormat)).Create(), FileInput("Untangle", "untangle_mail.log"));

            UntangleEmailSchema mail = Assert.IsType<UntangleEmailSchema>(Assert.Single(records));
            Assert.Equal("alice@example.com", mail.Sender);
            Assert.Equal(1234, mail.SessionID);
            Assert.Equal("\"messageId\":7,\"timeStamp\":\"2024-03-05 10:15:01\"", mail.SmtpMessageEvent);
        }

        [Fact]
        public void Utf16LogPositionIsTheOffsetOfTheNextUnreadLine()
        {
            string folder = Path.Combine(Path.GetTempPath(), "utf16-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string[] lines = File.ReadAllLines(Path.Combine(DataFolder, "ncsa_common.log"));
                File.WriteAllText(Path.Combine(folder, "access.log"), lines[0] + "\n" + lines[2] + "\n", System.Text.Encoding.Unicode);
                InputContainer container = new InputContainer();
                container.Path = folder;
                InputFile input = new InputFile();
                input.InputName = "access.log";
                container.Inputs.Add(input);
                Format format = Info.GetInfo(typeof(NCSACommonLogFormat)).Create();
                format.ConnectionString = input.GetConnectionString();
                Assert.True(format.Open());
                try
                {
                    Assert.True(format.More() && format.FoundHit());
                    // Two bytes of byte order mark, then two bytes for each character of the first line and its end.
                    Assert.Equal(2 + (lines[0].Length + 1) * 2, format.Position);
                }
                finally
                {
                    format.Close();
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavedInputsSkipAnEntryWhoseTypeIsGone()
        {
            InputCollection saved = new InputCollection();
            foreach (string name in new[] { "old.log", "kept.log" })
            {
                InputFile file = new InputFile();
                file.InputName = name;
                saved.Add(file);
            }
            System.Text.StringBuilder xml = new System.Text.StringBuilder();
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(xml))
            {
                saved.Write(writer);
            }
            string text = xml.ToString();
            int first = text.IndexOf("SyviNia.Loader.Inputs.InputFile", StringComparison.Ordinal);
            text = text.Substring(0, first) + "SyviNia.Loader.Inputs.RemovedInput" + text.Substring(first + "SyviNia.Loader.Inputs.InputFile".Length);

            InputCollection read = new InputCollection();
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(text)))
            {
                reader.MoveToContent();
                read.Read(reader);
            }

            Assert.Equal("kept.log", Assert.Single(read.Cast<Input>()).InputName);
        }

        [Fact]
        public void LegacyEventLogConnectsToItsServersLog()
        {
            NtServer server = new NtServer();
            server.Path = "logserver";
            InputEventLog log = new InputEventLog();
            log.InputName = "System";
            server.Inputs.Add(log);

            Assert.True(server.Legacy);
            Assert.Equal("ntevent://logserver/System", log.GetConnectionString());
        }
    }
}
