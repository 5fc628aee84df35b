using System;
using System.Drawing.Drawing2D;

namespace SyviNia.Controls
{
	/// <summary>
	/// These are bit flags and may be combined. UseNewUI is the combination of EditBox and
	/// NewDialogStyle.
	/// </summary>
	[Flags]
	public enum BrowseOptions : int
	{
		ReturnOnlyFsDirs		= 0x0001,
		DontGoBelowDomain		= 0x0002,
		StatusText				= 0x0004,
		ReturnFsAncestors		= 0x0008,
		EditBox					= 0x0010,
		/// <summary>
		/// Takes effect only together with EditBox.
		/// </summary>
		Validate				= 0x0020,  //use it with EDITBOX
		NewDialogStyle			= 0x0040,  //Use the new dialog layout with the ability to resize
		UseNewUI				= EditBox | NewDialogStyle,
		IncludeUrls				= 0x0080,  //URLs are OK
		UaHint					= 0x0100,  //Just a UA hint, no big deal...
		NoNewFolderButton		= 0x0200,  //No New Folder button to show
		NoTranslateTargets		= 0x0400,
		BrowseForComputer		= 0x1000,  
		BrowseForPrinter		= 0x2000,  
		BrowseIncludeFiles		= 0x4000,  
		Shareable				= 0x8000,   
		/// <summary>
		/// Other names callers use: the edit box, and the new dialog layout that carries the New
		/// Folder button.
		/// </summary>
		ShowTextBox				= EditBox,
		ShowNewFolderButton		= NewDialogStyle,
	}
}
