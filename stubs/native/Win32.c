/* Stand-in for the two Windows functions that the library calls: Kernel32.dll's LoadLibraryEx
 * and User32.dll's SetFocus. Galvavio.Ultrascale.dll.config maps both DLLs to this file. */
#include <dlfcn.h>
#include "Strings.h"

/* Opens the file named by the UTF-16 path with dlopen. */
void *LoadLibraryEx( const wchar16 *filePath, void *reserved, int flags ) {
	char *path = to8( filePath );
	void *handle = dlopen( path, RTLD_NOW );
	(void)reserved; (void)flags;
	free( path );
	return handle;
}

/* There is no window focus to move: gives back the handle it is given. */
void *SetFocus( void *hwnd ) {
	return hwnd;
}
