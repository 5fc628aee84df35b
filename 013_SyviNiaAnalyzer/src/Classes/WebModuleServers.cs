/*
 * Holds the configured web module clients in one ordered list, loads and saves them as a
 * WebModuleServers XML element with one child per client, and finds clients by exact server name.
 */
using System;
using System.Collections.Generic;
using SyviNia.Library;
using System.Xml;

namespace SyviNia.Analyzer.Classes
{
    /// <summary>
    /// Represents the list of web module server clients.
    /// </summary>
    public class WebModuleServers : ISyviNiaXml
    {
        /// <summary>
        /// The parameterless constructor creates this list empty, so Read and Add only ever append
        /// to it; its order is the order Write saves.
        /// </summary>
        private List<WebModuleClient> clients;

        #region Constructor

        public WebModuleServers()
        {
            clients = new List<WebModuleClient>();
        }

        public WebModuleServers(XmlReader reader) : this()
        {
            Read(reader);
        }

        #endregion

        #region XML I/O

        public void Read(XmlReader reader)
        {
            // An empty WebModuleServers element has no end tag, so only the start is consumed and
            // the clients already in the list are kept.
            if (reader.IsEmptyElement)
            {
                reader.ReadStartElement("WebModuleServers");
                return;
            }

            reader.ReadStartElement("WebModuleServers");
            // Each WebModuleClient built from the reader must move the reader past its own
            // element, or this loop never reaches the end tag.
            while (reader.NodeType != XmlNodeType.EndElement)
                clients.Add(new WebModuleClient(reader));
            reader.ReadEndElement();
        }

        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement("WebModuleServers");
            foreach (WebModuleClient client in clients)
                client.Write(writer);
            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// Adds a client to the client list.
        /// </summary>
        /// <param name="client">Client to add</param>
        /// <returns>The client</returns>
        public WebModuleClient Add(WebModuleClient client)
        {
            clients.Add(client);
            return client;
        }

        /// <summary>
        /// Adds a client to the client list.
        /// </summary>
        /// <param name="server">Server name to add</param>
        /// <returns>The client</returns>
        public WebModuleClient Add(string server, bool secure, string domain, string username, string password)
        {
            // The final flag is true exactly when a password is given.
            return Add(new WebModuleClient(server, secure, domain, username, password, password != null));
        }

        public List<WebModuleClient> Clients
        {
            // Returns the list itself, so changes made by callers also change what Write saves.
            get { return clients; }
        }

        public int IndexOf(string server)
        {
            // Linear, case-sensitive search that returns the first match, so a later client with a
            // duplicate server name is never found; returns -1 when nothing matches.
            for (int i = 0; i < clients.Count; i++)
            {
                if (clients[i].Server == server)
                    return i;
            }
            return -1;
        }

        public WebModuleClient Find(string server)
        {
            int index = IndexOf(server);
            return (index >= 0 && index < clients.Count) ? clients[index] : null;
        }

        public bool Contains(string server)
        {
            return Find(server) != null;
        }
    }
}
