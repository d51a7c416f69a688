/*
 * Turns an XML file into a PDF by way of an XSLT template. It fills RenderingParameters with the
 * template and the XML-to-PDF formats, passes the input and output files to Engine.Render, and
 * prints the PDF's full path.
 */
using System;
using System.IO;
using Galvavio.Ultrascale;

// Renders invoice.xml through the XSLT template invoice.xsl into output.pdf, as Engine's doc shows.
class Program
{
	static void Main()
	{
		Engine e = new Engine();

		RenderingParameters parameters = new RenderingParameters();
		parameters.Template = new LocalDocumentTemplate( "invoice.xsl" );
		parameters.InputFormat = Engine.InputFormat.XML;
		parameters.OutputFormat = Engine.OutputFormat.PDF;

		// Both using blocks close their streams before the path is printed, so output.pdf is
		// complete by then.
		using( Stream input = new FileStream( "invoice.xml", FileMode.Open, FileAccess.Read ) )
		using( Stream output = new FileStream( "output.pdf", FileMode.Create ) ) {
			e.Render( input, output, parameters );
		}
		Console.WriteLine( "Wrote " + Path.GetFullPath( "output.pdf" ) );
	}
}
