/*
 * Represents one event log, either under an InputEventContainer or, in legacy mode, directly under
 * an NtServer. GetConnectionString chooses the connection string from that parent.
 * SetAdditionalFormatValues fills a WindowsEventFormat with the container's WQL query and WMI
 * options. Before it does so, it replaces those options with impersonating defaults when the
 * machine is local or no username is set.
 */
using System;
using System.Xml;
using SyviNia.Library;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs {
    public class InputEventLog : Input {
        public InputEventLog() { }

        public override string GetDataType() {
            return "NT";
        }

        public override string GetConnectionString() {
            // In legacy mode the log sits directly under its NtServer, and the legacy URL names the
            // log. Otherwise only the machine's WMI namespace is returned, because the query picks
            // the log.
            if (Parent is NtServer && ((NtServer) Parent).Legacy)
                return "ntevent://" + ((NtServer) Parent).Path + "/" + InputName;
            return "\\\\" + Parent.InputName + "\\root\\cimv2";
        }

        /// <summary>
        /// Only writes a trace line when enabled; it reads nothing itself.
        /// </summary>
        public override void Update() {
            if (Enabled) {
                ThreadTrace.Write("InputEventLog.Update: Updating '{0}'", GetDisplayPath());
            }
        }

        public void SetAdditionalFormatValues(Format format) {
            // A legacy log has no container; its format reads the log by name alone.
            if (!(Parent is InputEventContainer))
                return;
            ((WindowsEventFormat) format).Query = ((InputEventContainer) Parent).GetQuery(InputName);
            // For the local machine, the container drops the inherited login and gets its own
            // fresh options with impersonation and privileges enabled, so no stored credentials
            // are used.
            if (Parent.InputName.ToLower() == Environment.MachineName.ToLower()) {
                ((InputEventContainer) Parent).UseInheritedLogin = false;
                ((InputEventContainer) Parent).Options = new System.Management.ConnectionOptions();
                ((InputEventContainer) Parent).Options.Impersonation = System.Management.ImpersonationLevel.Impersonate;
                ((InputEventContainer) Parent).Options.EnablePrivileges = true;
            }
            else if ((((InputEventContainer) Parent).Options.Username == null) ||
                     (((InputEventContainer) Parent).Options.Username == "")) {
                // Reached for a remote machine with no username. With inherited login, the Options
                // getter reads the grandparent NtServer, so that server's options are replaced;
                // otherwise the container's own options are. The format then receives the Options
                // getter's value, which is the NtServer's options while the login is inherited.
                if (((InputEventContainer) Parent).UseInheritedLogin) {
                    ((NtServer) Parent.Parent).Options = new System.Management.ConnectionOptions();
                    ((NtServer) Parent.Parent).Options.Impersonation =
                        System.Management.ImpersonationLevel.Impersonate;
                    ((NtServer) Parent.Parent).Options.EnablePrivileges = true;
                }
                else {
                    ((InputEventContainer) Parent).Options = new System.Management.ConnectionOptions();
                    ((InputEventContainer) Parent).Options.Impersonation =
                        System.Management.ImpersonationLevel.Impersonate;
                    ((InputEventContainer) Parent).Options.EnablePrivileges = true;
                }
            }
            ((WindowsEventFormat) format).Options = ((InputEventContainer) Parent).Options;
        }

        public override bool ReadOne(XmlReader reader) {
            while (reader.NodeType != XmlNodeType.EndElement) {
                switch (reader.Name) {
                        // not relevant for eventlogs
                        // persistent legacy values
                    case "Query":
                        // The value is read only to move the reader past this element; if it were
                        // left unread, the loop would see the same node again.
                        reader.ReadElementString();
                        break;
                    default:
                        return base.ReadOne(reader);
                }
            }
            return true;
        }
    }
}
