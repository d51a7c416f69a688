using System;
using System.IO;
using System.Collections;
using MSXML2;

namespace Galvavio.Ultrascale
{
/// <summary>
/// Runs the transformation with MSXML 6. Documents and output go through IStreamImpl, so MSXML
/// reads and writes the bytes in the encodings that they and the stylesheet declare.
/// </summary>
/// <exclude />
class MSXMLTransform: IXslTransform
{
	public Stream Run( Stream xml, string xslFilePath, Hashtable parameters ) {
		return run( xml, xslFilePath, parameters, xslFilePath );
	}

	public Stream Run( Stream xml, Stream xslStream, Hashtable parameters ) {
		return run( xml, new IStreamImpl( xslStream ), parameters, "XSL Stylesheet" );
	}

	// xslSource is what MSXML's load takes: a path or an IStream.
	private Stream run( Stream xml, object xslSource, Hashtable parameters, string xslBytesID ) {

		DOMDocument60Class xmlDoc = new DOMDocument60Class();
		xmlDoc.async = false;
		if( !xmlDoc.load( new IStreamImpl( xml ) ) ) throw loadError( "XML Input", xmlDoc.parseError );

		// An XSLTemplate takes its stylesheet only from a free-threaded document.
		FreeThreadedDOMDocument60Class xslDoc = new FreeThreadedDOMDocument60Class();
		xslDoc.async = false;
		if( !xslDoc.load( xslSource ) ) throw loadError( xslBytesID, xslDoc.parseError );

		XSLTemplate60Class template = new XSLTemplate60Class();
		template.stylesheet = xslDoc;
		IXSLProcessor processor = template.createProcessor();
		processor.input = xmlDoc;
		if( parameters != null ) foreach( DictionaryEntry parEntry in parameters ) {
			processor.addParameter( parEntry.Key.ToString(), parEntry.Value.ToString(), "" );
		}

		Stream output = new MemoryStream();
		processor.output = new IStreamImpl( output );
		processor.transform();

		output.Seek( 0, SeekOrigin.Begin );
		return output;
	}

	private static Exception loadError( string bytesID, IXMLDOMParseError error ) {
		return new Exception( string.Format( "{0} ({1},{2}): {3}", bytesID, error.line, error.linepos, error.reason ) );
	}
}
}
