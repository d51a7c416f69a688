using System;

namespace Galvavio.Ultrascale
{
/// <summary>
/// Writes log records, one a line, to the standard error stream.
/// <seealso cref="LogLevel"/>
/// </summary>
public class Log
{
	private static LogLevel level = LogLevel.Errors;

	/// <summary>
	/// Gets or sets which log records are written. The default is LogLevel.Errors.
	/// </summary>
	public static LogLevel Level
	{
		get { return level; }
		set { level = value; }
	}

	/// <summary>
	/// Writes an error record.
	/// </summary>
	public static void Error( string message ) {
		write( LogLevel.Errors, "Error", message );
	}

	/// <summary>
	/// Writes an error record with the exception's type and message.
	/// </summary>
	public static void Error( Exception e ) {
		write( LogLevel.Errors, "Error", e.GetType().FullName + ": " + e.Message );
	}

	/// <summary>
	/// Writes an information record.
	/// </summary>
	public static void Info( string format, params object[] args ) {
		write( LogLevel.AllExceptTrace, "Info", string.Format( format, args ) );
	}

	private static void write( LogLevel recordLevel, string kind, string message ) {
		if( level < recordLevel ) return;
		Console.Error.WriteLine( "{0:s} {1}: {2}", DateTime.Now, kind,
		                         ( message ?? "" ).Replace( Environment.NewLine, " | " ).Replace( "\n", " | " ) );
	}
}
}
