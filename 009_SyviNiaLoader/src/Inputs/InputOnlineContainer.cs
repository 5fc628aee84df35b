using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;

using Tamir.SharpSsh;

using SyviNia.Library;
using SyviNia.Common;
using SyviNia.Loader.Display;

namespace SyviNia.Loader.Inputs
{
	/// <summary>
	/// A folder on an FTP ("ftp://host/path") or SFTP ("sftp://host/path") server whose files
	/// matching the mask are inputs. A sub-folder keeps only its name in Path and an empty
	/// ConnectionType; the server, login and port come from the top container.
	/// </summary>
	[Serializable]
	public class InputOnlineContainer : InputContainer
	{
		private string connectionType = "ftp://";
		private string username;
		private string password;
		private bool windowsLogin;
		private int port;
		private string idFile;

		public InputOnlineContainer()
		{
		}

		#region Properties

		/// <summary>"ftp://" or "sftp://" for a top container, "" for a sub-folder.</summary>
		public string ConnectionType
		{
			get { return this.connectionType; }
			set { this.connectionType = value; }
		}

		public string Username
		{
			get { return this.username; }
			set { this.username = value; }
		}

		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}

		/// <summary>Log in anonymously / with the current Windows account instead of a user name.</summary>
		public bool WindowsLogin
		{
			get { return this.windowsLogin; }
			set { this.windowsLogin = value; }
		}

		/// <summary>The server's port; 0 for the protocol's default.</summary>
		public int Port
		{
			get { return this.port; }
			set { this.port = value; }
		}

		/// <summary>The private key file of an SFTP login (its pass phrase is in Password).</summary>
		public string IDFile
		{
			get { return this.idFile; }
			set { this.idFile = value; }
		}

		#endregion

		/// <summary>The container that holds the server settings (the top one).</summary>
		private InputOnlineContainer Root
		{
			get
			{
				InputOnlineContainer root = this;
				while (root.Parent is InputOnlineContainer && string.IsNullOrEmpty(root.connectionType))
					root = (InputOnlineContainer)root.Parent;
				return root;
			}
		}

		private bool IsSftp
		{
			get { return GetConnectionString().StartsWith("sftp://", StringComparison.OrdinalIgnoreCase); }
		}

		public override ParentForm Form()
		{
			if (Parent is InputOnlineContainer)
				return new OnlineForm(this);

			ParentForm form;
			if (this.connectionType == "sftp://")
				form = new SftpForm();
			else
				form = new FTPForm();
			form.input = this;
			form.Restore();
			return form;
		}

		public override string GetDataType()
		{
			return "STREAM";
		}

		/// <summary>
		/// The URI of this folder: the top container's Path (with the scheme added when missing),
		/// each sub-folder adding "/" and its name.
		/// </summary>
		public override string GetConnectionString()
		{
			if (Parent is InputOnlineContainer && string.IsNullOrEmpty(this.connectionType))
				return ((InputOnlineContainer)Parent).GetConnectionString().TrimEnd('/') + "/" + Path;

			string path = (Path ?? "").Replace('\\', '/').TrimEnd('/');
			string scheme = string.IsNullOrEmpty(this.connectionType) ? "ftp://" : this.connectionType;
			if (!path.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
				path = scheme + path.TrimStart('/');
			if (this.port != 0)
			{
				Uri uri = new Uri(path);
				if (uri.IsDefaultPort || uri.Port <= 0)
					path = scheme + uri.Host + ":" + this.port + uri.AbsolutePath.TrimEnd('/');
			}
			if (scheme == "ftp://" && !this.windowsLogin && !string.IsNullOrEmpty(this.username))
			{
				Uri uri = new Uri(path);
				if (string.IsNullOrEmpty(uri.UserInfo))
					path = scheme + Uri.EscapeDataString(this.username) + ":" + Uri.EscapeDataString(this.password ?? "") + "@" + path.Substring(scheme.Length);
			}
			return path;
		}

		/// <summary>The host name in Path.</summary>
		public string GetHost()
		{
			string path = (Root.Path ?? "").Replace('\\', '/');
			int scheme = path.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0)
				path = path.Substring(scheme + 3);
			int slash = path.IndexOf('/');
			string host = slash >= 0 ? path.Substring(0, slash) : path;
			int at = host.LastIndexOf('@');
			if (at >= 0)
				host = host.Substring(at + 1);
			int colon = host.IndexOf(':');
			return colon >= 0 ? host.Substring(0, colon) : host;
		}

