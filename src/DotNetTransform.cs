/*
 * Transforms an XML stream with an XSLT stylesheet, given as a path or a stream, and returns the
 * result as a MemoryStream rewound to its start. Both Run overloads call run, which parses the
 * input, compiles the stylesheet, adds the parameters and transforms. An XmlException or
 * XsltException from any of these steps is rethrown as a plain Exception labelled with line and
 * column.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.Xsl;
using System.Security;

namespace Galvavio.Ultrascale
{
/// <exclude />
class DotNetTransform: IXslTransform
{
	public Stream Run( Stream xml, string xslFilePath, Hashtable parameters ) {
		return run( xml, xslFilePath, null, parameters, "XML Input", xslFilePath );
	}

	public Stream Run( Stream xml, Stream xslStream, Hashtable parameters ) {
		return run( xml, null, xslStream, parameters, "XML Input", "XSL Stylesheet" );
	}

	/// <summary>
	/// A non-null xslStream is used instead of xslFilePath; the two ID strings only prefix error
	/// messages, e.g. "XML Input (3,14): message".
	/// </summary>
	private Stream run( Stream xml, string xslFilePath, Stream xslStream, Hashtable parameters, string xmlBytesID, string xslBytesID ) {

		XmlDocument xmlDoc = new XmlDocument();
		XmlDocument xslDoc = new XmlDocument();
		XslCompiledTransform xslt;
		PermissionSet permSet;
		XmlSecureResolver resolver;
		XsltSettings settings;
		Stream output;
		XsltArgumentList argList;

		// Load Xml Input file
		try {
			// Whitespace-only text nodes are kept for the stylesheet, and with a null resolver no
			// external entity or DTD reference in the input is fetched.
			xmlDoc.PreserveWhitespace = true; 
			xmlDoc.XmlResolver = null;
			xmlDoc.Load( xml );
		}
		catch( XmlException e ) {
			throw new Exception( string.Format( "{0} ({1},{2}): {3}", xmlBytesID,
			                                    e.LineNumber, e.LinePosition, e.Message ), e );
		}

		// Load Xsl Transform File
		try {
			xslDoc.PreserveWhitespace = true; 
			if ( xslStream != null ) xslDoc.Load( xslStream ); else xslDoc.Load( xslFilePath );
		}
		catch( XmlException e ) {
			throw new Exception( string.Format( "{0} ({1},{2}): {3}", xslBytesID,
			                                    e.LineNumber, e.LinePosition, e.Message ) );
		}

		// Create XslCompiledTransform object
		xslt = new XslCompiledTransform();

		try {
			// The resolver is limited to the permissions that policy grants this assembly's
			// evidence, and it is used for document() and import lookups.
			permSet = SecurityManager.ResolvePolicy( GetType().Assembly.Evidence );
			resolver = new XmlSecureResolver( new XmlUrlResolver(), permSet );
			settings = new XsltSettings( true /* documentFunction */, true /* scriptingEnabled */ );
			xslt.Load( xslDoc, settings, resolver );

		}
		catch( XsltException e )
		{
			// An inner message replaces the outer one, but line and column still come from the
			// outer XsltException.
			if( e.InnerException != null ) {
				throw new Exception( string.Format( "{0} ({1},{2}): {3}", xslBytesID, e.LineNumber, e.LinePosition, e.InnerException.Message ) );
			}
			throw new Exception( string.Format( "{0} ({1},{2}): {3}", xslBytesID, e.LineNumber, e.LinePosition, e.Message ) );
		}

		output = new MemoryStream();
		
		argList = new XsltArgumentList();
		// Each entry becomes a string parameter with an empty namespace; a null value makes
		// ToString throw NullReferenceException.
		if( parameters != null ) foreach( DictionaryEntry parEntry in parameters ) {
			argList.AddParam( parEntry.Key.ToString(), "", parEntry.Value.ToString() );
		}

		try {
			xslt.Transform( xmlDoc, argList, output );
		}
		catch( XsltException e ) {
			throw new Exception( string.Format( "{0} ({1},{2}): {3}", xslBytesID,
			                                    e.LineNumber, e.LinePosition, e.Message ) );
		}

		// Rewinds so the caller reads from the first byte.
		output.Seek( 0, SeekOrigin.Begin );
		return output;
	}
}
}
