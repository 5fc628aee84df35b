using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SyviNia.Library
{
	/// <summary>
	/// Lists the computers the Windows network browser knows of (NetServerEnum). Where the
	/// browser API is missing, as off Windows, the lists are empty and the log says why.
	/// </summary>
	public static class NetEnum
	{
		private const uint SV_TYPE_WORKSTATION = 0x00000001;
		private const uint SV_TYPE_SERVER = 0x00000002;
		private const uint SV_TYPE_ALL = 0xFFFFFFFF;
		private const int MAX_PREFERRED_LENGTH = -1;
		private const int NERR_Success = 0;
		private const int ERROR_MORE_DATA = 234;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SERVER_INFO_100
		{
			public int sv100_platform_id;
			public string sv100_name;
		}

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
			out int entriesread, out int totalentries, uint servertype, string domain, IntPtr resume_handle);

		[DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(IntPtr buffer);

		public static string[] EnumComputerNames()
		{
			string log;
			return EnumComputerNames(null, out log);
		}

		public static string[] EnumComputerNames(BackgroundWorker worker, out string log)
		{
			return EnumNames(SV_TYPE_ALL, worker, out log);
		}

		public static string[] EnumServerOnlyNames(BackgroundWorker worker, out string log)
		{
			return EnumNames(SV_TYPE_SERVER, worker, out log);
		}

		public static string[] EnumWorkStationOnlyNames(BackgroundWorker worker, out string log)
		{
			return EnumNames(SV_TYPE_WORKSTATION, worker, out log);
		}

		private static string[] EnumNames(uint type, BackgroundWorker worker, out string log)
		{
			List<string> result = new List<string>();
			log = "";
			IntPtr buffer = IntPtr.Zero;
			try
			{
				int read, total;
				int status = NetServerEnum(null, 100, out buffer, MAX_PREFERRED_LENGTH, out read, out total, type, null, IntPtr.Zero);
				if (status != NERR_Success && status != ERROR_MORE_DATA)
				{
					log = "NetEnum: NetServerEnum failed with error " + status;
					return result.ToArray();
				}

				int size = Marshal.SizeOf(typeof(SERVER_INFO_100));
				for (int i = 0; i < read; i++)
				{
					if (worker != null && worker.CancellationPending)
						break;
					SERVER_INFO_100 info = (SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SERVER_INFO_100));
					result.Add(info.sv100_name);
				}
			}
			catch (Exception e)
			{
				// DllNotFoundException or EntryPointNotFoundException where there is no netapi32.
				log = "NetEnum: computer browsing is not available: " + e.Message;
			}
			finally
			{
				if (buffer != IntPtr.Zero)
					NetApiBufferFree(buffer);
			}
			return result.ToArray();
		}
	}
}
