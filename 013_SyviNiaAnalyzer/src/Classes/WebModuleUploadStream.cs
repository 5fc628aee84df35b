using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using SyviNia.Analyzer.VantageWebModule;

namespace SyviNia.Analyzer.Classes
{
	/// <summary>
	/// Write-only stream that uploads to a web module through the transfer mechanism the module
	/// names: web service chunks, the data port, or a file on its share. The transfer is opened
	/// on construction and closed (which hands the data to the module) by Close; UploadGuid names
	/// it in the service call that uses the data.
	/// </summary>
	public class WebModuleUploadStream : Stream
	{
		WebModuleClient					client;
		readonly TransferMechanism		uploadMode;
		readonly Guid					uploadGuid;
		readonly int					uploadPort;
		readonly string					uploadSharePath;
		System.Net.Sockets.TcpClient	tcpClient;
		Stream							uploadShareStream;
		readonly MemoryStream			serviceBuffer = new MemoryStream();
		long							totalWritten;

		/// <summary>
		/// Web service uploads are sent in chunks of this size.
		/// </summary>
		const int ServiceChunkSize = 65536;

		public WebModuleUploadStream(WebModuleClient client)
		{
			try
			{
				this.client = client;
				// The transfer is opened before its mechanism is asked for. Any failure here is
				// rethrown as a WebModuleClientException carrying the client.
				this.uploadGuid = client.Service.TransferOpen(TransferDirection.Upload);
				this.uploadMode = client.Service.GetTransferMechanism();

				// Web service transfers need no extra setup; the other two mechanisms need a port
				// or a share path.
				switch (uploadMode)
				{
					case TransferMechanism.DataPort:
						this.uploadPort = client.Service.GetTransferDataPort();
						break;
					case TransferMechanism.FileShare:
						this.uploadSharePath = client.Service.GetTransferSharePath();
						break;
				}

				Trace.WriteLine(String.Format("Opening Web Module upload {0}", this.uploadGuid));
			}
			catch (Exception e)
			{
				throw new WebModuleClientException(client, e);
			}
		}

		public Guid UploadGuid
		{
			get { return uploadGuid; }
		}

		#region Stream members

		public override bool			CanRead { get { return false; } }
		public override bool			CanSeek { get { return false; } }
		public override bool			CanWrite { get { return true; } }
		public override long			Length { get { return totalWritten; } }
		/// <summary>
		/// Length and Position both report the bytes written so far.
		/// </summary>
		public override long			Position { get { return totalWritten; } set { throw new NotSupportedException(); } }
		public override long			Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void			SetLength(long value) { throw new NotSupportedException(); }
		public override int				Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override void			Flush() { }

		public override void Write(byte[] buffer, int offset, int count)
		{
			switch (uploadMode)
			{
				case TransferMechanism.DataPort:
					if (tcpClient == null)
						Connect();
					// Send may take fewer bytes than asked, so it loops until all are sent.
					// totalWritten is counted per send, which is why this case returns before the
					// shared count at the end.
					while (count > 0)
					{
						int sent = tcpClient.Client.Send(buffer, offset, count, System.Net.Sockets.SocketFlags.None);
						offset += sent;
						count -= sent;
						totalWritten += sent;
					}
					return;
				case TransferMechanism.FileShare:
					// The file is created on first write, in the share path, named by the upload
					// GUID.
					if (uploadShareStream == null)
						uploadShareStream = File.Create(Path.Combine(uploadSharePath, uploadGuid.ToString()));
					uploadShareStream.Write(buffer, offset, count);
					break;
				default:
					serviceBuffer.Write(buffer, offset, count);
					// A chunk is sent once the buffer reaches 64 KB, so one chunk can be larger.
					// For example, 60000 buffered bytes plus a 10000-byte write send a 70000-byte
					// chunk.
					if (serviceBuffer.Length >= ServiceChunkSize)
						SendServiceBuffer();
					break;
			}
			totalWritten += count;
		}

		private void SendServiceBuffer()
		{
			if (serviceBuffer.Length == 0)
				return;
			client.Service.TransferWrite(uploadGuid, serviceBuffer.ToArray());
			serviceBuffer.SetLength(0);
		}

		/// <summary>
		/// Polls every 50 ms with no time limit while the socket stays connected. Receive fills the
		/// whole buffer, so callers pass a size equal to its length.
		/// </summary>
		void SocketWaitRead(System.Net.Sockets.TcpClient client, byte[] buffer, int size)
		{
			while (client.Client.Connected && client.Available < size)
				Thread.Sleep(50);

			if (client.Available >= size)
				client.Client.Receive(buffer);
			else
				throw new Exception("Socket could not be read. Possible disconnection");
		}

		/// <summary>
		/// The data port handshake: the transfer's GUID, the protocol version each way, then a
		/// ready byte; after it the data follows until the socket closes.
		/// </summary>
		void Connect()
		{
			tcpClient = new System.Net.Sockets.TcpClient(System.Net.Sockets.AddressFamily.InterNetwork);
			tcpClient.Connect(client.HostName, uploadPort);
			tcpClient.Client.Blocking = true;

			tcpClient.Client.Send(uploadGuid.ToByteArray());

			// The reply byte to the GUID is read and its value is ignored.
			byte[] result = new byte[1];
			SocketWaitRead(tcpClient, result, 1);

			tcpClient.Client.Send(new byte[] { WebModuleClient.ExpectedTransferProtocolVersion });

			byte[] protocol = new byte[1];
			SocketWaitRead(tcpClient, protocol, 1);
			if (protocol[0] != WebModuleClient.ExpectedTransferProtocolVersion)
			{
				throw new Exception(String.Format("Transfer protocol version is incompatible. Client version {0}, Server version {1}",
					WebModuleClient.ExpectedTransferProtocolVersion, protocol[0]));
			}

			// Sends the ready byte 255 and waits for a reply before any data is written.
			tcpClient.Client.Send(new byte[] { 255 });
			SocketWaitRead(tcpClient, result, 1);
		}

		public override void Close()
		{
			// client is set to null on success and on failure, so a second Close only reaches
			// base.Close.
			if (client != null)
			{
				try
				{
					switch (uploadMode)
					{
						case TransferMechanism.DataPort:
							if (tcpClient != null)
							{
								// Shutting down the send side marks the end of the data for the
								// server before the socket closes.
								tcpClient.Client.Shutdown(System.Net.Sockets.SocketShutdown.Send);
								tcpClient.Close();
							}
							break;
						case TransferMechanism.FileShare:
							if (uploadShareStream != null)
								uploadShareStream.Close();
							break;
						default:
							// Sends the last partial chunk before the transfer is closed.
							SendServiceBuffer();
							break;
					}
					tcpClient = null;

					// In every mode, TransferClose comes only after all the data has been
					// delivered.
					client.Service.TransferClose(uploadGuid);
				}
				catch (Exception e)
				{
					WebModuleClientException exception = new WebModuleClientException(client, e);
					client = null;
					Trace.WriteLine("Error while closing upload transfer: " + e.ToString());
					throw exception;
				}

				client = null;
				Trace.WriteLine(String.Format("Closing Web Module upload {0} - {1:n0} bytes written", uploadGuid, totalWritten));
			}

			base.Close();
		}

		#endregion Stream members
	}
}
