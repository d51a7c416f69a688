/*
 * Adapts a .NET Stream to the COM IStream interface, so that code which speaks IStream can read,
 * write, seek, resize and flush it. Each call goes to the wrapped stream. Byte counts and
 * positions go back through the optional native pointers that the caller passes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Galvavio.Ultrascale
{
/// <summary>
/// Hands a System.IO.Stream to native code as a COM IStream.
/// </summary>
/// <exclude />
internal class IStreamImpl : IStream
{
	/// <summary>
	/// The class never closes this stream, so its creator must dispose of it.
	/// </summary>
	private Stream stream;

	public IStreamImpl( Stream stream ) {
		this.stream = stream;
	}

	public void Read( byte[] pv, int cb, IntPtr pcbRead ) {
		int total = 0, read;
		// Loops because Stream.Read may return fewer bytes than asked for. It stops at cb bytes or
		// at the end of the stream, so a total below cb, down to 0, tells the caller that the end
		// was reached.
		while( total < cb && ( read = stream.Read( pv, total, cb - total ) ) > 0 )
			total += read;
		if( pcbRead != IntPtr.Zero ) Marshal.WriteInt32( pcbRead, total );
	}

	public void Write( byte[] pv, int cb, IntPtr pcbWritten ) {
		stream.Write( pv, 0, cb );
		// Reports all cb bytes as written because Stream.Write either writes the whole count or
		// throws.
		if( pcbWritten != IntPtr.Zero ) Marshal.WriteInt32( pcbWritten, cb );
	}

	public void Seek( long dlibMove, int dwOrigin, IntPtr plibNewPosition ) {
		// The cast works because the COM origins 0, 1 and 2 (set, current, end) match SeekOrigin's
		// Begin, Current and End.
		long position = stream.Seek( dlibMove, (SeekOrigin)dwOrigin );
		if( plibNewPosition != IntPtr.Zero ) Marshal.WriteInt64( plibNewPosition, position );
	}

	public void SetSize( long libNewSize ) {
		stream.SetLength( libNewSize );
	}

	public void Stat( out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag ) {
		pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
		// Only the type and size are filled in; the other STATSTG fields keep their default
		// values.
		pstatstg.type = 2; // STGTY_STREAM
		pstatstg.cbSize = stream.Length;
	}

	public void Commit( int grfCommitFlags ) {
		stream.Flush();
	}

	public void CopyTo( IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten ) {
		throw new NotImplementedException();
	}

	public void Revert() {
		throw new NotImplementedException();
	}

	public void LockRegion( long libOffset, long cb, int dwLockType ) {
		throw new NotImplementedException();
	}

	public void UnlockRegion( long libOffset, long cb, int dwLockType ) {
		throw new NotImplementedException();
	}

	public void Clone( out IStream ppstm ) {
		throw new NotImplementedException();
	}
}
}
