using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SyviNia.Library
{
	/// <summary>
	/// Static class containing win32 functions
	/// </summary>
	public static class Win32
	{
		// ********* win32 stuff *****************
		// shell32.dll
		[DllImport("shell32.dll", EntryPoint = "SHGetFolderPath")]
		private static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, 
			IntPtr hToken, UInt32 dwFlags, StringBuilder pszPath);

		/// <summary>
		/// Enumeration of special folders
		/// </summary>
		public enum SpecialFolder
		{
			/// <summary>
			/// Folder to store AdministrativeTools for current user
			/// </summary>
			AdministrativeTools= 0x0030,
			/// <summary>
			/// Folder to store AdministrativeTools for all users
			/// </summary>
			CommonAdministrativeTools = 0x002f,
			/// <summary>
			/// Folder to store application data for current user
			/// </summary>
			ApplicationData = 0x001a,
			/// <summary>
			/// Folder to store application data for all users
			/// </summary>
			CommonAppData = 0x0023,
			/// <summary>
			/// Folder containing common documents
			/// </summary>
			CommonDocuments = 0x002e,
			/// <summary>
			/// Folder containing Internet cookies
			/// </summary>
			Cookies = 0x0021,
			/// <summary>
			/// Combine with another CSIDL to create a new folder
			/// </summary>
			CreateFlag = 0x8000,
			/// <summary>
			/// Folder to store browser history
			/// </summary>
			History = 0x0022,
			/// <summary>
			/// Folder to store browser cache
			/// </summary>
			InternetCache = 0x0020,
			/// <summary>
			/// Folder to store application data for the current user on a local computer
			/// </summary>
			LocalApplicationData = 0x001C,
			/// <summary>
			/// Folder containing the User's My Pictures
			/// </summary>
			MyPictures = 0x0027,
			/// <summary>
			/// File system directory that can be used to store the current user's files
			/// </summary>
			Personal = 0x0005,
			/// <summary>
			/// Program files directory
			/// </summary>
			ProgramFiles = 0x0026,
			/// <summary>
			/// Common program files folder
			/// </summary>
			CommonProgramFiles = 0x002b,
			/// <summary>
			/// System directory
			/// </summary>
			System = 0x0025,
			/// <summary>
			/// Windows directory
			/// </summary>
			Windows = 0x0024
		};

		/// <summary>
		/// Gets the path for the specified special folder
		/// </summary>
		/// <param name="folder">Special folder to get</param>
		/// <returns>String representing the path to the special folder, empty string on error</returns>
		public static string SpecialFolderPath(SpecialFolder folder)
		{
			// 256 characters covers the MAX_PATH buffer that SHGetFolderPath expects.
			StringBuilder sb = new StringBuilder(256);
			// The HRESULT is ignored. On failure the buffer stays empty, so "" is returned.
			SHGetFolderPath(IntPtr.Zero, (int)folder, IntPtr.Zero, 0, sb);
			return sb.ToString();
		}
	}
}
