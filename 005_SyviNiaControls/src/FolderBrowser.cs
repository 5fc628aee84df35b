using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.ComponentModel;
using System.Text;
using System.Threading;

namespace SyviNia.Controls
{

	/// <summary>
	/// Wraps SHBrowseForFolder. After OK, SelectedPath holds a file-system path.
	/// </summary>
	[ ToolboxBitmap(typeof(FolderBrowser))]
	public sealed class FolderBrowser : System.ComponentModel.Component
	{
		public enum FolderID
		{
			Desktop					= 0x0000,
			Printers				= 0x0004,
			MyDocuments				= 0x0005,
			Favorites				= 0x0006,
			Recent					= 0x0008,
			SendTo					= 0x0009,
			StartMenu				= 0x000B,
			MyComputer				= 0x0011,
			NetworkNeighborhood		= 0x0012,
			Templates				= 0x0015,
			MyPictures				= 0x0027,
			NetAndDialUpConnections = 0x0031
		}

		/// <summary>
		/// Gets the pointer to Shell's IMalloc interface for memory management
		/// </summary>
		/// <returns>Reference of IMalloc interface</returns>
		private static Win32API.IMalloc GetSHMalloc()
		{
			Win32API.IMalloc shMalloc;
			Win32API.Shell32.SHGetMalloc(out shMalloc);
			return shMalloc;
		}

		/// <summary>
		/// Returns Cancel when the root can't be resolved, the user cancels, or the choice has no
		/// file-system path. SelectedPath changes only on OK.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			IntPtr rpPIDL = IntPtr.Zero;
			IntPtr hWndOwner;

			if(owner != null)
				hWndOwner = owner.Handle;
			else
				hWndOwner = Win32API.GetActiveWindow();

			Win32API.Shell32.SHGetSpecialFolderLocation(hWndOwner,
				(int)startLocation, out rpPIDL);
			// This return comes before the try block, so nothing is freed here.
			if(rpPIDL == IntPtr.Zero)
				return DialogResult.Cancel;

			int mergedOptions = publicOptions | privateOptions;
			if((mergedOptions & (int)Win32API.Shell32.BffStyles.NewDialogStyle) != 0)
			{
				// OleRequired initialises OLE and returns the thread's apartment. On an MTA thread
				// the new dialog style is removed for this call only.
				if (ApartmentState.MTA == Application.OleRequired())
					mergedOptions &= ~ (int) Win32API.Shell32.BffStyles.NewDialogStyle;
			}
			// Flags from Options are added after the MTA check, so that check does not filter
			// them.
			mergedOptions |= (int)options;
				
			IntPtr pidlRetFolder = IntPtr.Zero;
			try
			{
				Win32API.Shell32.BROWSEINFO bi;
				bi = new Win32API.Shell32.BROWSEINFO();

				// Memory is needed to hold the returned display name. Though
				// the API docs say pszDisplayName will not be used, this is 
				// incorrect. The user can actually select a shortcut given in the
				// the TreeView and the API will return a display when SHGetPathFromIDList
				// returns false. We only display folders so either 'd' is length
				// of an actual path, or 'd' is 0 if the user somehow gets a
				// partially null typeid and still clicks OK. we don't take any risks.
				IntPtr buffer = Marshal.AllocHGlobal(MAX_PATH * Marshal.SystemDefaultCharSize);

				// fill fields
				bi.pidlRoot = rpPIDL;
				bi.hwndOwner = hWndOwner;
				bi.pszDisplayName = buffer;
				bi.lpfn = new Win32API.Shell32.BFFCALLBACK(BrowserCallback);
				bi.lpszTitle = descriptionText;
				bi.ulFlags = mergedOptions;

				// and return the new IDList of the selected folder
				pidlRetFolder = Win32API.Shell32.SHBrowseForFolder(ref bi);
				Marshal.FreeHGlobal(buffer);

				// null implies error or an explicit cancel request by the user
				if(pidlRetFolder == IntPtr.Zero)
					return DialogResult.Cancel;

				// Fill path from return PIDL
				StringBuilder sb = new StringBuilder(MAX_PATH);
				// Zero means the chosen item has no file-system path, so it counts as a cancel.
				if(Win32API.Shell32.SHGetPathFromIDList(pidlRetFolder, sb) == 0)
					return DialogResult.Cancel;
				selectedPath = sb.ToString();
			}
			finally
			{
				// Free memory
				Win32API.IMalloc malloc = GetSHMalloc();
				// Both PIDLs come from the shell allocator, so they go back through IMalloc.
				// rpPIDL is never zero here, because a zero root returned before the try.
				malloc.Free(rpPIDL);
				if(pidlRetFolder!=IntPtr.Zero) 
					malloc.Free(pidlRetFolder);
			}

