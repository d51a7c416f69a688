namespace Galvavio.Ultrascale
{
/// <summary>
/// Defines the available languages.
/// </summary>
public enum Language
{
	/// <summary>
	/// The English language.
	/// </summary>
	English = 0,
	
	/// <summary>
	/// The French language.
	/// </summary>
	French = 1,
	
	/// <summary>
	/// The German language.
	/// </summary>
	German = 2
}
}
