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
		RenderingParameters p = new RenderingParameters();
		p.InputFormat = Engine.InputFormat.XSLFO;
		p.OutputFormat = Engine.OutputFormat.XSLFO;
		new Engine().Render( new MemoryStream( fo ), output, p );
		Assert.Equal( fo, output.ToArray() );
	}
}
