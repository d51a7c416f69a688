namespace Galvavio.Ultrascale
{
/// <summary>
/// Specifies what log records can be stored in the log. The application can set the log-level by using the Log.Level property.
/// <seealso cref="Log.Level"/>
/// </summary>
public enum LogLevel
{
	/// <summary>
	/// No log records.
	/// </summary>
	None,

	/// <summary>
	/// Log records of type error.
	/// </summary>
	Errors,

	/// <summary>
	/// Log records of type error and warning.
	/// </summary>
	ErrorsAndWarnings,

	/// <summary>
	/// Log records of all types, except the tracing ones.
	/// </summary>
	AllExceptTrace,

	/// <summary>
	/// All log records of all types.
	/// </summary>
	All
}
}
