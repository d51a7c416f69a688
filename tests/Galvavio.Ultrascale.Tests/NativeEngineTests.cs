/*
 * Checks what Engine.Render passes to the native engine. The output is a header line of parameter
 * values followed by the input, so the tests read the parameters from that text. The tests also
 * check the messages for empty input, an Unknown output format, and XML input that has no
 * template.
 */
using System;
using System.IO;
using Galvavio.Ultrascale;
using Xunit;

public class NativeEngineTests
{
	static readonly string Fo = File.ReadAllText( "Data/doc.fo" );

	[Fact]
	public void XslFoIsRenderedToPdfByTheEngine()
	{
		string pdf = Render.Xml( Fo, Render.Parameters( Engine.InputFormat.XSLFO, Engine.OutputFormat.PDF, null ) );
		// Here both formats show as 1. The empty baseUrl and mergeContextID show as nothing after
		// the "=".
		Assert.Equal( "inputFormat=1 outputFormat=1 baseUrl= mergeContextID= isLastDocumentInMergeContext=0\n" + Fo, pdf );
	}

	[Fact]
	public void EmptyInputAndEngineRefusalFail()
	{
		RenderingParameters p = Render.Parameters( Engine.InputFormat.XSLFO, Engine.OutputFormat.PDF, null );
		Assert.Equal( "The input stream is empty.", Assert.ThrowsAny<Exception>( () => Render.Xml( "", p ) ).Message );

		// Same parameters as the line above, with only the output format changed, so this message
		// comes from that change alone.
		p.OutputFormat = Engine.OutputFormat.Unknown;
		Assert.Equal( "No output format was given.", Assert.ThrowsAny<Exception>( () => Render.Xml( Fo, p ) ).Message );
	}

	[Fact]
	public void XmlWithoutTemplateIsDetected()
	{
		RenderingParameters p = Render.Parameters( Engine.InputFormat.XML, Engine.OutputFormat.PDF, null );
		Assert.StartsWith( "inputFormat=1 outputFormat=1 ", Render.Xml( Fo, p ) );
		// InputFormat stays XML even though the FO text rendered, so the parameters are not
		// rewritten.
		Assert.Equal( Engine.InputFormat.XML, p.InputFormat );

		// With the same parameters, the real XML file fails. The outcome therefore depends on the
		// input's content.
		Exception e = Assert.ThrowsAny<Exception>( () => Render.File( "Data/order.xml", p ) );
		Assert.Equal( "XML input format is not yet available for inproc rendering.", e.Message );
	}

	[Fact]
	public void MergeContextReachesTheEngine()
	{
		string id = Engine.GetNewMergeContextID();
		Assert.NotEqual( id, Engine.GetNewMergeContextID() );

		RenderingParameters p = Render.Parameters( Engine.InputFormat.XSLFO, Engine.OutputFormat.PDF, null );
		p.MergeContextID = id;
		p.IsLastDocumentInMergeContext = true;
		// IsLastDocumentInMergeContext true appears as 1, next to the generated ID.
		Assert.StartsWith( "inputFormat=1 outputFormat=1 baseUrl= mergeContextID=" + id + " isLastDocumentInMergeContext=1\n", Render.Xml( Fo, p ) );
	}
}
