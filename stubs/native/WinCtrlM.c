/* Stand-in for Galvavio.Ultrascale.WinCtrlM.dll, the native viewer and editor windows, which
 * cannot be had here. Plain: it draws nothing. Each control that it creates is a state block
 * (its handle points at it) that keeps what the later calls read back: the document, the size,
 * the toolbar. The licence key is neither judged nor kept. */
#include <stdio.h>
#include "Strings.h"

#define BUTTONS 16
enum { DELETED = 1, DISABLED = 2, HIDDEN = 4 };

typedef struct {
	void *parent;
	wchar16 *locale;
	int uioptions;
	int width, height;
	long idleCount;
	wchar16 *document;
	size_t documentLength;
	wchar16 *baseUrl;
	int buttons[BUTTONS];
	int fontTypeEnabled, fontTypeHidden, fontSizeEnabled, fontSizeHidden;
} Control;

/* The autotext entries: one string for the process. */
static wchar16 *autotextEntries;

static wchar16 *copy16( const wchar16 *s ) {
	size_t n = length16( s );
	wchar16 *copy = malloc( ( n + 1 ) * 2 );
	if( n ) memcpy( copy, s, n * 2 );
	copy[n] = 0;
	return copy;
}

static Control *create( void *parent, const wchar16 *language, int uioptions ) {
	Control *c = calloc( 1, sizeof( Control ) );
	c->parent = parent;
	c->locale = copy16( language );
	c->uioptions = uioptions;
	c->fontTypeEnabled = c->fontSizeEnabled = 1;
	c->document = copy16( NULL );
	return c;
}

void *XFCreateViewerCtrl( void *parent, const wchar16 *licenseKey, const wchar16 *language, int uioptions, wchar16 **errMsg ) {
	(void)licenseKey;
	*errMsg = NULL;
	return create( parent, language, uioptions );
}

void *XFCreateFOEditorCtrl( void *parent, const wchar16 *licenseKey, const wchar16 *language, int uioptions, wchar16 **errMsg ) {
	return XFCreateViewerCtrl( parent, licenseKey, language, uioptions, errMsg );
}

void *XFCreateXFDEditorCtrl( void *parent, const wchar16 *licenseKey, const wchar16 *language, int uioptions, wchar16 **errMsg ) {
	return XFCreateViewerCtrl( parent, licenseKey, language, uioptions, errMsg );
}

void XFResizeCtrl( Control *c, int width, int height ) {
	c->width = width;
	c->height = height;
}

void XFOnIdle( Control *c ) {
	c->idleCount++;
}

static void setDocument( Control *c, wchar16 *text, size_t length, const wchar16 *baseUrl, int uioptions ) {
	free( c->document );
	free( c->baseUrl );
	c->document = text;
	c->documentLength = length;
	c->baseUrl = copy16( baseUrl );
	c->uioptions = uioptions;
}

void *XFLoadFile( Control *c, const wchar16 *fileName, int uioptions, wchar16 **errMsg ) {
	char *path = to8( fileName ), message[4200];
	FILE *f = fopen( path, "rb" );
	char *bytes = NULL;
	long size = -1;
	*errMsg = NULL;
	if( f && fseek( f, 0, SEEK_END ) == 0 && ( size = ftell( f ) ) >= 0 && fseek( f, 0, SEEK_SET ) == 0 ) {
		bytes = malloc( size + 1 );
		if( fread( bytes, 1, size, f ) != (size_t)size ) size = -1;
	}
	if( f ) fclose( f );
	if( size < 0 ) {
		snprintf( message, sizeof( message ), "Cannot read the file '%s'.", path );
		*errMsg = newBstr( message );
		c = NULL;
	}
	else {
		size_t length, skip = size >= 3 && memcmp( bytes, "\xEF\xBB\xBF", 3 ) == 0 ? 3 : 0;
		wchar16 *text = from8( bytes + skip, size - skip, &length );
		setDocument( c, text, length, fileName, uioptions );
	}
	free( bytes );
	free( path );
	return c;
}

void *XFLoadBuffer( Control *c, const wchar16 *xml, const wchar16 *baseUrl, int uioptions, wchar16 **errMsg ) {
	*errMsg = NULL;
	setDocument( c, copy16( xml ), length16( xml ), baseUrl, uioptions );
	return c;
}

void XFSaveToBuffer( Control *c, wchar16 **buffer ) {
	*buffer = bstrFrom16( c->document, c->documentLength );
}

void XFInsertXml( Control *c, const wchar16 *xml, wchar16 **buffer ) {
	size_t n = length16( xml );
	c->document = realloc( c->document, ( c->documentLength + n + 1 ) * 2 );
	memcpy( c->document + c->documentLength, xml, n * 2 );
	c->documentLength += n;
	c->document[c->documentLength] = 0;
	*buffer = NULL;
}

/* Gives the button's state, or NULL and a message for an index outside 0..15 or a deleted button. */
static int *button( Control *c, int index, wchar16 **errMsg ) {
	char message[80];
	*errMsg = NULL;
	if( index < 0 || index >= BUTTONS ) snprintf( message, sizeof( message ), "There is no toolbar button %d.", index );
	else if( c->buttons[index] & DELETED ) snprintf( message, sizeof( message ), "Toolbar button %d was deleted.", index );
	else return &c->buttons[index];
	*errMsg = newBstr( message );
	return NULL;
}

static int setFlag( int *state, int flag, int on ) {
	if( !state ) return 0;
	*state = on ? ( *state | flag ) : ( *state & ~flag );
	return 1;
}

int CtrlToolbarDeleteButton( Control *c, int index, wchar16 **errMsg ) {
	return setFlag( button( c, index, errMsg ), DELETED, 1 );
}

int CtrlToolbarEnableButton( Control *c, int index, int enable, wchar16 **errMsg ) {
	return setFlag( button( c, index, errMsg ), DISABLED, !enable );
}

int CtrlToolbarHideButton( Control *c, int index, int hide, wchar16 **errMsg ) {
	return setFlag( button( c, index, errMsg ), HIDDEN, hide );
}

/* The font name and size combos: each call keeps the state it is given. */
static int setCombo( int *state, int on, wchar16 **errMsg ) {
	*errMsg = NULL;
	*state = on;
	return 1;
}

int CtrlToolbarEnableFontType( Control *c, int enable, wchar16 **errMsg ) {
	return setCombo( &c->fontTypeEnabled, enable, errMsg );
}

int CtrlToolbarHideFontType( Control *c, int hide, wchar16 **errMsg ) {
	return setCombo( &c->fontTypeHidden, hide, errMsg );
}

int CtrlToolbarEnableFontSize( Control *c, int enable, wchar16 **errMsg ) {
	return setCombo( &c->fontSizeEnabled, enable, errMsg );
}

int CtrlToolbarHideFontSize( Control *c, int hide, wchar16 **errMsg ) {
	return setCombo( &c->fontSizeHidden, hide, errMsg );
}

void XFSetAutotextEntries( const wchar16 *entries ) {
	free( autotextEntries );
	autotextEntries = copy16( entries );
}

void XFGetAutotextEntries( wchar16 **entries ) {
	*entries = bstrFrom16( autotextEntries, length16( autotextEntries ) );
}
