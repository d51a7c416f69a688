using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Galvavio.Ultrascale
{
/// <summary>
/// Converts XFD templates into XSLT stylesheets. An XFD document (xfd:document) holds one
/// xfd:strings table per language (lang attribute) of xfd:string elements (id attribute), and one
/// xsl:stylesheet in which each xfd:text element stands for the string of its id.
/// </summary>
/// <exclude />
internal class Transform
{
	private const string XFDNS = "http://www.galvavio.com/xfd/1.0";
	private const string XSLNS = "http://www.w3.org/1999/XSL/Transform";

	/// <summary>
	/// Writes the stylesheet of the XFD file into xsl, with the strings of the given language.
	/// </summary>
	internal static void ConvertXFDtoXSL( string xfdPath, string languageId, Stream xsl ) {
		using( Stream xfd = new FileStream( xfdPath, FileMode.Open, FileAccess.Read ) ) {
			ConvertXFDtoXSL( xfd, languageId, null, xsl );
		}
	}

	/// <summary>
	/// Writes the stylesheet of the XFD stream into xsl. The strings of the given language (the
	/// first table when languageId is empty) are taken from languageStream when it is given, else
	/// from the template itself.
	/// </summary>
	internal static void ConvertXFDtoXSL( Stream xfd, string languageId, Stream languageStream, Stream xsl ) {
		XmlDocument template = new XmlDocument();
		template.PreserveWhitespace = true;
		template.Load( xfd );
		XmlNamespaceManager ns = new XmlNamespaceManager( template.NameTable );
		ns.AddNamespace( "xfd", XFDNS );
		ns.AddNamespace( "xsl", XSLNS );

		XmlDocument strings = template;
		if( languageStream != null ) {
			strings = new XmlDocument();
			strings.Load( languageStream );
		}

		XmlNode table = null;
		foreach( XmlElement candidate in strings.GetElementsByTagName( "strings", XFDNS ) ) {
			if( languageId == null || languageId.Length == 0 || candidate.GetAttribute( "lang" ) == languageId ) {
				table = candidate;
				break;
			}
		}
		if( table == null ) throw new Exception( string.Format( "The XFD template has no strings for the language '{0}'.", languageId ) );

		XmlNode stylesheet = template.SelectSingleNode( "/xfd:document/xsl:stylesheet", ns );
		if( stylesheet == null ) throw new Exception( "The XFD template holds no xsl:stylesheet." );

		// The first string of each id counts.
		Hashtable values = new Hashtable();
		foreach( XmlElement s in table.SelectNodes( "xfd:string", ns ) ) {
			if( !values.ContainsKey( s.GetAttribute( "id" ) ) ) values[s.GetAttribute( "id" )] = s.InnerText;
		}

		XmlDocument result = new XmlDocument();
		result.AppendChild( result.ImportNode( stylesheet, true ) );
		// The list is live: each replaced xfd:text leaves it.
		XmlNodeList texts = result.GetElementsByTagName( "text", XFDNS );
		while( texts.Count > 0 ) {
			XmlElement text = (XmlElement)texts[0];
			string id = text.GetAttribute( "id" );
			string value = (string)values[id];
			if( value == null ) throw new Exception( string.Format( "The XFD template has no string '{0}' for the language '{1}'.", id, languageId ) );

			XmlElement xslText = result.CreateElement( "xsl", "text", XSLNS );
			xslText.InnerText = value;
			text.ParentNode.ReplaceChild( xslText, text );
		}
		result.Save( xsl );
	}
}
}
