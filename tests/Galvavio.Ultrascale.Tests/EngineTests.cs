/*
 * Checks that rendering XSL-FO input to XSL-FO output, with no template, returns the input bytes
 * unchanged.
 */
using System.IO;
using System.Text;
using Galvavio.Ultrascale;
using Xunit;

public class EngineTests
{
	[Fact]
	public void XslFoToXslFoIsCopiedThrough()
	{
		byte[] fo = File.ReadAllBytes( "Data/doc.fo" );
		MemoryStream output = new MemoryStream();
		new Engine().Render( new MemoryStream( fo ), output, Render.Parameters( Engine.InputFormat.XSLFO, Engine.OutputFormat.XSLFO, null ) );
		Assert.Equal( fo, output.ToArray() );
	}
}