			// folder selected
			return DialogResult.OK;
		}
		/// <summary>
		/// Runs on the dialog's thread while the dialog is open, and always returns zero.
		/// </summary>
		private int BrowserCallback(IntPtr hwnd, uint msg, IntPtr lParam, IntPtr lpData)
		{	
			switch(msg)
			{
				case 1: // BFFM_INITIALIZED
					// On open, the current SelectedPath is preselected. wParam 1 marks lParam as a
					// path string rather than a PIDL.
					if(selectedPath != string.Empty)
						Win32API.SendMessage(hwnd, 1127, 1, selectedPath); // BFFM_SETSELECTIONW
					break;
				case 2: // BFFM_SELCHANGED
					IntPtr pidlNew = lParam;
					if(pidlNew != IntPtr.Zero)
					{
						IntPtr pszNewPath = Marshal.AllocHGlobal(MAX_PATH * Marshal.SystemDefaultCharSize);
						// Only the success flag is used; the path in the buffer is thrown away.
						bool validPath = (Win32API.Shell32.SHGetPathFromIDList(pidlNew, pszNewPath) == 1);
						Marshal.FreeHGlobal(pszNewPath);
						 
                        // Only permit directory selection.. no printers or control panel -items...
						Win32API.SendMessage(hwnd, 1125, 0, validPath ? 1 : 0); // BFFM_ENABLEOK
					}
					break;
			}
			return 0;
		}

		// dialog properties
		private FolderID startLocation = FolderID.Desktop;
		/// <summary>
		/// The defaults are file system only and restricted to the domain. OnlyFilesystem toggles
		/// only the first of these bits.
		/// </summary>
		private int publicOptions = (int)Win32API.Shell32.BffStyles.RestrictToFilesystem | (int)Win32API.Shell32.BffStyles.RestrictToDomain;
		/// <summary>
		/// Not exposed by any property. ShowDialog may drop it for one call without changing this
		/// field.
		/// </summary>
		private int privateOptions = (int)Win32API.Shell32.BffStyles.NewDialogStyle;
		private string descriptionText = "";
		/// <summary>
		/// Empty means no folder is preselected when the dialog opens.
		/// </summary>
		private string selectedPath = string.Empty;
		private BrowseOptions options = BrowseOptions.UseNewUI;


		private const int MAX_PATH = 260;

		// dialog access to common options
		private void SetOptionField(int mask, bool turnOn)
		{
			if(turnOn)
				this.publicOptions |= mask;
			else
				this.publicOptions &= ~mask;
		}

		// properties for dialog
		[
			Description("Only return file system directories. If the user selects folders that are not part of the file system, the OK button is unavailable."),
			Category("Navigation"),
			DefaultValue(true)
		]
		public bool OnlyFilesystem
		{
			get {return (this.publicOptions & (int)Win32API.Shell32.BffStyles.RestrictToFilesystem) != 0;}
			set {SetOptionField((int)Win32API.Shell32.BffStyles.RestrictToFilesystem, value);}
		}


		// other accessors
		[
			Description("Location of the root folder from which to start browsing. Only the specified folder and any folders beneath it in the namespace hierarchy appear in the dialog box."),
			Category("Navigation"),
			DefaultValue(FolderID.Desktop)
		]
		public FolderID StartLocation
		{
			get {return this.startLocation;}
			set
			{
				// Throws SecurityException when the caller lacks UIPermission for all windows.
				new UIPermission(UIPermissionWindow.AllWindows).Demand();
				this.startLocation = value;
			}
		}

