/* Stand-in for the two Windows functions that the library calls: Kernel32.dll's LoadLibraryEx
 * and User32.dll's SetFocus. Galvavio.Ultrascale.dll.config maps both DLLs to this file. */
#include <dlfcn.h>
#include <stdint.h>

/* Opens the file named by the UTF-16 path (ASCII and UTF-8-encodable names) with dlopen. */
void *LoadLibraryEx( const uint16_t *filePath, void *reserved, int flags ) {
	char path[4096];
	size_t at = 0;
	(void)reserved; (void)flags;
	for( ; *filePath && at < sizeof( path ) - 4; filePath++ ) {
		uint32_t c = *filePath;
		if( c < 0x80 ) path[at++] = (char)c;
		else if( c < 0x800 ) { path[at++] = (char)( 0xC0 | c >> 6 ); path[at++] = (char)( 0x80 | ( c & 0x3F ) ); }
		else { path[at++] = (char)( 0xE0 | c >> 12 ); path[at++] = (char)( 0x80 | ( c >> 6 & 0x3F ) ); path[at++] = (char)( 0x80 | ( c & 0x3F ) ); }
	}
	path[at] = 0;
	return dlopen( path, RTLD_NOW );
}

/* There is no window focus to move: gives back the handle it is given. */
void *SetFocus( void *hwnd ) {
	return hwnd;
}
