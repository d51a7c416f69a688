/* Stand-in for Galvavio.UltrascaleM.dll, the native rendering engine, which cannot be had here.
 * Plain: it renders nothing. render() writes one header line with the formats, base URL, merge
 * context id and last-document flag that it received, then copies the input stream to the output
 * stream, through the streams' own Read and Write. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;
typedef int32_t HRESULT;
typedef struct IStream IStream;

/* A COM IStream as Mono hands a managed one over: IUnknown, then the IStream methods. */
typedef struct {
	HRESULT (*QueryInterface)( IStream *self, const void *iid, void **object );
	uint32_t (*AddRef)( IStream *self );
	uint32_t (*Release)( IStream *self );
	HRESULT (*Read)( IStream *self, void *pv, uint32_t cb, uint32_t *pcbRead );
	HRESULT (*Write)( IStream *self, const void *pv, uint32_t cb, uint32_t *pcbWritten );
} IStreamVtbl;

struct IStream { const IStreamVtbl *lpVtbl; };

/* Engine's InprocRenderingParams: sequential, Unicode strings. */
typedef struct {
	int32_t inputFormat;
	int32_t outputFormat;
	const wchar16 *baseUrl;
	const wchar16 *licenseKey;
	int32_t pdfFlags;
	int32_t pdfPermissionFlags;
	int32_t encryptionStrength;
	const wchar16 *pdfUserPassword;
	const wchar16 *pdfOwnerPassword;
	const wchar16 *printerName;
	const wchar16 *mergeContextID;
	int32_t isLastDocumentInMergeContext;
} InprocRenderingParams;

/* A BSTR as Mono frees it: a 4-byte byte length, then UTF-16, pointed to past the length. */
static wchar16 *newBstr( const char *text ) {
	uint32_t n = (uint32_t)strlen( text );
	char *block = malloc( 4 + ( n + 1 ) * 2 );
	wchar16 *s = (wchar16 *)( block + 4 );
	uint32_t i;
	*(uint32_t *)block = n * 2;
	for( i = 0; i <= n; i++ ) s[i] = (unsigned char)text[i];
	return s;
}

/* Appends a UTF-16 string as UTF-8; NULL appends nothing. */
static size_t appendUtf8( char *out, size_t at, const wchar16 *s ) {
	for( ; s && *s; s++ ) {
		uint32_t c = *s;
		if( c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000 ) {
			c = 0x10000 + ( ( c - 0xD800 ) << 10 ) + ( s[1] - 0xDC00 );
			s++;
		}
		if( c < 0x80 ) out[at++] = (char)c;
		else if( c < 0x800 ) { out[at++] = (char)( 0xC0 | c >> 6 ); out[at++] = (char)( 0x80 | ( c & 0x3F ) ); }
		else if( c < 0x10000 ) { out[at++] = (char)( 0xE0 | c >> 12 ); out[at++] = (char)( 0x80 | ( c >> 6 & 0x3F ) ); out[at++] = (char)( 0x80 | ( c & 0x3F ) ); }
		else { out[at++] = (char)( 0xF0 | c >> 18 ); out[at++] = (char)( 0x80 | ( c >> 12 & 0x3F ) ); out[at++] = (char)( 0x80 | ( c >> 6 & 0x3F ) ); out[at++] = (char)( 0x80 | ( c & 0x3F ) ); }
	}
	return at;
}

static size_t length16( const wchar16 *s ) {
	size_t n = 0;
	while( s && s[n] ) n++;
	return n;
}

int render( IStream *input, IStream *output, const InprocRenderingParams *rp, wchar16 **errMsg ) {
	char buffer[4096];
	char *header;
	size_t at = 0;
	uint32_t read, written;

	*errMsg = NULL;
	if( rp->outputFormat == 0 ) {
		*errMsg = newBstr( "No output format was given." );
		return 0;
	}

	header = malloc( 256 + 4 * ( length16( rp->baseUrl ) + length16( rp->mergeContextID ) ) );
	at = sprintf( header, "inputFormat=%d outputFormat=%d baseUrl=", rp->inputFormat, rp->outputFormat );
	at = appendUtf8( header, at, rp->baseUrl );
	at += sprintf( header + at, " mergeContextID=" );
	at = appendUtf8( header, at, rp->mergeContextID );
	at += sprintf( header + at, " isLastDocumentInMergeContext=%d\n", rp->isLastDocumentInMergeContext );
	output->lpVtbl->Write( output, header, (uint32_t)at, &written );
	free( header );

	do {
		read = 0;
		input->lpVtbl->Read( input, buffer, sizeof( buffer ), &read );
		if( read > 0 ) output->lpVtbl->Write( output, buffer, read, &written );
	} while( read > 0 );
	return 1;
}
