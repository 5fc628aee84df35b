/*
 * Holds one traffic-monitor log record as a serializable schema derived from NetworkSchema. It
 * adds a firewall action and a resolved host name as plain get/set string properties. The
 * class-level FallbackSummary defines a string "User" value from two paths, the source address
 * text and ResolvedHost.
 */
using System;
using SyviNia.Common;
using SyviNia.Library;

namespace SyviNia.Loader.Formats.Schemas
{
    [Serializable]
    [DisplayName("IronPort Traffic Monitor Log")]
    [FallbackSummary("User", "Combination of Source IP and Resolved Host", new string[]
    {
        "[SourceIPPort.Address.ToString]",
        "[ResolvedHost]",
    }, typeof (string), "User")]
    public class IronPortTrafficMonitorLogSchema : NetworkSchema
    {
        public IronPortTrafficMonitorLogSchema()
        {
        }

        public override object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Basic()]
        [Normalised()]
        [DisplayName("Action")]
        [Description("The action performed by the firewall.")]
        [ImageName("Action")]
        public string FirewallAction
        {
            get { return firewallAction; }
            set { firewallAction = value; }
        }

        [Basic()]
        [Normalised()]
        [DisplayName("Resolved Host")]
        [Description("The resolved name of the host computer.")]
        [ImageName("Computer")]
        public string ResolvedHost
        {
            get { return resolvedHost; }
            set { resolvedHost = value; }
        }

        // Both fields start as "". ResolvedHost, which the FallbackSummary paths reference,
        // therefore reads as empty text rather than null when never set.
        private string firewallAction = "";

        private string resolvedHost = "";
    }
}
