/*
 * Common fields of a network log record: time with its offset and duration, priority, rule ID,
 * bytes sent and received, both endpoints and the action taken.
 */
using System;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
    public interface INetAsqCommon
    {
        DateTime DateTime { get; set; }
        TimeSpan TimeOffset { get; set; }
        TimeSpan Duration { get; set; }
        int Priority { get; set; }
        int RuleID { get; set; }
        long BytesSent { get; set; }
        long BytesReceived { get; set; }
        IPEndPoint SourceIPPort { get; set; }
        IPEndPoint DestinationIPPort { get; set; }
        String Action { get; set; }
    }
}
