/*
 * Moves files between clients and the server over a dedicated TCP data port. A caller first
 * registers an upload or download handler with Transfers; the client then connects to
 * TransferListener and sends that handler's Guid. Each connection runs on its own thread, which
 * does a byte handshake and then streams data into or out of the file that PathFor names for the
 * Guid. EndTransfer closes the handler and removes it from the shared, locked table of active
 * transfers, which is what WaitFinish polls for.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;

namespace SyviNia.Vantage.WebModule.Code
{
	public class Transfers
	{
		public Transfers()
		{
		}

		public TransferListener Listener
		{
			get
			{
				return listener;
			}
		}

		/// <summary>
		/// Registers the new handler under its freshly generated Guid; the client later presents
		/// this Guid on the data port to attach to it.
		/// </summary>
		public TransferHandler StartTransfer(TransferDirection direction)
		{
			TransferHandler handler = null;
			switch(direction)
			{
				case TransferDirection.Upload:
					handler = new TransferUploadHandler();
					break;
				case TransferDirection.Download:
					handler = new TransferDownloadHandler();
					break;
				default:
					throw new InvalidOperationException("Unrecognised TransferDirection: " + direction.ToString());
			}
			lock(activeTransfers)
			{
				activeTransfers.Add(handler.Guid, handler);
			}
			return handler;
		}

		/// <summary>
		/// Closes the handler before deregistering it, so WaitFinish callers are released only
		/// after the file is closed. An unknown Guid returns null.
		/// </summary>
		public TransferHandler EndTransfer(Guid uploadGuid)
		{
			TransferHandler handler = this[uploadGuid];
			if(handler != null)
			{
				handler.Close();
				lock(activeTransfers)
				{
					activeTransfers.Remove(handler.Guid);
				}
			}
			return handler;
		}


		public TransferHandler this[Guid guid]
		{
			get
			{
				lock(activeTransfers)
				{
					if(!activeTransfers.ContainsKey(guid))
					{
						return null;
					}
					return activeTransfers[guid];
				}
			}
		}

		/// <summary>
		/// In FileShare mode files live in the configured share location; otherwise they live in
		/// the local transfers directory. The file name is the Guid's string form.
		/// </summary>
		public string PathFor(Guid guid)
		{
			return Path.Combine(VantageWeb.Settings.TransferMode == TransferMechanism.FileShare ? VantageWeb.Settings.TransferShareLocation : VantageWeb.Paths.TransfersPath, guid.ToString());
		}

		public void Delete(Guid guid)
		{
			if(File.Exists(PathFor(guid)))
			{
				File.Delete(PathFor(guid));
			}
		}

		public bool IsActive(Guid uploadGuid)
		{
			return this[uploadGuid] != null;
		}
		
		/// <summary>
		/// Polls every 50 ms until EndTransfer removes the Guid; it blocks indefinitely if the
		/// transfer is never ended.
		/// </summary>
		public void WaitFinish(Guid uploadGuid)
		{
			while(IsActive(uploadGuid))
			{
				System.Threading.Thread.Sleep(50);
			}
		}

		private Dictionary<Guid, TransferHandler> activeTransfers = new Dictionary<Guid, TransferHandler>();
		private TransferListener listener = new TransferListener();
	}


	public class TransferListener
	{
		public TransferListener()
		{
		}

		/// <summary>
		/// Does nothing if a listener already exists; the flag is set before the thread starts so
		/// the accept loop runs from its first check.
		/// </summary>
		public void Open()
		{
			if(dataListener == null)
			{
				listening = true;
				dataListener = new TcpListener(IPAddress.Any, VantageWeb.Settings.TransferDataPort);
				dataListener.Start();

				dataListenerThread = new Thread(ListenThread);
				dataListenerThread.Start();
			}
		}

		/// <summary>
		/// Clearing listening first lets the accept loop exit; the wait is skipped when Close runs
		/// on the listener thread itself, which would otherwise wait on its own exit forever.
		/// </summary>
		public void Close()
		{
			if(dataListener != null)
			{
				try
				{
					listening = false;
					dataListener.Stop();
					if(dataListenerThread != null && dataListenerThread != Thread.CurrentThread)
					{
						while(dataListenerThread.IsAlive)
						{
							System.Threading.Thread.Sleep(50);
						}
					}
				}
				catch(Exception e)
				{
					VantageWeb.Log(LogLevel.Error, "Error while closing transfer listener: {0}", e.ToString());
				}
				dataListenerThread = null;
				dataListener = null;
			}
		}

		/// <summary>
		/// Polls Pending every 100 ms instead of blocking in AcceptTcpClient, so the loop regularly
		/// rechecks listening and can stop without a pending connection.
		/// </summary>
		private void ListenThread()
		{
			try
			{
				while(listening)
				{
					if(dataListener.Pending())
					{
						new Thread(SocketThread).Start(dataListener.AcceptTcpClient());
					}
					System.Threading.Thread.Sleep(100);
				}
			}
			catch(Exception e)
			{
				VantageWeb.Log(LogLevel.Error, "Error in transfer listen thread: {0}", e.ToString());
				if(listening)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// Waits in 50 ms steps until at least size bytes are buffered, then reads; callers size
		/// the buffer exactly to size. It throws if the socket disconnects first.
		/// </summary>
		private void SocketWaitRead(TcpClient client, byte[] buffer, int size)
		{
			while(client.Client.Connected && client.Available < size)
			{
				System.Threading.Thread.Sleep(50);
			}
			if(client.Available >= size)
			{
				client.Client.Receive(buffer);

			}
			else
			{
				throw new Exception("Socket could not be read. Possible disconnection");
			}
		}

		/// <summary>
		/// Handshake: the client sends a 16-byte Guid, the server replies 255; the client sends a
		/// version byte, the server echoes 2; the client sends one more byte, the server replies
		/// 255. Data then flows in the handler's direction.
		/// </summary>
		private void SocketThread(object s)
		{
			TcpClient client = (TcpClient)s;
			client.NoDelay = true;

			try
			{
				byte[] lenBuf = new byte[1];
				byte[] guidBuf = new byte[16];

				// Receive upload Guid
				SocketWaitRead(client, guidBuf, 16);

				// Acknowledge the upload request
				client.Client.Send(new byte[] { 255 });

				// Now get the protocol version byte
				byte[] protoVersionByte = new byte[1];
				SocketWaitRead(client, protoVersionByte, 1);
				byte protoNumber = protoVersionByte[0];
				// A mismatched version closes the connection and is logged through the catch
				// below.
				if(protoNumber != CurrentProtocolVersion)
				{
					client.Close();
					throw new Exception(string.Format("Data port client is not using correct protocol version. Required version {0}, client version {1}", CurrentProtocolVersion, protoNumber));
				}

				// Send back the correct protocol version
				client.Client.Send(new byte[] { CurrentProtocolVersion });

				// Wait for data length
				SocketWaitRead(client, lenBuf, 1);

				// Confirm data length receipt
				client.Client.Send(new byte[] { 255 });

				// An unknown Guid skips the data phase and just closes the connection.
				Guid transferGuid = new Guid(guidBuf);
				TransferHandler th = VantageWeb.Transfers[transferGuid];
				if(th != null)
				{
					th.StartTime = DateTime.Now;
					if(th is TransferUploadHandler)
					{
						TransferUploadHandler uh = (TransferUploadHandler)th;

						byte[] dataBuffer = new byte[65536];
						int numBytesRead = -1;
						long totalbytes = 0;
						// An upload ends when Receive returns 0, which means the client has shut
						// down its side, or when the socket reports it is disconnected.
						while(numBytesRead != 0 && client.Client.Connected)
						{
							numBytesRead = client.Client.Receive(dataBuffer, 0, dataBuffer.Length, SocketFlags.None);
							if(numBytesRead > 0)
							{
								totalbytes += numBytesRead;
								uh.Stream.Write(dataBuffer, 0, numBytesRead);
							}
						}
					}
					else  if(th is TransferDownloadHandler)
					{
						TransferDownloadHandler dh = (TransferDownloadHandler)th;

						int bytesRead = 0;
						byte[] buffer = new byte[65536];
						// The file is sent in 64 KiB chunks until Read returns 0 at end of file; a
						// socket error ends the send loop quietly.
						while(client.Client.Connected && (bytesRead = dh.Read(buffer)) != 0)
						{
							try
							{
								client.Client.Send(buffer, bytesRead, SocketFlags.None);
							}
							catch(SocketException) // Connection Broken/Reset/Closed
							{
								break;	
							}
						}
					}
				}
				client.Close();
			}
			catch(Exception e)
			{
				try
				{
					client.Close();
				}
				catch
				{

				}
				VantageWeb.Log(LogLevel.Error, "Error in transfer socket thread: {0}", e.ToString());
			}
		}

		/// <summary>
		/// listening is written by Open and Close and read by the accept thread.
		/// </summary>
		private bool						listening = false;
		private TcpListener					dataListener = null;
		private Thread						dataListenerThread = null;

		private const byte CurrentProtocolVersion = 2;
	}


	/// <summary>
	/// Base for one registered transfer, identified by a Guid and timed from StartTime to EndTime.
	/// </summary>
	public abstract class TransferHandler : IDisposable
	{
		/// <summary>
		/// The Guid is set here, before a derived constructor body runs, so derived constructors
		/// can already call PathFor(Guid).
		/// </summary>
		public TransferHandler()
		{
			this.guid = Guid.NewGuid();
			startTime = DateTime.Now;
		}
		public Guid Guid
		{
			get
			{
				return guid;
			}
			set
			{
				guid = value;
			}
		}
		public bool Busy
		{
			get
			{
				return busy;
			}
			set
			{
				busy = value;
			}
		}
		public DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}
		public DateTime EndTime
		{
			get
			{
				return endTime;
			}
			set
			{
				endTime = value;
			}
		}
		protected void End(long totalTransfer)
		{
			endTime = DateTime.Now;
			totalTransferred = totalTransfer;
		}

		public long TotalTransferred
		{
			get
			{
				return totalTransferred;
			}
		}
		/// <summary>
		/// Elapsed time between start and End; for example, a start at 10:00:00 and an end at
		/// 10:00:30 give 30.0. Before End runs, EndTime is DateTime.MinValue and the result is
		/// negative.
		/// </summary>
		public double TotalSeconds
		{
			get
			{
				return (endTime - startTime).TotalSeconds;
			}
		}

		public abstract TransferDirection Direction
		{
			get;
		}
		 

		public void Dispose()
		{
			Close();
		}

		public abstract void Close();
		

		private Guid guid;
		private bool busy = false;
		private DateTime startTime;
		private DateTime endTime;
		protected long totalTransferred = 0;
	}

	public class TransferUploadHandler : TransferHandler
	{
		public TransferUploadHandler()
		{
			totalTransferred = 0;
			// In FileShare mode no stream is opened here, and the socket thread's Stream is null.
			if(VantageWeb.Settings.TransferMode != TransferMechanism.FileShare )
				stream = new FileStream(VantageWeb.Transfers.PathFor(Guid), FileMode.Create, FileAccess.ReadWrite, FileShare.None);
		}

		public Stream Stream
		{
			get
			{
				return stream;
			}
		}

		public override TransferDirection Direction
		{
			get
			{
				return TransferDirection.Upload;
			}
		}
         
      
		/// <summary>
		/// Waits while Busy is set, then records the final size: the stream position when a stream
		/// exists, otherwise the length of the file at PathFor.
		/// </summary>
		public override void Close()
		{
			while(Busy)
			{
				System.Threading.Thread.Sleep(50);
			}
			long upTo = stream != null ? stream.Position : -1;
			if(upTo == -1)
			{
				using(FileStream fs = File.OpenRead(VantageWeb.Transfers.PathFor(Guid)))
				{
					upTo = fs.Length;
				}
			}
			End(upTo);
			if(stream != null)
			{
				stream.Close();
				stream = null;
			}
		}

		public void Write(byte[] data)
		{
			stream.Write(data, 0, data.Length);
			totalTransferred += data.Length;
		}

		private Stream				stream;
	}
	public class TransferDownloadHandler : TransferHandler
	{
		public TransferDownloadHandler()
		{
			stream = null;
		}
		public Stream Stream
		{
			get
			{
				return stream;
			}
			set
			{
				stream = value;
			}
		}

		public override TransferDirection Direction
		{
			get
			{
				return TransferDirection.Download;
			}
		}
		/// <summary>
		/// Opens the file on the first call, so the file must exist by the time the client
		/// connects.
		/// </summary>
		public int Read(byte[] buffer)
		{
			if(stream == null)
			{
				string path = VantageWeb.Transfers.PathFor(Guid);
				stream = File.OpenRead(path);
			}
			int result = stream.Read(buffer, 0, buffer.Length);
			totalTransferred += result;
			return result;
		}

		/// <summary>
		/// Closing also deletes the transferred file, so a download's file is consumed once the
		/// transfer ends.
		/// </summary>
		public override void Close()
		{
			if(stream != null)
			{
				stream.Close();
				stream = null;
			}
			File.Delete(VantageWeb.Transfers.PathFor(Guid));
		}

		private Stream stream;
	}
}