		/// <summary>The folder in Path, after the host ("/" when none).</summary>
		public string GetPath()
		{
			string path = (Root.Path ?? "").Replace('\\', '/');
			int scheme = path.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0)
				path = path.Substring(scheme + 3);
			int slash = path.IndexOf('/');
			return slash >= 0 ? path.Substring(slash) : "/";
		}

		/// <summary>An SFTP session with the top container's host and login, not yet connected.</summary>
		public Sftp GetSFTPOptions()
		{
			InputOnlineContainer root = Root;
			Sftp sftp = new Sftp(root.GetHost(), root.username ?? "", root.password ?? "");
			if (!string.IsNullOrEmpty(root.idFile))
				sftp.AddIdentityFile(root.idFile, root.password);
			return sftp;
		}

		private int SftpPort
		{
			get { return Root.port != 0 ? Root.port : 22; }
		}

		/// <summary>Refreshes the size of one of this container's SFTP inputs.</summary>
		public void Update(Input input)
		{
			Sftp sftp = GetSFTPOptions();
			try
			{
				sftp.Connect(SftpPort);
				input.Size = sftp.GetFileSize(new Uri(input.GetConnectionString()).AbsolutePath);
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputOnlineContainer.Update: Unable to update '{0}': {1}", input.GetDisplayPath(), ex.ToString());
				input.Size = 0;
				input.Issues.AddFatal("Error while updating: " + ex.Message);
			}
			finally
			{
				sftp.Close();
			}
		}

		public override bool CheckPath()
		{
			try
			{
				List<string> files, folders;
				List(out files, out folders);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Lists the server folder: files matching the mask become inputs and, when recursive,
		/// sub-folders become online containers.
		/// </summary>
		public override void AddInputs()
		{
			ThreadTrace.Write("InputOnlineContainer.AddInputs: Searching for inputs in '{0}'", GetDisplayPath());
			try
			{
				List<string> files, folders;
				List(out files, out folders);

				if (Recursive)
					AddDirectories(folders.ToArray());

				Regex mask = GlobCompiler.Compile(ParamString.Format(Mask));
				List<string> matched = new List<string>();
				foreach (string file in files)
					if (mask.IsMatch(file))
						matched.Add(file);
				AddInputs(matched.ToArray());

				Issues.RemoveNotFoundIssues();
				ThreadTrace.Write("InputOnlineContainer.AddInputs: Finished searching '{0}'", GetDisplayPath());
			}
			catch (Exception ex)
			{
				ThreadTrace.Write("InputOnlineContainer.AddInputs: Error while searching '{0}': {1}", GetDisplayPath(), ex.ToString());
				Issues.AddFatal("Error while searching for inputs: " + ex.Message);
			}
		}

		public override void AddDirectories(string[] directories)
		{
			foreach (string dir in directories)
			{
				InputOnlineContainer sub = Inputs.FindContainer(dir) as InputOnlineContainer;
				if (sub == null)
				{
					sub = new InputOnlineContainer();
					sub.ConnectionType = "";
					sub.Path = dir;
					sub.Group = Group;
					sub.Recursive = Recursive;
					sub.Mask = Mask;
					if (Format != null)
						sub.Format = Format;
					Inputs.Add(sub);
				}
				sub.AddInputs();
				if (sub.Inputs.Count == 0)
					Inputs.Remove(sub);
			}
		}

		public override void AddInputs(string[] filenames)
		{
			foreach (string filename in filenames)
			{
				if (IsExcluded(filename))
					continue;
				InputFile input = (InputFile)Inputs.Find(typeof(InputFile), filename);
				if (input == null)
				{
					input = new InputFile();
					input.InputName = filename;
					input.Group = Group;
					if (Format != null)
						input.Format = Format;
					Inputs.Add(input);
				}
			}
		}

		/// <summary>The names of the files and of the sub-folders in this server folder.</summary>
		private void List(out List<string> files, out List<string> folders)
		{
			files = new List<string>();
			folders = new List<string>();
			string uri = GetConnectionString();

			if (IsSftp)
			{
				Sftp sftp = GetSFTPOptions();
				try
				{
					sftp.Connect(SftpPort);
					string path = Uri.UnescapeDataString(new Uri(uri).AbsolutePath);
					foreach (string name in sftp.GetFileList(path))
						files.Add(name);
					foreach (string name in sftp.GetFolderList(path))
						folders.Add(name);
				}
				finally
				{
					sftp.Close();
				}
				return;
			}

			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.TrimEnd('/') + "/");
			request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
			InputOnlineContainer root = Root;
			if (!root.windowsLogin && !string.IsNullOrEmpty(root.username))
				request.Credentials = new NetworkCredential(root.username, root.password ?? "");
			using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0)
						continue;
					bool folder;
					string name = ParseListLine(line, out folder);
					if (name == null || name == "." || name == "..")
						continue;
					if (folder)
						folders.Add(name);
					else
						files.Add(name);
				}
			}
		}

		/// <summary>
		/// The name in a line of an FTP folder listing, in the Unix form ("drwxr-xr-x 1 u g 0 Jan 1
		/// 00:00 name") or the Windows form ("01-01-20 00:00AM &lt;DIR&gt; name").
		/// </summary>
		private static string ParseListLine(string line, out bool folder)
		{
			folder = false;
			Match unix = Regex.Match(line, @"^([\-dl])[rwxsStT\-]{9}\S*\s+\S+\s+\S+\s+\S+\s+\d+\s+\w+\s+\d+\s+[\d:]+\s+(.+)$");
			if (unix.Success)
			{
				folder = unix.Groups[1].Value == "d";
				string name = unix.Groups[2].Value;
				int arrow = name.IndexOf(" -> ", StringComparison.Ordinal);
				return arrow >= 0 ? name.Substring(0, arrow) : name;
			}
			Match dos = Regex.Match(line, @"^\d{2}-\d{2}-\d{2,4}\s+\d{1,2}:\d{2}(AM|PM)?\s+(<DIR>|\d+)\s+(.+)$", RegexOptions.IgnoreCase);
			if (dos.Success)
			{
				folder = dos.Groups[2].Value.ToUpperInvariant() == "<DIR>";
				return dos.Groups[3].Value;
			}
			return line.Trim();
		}

		public override void Write(XmlWriter writer)
		{
			writer.WriteElementString("connectionType", this.connectionType);
			writer.WriteElementString("username", this.username);
			writer.WriteElementString("password", this.password);
			writer.WriteElementString("windowsLogin", this.windowsLogin ? "1" : "0");
			writer.WriteElementString("port", this.port.ToString());
			writer.WriteElementString("idFile", this.idFile);
			base.Write(writer);
		}

		public override bool ReadOne(XmlReader reader)
		{
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				switch (reader.Name)
				{
					case "connectionType":
						this.connectionType = reader.ReadElementString("connectionType");
						break;
					case "username":
						this.username = reader.ReadElementString("username");
						break;
					case "password":
						this.password = reader.ReadElementString("password");
						break;
					case "windowsLogin":
						this.windowsLogin = reader.ReadElementString("windowsLogin") == "1";
						break;
					case "port":
						int.TryParse(reader.ReadElementString("port"), out this.port);
						break;
					case "idFile":
						this.idFile = reader.ReadElementString("idFile");
						break;
					default:
						return base.ReadOne(reader);
				}
			}
			return true;
		}

		public override void Assign(Input source)
		{
			base.Assign(source);
			if (!(source is InputOnlineContainer))
				throw new InvalidOperationException("Source must be InputOnlineContainer");
			InputOnlineContainer s = (InputOnlineContainer)source;
			this.connectionType = s.connectionType;
			this.username = s.username;
			this.password = s.password;
			this.windowsLogin = s.windowsLogin;
			this.port = s.port;
			this.idFile = s.idFile;
		}
	}
}
