// Stand-in for MSXML 6 (Windows COM, used through its MSXML2 interop), which cannot be had here.
// It holds only the members that Galvavio.Ultrascale.MSXMLTransform calls and does the work with
// System.Xml and System.Xml.Xsl.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Xml;
using System.Xml.Xsl;

namespace MSXML2
{
	public interface IXMLDOMParseError
	{
		string reason { get; }
		int line { get; }
		int linepos { get; }
	}

	public interface IXSLProcessor
	{
		object input { set; }
		object output { set; }
		void addParameter( string baseName, object parameter, string namespaceURI );
		bool transform();
	}

	public class DOMDocument60Class
	{
		internal XmlDocument document = new XmlDocument();
		private ParseError error = new ParseError();

		// Loading is always synchronous here.
		public bool async;

		public IXMLDOMParseError parseError { get { return error; } }

		// Takes a path or URL, or an IStream read from its current position.
		public bool load( object xmlSource ) {
			document = new XmlDocument();
			document.XmlResolver = new XmlUrlResolver();
			document.PreserveWhitespace = true;
			error = new ParseError();
			try {
				if( xmlSource is IStream ) document.Load( readAll( (IStream)xmlSource ) );
				else document.Load( (string)xmlSource );
				return true;
			}
			catch( XmlException e ) {
				error = new ParseError( e.Message, e.LineNumber, e.LinePosition );
			}
			catch( IOException e ) {
				error = new ParseError( e.Message, 0, 0 );
			}
			return false;
		}

		private static Stream readAll( IStream source ) {
			MemoryStream bytes = new MemoryStream();
			byte[] buffer = new byte[4096];
			IntPtr read = Marshal.AllocHGlobal( sizeof( int ) );
			try {
				do {
					source.Read( buffer, buffer.Length, read );
					bytes.Write( buffer, 0, Marshal.ReadInt32( read ) );
				} while( Marshal.ReadInt32( read ) > 0 );
			}
			finally {
				Marshal.FreeHGlobal( read );
			}
			bytes.Seek( 0, SeekOrigin.Begin );
			return bytes;
		}
	}

	public class FreeThreadedDOMDocument60Class : DOMDocument60Class
	{
	}

	public class XSLTemplate60Class
	{
		private XslCompiledTransform compiled;

		// Compiles the stylesheet; a stylesheet that does not compile throws, as MSXML does.
		public FreeThreadedDOMDocument60Class stylesheet {
			set {
				compiled = new XslCompiledTransform();
				compiled.Load( value.document, XsltSettings.Default, new XmlUrlResolver() );
			}
		}

		public IXSLProcessor createProcessor() {
			return new Processor( compiled );
		}
	}

	class Processor : IXSLProcessor
	{
		private XslCompiledTransform compiled;
		private XsltArgumentList arguments = new XsltArgumentList();
		private XmlDocument inputDocument;
		private IStream outputStream;

		public Processor( XslCompiledTransform compiled ) {
			this.compiled = compiled;
		}

		public object input { set { inputDocument = ( (DOMDocument60Class)value ).document; } }

		// The output goes, in the encoding that the stylesheet's xsl:output names, into an IStream.
		public object output { set { outputStream = (IStream)value; } }

		public void addParameter( string baseName, object parameter, string namespaceURI ) {
			arguments.AddParam( baseName, namespaceURI, parameter );
		}

		public bool transform() {
			MemoryStream result = new MemoryStream();
			compiled.Transform( inputDocument, arguments, result );
			outputStream.Write( result.GetBuffer(), (int)result.Length, IntPtr.Zero );
			return true;
		}
	}

	class ParseError : IXMLDOMParseError
	{
		private string errorReason = "";
		private int errorLine, errorLinepos;

		public ParseError() {}

		public ParseError( string reason, int line, int linepos ) {
			errorReason = reason;
			errorLine = line;
			errorLinepos = linepos;
		}

		public string reason { get { return errorReason; } }
		public int line { get { return errorLine; } }
		public int linepos { get { return errorLinepos; } }
	}
}
