/*
 * Declares native entry points: the renderer's render, which Engine.renderInproc treats as failed
 * when it returns 0, and a control module's functions for viewer and editor controls, toolbars and
 * autotext. The static constructor preloads the renderer from the assembly's folder, so a missing
 * or unloadable file makes every use of this class fail. Native errors come back as BSTR out
 * strings.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace Galvavio.Ultrascale.UI
{
/// <exclude />
internal class Imports
{
	/// <summary>
	/// Standard Win32 flag: for an absolute path, dependent DLLs are searched in that DLL's own
	/// folder instead of the application's folder.
	/// </summary>
	private const int LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;
	[DllImport( "Kernel32.dll", CharSet = CharSet.Unicode )]
	static extern IntPtr LoadLibraryEx( string filePath, IntPtr reserved, int flags );
	
	/// <summary>
	/// Runs once, before any member of Imports is first used; if it throws, the runtime wraps the
	/// error in TypeInitializationException and each later use of the type fails.
	/// </summary>
	static Imports()
	{
		// Looks beside this assembly's file on disk, not along the process DLL search path.
		string filePath = Path.Combine( Path.GetDirectoryName( typeof( Imports ).Assembly.Location ), "Galvavio.UltrascaleM.dll" );
		// Gives a clear message for a missing file; the check after LoadLibraryEx covers a file
		// that exists but cannot load.
		if ( !File.Exists( filePath ) ) {
			throw new Exception( "Could not load file Galvavio.UltrascaleM.dll because it could not be found." );
		}

		// Once the full path is loaded, the imports below, which name only the file, resolve to
		// this already-loaded module.
		IntPtr hLibrary = LoadLibraryEx( filePath, IntPtr.Zero, LOAD_WITH_ALTERED_SEARCH_PATH );
		if ( hLibrary == IntPtr.Zero ) throw new Exception( "Could not load file Galvavio.UltrascaleM.dll." );
	}

	/// <summary>
	/// Standard Win32 call: it moves keyboard focus to hwnd and returns the window that had focus
	/// before, or zero.
	/// </summary>
	[DllImport( "User32.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr SetFocus( IntPtr hwnd );
	
	// ----- Rendering functions -----
	
	[DllImport( "Galvavio.UltrascaleM.dll", CharSet = CharSet.Unicode )]
	internal static extern int render( [MarshalAs( UnmanagedType.Interface )] IStream inputStm,
		[MarshalAs( UnmanagedType.Interface )] IStream outputStm,
		[MarshalAs( UnmanagedType.LPStruct )] InprocRenderingParams rp,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	// ----- Ctrl lifetime functions -----
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr XFCreateViewerCtrl( IntPtr parent,
		[MarshalAs( UnmanagedType.LPWStr )] string licenseKey,
		[MarshalAs( UnmanagedType.LPWStr )] string language,
		[MarshalAs( UnmanagedType.I4 )] UserInterfaceOptions uioptions,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	/// <summary>
	/// The parameters match the viewer factory above; the options enum travels as a 4-byte int, and
	/// the marshaller copies the native BSTR in errMsg into a string and frees it.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr XFCreateFOEditorCtrl( IntPtr parent,
		[MarshalAs( UnmanagedType.LPWStr )] string licenseKey,
		[MarshalAs( UnmanagedType.LPWStr )] string language,
		[MarshalAs( UnmanagedType.I4 )] UserInterfaceOptions uioptions,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	/// <summary>
	/// Same parameters as the two factories above.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr XFCreateXFDEditorCtrl( IntPtr parent,
		[MarshalAs( UnmanagedType.LPWStr )] string licenseKey,
		[MarshalAs( UnmanagedType.LPWStr )] string language,
		[MarshalAs( UnmanagedType.I4 )] UserInterfaceOptions uioptions,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFResizeCtrl( IntPtr ctrl, int width, int height );

	// ----- Ctrl methods -----

	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr XFLoadFile( IntPtr ctrl,
		string fileName,
		[MarshalAs( UnmanagedType.I4 )] UserInterfaceOptions uioptions,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );

	/// <summary>
	/// The text itself is passed instead of a file name; plain string parameters go as UTF-16
	/// pointers because of CharSet.Unicode.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern IntPtr XFLoadBuffer( IntPtr ctrl,
		string xml,
		string baseUrl,
		[MarshalAs( UnmanagedType.I4 )] UserInterfaceOptions uioptions,
		[MarshalAs( UnmanagedType.BStr )] out string errMsg );

	/// <summary>
	/// The whole saved content comes back as one BSTR.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFSaveToBuffer( IntPtr ctrl,
		[MarshalAs( UnmanagedType.BStr )] out string buffer );

	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFInsertXml( IntPtr ctrl,
		string xml,
		[MarshalAs( UnmanagedType.BStr )] out string buffer );

	/// <summary>
	/// It takes only the handle and has no error output.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFOnIdle( IntPtr ctrl );

	// ----- Toolbar related -----
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarDeleteButton( IntPtr ctrl, int buttonIdx, [MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	/// <summary>
	/// The bool return and the bool arguments use the default 4-byte Win32 BOOL, where any nonzero
	/// value means true.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarEnableButton( IntPtr ctrl, int buttonIdx, bool enable, [MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarHideButton( IntPtr ctrl, int buttonIdx, bool hide, [MarshalAs( UnmanagedType.BStr )] out string errMsg );

	/// <summary>
	/// Unlike the button functions, it takes no index.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarEnableFontType( IntPtr ctrl, bool enable, [MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarHideFontType( IntPtr ctrl, bool hide, [MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarEnableFontSize( IntPtr ctrl, bool enable, [MarshalAs( UnmanagedType.BStr )] out string errMsg );
	
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern bool CtrlToolbarHideFontSize( IntPtr ctrl, bool hide, [MarshalAs( UnmanagedType.BStr )] out string errMsg );

	// ----- Autotext related -----

	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFSetAutotextEntries( [MarshalAs( UnmanagedType.LPWStr )] string autotextEntries );

	/// <summary>
	/// Like XFSetAutotextEntries, it takes no control handle and passes all entries as one string.
	/// </summary>
	[DllImport( "Galvavio.Ultrascale.WinCtrlM.dll", CharSet = CharSet.Unicode )]
	internal static extern void XFGetAutotextEntries( [MarshalAs( UnmanagedType.BStr )] out string entries );

	/// <summary>
	/// It only tests that the file exists beside this assembly, so a file that is present but
	/// cannot load still counts as available.
	/// </summary>
	private static bool isModuleAvailable( string moduleName ) {
		string filePath = Path.Combine( Path.GetDirectoryName( typeof( Imports ).Assembly.Location ), moduleName );
		return File.Exists( filePath );
	}

	// Just to enforce Galvavio.UltrascaleM.dll to be included in package [CustomPackage("All")].
	private static void NotUsed() {
		// Each line creates a module object and drops it at once.
		new Galvavio.ESystem.ManagedModule();
		new Galvavio.ZipLib.ManagedModule();
		new Galvavio.Adapter.HTML.ManagedModule();
		new Galvavio.Adapter.OpenXml.ManagedModule();
		new Galvavio.Barcode.ManagedModule();
		new Galvavio.CSS.ManagedModule();
		new Galvavio.Drawing.ManagedModule();
		new Galvavio.Drawing.GPImageLib.ManagedModule();
		new Galvavio.Drawing.JPEGLib.ManagedModule();
		new Galvavio.Drawing.PNGLib.ManagedModule();
		new Galvavio.Drawing.PSDLib.ManagedModule();
		new Galvavio.Drawing.TIFFLib.ManagedModule();
		new Galvavio.Fonts.ManagedModule();
		new Galvavio.Hyphenation.ManagedModule();
		new Galvavio.LicenseLib.ManagedModule();
		new Galvavio.PDF.ManagedModule();
		new Galvavio.Security.ManagedModule();
		new Galvavio.SVG.ManagedModule();
		new Galvavio.Ultrascale.ManagedModule();
		new Galvavio.Word2FO.ManagedModule();
		new Galvavio.XChart.ManagedModule();
		new Galvavio.XFD.ManagedModule();
		new Galvavio.Xml.ManagedModule();
		new Galvavio.XSLFO.ManagedModule();
		new Galvavio.DASCPP.ManagedModule();
		new Galvavio.DAL.ManagedModule();
		new Galvavio.Resources.ManagedModule();
		new Galvavio.PDFGraphics.ManagedModule();
		new Galvavio.GdiPlusGraphics.ManagedModule();
		new Galvavio.FO2Word.ManagedModule();
		new Galvavio.PSGraphics.ManagedModule();
		new Galvavio.PPTXGraphics.ManagedModule();
		new Galvavio.XPSGraphics.ManagedModule();

		// Check whether Ctrl is available.
		if ( isModuleAvailable( "Galvavio.Ultrascale.WinCtrlM.dll" ) ) {
			// Load Ctrl modules
			new Galvavio.MFC.ManagedModule();
			// These run only when the control DLL named by the control imports is present.
			new Galvavio.Ultrascale.WinCtrl.ManagedModule();
			new Galvavio.Windows.UIEditor.ManagedModule();
			new Galvavio.SpellChecking.ManagedModule();
			new Galvavio.XSLTNET.ManagedModule();

			// Load all possible modules; ignore the missing ones
			if ( isModuleAvailable( "Galvavio.Resources.AfM.dll" ) ) new Galvavio.Resources.Af.ManagedModule();
			// Each language module is created only if its own file exists, so any subset of them
			// may be present.
			if ( isModuleAvailable( "Galvavio.Resources.DaM.dll" ) ) new Galvavio.Resources.Da.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.DeM.dll" ) ) new Galvavio.Resources.De.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.EnM.dll" ) ) new Galvavio.Resources.En.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.EsM.dll" ) ) new Galvavio.Resources.Es.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.EtM.dll" ) ) new Galvavio.Resources.Et.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.FrM.dll" ) ) new Galvavio.Resources.Fr.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.HuM.dll" ) ) new Galvavio.Resources.Hu.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.ItM.dll" ) ) new Galvavio.Resources.It.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.LtM.dll" ) ) new Galvavio.Resources.Lt.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.NeM.dll" ) ) new Galvavio.Resources.Ne.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.NlM.dll" ) ) new Galvavio.Resources.Nl.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.PlM.dll" ) ) new Galvavio.Resources.Pl.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.PtM.dll" ) ) new Galvavio.Resources.Pt.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.RoM.dll" ) ) new Galvavio.Resources.Ro.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.SkM.dll" ) ) new Galvavio.Resources.Sk.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.SlM.dll" ) ) new Galvavio.Resources.Sl.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.SvM.dll" ) ) new Galvavio.Resources.Sv.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.SwM.dll" ) ) new Galvavio.Resources.Sw.ManagedModule();
			if ( isModuleAvailable( "Galvavio.Resources.ThM.dll" ) ) new Galvavio.Resources.Th.ManagedModule();
		}
	}
}
}
