/* Stand-in for Galvavio.UltrascaleM.dll, the native rendering engine, which cannot be had here.
 * Plain: it renders nothing. render() writes one header line with the formats, base URL, merge
 * context id and last-document flag that it received, then copies the input stream to the output
 * stream, through the streams' own Read and Write. */
#include <stdio.h>
#include "Strings.h"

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
