/*
 * Runs an XSLT transformation by starting java with the Saxon jar as a separate process. The XML
 * input, and a stylesheet given as a stream, are copied to temporary files, and each parameter
 * becomes a quoted name=value argument. The output file is read back into a MemoryStream. Both
 * public overloads call run with exactly one of a path or a stream. The finally block deletes the
 * temporary files whether Saxon succeeds or not. A non-zero exit code turns Saxon's standard error
 * text into the exception message.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;

namespace Galvavio.Ultrascale
{
/// <summary>
/// Runs the transformation out of process with Saxon-HE (Debian's libsaxonhe-java) on java. The
/// XML, and a stylesheet given as a stream, go to Saxon as temporary files, which are deleted after
/// the run.
/// </summary>
/// <exclude />
class SaxonTransform: IXslTransform
{
	private const string SaxonJar = "/usr/share/java/Saxon-HE.jar";

	public Stream Run( Stream xml, string xslFilePath, Hashtable parameters ) {
		return run( xml, xslFilePath, null, parameters );
	}

	public Stream Run( Stream xml, Stream xslStream, Hashtable parameters ) {
		return run( xml, null, xslStream, parameters );
	}

	private Stream run( Stream xml, string xslFilePath, Stream xslStream, Hashtable parameters ) {

		string xmlFile = Path.GetTempFileName();
		string outputFile = Path.GetTempFileName();
		// Only a stylesheet stream needs a temporary file; a stylesheet path goes to Saxon
		// unchanged.
		string xslFile = xslStream != null ? Path.GetTempFileName() : null;

		try {
			writeToFile( xml, xmlFile );
			if( xslFile != null ) writeToFile( xslStream, xslFile );

			StringBuilder arguments = new StringBuilder( "-cp " + quote( SaxonJar ) + " net.sf.saxon.Transform" );
			arguments.Append( " " + quote( "-s:" + xmlFile ) );
			arguments.Append( " " + quote( "-xsl:" + ( xslFile ?? xslFilePath ) ) );
			arguments.Append( " " + quote( "-o:" + outputFile ) );
			if( parameters != null ) foreach( DictionaryEntry parEntry in parameters ) {
				arguments.Append( " " + quote( parEntry.Key.ToString() + "=" + parEntry.Value.ToString() ) );
			}

			ProcessStartInfo startInfo = new ProcessStartInfo( "java", arguments.ToString() );
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardError = true;
			startInfo.CreateNoWindow = true;
			using( Process saxon = Process.Start( startInfo ) ) {
				// Standard error is read to its end before WaitForExit, so the process cannot
				// stall on a full error pipe while the test waits.
				string errors = saxon.StandardError.ReadToEnd();
				saxon.WaitForExit();
				if( saxon.ExitCode != 0 ) throw new Exception( errors.Trim() );
			}

			// The output is read into memory before the finally block deletes the file.
			return new MemoryStream( File.ReadAllBytes( outputFile ) );
		}
		finally {
			File.Delete( xmlFile );
			File.Delete( outputFile );
			if( xslFile != null ) File.Delete( xslFile );
		}
	}

	private static void writeToFile( Stream source, string path ) {
		using( FileStream file = new FileStream( path, FileMode.Create, FileAccess.Write ) ) {
			source.CopyTo( file );
		}
	}

	private static string quote( string argument ) {
		// Wraps the argument in double quotes and escapes any inner quotes, so paths and values
		// with spaces stay one argument. For example, title=A B becomes "title=A B".
		return "\"" + argument.Replace( "\"", "\\\"" ) + "\"";
	}
}
}
