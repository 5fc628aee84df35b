/*
 * Describes one Serv-U FTP transfer entry as a UserSchema subclass. It holds the server name and
 * addresses, local port and transfer direction, plus the file's name, directory, full path and
 * size. Properties are direct get/set wrappers with no checks, and every backing field starts at
 * an empty string, zero or IPHelper.Blank. The file location is stored three ways, as Filename,
 * FilePath and PathFile, and nothing here keeps them consistent with one another.
 */
using System;
using SyviNia.Common;
using SyviNia.Controls;
using SyviNia.Library;
using System.Net;

namespace SyviNia.Loader.Formats.Schemas
{
	/// <summary>
	/// Schema that records data for each user and file transfer within Serv-U logs.
	/// </summary>
    [Serializable]
    [DisplayName("Serv-U FTP Server")]
    [ImageName("FolderNetwork")]
    public class ServUSchema : UserSchema
	{
		private string serverName = "";
		private string direction = "";
		private IPAddress serverAddress = IPHelper.Blank;
		private IPAddress localAddress = IPHelper.Blank;
		/// <summary>
		/// Held as an int with no range check, so values outside the TCP port range of 0 to 65535
		/// are stored as given.
		/// </summary>
		private int localPort = 0;
		private string filename = "";
		private string filePath = "";
		/// <summary>
		/// A long, so sizes beyond int.MaxValue (2,147,483,647 bytes, about 2 GB) fit without
		/// overflow.
		/// </summary>
		private long size = 0;
		private string pathFile="";

		public ServUSchema()
		{
		}

		public override object Clone()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		#region "Properties"

		[Basic]
		[Normalised]
		[DisplayName("Server Name")]
        [ImageName("Server")]
        [Description("Name of the server.")]
        public string ServerName
		{
			get
			{
                return this.serverName;
			}
			set
			{
                this.serverName = value;
			}
		}

		[Basic]
		[Normalised]
		[ImageName("Direction")]
		[Description("Indicates whether the file was sent or received.")]
		public string Direction
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}

		/// <summary>
		/// ServerAddress displays as 'Server IP', while LocalAddress holds the server's local
		/// address as a separate value.
		/// </summary>
		[Basic]
		[DisplayName("Server IP")]
		[ImageName("Server")]
		[Description("The server IP address.")]
		public IPAddress ServerAddress
		{
			get
			{
				return this.serverAddress;
			}
			set
			{
				this.serverAddress = value;
			}
		}

		[DisplayName("Server Local IP Address")]
		[ImageName("Server")]
		[Description("The local IP address of the server.")]
		public IPAddress LocalAddress
		{
			get
			{
				return this.localAddress;
			}
			set
			{
				this.localAddress = value;
			}
		}

		[DisplayName("Server Local Port")]
		[ImageName("Port")]
		[Description("The port number on the local server that the FTP server received the connection through.")]
		public int LocalPort
		{
			get
			{
				return this.localPort;
			}
			set
			{
				this.localPort = value;
			}
		}

		[Basic]
		[ImageName("File")]
		[Description("The name of the file.")]
		public string Filename
		{
			get
			{
				return this.filename;
			}
			set
			{
				this.filename = value;
			}
		}

		[Basic]
        [DisplayName("File Path")]
        [ImageName("Folder")]
		[Description("Directory route to the file.")]
        public string FilePath
		{
			get
			{
				return this.filePath;
			}
			set
			{
				this.filePath = value;
			}
		}

        /// <summary>
        /// Setting Filename or FilePath does not update PathFile; for report.txt in /pub, each of
        /// report.txt, /pub and /pub/report.txt has to be assigned on its own.
        /// </summary>
        [Basic]
        [DisplayName("Full File Path")]
        [ImageName("File")]
        [Description("The full file path including the filename.")]
        public string PathFile
        {
            get
            {
                return this.pathFile;
            }
            set
            {
                this.pathFile = value;
            }
        }

		[Summable]
		[Basic]
        [ByteSize]
        public long Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		#endregion
	}
}
