/*
 * Exercises the viewer and editor controls inside a shown Form. The tests cover document loading,
 * toolbar calls, the editor's Xml and AutoTextEntries properties, an out-of-range UI language, and
 * release of the controls after their forms close. Show puts a control on a new Form and shows it,
 * which brings the control to its loaded state. Disposing the returned form closes it.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Galvavio.Ultrascale;
using Galvavio.Ultrascale.UI;
using Xunit;

public class ControlTests
{
	static Form Show( Control control ) {
		Form form = new Form();
		form.Controls.Add( control );
		form.Show();
		return form;
	}

	[Fact]
	public void ViewerLoadsDocumentsAndDrivesTheToolbar()
	{
		XFViewerCtrl viewer = new XFViewerCtrl();
		// Before it is shown, the viewer rejects a load with this message.
		Assert.Equal( "Viewer control is not initialized.", Assert.ThrowsAny<Exception>( () => viewer.LoadFile( "Data/doc.fo" ) ).Message );

		using( Show( viewer ) ) {
			viewer.LoadFile( "Data/doc.fo" );
			viewer.LoadXml( File.ReadAllText( "Data/doc.fo" ), "" );
			Assert.True( viewer.ToolbarHideButton( 3, true ) );
			Assert.False( viewer.ToolbarDeleteButton( 99 ) );
			Assert.StartsWith( "Cannot load file:", Assert.ThrowsAny<Exception>( () => viewer.LoadFile( "Data/missing.fo" ) ).Message );
		}
	}

	[Fact]
	public void UILanguageOutsideTheEnumFailsTheLoad()
	{
		// An exception thrown in a Load handler reaches the application through ThreadException.
		Exception thrown = null;
		// The handler catches the load failure, which the final assertion then reads.
		System.Threading.ThreadExceptionEventHandler handler = ( sender, e ) => thrown = e.Exception;
		Application.ThreadException += handler;
		// Settings.UILanguage is static, so the finally block restores English and removes the
		// handler to keep other tests unaffected.
		Settings.UILanguage = (Language)7;
		try {
			Show( new XFViewerCtrl() ).Dispose();
		}
		finally {
			Settings.UILanguage = Language.English;
			Application.ThreadException -= handler;
		}
		Assert.Equal( "Invalid language identifier when setting UI Language", thrown.Message );
	}

	[Fact]
	public void EditorReplaysEarlyLoadsAndEditsTheDocument()
	{
		XFEditorCtrl editor = new XFEditorCtrl();
		// Loaded before Show; the assertion inside the using block checks that the document is
		// still there once the editor is shown.
		editor.LoadXml( "<doc/>", "" );
		using( Show( editor ) ) {
			Assert.Equal( "<doc/>", editor.Xml );
			editor.BaseUrl = "Data/";
			editor.Xml = "<doc>new</doc>";
			Assert.Equal( "<doc>new</doc>", editor.Xml );
			editor.InsertXml( "<more/>" );
			Assert.Equal( "<doc>new</doc><more/>", editor.Xml );
			Assert.True( editor.ToolbarHideFontSize( true ) );

			Hashtable entries = new Hashtable();
			// The entry goes in with CRLF and comes back with LF only: "a\r\nb" reads back as
			// "a\nb". "x=y" keeps its equals sign.
			entries["sig"] = "a\r\nb";
			entries["eq"] = "x=y";
			editor.AutoTextEntries = entries;
			Hashtable back = editor.AutoTextEntries;
			Assert.Equal( 2, back.Count );
			Assert.Equal( "a\nb", back["sig"] );
			Assert.Equal( "x=y", back["eq"] );
		}
	}

	/// <summary>
	/// NoInlining keeps the controls in this method's own frame, so once it returns no local
	/// variable of the test still refers to them and the GC may reclaim them.
	/// </summary>
	[MethodImpl( MethodImplOptions.NoInlining )]
	static WeakReference[] ShowAndClose() {
		XFViewerCtrl viewer = new XFViewerCtrl();
		XFEditorCtrl editor = new XFEditorCtrl();
		Show( viewer ).Dispose();
		Show( editor ).Dispose();
		return new WeakReference[] { new WeakReference( viewer ), new WeakReference( editor ) };
	}

	[Fact]
	public void ClosedControlsLeaveApplicationIdle()
	{
		WeakReference[] controls = ShowAndClose();
		// Collects, waits for finalizers, then collects again, so objects freed only after
		// finalization are gone before IsAlive is checked.
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		Assert.False( controls[0].IsAlive );
		Assert.False( controls[1].IsAlive );
	}
}
