/* Strings shared by the native stand-ins: UTF-16 as Mono hands it over, UTF-8, and BSTRs. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;

static inline size_t length16( const wchar16 *s ) {
	size_t n = 0;
	while( s && s[n] ) n++;
	return n;
}

/* A BSTR as Mono frees it: a 4-byte byte length, then UTF-16, pointed to past the length. */
static inline wchar16 *bstrFrom16( const wchar16 *s, size_t n ) {
	char *block = malloc( 4 + ( n + 1 ) * 2 );
	*(uint32_t *)block = (uint32_t)( n * 2 );
	if( n ) memcpy( block + 4, s, n * 2 );
	( (wchar16 *)( block + 4 ) )[n] = 0;
	return (wchar16 *)( block + 4 );
}

/* A new NUL-terminated UTF-16 copy of n bytes of UTF-8, set in *length. */
static inline wchar16 *from8( const char *utf8, size_t n, size_t *length ) {
	const unsigned char *p = (const unsigned char *)utf8, *end = p + n;
	wchar16 *s = malloc( ( n + 1 ) * 2 );
	size_t at = 0;
	while( p < end ) {
		uint32_t c = *p++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
		while( more-- && p < end ) c = c << 6 | ( *p++ & 0x3F );
		if( c >= 0x10000 ) {
			s[at++] = (wchar16)( 0xD800 + ( ( c - 0x10000 ) >> 10 ) );
			c = 0xDC00 + ( ( c - 0x10000 ) & 0x3FF );
		}
		s[at++] = (wchar16)c;
	}
	s[at] = 0;
	if( length ) *length = at;
	return s;
}

static inline wchar16 *newBstr( const char *utf8 ) {
	size_t n;
	wchar16 *s = from8( utf8, strlen( utf8 ), &n );
	wchar16 *b = bstrFrom16( s, n );
	free( s );
	return b;
}

/* Appends a UTF-16 string as UTF-8 (at most 4 bytes a unit); NULL appends nothing. */
static inline size_t appendUtf8( char *out, size_t at, const wchar16 *s ) {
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

/* A new NUL-terminated UTF-8 copy of a UTF-16 string. */
static inline char *to8( const wchar16 *s ) {
	char *out = malloc( 4 * length16( s ) + 1 );
	out[appendUtf8( out, 0, s )] = 0;
	return out;
}
