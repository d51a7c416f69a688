/*
 * Checks that Log.Level decides whether a failed render's error reaches standard error.
 * ErrorOutputOfFailedRender swaps Console.Error for a StringWriter and renders malformed XML. Its
 * finally block restores both the writer and the level.
 */
using System;
using System.IO;
using Galvavio.Ultrascale;
using Xunit;

public class LogTests
{
	static string ErrorOutputOfFailedRender( LogLevel level ) {
		TextWriter standardError = Console.Error;
		StringWriter captured = new StringWriter();
		LogLevel before = Log.Level;
		Console.SetError( captured );
		Log.Level = level;
		try {
			RenderingParameters p = Render.Parameters( Engine.InputFormat.XML, Engine.OutputFormat.XSLFO,
				new LocalDocumentTemplate( "Data/order.xsl", null, Engine.XsltEngine.DotNet20 ) );
			// "<order>" is never closed, so the input fails to load.
			Assert.ThrowsAny<Exception>( () => Render.Xml( "<order>", p ) );
		}
		finally {
			Console.SetError( standardError );
			Log.Level = before;
		}
		return captured.ToString();
	}

	[Fact]
	public void LevelDecidesWhetherEngineErrorsAreWritten()
	{
		Assert.Contains( "XML Input (", ErrorOutputOfFailedRender( LogLevel.Errors ) );
		Assert.Equal( "", ErrorOutputOfFailedRender( LogLevel.None ) );
	}
}
