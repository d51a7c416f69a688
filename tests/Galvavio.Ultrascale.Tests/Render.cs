/*
 * Test helpers. Xml encodes a string as UTF-8, renders it into a MemoryStream and decodes the
 * result. File does the same for a file's text. Parameters builds RenderingParameters from two
 * formats and a template, which may be null.
 */
using System.IO;
using System.Text;
using Galvavio.Ultrascale;

/// Renders through Engine.Render as an application does and gives back the output as text.
static class Render
{
	public static string Xml( string xml, RenderingParameters p ) {
		MemoryStream output = new MemoryStream();
		new Engine().Render( new MemoryStream( Encoding.UTF8.GetBytes( xml ) ), output, p );
		return Encoding.UTF8.GetString( output.ToArray() );
	}

	public static string File( string path, RenderingParameters p ) {
		return Xml( System.IO.File.ReadAllText( path ), p );
	}

	public static RenderingParameters Parameters( Engine.InputFormat input, Engine.OutputFormat output, DocumentTemplate template ) {
		RenderingParameters p = new RenderingParameters();
		p.InputFormat = input;
		p.OutputFormat = output;
		p.Template = template;
		return p;
	}
}