		[
			Description("Full path to the folder slected by the user."),
			Category("Navigation"),
		]
		public string SelectedPath
		{
			get {return this.selectedPath;}
			set	{this.selectedPath = value;	}
		}

		public string Description
		{
			get {return descriptionText;}
			set {descriptionText = value;}		
		}

		public BrowseOptions Options
		{
			get {return options;}
			set {options = value;}		
		}

		//interop stuff
		internal sealed class Win32API
		{
			public Win32API()
			{
			}

			// FUNCTIONS -------------------

			// this function can return a hwnd of an invalid MDI child, even when the MDI window is active
			// This function does not work in VS.Net when in MDI mode. The correct function to use is GetParent
			[DllImport("User32.DLL")]
			public static extern IntPtr GetActiveWindow();

			/// <summary>
			/// CharSet.Auto binds the wide entry point, so the string overload sends UTF-16 text.
			/// </summary>
			[DllImport("user32.dll", CharSet=CharSet.Auto)]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

			[DllImport("user32.dll", CharSet = CharSet.Auto)]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, String lParam);

			public class Shell32
			{
				// FUNCTIONS -------------------
				
				[DllImport("Shell32.DLL")]
				public static extern int SHGetMalloc(out IMalloc ppMalloc);
	
				[DllImport("Shell32.DLL")]
				public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);
	
				/// <summary>
				/// The StringBuilder must have room for MAX_PATH characters, because the API writes
				/// into it without a size.
				/// </summary>
				[DllImport("Shell32.DLL", CharSet=CharSet.Auto)]
				public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);
	
				// Overload this function to support buffer passed as an IntPtr
				[DllImport("Shell32.DLL")]
				public static extern int SHGetPathFromIDList(IntPtr pidl, IntPtr Path);
	
				[DllImport("Shell32.DLL", CharSet = CharSet.Auto)]
				public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);
	
				// CALLBACKS ------------------
				public delegate int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);


				// STRUCTURES -----------------
				[StructLayout(LayoutKind.Sequential, Pack=8)]
				public struct BROWSEINFO
				{
					/// <summary>
					/// Field order must match the native BROWSEINFO. lpszTitle uses the platform
					/// string type to match the Auto SHBrowseForFolder.
					/// </summary>
					public IntPtr hwndOwner;
					public IntPtr pidlRoot;
					public IntPtr pszDisplayName;
					[MarshalAs(UnmanagedType.LPTStr)]
					public string lpszTitle;
					public int ulFlags;
					[MarshalAs(UnmanagedType.FunctionPtr)]
					public BFFCALLBACK lpfn;
					public IntPtr lParam;
					public int iImage;
				}
			// ENUMERATIONS ---------------
				// Browsing for directory.
				[Flags()]
				public enum BffStyles
				{
					RestrictToFilesystem = 0x0001,
					RestrictToDomain = 0x0002,
					RestrictToSubfolders = 0x0008,
					ShowTextBox = 0x0010,
					ValidateSelection = 0x0020,
					NewDialogStyle = 0x0040,
					BrowseForComputer = 0x1000,
					BrowseForPrinter = 0x2000,
					BrowseForEverything = 0x4000,
				}
			}
			// INTERFACES -----------------
			// The shell uses "pure" COM objects. Thus we manually have to provide the
			// declaration in managed code.
			[ComImport, Guid("00000002-0000-0000-C000-000000000046"), 
			InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			public interface IMalloc
			{
				/// <summary>
				/// IMalloc methods must stay in vtable order; reordering them would call the wrong
				/// slot.
				/// </summary>
				[PreserveSig]
				IntPtr Alloc( [In] int cb);
	
				[PreserveSig]
				IntPtr Realloc([In] IntPtr pv, [In] int cb);
	
				[PreserveSig]
				void Free([In] IntPtr pv);
	
				[PreserveSig]
				int GetSize([In] IntPtr pv);
	
				[PreserveSig]
				int DidAlloc(IntPtr pv);
	
				[PreserveSig]
				void HeapMinimize();
			}
		}
	}
}
