/*
 * Renders Data/order.xml to XSL-FO through LocalDocumentTemplate with each XSLT engine and checks
 * the produced text or the error message. Title builds the one-entry parameter table for the
 * stylesheet's title, and ToFo runs a template over the order file. The tests cover parameters,
 * stylesheet paths versus streams, the obsolete TemplateStream properties, XFD templates with
 * per-language strings, and how each engine reports a stylesheet or input that fails.
 */
using System;
using System.Collections;
using System.IO;
using Galvavio.Ultrascale;
using Xunit;

public class TemplateTests
{
	static Hashtable Title( string value ) {
		Hashtable parameters = new Hashtable();
		parameters["title"] = value;
		return parameters;
	}

	static string ToFo( DocumentTemplate template ) {
		return Render.File( "Data/order.xml", Render.Parameters( Engine.InputFormat.XML, Engine.OutputFormat.XSLFO, template ) );
	}

	[Fact]
	public void DotNetEngineTransformsWithAndWithoutParameters()
	{
		Assert.Contains( "Invoice for Ada", ToFo( new LocalDocumentTemplate( "Data/order.xsl", Title( "Invoice" ), Engine.XsltEngine.DotNet20 ) ) );
		// Without the title parameter the text reads "Order for Ada"; with title=Invoice it reads
		// "Invoice for Ada".
		Assert.Contains( "Order for Ada", ToFo( new LocalDocumentTemplate( "Data/order.xsl", null, Engine.XsltEngine.DotNet20 ) ) );
	}

	[Fact]
	public void MsxmlIsTheDefaultEngine()
	{
		// The constructors without an engine argument give the same results as the explicit
		// engines.
		Assert.Contains( "Order for Ada", ToFo( new LocalDocumentTemplate( "Data/order.xsl" ) ) );
		Assert.Contains( "Invoice for Ada", ToFo( new LocalDocumentTemplate( "Data/order.xsl", Title( "Invoice" ) ) ) );
	}

	[Fact]
	public void SaxonEngineTransformsFileAndStreamTemplates()
	{
		Assert.Contains( "Invoice for Ada", ToFo( new LocalDocumentTemplate( "Data/order.xsl", Title( "Invoice" ), Engine.XsltEngine.Saxon ) ) );
		// A stream template reaches Saxon through a temporary file, while a path goes to it
		// directly.
		Assert.Contains( "Order for Ada", ToFo( new LocalDocumentTemplate( File.OpenRead( "Data/order.xsl" ), null, Engine.XsltEngine.Saxon, "", null ) ) );
	}

	[Fact]
	public void SaxonRejectionIsTheMessage()
	{
		// The select "1 +" is an incomplete XPath expression, so Saxon exits with a non-zero code.
		// Its standard error, which contains XPST0003, becomes the message.
		Stream xsl = new MemoryStream( System.Text.Encoding.UTF8.GetBytes(
			"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><xsl:value-of select='1 +'/></xsl:template></xsl:stylesheet>" ) );
		Exception e = Assert.ThrowsAny<Exception>( () => ToFo( new LocalDocumentTemplate( xsl, null, Engine.XsltEngine.Saxon, "", null ) ) );
		Assert.Contains( "XPST0003", e.Message );
	}

	[Fact]
	public void MsxmlNamesAStylesheetStreamThatDoesNotParse()
	{
		Stream xsl = new MemoryStream( System.Text.Encoding.UTF8.GetBytes( "<xsl:stylesheet>" ) );
		Exception e = Assert.ThrowsAny<Exception>( () => ToFo( new LocalDocumentTemplate( xsl, null, Engine.XsltEngine.MSXML, "", null ) ) );
		Assert.StartsWith( "XSL Stylesheet (1,", e.Message );
	}

	[Theory]
	[InlineData( Engine.XsltEngine.DotNet20 )]
	[InlineData( Engine.XsltEngine.MSXML )]
	public void MalformedXmlNamesTheXmlInput( Engine.XsltEngine engine )
	{
		RenderingParameters p = Render.Parameters( Engine.InputFormat.XML, Engine.OutputFormat.XSLFO,
			new LocalDocumentTemplate( "Data/order.xsl", null, engine ) );
		// customer is still open at </order>, so each engine names the XML input and its position.
		Exception e = Assert.ThrowsAny<Exception>( () => Render.Xml( "<order><customer></order>", p ) );
		Assert.StartsWith( "XML Input (", e.Message );
	}

	[Fact]
	public void TemplateAsStreamAndThroughObsoleteParameters()
	{
		Assert.Contains( "Invoice for Ada", ToFo( new LocalDocumentTemplate( File.OpenRead( "Data/order.xsl" ), Title( "Invoice" ), Engine.XsltEngine.DotNet20, "", null ) ) );

		RenderingParameters p = Render.Parameters( Engine.InputFormat.XML, Engine.OutputFormat.XSLFO, null );
		// The obsolete TemplateStream, XsltParameters and XSLTEngine properties still drive the
		// transformation when no Template is set.
		p.TemplateStream = File.OpenRead( "Data/order.xsl" );
		p.XsltParameters = Title( "Receipt" );
		p.XSLTEngine = Engine.XsltEngine.DotNet20;
		Assert.Contains( "Receipt for Ada", Render.File( "Data/order.xml", p ) );
	}

	[Fact]
	public void XfdTemplateTakesTheStringsOfTheLanguage()
	{
		// "fr_FR" picks the strings table with that lang attribute. An empty language takes the
		// first table, which gives "Hello" here.
		Assert.Contains( "Bonjour, Ada", ToFo( new LocalDocumentTemplate( "Data/order.xfd", null, Engine.XsltEngine.DotNet20, "fr_FR" ) ) );
		Assert.Contains( "Hello, Ada", ToFo( new LocalDocumentTemplate( "Data/order.xfd", null, Engine.XsltEngine.DotNet20, "" ) ) );
		// With a language stream, the de_DE strings come from that file instead of the template.
		Assert.Contains( "Hallo, Ada", ToFo( new LocalDocumentTemplate( File.OpenRead( "Data/order.xfd" ), null, Engine.XsltEngine.DotNet20, "de_DE", File.OpenRead( "Data/de_DE.xml" ) ) ) );
	}

	[Fact]
	public void XfdLanguageOrStringThatIsNotThereIsNamed()
	{
		// No strings table has lang "it_IT", so the conversion throws and the message names the
		// language.
		Exception e = Assert.ThrowsAny<Exception>( () => ToFo( new LocalDocumentTemplate( "Data/order.xfd", null, Engine.XsltEngine.DotNet20, "it_IT" ) ) );
		Assert.Contains( "it_IT", e.Message );

		// This en_US table holds only the id "other", so the template's greeting text has no
		// string and the message names "greeting".
		Stream strings = new MemoryStream( System.Text.Encoding.UTF8.GetBytes(
			"<xfd:strings lang='en_US' xmlns:xfd='http://www.galvavio.com/xfd/1.0'><xfd:string id='other'>x</xfd:string></xfd:strings>" ) );
		e = Assert.ThrowsAny<Exception>( () => ToFo( new LocalDocumentTemplate( File.OpenRead( "Data/order.xfd" ), null, Engine.XsltEngine.DotNet20, "en_US", strings ) ) );
		Assert.Contains( "greeting", e.Message );
	}
}
