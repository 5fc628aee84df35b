// Replacement for Tamir.SharpSsh's Sftp class (the SharpSsh library is not served by NuGet).
// Only the members the Loader calls; the work is handed on to SSH.NET's SftpClient.
using System;
using System.Collections;
using System.IO;

using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace Tamir.SharpSsh
{
	/// <summary>An SFTP session to one host, opened with a user name and password.</summary>
	public class Sftp
	{
		private readonly string host;
		private readonly string user;
		private readonly string password;
		private SftpClient client;
		private string identityFile;
		private string passPhrase;

		public Sftp(string sftpHost, string user, string password)
		{
			this.host = sftpHost;
			this.user = user;
			this.password = password;
		}

		public string Host { get { return this.host; } }

		public string Username { get { return this.user; } }

		public bool Connected { get { return this.client != null && this.client.IsConnected; } }

		public void Connect()
		{
			Connect(22);
		}

		/// <summary>Logs in with a private key file (and its pass phrase) instead of the password.</summary>
		public void AddIdentityFile(string privateKeyFile, string passphrase)
		{
			this.identityFile = privateKeyFile;
			this.passPhrase = passphrase;
		}

		public void Connect(int port)
		{
			Close();
			if (string.IsNullOrEmpty(this.identityFile))
				this.client = new SftpClient(this.host, port, this.user, this.password ?? "");
			else
				this.client = new SftpClient(this.host, port, this.user, string.IsNullOrEmpty(this.passPhrase) ? new PrivateKeyFile(this.identityFile) : new PrivateKeyFile(this.identityFile, this.passPhrase));
			this.client.Connect();
		}

		/// <summary>Names of the regular files in a remote folder.</summary>
		public ArrayList GetFileList(string path)
		{
			ArrayList list = new ArrayList();
			foreach (ISftpFile file in Client.ListDirectory(path))
				if (file.IsRegularFile)
					list.Add(file.Name);
			return list;
		}

		/// <summary>Names of the sub-folders of a remote folder.</summary>
		public ArrayList GetFolderList(string path)
		{
			ArrayList list = new ArrayList();
			foreach (ISftpFile file in Client.ListDirectory(path))
				if (file.IsDirectory && file.Name != "." && file.Name != "..")
					list.Add(file.Name);
			return list;
		}

		/// <summary>Size in bytes of a remote file.</summary>
		public long GetFileSize(string path)
		{
			return Client.GetAttributes(path).Size;
		}

		/// <summary>Copies a remote file to a local file.</summary>
		public void Get(string fromFilePath, string toFilePath)
		{
			using (Stream stream = File.Create(toFilePath))
				Client.DownloadFile(fromFilePath, stream);
		}

		/// <summary>Copies a remote file into a stream.</summary>
		public void Get(string fromFilePath, Stream toStream)
		{
			Client.DownloadFile(fromFilePath, toStream);
		}

		public void Close()
		{
			if (this.client != null)
			{
				if (this.client.IsConnected)
					this.client.Disconnect();
				this.client.Dispose();
				this.client = null;
			}
		}

		private SftpClient Client
		{
			get
			{
				if (!Connected)
					throw new InvalidOperationException("The SFTP session to " + this.host + " is not connected.");
				return this.client;
			}
		}
	}
}
